/*
 * Defines the containers behind the clustering. DataPoint holds one row of numeric values with an
 * index and an integer label, DataPointCollection lists those points, and ClusterPair names two
 * clusters. PairDistanceStore keeps the distance of each live cluster pair and compares its keys
 * through PairComparer, by cluster Id in stated order, so its lookups and removals try both
 * orders.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

//Bildet eine einzelne Instanz der DataOberfläche nach
public class DataPoint
{
    private int index;
    private int label;
    private List<double> data;

    public DataPoint()
    {
        data = new List<double>();
    }

    public int Index { get { return index; } set { index = value; } }
    public int Label { get { return label; } set { label = value; } }

    public void AddValue(double value)
    {
        data.Add(value);
    }

    public void RemoveValueAt(int index)
    {
        data.RemoveAt(index);
    }

    public double GetValue(int index)
    {
        return data[index];
    }

    public void AddValues(double[] value)
    {
        data.AddRange(value);
    }

    public double[] ToArray()
    {
        return data.ToArray();
    }

    public int ValueCount()
    {
        return data.Count;
    }
}

public class ClusterPair
{
    public ClusterPair()
    { }

    public ClusterPair(Cluster clusterA, Cluster clusterB)
    {
        if (clusterA == null)
        {
            throw new ArgumentNullException(nameof(clusterA));
        }

        if (clusterB == null)
        {
            throw new ArgumentNullException(nameof(clusterB));
        }

        this.First = clusterA;
        this.Second = clusterB;
    }

    private Cluster first;
    public Cluster First { get { return first; } set { first = value; } }
    private Cluster second;
    public Cluster Second { get { return second; } set { second = value; } }

    //IEqualityComparer für Clusterzuweisung
    public class PairComparer : IEqualityComparer<ClusterPair>
    {
        /// <summary>
        /// Pairs match only when both Ids match in the same order, so (2,5) differs from (5,2); Ids
        /// must be unique among live clusters for keys to stay distinct.
        /// </summary>
        public bool Equals(ClusterPair x, ClusterPair y)
        {
            return x.First.Id == y.First.Id && x.Second.Id == y.Second.Id;
        }

        public int GetHashCode(ClusterPair obj)
        {
            // XOR is symmetric, so both orders share a hash: Ids 2 and 5 give 7 either way.
            return obj.First.Id ^ obj.Second.Id;
        }
    }
}

// Als IEnumerator zur besseren Iteration
public class DataPointCollection : IEnumerable
{
    private List<DataPoint> dataCollection;
    public DataPointCollection()
    {
        dataCollection = new List<DataPoint>();

    }
    public void AddPoint(DataPoint value)
    {
        this.dataCollection.Add(value);
    }

    public DataPoint[] ToArray()
    {
        return dataCollection.ToArray();
    }

    public DataPoint GetPoint(int index)
    {
        return dataCollection.ElementAt(index);
    }

    public IEnumerator GetEnumerator()
    {
        return (IEnumerator)dataCollection.GetEnumerator();
    }

    public int Count()
    {
        return dataCollection.Count;
    }
}

/// <summary>
/// Keeps distances in a plain Dictionary with reference equality on pairs; Add throws on a repeated
/// key.
/// </summary>
public class DistanceTable
{
    private Dictionary<ClusterPair, double> clusterConnectionsDict;

    public DistanceTable()
    {
        this.clusterConnectionsDict = new Dictionary<ClusterPair, double>();
    }
    public void AddDistance(ClusterPair value, double distance)
    {
        this.clusterConnectionsDict.Add(value, distance);
    }
}

public class PairDistanceStore
{
    /// <summary>
    /// A concurrent dictionary, so the parallel seeding in the clusterer can add entries from
    /// several threads.
    /// </summary>
    private ConcurrentDictionary<ClusterPair, double> clusterConnections;

    public PairDistanceStore()
    {
        this.clusterConnections = new ConcurrentDictionary<ClusterPair, double>(new ClusterPair.PairComparer());
    }

    public void AddDistance(ClusterPair value, double distance)
    {
        // TryAdd keeps the existing value when an equal pair is already stored.
        this.clusterConnections.TryAdd(value, distance);
    }

    public void RemovePair(ClusterPair value)
    {
        double temp;
        // Removes the pair in whichever order it was stored; if neither order exists, nothing
        // happens.
        if (this.clusterConnections.ContainsKey(value))
        {
            this.clusterConnections.TryRemove(value, out temp);
        }
        else
        {
            this.clusterConnections.TryRemove(new ClusterPair(value.Second, value.First), out temp);
        }
    }

    public double MinimumDistance()
    {
        // Returns double.MaxValue when the store is empty.
        double min = double.MaxValue;
        foreach (KeyValuePair<ClusterPair, double> dict in clusterConnections)
        {
            if (dict.Value < min)
            {
                min = dict.Value;
            }
        }
        return min;
    }

    public double SortedMinimumDistance()
    {
        List<KeyValuePair<ClusterPair, double>> sortList = this.clusterConnections.ToList();
        sortList.Sort((x, y) => x.Value.CompareTo(y.Value));

        // Gives the same value as MinimumDistance, but an empty store throws here because index 0
        // does not exist.
        return sortList[0].Value;
    }

    public ClusterPair MinimumPair()
    {
        double min = double.MaxValue;
        // If the store is empty, the returned pair has null First and Second. On equal distances,
        // the pair enumerated first wins.
        ClusterPair obj = new ClusterPair();
        foreach (KeyValuePair<ClusterPair, double> dict in clusterConnections)
        {
            if (dict.Value < min)
            {
                min = dict.Value;
                obj = dict.Key;
            }
        }
        return obj;
    }

    public double GetDistance(ClusterPair value)
    {
        double result = double.MaxValue;
        if (this.clusterConnections.ContainsKey(value))
        {
            result = this.clusterConnections[value];
        }
        else
        {
            // Falls back to the reversed order; if that is absent too, the indexer throws
            // KeyNotFoundException.
            result = this.clusterConnections[new ClusterPair(value.Second, value.First)];
        }
        return result;
    }
}
