using System;
using System.Collections.Generic;

/// <summary>
/// PAES, the (1+1) Pareto archived evolution strategy (archiveSize, biSections,
/// maxEvaluations, mutation): a mutated copy of the current solution takes its place when it
/// dominates it, or, when neither dominates and the archive takes the copy, when the copy's
/// grid cell is less crowded than the current's (or the current lies outside the grid). The
/// result is the archive.
/// </summary>
public class DirectSolverRunner : OptimizerBase
{
    public DirectSolverRunner(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override RecordList Solve()
    {
        int archiveSize = -1;
        int biSections = -1;
        int maxEvaluations = -1;
        ConfigReader.ReadInt(Parameters, "archiveSize", ref archiveSize);
        ConfigReader.ReadInt(Parameters, "biSections", ref biSections);
        ConfigReader.ReadInt(Parameters, "maxEvaluations", ref maxEvaluations);
        Objective mutation = Objectives["mutation"];
        IComparer<Individual> dominance = new CrowdingDistanceComparer2();
        GridArchive archive = new GridArchive(archiveSize, biSections, Descriptor.ObjectiveCount);
        Individual current = new Individual(Descriptor);
        Descriptor.Evaluate(current);
        Descriptor.EvaluateConstraints(current);
        archive.TryAdd(new Individual(current));
        for (int evaluations = 1; evaluations < maxEvaluations; evaluations++)
        {
            Individual mutant = new Individual(current);
            mutation.Operate(mutant);
            Descriptor.Evaluate(mutant);
            Descriptor.EvaluateConstraints(mutant);
            int flag = dominance.Compare(current, mutant);
            if (flag == 1)
            {
                current = new Individual(mutant);
                archive.TryAdd(mutant);
            }
            else if (flag == 0 && archive.TryAdd(mutant))
            {
                int here = archive.Density(current);
                int there = archive.Density(mutant);
                if (here < 0 || (there >= 0 && there < here))
                {
                    current = new Individual(mutant);
                }
            }
        }
        Result = archive;
        return Result;
    }
}

/// <summary>
/// The adaptive grid archive of PAES: a bounded archive of distinct non-dominated solutions
/// whose objective space, between the members' minima and maxima, is halved biSections times
/// in each objective. When it overflows, the new solution goes if it lies in the most crowded
/// cell, otherwise the first member of that cell.
/// </summary>
public class GridArchive : ArchiveBase
{
    private int bisections;
    private double[] lower;
    private double[] upper;
    private int[] density;
    private IComparer<Individual> dominance = new CrowdingDistanceComparer2();
    private IComparer<Individual> equality = new ReverseDominanceComparer();

    public GridArchive(int size, int bisections, int objectives) : base(size)
    {
        this.bisections = bisections;
        lower = new double[objectives];
        upper = new double[objectives];
        density = new int[1 << (bisections * objectives)];
    }

    public override bool TryAdd(Individual piece)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            int flag = dominance.Compare(piece, Items[i]);
            if (flag == 1 || (flag == 0 && equality.Compare(piece, Items[i]) == 0))
            {
                return false;
            }
            if (flag == -1)
            {
                Items.RemoveAt(i);
                i--;
            }
        }
        Items.Add(piece);
        UpdateGrid();
        if (Items.Count > MaxCount)
        {
            int most = 0;
            for (int c = 1; c < density.Length; c++)
            {
                if (density[c] > density[most])
                {
                    most = c;
                }
            }
            int gone = Location(piece) == most ? Items.Count - 1 : 0;
            while (Location(Items[gone]) != most)
            {
                gone++;
            }
            Items.RemoveAt(gone);
            UpdateGrid();
            return gone != Items.Count;
        }
        return true;
    }

    /// <summary>
    /// The number of members in the solution's cell, or -1 when it lies outside the grid.
    /// </summary>
    public int Density(Individual individual)
    {
        int location = Location(individual);
        return location < 0 ? -1 : density[location];
    }

    private void UpdateGrid()
    {
        for (int m = 0; m < lower.Length; m++)
        {
            lower[m] = double.PositiveInfinity;
            upper[m] = double.NegativeInfinity;
            for (int i = 0; i < Items.Count; i++)
            {
                lower[m] = Math.Min(lower[m], Items[i].Values[m]);
                upper[m] = Math.Max(upper[m], Items[i].Values[m]);
            }
        }
        Array.Clear(density, 0, density.Length);
        for (int i = 0; i < Items.Count; i++)
        {
            density[Location(Items[i])]++;
        }
    }

    private int Location(Individual individual)
    {
        int cells = 1 << bisections;
        int location = 0;
        for (int m = lower.Length - 1; m >= 0; m--)
        {
            double value = individual.Values[m];
            if (value < lower[m] || value > upper[m])
            {
                return -1;
            }
            int position = upper[m] > lower[m] ? (int)((value - lower[m]) / (upper[m] - lower[m]) * cells) : 0;
            location = location * cells + Math.Min(position, cells - 1);
        }
        return location;
    }
}
