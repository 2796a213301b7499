/// <summary>
/// Creates one binary chromosome per gene of the descriptor.
/// </summary>
public class BinaryGeneFactory : Processor
{
    public BinaryGeneFactory(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override Value[] CreateValues()
    {
        Value[] genes = new Value[Context.GeneCount];
        int count = Context.GeneCount;
        for (int i = 0; i < count; i++)
        {
            // Each chromosome's bit length comes from its own precision, so genes can differ in
            // length.
            genes[i] = new BinaryChromosome(Context.GetPrecision(i));
        }
        return genes;
    }
}
