/*
 * Computes a silhouette score. predClassMap holds one dictionary per cluster, and each entry other
 * than "CTOTAL" is a point with its feature vector. Each point scores (b - a) / max(a, b). Points
 * are averaged within their cluster, then the cluster averages are averaged again, so every
 * cluster weighs the same whatever its size.
 */
using System.Collections;
using System.Collections.Generic;


public class SilhouetteScorer
{
    ArrayList predClassMap; 

    public SilhouetteScorer(ArrayList pCM)
    {
        predClassMap = pCM;
    }

    public double Score()
    {
        double sum = 0.0;
        for (int i = 0; i < predClassMap.Count; i++)
        {
            Dictionary<string, double[]> currentCMap = (Dictionary<string, double[]> )predClassMap[i];
            double currSum = 0.0;
            int counter = 0;
            foreach(KeyValuePair<string, double[]> pair in currentCMap)
            {
                if (pair.Key != "CTOTAL")
                {
                    counter++;
                    double denom = 0.0;
                    double a = CalculateA(pair.Key, currentCMap);
                    double b = CalculateB(pair.Value, i);
                    if (a > b)
                        denom = a;
                    else
                        denom = b;

                    // Example: a = 2 and b = 5 give (5 - 2) / 5 = 0.6. A point alone in its
                    // cluster has a = 0 and scores 1 when b is positive.
                    double s = b - a;
                    currSum += s / denom;
                }
            }
            sum += currSum / counter;
        }
        return sum / (double)predClassMap.Count;
    }

    /// <summary>
    /// b is the smallest, over the other clusters, of the mean distance from the point to that
    /// cluster's points.
    /// </summary>
    double CalculateB(double[] currentfeatures, int currInd)
    {
        double min = double.PositiveInfinity;
        double sum = 0.0;
        int counter = 0;
        for (int i = 0; i < predClassMap.Count; i++)
        {
            if (i != currInd)
            {
                foreach (KeyValuePair<string, double[]> pair in (Dictionary<string, double[]> )predClassMap[i]) // Only on classification maps!
                {
                    if (pair.Key != "CTOTAL")
                    {
                        sum += euclDistance(pair.Value, currentfeatures);
                        counter++;
                    }
                }
                sum /= (double)counter;

                if (sum < min)
                    min = sum;

                sum = 0.0;
                counter = 0; 
            }
        }
        return min;
    }

    /// <summary>
    /// a is the mean distance from the point to the other points of its own cluster, or 0 when it
    /// has none.
    /// </summary>
    double CalculateA(string currKey, Dictionary<string, double[]> cmap)
    {
        double sum = 0.0;
        int counter = 0;
        foreach (KeyValuePair<string, double[]> pair in cmap)
        {
            if(currKey != pair.Key && pair.Key != "CTOTAL")
            {
                sum += euclDistance(pair.Value, cmap[currKey]);
                counter++;
            }
        }
        if (counter == 0)
            return 0.0;
        return sum / (double)counter;
    }

    double euclDistance(double[] v1, double[] v2)
    {
        double distance = Distances.EuclideanDistance(v1, v2);
        return distance;
    }
}
