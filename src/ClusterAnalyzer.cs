/*
 * Selects rows of solver results from settings.AllResults, either one whole generation or a list
 * of (generation, member) pairs, and rescales every column to the 0–1 range. ComputeClusters and
 * ComputeClustersFromPairs then build a hierarchical clustering of those rows and cut it into at
 * least clusterCount groups by repeatedly splitting the tallest node. Inside each group, members
 * are ranked by their Euclidean distance to the group mean. A constructor must run first, because
 * it fills normalizedData and populationSize. The clustering methods map each leaf's Index back to
 * a (generation, member) pair, so that list must follow the same order as the rows the constructor
 * selected.
 */
using System.Collections.Generic;
using System.Linq;

internal class ClusterAnalyzer
{
    /// <summary>
    /// Rows of selectedRows after column-wise min–max scaling, in the same order, so a leaf's Index
    /// is a position in this list.
    /// </summary>
    private List<double[]> normalizedData;

    private List<List<double>> allRows;

    private List<double[]> selectedRows;

    private int generationCount;

    private int populationSize;

    /// <summary>
    /// For each output cluster, the within-cluster positions ordered by distance to that cluster's
    /// mean, rebuilt on every clustering call.
    /// </summary>
    private List<List<int>> sortedOrders;

    public ClusterSet referenceClusters;

    public ClusterSet clusters;

    /// <summary>
    /// The current cut of the tree, replaced on each splitting pass until it holds at least
    /// clusterCount nodes.
    /// </summary>
    public Cluster[] nodes;

    public ClusterAnalyzer()
    {
    }

    /// <summary>
    /// AllResults is read as generation-major blocks of populationSize rows. For example, size 20
    /// and generation 3 select rows 60 to 79.
    /// </summary>
    public ClusterAnalyzer(SolverSettings settings, int generation)
    {
        selectedRows = new List<double[]>();
        allRows = new List<List<double>>(settings.AllResults);
        generationCount = settings.GenerationCount;
        populationSize = settings.GenerationSize;
        for (int i = populationSize * generation; i < populationSize * (generation + 1); i++)
        {
            selectedRows.Add(allRows[i].ToArray());
        }
        normalizedData = Normalize(selectedRows);
    }

    public ClusterAnalyzer(SolverSettings settings, List<List<int>> pairs)
    {
        selectedRows = new List<double[]>();
        allRows = new List<List<double>>(settings.AllResults);
        populationSize = settings.GenerationSize;
        for (int i = 0; i < pairs.Count; i++)
        {
            // Converts a (generation, member) pair to a flat row index. The pair (2, 5) with size
            // 20 gives row 45.
            int index = pairs[i][0] * populationSize + pairs[i][1];
            selectedRows.Add(allRows[index].ToArray());
        }
        normalizedData = Normalize(selectedRows);
    }

    /// <summary>
    /// Produces the (generation, member) pairs that match the rows the generation constructor
    /// selects, in the same order.
    /// </summary>
    public List<List<int>> BuildIndexPairs(int generation)
    {
        List<List<int>> list = new List<List<int>>();
        for (int i = 0; i < populationSize; i++)
        {
            List<int> item = new List<int>
            {
                generation,
                i
            };
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// Scales each column independently so its minimum becomes 0 and its maximum 1. The column
    /// count comes from the first row, so data must be non-empty.
    /// </summary>
    private List<double[]> Normalize(List<double[]> data)
    {
        List<double[]> list = new List<double[]>();
        List<double[]> list2 = new List<double[]>();
        for (int i = 0; i < data[0].Length; i++)
        {
            double[] array = new double[data.Count];
            for (int j = 0; j < data.Count; j++)
            {
                array[j] = data[j][i];
            }
            // Each entry holds {min, max} for one column.
            list2.Add(new double[2] { array.Min(), array.Max() });
        }
        for (int k = 0; k < data.Count; k++)
        {
            double[] array2 = new double[data[k].Length];
            for (int l = 0; l < data[k].Length; l++)
            {
                // A constant column maps to 0 to avoid dividing by zero. Otherwise the values 2, 4
                // and 6 become 0, 0.5 and 1.
                array2[l] = list2[l][1] == list2[l][0] ? 0.0 : (data[k][l] - list2[l][0]) / (list2[l][1] - list2[l][0]);
            }
            list.Add(array2);
        }
        return list;
    }

    public List<List<List<double>>> ComputeClusters(int clusterCount, int generation, ClusterDistance.Linkage linkage, out List<List<List<int>>> sortedIndices, out List<List<List<int>>> clusterIndices)
    {
        List<List<List<double>>> values = new List<List<List<double>>>();
        List<List<List<int>>> indices = new List<List<List<int>>>();
        List<List<List<double>>> list = new List<List<List<double>>>();
        List<List<List<int>>> list2 = new List<List<List<int>>>();
        List<List<int>> list3 = BuildIndexPairs(generation);
        sortedOrders = new List<List<int>>();
        // The tree is built down to a single target cluster, and the cut below is made by hand.
        clusters = this.RunClustering(normalizedData, 1, linkage);
        nodes = clusters.ToArray();
        while (nodes.Count() < clusterCount)
        {
            List<Cluster> list4 = new List<Cluster>();
            List<int> list5 = nodes.Select((Cluster node) => node.Height).ToList();
            // IndexOf returns the first node with the greatest Height, so ties split the earliest
            // node.
            int num = list5.IndexOf(list5.Max());
            for (int i = 0; i < nodes.Count(); i++)
            {
                Cluster cluster = nodes[i];
                if (i == num)
                {
                    // When the tallest node has two or more children, they take its place.
                    // Otherwise it is left out of the next list.
                    if (cluster.GetChildren().Count() > 1)
                    {
                        list4.AddRange(cluster.GetChildren().ToList());
                    }
                }
                else
                {
                    list4.Add(cluster);
                }
            }
            nodes = list4.ToArray();
        }
        for (int j = 0; j < nodes.Count(); j++)
        {
            Cluster cluster2 = nodes[j];
            values.Add(cluster2.CollectLeafPoints().Select((DataPoint point) => point.ToArray().ToList()).ToList());
            // Leaf Index is looked up in the pairs for this generation, which turns a clustered
            // row back into its (generation, member) identity.
            indices.Add(cluster2.CollectLeafPoints().Select((DataPoint point) => list3[point.Index]).ToList());
        }
        for (int c = 0; c < values.Count; c++)
        {
            List<double> list7 = new List<double>();
            // The cluster mean is computed per dimension. This assumes every cluster has at least
            // one leaf.
            for (int k = 0; k < values[c][0].Count; k++)
            {
                List<double> list8 = new List<double>();
                for (int l = 0; l < values[c].Count; l++)
                {
                    list8.Add(values[c][l][k]);
                }
                double item = list8.Average();
                list7.Add(item);
            }
            List<double> list9 = new List<double>();
            for (int m = 0; m < values[c].Count; m++)
            {
                double num2 = 0.0;
                for (int n = 0; n < values[c][m].Count; n++)
                {
                    // Squared differences summed over all dimensions and square-rooted give the
                    // Euclidean distance from the member to the mean.
                    num2 += System.Math.Pow(list7[n] - values[c][m][n], 2.0);
                }
                list9.Add(System.Math.Sqrt(num2));
            }
            // OrderBy is stable, so members at equal distance keep their leaf order. Distances
            // 0.3, 0.1 and 0.2 give the order 1, 2, 0.
            List<KeyValuePair<double, int>> list10 = list9.Select((double distance, int index) => new KeyValuePair<double, int>(distance, index)).OrderBy((KeyValuePair<double, int> pair) => pair.Key).ToList();
            List<int> list11 = list10.Select((KeyValuePair<double, int> pair) => pair.Value).ToList();
            List<int> list12 = list10.Select((KeyValuePair<double, int> pair) => pair.Value).ToList();
            sortedOrders.Add(list11);
            list.Add(list11.Select((int index) => values[c][index]).ToList());
            list2.Add(list12.Select((int index) => indices[c][index]).ToList());
        }
        // sortedIndices follows the distance ranking, while clusterIndices keeps the original leaf
        // order of each cluster.
        sortedIndices = list2;
        clusterIndices = indices;
        return list;
    }

    /// <summary>
    /// Works like ComputeClusters, but leaves map through the given pairs. These should be the same
    /// list, in the same order, that was passed to the pairs constructor.
    /// </summary>
    public List<List<List<double>>> ComputeClustersFromPairs(int clusterCount, List<List<int>> pairs, ClusterDistance.Linkage linkage, out List<List<List<int>>> sortedIndices, out List<List<List<int>>> clusterIndices)
    {
        List<List<List<double>>> groupValues = new List<List<List<double>>>();
        List<List<List<int>>> groupIndices = new List<List<List<int>>>();
        List<List<List<double>>> list = new List<List<List<double>>>();
        List<List<List<int>>> list2 = new List<List<List<int>>>();
        List<List<int>> groups = new List<List<int>>(pairs);
        sortedOrders = new List<List<int>>();
        clusters = this.RunClustering(normalizedData, 1, linkage);
        nodes = clusters.ToArray();
        while (nodes.Count() < clusterCount)
        {
            List<Cluster> list3 = new List<Cluster>();
            List<int> list4 = nodes.Select((Cluster node) => node.Height).ToList();
            int num = list4.IndexOf(list4.Max());
            for (int i = 0; i < nodes.Count(); i++)
            {
                Cluster cluster = nodes[i];
                if (i == num)
                {
                    if (cluster.GetChildren().Count() > 1)
                    {
                        list3.AddRange(cluster.GetChildren().ToList());
                    }
                }
                else
                {
                    list3.Add(cluster);
                }
            }
            nodes = list3.ToArray();
        }
        for (int j = 0; j < nodes.Count(); j++)
        {
            Cluster cluster2 = nodes[j];
            groupValues.Add(cluster2.CollectLeafPoints().Select((DataPoint point) => point.ToArray().ToList()).ToList());
            groupIndices.Add(cluster2.CollectLeafPoints().Select((DataPoint point) => groups[point.Index]).ToList());
        }
        for (int c = 0; c < groupValues.Count; c++)
        {
            List<double> list6 = new List<double>();
            for (int k = 0; k < groupValues[c][0].Count; k++)
            {
                List<double> list7 = new List<double>();
                for (int l = 0; l < groupValues[c].Count; l++)
                {
                    list7.Add(groupValues[c][l][k]);
                }
                double item = list7.Average();
                list6.Add(item);
            }
            List<double> list8 = new List<double>();
            for (int m = 0; m < groupValues[c].Count; m++)
            {
                double num2 = 0.0;
                for (int n = 0; n < groupValues[c][m].Count; n++)
                {
                    num2 += System.Math.Pow(list6[n] - groupValues[c][m][n], 2.0);
                }
                list8.Add(System.Math.Sqrt(num2));
            }
            List<KeyValuePair<double, int>> list9 = list8.Select((double distance, int index) => new KeyValuePair<double, int>(distance, index)).OrderBy((KeyValuePair<double, int> pair) => pair.Key).ToList();
            List<int> list10 = list9.Select((KeyValuePair<double, int> pair) => pair.Value).ToList();
            List<int> list11 = list9.Select((KeyValuePair<double, int> pair) => pair.Value).ToList();
            sortedOrders.Add(list10);
            list.Add(list10.Select((int index) => groupValues[c][index]).ToList());
            list2.Add(list11.Select((int index) => groupIndices[c][index]).ToList());
        }
        sortedIndices = list2;
        clusterIndices = groupIndices;
        return list;
    }

    /// <summary>
    /// Builds a fresh clusterer on the given rows each time, so earlier results do not carry over.
    /// </summary>
    private ClusterSet RunClustering(List<double[]> data, int clusterTarget, ClusterDistance.Linkage linkage)
    {
        var clusterer = new HierarchicalClusterer(data);
        return clusterer.Cluster(linkage, clusterTarget);
    }
}
