/*
 * Holds an ordering of the integers 0 to length - 1, built by filling them in order and then
 * shuffling, with a copy constructor that clones the array.
 */
using System.Text;

/// <summary>
/// A gene holding a random ordering of the indices 0 to length - 1.
/// </summary>
public class PermutationGene : Value
{
    private int[] values;
    private int length;

    public int[] Values
    {
        get { return values; }
        set { values = value; }
    }

    public int Length
    {
        get { return length; }
        set { length = value; }
    }

    public PermutationGene()
    {
        Length = 0;
        Values = null;
    }

    public PermutationGene(int length)
    {
        Length = length;
        int[] order = new int[length];
        for (int i = 0; i < order.Length; i++)
        {
            order[i] = i;
        }
        // Before the shuffle the array holds 0 to length - 1 in order, so for length 4 it is 0 1 2
        // 3.
        ArrayShuffler.Shuffle<int>(order);
        Values = order;
    }

    public PermutationGene(PermutationGene copyGene)
    {
        Length = copyGene.Length;
        // Clone gives the copy its own array, so reordering one gene leaves the other unchanged.
        Values = (int[])copyGene.Values.Clone();
    }

    public override Value Copy()
    {
        return new PermutationGene(this);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // The loop runs to Length rather than Values.Length, so the two must agree; each value is
        // followed by a space.
        for (int i = 0; i < Length; i++)
        {
            builder.Append(Values[i] + " ");
        }
        return builder.ToString();
    }
}
