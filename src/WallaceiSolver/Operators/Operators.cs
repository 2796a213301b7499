using System;
using System.Collections.Generic;

/// <summary>
/// Simulated binary crossover of two real-coded parents (probability, distributionIndex):
/// returns two children inside the bounds.
/// </summary>
public class SbxCrossover : Objective
{
    private double probability;
    private double distributionIndex = 20.0;

    public SbxCrossover(Dictionary<string, object> parameters) : base(parameters)
    {
        ConfigReader.ReadDouble(parameters, "probability", ref probability);
        ConfigReader.ReadDouble(parameters, "distributionIndex", ref distributionIndex);
    }

    private double Spread(double beta, double random)
    {
        double alpha = 2.0 - Math.Pow(beta, -(distributionIndex + 1.0));
        if (random <= 1.0 / alpha)
        {
            return Math.Pow(random * alpha, 1.0 / (distributionIndex + 1.0));
        }
        return Math.Pow(1.0 / (2.0 - random * alpha), 1.0 / (distributionIndex + 1.0));
    }

    public override object Operate(object input)
    {
        Individual[] parents = (Individual[])input;
        Individual[] children = new Individual[] { new Individual(parents[0]), new Individual(parents[1]) };
        if (RandomUtil.NextDouble() > probability)
        {
            return children;
        }
        GeneValueReader x1 = new GeneValueReader(parents[0]);
        GeneValueReader x2 = new GeneValueReader(parents[1]);
        GeneValueReader c1 = new GeneValueReader(children[0]);
        GeneValueReader c2 = new GeneValueReader(children[1]);
        GenomeDescriptor descriptor = parents[0].Descriptor;
        for (int i = 0; i < x1.GetCount(); i++)
        {
            double v1 = x1.GetValue(i);
            double v2 = x2.GetValue(i);
            if (RandomUtil.NextDouble() > 0.5)
            {
                c1.SetValue(i, v2);
                c2.SetValue(i, v1);
                continue;
            }
            if (Math.Abs(v1 - v2) <= 1.0e-14)
            {
                continue;
            }
            double y1 = Math.Min(v1, v2);
            double y2 = Math.Max(v1, v2);
            double lower = descriptor.LowerBounds[i];
            double upper = descriptor.UpperBounds[i];
            double random = RandomUtil.NextDouble();
            double a = 0.5 * ((y1 + y2) - Spread(1.0 + 2.0 * (y1 - lower) / (y2 - y1), random) * (y2 - y1));
            double b = 0.5 * ((y1 + y2) + Spread(1.0 + 2.0 * (upper - y2) / (y2 - y1), random) * (y2 - y1));
            a = Math.Min(Math.Max(a, lower), upper);
            b = Math.Min(Math.Max(b, lower), upper);
            if (RandomUtil.NextDouble() <= 0.5)
            {
                c1.SetValue(i, b);
                c2.SetValue(i, a);
            }
            else
            {
                c1.SetValue(i, a);
                c2.SetValue(i, b);
            }
        }
        return children;
    }
}

/// <summary>
/// Differential-evolution crossover (rand/1/bin, CR and F): takes { current, three parents }
/// and returns one child: each gene, with probability CR and at least one, becomes
/// parent 2 + F x (parent 0 - parent 1), kept inside the bounds; the others are the current's.
/// </summary>
public class DifferentialEvolutionCrossover : Objective
{
    private double cr = 0.5;
    private double f = 0.5;

    public DifferentialEvolutionCrossover(Dictionary<string, object> parameters) : base(parameters)
    {
        ConfigReader.ReadDouble(parameters, "CR", ref cr);
        ConfigReader.ReadDouble(parameters, "F", ref f);
    }

    public override object Operate(object input)
    {
        object[] pair = (object[])input;
        Individual current = (Individual)pair[0];
        Individual[] parents = (Individual[])pair[1];
        Individual child = new Individual(current);
        GeneValueReader result = new GeneValueReader(child);
        GeneValueReader p0 = new GeneValueReader(parents[0]);
        GeneValueReader p1 = new GeneValueReader(parents[1]);
        GeneValueReader p2 = new GeneValueReader(parents[2]);
        int count = result.GetCount();
        int forced = RandomUtil.NextInt(0, count - 1);
        for (int i = 0; i < count; i++)
        {
            if (RandomUtil.NextDouble() < cr || i == forced)
            {
                double value = p2.GetValue(i) + f * (p0.GetValue(i) - p1.GetValue(i));
                value = Math.Min(Math.Max(value, current.Descriptor.LowerBounds[i]), current.Descriptor.UpperBounds[i]);
                result.SetValue(i, value);
            }
        }
        return child;
    }
}

/// <summary>
/// Polynomial mutation (probability, distributionIndex): moves each real gene, with the
/// given probability, inside its bounds. Mutates the individual it is given and returns it.
/// </summary>
public class PolynomialMutation : Objective
{
    private double probability;
    private double distributionIndex = 20.0;

    public PolynomialMutation(Dictionary<string, object> parameters) : base(parameters)
    {
        ConfigReader.ReadDouble(parameters, "probability", ref probability);
        ConfigReader.ReadDouble(parameters, "distributionIndex", ref distributionIndex);
    }

    public override object Operate(object input)
    {
        Individual individual = (Individual)input;
        GeneValueReader genes = new GeneValueReader(individual);
        double power = 1.0 / (distributionIndex + 1.0);
        for (int i = 0; i < genes.GetCount(); i++)
        {
            if (RandomUtil.NextDouble() > probability)
            {
                continue;
            }
            double y = genes.GetValue(i);
            double lower = individual.Descriptor.LowerBounds[i];
            double upper = individual.Descriptor.UpperBounds[i];
            double random = RandomUtil.NextDouble();
            double shift;
            if (random <= 0.5)
            {
                double xy = 1.0 - (y - lower) / (upper - lower);
                double value = 2.0 * random + (1.0 - 2.0 * random) * Math.Pow(xy, distributionIndex + 1.0);
                shift = Math.Pow(value, power) - 1.0;
            }
            else
            {
                double xy = 1.0 - (upper - y) / (upper - lower);
                double value = 2.0 * (1.0 - random) + 2.0 * (random - 0.5) * Math.Pow(xy, distributionIndex + 1.0);
                shift = 1.0 - Math.Pow(value, power);
            }
            genes.SetValue(i, Math.Min(Math.Max(y + shift * (upper - lower), lower), upper));
        }
        return individual;
    }
}

/// <summary>
/// Swap mutation (probability): swaps two positions of the permutation gene.
/// </summary>
public class SwapMutation : Objective
{
    private double probability;

    public SwapMutation(Dictionary<string, object> parameters) : base(parameters)
    {
        ConfigReader.ReadDouble(parameters, "probability", ref probability);
    }

    public override object Operate(object input)
    {
        Individual individual = (Individual)input;
        int[] order = ((PermutationGene)individual.Genes[0]).Values;
        if (order.Length > 1 && RandomUtil.NextDouble() < probability)
        {
            int first = RandomUtil.NextInt(0, order.Length - 1);
            int second = RandomUtil.NextInt(0, order.Length - 1);
            while (second == first)
            {
                second = RandomUtil.NextInt(0, order.Length - 1);
            }
            int swap = order[first];
            order[first] = order[second];
            order[second] = swap;
        }
        return individual;
    }
}

/// <summary>
/// Binary tournament by Pareto dominance (constraints first): of two random members the
/// dominating one, a random one of the two when neither dominates.
/// </summary>
public class BinaryTournament : Objective
{
    private IComparer<Individual> dominance = new CrowdingDistanceComparer2();

    public BinaryTournament(Dictionary<string, object> parameters) : base(parameters)
    {
    }

    public override object Operate(object input)
    {
        RecordList population = (RecordList)input;
        Individual a = population.GetAt(RandomUtil.NextInt(0, population.GetCount() - 1));
        Individual b = population.GetAt(RandomUtil.NextInt(0, population.GetCount() - 1));
        int flag = dominance.Compare(a, b);
        if (flag == -1)
        {
            return a;
        }
        if (flag == 1)
        {
            return b;
        }
        return RandomUtil.NextDouble() < 0.5 ? a : b;
    }
}

/// <summary>
/// Binary tournament by rank, then by crowding distance (Individual.CrowdingDistance, larger wins),
/// then at random.
/// </summary>
public class RankCrowdingTournament : Objective
{
    public RankCrowdingTournament(Dictionary<string, object> parameters) : base(parameters)
    {
    }

    public override object Operate(object input)
    {
        RecordList population = (RecordList)input;
        Individual a = population.GetAt(RandomUtil.NextInt(0, population.GetCount() - 1));
        Individual b = population.GetAt(RandomUtil.NextInt(0, population.GetCount() - 1));
        if (a.Rank != b.Rank)
        {
            return a.Rank < b.Rank ? a : b;
        }
        if (a.CrowdingDistance != b.CrowdingDistance)
        {
            return a.CrowdingDistance > b.CrowdingDistance ? a : b;
        }
        return RandomUtil.NextDouble() < 0.5 ? a : b;
    }
}

/// <summary>
/// Differential-evolution selection: takes { population, index } and returns three distinct
/// members, none of them the one at the index.
/// </summary>
public class DifferentialEvolutionSelection : Objective
{
    public DifferentialEvolutionSelection(Dictionary<string, object> parameters) : base(parameters)
    {
    }

    public override object Operate(object input)
    {
        object[] pair = (object[])input;
        RecordList population = (RecordList)pair[0];
        int index = (int)pair[1];
        List<int> picked = new List<int>();
        picked.Add(index);
        Individual[] parents = new Individual[3];
        for (int i = 0; i < 3; i++)
        {
            int r = RandomUtil.NextInt(0, population.GetCount() - 1);
            while (picked.Contains(r))
            {
                r = RandomUtil.NextInt(0, population.GetCount() - 1);
            }
            picked.Add(r);
            parents[i] = population.GetAt(r);
        }
        return parents;
    }
}

/// <summary>
/// Random selection: two distinct random members.
/// </summary>
public class RandomSelection : Objective
{
    public RandomSelection(Dictionary<string, object> parameters) : base(parameters)
    {
    }

    public override object Operate(object input)
    {
        RecordList population = (RecordList)input;
        int first = RandomUtil.NextInt(0, population.GetCount() - 1);
        int second = RandomUtil.NextInt(0, population.GetCount() - 1);
        while (second == first && population.GetCount() > 1)
        {
            second = RandomUtil.NextInt(0, population.GetCount() - 1);
        }
        return new Individual[] { population.GetAt(first), population.GetAt(second) };
    }
}

/// <summary>
/// The crossovers by name.
/// </summary>
public static class BarrierTerm
{
    public static Objective Create(string name, Dictionary<string, object> parameters)
    {
        switch (name)
        {
            case "SBXCrossover":
                return new SbxCrossover(parameters);
            case "DifferentialEvolutionCrossover":
                return new DifferentialEvolutionCrossover(parameters);
            case "PMXCrossover":
                return new PermutationCrossoverOperator(parameters);
        }
        throw new Exception("Unknown crossover: " + name);
    }
}

/// <summary>
/// The mutations by name.
/// </summary>
public static class MutationFactory
{
    public static Objective Create(string name, Dictionary<string, object> parameters)
    {
        switch (name)
        {
            case "PolynomialMutation":
                return new PolynomialMutation(parameters);
            case "SwapMutation":
                return new SwapMutation(parameters);
        }
        throw new Exception("Unknown mutation: " + name);
    }
}

/// <summary>
/// The selections by name.
/// </summary>
public static class ConstraintFactory
{
    public static Objective Create(string name, Dictionary<string, object> parameters)
    {
        switch (name)
        {
            case "BinaryTournament":
                return new BinaryTournament(parameters);
            case "BinaryTournament2":
                return new RankCrowdingTournament(parameters);
            case "DifferentialEvolutionSelection":
                return new DifferentialEvolutionSelection(parameters);
            case "RandomSelection":
                return new RandomSelection(parameters);
        }
        throw new Exception("Unknown selection: " + name);
    }
}

/// <summary>
/// The improvement of the scatter search (improvementRounds, problem, mutation): mutates a
/// copy of the solution, evaluates it and keeps it when it dominates (either one at random
/// when neither dominates), round after round; returns the kept one.
/// </summary>
public class StopCondition : Objective
{
    private int rounds;
    private GenomeDescriptor problem;
    private Objective mutation;
    private IComparer<Individual> dominance = new CrowdingDistanceComparer2();

    public StopCondition(Dictionary<string, object> parameters) : base(parameters)
    {
        ConfigReader.ReadInt(parameters, "improvementRounds", ref rounds);
        problem = (GenomeDescriptor)GetParameter("problem");
        mutation = (Objective)GetParameter("mutation");
    }

    public override object Operate(object input)
    {
        Individual best = new Individual((Individual)input);
        for (int i = 0; i < rounds; i++)
        {
            Individual trial = new Individual(best);
            mutation.Operate(trial);
            problem.Evaluate(trial);
            problem.EvaluateConstraints(trial);
            int flag = dominance.Compare(trial, best);
            if (flag == -1 || (flag == 0 && RandomUtil.NextDouble() < 0.5))
            {
                best = trial;
            }
        }
        return best;
    }
}

/// <summary>
/// One of the operators the adaptive runner chooses among: makes one offspring from the
/// population (index: the member it starts from).
/// </summary>
public interface IBoundSpec
{
    Individual CreateOffspring(RecordList population, int index);
}

/// <summary>
/// Differential evolution (CR, F): the member at the index crossed with three others.
/// </summary>
public class ScaledBound : IBoundSpec
{
    private Objective crossover;
    private Objective selection = new DifferentialEvolutionSelection(null);

    public ScaledBound(double cr, double f)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("CR", cr);
        parameters.Add("F", f);
        crossover = new DifferentialEvolutionCrossover(parameters);
    }

    public Individual CreateOffspring(RecordList population, int index)
    {
        object parents = selection.Operate(new object[] { population, index });
        return (Individual)crossover.Operate(new object[] { population.GetAt(index), parents });
    }
}

/// <summary>
/// Simulated binary crossover (probability, distributionIndex) of two tournament winners: the first child.
/// </summary>
public class FixedBound : IBoundSpec
{
    private Objective crossover;
    private Objective selection = new BinaryTournament(null);

    public FixedBound(double probability, double distributionIndex)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("probability", probability);
        parameters.Add("distributionIndex", distributionIndex);
        crossover = new SbxCrossover(parameters);
    }

    public Individual CreateOffspring(RecordList population, int index)
    {
        Individual[] parents = new Individual[] { (Individual)selection.Operate(population), (Individual)selection.Operate(population) };
        return ((Individual[])crossover.Operate(parents))[0];
    }
}

/// <summary>
/// Polynomial mutation (probability, distributionIndex) of a copy of a tournament winner.
/// </summary>
public class ReciprocalBound : IBoundSpec
{
    private Objective mutation;
    private Objective selection = new BinaryTournament(null);

    public ReciprocalBound(double probability, double distributionIndex)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("probability", probability);
        parameters.Add("distributionIndex", distributionIndex);
        mutation = new PolynomialMutation(parameters);
    }

    public Individual CreateOffspring(RecordList population, int index)
    {
        Individual child = new Individual((Individual)selection.Operate(population));
        return (Individual)mutation.Operate(child);
    }
}

/// <summary>
/// The random environmental step: shuffles a set and takes its first members.
/// </summary>
public class PopulationRandomiser
{
    private List<Individual> members;

    public PopulationRandomiser(RecordList set)
    {
        members = new List<Individual>(set.Items);
    }

    public void Shuffle()
    {
        Individual[] items = members.ToArray();
        ArrayShuffler.Shuffle(items);
        members = new List<Individual>(items);
    }

    public RecordList Take(int count)
    {
        RecordList taken = new RecordList(count);
        for (int i = 0; i < count && i < members.Count; i++)
        {
            taken.TryAdd(members[i]);
        }
        return taken;
    }
}
