using System.Collections.Generic;

/// <summary>
/// Generalised differential evolution for several objectives (GDE3; populationSize,
/// maxIterations, crossover, selection): each member is crossed with three others picked
/// by the selection; the trial replaces its parent when it dominates it, is dropped when
/// the parent dominates it, and both stay when neither does; the population is then cut
/// back to populationSize by rank and crowding distance. The result is the first front.
/// </summary>
public class GeneticOptimizer : OptimizerBase
{
    public GeneticOptimizer(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override RecordList Solve()
    {
        int populationSize = -1;
        int maxIterations = -1;
        ConfigReader.ReadInt(Parameters, "populationSize", ref populationSize);
        ConfigReader.ReadInt(Parameters, "maxIterations", ref maxIterations);
        Objective crossover = Objectives["crossover"];
        Objective selection = Objectives["selection"];
        IComparer<Individual> dominance = new CrowdingDistanceComparer2();
        RecordList population = new RecordList(populationSize);
        for (int i = 0; i < populationSize; i++)
        {
            Individual individual = new Individual(Descriptor);
            Descriptor.Evaluate(individual);
            Descriptor.EvaluateConstraints(individual);
            population.TryAdd(individual);
        }
        for (int iteration = 0; iteration < maxIterations; iteration++)
        {
            RecordList next = new RecordList(2 * populationSize);
            for (int i = 0; i < population.GetCount(); i++)
            {
                Individual parent = population.GetAt(i);
                object parents = selection.Operate(new object[] { population, i });
                Individual trial = (Individual)crossover.Operate(new object[] { parent, parents });
                Descriptor.Evaluate(trial);
                Descriptor.EvaluateConstraints(trial);
                int flag = dominance.Compare(parent, trial);
                if (flag != 1)
                {
                    next.TryAdd(parent);
                }
                if (flag != -1)
                {
                    next.TryAdd(trial);
                }
            }
            population = IterativeSolverRunner.Survivors(next, populationSize, Descriptor.ObjectiveCount);
        }
        Result = new FrontSplitter(population).GetFront(0);
        return Result;
    }
}
