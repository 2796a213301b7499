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
/// A bounded archive of non-dominated solutions: BoundedArchive's rules, but when the
/// archive overflows, the member with the smallest crowding distance goes.
/// </summary>
public class ArchiveSet : BoundedArchive
{
    public ArchiveSet(int size, int objectives) : base(size, objectives)
    {
    }

    // The crowding distances, in place of the hypervolume contributions.
    public override void Prune()
    {
        new RankingSorter().Sort(this, dim);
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
