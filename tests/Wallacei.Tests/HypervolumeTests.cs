using System;
using System.IO;
using System.Linq;
using Xunit;

public class HypervolumeTests
{
    private static readonly string frontFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "front.txt");

    private static RecordList Set(params double[][] points)
    {
        var set = new RecordList(points.Length);
        foreach (var values in points)
        {
            var individual = new Individual(values.Length);
            individual.Values = values;
            set.TryAdd(individual);
        }
        return set;
    }

    [Fact]
    public void HypervolumeAndContributionsOfA2DAnd3DFront()
    {
        // worst point (5, 6): slices 4 + 6 + 2; exclusive parts 1, 4 and 2
        var flat = Set(new[] { 2.0, 3 }, new[] { 4.0, 1 }, new[] { 1.0, 5 });
        var indicator = new HypervolumeIndicator(1.0);
        Assert.Equal(12, indicator.Evaluate(flat), 9);
        indicator.AssignContributions(flat);
        Assert.Equal(new[] { 1.0, 4, 2 }, flat.Items.Select(i => i.CrowdingDistance).ToArray());
        Assert.Equal(4, indicator.Evaluate(flat, Set(new[] { 4.0, 5 }).GetAt(0)), 9);

        // three unit-overlapping boxes up to (3, 3, 3): 2 + 2 + 2 - 1 - 1 - 1 + 1
        var solid = Set(new[] { 1.0, 2, 2 }, new[] { 2.0, 1, 2 }, new[] { 2.0, 2, 1 });
        Assert.Equal(4, indicator.Evaluate(solid), 9);
        Assert.Equal(0.875, indicator.Evaluate(solid, Set(new[] { 2.5, 2.5, 2.5 }).GetAt(0)), 9);
        indicator.AssignContributions(solid);
        Assert.All(solid.Items, i => Assert.Equal(1, i.CrowdingDistance, 9));
    }

    [Fact]
    public void ShapleyCalculatorNormalisesComplementsAndSharesTheHypervolume()
    {
        var shapley = new ShapleyCalculator();
        double[][] points = shapley.LoadPoints(frontFile);
        Assert.Equal(4, points.Length);
        Assert.Equal(4, shapley.ReadPointSetFromFile(frontFile).GetCount());
        double[] maxima = shapley.ColumnMaxima(points, 2);
        double[] minima = shapley.ColumnMinima(points, 2);
        Assert.Equal(new[] { 4.0, 5 }, maxima);
        Assert.Equal(new[] { 1.0, 1 }, minima);
        double[][] normalized = shapley.NormalizePoints(points, maxima, minima);
        Assert.Equal(1.0 / 3, normalized[1][0], 9);
        Assert.Equal(0.5, normalized[1][1], 9);
        double[][] complemented = shapley.ComplementPoints(normalized);
        Assert.Equal(2.0 / 3, complemented[1][0], 9);
        Assert.Equal(0.5, complemented[1][1], 9);
        Assert.Equal(new[] { 1.0, 1 }, shapley.ComplementPoints(new[] { new[] { -0.5, 0.0 } })[0]);

        // complemented: (1,0) (2/3,1/2) (1/3,3/4) (0,1): hypervolume 5/12
        Assert.Equal(5.0 / 12, new HypervolumeCalculator().Compute(complemented, 4, 2), 9);
        double[] exclusive = shapley.ExclusiveContribution(2, complemented);
        double[] expected = { 0, 1.0 / 6, 1.0 / 12, 0 };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(expected[i], exclusive[i], 9);
        }

        RecordList all = shapley.ReadPointSet(frontFile);
        var first = Set(all.GetAt(0).Values, all.GetAt(1).Values);
        var second = Set(all.GetAt(2).Values, all.GetAt(3).Values);
        double[] groups = shapley.ShapleyValues(new[] { first, second });
        Assert.Equal(1.0 / 6, groups[0], 9);
        Assert.Equal(1.0 / 12, groups[1], 9);

        double[] parts = shapley.PartitionContributions(all, new[] { Set(all.GetAt(0).Values), Set(all.GetAt(2).Values) });
        Assert.Equal(1.0 / 6, parts[0], 9);
        Assert.Equal(5.0 / 12, parts[1], 9);
        double[] halves = shapley.PartitionContributions(all, new[] { first, second });
        Assert.Equal(1.0 / 6, halves[0], 9);
        Assert.Equal(1.0 / 12, halves[1], 9);
        Assert.Equal(new[] { 1.0 }, shapley.ShapleyValues(new[] { Set(new[] { 2.0, 3 }) }));
    }

    [Fact]
    public void ExperimentMeasuresAPopulationAgainstAFrontFile()
    {
        var problem = new TestProblem(2, 2, 0, 1, d => new DoubleGeneFactory(d));
        var experiment = new Experiment(problem, frontFile);
        Assert.Equal(5.0 / 12, experiment.Target, 9);
        Assert.Equal(1.0 / 3, experiment.Measure(Set(new[] { 2.0, 3 }, new[] { 4.0, 1 })), 9);
        Assert.Equal(1, experiment.Measure(Set(new[] { 0.0, 0 })), 9);
    }
}
