using System.Collections.Generic;

/// <summary>
/// NSGA-II, the elitist generational algorithm with non-dominated sorting and crowding
/// distance (populationSize, maxEvaluations, crossover, mutation, selection, optional
/// indicators): each generation breeds populationSize offspring and keeps the best
/// populationSize of parents and offspring, front by front, the last front by crowding
/// distance. The result is the first front; the tag "evaluations" holds the evaluations it
/// took to reach 98% of the indicators' hypervolume (0 when not reached or not given).
/// </summary>
public class IterativeSolverRunner : OptimizerBase
{
    protected int populationSize = -1;

    public IterativeSolverRunner(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override RecordList Solve()
    {
        int maxEvaluations = -1;
        Experiment experiment = null;
        ConfigReader.ReadInt(Parameters, "populationSize", ref populationSize);
        ConfigReader.ReadInt(Parameters, "maxEvaluations", ref maxEvaluations);
        ConfigReader.ReadExperiment(Parameters, "indicators", ref experiment);
        RecordList population = new RecordList(populationSize);
        for (int i = 0; i < populationSize; i++)
        {
            population.TryAdd(new Individual(Descriptor));
        }
        Evaluate(population);
        int evaluations = populationSize;
        int convergence = 0;
        while (evaluations < maxEvaluations)
        {
            RecordList offspring = Breed(population);
            Evaluate(offspring);
            evaluations += offspring.GetCount();
            population = Survivors(population.Combine(offspring), populationSize, Descriptor.ObjectiveCount);
            if (experiment != null && convergence == 0 && experiment.Measure(population) >= 0.98 * experiment.Target)
            {
                convergence = evaluations;
            }
        }
        SetTag("evaluations", convergence);
        Result = new FrontSplitter(population).GetFront(0);
        return Result;
    }

    /// <summary>
    /// Makes populationSize offspring: two tournament winners crossed, each child mutated.
    /// </summary>
    protected virtual RecordList Breed(RecordList population)
    {
        Objective selection = Objectives["selection"];
        Objective crossover = Objectives["crossover"];
        Objective mutation = Objectives["mutation"];
        RecordList offspring = new RecordList(populationSize);
        while (offspring.GetCount() < populationSize)
        {
            Individual[] parents = new Individual[2];
            parents[0] = (Individual)selection.Operate(population);
            parents[1] = (Individual)selection.Operate(population);
            Individual[] children = (Individual[])crossover.Operate(parents);
            for (int i = 0; i < children.Length; i++)
            {
                mutation.Operate(children[i]);
                offspring.TryAdd(children[i]);
            }
        }
        return offspring;
    }

    protected virtual void Evaluate(RecordList set)
    {
        for (int i = 0; i < set.GetCount(); i++)
        {
            Descriptor.Evaluate(set.GetAt(i));
            Descriptor.EvaluateConstraints(set.GetAt(i));
        }
    }

    /// <summary>
    /// The best size members of a set, front by front, each front by crowding distance;
    /// every one kept has its rank and crowding distance set.
    /// </summary>
    public static RecordList Survivors(RecordList union, int size, int objectives)
    {
        RecordList next = new RecordList(size);
        FrontSplitter splitter = new FrontSplitter(union);
        RankingSorter sorter = new RankingSorter();
        for (int i = 0; i < splitter.GetFrontCount() && next.GetCount() < size; i++)
        {
            RecordList front = splitter.GetFront(i);
            sorter.Sort(front, objectives);
            front.SortBy(new CrowdingDistanceComparer());
            for (int j = 0; j < front.GetCount(); j++)
            {
                next.TryAdd(front.GetAt(j));
            }
        }
        return next;
    }
}

/// <summary>
/// NSGA-II evaluating each generation through an Evaluator.
/// </summary>
public class CallbackSolverRunner : IterativeSolverRunner
{
    private Evaluator evaluator;

    public CallbackSolverRunner(GenomeDescriptor descriptor, Evaluator evaluator) : base(descriptor)
    {
        this.evaluator = evaluator;
        evaluator.Setup(descriptor);
    }

    protected override void Evaluate(RecordList set)
    {
        for (int i = 0; i < set.GetCount(); i++)
        {
            evaluator.Enqueue(new object[] { set.GetAt(i) });
        }
        evaluator.Run();
    }
}

/// <summary>
/// NSGA-II whose offspring come from the IBoundSpec operators it is given
/// (offspringCreators): each offspring from one of them picked at random in proportion to
/// one plus the number of its offspring in the population.
/// </summary>
public class MultiObjectiveRunner : IterativeSolverRunner
{
    private Dictionary<Individual, int> origins = new Dictionary<Individual, int>();

    public MultiObjectiveRunner(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    protected override RecordList Breed(RecordList population)
    {
        IBoundSpec[] creators = (IBoundSpec[])GetParameter("offspringCreators");
        Dictionary<Individual, int> kept = new Dictionary<Individual, int>();
        double[] weights = new double[creators.Length];
        double total = creators.Length;
        for (int i = 0; i < creators.Length; i++)
        {
            weights[i] = 1.0;
        }
        for (int i = 0; i < population.GetCount(); i++)
        {
            int creator;
            if (origins.TryGetValue(population.GetAt(i), out creator))
            {
                kept[population.GetAt(i)] = creator;
                weights[creator] += 1.0;
                total += 1.0;
            }
        }
        origins = kept;
        RecordList offspring = new RecordList(populationSize);
        for (int i = 0; i < populationSize; i++)
        {
            double pick = RandomUtil.NextDouble() * total;
            int chosen = 0;
            while (chosen < creators.Length - 1 && pick >= weights[chosen])
            {
                pick -= weights[chosen];
                chosen++;
            }
            Individual child = creators[chosen].CreateOffspring(population, i);
            origins[child] = chosen;
            offspring.TryAdd(child);
        }
        return offspring;
    }
}
