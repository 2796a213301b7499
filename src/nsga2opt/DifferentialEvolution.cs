using System;
using System.Collections.Generic;

/// <summary>
/// Cellular genetic algorithm with an external crowding archive (MOCell-like;
/// populationSize, archiveSize, maxEvaluations, feedBack, crossover, mutation, selection):
/// the population lies on a toroidal grid; each member breeds with one parent selected
/// from its eight neighbours and one from the archive (from the neighbours while the
/// archive is empty). The mutated first child replaces the member when it dominates it;
/// when neither dominates, it replaces the worst neighbour by rank and crowding unless it
/// is the worst itself. Every child that is not dominated by its member goes to the
/// archive, and after each sweep feedBack archive members replace random grid cells.
/// The result is the archive.
/// </summary>
public class DifferentialEvolution : OptimizerBase
{
    public DifferentialEvolution(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override RecordList Solve()
    {
        int populationSize = -1;
        int archiveSize = -1;
        int maxEvaluations = -1;
        int feedBack = 0;
        ConfigReader.ReadInt(Parameters, "populationSize", ref populationSize);
        ConfigReader.ReadInt(Parameters, "archiveSize", ref archiveSize);
        ConfigReader.ReadInt(Parameters, "maxEvaluations", ref maxEvaluations);
        ConfigReader.ReadInt(Parameters, "feedBack", ref feedBack);
        Objective crossover = Objectives["crossover"];
        Objective mutation = Objectives["mutation"];
        Objective selection = Objectives["selection"];
        IComparer<Individual> dominance = new CrowdingDistanceComparer2();
        ArchiveSet archive = new ArchiveSet(archiveSize, Descriptor.ObjectiveCount);
        RecordList population = new RecordList(populationSize);
        for (int i = 0; i < populationSize; i++)
        {
            Individual individual = new Individual(Descriptor);
            Descriptor.Evaluate(individual);
            Descriptor.EvaluateConstraints(individual);
            population.TryAdd(individual);
        }
        int evaluations = populationSize;
        int width = (int)Math.Sqrt(populationSize);
        int height = (populationSize + width - 1) / width;
        while (evaluations < maxEvaluations)
        {
            for (int i = 0; i < populationSize; i++)
            {
                RecordList neighbours = new RecordList(9);
                List<int> cells = new List<int>();
                for (int dy = -1; dy <= 1; dy++)
                {
                    for (int dx = -1; dx <= 1; dx++)
                    {
                        int cell = (i / width + dy + height) % height * width + (i % width + dx + width) % width;
                        if ((dx != 0 || dy != 0) && cell < populationSize && !cells.Contains(cell))
                        {
                            cells.Add(cell);
                            neighbours.TryAdd(population.GetAt(cell));
                        }
                    }
                }
                Individual[] parents = new Individual[2];
                parents[0] = (Individual)selection.Operate(neighbours);
                parents[1] = (Individual)selection.Operate(archive.GetCount() > 0 ? archive : neighbours);
                Individual child = ((Individual[])crossover.Operate(parents))[0];
                mutation.Operate(child);
                Descriptor.Evaluate(child);
                Descriptor.EvaluateConstraints(child);
                evaluations++;
                int flag = dominance.Compare(population.GetAt(i), child);
                if (flag == 1)
                {
                    population.ReplaceAt(i, child);
                }
                else if (flag == 0)
                {
                    neighbours.TryAdd(child);
                    RecordList kept = IterativeSolverRunner.Survivors(neighbours, neighbours.GetCount() - 1, Descriptor.ObjectiveCount);
                    for (int j = 0; j < cells.Count; j++)
                    {
                        if (!kept.Items.Contains(population.GetAt(cells[j])))
                        {
                            population.ReplaceAt(cells[j], child);
                        }
                    }
                }
                if (flag != -1)
                {
                    archive.TryAdd(new Individual(child));
                }
            }
            for (int j = 0; j < feedBack && j < archive.GetCount(); j++)
            {
                population.ReplaceAt(RandomUtil.NextInt(0, populationSize - 1), new Individual(archive.GetAt(j)));
            }
        }
        Result = archive;
        return Result;
    }
}
