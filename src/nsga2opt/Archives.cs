using System.Collections.Generic;

/// <summary>
/// A bounded set of solutions whose TryAdd decides what it keeps.
/// </summary>
public abstract class ArchiveBase : RecordList
{
    public ArchiveBase(int size) : base(size)
    {
    }
}

/// <summary>
/// A bounded archive of non-dominated solutions: a new solution that is dominated by a
/// member, or equals one, is refused; the members it dominates go; when the archive
/// overflows, the member with the smallest crowding distance goes.
/// </summary>
public class ArchiveSet : ArchiveBase
{
    private int objectives;
    private IComparer<Individual> dominance = new CrowdingDistanceComparer2();
    private IComparer<Individual> equality = new ReverseDominanceComparer();
    private IComparer<Individual> crowding = new CrowdingDistanceComparer();

    public ArchiveSet(int size, int objectives) : base(size)
    {
        this.objectives = objectives;
    }

    public override bool TryAdd(Individual piece)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            int flag = dominance.Compare(piece, Items[i]);
            if (flag == 1)
            {
                return false;
            }
            if (flag == -1)
            {
                Items.RemoveAt(i);
                i--;
            }
            else if (equality.Compare(piece, Items[i]) == 0)
            {
                return false;
            }
        }
        Items.Add(piece);
        if (Items.Count > MaxCount)
        {
            new RankingSorter().Sort(this, objectives);
            RemoveAtIfValid(FindMaxIndex(crowding));
        }
        return true;
    }
}

/// <summary>
/// An unbounded set of points read from a file.
/// </summary>
public class LoadedPointSet : RecordList
{
    public override bool TryAdd(Individual layer)
    {
        Items.Add(layer);
        return true;
    }
}
