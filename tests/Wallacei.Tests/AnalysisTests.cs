using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class AnalysisTests
{
    private static OptimizerBase Small(OptimizerBase optimiser)
    {
        optimiser.SetParameter("populationSize", 10);
        optimiser.SetParameter("archiveSize", 10);
        optimiser.SetParameter("maxEvaluations", 100);
        optimiser.SetObjective("crossover", BarrierTerm.Create("SBXCrossover", new Dictionary<string, object> { { "probability", 0.9 }, { "distributionIndex", 20d } }));
        optimiser.SetObjective("mutation", MutationFactory.Create("PolynomialMutation", new Dictionary<string, object> { { "probability", 1d / 3 }, { "distributionIndex", 20d } }));
        optimiser.SetObjective("selection", ConstraintFactory.Create("BinaryTournament2", null));
        return optimiser;
    }

    private static SampleGroup Group(string identifier, GenomeDescriptor problem)
    {
        var group = new SampleGroup { Identifier = identifier };
        group.Series.Add("nsga2", new List<OptimizerBase> { Small(new IterativeSolverRunner(problem)) });
        group.Series.Add("random", new List<OptimizerBase> { Small(new RandomAlgorithm(problem)) });
        return group;
    }

    [Fact]
    public void RunMeasuresEveryRunAndWritesTheCsvAndTheReports()
    {
        RandomUtil.SetSeed(5);
        string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(directory);
        var runner = new AnalysisRunner("demo") { Iterations = 3, OutputDirectory = directory, WriteFiles = true, ComputeBoxplots = true, WriteReport = true };
        runner.Groups = new List<SampleGroup> { Group("G1", new ChainProblem("Real", 3)), Group("G2", new BenchmarkFunction("Real", 3)) };

        AnalysisResult result = runner.Run();

        Assert.Equal(new[] { "G1", "G2" }, result.RawData.Keys);
        Assert.Equal(new[] { "ZDT1" }, result.RawData["G1"].Keys);
        var series = result.RawData["G2"]["Kursawe"];
        Assert.Equal(new[] { "nsga2", "random" }, series.Keys);
        Assert.All(series.Values, values => Assert.Equal(3, values.Count));
        Assert.All(series.Values.SelectMany(v => v), v => Assert.InRange(v, 0.0, 1.0));
        Assert.Contains(series.Values.SelectMany(v => v), v => v > 0);
        var boxplot = result.Boxplots["G2"]["Kursawe"]["random"];
        Assert.InRange(boxplot.Median, boxplot.LowerQuartile, boxplot.UpperQuartile);
        var summary = result.Summaries["G2"]["Kursawe"]["random"];
        Assert.Equal(3, summary.Weight);
        Assert.Equal(series["random"].Average(), summary.Average, 12);
        Assert.Equal(series["random"].Max(), summary.Maximum);
        string[] csv = File.ReadAllLines(Path.Combine(directory, "demo_BootstrapData.csv"));
        Assert.Equal(13, csv.Length);
        Assert.Equal("G2,Kursawe,random,3," + series["random"][2].ToString("R", System.Globalization.CultureInfo.InvariantCulture), csv[12]);
        foreach (string group in new[] { "G1", "G2" })
        {
            string report = File.ReadAllText(Path.Combine(directory, StringTable.Get(14678), group + StringTable.Get(14753)));
            Assert.Contains("nsga2" + StringTable.Get(16110), report);
            Assert.Contains(StringTable.Get(16078) + 1 + StringTable.Get(16227), report);
        }
        Directory.Delete(directory, true);
    }

    [Fact]
    public void ReportRanksTheSeriesAveragesOfEachBlockAndTiesShareTheMeanRank()
    {
        string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var blocks = new Dictionary<string, IDictionary<string, List<double>>>
        {
            { "b1", new Dictionary<string, List<double>> { { "A", new List<double> { 3 } }, { "B", new List<double> { 0, 2 } }, { "C", new List<double> { 1 } } } },
            { "b2", new Dictionary<string, List<double>> { { "A", new List<double> { 4, 6 } }, { "B", new List<double> { 5 } }, { "C", new List<double> { 5 } } } },
        };
        var data = new Dictionary<string, IDictionary<string, IDictionary<string, List<double>>>> { { "g", blocks } };

        new ReportWriter(new AnalysisRunner("r"), directory, data).WriteReports();

        // b1: B and C tie below A (ranks 1.5, 1.5, 3); b2: all three tie (rank 2 each).
        string report = File.ReadAllText(Path.Combine(directory, StringTable.Get(14678), "g" + StringTable.Get(14753)));
        Assert.Contains("A" + StringTable.Get(16110) + 2.5 + StringTable.Get(16108), report);
        Assert.Contains("B" + StringTable.Get(16110) + 1.75 + StringTable.Get(16108), report);
        Assert.Contains("C" + StringTable.Get(16110) + 1.75 + StringTable.Get(16108), report);
        // 12 N / (k (k + 1)) (sum of squared mean ranks - k (k + 1)^2 / 4) = 2 (12.375 - 12)
        Assert.Contains(StringTable.Get(16078) + 2 + StringTable.Get(16227) + 0.75 + StringTable.Get(16245), report);
        Directory.Delete(directory, true);
    }
}
