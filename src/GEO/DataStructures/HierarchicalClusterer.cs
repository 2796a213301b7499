/*
 * Runs bottom-up agglomerative clustering over rows of numbers, starting from DataPoints built by
 * the constructors. Cluster makes one leaf cluster per point and fills the shared
 * PairDistanceStore with every pairwise Euclidean distance. It then repeatedly merges the closest
 * pair, updating the store by the chosen linkage, until at most k clusters remain. The ClusterSet
 * field and the store are state shared by these steps, and each Cluster or WriteDistanceReport
 * call rebuilds the clusters from the points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

public class HierarchicalClusterer 
{
    private DataPoint dataPoint;

    private DataPointCollection data;
    private int count = 0;
    private ClusterSet clusters;
    private PairDistanceStore clusterConnections;


    public HierarchicalClusterer(List<double[]> rawData)
    {
        clusters = new ClusterSet();
        
        data = new DataPointCollection();
        foreach (var singleData in rawData)
        {
            dataPoint = new DataPoint();
            dataPoint.Index = count;
            dataPoint.AddValues(singleData);
            data.AddPoint(dataPoint);
            count++;
        }
    }

    public HierarchicalClusterer(List<double[]> rawData, bool labelled)
    {
        clusters = new ClusterSet();
        data = new DataPointCollection();
        if(labelled)
        {
            foreach (var singleData in rawData)
            {
                dataPoint = new DataPoint();
                dataPoint.Index = count;
                dataPoint.AddValues(singleData);
                // The last column is the label. A row [1.5, 2.0, 3] keeps the values 1.5 and 2.0;
                // after the removal ValueCount is 2, so singleData[2] gives Label 3.
                dataPoint.RemoveValueAt(dataPoint.ValueCount() - 1);
                dataPoint.Label = Convert.ToInt32(singleData[dataPoint.ValueCount()]);
                data.AddPoint(dataPoint);
                count++;
            }
        }
        else
        {
            foreach (var singleData in rawData)
            {
                dataPoint = new DataPoint();
                dataPoint.Index = count;
                dataPoint.AddValues(singleData);
                data.AddPoint(dataPoint);
                count++;
            }
        }
    }

    private void CalcPairwise()
    {
        clusterConnections = new PairDistanceStore();

        // Each unordered pair is stored once with the earlier cluster first, so later lookups rely
        // on the store trying the reverse order.
        Parallel.ForEach(DistinctSingleComb(), thisData =>
            {
                double dist = ClusterDistance.PointDistance(thisData.First, thisData.Second);
                clusterConnections.AddDistance(thisData, dist);
            }
         );
    }

    /// <summary>
    /// Lazily yields index pairs with i &lt; j; n clusters give n(n-1)/2 pairs, so 4 clusters give
    /// 6.
    /// </summary>
    private IEnumerable<ClusterPair> DistinctSingleComb()
    {
        for (int lp = 0; lp < clusters.ClusterCount(); lp ++)
        {
            for (int ls = lp + 1; ls < clusters.ClusterCount(); ls ++)
            {
                ClusterPair singleComb = new ClusterPair();
                singleComb.First = clusters.GetCluster(lp);
                singleComb.Second = clusters.GetCluster(ls);
                yield return singleComb;
            }
        }
    }

    private void DoClusterSetup()
    {
        clusters = new ClusterSet();
        clusters.LoadPoints(data);
    }

    private void UpdateConnections(Cluster mergedCluster, ClusterDistance.Linkage clusterType)
    {
        double dist;
        // Runs after the merged pair has left the set and before the merged cluster joins it. The
        // loop therefore covers only the other clusters, and each lookup finds both child
        // distances.
        for (int lp = 0; lp < clusters.ClusterCount(); lp++)
        {
            // The new distance must be computed before the children's pairs are removed below,
            // since LinkageDistance reads them.
            dist = ClusterDistance.LinkageDistance(clusters.GetCluster(lp), mergedCluster, clusterConnections, clusterType);
            clusterConnections.AddDistance(new ClusterPair(mergedCluster, clusters.GetCluster(lp)), dist);
            clusterConnections.RemovePair(new ClusterPair(mergedCluster.GetChild(0), clusters.GetCluster(lp)));
            clusterConnections.RemovePair(new ClusterPair(mergedCluster.GetChild(1), clusters.GetCluster(lp)));
        }
        clusterConnections.RemovePair(new ClusterPair(mergedCluster.GetChild(0), mergedCluster.GetChild(1)));
    }

    private ClusterPair NextConnection()
    {
        return clusterConnections.MinimumPair();
    }

    private void recClustering(int clusterId, ClusterDistance.Linkage clusterType, int numberCluster)
    {
        // Takes the closest pair among the current clusters; the new Height is one above the
        // taller child, with leaves at 1.
        ClusterPair mergeRow = NextConnection();
        Cluster mergedCluster = new Cluster();
        mergedCluster.AddChild(mergeRow.First);
        mergedCluster.AddChild(mergeRow.Second);
        mergedCluster.Height = Math.Max(mergeRow.First.Height, mergeRow.Second.Height) + 1;
        // Ids continue from the point count: with 5 points and k of 2, the three merges get Ids 5,
        // 6 and 7.
        mergedCluster.Id = clusterId;
        mergedCluster.ComputeLeafCount();
        clusters.RemovePair(mergeRow);
        UpdateConnections(mergedCluster, clusterType);
        clusters.Add(mergedCluster);

        // Each merge removes two clusters and adds one, so the recursion runs the starting count
        // minus k levels deep.
        if (clusters.ClusterCount() > numberCluster)
        {
            recClustering(clusterId + 1, clusterType, numberCluster);
        }
    }

    /// <summary>
    /// Führt das hierarchische Clustering durch
    /// </summary>
    /// <param name="clusterType">Gewünschte Linkage-Distanz</param>
    /// <param name="k">Anzahl der einzelnen Cluster</param>
    public ClusterSet Cluster(ClusterDistance.Linkage clusterType, int k)
    {
        DoClusterSetup();
        CalcPairwise();
        // If k is at least the point count, the singleton clusters are returned unmerged.
        if (clusters.ClusterCount() > k)
        {
            recClustering(clusters.ClusterCount(), clusterType, k);
        }
        return clusters;
    }

    public Cluster[] GetClustersAtLevel(ClusterSet clusterSet, int k)
    {
        // Takes the first k clusters of the set and flattens each into a new cluster of its leaf
        // points, numbered by position; a set with fewer than k clusters throws.
        Cluster[] result = new Cluster[k];
        for (int lp = 0; lp < k; lp++)
        {
            result[lp] = new Cluster();
            result[lp].Id = lp;
            foreach (DataPoint point in clusterSet.GetCluster(lp).CollectLeafPoints())
            {
                result[lp].AddPoint(point);
            }
        }
        return result;
    }

    public void WriteDistanceReport(string path)
    {
        // File.Delete ignores a missing file, and removing any old file first means the append
        // below starts a fresh report.
        File.Delete(path);
        // Resets the clusters to one singleton per point, replacing any clustering result held in
        // the field.
        DoClusterSetup();
        StringBuilder report = new StringBuilder();
        string header = StringTable.Get(4707);
        foreach (Cluster cluster in clusters)
        {
            header = header + StringTable.Get(4734) + cluster.Id;
        }
        bool diagonalReached = false;
        report.Append(header);
        for (int lp = 0; lp < clusters.ClusterCount(); lp++)
        {
            report.Append(StringTable.Get(4724));
            report.Append(StringTable.Get(4681) + clusters.GetCluster(lp).Id);
            diagonalReached = false;
            for (int ls = 0; ls < clusters.ClusterCount(); ls++)
            {
                ClusterPair pair = new ClusterPair();
                pair.First = clusters.GetCluster(lp);
                pair.Second = clusters.GetCluster(ls);
                double dist = ClusterDistance.PointDistance(pair.First, pair.Second);
                // A zero distance is taken as the diagonal, and cells after it in the row get only
                // the separator, so values fill the lower triangle.
                if (dist == 0)
                {
                    diagonalReached = true;
                    report.Append(StringTable.Get(4673));
                }
                else if (diagonalReached)
                {
                    report.Append(StringTable.Get(4678));
                }
                else
                {
                    report.Append(StringTable.Get(4678) + dist);
                }
            }
        }
        File.AppendAllText(path, report.ToString());
    }
}
