using System;
using System.Collections.Generic;
using System.Linq;

public static class DunnIndexCalculator
{
    // Dunn index: smallest distance between two clusters over the largest cluster diameter
    public static double Compute(Cluster[] clusters)
    {
        return Math.Round(MinimumClusterDistance(clusters) / LargestDiameter(clusters), 2);
    }

    // Largest diameter among all clusters
    private static double LargestDiameter(Cluster[] sol)
    {
        Dictionary<Cluster, double> dictionary = new Dictionary<Cluster, double>();

        // fill the dictionary
        foreach (var ind in sol)
        {
            dictionary.Add(ind, Diameter(ind));
        }

        return dictionary.Max(kvp => kvp.Value);
    }

    // Largest distance between two points of a cluster
    private static double Diameter(Cluster ind)
    {
        double maxDistance = double.MinValue;

        for (int i = 0; i < ind.GetPoints().Count(); i++)
        {
            for (int j = i + 1; j < ind.GetPoints().Count(); j++)
            {
                double distance = Distances.Distance(ind.GetPoints()[i], ind.GetPoints()[j]);
                if (distance > maxDistance)
                    maxDistance = distance;
            }
        }
        return maxDistance;
    }

    // Smallest distance between any two clusters
    private static double MinimumClusterDistance(Cluster[] sol)
    {
        PairDistanceStore distances = new PairDistanceStore();

        for (int i = 0; i < sol.Count() - 1; i++)
        {
            for (int j = i + 1; j < sol.Count(); j++)
            {
                AddClosestPairDistance(sol[i], sol[j], distances);
            }
        }
        return distances.MinimumDistance();
    }

    // Stores the distance between the two closest points of two clusters
    private static void AddClosestPairDistance(Cluster first, Cluster second, PairDistanceStore distances)
    {
        double minDistance = double.MaxValue;

        foreach (DataPoint firstPoint in first.GetPoints())
        {
            foreach (DataPoint secondPoint in second.GetPoints())
            {
                double distance = Distances.Distance(firstPoint, secondPoint);
                if (distance < minDistance)
                    minDistance = distance;
            }
        }
        distances.AddDistance(new ClusterPair(first, second), minDistance);
    }
}
