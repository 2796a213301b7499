using System;

/// <summary>
/// A value with its rank (or its original position); sorts by value, smallest first.
/// </summary>
public class RankedValue : IComparable<RankedValue>
{
    public double Rank { get; set; }
    public double Value { get; set; }

    public RankedValue(double rank, double value)
    {
        Rank = rank;
        Value = value;
    }

    public int CompareTo(RankedValue other)
    {
        return Value.CompareTo(other.Value);
    }
}
