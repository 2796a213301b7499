/// <summary>
/// Creates one permutation gene per gene of the descriptor.
/// </summary>
public class PermutationGeneFactory : Processor
{
    public PermutationGeneFactory(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override Value[] CreateValues()
    {
        Value[] genes = new Value[Context.GeneCount];
        int count = Context.GeneCount;
        for (int i = 0; i < count; i++)
        {
            // Each gene's precision is used as its permutation length, so it orders that many
            // indices.
            genes[i] = new PermutationGene(Context.GetPrecision(i));
        }
        return genes;
    }
}
