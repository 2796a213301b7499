/*
 * Represents one node of the clustering tree. A leaf holds data points, while a merged cluster
 * holds child clusters and no points; a merged cluster's leaf count and leaf points are gathered
 * recursively from its children.
 */
using System.Collections.Generic;
using System.Linq;

public class Cluster
{
    private int id;
    private List<DataPoint> points;
    private List<Cluster> children;
    private List<DataPoint> leafPoints;
    private int leafCount;
    private DataPoint centre;
    /// <summary>
    /// Depth in the tree: leaves are set to 1, and each merge sits one above its taller child.
    /// </summary>
    public int Height;

    public int Id { get { return id; } set { id = value; } }

    public int LeafCount
    {
        get { return leafCount; }
        set { leafCount = value; }
    }

    public DataPoint Centre
    {
        get { return centre; }
        set { centre = value; }
    }

    public Cluster()
    {
        points = new List<DataPoint>();
        children = new List<Cluster>();
    }

    public void AddPoint(DataPoint point)
    {
        points.Add(point);
    }

    public int GetPointCount()
    {
        return points.Count;
    }

    public DataPoint[] GetPoints()
    {
        return points.ToArray();
    }

    public DataPoint GetPoint(int index)
    {
        return points.ElementAt(index);
    }

    public void AddChild(Cluster child)
    {
        children.Add(child);
    }

    public Cluster[] GetChildren()
    {
        return children.ToArray();
    }

    public int GetChildCount()
    {
        return children.Count;
    }

    public Cluster GetChild(int index)
    {
        return children.ElementAt(index);
    }

    public int ComputeLeafCount()
    {
        // A leaf returns its stored value, which is 1 from LoadPoints or 0 on a new cluster. A
        // merged cluster sums its children (children with 3 and 2 give 5) and caches the sum.
        if (GetChildren().Count() > 0)
        {
            leafCount = 0;
            foreach (Cluster child in GetChildren())
            {
                leafCount += child.ComputeLeafCount();
            }
        }
        return leafCount;
    }

    public void ClearPoints()
    {
        points.Clear();
    }

    public List<DataPoint> CollectLeafPoints()
    {
        // The field is reset on each call, and AddLeafPoints appends into this instance's list, so
        // the result holds leaves depth-first, left child first.
        leafPoints = new List<DataPoint>();
        // A cluster with children ignores its own points.
        if (GetChildCount() != 0)
        {
            foreach (Cluster child in GetChildren())
            {
                AddLeafPoints(child);
            }
        }
        else
        {
            foreach (DataPoint point in GetPoints())
            {
                leafPoints.Add(point);
            }
        }
        return leafPoints;
    }

    private void AddLeafPoints(Cluster cluster)
    {
        if (cluster.GetChildCount() != 0)
        {
            foreach (Cluster child in cluster.GetChildren())
            {
                AddLeafPoints(child);
            }
        }
        else
        {
            foreach (DataPoint point in cluster.GetPoints())
            {
                leafPoints.Add(point);
            }
        }
    }
}
