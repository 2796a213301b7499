using System;
using System.IO;
using System.Linq;
using Xunit;

public class ProblemTests
{
    private static Individual At(GenomeDescriptor problem, params double[] genes)
    {
        var individual = new Individual(problem);
        var reader = new GeneValueReader(individual);
        for (int i = 0; i < genes.Length; i++)
        {
            reader.SetValue(i, genes[i]);
        }
        problem.Evaluate(individual);
        problem.EvaluateConstraints(individual);
        return individual;
    }

    [Fact]
    public void EachProblemEvaluatesKnownPointsToTheirKnownObjectives()
    {
        Assert.Equal(new[] { -20.0, 0 }, At(new BenchmarkFunction(StringTable.Get(6234), 3), 0, 0, 0).Values);
        var kursawe = At(new BenchmarkFunction(StringTable.Get(6234)), 1, 1, 1);
        Assert.Equal(-20 * Math.Exp(-0.2 * Math.Sqrt(2)), kursawe.Values[0], 9);
        Assert.Equal(3 * (1 + 5 * Math.Sin(1)), kursawe.Values[1], 9);
        var zdt1 = new ChainProblem(StringTable.Get(6846), 30);
        Assert.Equal(new[] { 0.25, 0.5 }, At(zdt1, new double[30].Select((v, i) => i == 0 ? 0.25 : 0).ToArray()).Values);
        double s = 1 / Math.Sqrt(3);
        var fonseca = At(new StringProblem(StringTable.Get(5213)), s, s, s);
        Assert.Equal(0, fonseca.Values[0], 9);
        Assert.Equal(1 - Math.Exp(-4), fonseca.Values[1], 9);
        var infeasible = At(new ExpressionProblem(StringTable.Get(7035)), 0.5, 1);
        Assert.Equal(new[] { 0.5, 4 }, infeasible.Values);
        Assert.Equal(0.5, infeasible.ConstraintViolation, 9);
        Assert.Equal(0, At(new ExpressionProblem(StringTable.Get(7035)), 1, 1).ConstraintViolation);

        var tours = new ExternalProblem(StringTable.Get(7063), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.Get(7139)),
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.Get(7167)));
        var tour = new Individual(tours);
        ((PermutationGene)tour.Genes[0]).Values = Enumerable.Range(0, 6).ToArray();
        tours.Evaluate(tour);
        Assert.Equal(new[] { 21.0, 39 }, tour.Values);
    }

    [Theory]
    [InlineData("WaveletFilterSparse", "WFG3", 2 / 3.0, 14 / 3.0)]
    [InlineData("WaveletFilterDense", "WFG4", 3, 1)]
    [InlineData("WaveletFilterSoft", "WFG5", 0.2069182, 4.0376692)]
    [InlineData("WaveletFilterHalf", "WFG6", 0.4, 4.4)]
    [InlineData("WaveletFilterBlend", "WFG7", 1, 5)]
    [InlineData("WaveletFilterPrefix", "WFG8", 1, 5)]
    [InlineData("WaveletFilterTail", "WFG9", 0.504672, 4.394520)]
    public void WaveletFiltersAreTheWfgProblems(string name, string wfg, double f1, double f2)
    {
        var problem = ProblemLoader.Load(name, new object[] { StringTable.Get(4362) });
        Assert.Equal(wfg, problem.Name);
        Assert.Equal(6, problem.GeneCount);
        var origin = At(problem, new double[6]);
        Assert.Equal(f1, origin.Values[0], 3);
        Assert.Equal(f2, origin.Values[1], 3);
        if (wfg == "WFG8" || wfg == "WFG9")
        {
            return;
        }
        var optimal = At(problem, 1.3, 0.7, 2.1, 2.8, 3.5, 4.2);
        double onFront = wfg == "WFG3" ? optimal.Values[0] / 2 + optimal.Values[1] / 4
            : optimal.Values[0] * optimal.Values[0] / 4 + optimal.Values[1] * optimal.Values[1] / 16;
        Assert.Equal(1, onFront, 3);
    }

    [Fact]
    public void ProblemLoaderLoadsByNameAndRefusesUnknownNamesAndTypes()
    {
        var problem = ProblemLoader.Load("BenchmarkFunction", new object[] { StringTable.Get(5624) });
        Assert.IsType<BenchmarkFunction>(problem);
        Assert.Equal(3, problem.GeneCount);
        Assert.IsType<DoubleGeneFactory>(problem.Factory);
        Assert.IsType<CountedGeneFactory>(new ChainProblem("ArrayReal").Factory);
        Assert.Throws<Exception>(() => ProblemLoader.Load("NoSuchProblem", new object[] { "Real" }));
        Assert.Throws<Exception>(() => new StringProblem("NoSuchType"));
    }
}
