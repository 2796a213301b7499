/// <summary>
/// Creates a single counted gene spanning all genes of the descriptor.
/// </summary>
public class CountedGeneFactory : Processor
{
    public CountedGeneFactory(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override Value[] CreateValues()
    {
        // Always returns one value, whatever GeneCount is, and that gene gets the whole context.
        return new Value[] { new CountedGene(Context.GeneCount, Context) };
    }
}
