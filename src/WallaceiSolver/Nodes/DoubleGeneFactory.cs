/// <summary>
/// Creates one double gene per gene of the descriptor.
/// </summary>
public class DoubleGeneFactory : Processor
{
    public DoubleGeneFactory(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override Value[] CreateValues()
    {
        Value[] genes = new Value[Context.GeneCount];
        int count = Context.GeneCount;
        for (int i = 0; i < count; i++)
        {
            // Bounds are read per gene, so each bounds array needs at least GeneCount entries.
            genes[i] = new DoubleGene(Context.LowerBounds[i], Context.UpperBounds[i]);
        }
        return genes;
    }
}
