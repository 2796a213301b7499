/*
 * Minimal generic tree node: leaves hold a value and an empty child list, while branches hold the
 * default value and exactly two children.
 */
using System.Collections.Generic;

public class TreeNode<T>
{
    private T value;
    private List<TreeNode<T>> children;

    public TreeNode(T value)
    {
        this.value = value;
        children = new List<TreeNode<T>>();
    }

    public TreeNode(TreeNode<T> left, TreeNode<T> right)
    {
        value = default(T);
        List<TreeNode<T>> nodes = new List<TreeNode<T>>();
        nodes.Add(left);
        nodes.Add(right);
        children = nodes;
    }

    public T GetValue()
    {
        return value;
    }

    public List<TreeNode<T>> GetChildren()
    {
        return children;
    }
}
