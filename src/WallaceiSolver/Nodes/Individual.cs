/*
 * Represents one candidate solution. Its genes come from the descriptor's factory, and its
 * objective values sit in a double array sized by the objective count. The remaining fields hold
 * ranking, crowding and constraint data that other code sets. The descriptor-based constructors
 * either create fresh genes or adopt a given array, while the copy constructor duplicates the
 * values element by element and passes the genes through the factory's CloneAll.
 */
using System;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

/// <summary>
/// A member of the population holding its genes, objective values and ranking data.
/// </summary>
public class Individual
{
    /// <summary>
    /// None of the constructors set or copy this Grasshopper data tree, so it stays null until it
    /// is assigned.
    /// </summary>
    private GH_Structure<IGH_Goo> output;
    private GenomeDescriptor descriptor;
    private Processor factory;
    private Value[] genes;
    private double[] values;
    /// <summary>
    /// The objective count, which ValueCount, ToString and SumValues use as their bound.
    /// </summary>
    private int valueCount;
    private double fitness;
    private bool flagged;
    private int rank;
    private double constraintViolation;
    private int index;
    private int front;
    private double minimum;
    private double crowdingDistance;
    private double distance;

    public GH_Structure<IGH_Goo> Output
    {
        get { return output; }
        set { output = value; }
    }

    public GenomeDescriptor Descriptor
    {
        get { return descriptor; }
        private set { descriptor = value; }
    }

    public Processor Factory
    {
        get { return factory; }
        set { factory = value; }
    }

    public Value[] Genes
    {
        get { return genes; }
        set { genes = value; }
    }

    public double[] Values
    {
        get { return values; }
        set { values = value; }
    }

    public int ValueCount
    {
        get
        {
            // Reports 0 while Values is null, as it is after the parameterless constructor,
            // instead of returning the stored count.
            if (Values == null)
            {
                return 0;
            }
            return valueCount;
        }
    }

    public double Fitness
    {
        get { return fitness; }
        set { fitness = value; }
    }

    public int Rank
    {
        get { return rank; }
        set { rank = value; }
    }

    public double ConstraintViolation
    {
        get { return constraintViolation; }
        set { constraintViolation = value; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public int Front
    {
        get { return front; }
        set { front = value; }
    }

    public double Minimum
    {
        get { return minimum; }
        set { minimum = value; }
    }

    public double CrowdingDistance
    {
        get { return crowdingDistance; }
        set { crowdingDistance = value; }
    }

    public double Distance
    {
        get { return distance; }
        set { distance = value; }
    }

    /// <summary>
    /// Leaves the individual empty, with no descriptor, factory, genes or values, so GetGeneCount
    /// would throw on the null descriptor.
    /// </summary>
    public Individual()
    {
        Descriptor = null;
        flagged = false;
        ConstraintViolation = 0d;
        Index = 0;
        Factory = null;
        Genes = null;
        Values = null;
    }

    /// <summary>
    /// Only the value array is created here; the descriptor, factory and genes stay null.
    /// </summary>
    public Individual(int valueCount)
    {
        this.valueCount = valueCount;
        Values = new double[valueCount];
    }

    /// <summary>
    /// Distance starts at positive infinity while fitness, minimum and crowding distance start at
    /// 0. Genes come from Factory.CreateValues(), so the descriptor's Factory must already be set.
    /// </summary>
    public Individual(GenomeDescriptor descriptor)
    {
        Descriptor = descriptor;
        Factory = descriptor.Factory;
        valueCount = descriptor.ObjectiveCount;
        Values = new double[valueCount];
        Fitness = 0d;
        Minimum = 0d;
        CrowdingDistance = 0d;
        Distance = double.PositiveInfinity;
        Genes = Factory.CreateValues();
    }

    /// <summary>
    /// Same setup as the constructor above, but the given gene array reference is stored as it is,
    /// so the caller and this individual share one array.
    /// </summary>
    public Individual(GenomeDescriptor descriptor, Value[] genes)
    {
        Descriptor = descriptor;
        Factory = descriptor.Factory;
        valueCount = descriptor.ObjectiveCount;
        Values = new double[valueCount];
        Fitness = 0d;
        Minimum = 0d;
        CrowdingDistance = 0d;
        Distance = double.PositiveInfinity;
        Genes = genes;
    }

    /// <summary>
    /// The count is taken from other.ValueCount, so a source whose Values is null gives an empty
    /// array here. The genes go through Factory.CloneAll, which needs the source to have a factory.
    /// </summary>
    public Individual(Individual other)
    {
        Descriptor = other.Descriptor;
        Factory = other.Factory;
        valueCount = other.ValueCount;
        Values = new double[valueCount];
        for (int i = 0; i < Values.Length; i++)
        {
            Values[i] = other.Values[i];
        }
        Genes = Factory.CloneAll(other.Genes);
        ConstraintViolation = other.ConstraintViolation;
        Index = other.Index;
        Distance = other.Distance;
        CrowdingDistance = other.CrowdingDistance;
        Minimum = other.Minimum;
        Fitness = other.Fitness;
        flagged = other.flagged;
        Rank = other.Rank;
        Front = other.Front;
    }

    public static Individual Create(GenomeDescriptor descriptor)
    {
        return new Individual(descriptor);
    }

    public int GetGeneCount()
    {
        return Descriptor.GeneCount;
    }

    public override string ToString()
    {
        string text = "";
        // Writes each objective value followed by one space, which leaves a trailing space.
        for (int i = 0; i < valueCount; i++)
        {
            text = text + Values[i] + " ";
        }
        return text;
    }

    public bool IsFlagged()
    {
        return flagged;
    }

    public void Flag()
    {
        flagged = true;
    }

    public void Unflag()
    {
        flagged = false;
    }

    /// <summary>
    /// Gives the plain, unweighted sum of the objective values, or 0 when there are none.
    /// </summary>
    public double SumValues()
    {
        double sum = 0d;
        for (int i = 0; i < valueCount; i++)
        {
            sum += Values[i];
        }
        return sum;
    }

    /// <summary>
    /// Counts bits only for genes whose RuntimeType() equals BinaryChromosome or BinaryRealGene,
    /// and other genes add nothing. For example, two 30-bit BinaryRealGenes and a DoubleGene give
    /// 60.
    /// </summary>
    public int CountBinaryBits()
    {
        int bits = 0;
        for (int i = 0; i < Genes.Length; i++)
        {
            if (Genes[i].RuntimeType() == typeof(BinaryChromosome) || Genes[i].RuntimeType() == typeof(BinaryRealGene))
            {
                bits += ((BinaryChromosome)Genes[i]).Length;
            }
        }
        return bits;
    }
}
