/// <summary>
/// Creates a counted gene paired with a binary chromosome.
/// </summary>
public class PairedGeneFactory : Processor
{
    private int binaryLength;
    private int countedSize;

    public PairedGeneFactory(GenomeDescriptor descriptor, int countedSize, int binaryLength) : base(descriptor)
    {
        this.binaryLength = binaryLength;
        this.countedSize = countedSize;
    }

    public override Value[] CreateValues()
    {
        // Always two values in a fixed order: the counted gene first, then the binary chromosome.
        return new Value[] { new CountedGene(countedSize, Context), new BinaryChromosome(binaryLength) };
    }
}
