/*
 * Provides the distance rules for agglomerative clustering. PointDistance gives the Euclidean
 * distance between two single-point clusters, which seeds the pairwise table. LinkageDistance
 * derives a merged cluster's distance to another cluster from the stored distances to its two
 * children, combined by the chosen linkage.
 */
using System;

// static methods to help 
public static class ClusterDistance
{

    /// <summary>
    /// Selects how LinkageDistance combines the two child distances; any other value yields 0.
    /// </summary>
    public enum Linkage
    {
        Single = 0,
        Complete = 1,
        Average = 2,
        Weighted = 3,
    }

    // Distance of 2 clusters holding a single DataPoint each
    public static double PointDistance(Cluster clusterA, Cluster clusterB)
    {
        double distance = 0;

        // Merged clusters hold children rather than points, so any cluster other than a one-point
        // leaf yields 0 here.
        if (clusterA.GetPointCount() == 1 && clusterB.GetPointCount() == 1)
        {
            distance = getDistance(clusterA.GetPoint(0), clusterB.GetPoint(0));
        }
        return distance;
    }

    // Linkage distance for 2 clusters
    public static double LinkageDistance(Cluster cluster, Cluster mergedCluster, PairDistanceStore clusterConnections, Linkage clusterType)
    {

        double distance = 0;
        double resultA, resultB;
        // Both child distances must still be in the store, because a lookup with neither order
        // present throws KeyNotFoundException; callers therefore compute this before removing the
        // children's pairs.
        resultA = clusterConnections.GetDistance(new ClusterPair(cluster, mergedCluster.GetChild(0)));
        resultB = clusterConnections.GetDistance(new ClusterPair(cluster, mergedCluster.GetChild(1)));
        switch (clusterType)
        {
            case Linkage.Single:
                distance = singleLinkage(resultA, resultB);
                break;
            case Linkage.Complete:
                distance = completeLinkage(resultA, resultB);
                break;
            case Linkage.Average:
                distance = (resultA + resultB) / 2;
                break;
            case Linkage.Weighted:
                // Weights each child distance by its share of leaves: children with 3 and 1 leaves
                // at distances 2 and 6 give 3*2/4 + 1*6/4 = 3.
                distance = mergedCluster.GetChild(0).LeafCount * resultA / mergedCluster.LeafCount + mergedCluster.GetChild(1).LeafCount * resultB / mergedCluster.LeafCount;
                break;
            default:
                break;
        }

        return distance;
    }

    private static double singleLinkage(double distanceA, double distanceB)
    {
        return distanceA < distanceB ? distanceA : distanceB;
    }

    private static double completeLinkage(double distanceA, double distanceB)
    {
        return distanceA > distanceB ? distanceA : distanceB;
    }

    //Euclidean distance for 2 DataPoints
    private static double getDistance(DataPoint dataA, DataPoint dataB)
    {
        return Distances.EuclideanDistance(dataA.ToArray(), dataB.ToArray());
    }
}
