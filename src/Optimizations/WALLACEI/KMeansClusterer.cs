/*
 * Runs k-means over a list of feature vectors. A constructor wraps each vector as an indexed
 * DataPoint, and ClusterPoints picks random starting centres from those points. It then alternates
 * between assigning every point to its nearest centre and moving each centre to the mean of its
 * points. The loop ends on the first pass where no centre's values change exactly, so the result
 * depends on the random start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class KMeansClusterer
{
    DataPoint temporaryDesignVector; 
    DataPointCollection normalizedDesignVectors; // Set of design vectors
    /// <summary>
    /// Running index for the points; as a field it starts at 0, so points are numbered 0, 1, 2 in
    /// input order.
    /// </summary>
    int c;

    public KMeansClusterer(List<double[]> features)
    {
        normalizedDesignVectors = new DataPointCollection();
        foreach (double[] item in features)
        {
            temporaryDesignVector = new DataPoint();
            temporaryDesignVector.Index = c;
            temporaryDesignVector.AddValues(item);
            normalizedDesignVectors.AddPoint(temporaryDesignVector);
            c++;
        }
    }

    /// <summary>
    /// When labelled is true, the last element of each vector is read as an integer label rather
    /// than a feature.
    /// </summary>
    public KMeansClusterer(List<double[]> features, bool labelled)
    {
        normalizedDesignVectors = new DataPointCollection();
        if (!labelled)
        { 
            foreach (double[] item in features)
            {
            temporaryDesignVector = new DataPoint();
            temporaryDesignVector.Index = c;
            temporaryDesignVector.AddValues(item);
            normalizedDesignVectors.AddPoint(temporaryDesignVector);
            c++;
            }
        }
        else
        {
            double[] tempDesignLB;
            foreach (double[] item in features)
            {
            tempDesignLB = item;
            temporaryDesignVector = new DataPoint();
            temporaryDesignVector.Index = c;
            temporaryDesignVector.AddValues(tempDesignLB);
            // After the last value is removed, ValueCount() equals that value's index in the
            // original array. For {0.2, 0.7, 3.0} the point keeps {0.2, 0.7} and Label becomes 3.
            temporaryDesignVector.RemoveValueAt(temporaryDesignVector.ValueCount() - 1);
            temporaryDesignVector.Label = Convert.ToInt32(tempDesignLB[temporaryDesignVector.ValueCount()]); 
            normalizedDesignVectors.AddPoint(temporaryDesignVector);
            c++;
            }
        }
    }

    // Groups the design vectors into the given number of clusters
    public Cluster[] ClusterPoints(int clusterCount)
    {
        Cluster[] clusters = new Cluster[clusterCount];
        PickStartingCentres(clusterCount, clusters);
        DataPoint[] solutions = normalizedDesignVectors.ToArray();
        AssignToNearestCentre(clusters, solutions);
        bool update;
        // update reports whether any centre moved, so the first assignment always gets one
        // recentring pass before the loop test.
        MoveCentres(clusters, out update);   
        while (update)
        {
            AssignToNearestCentre(clusters, solutions);
            MoveCentres(clusters, out update);
        }

        return clusters;
    }

    // Empties every cluster before the points are assigned again
    private void ClearClusters(Cluster[] clusters)
    {
        foreach(Cluster cluster in clusters)
        {
            cluster.ClearPoints();

        }
    }

    // Moves each cluster centre to the average of its points
    void MoveCentres(Cluster[] clusters, out bool update)
    {
        double simtotal = 0.0;
        double average = 0.0;
        // One buffer of averages is refilled for each cluster in turn, and its length comes from
        // the first centre.
        double[] averages = new double[clusters[0].Centre.ValueCount()];
        update = false;

        for (int g = 0; g < clusters.Count(); g++)
        {
            Cluster cluster = clusters[g];
            // An empty cluster keeps its previous centre, which also avoids dividing by zero
            // points.
            if (cluster.GetPointCount() == 0)
            {
                continue;
            }
            for (int i = 0; i < cluster.GetPoint(0).ValueCount(); i++)
            {
                foreach (DataPoint design in cluster.GetPoints())
                    simtotal += design.GetValue(i);

                average = simtotal / cluster.GetPointCount();
                averages[i] = average;
                simtotal = 0.0;
            }
            DataPoint averagedDesignVector = new DataPoint();
            averagedDesignVector.AddValues(averages);
            averagedDesignVector.Index = g;
            // The comparison is exact: any difference in any coordinate counts as a move and
            // triggers another pass.
            if (!(cluster.Centre.ToArray().SequenceEqual(averagedDesignVector.ToArray())))
            {
                update = true; 
                cluster.Centre = averagedDesignVector;
            }
            
        }
    }

    // Picks random design vectors as the first cluster centres
    void PickStartingCentres(int clusterCount, Cluster[] clusters)
    {
        Dictionary<int, int> chosenIndices = new Dictionary<int, int>();
        int candidate = -1; 
        int attempts = 0;
        
        // The Random is created without a seed, so the starting centres are not fixed between
        // runs.
        System.Random rnd = new System.Random();

        // Draws indices until clusterCount distinct ones are found, ignoring repeats. The attempts
        // cap stops after 200 draws per cluster, e.g. 600 draws for 3 clusters.
        while (chosenIndices.Count < clusterCount)
        {
            candidate = rnd.Next(0, normalizedDesignVectors.Count());
            if (!chosenIndices.ContainsKey(candidate))
                chosenIndices.Add(candidate, candidate);
            attempts++;
            if (attempts > 200 * clusterCount)
                break;
        }
    
        for (int i = 0; i < clusterCount; i++)
        {
            clusters[i] = new Cluster();
            clusters[i].Id = i; 
            clusters[i].Centre = normalizedDesignVectors.GetPoint(chosenIndices.ElementAt(i).Value);
        }

    }

    // Assigns every design vector to the cluster with the nearest centre
    void AssignToNearestCentre(Cluster[] clusters, DataPoint[] solutions)
    {
        var minDistance = 0.0;
        Dictionary<DataPoint, double> distances = new Dictionary<DataPoint, double>();
        // Clusters are emptied first so points from the previous pass are not kept.
        ClearClusters(clusters);
        foreach (var individual in solutions)
        {
            foreach (var cluster in clusters)
            {          
                double distance = Distances.Distance(individual, cluster.Centre);
                distances.Add(cluster.Centre, distance);
            }
            // On a tie, the centre taken is the first dictionary entry that holds the minimum
            // distance.
            minDistance = distances.Min(x => x.Value);
            var nearestCentre = distances.FirstOrDefault(x => x.Value == minDistance).Key;
            distances.Clear();
            // add the design vector to the cluster whose centre is nearest
            for (int i = 0; i < clusters.Count(); i++)
            {
                // The point is added to any cluster whose Centre compares equal (==) to the chosen
                // centre.
                if(clusters[i].Centre == nearestCentre)
                {
                    clusters[i].AddPoint(individual);
                }
            }
        }
    }
}
