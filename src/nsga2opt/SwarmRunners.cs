/// <summary>
/// The particle swarm of SwarmOptimiser evaluating directly, one particle after the other,
/// its leaders in a crowding archive (ArchiveSet) and chosen by crowding distance.
/// </summary>
public class SteppedSolverRunner : SwarmOptimiser
{
    public SteppedSolverRunner(GenomeDescriptor descriptor) : base(descriptor, new Evaluator())
    {
    }
}

/// <summary>
/// The particle swarm of SwarmOptimiser evaluating directly, its leaders in the
/// hypervolume-pruned BoundedArchive and chosen by their hypervolume contributions.
/// </summary>
public class ThresholdSolverRunner : SwarmOptimiser
{
    public ThresholdSolverRunner(GenomeDescriptor descriptor) : base(descriptor, new Evaluator())
    {
    }

    protected override ArchiveBase CreateArchive(int size, int objectives)
    {
        return new BoundedArchive(size, objectives);
    }

    protected override void RankLeaders(ArchiveBase leaders)
    {
        ((BoundedArchive)leaders).Prune();
    }
}
