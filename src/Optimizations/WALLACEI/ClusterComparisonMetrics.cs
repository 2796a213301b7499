/*
 * Scores a clustering by counting pairs of entries. predClassMap holds one dictionary per cluster;
 * each key is a one-character prefix plus a number, and element 2 of each value is compared
 * between entries. JaccardMetric and RandIndexMetric walk the pairs the same way and differ only
 * in which counts go into the ratio. Compute reads only predClassMap, so the one-argument
 * constructors give the same result.
 */
using System.Collections.Generic;
using System.Collections;


public class JaccardMetric
{
    /// <summary>
    /// Each element must be a Dictionary&lt;string, double[]&gt;, because Compute casts it and
    /// throws InvalidCastException otherwise. The "CTOTAL" key is skipped if present.
    /// </summary>
    ArrayList predClassMap;
    string[] originalClasses;
    int originalLength;

    public JaccardMetric(string[] oC, ArrayList pCM)
    {
        predClassMap = pCM;
        originalClasses = oC;
        originalLength = oC.GetLength(0);
    }
    /// <summary>
    /// Leaves originalClasses null and originalLength 0.
    /// </summary>
    public JaccardMetric(ArrayList pCM)
    {
        predClassMap = pCM;
    }

    // https://en.wikipedia.org/wiki/Jaccard_index
    public double Compute()
    {
        double a = 0.0, b = 0.0, c = 0.0;

        // Every ordered pair of dictionaries is visited, including each dictionary with itself (i
        // == j), which supplies the same-cluster counts.
        for (int i = 0; i < predClassMap.Count; i++)
        {
            for (int j = 0; j < predClassMap.Count; j++)
            {
                Dictionary<string, double[]> currSol = (Dictionary<string, double[]>)predClassMap[i];
                Dictionary<string, double[]> currSol2 = (Dictionary<string, double[]>)predClassMap[j];
                foreach (var pair in currSol)
                {
                    foreach (var pair2 in currSol2)
                    {
                        if (pair.Key != "CTOTAL" && pair2.Key != "CTOTAL")
                        {
                            int d1 = System.Convert.ToInt32(pair.Key.Substring(1));
                            int d2 = System.Convert.ToInt32(pair2.Key.Substring(1));
                            // Only the ordering with the smaller number first is kept, so each
                            // unordered pair of distinct entries is counted once, whether it lies
                            // within one dictionary or across two.
                            if (d1 < d2) // first one stays behind!
                            {
                                // Example: cluster 0 holds entries 1 and 3 and cluster 1 holds
                                // entry 2, all with equal Value[2]. Then a = 1 for (1,3), c = 2
                                // for (1,2) when i=0 and (2,3) when i=1, and b = 0, so the result
                                // is 1/3.
                                if (pair.Value[2] == pair2.Value[2] && i == j) // a 
                                    a++;
                                else if (pair.Value[2] != pair2.Value[2] && i == j) // b
                                    b++;
                                else if (pair.Value[2] == pair2.Value[2] && i != j) // c
                                    c++;
                            }
                        }
                    }
                }
            }

        }
        // With no countable pairs, denom is 0 and 0.0 / 0.0 returns NaN.
        double denom = a + b + c;
        return a / denom;
    }
}

public class RandIndexMetric
{
    ArrayList predClassMap;
    string[] originalClasses;
    int originalLength;

    public RandIndexMetric(string[] oC, ArrayList pCM)
    {
        predClassMap = pCM;
        originalClasses = oC;
        originalLength = oC.GetLength(0);
    }
    public RandIndexMetric(ArrayList pCM)
    {
        predClassMap = pCM;
    }

    // https://en.wikipedia.org/wiki/Rand_index
    public double Compute()
    {
        double a = 0.0, b = 0.0, c = 0.0, d = 0.0;

        for (int i = 0; i < predClassMap.Count; i++)
        {
            for (int j = 0; j < predClassMap.Count; j++)
            {
                Dictionary<string, double[]> currSol = (Dictionary<string, double[]>)predClassMap[i];
                Dictionary<string, double[]> currSol2 = (Dictionary<string, double[]>)predClassMap[j];
                foreach (var pair in currSol)
                {
                    foreach (var pair2 in currSol2)
                    {
                        if (pair.Key != "CTOTAL" && pair2.Key != "CTOTAL")
                        {
                            int d1 = System.Convert.ToInt32(pair.Key.Substring(1));
                            int d2 = System.Convert.ToInt32(pair2.Key.Substring(1));
                            if (d1 < d2) // first one stays behind!
                            {
                                if (pair.Value[2] == pair2.Value[2] && i == j) // a 
                                    a++;
                                else if (pair.Value[2] != pair2.Value[2] && i == j) // b
                                    b++;
                                else if (pair.Value[2] == pair2.Value[2] && i != j) // c
                                    c++;
                                else if (pair.Value[2] != pair2.Value[2] && i != j)
                                    d++;
                            }
                        }
                    }
                }
            }

        }
        // Adds d, the pairs split across clusters with different Value[2]. In the earlier example
        // d = 0, so the result is also 1/3.
        double denom = a + b + c + d;
        return (a + d) / denom;
    }
}
