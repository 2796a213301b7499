using System;
using System.IO;
using System.Linq;
using Xunit;

public class PopulationTests
{
    private static Individual Point(params double[] values)
    {
        var individual = new Individual(values.Length);
        individual.Values = values;
        individual.Genes = new Value[] { new DoubleGene(0, 10, values[0]) };
        return individual;
    }

    private static RecordList Set(params Individual[] points)
    {
        var set = new RecordList(points.Length);
        foreach (var point in points)
        {
            set.TryAdd(point);
        }
        return set;
    }

    private static string[] Rows(RecordList set)
    {
        return set.Items.Select(i => i.ToString()).OrderBy(s => s).ToArray();
    }

    [Fact]
    public void RecordListAddsUpToItsSizeSavesCombinesFindsAndConverts()
    {
        var list = new RecordList(3);
        Assert.True(list.TryAdd(Point(2, 7)));
        Assert.True(list.TryAdd(Point(1, 9)));
        Assert.True(list.TryAdd(Point(3, 4)));
        Assert.False(list.TryAdd(Point(0, 0)));

        string values = Path.GetTempFileName();
        string genes = Path.GetTempFileName();
        list.SaveToFile(values);
        list.SaveDelimited(genes);
        Assert.Equal(new[] { "2 7 ", "1 9 ", "3 4 " }, File.ReadAllLines(values));
        Assert.Equal("2,\n1,\n3,\n", File.ReadAllText(genes));

        var combined = list.Combine(Set(Point(5, 1), Point(4, 2)));
        Assert.Equal(5, combined.GetCount());
        Assert.False(combined.TryAdd(Point(0, 0)));

        Assert.Same(list.GetAt(1), list.FindMin(new ExclusionFlag(0, false)));
        Assert.Same(list.GetAt(2), list.FindMax(new ExclusionFlag(0, false)));
        Assert.Same(list.GetAt(2), list.FindMin(new ExclusionFlag(1, false)));
        Assert.Null(new RecordList(1).FindMax(new ExclusionFlag(0, false)));
        Assert.Equal(new[] { new[] { 2.0, 7 }, new[] { 1.0, 9 }, new[] { 3.0, 4 } }, list.ToMatrix());
    }

    [Fact]
    public void NonDominatedSortingAndCrowdingDistancesOfAKnownSet()
    {
        var set = Set(Point(6, 6), Point(3, 4), Point(1, 6), Point(4, 2), Point(5, 3), Point(2, 3), Point(6, 1));
        var splitter = new FrontSplitter(set);
        Assert.Equal(3, splitter.GetFrontCount());
        Assert.Equal(new[] { "1 6 ", "2 3 ", "4 2 ", "6 1 " }, Rows(splitter.GetFront(0)));
        Assert.Equal(new[] { "3 4 ", "5 3 " }, Rows(splitter.GetFront(1)));
        Assert.Equal(new[] { "6 6 " }, Rows(splitter.GetFront(2)));
        Assert.Equal(2, set.GetAt(0).Rank);
        Assert.Equal(1, set.GetAt(4).Rank);

        RecordList front = splitter.GetFront(0);
        new RankingSorter().Sort(front, 2);
        var distances = front.Items.ToDictionary(i => i.ToString(), i => i.CrowdingDistance);
        Assert.Equal(double.PositiveInfinity, distances["1 6 "]);
        Assert.Equal(double.PositiveInfinity, distances["6 1 "]);
        Assert.Equal(1.4, distances["2 3 "], 9);
        Assert.Equal(1.2, distances["4 2 "], 9);

        front.SortBy(new CrowdingDistanceComparer());
        Assert.Equal("4 2 ", front.GetAt(3).ToString());
        Assert.Equal("4 2 ", front.FindMax(new DominanceComparer()).ToString());
    }

    [Fact]
    public void DominanceRanksFeasibilityFirst()
    {
        var dominance = new CrowdingDistanceComparer2();
        var feasible = Point(5, 5);
        var infeasible = Point(1, 1);
        infeasible.ConstraintViolation = -2;
        var worse = Point(0, 0);
        worse.ConstraintViolation = -3;
        Assert.Equal(-1, dominance.Compare(feasible, infeasible));
        Assert.Equal(1, dominance.Compare(infeasible, feasible));
        Assert.Equal(-1, dominance.Compare(infeasible, worse));
        Assert.Equal(-1, dominance.Compare(Point(1, 2), Point(1, 3)));
        Assert.Equal(0, dominance.Compare(Point(1, 2), Point(2, 1)));
    }

    [Fact]
    public void BoundedArchiveKeepsTheFrontAndDropsTheSmallestContribution()
    {
        var archive = new BoundedArchive(3, 2);
        Assert.True(archive.TryAdd(Point(1, 5)));
        Assert.True(archive.TryAdd(Point(2, 3)));
        Assert.True(archive.TryAdd(Point(4, 1)));
        Assert.False(archive.TryAdd(Point(3, 4)));
        Assert.False(archive.TryAdd(Point(2, 3)));

        // contributions against (24, 25): (1,5) 20, (2,3) 1, (2.5,2) 1.5, (4,1) 20
        Assert.True(archive.TryAdd(Point(2.5, 2)));
        Assert.Equal(new[] { "1 5 ", "2.5 2 ", "4 1 " }, Rows(archive));

        Assert.True(archive.TryAdd(Point(0.5, 0.5)));
        Assert.Equal(new[] { "0.5 0.5 " }, Rows(archive));
    }

    [Fact]
    public void ArchiveSetDropsTheMostCrowdedWhenFull()
    {
        var archive = new ArchiveSet(3, 2);
        foreach (var point in new[] { Point(1, 6), Point(2, 3), Point(4, 2), Point(6, 1) })
        {
            Assert.True(archive.TryAdd(point));
        }
        Assert.Equal(new[] { "1 6 ", "2 3 ", "6 1 " }, Rows(archive));
        Assert.False(archive.TryAdd(Point(3, 4)));
        Assert.False(archive.TryAdd(Point(2, 3)));
    }
}
