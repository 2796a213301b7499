/*
 * Holds an integer gene with public minimum and maximum fields. Its value is set either by a
 * random draw over its bounds or from a given number, and the gene copies itself through the copy
 * constructor.
 */
using System;

public class IntegerGene : Value
{

    /// <summary>
    /// Local variables
    /// </summary>
    /// 

    private int DecodedValue;
    public int Minimum;
    public int Maximum;

    /// <summary>
    /// Access the Decoded value of the gene.
    /// </summary>
    public int Value
    {
        get { return DecodedValue; }
        set { DecodedValue = value; }
    }

    /// <summary>
    /// The defaults span the whole int range, with a value of 0.
    /// </summary>
    public IntegerGene()
    {
        Minimum = int.MinValue;
        Maximum = int.MaxValue;
        Value = 0;
    }

    public IntegerGene(int LowerRange, int UpperRange)
    {
        Minimum = LowerRange;
        Maximum = UpperRange;
        Value = RandomUtil.NextInt(LowerRange, UpperRange);
    }

    /// <summary>
    /// The value comes first here and the bounds after it, unlike DoubleGene, where the value is
    /// the last argument.
    /// </summary>
    public IntegerGene(int value, int LowerRange, int UpperRange)
    {
        Value = value;
        Minimum = LowerRange;
        Maximum = UpperRange;
    }

    /// <summary>
    /// The argument is cast to IntegerGene, so passing another Value type throws
    /// InvalidCastException.
    /// </summary>
    public IntegerGene(Value copyGene)
    {
        this.Minimum = ((IntegerGene)copyGene).Minimum;
        this.Maximum = ((IntegerGene)copyGene).Maximum;
        this.Value = ((IntegerGene)copyGene).Value;
    }

    /// <summary>
    /// If copying fails, the type name is written to the console and null is returned instead of an
    /// exception.
    /// </summary>
    public override Value Copy()
    {
        try
        {
            return new IntegerGene(this);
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
