/// <summary>
/// Creates integer genes followed by double genes.
/// </summary>
public class MixedGeneFactory : Processor
{
    /// <summary>
    /// Integer genes fill indices 0 to integerCount - 1 and double genes follow, so the bound
    /// arrays must list integer bounds first.
    /// </summary>
    private readonly int integerCount;
    private readonly int doubleCount;

    public MixedGeneFactory(GenomeDescriptor descriptor, int integerCount, int doubleCount) : base(descriptor)
    {
        this.integerCount = integerCount;
        this.doubleCount = doubleCount;
    }

    public override Value[] CreateValues()
    {
        Value[] genes = new Value[Context.GeneCount];
        for (int i = 0; i < integerCount; i++)
        {
            // The int cast truncates each bound toward zero, so 2.9 becomes 2.
            genes[i] = new IntegerGene((int)Context.LowerBounds[i], (int)Context.UpperBounds[i]);
        }
        // If the two counts add up to less than GeneCount, the remaining slots stay null; if they
        // add up to more, indexing past the array throws.
        for (int i = integerCount; i < integerCount + doubleCount; i++)
        {
            genes[i] = new DoubleGene(Context.LowerBounds[i], Context.UpperBounds[i]);
        }
        return genes;
    }
}
