using System.Text;

/// <summary>
/// A fixed number of bits, Java style: the bits of a binary chromosome.
/// </summary>
public class BitSet
{
    private bool[] bits;

    public BitSet(int length)
    {
        bits = new bool[length];
    }

    public BitSet(BitSet other)
    {
        bits = (bool[])other.bits.Clone();
    }

    public bool this[int index]
    {
        get { return bits[index]; }
        set { bits[index] = value; }
    }

    public void Set(int index)
    {
        bits[index] = true;
    }

    /// <summary>
    /// Sets the bits from 'from' (inclusive) to 'to' (exclusive).
    /// </summary>
    public void SetRange(int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            bits[i] = true;
        }
    }

    public void Clear(int index)
    {
        bits[index] = false;
    }

    public void Clear()
    {
        for (int i = 0; i < bits.Length; i++)
        {
            bits[i] = false;
        }
    }
}

/// <summary>
/// A gene of random bits.
/// </summary>
public class BinaryChromosome : Value
{
    public int Length { get; set; }
    public BitSet InternalBitmap { get; set; }

    public BinaryChromosome()
    {
    }

    public BinaryChromosome(int length)
    {
        Length = length;
        InternalBitmap = new BitSet(length);
        for (int i = 0; i < length; i++)
        {
            InternalBitmap[i] = RandomUtil.NextDouble() < 0.5;
        }
    }

    public BinaryChromosome(BinaryChromosome copyGene)
    {
        Length = copyGene.Length;
        InternalBitmap = new BitSet(copyGene.InternalBitmap);
    }

    /// <summary>
    /// Brings the decoded value up to date with the bits (plain bits have none).
    /// </summary>
    public virtual void DecodeValue()
    {
    }

    public override Value Copy()
    {
        return new BinaryChromosome(this);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < Length; i++)
        {
            builder.Append(InternalBitmap[i] ? '1' : '0');
        }
        return builder.ToString();
    }
}

/// <summary>
/// An array of real values inside the descriptor's bounds, held as one gene.
/// </summary>
public class CountedGene : Value
{
    public double[] Values { get; set; }

    public CountedGene(int size, GenomeDescriptor descriptor)
    {
        Values = new double[size];
        for (int i = 0; i < size; i++)
        {
            Values[i] = RandomUtil.NextInRange(descriptor.LowerBounds[i], descriptor.UpperBounds[i]);
        }
    }

    public CountedGene(CountedGene copyGene)
    {
        Values = (double[])copyGene.Values.Clone();
    }

    public override Value Copy()
    {
        return new CountedGene(this);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < Values.Length; i++)
        {
            builder.Append(Values[i] + " ");
        }
        return builder.ToString();
    }
}

/// <summary>
/// An array of whole values inside the descriptor's bounds, held as one gene.
/// </summary>
public class FullGene : CountedGene
{
    public FullGene(int size, GenomeDescriptor descriptor) : base(size, descriptor)
    {
        for (int i = 0; i < size; i++)
        {
            Values[i] = RandomUtil.NextInt((int)descriptor.LowerBounds[i], (int)descriptor.UpperBounds[i]);
        }
    }

    public FullGene(FullGene copyGene) : base(copyGene)
    {
    }

    public override Value Copy()
    {
        return new FullGene(this);
    }
}
