using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// MOEA/D, decomposition-based optimisation (populationSize, maxEvaluations, T, delta, nr,
/// dataDirectory, crossover, mutation): each member of the population holds the best solution
/// found for the Tchebycheff subproblem of one weight vector. Generation after generation, each
/// subproblem in random order breeds a child by crossover from two mates of its T nearest
/// neighbours (with probability delta) or of the whole population, and mutation; the child
/// replaces at most nr members of that pool whose subproblems it solves better. With two
/// objectives the weights are spread evenly; above two they are read from
/// dataDirectory/W{objectives}D_{populationSize}.dat. The result is the non-dominated,
/// distinct members of the population.
/// </summary>
public class SolverRunner : OptimizerBase
{
    protected int batchSize = 1;
    protected Evaluator evaluator = new Evaluator();
    private int populationSize = -1;
    private RecordList population;
    private double[][] weights;
    private int[][] neighbourhood;
    private double[] ideal;

    public SolverRunner(GenomeDescriptor descriptor) : base(descriptor)
    {
    }

    public override RecordList Solve()
    {
        int maxEvaluations = -1;
        int t = -1;
        int nr = -1;
        double delta = -1;
        ConfigReader.ReadInt(Parameters, "populationSize", ref populationSize);
        ConfigReader.ReadInt(Parameters, "maxEvaluations", ref maxEvaluations);
        ConfigReader.ReadInt(Parameters, "T", ref t);
        ConfigReader.ReadInt(Parameters, "nr", ref nr);
        ConfigReader.ReadDouble(Parameters, "delta", ref delta);
        Objective crossover = Objectives["crossover"];
        Objective mutation = Objectives["mutation"];
        int objectives = Descriptor.ObjectiveCount;
        InitWeights(objectives, (string)GetParameter("dataDirectory"));
        InitNeighbourhood(t);
        evaluator.Setup(Descriptor);
        population = new RecordList(populationSize);
        for (int i = 0; i < populationSize; i++)
        {
            population.TryAdd(new Individual(Descriptor));
            evaluator.Enqueue(new object[] { population.GetAt(i) });
        }
        evaluator.Run();
        ideal = new double[objectives];
        for (int m = 0; m < objectives; m++)
        {
            ideal[m] = double.PositiveInfinity;
        }
        for (int i = 0; i < populationSize; i++)
        {
            UpdateIdeal(population.GetAt(i));
        }
        int evaluations = populationSize;
        while (evaluations < maxEvaluations)
        {
            int[] order = Permutation(populationSize);
            for (int start = 0; start < populationSize; start += batchSize)
            {
                int count = Math.Min(batchSize, populationSize - start);
                Individual[] children = new Individual[count];
                bool[] whole = new bool[count];
                for (int i = 0; i < count; i++)
                {
                    int n = order[start + i];
                    whole[i] = RandomUtil.NextDouble() >= delta;
                    List<int> mates = new List<int>();
                    while (mates.Count < 2)
                    {
                        int p = whole[i] ? RandomUtil.NextInt(0, populationSize - 1) : neighbourhood[n][RandomUtil.NextInt(0, t - 1)];
                        if (!mates.Contains(p))
                        {
                            mates.Add(p);
                        }
                    }
                    Individual[] parents = new Individual[] { population.GetAt(mates[0]), population.GetAt(mates[1]), population.GetAt(n) };
                    children[i] = (Individual)crossover.Operate(new object[] { population.GetAt(n), parents });
                    mutation.Operate(children[i]);
                    evaluator.Enqueue(new object[] { children[i] });
                }
                evaluator.Run();
                evaluations += count;
                for (int i = 0; i < count; i++)
                {
                    UpdateIdeal(children[i]);
                    UpdateProblem(children[i], order[start + i], whole[i], nr);
                }
            }
        }
        Result = new ArchiveSet(populationSize, objectives);
        for (int i = 0; i < populationSize; i++)
        {
            Result.TryAdd(population.GetAt(i));
        }
        return Result;
    }

    private void InitWeights(int objectives, string dataDirectory)
    {
        weights = new double[populationSize][];
        string[] lines = null;
        if (objectives > 2)
        {
            lines = File.ReadAllLines(Path.Combine(dataDirectory, "W" + objectives + "D_" + populationSize + ".dat"));
        }
        for (int i = 0; i < populationSize; i++)
        {
            weights[i] = new double[objectives];
            if (lines == null)
            {
                weights[i][0] = populationSize > 1 ? (double)i / (populationSize - 1) : 0.5;
                weights[i][1] = 1.0 - weights[i][0];
                continue;
            }
            string[] parts = lines[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            for (int m = 0; m < objectives; m++)
            {
                weights[i][m] = ConfigReader.ParseDouble(parts[m]);
            }
        }
    }

    /// <summary>
    /// The t subproblems whose weights lie nearest each subproblem's (itself included).
    /// </summary>
    private void InitNeighbourhood(int t)
    {
        neighbourhood = new int[populationSize][];
        for (int i = 0; i < populationSize; i++)
        {
            double[] distances = new double[populationSize];
            int[] index = new int[populationSize];
            for (int j = 0; j < populationSize; j++)
            {
                for (int m = 0; m < weights[i].Length; m++)
                {
                    distances[j] += (weights[i][m] - weights[j][m]) * (weights[i][m] - weights[j][m]);
                }
                index[j] = j;
            }
            Array.Sort(distances, index);
            neighbourhood[i] = new int[t];
            Array.Copy(index, neighbourhood[i], t);
        }
    }

    private void UpdateIdeal(Individual individual)
    {
        for (int m = 0; m < ideal.Length; m++)
        {
            ideal[m] = Math.Min(ideal[m], individual.Values[m]);
        }
    }

    /// <summary>
    /// Puts copies of the child in place of at most nr members, in random order, of the
    /// subproblem's neighbourhood (or of the whole population) whose Tchebycheff value it betters.
    /// </summary>
    private void UpdateProblem(Individual child, int n, bool whole, int nr)
    {
        int[] order = Permutation(whole ? populationSize : neighbourhood[n].Length);
        int replaced = 0;
        for (int i = 0; i < order.Length && replaced < nr; i++)
        {
            int k = whole ? order[i] : neighbourhood[n][order[i]];
            if (Tchebycheff(child, weights[k]) < Tchebycheff(population.GetAt(k), weights[k]))
            {
                population.ReplaceAt(k, new Individual(child));
                replaced++;
            }
        }
    }

    private double Tchebycheff(Individual individual, double[] weight)
    {
        double worst = double.NegativeInfinity;
        for (int m = 0; m < weight.Length; m++)
        {
            double gap = Math.Abs(individual.Values[m] - ideal[m]);
            worst = Math.Max(worst, weight[m] == 0 ? 0.0001 * gap : gap * weight[m]);
        }
        return worst;
    }

    private static int[] Permutation(int count)
    {
        int[] order = new int[count];
        for (int i = 0; i < count; i++)
        {
            order[i] = i;
        }
        ArrayShuffler.Shuffle(order);
        return order;
    }
}

/// <summary>
/// MOEA/D evaluating on numberOfThreads threads: the children of numberOfThreads subproblems
/// are bred, evaluated in parallel (at most numberOfThreads at once), then placed one after
/// the other.
/// </summary>
public class ProjectSolverRunner : SolverRunner
{
    public ProjectSolverRunner(GenomeDescriptor descriptor) : base(descriptor)
    {
        evaluator = new SilentProgressSink();
    }

    public override RecordList Solve()
    {
        ConfigReader.ReadInt(Parameters, "numberOfThreads", ref batchSize);
        return base.Solve();
    }
}
