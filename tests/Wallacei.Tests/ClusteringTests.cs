using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class ClusteringTests
{
    private static readonly double[] line = { 1.3, 3.5, 4.7, 6.4, 8.8, 12.6, 17.1 };

    private static List<double[]> Points(params double[] xs)
    {
        return xs.Select(x => new[] { x }).ToList();
    }

    private static string Partition(Cluster[] clusters)
    {
        return string.Join(" | ", clusters
            .Select(c => string.Join(",", c.GetPoints().Select(p => p.Index).OrderBy(i => i)))
            .OrderBy(s => s));
    }

    [Theory]
    [InlineData(ClusterDistance.Linkage.Single, "0,1,2,3,4 | 5 | 6")]
    [InlineData(ClusterDistance.Linkage.Complete, "0,1,2 | 3,4 | 5,6")]
    [InlineData(ClusterDistance.Linkage.Average, "0 | 1,2,3,4 | 5,6")]
    [InlineData(ClusterDistance.Linkage.Weighted, "0,1,2,3 | 4,5 | 6")]
    public void HierarchicalClusteringMergesByLinkage(ClusterDistance.Linkage linkage, string expected)
    {
        var clusterer = new HierarchicalClusterer(Points(line));
        ClusterSet set = clusterer.Cluster(linkage, 3);
        Assert.Equal(3, set.ClusterCount());
        Assert.Equal(expected, Partition(clusterer.GetClustersAtLevel(set, 3)));
    }

    [Fact]
    public void HierarchicalClusteringReadsLabelsFromLastColumn()
    {
        var data = new List<double[]> { new[] { 0.0, 7 }, new[] { 0.5, 8 }, new[] { 9.0, 9 } };
        var clusterer = new HierarchicalClusterer(data, true);
        Cluster[] clusters = clusterer.GetClustersAtLevel(clusterer.Cluster(ClusterDistance.Linkage.Single, 2), 2);
        DataPoint far = clusters.SelectMany(c => c.GetPoints()).Single(p => p.Index == 2);
        Assert.Equal(9, far.Label);
        Assert.Equal(1, far.ValueCount());
    }

    [Fact]
    public void DistanceReportHoldsLowerTriangle()
    {
        string path = Path.Combine(Path.GetTempPath(), "wallacei-distances.csv");
        var clusterer = new HierarchicalClusterer(Points(0, 3, 7));
        clusterer.WriteDistanceReport(path);
        string[] lines = File.ReadAllLines(path);
        Assert.Equal(new[] { "Cluster;C0;C1;C2", "C0;0;;", "C1;3;0;", "C2;7;4;0" }, lines);
        // clustering after the report, and again, starts from the three points each time
        Assert.Equal("0,1 | 2", Partition(clusterer.GetClustersAtLevel(clusterer.Cluster(ClusterDistance.Linkage.Single, 2), 2)));
        Assert.Equal("0,1 | 2", Partition(clusterer.GetClustersAtLevel(clusterer.Cluster(ClusterDistance.Linkage.Single, 2), 2)));
    }

    [Fact]
    public void KMeansSeparatesGroups()
    {
        var clusterer = new KMeansClusterer(Points(0, 1, 2, 100, 101, 102));
        Assert.Equal("0,1,2 | 3,4,5", Partition(clusterer.ClusterPoints(2)));
        // equal points: the second centre gets none of them
        Assert.Equal(" | 0,1,2", Partition(new KMeansClusterer(Points(4, 4, 4)).ClusterPoints(2)));
        // as many clusters as points: one point each
        Cluster[] single = new KMeansClusterer(Points(Enumerable.Range(0, 100).Select(i => (double)i).ToArray())).ClusterPoints(100);
        Assert.All(single, c => Assert.Equal(1, c.GetPointCount()));
    }

    [Fact]
    public void NormalisationScalesEachColumn()
    {
        var features = new List<double[]> { new[] { 0.0, 10 }, new[] { 5.0, 20 }, new[] { 10.0, 30 } };
        DataPoint[] minMax = new MinMaxNormalizer().Normalize(features).ToArray();
        Assert.Equal(new[] { 0.5, 0.5 }, minMax[1].ToArray());
        Assert.Equal(new[] { 1.0, 1.0 }, minMax[2].ToArray());
        DataPoint[] z = new ZScoreNormalizer().Normalize(features).ToArray();
        Assert.Equal(new[] { -1.22, -1.22 }, z[0].ToArray());
        Assert.Equal(new[] { 0.0, 0.0 }, z[1].ToArray());
        Assert.Equal(1, minMax[1].Index);
        // a column with the same value in every row
        var constant = new List<double[]> { new[] { 0.0, 7 }, new[] { 10.0, 7 } };
        Assert.Equal(new[] { 1.0, 0.0 }, new MinMaxNormalizer().Normalize(constant).ToArray()[1].ToArray());
        Assert.Equal(new[] { 1.0, 0.0 }, new ZScoreNormalizer().Normalize(constant).ToArray()[1].ToArray());
    }

    private static Cluster MakeCluster(params double[][] points)
    {
        var cluster = new Cluster();
        foreach (double[] values in points)
        {
            var point = new DataPoint();
            point.AddValues(values);
            cluster.AddPoint(point);
        }
        return cluster;
    }

    [Fact]
    public void DunnIndexAndMeanScore()
    {
        Cluster a = MakeCluster(new[] { 0.0, 0 }, new[] { 2.0, 0 });
        Cluster b = MakeCluster(new[] { 10.0, 0 }, new[] { 11.0, 0 });
        // closest points 2 and 10 are 8 apart, widest cluster is 2 across
        Assert.Equal(4.0, DunnIndexCalculator.Compute(new[] { a, b }));
        // scatters 1 and 0.5 over separation 9.5
        Assert.Equal(System.Math.Round(1.5 / 9.5, 4), ClusterStatistics.MeanScore(new[] { a, b }));
        // each cluster's worst ratio: a and b with each other, c and d 1 over 10 with their neighbours
        Cluster c = MakeCluster(new[] { 20.0, 0 }, new[] { 21.0, 0 });
        Cluster d = MakeCluster(new[] { 30.0, 0 }, new[] { 31.0, 0 });
        Assert.Equal(System.Math.Round((1.5 / 9.5 * 2 + 0.1 * 2) / 4, 4), ClusterStatistics.MeanScore(new[] { a, b, c, d }));
    }

    private static ArrayList ClassMaps()
    {
        // two predicted clusters; each entry: x, y, true class
        return new ArrayList
        {
            new Dictionary<string, double[]> { { "P0", new[] { 0.0, 0, 1 } }, { "P1", new[] { 1.0, 0, 1 } }, { "CTOTAL", new[] { 0.0 } } },
            new Dictionary<string, double[]> { { "P2", new[] { 10.0, 0, 2 } }, { "P3", new[] { 11.0, 0, 1 } }, { "CTOTAL", new[] { 0.0 } } },
        };
    }

    [Fact]
    public void ValidityIndicesCountPairs()
    {
        // pairs: (0,1) same/same, (2,3) same cluster/different class, (0,3) (1,3) different cluster/same class, (0,2) (1,2) apart in both
        Assert.Equal(1.0 / 4, new JaccardMetric(ClassMaps()).Compute());
        Assert.Equal(3.0 / 6, new RandIndexMetric(ClassMaps()).Compute());
    }

    [Fact]
    public void SilhouetteComparesOwnAndNearestCluster()
    {
        var maps = new ArrayList
        {
            new Dictionary<string, double[]> { { "P0", new[] { 0.0 } }, { "P1", new[] { 1.0 } }, { "CTOTAL", new[] { 0.0 } } },
            new Dictionary<string, double[]> { { "P2", new[] { 10.0 } }, { "P3", new[] { 11.0 } }, { "CTOTAL", new[] { 0.0 } } },
        };
        double expected = (9.5 / 10.5 + 8.5 / 9.5) / 2;
        Assert.Equal(expected, new SilhouetteScorer(maps).Score(), 9);
    }
}
