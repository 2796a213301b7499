using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class OperatorTests
{
    private static Dictionary<string, object> Options(params object[] pairs)
    {
        var options = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            options.Add(StringTable.Get((int)pairs[i]), pairs[i + 1]);
        }
        return options;
    }

    private static double[] Genes(Individual individual)
    {
        var reader = new GeneValueReader(individual);
        return Enumerable.Range(0, reader.GetCount()).Select(reader.GetValue).ToArray();
    }

    private static Individual Evaluated(GenomeDescriptor problem)
    {
        var individual = new Individual(problem);
        problem.Evaluate(individual);
        problem.EvaluateConstraints(individual);
        return individual;
    }

    private static RecordList Population(params Individual[] members)
    {
        var population = new RecordList(members.Length);
        foreach (var member in members)
        {
            population.TryAdd(member);
        }
        return population;
    }

    private static ExternalProblem Tours()
    {
        return new ExternalProblem(StringTable.Get(7063), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.Get(7139)),
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.Get(7167)));
    }

    [Fact]
    public void EachFactoryMapsTheNamesItsCallersPassToTheirOperators()
    {
        var sbx = Options(6335, 0.9, 6283, 20d);
        Assert.IsType<SbxCrossover>(BarrierTerm.Create(StringTable.Get(6297), sbx));
        Assert.IsType<DifferentialEvolutionCrossover>(BarrierTerm.Create(StringTable.Get(4520), Options(4437, 1d, 4522, 0.5)));
        Assert.IsType<PermutationCrossoverOperator>(BarrierTerm.Create(StringTable.Get(6177), Options(7125, 0.95)));
        Assert.IsType<PolynomialMutation>(MutationFactory.Create(StringTable.Get(20103), Options(20138, 0.1, 20134, 20d)));
        Assert.IsType<SwapMutation>(MutationFactory.Create(StringTable.Get(6204), Options(7125, 0.2)));
        Assert.IsType<RankCrowdingTournament>(ConstraintFactory.Create(StringTable.Get(20116), null));
        Assert.IsType<BinaryTournament>(ConstraintFactory.Create(StringTable.Get(6763), null));
        Assert.IsType<DifferentialEvolutionSelection>(ConstraintFactory.Create(StringTable.Get(4141), null));
        Assert.IsType<RandomSelection>(ConstraintFactory.Create(StringTable.Get(5448), null));
        Assert.Throws<Exception>(() => MutationFactory.Create("NoSuchMutation", null));
        Assert.IsType<RandomAlgorithm>(OperatorFactory.CreateOperator("Wallacei", "RandomAlgorithm", new BenchmarkFunction("Real")));
        Assert.Throws<Exception>(() => OperatorFactory.CreateOperator("Wallacei", "NoSuchOptimiser", null));
    }

    [Fact]
    public void SbxChildrenStayInsideTheBoundsOnEitherSideOfTheParentsMean()
    {
        var problem = new BenchmarkFunction("Real", 5);
        var crossover = BarrierTerm.Create(StringTable.Get(4974), Options(4876, 1d, 4888, 20d));
        for (int run = 0; run < 50; run++)
        {
            var parents = new[] { Evaluated(problem), Evaluated(problem) };
            var children = (Individual[])crossover.Operate(parents);
            double[] p0 = Genes(parents[0]), p1 = Genes(parents[1]), c0 = Genes(children[0]), c1 = Genes(children[1]);
            for (int i = 0; i < p0.Length; i++)
            {
                Assert.InRange(c0[i], -5, 5);
                Assert.InRange(c1[i], -5, 5);
                double mean = (p0[i] + p1[i]) / 2;
                Assert.True(Math.Min(c0[i], c1[i]) <= mean + 1e-12 && Math.Max(c0[i], c1[i]) >= mean - 1e-12);
            }
            Assert.NotEqual(p0, c0);
        }
        var same = new[] { Evaluated(problem), Evaluated(problem) };
        var kept = (Individual[])new SbxCrossover(Options(4876, 0d)).Operate(same);
        Assert.Equal(Genes(same[1]), Genes(kept[1]));
    }

    [Fact]
    public void DifferentialEvolutionCrossoverMovesTheGenesCrSelects()
    {
        var problem = new BenchmarkFunction("Real", 4);
        var current = Evaluated(problem);
        var parents = new[] { Evaluated(problem), Evaluated(problem), Evaluated(problem) };
        var all = (Individual)BarrierTerm.Create(StringTable.Get(5068), Options(5065, 1d, 5070, 0.5)).Operate(new object[] { current, parents });
        double[] x = Genes(current), a = Genes(parents[0]), b = Genes(parents[1]), c = Genes(parents[2]), child = Genes(all);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(Math.Min(5, Math.Max(-5, c[i] + 0.5 * (a[i] - b[i]))), child[i], 9);
        }
        var one = (Individual)new DifferentialEvolutionCrossover(Options(5065, 0d, 5070, 0.5)).Operate(new object[] { current, parents });
        Assert.Equal(3, Genes(one).Zip(x, (g, h) => g == h).Count(same => same));
        Assert.Equal(x, Genes(current));
    }

    [Fact]
    public void MutationsMoveGenesInsideTheBoundsOrSwap()
    {
        var real = Evaluated(new BenchmarkFunction("Real", 6));
        double[] before = Genes(real);
        MutationFactory.Create(StringTable.Get(6040), Options(6078, 1d, 6026, 20d)).Operate(real);
        double[] after = Genes(real);
        Assert.All(after, v => Assert.InRange(v, -5, 5));
        Assert.True(after.Zip(before, (p, q) => p != q).All(changed => changed));
        MutationFactory.Create(StringTable.Get(6040), Options(6078, 0d, 6026, 20d)).Operate(real);
        Assert.Equal(after, Genes(real));

        var array = Evaluated(new ChainProblem("ArrayReal", 4));
        MutationFactory.Create(StringTable.Get(6040), Options(6078, 1d, 6026, 20d)).Operate(array);
        Assert.All(Genes(array), v => Assert.InRange(v, 0, 1));

        var tour = Evaluated(Tours());
        int[] order = (int[])((PermutationGene)tour.Genes[0]).Values.Clone();
        MutationFactory.Create(StringTable.Get(6204), Options(7125, 1d)).Operate(tour);
        int[] swapped = ((PermutationGene)tour.Genes[0]).Values;
        Assert.Equal(2, order.Zip(swapped, (p, q) => p != q).Count(moved => moved));
        Assert.Equal(order.OrderBy(v => v), swapped.OrderBy(v => v));
    }

    [Fact]
    public void SinglePointAndPmxCrossoversMixTheParents()
    {
        var problem = new BenchmarkFunction("BinaryReal", 3);
        var parents = new[] { Evaluated(problem), Evaluated(problem) };
        var children = (Individual[])new BinaryCrossoverOperator(Options(6335, 1d)).Operate(parents);
        for (int g = 0; g < 3; g++)
        {
            string p0 = new BinaryChromosome((BinaryChromosome)parents[0].Genes[g]).ToString();
            string p1 = new BinaryChromosome((BinaryChromosome)parents[1].Genes[g]).ToString();
            string c0 = new BinaryChromosome((BinaryChromosome)children[0].Genes[g]).ToString();
            string c1 = new BinaryChromosome((BinaryChromosome)children[1].Genes[g]).ToString();
            for (int i = 0; i < p0.Length; i++)
            {
                Assert.Equal(new[] { p0[i], p1[i] }.OrderBy(c => c), new[] { c0[i], c1[i] }.OrderBy(c => c));
            }
            Assert.InRange(((BinaryRealGene)children[0].Genes[g]).Value, -5, 5);
        }

        var tours = Tours();
        var pmx = BarrierTerm.Create(StringTable.Get(6177), Options(7125, 1d));
        for (int run = 0; run < 20; run++)
        {
            foreach (var child in (Individual[])pmx.Operate(new[] { Evaluated(tours), Evaluated(tours) }))
            {
                Assert.Equal(Enumerable.Range(0, 6), ((PermutationGene)child.Genes[0]).Values.OrderBy(v => v));
            }
        }
        Assert.Throws<Exception>(() => pmx.Operate(parents));
    }

    [Fact]
    public void SelectionsReturnMembersAsTheirRulesSay()
    {
        RandomUtil.SetSeed(7);
        var problem = new ChainProblem("Real", 3);
        var better = Evaluated(problem);
        var worse = new Individual(better);
        worse.Values[0] += 1;
        worse.Values[1] += 1;
        var pair = Population(worse, better);
        var tournament = ConstraintFactory.Create(StringTable.Get(6763), null);
        int wins = Enumerable.Range(0, 400).Count(i => tournament.Operate(pair) == better);
        Assert.InRange(wins, 260, 340);

        worse.Rank = 0;
        worse.CrowdingDistance = 1;
        better.Rank = 0;
        better.CrowdingDistance = 2;
        var crowded = ConstraintFactory.Create(StringTable.Get(6393), null);
        Assert.InRange(Enumerable.Range(0, 400).Count(i => crowded.Operate(pair) == better), 260, 340);
        better.Rank = 1;
        Assert.InRange(Enumerable.Range(0, 400).Count(i => crowded.Operate(pair) == worse), 260, 340);

        var population = Population(Enumerable.Range(0, 5).Select(i => Evaluated(problem)).ToArray());
        var differential = ConstraintFactory.Create(StringTable.Get(4141), null);
        var random = ConstraintFactory.Create(StringTable.Get(5448), null);
        for (int run = 0; run < 30; run++)
        {
            var three = (Individual[])differential.Operate(new object[] { population, 2 });
            Assert.Equal(3, three.Distinct().Count());
            Assert.DoesNotContain(population.GetAt(2), three);
            Assert.All(three, p => Assert.Contains(p, population.Items));
            var two = (Individual[])random.Operate(population);
            Assert.Equal(2, two.Distinct().Count());
            Assert.All(two, p => Assert.Contains(p, population.Items));
        }

        var randomiser = new PopulationRandomiser(population);
        randomiser.Shuffle();
        var taken = randomiser.Take(3);
        Assert.Equal(3, taken.Items.Distinct().Count());
        Assert.All(taken.Items, p => Assert.Contains(p, population.Items));
    }

    [Fact]
    public void ImprovementAndAdaptiveOperatorsGiveNoWorseOrBoundedOffspring()
    {
        var problem = new ChainProblem("Real", 5);
        var mutation = MutationFactory.Create(StringTable.Get(4985), Options(4876, 0.2, 4888, 20d));
        var improvement = new StopCondition(Options(4942, 5, 4956, problem, 4948, mutation));
        var start = Evaluated(problem);
        var improved = (Individual)improvement.Operate(start);
        Assert.NotEqual(1, new CrowdingDistanceComparer2().Compare(improved, start));

        var population = Population(Enumerable.Range(0, 6).Select(i => Evaluated(problem)).ToArray());
        var bounds = new IBoundSpec[] { new ScaledBound(1d, 0.5), new FixedBound(1d, 20d), new ReciprocalBound(1d / 5, 20d) };
        foreach (var bound in bounds)
        {
            var child = bound.CreateOffspring(population, 1);
            Assert.DoesNotContain(child, population.Items);
            Assert.All(Genes(child), v => Assert.InRange(v, 0, 1));
        }
    }
}
