/// <summary>
/// Creates a single gene spanning all genes of the descriptor.
/// </summary>
public class SingleValueFactory : Processor
{
    public SingleValueFactory(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override Value[] CreateValues()
    {
        // Always one gene covering all GeneCount genes, built with the context.
        return new Value[] { new FullGene(Context.GeneCount, Context) };
    }
}
