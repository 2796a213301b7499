/*
 * Scores a set of clusters with a ratio-based index. For every unordered pair it divides the
 * summed scatters (each cluster's mean member distance to its mean point) by the distance between
 * the two means. It keeps each cluster's largest ratio and averages those maxima, so lower scores
 * mean tighter, better separated clusters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class ClusterStatistics
{
    private static DataPoint getMean(Cluster cluster)
    {
        double tmpSum = 0;
        double mean;
        // The dimension count comes from the first point, so an empty cluster throws, and every
        // point needs at least that many values.
        double[] tmpMean = new double[cluster.GetPoints()[0].ValueCount()];
        for (int en = 0; en < cluster.GetPoint(0).ValueCount(); en++)
        {
            foreach (DataPoint n in cluster.GetPoints())
            {
                tmpSum += n.GetValue(en);
            }
            mean = tmpSum / cluster.GetPointCount();
            tmpMean[en] = mean;
            tmpSum = 0;
        }

        DataPoint meanPoint = new DataPoint();
        meanPoint.AddValues(tmpMean);
        return meanPoint;
    }

    private static double getScatter(Cluster cluster)
    {
        DataPoint meanPoint = getMean(cluster);
        double tmpSum = 0;
        foreach (DataPoint n in cluster.GetPoints())
        {
            tmpSum += Distances.Distance(n, meanPoint);
        }
        return tmpSum / cluster.GetPoints().Count();
    }

    private static double getRatio(Cluster clusterA, Cluster clusterB)
    {
        double scatter = getScatter(clusterA) + getScatter(clusterB);
        double separation = Distances.Distance(getMean(clusterA), getMean(clusterB));
        // This is double division, so coincident means give Infinity, or NaN when the scatter is
        // also 0.
        return scatter / separation;
    }

    private static Dictionary<ClusterPair, double> getRatios(Cluster[] clusters)
    {
        Dictionary<ClusterPair, double> ratios = new Dictionary<ClusterPair, double>();
        for (int lp = 0; lp < clusters.Count() - 1; lp++)
        {
            for (int ls = lp + 1; ls < clusters.Count(); ls++)
            {
                ratios.Add(new ClusterPair(clusters[lp], clusters[ls]), getRatio(clusters[lp], clusters[ls]));
            }
        }
        return ratios;
    }

    private static double maximum(double valueA, double valueB)
    {
        return valueA > valueB ? valueA : valueB;
    }

    private static double[] getMaxRatios(Dictionary<ClusterPair, double> ratios)
    {
        double[] result = new double[ratios.Count()];
        if (ratios.Count() == 1)
        {
            result[0] = ratios.ElementAt(0).Value;
        }
        else
        {
            // each cluster's largest ratio with any other cluster
            Dictionary<Cluster, double> maxima = new Dictionary<Cluster, double>();
            foreach (KeyValuePair<ClusterPair, double> ratio in ratios)
            {
                foreach (Cluster cluster in new[] { ratio.Key.First, ratio.Key.Second })
                {
                    double max;
                    // TryGetValue leaves max at 0 for a cluster not yet seen, so that cluster's
                    // first ratio becomes its starting maximum.
                    maxima.TryGetValue(cluster, out max);
                    maxima[cluster] = maximum(max, ratio.Value);
                }
            }
            result = maxima.Values.ToArray();
        }
        return result;
    }

    public static double MeanScore(Cluster[] clusters)
    {
        double[] values = getMaxRatios(getRatios(clusters));
        // Example: ratios AB 0.5, AC 0.2 and BC 0.8 give maxima A 0.5, B 0.8 and C 0.8, so the
        // score is 0.7. With fewer than two clusters the array is empty, and 0/0 gives NaN.
        return Math.Round(values.Sum() / values.Count(), 4);
    }
}
