/// <summary>
/// Creates one integer gene per gene of the descriptor.
/// </summary>
public class IntegerGeneFactory : Processor
{
    public IntegerGeneFactory(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override Value[] CreateValues()
    {
        Value[] genes = new Value[Context.GeneCount];
        int count = Context.GeneCount;
        for (int i = 0; i < count; i++)
        {
            // The casts truncate toward zero, so a bound of 2.7 becomes 2 and -2.7 becomes -2.
            genes[i] = new IntegerGene((int)Context.LowerBounds[i], (int)Context.UpperBounds[i]);
        }
        return genes;
    }
}
