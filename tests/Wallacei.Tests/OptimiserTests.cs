using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// The optimisers share one static random source (RandomUtil) and the host one active document: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OptimiserTests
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

    // Sets each (id, value) pair the way the benchmarks do (operators as objectives) and solves.
    private static RecordList Run(OptimizerBase optimiser, params object[] settings)
    {
        RandomUtil.SetSeed(5);
        for (int i = 0; i < settings.Length; i += 2)
        {
            string name = StringTable.Get((int)settings[i]);
            if (settings[i + 1] is Objective)
            {
                optimiser.SetObjective(name, (Objective)settings[i + 1]);
            }
            else
            {
                optimiser.SetParameter(name, settings[i + 1]);
            }
        }
        return optimiser.Solve();
    }

    private static double Volume(RecordList set, double[] reference)
    {
        double[][] points = set.Items.Select(x => x.Values.Select((v, i) => reference[i] - v).ToArray()).ToArray();
        return new HypervolumeCalculator().Compute(points, points.Length, reference.Length);
    }

    private static void AssertNonDominatedAndBetterThanRandom(RecordList result, GenomeDescriptor problem)
    {
        var dominance = new CrowdingDistanceComparer2();
        Assert.NotEmpty(result.Items);
        Assert.All(result.Items, a => Assert.All(result.Items, b => Assert.Equal(0, dominance.Compare(a, b))));
        var random = new RecordList(100);
        for (int i = 0; i < 100; i++)
        {
            var individual = new Individual(problem);
            problem.Evaluate(individual);
            problem.EvaluateConstraints(individual);
            random.TryAdd(individual);
        }
        var all = result.Items.Concat(random.Items).ToList();
        double[] reference = Enumerable.Range(0, problem.ObjectiveCount).Select(m => all.Max(x => x.Values[m]) + 1).ToArray();
        Assert.True(Volume(result, reference) > Volume(random, reference));
    }

    [Fact]
    public void IterativeSolverRunnerFindsTheZdt1FrontAndTagsWhenItReachesTheTrueFront()
    {
        var problem = new ChainProblem(StringTable.Get(6846), 3);
        string front = Path.GetTempFileName();
        File.WriteAllLines(front, Enumerable.Range(0, 101).Select(i => string.Format(CultureInfo.InvariantCulture, "{0} {1}", i / 100.0, 1 - Math.Sqrt(i / 100.0))));
        var optimiser = new IterativeSolverRunner(problem);
        var result = Run(optimiser, 6836, 40, 6789, 4000, 6913, new Experiment(problem, front),
            6950, BarrierTerm.Create(StringTable.Get(6896), Options(6806, 0.9, 6882, 20d)),
            6972, MutationFactory.Create(StringTable.Get(6851), Options(6806, 1d / 3, 6882, 20d)),
            6923, ConstraintFactory.Create(StringTable.Get(6864), null));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.All(result.Items, x => Assert.InRange(x.Values[1], 1 - Math.Sqrt(x.Values[0]), 1.05 - Math.Sqrt(x.Values[0])));
        Assert.InRange((int)optimiser.GetTag(StringTable.Get(7023)), 80, 4000);
        File.Delete(front);
    }

    [Fact]
    public void IterativeSolverRunnerSolvesTheTwoObjectiveTour()
    {
        var problem = new ExternalProblem(StringTable.Get(7063), StringTable.Get(7139), StringTable.Get(7167));
        var result = Run(new IterativeSolverRunner(problem), 7115, 20, 7108, 2000, 6265, null,
            6174, BarrierTerm.Create(StringTable.Get(6177), Options(7125, 0.95)),
            6164, MutationFactory.Create(StringTable.Get(6204), Options(7125, 0.2)),
            6243, ConstraintFactory.Create(StringTable.Get(6159), null));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.All(result.Items, x => Assert.Equal(Enumerable.Range(0, 6), ((PermutationGene)x.Genes[0]).Values.OrderBy(v => v)));
    }

    [Fact]
    public void CallbackSolverRunnerEvaluatesThroughItsEvaluator()
    {
        var problem = new BenchmarkFunction(StringTable.Get(6234), 3);
        var result = Run(new CallbackSolverRunner(problem, new SilentProgressSink()), 6237, 20, 6318, 1000,
            6351, BarrierTerm.Create(StringTable.Get(6297), Options(6335, 0.9, 6283, 20d)),
            6341, MutationFactory.Create(StringTable.Get(6292), Options(6335, 1d / 3, 6283, 20d)),
            6364, ConstraintFactory.Create(StringTable.Get(6393), null), 6442, null);
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void MultiObjectiveRunnerBreedsWithItsOffspringCreators()
    {
        var problem = new ChainProblem(StringTable.Get(7035), 5);
        var bounds = new IBoundSpec[] { new ScaledBound(1d, 0.5), new FixedBound(1d, 20d), new ReciprocalBound(1d / 5, 20d) };
        var result = Run(new MultiObjectiveRunner(problem), 7038, 20, 6991, 1000, 7089, bounds,
            7086, ConstraintFactory.Create(StringTable.Get(7000), null), 7076, null);
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void RandomAlgorithmKeepsTheFrontOfItsArchive()
    {
        var problem = new ChainProblem(StringTable.Get(5624), 5);
        var result = Run(new RandomAlgorithm(problem), 5619, 20, 5580, 20, 5592, 1000,
            6778, BarrierTerm.Create(StringTable.Get(6667), Options(6697, 0.9, 6693, 20d)),
            6768, MutationFactory.Create(StringTable.Get(6662), Options(6697, 1d / 5, 6693, 20d)),
            6735, ConstraintFactory.Create(StringTable.Get(6763), null));
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void StandardEvolutionDropsTheSmallestHypervolumeContribution()
    {
        var problem = new ChainProblem(StringTable.Get(5328), 5);
        var result = Run(new StandardEvolution(problem), 5419, 20, 5412, 1000, 5429, 10d, 5563, null,
            5464, BarrierTerm.Create(StringTable.Get(5480), Options(5390, 0.9, 5402, 20d)),
            5462, MutationFactory.Create(StringTable.Get(5499), Options(5390, 1d / 5, 5402, 20d)),
            5549, ConstraintFactory.Create(StringTable.Get(5448), null));
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void ExtendedEvolutionDropsTheSmallestNormalisedContribution()
    {
        var problem = new ChainProblem("Real", 5);
        var result = Run(new ExtendedEvolution(problem), 12880, 20, 12961, 1000, 12943, 100d,
            12959, BarrierTerm.Create(StringTable.Get(5480), Options(5390, 0.9, 5402, 20d)),
            12928, MutationFactory.Create(StringTable.Get(5499), Options(5390, 1d / 5, 5402, 20d)),
            12949, ConstraintFactory.Create(StringTable.Get(5448), null));
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void SwarmOptimiserKeepsItsArchiveOfLeaders()
    {
        var problem = new ChainProblem(StringTable.Get(5959), 5);
        var result = Run(new SwarmOptimiser(problem, new SilentProgressSink()), 5978, 20, 5968, 20, 6060, 50,
            6125, MutationFactory.Create(StringTable.Get(6040), Options(6078, 1d / 5, 6026, 20d)));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.InRange(result.GetCount(), 2, 20);
    }

    [Fact]
    public void SwarmOptimizerScatterSearchesFromItsReferenceSets()
    {
        var problem = new ChainProblem(StringTable.Get(4811), 5);
        var mutation = MutationFactory.Create(StringTable.Get(4985), Options(4876, 1d / 5, 4888, 20d));
        var result = Run(new SwarmOptimizer(problem), 4814, 10, 4831, 5, 4907, 5, 4903, 20, 4915, 1000,
            5027, BarrierTerm.Create(StringTable.Get(4974), Options(4876, 0.9, 4888, 20d)),
            5049, new StopCondition(Options(4942, 1, 4956, problem, 4948, mutation)));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.InRange(result.GetCount(), 2, 20);
    }

    [Fact]
    public void GeneticOptimizerKeepsTrialsAndParentsByDominance()
    {
        var problem = new ChainProblem(StringTable.Get(5099), 5);
        var result = Run(new GeneticOptimizer(problem), 5102, 20, 5119, 50,
            4110, BarrierTerm.Create(StringTable.Get(5068), Options(5065, 0.5, 5070, 0.5)),
            4100, ConstraintFactory.Create(StringTable.Get(4141), null));
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void DifferentialEvolutionBreedsOnItsGridAndFeedsTheArchiveBack()
    {
        var problem = new ChainProblem(StringTable.Get(4208), 5);
        var result = Run(new DifferentialEvolution(problem), 4171, 16, 4164, 20, 4176, 1000, 4257, 4,
            4297, BarrierTerm.Create(StringTable.Get(4250), Options(4280, 0.9, 4276, 20d)),
            4295, MutationFactory.Create(StringTable.Get(4245), Options(4280, 1d / 5, 4276, 20d)),
            4318, ConstraintFactory.Create(StringTable.Get(4346), null));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.InRange(result.GetCount(), 2, 20);
    }

    [Fact]
    public void SolverRunnerSolvesTheSubproblemsOfItsWeights()
    {
        var problem = new ChainProblem(StringTable.Get(4362), 5);
        var result = Run(new SolverRunner(problem), 4365, 20, 4382, 1000, 4440, 5, 4446, 0.9, 4432, 2,
            4600, BarrierTerm.Create(StringTable.Get(4520), Options(4437, 1d, 4522, 0.5)),
            4598, MutationFactory.Create(StringTable.Get(4587), Options(4489, 1d / 5, 4485, 20d)));
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void ProjectSolverRunnerEvaluatesItsChildrenOnItsThreads()
    {
        var problem = new ChainProblem(StringTable.Get(5667), 5);
        var result = Run(new ProjectSolverRunner(problem), 5670, 20, 5687, 1000, 5632, 3, 5707, 5, 5705, 0.9, 5699, 2,
            5867, BarrierTerm.Create(StringTable.Get(5723), Options(5696, 1d, 5701, 0.5)),
            5857, MutationFactory.Create(StringTable.Get(5766), Options(5796, 1d / 5, 5808, 20d)));
        AssertNonDominatedAndBetterThanRandom(result, problem);
    }

    [Fact]
    public void DirectSolverRunnerKeepsAGridArchive()
    {
        var problem = new ChainProblem(StringTable.Get(5872), 5);
        var result = Run(new DirectSolverRunner(problem), 5825, 10, 5853, 3, 5930, 1000,
            5994, MutationFactory.Create(StringTable.Get(5893), Options(5947, 1d / 5, 5943, 20d)));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.InRange(result.GetCount(), 2, 10);
    }

    [Fact]
    public void SteppedSolverRunnerKeepsItsLeadersInACrowdingArchive()
    {
        var problem = new ChainProblem(StringTable.Get(5213), 5);
        var result = Run(new SteppedSolverRunner(problem), 5200, 20, 5294, 10, 5306, 50,
            5371, MutationFactory.Create(StringTable.Get(5270), Options(5300, 1d / 5, 5248, 20d)));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.IsType<ArchiveSet>(result);
        Assert.InRange(result.GetCount(), 2, 10);
    }

    [Fact]
    public void ThresholdSolverRunnerKeepsItsLeadersInAHypervolumeArchive()
    {
        var problem = new ChainProblem(StringTable.Get(6106), 5);
        var result = Run(new ThresholdSolverRunner(problem), 6109, 20, 5163, 10, 5159, 50,
            5216, MutationFactory.Create(StringTable.Get(5139), Options(5169, 1d / 5, 5133, 20d)));
        AssertNonDominatedAndBetterThanRandom(result, problem);
        Assert.IsType<BoundedArchive>(result);
        Assert.InRange(result.GetCount(), 2, 10);
    }
}
