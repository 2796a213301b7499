/*
 * Holds the current top-level clusters as an ordered list. LoadPoints seeds one leaf cluster per
 * data point, and each merge calls RemovePair and Add, so the list shrinks by one per merge;
 * survivors keep their order and merged clusters are appended.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ClusterSet : IEnumerable 
{
    private List<Cluster> clusterList;
    private int count;

    public ClusterSet()
    {
        clusterList = new List<Cluster>();
    }

    public int Count { get { return clusterList.Count; } private set { count = value; } }

    /// <summary>
    /// Hinzufügen von Clustern
    /// </summary>
    public void Add(Cluster cluster)
    {
        this.clusterList.Add(cluster);
    }

    public void Remove(Cluster cluster)
    {
        // List.Remove drops the first occurrence by reference, since Cluster does not override
        // Equals, and it ignores an absent cluster.
        this.clusterList.Remove(cluster);
    }

    public Cluster GetCluster(int index)
    {
        return clusterList.ElementAt(index);
    }

    public Cluster[] ToArray()
    {
        return clusterList.ToArray();
    }

    public int ClusterCount()
    {
        return clusterList.Count;
    }

    public void LoadPoints(DataPointCollection points)
    {
        int id = 0;
        Cluster cluster;
        foreach (DataPoint point in points)
        {
            cluster = new Cluster();
            // Ids follow enumeration order from 0, which lets the clusterer number merged clusters
            // from the point count upward.
            cluster.Id = id;
            cluster.AddPoint(point);
            cluster.LeafCount = 1;
            clusterList.Add(cluster);
            cluster.Height = 1;
            id++;
        }
    }

    public void RemovePair(ClusterPair pair)
    {
        Remove(pair.First);
        Remove(pair.Second);
    }

    //IEnumerator methods
    public IEnumerator GetEnumerator()
    {
        return (IEnumerator)clusterList.GetEnumerator();
    }
}
