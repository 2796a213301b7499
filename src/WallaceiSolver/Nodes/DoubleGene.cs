/*
 * Holds a real-valued gene as a plain double with a minimum and a maximum. The value is either
 * drawn at random inside that range or given directly, and the gene copies itself through the copy
 * constructor.
 */
using System;

public class DoubleGene : Value
{

    /// <summary>
    /// Local variables
    /// </summary>
    private double DecodedValue;
    private double LowerRange;
    private double UpperRange;

    /// <summary>
    /// Access the Decoded value of the gene.
    /// </summary>
    public double Value
    {
        get { return DecodedValue; }
        set { DecodedValue = value; }
    }

    public double Minimum
    {
        get { return LowerRange; }
        set { LowerRange = value; }
    }

    public double Maximum
    {
        get { return UpperRange; }
        set { UpperRange = value; }
    }

    public DoubleGene()
    {

    }

    public DoubleGene(double LowerRange, double UpperRange)
    {
        Minimum = LowerRange;
        Maximum = UpperRange;
        // The random draw is scaled by the range width and then shifted by the lower bound. For
        // example, a draw of 0.25 with bounds 2 and 6 gives 0.25 * 4 + 2 = 3.
        Value = RandomUtil.NextDouble() * (UpperRange - LowerRange) + LowerRange;
    }

    public DoubleGene(double LowerRange, double UpperRange, double value)
    {
        Minimum = LowerRange;
        Maximum = UpperRange;
        // The given value is stored as it is, with no comparison against the bounds.
        Value = value;
    }

    /// <summary>
    /// The argument is cast to DoubleGene, so passing any other Value type throws
    /// InvalidCastException.
    /// </summary>
    public DoubleGene(Value copyGene)
    {
        this.Minimum = ((DoubleGene)copyGene).Minimum;
        this.Maximum = ((DoubleGene)copyGene).Maximum;
        this.Value = ((DoubleGene)copyGene).Value;
    }
    public override Value Copy()
    {
        // If copying fails, the type name is written to the console and null is returned, so
        // callers get null instead of an exception.
        try
        {
            return new DoubleGene(this);
        }
        catch (Exception)
        {
            Console.WriteLine("Could not copy " + GetType().FullName + ".");
            return null;
        }
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
