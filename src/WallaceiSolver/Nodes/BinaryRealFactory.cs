/// <summary>
/// Creates one binary-encoded real gene per gene of the descriptor.
/// </summary>
public class BinaryRealFactory : Processor
{
    public BinaryRealFactory(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override Value[] CreateValues()
    {
        Value[] genes = new Value[Context.GeneCount];
        int count = Context.GeneCount;
        for (int i = 0; i < count; i++)
        {
            // On the first pass Precisions is null, so every gene gets
            // BinaryRealGene.DefaultPrecision bits. The array is then stored on the shared
            // descriptor, so later iterations and later calls skip this block.
            if (Context.Precisions == null)
            {
                int[] precisions = new int[Context.GeneCount];
                for (int j = 0, n = Context.GeneCount; j < n; j++)
                {
                    precisions[j] = BinaryRealGene.DefaultPrecision;
                }
                Context.Precisions = precisions;
            }
            // Index i reads the bit count and both bounds, so each array must hold at least
            // GeneCount entries.
            genes[i] = new BinaryRealGene(Context.Precisions[i], Context.LowerBounds[i], Context.UpperBounds[i]);
        }
        return genes;
    }
}
