using System;
using System.Collections.Generic;

/// <summary>
/// Scatter search for several objectives (AbYSS-like; populationSize, refSet1Size,
/// refSet2Size, archiveSize, maxEvaluations, crossover, improvement): a diversification
/// population of random solutions, each improved; from it two reference sets, refSet1 of
/// the best by rank and crowding, refSet2 of the farthest (in the variables) from the sets.
/// Each pair of members not both combined before is crossed, each child improved and
/// tried in refSet1 (a crowding archive), else in refSet2 when it lies farther from the
/// sets than the nearest member there. When no new pair is left the search restarts from
/// refSet1 and new solutions. Every improved solution goes to a crowding archive of
/// archiveSize, the result.
/// </summary>
public class SwarmOptimizer : OptimizerBase
{
    private int refSet1Size;
    private int refSet2Size;
    private int rounds;
    private int evaluations;
    private Objective improvement;
    private ArchiveSet archive;
    private ArchiveSet refSet1;
    private RecordList refSet2;

    public SwarmOptimizer(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override RecordList Solve()
    {
        int populationSize = -1;
        int archiveSize = -1;
        int maxEvaluations = -1;
        ConfigReader.ReadInt(Parameters, "populationSize", ref populationSize);
        ConfigReader.ReadInt(Parameters, "refSet1Size", ref refSet1Size);
        ConfigReader.ReadInt(Parameters, "refSet2Size", ref refSet2Size);
        ConfigReader.ReadInt(Parameters, "archiveSize", ref archiveSize);
        ConfigReader.ReadInt(Parameters, "maxEvaluations", ref maxEvaluations);
        Objective crossover = Objectives["crossover"];
        improvement = Objectives["improvement"];
        rounds = Convert.ToInt32(improvement.GetParameter("improvementRounds"));
        archive = new ArchiveSet(archiveSize, Descriptor.ObjectiveCount);
        evaluations = 0;
        RecordList population = new RecordList(populationSize);
        while (evaluations < maxEvaluations)
        {
            while (population.GetCount() < populationSize)
            {
                population.TryAdd(Improve(new Individual(Descriptor)));
            }
            BuildReferenceSets(population);
            int combined = 1;
            while (combined > 0 && evaluations < maxEvaluations)
            {
                List<Individual[]> pairs = new List<Individual[]>();
                AddPairs(refSet1, pairs);
                AddPairs(refSet2, pairs);
                combined = pairs.Count;
                for (int i = 0; i < pairs.Count && evaluations < maxEvaluations; i++)
                {
                    Individual[] children = (Individual[])crossover.Operate(pairs[i]);
                    for (int j = 0; j < children.Length; j++)
                    {
                        Individual child = Improve(children[j]);
                        if (!refSet1.TryAdd(child))
                        {
                            TryRefSet2(child);
                        }
                    }
                }
            }
            population = new RecordList(populationSize);
            for (int i = 0; i < refSet1.GetCount(); i++)
            {
                population.TryAdd(refSet1.GetAt(i));
            }
        }
        Result = archive;
        return Result;
    }

    /// <summary>
    /// Evaluates a solution, improves it, counts the evaluations and archives a copy.
    /// </summary>
    private Individual Improve(Individual individual)
    {
        Descriptor.Evaluate(individual);
        Descriptor.EvaluateConstraints(individual);
        Individual improved = (Individual)improvement.Operate(individual);
        improved.Unflag();
        evaluations += 1 + rounds;
        archive.TryAdd(new Individual(improved));
        return improved;
    }

    private void BuildReferenceSets(RecordList population)
    {
        refSet1 = new ArchiveSet(refSet1Size, Descriptor.ObjectiveCount);
        refSet2 = new RecordList(refSet2Size);
        RecordList best = IterativeSolverRunner.Survivors(population, refSet1Size, Descriptor.ObjectiveCount);
        for (int i = 0; i < best.GetCount(); i++)
        {
            refSet1.TryAdd(best.GetAt(i));
        }
        List<Individual> rest = new List<Individual>();
        for (int i = 0; i < population.GetCount(); i++)
        {
            if (!refSet1.Items.Contains(population.GetAt(i)))
            {
                rest.Add(population.GetAt(i));
            }
        }
        while (refSet2.GetCount() < refSet2Size && rest.Count > 0)
        {
            int farthest = 0;
            for (int i = 1; i < rest.Count; i++)
            {
                if (Distance(rest[i], null) > Distance(rest[farthest], null))
                {
                    farthest = i;
                }
            }
            refSet2.TryAdd(rest[farthest]);
            rest.RemoveAt(farthest);
        }
    }

    /// <summary>
    /// Adds the pairs of a set that are not both marked as combined, then marks the set.
    /// </summary>
    private void AddPairs(RecordList set, List<Individual[]> pairs)
    {
        for (int i = 0; i < set.GetCount(); i++)
        {
            for (int j = i + 1; j < set.GetCount(); j++)
            {
                if (!set.GetAt(i).IsFlagged() || !set.GetAt(j).IsFlagged())
                {
                    pairs.Add(new Individual[] { set.GetAt(i), set.GetAt(j) });
                }
            }
        }
        for (int i = 0; i < set.GetCount(); i++)
        {
            set.GetAt(i).Flag();
        }
    }

    /// <summary>
    /// Takes a solution into refSet2 while it has room, or in place of the member nearest
    /// to the others when the solution lies farther from the sets than that member.
    /// </summary>
    private void TryRefSet2(Individual individual)
    {
        if (refSet2.GetCount() < refSet2Size)
        {
            refSet2.TryAdd(individual);
            return;
        }
        int nearest = 0;
        for (int i = 1; i < refSet2.GetCount(); i++)
        {
            if (Distance(refSet2.GetAt(i), refSet2.GetAt(i)) < Distance(refSet2.GetAt(nearest), refSet2.GetAt(nearest)))
            {
                nearest = i;
            }
        }
        if (Distance(individual, null) > Distance(refSet2.GetAt(nearest), refSet2.GetAt(nearest)))
        {
            refSet2.ReplaceAt(nearest, individual);
        }
    }

    /// <summary>
    /// The smallest Euclidean distance in the variables from a solution to the members of
    /// both reference sets, leaving one member out.
    /// </summary>
    private double Distance(Individual individual, Individual skip)
    {
        double smallest = double.PositiveInfinity;
        GeneValueReader x = new GeneValueReader(individual);
        List<Individual> members = new List<Individual>(refSet1.Items);
        members.AddRange(refSet2.Items);
        for (int i = 0; i < members.Count; i++)
        {
            if (members[i] == skip)
            {
                continue;
            }
            GeneValueReader y = new GeneValueReader(members[i]);
            double sum = 0.0;
            for (int j = 0; j < x.GetCount(); j++)
            {
                sum += Math.Pow(x.GetValue(j) - y.GetValue(j), 2.0);
            }
            smallest = Math.Min(smallest, Math.Sqrt(sum));
        }
        return smallest;
    }
}
