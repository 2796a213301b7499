/*
 * Draws a dendrogram of the clusters in tree into a Helix 3D viewport, as black boxes and line
 * segments on the z = 0 plane. DrawTree turns the cluster hierarchy into a binary TreeNode tree.
 * It then sizes rows by leaf count and columns by depth, and calls the recursive DrawNode.
 * DrawNode stacks leaves top to bottom in the order it visits them and joins each pair of children
 * with an elbow connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;

public class TreeDiagramRenderer
{
    public ClusterSet tree;
    private TreeNode<string> root;
    /// <summary>
    /// Layout state that DrawTree sets before DrawNode reads it; currentY is where the next leaf
    /// goes.
    /// </summary>
    private int leafCount;
    private int depth;
    private int rowSpacing;
    private int columnWidth;
    private int currentY;
    private const int Margin = 10;
    public int branchCount;
    private int width = 1700;
    private int height = 1000;
    public List<Point3D> nodePoints = new List<Point3D>();

    public TreeDiagramRenderer()
    {
    }

    private TreeNode<string> CreateLeaf(string value)
    {
        return new TreeNode<string>(value);
    }

    private TreeNode<string> CreateBranch(TreeNode<string> left, TreeNode<string> right)
    {
        return new TreeNode<string>(left, right);
    }

    /// <summary>
    /// A node counts as either childless or binary, and only its first two children are followed; a
    /// branch over two leaves gives 2.
    /// </summary>
    private int CountLeaves(TreeNode<string> node)
    {
        List<TreeNode<string>> children = node.GetChildren();
        if (children.Count == 0)
        {
            return 1;
        }
        TreeNode<string> left = children.ElementAt(0);
        TreeNode<string> right = children.ElementAt(1);
        return CountLeaves(left) + CountLeaves(right);
    }

    /// <summary>
    /// Depth counts nodes, not edges: a lone leaf gives 1 and a branch over two leaves gives 2.
    /// </summary>
    private int GetDepth(TreeNode<string> node)
    {
        List<TreeNode<string>> children = node.GetChildren();
        if (children.Count == 0)
        {
            return 1;
        }
        TreeNode<string> left = children.ElementAt(0);
        TreeNode<string> right = children.ElementAt(1);
        return 1 + Math.Max(GetDepth(left), GetDepth(right));
    }

    /// <summary>
    /// Reads only the first two entries: a cluster with exactly two children becomes a branch, and
    /// any other becomes a leaf labelled with its Id.
    /// </summary>
    private TreeNode<string> BuildTree(Cluster[] clusters)
    {
        TreeNode<string> left;
        TreeNode<string> right;

        if (clusters.Count() == 2 && clusters.ElementAt(0).GetChildCount() == 0)
        {
            left = CreateClusterLeaf(clusters.ElementAt(0));
            right = BuildTree(new[] { clusters.ElementAt(1) });
            return CreateBranch(left, right);
        }

        if (clusters.Count() == 1 && clusters.ElementAt(0).GetChildCount() == 2)
        {
            return BuildTree(clusters.ElementAt(0).GetChildren());
        }

        // Inputs that are not a pair headed by a two-child cluster end here, keeping only the
        // first cluster as a leaf; an empty array makes ElementAt(0) throw.
        if (clusters.Count() != 2 || clusters.ElementAt(0).GetChildCount() != 2)
        {
            return CreateClusterLeaf(clusters.ElementAt(0));
        }

        left = BuildTree(clusters.ElementAt(0).GetChildren());
        if (clusters.ElementAt(1).GetChildCount() == 2)
        {
            right = BuildTree(clusters.ElementAt(1).GetChildren());
        }
        else
        {
            right = CreateClusterLeaf(clusters.ElementAt(1));
        }
        return CreateBranch(left, right);
    }

    private TreeNode<string> CreateClusterLeaf(Cluster cluster)
    {
        return CreateLeaf(StringTable.Get(20358) + cluster.Id.ToString());
    }

    public void DrawTree(HelixViewport3D viewport)
    {
        if (tree == null)
        {
            MessageBox.Show(StringTable.Get(20382));
            return;
        }

        // BuildTree always yields at least one leaf, so neither divisor below is zero. With 4
        // leaves and depth 3, rowSpacing is 980 / 4 = 245 and columnWidth is 1680 / 3 = 560.
        root = BuildTree(tree.ToArray());
        leafCount = CountLeaves(root);
        depth = GetDepth(root);
        rowSpacing = (height - Margin - Margin) / leafCount;
        columnWidth = (width - Margin - Margin) / depth;
        currentY = 0;

        DrawNode(viewport, root, 0);
    }

    public Point3D DrawNode(HelixViewport3D viewport, TreeNode<string> node, int y)
    {
        double thickness = 1.0;
        // rowSpacing / 2 uses integer division and is capped at 4, so rowSpacing 245 gives 4 and
        // rowSpacing 5 gives 2.
        double boxSize = Math.Min(rowSpacing / 2, 4);
        List<LinesVisual3D> lines = new List<LinesVisual3D>();
        List<TreeNode<string>> children = node.GetChildren();

        // Every leaf shares one column, leafX = 1700 - 560 - 20 = 1120 in the example, and
        // successive leaves take y 0, 245, 490 and so on.
        if (children.Count == 0)
        {
            int leafX = width - columnWidth - 2 * Margin;
            Point3D leafPoint = new Point3D(leafX, currentY, 0.0);
            nodePoints.Add(leafPoint);
            int leafY = currentY;
            currentY += rowSpacing;
            return new Point3D(leafX, leafY, 0.0);
        }

        // A node with a single child is not drawn and reports the origin to its parent.
        if (children.Count < 2)
        {
            return default(Point3D);
        }

        TreeNode<string> first = children.ElementAt(0);
        TreeNode<string> second = children.ElementAt(1);
        Point3D firstPoint = DrawNode(viewport, first, y);
        Point3D secondPoint = DrawNode(viewport, second, y + rowSpacing);

        BoxVisual3D firstBox = new BoxVisual3D();
        firstBox.Center = new Point3D(firstPoint.X - boxSize / 2.0, firstPoint.Y, 0.0);
        firstBox.Height = 1.0;
        firstBox.Width = boxSize;
        firstBox.Length = boxSize;
        firstBox.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));

        BoxVisual3D secondBox = new BoxVisual3D();
        secondBox.Center = new Point3D(secondPoint.X - boxSize / 2.0, secondPoint.Y, 0.0);
        secondBox.Height = 1.0;
        secondBox.Width = boxSize;
        secondBox.Length = boxSize;
        secondBox.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));

        viewport.Children.Add(firstBox);
        viewport.Children.Add(secondBox);

        // The branch sits one column left of the leftmost child: two leaves at 1120 give 560, and
        // the next level up gives 0.
        double branchX = Math.Min(firstPoint.X - columnWidth, secondPoint.X - columnWidth);

        LinesVisual3D firstLine = new LinesVisual3D();
        firstLine.Points.Add(new Point3D(branchX, firstPoint.Y, 0.0));
        firstLine.Points.Add(new Point3D(firstPoint.X, firstPoint.Y, 0.0));
        firstLine.Thickness = thickness;
        lines.Add(firstLine);

        LinesVisual3D secondLine = new LinesVisual3D();
        secondLine.Points.Add(new Point3D(branchX, secondPoint.Y, 0.0));
        secondLine.Points.Add(new Point3D(secondPoint.X, secondPoint.Y, 0.0));
        secondLine.Thickness = thickness;
        lines.Add(secondLine);

        LinesVisual3D joinLine = new LinesVisual3D();
        joinLine.Points.Add(new Point3D(branchX, firstPoint.Y, 0.0));
        joinLine.Points.Add(new Point3D(branchX, secondPoint.Y, 0.0));
        joinLine.Thickness = thickness;
        lines.Add(joinLine);

        // The parent attaches at the vertical midpoint of its children, so children at y 0 and 245
        // give 122.5.
        Point3D branchPoint = new Point3D(branchX, firstPoint.Y + (secondPoint.Y - firstPoint.Y) / 2.0, 0.0);

        for (int i = 0; i < lines.Count(); i++)
        {
            viewport.Children.Add(lines[i]);
        }

        // Counts drawn branches; the shown code never resets it, so it keeps growing across
        // DrawTree calls.
        branchCount++;
        return branchPoint;
    }
}
