/// <summary>
/// Describes the genes of a genome: their count, bounds, precisions and factory.
/// </summary>
public abstract class GenomeDescriptor
{
    /// <summary>
    /// GetPrecision returns this bit count for every gene when no custom precisions are set.
    /// </summary>
    private static int defaultPrecision = 16;

    /// <summary>
    /// This array is separate from CustomPrecisions: GetPrecision reads only CustomPrecisions,
    /// while BinaryRealFactory reads this array and fills it when it is null.
    /// </summary>
    private int[] precisions;
    private bool isInitialized;
    private int geneCount;
    private int objectiveCount;
    private int index;
    private string name;
    private Processor factory;
    private double[] lowerBounds;
    private double[] upperBounds;
    private int[] customPrecisions;

    /// <summary>
    /// Subclasses supply how an individual is scored here.
    /// </summary>
    public abstract void Evaluate(Individual individual);

    public int[] Precisions
    {
        get { return precisions; }
        set { precisions = value; }
    }

    public bool IsInitialized
    {
        get { return isInitialized; }
        protected set { isInitialized = value; }
    }

    public int GeneCount
    {
        get { return geneCount; }
        protected set { geneCount = value; }
    }

    public int ObjectiveCount
    {
        get { return objectiveCount; }
        protected set { objectiveCount = value; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public Processor Factory
    {
        get { return factory; }
        protected set { factory = value; }
    }

    public double[] LowerBounds
    {
        get { return lowerBounds; }
        protected set { lowerBounds = value; }
    }

    public double[] UpperBounds
    {
        get { return upperBounds; }
        protected set { upperBounds = value; }
    }

    protected int[] CustomPrecisions
    {
        get { return customPrecisions; }
        set { customPrecisions = value; }
    }

    /// <summary>
    /// Factory starts as null, and a subclass has to assign it before Individual(GenomeDescriptor)
    /// runs, because that constructor calls Factory.CreateValues().
    /// </summary>
    public GenomeDescriptor()
    {
        Factory = null;
    }

    /// <summary>
    /// Empty by default, so descriptors without constraints need not override it.
    /// </summary>
    public virtual void EvaluateConstraints(Individual individual)
    {
    }

    /// <summary>
    /// With no custom precisions every gene gets 16 bits. Otherwise the gene index reads the custom
    /// array directly, so it must be below that array's length.
    /// </summary>
    public int GetPrecision(int gene)
    {
        if (CustomPrecisions == null)
        {
            return defaultPrecision;
        }
        return CustomPrecisions[gene];
    }

    /// <summary>
    /// Adds GetPrecision over all genes, so 3 genes with no custom precisions give 3 * 16 = 48
    /// bits.
    /// </summary>
    public int TotalBits()
    {
        int total = 0;
        for (int i = 0; i < GeneCount; i++)
        {
            total += GetPrecision(i);
        }
        return total;
    }
}
