using System;

/// <summary>
/// A binary-encoded gene whose bits are decoded into a real value between a lower and an upper range.
/// </summary>
public class BinaryRealGene : BinaryChromosome
{

    /// <summary>
    /// Default number of bits of a gene.
    /// </summary>
    public static int DefaultPrecision = 30;


    /// <summary>
    /// Local variables
    /// </summary>

    private double DecodedValue;
    private double m_LowerRange;
    private double m_UpperRange;

    public double Value
    {
        get { return DecodedValue; }
        private set { DecodedValue = value; }
    }

    public double Minimum
    {
        get { return m_LowerRange; }
        set { m_LowerRange = value; }
    }

    public double Maximum
    {
        get { return m_UpperRange; }
        set { m_UpperRange = value; }
    }

    public BinaryRealGene()
    {

    }

    /// <summary>
    /// Construct a Gene from a number of bits, a lower range, and an upper range.
    /// </summary>
    public BinaryRealGene(int length, double lowerRange, double upperRange) : base(length)
    {
        this.Minimum = lowerRange;
        this.Maximum = upperRange;
        DecodeValue();
    }


    /// <summary>
    /// Construct a Gene from a bit set, a number of bits, a lower range and an upper range.
    /// </summary>
    public BinaryRealGene(BitSet gene, int length, double lowerRange, double upperRange) : base(length)
    {
        this.InternalBitmap = gene;
        this.Minimum = lowerRange;
        this.Maximum = upperRange;
        DecodeValue();
    }

    /// <summary>
    /// Mutable copy constructor
    /// </summary>
    public BinaryRealGene(BinaryRealGene copyGene) : base(copyGene)
    {
        this.Minimum = copyGene.Minimum;
        this.Maximum = copyGene.Maximum;
        this.Value = copyGene.Value;
    }

    /// <summary>
    /// Decode the bits into a double between the upper range and the lower range
    /// </summary>
    public override void DecodeValue()
    {

        double value = 0;

        // Make sure that Decode is inclusive between the ranges i.e. an end value is included.
        for (int i = 0; i < Length; i++)
        {
            if (InternalBitmap[i] == true)
            {
                value += Math.Pow(2, i);
            }
        }

        // + lowerRange after multiplying through by the range.
        DecodedValue = (((value * (Maximum - Minimum)) / (Math.Pow(2, Length) - 1)) + Minimum);
    }


    /// <summary>
    /// encode the double between the upper range and the lower range into the bits.
    /// </summary>
    public void EncodeValue(double value)
    {
        int numOfBits = Length;

        if (Minimum < 0)
        {
            throw new Exception("Lower range cannot be negative: " + Minimum);
        }

        if (Length > 30)
        {
            throw new Exception("Exceeded size of potential valued: " + Length + ". Please choose a smaller count.");
        }

        BitSet tempGene = new BitSet(numOfBits);

        if (value <= Minimum)
        {
            tempGene.Clear();
        }
        else
        {
            double range = (Maximum - Minimum) / (Math.Pow(2, numOfBits) - 1);

            if (value >= Maximum)
            {
                tempGene.SetRange(0, numOfBits);
            }
            else
            {
                tempGene.Clear();
                int j = (int)Math.Ceiling((value - Minimum) / range);

                int remainder = j;

                for (int j2 = (int)(numOfBits - 1); j2 >= 0; j2--)
                {
                    int b = (int)Math.Pow(2, j2);
                    if (b <= remainder)
                    {
                        tempGene.Set((int)j2);
                        remainder -= b;
                    }
                    else
                    {
                        tempGene.Clear((int)j2);
                    }
                }

            }
        }
        this.InternalBitmap = tempGene;
        DecodeValue();
    }


    public override Value Copy()
    {
        return new BinaryRealGene(this);
    }

    public override String ToString()
    {
        return Value.ToString();
    }
}
