// Stand-in for Grasshopper's data trees (Grasshopper.Kernel.Data, Grasshopper.DataTree): paths,
// structures of goo and the plain data tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public class GH_Path : IComparable<GH_Path>
    {
        private readonly int[] indices;

        public GH_Path(params int[] args)
        {
            indices = args == null || args.Length == 0 ? new int[] { 0 } : (int[])args.Clone();
        }

        public GH_Path(GH_Path other)
        {
            indices = (int[])other.indices.Clone();
        }

        public int Length { get { return indices.Length; } }
        public int[] Indices { get { return (int[])indices.Clone(); } }
        public int this[int index] { get { return indices[index]; } }
        public int get_Dimension(int index) { return indices[index]; }

        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(indices.Length, other.indices.Length); i++)
            {
                if (indices[i] != other.indices[i])
                {
                    return indices[i].CompareTo(other.indices[i]);
                }
            }
            return indices.Length.CompareTo(other.indices.Length);
        }

        public override bool Equals(object obj)
        {
            return obj is GH_Path other && indices.SequenceEqual(other.indices);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (int i in indices)
            {
                hash = hash * 31 + i;
            }
            return hash;
        }

        public override string ToString()
        {
            return "{" + string.Join(";", indices) + "}";
        }
    }

    public interface IGH_Structure
    {
        int PathCount { get; }
        int DataCount { get; }
        IList<GH_Path> Paths { get; }
        IList get_Branch(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
        void Clear();
    }

    public interface IGH_DataTree
    {
        IList<GH_Path> Paths { get; }
        IList Branch(GH_Path path);
    }

    public enum GH_SimplificationMode
    {
        CollapseAllOverlaps
    }

    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        private readonly SortedList<GH_Path, List<T>> branches = new SortedList<GH_Path, List<T>>();

        public GH_Structure()
        {
        }

        public GH_Structure(GH_Structure<T> other, bool shallowCopy)
        {
            for (int i = 0; i < other.PathCount; i++)
            {
                AppendRange(other.branches.Values[i], other.branches.Keys[i]);
            }
        }

        public int PathCount { get { return branches.Count; } }
        public int DataCount { get { return branches.Values.Sum(b => b.Count); } }
        public IList<GH_Path> Paths { get { return branches.Keys.ToList(); } }
        public IList<List<T>> Branches { get { return branches.Values.ToList(); } }

        public IEnumerable<T> AllData(bool skipNulls)
        {
            return branches.Values.SelectMany(b => b).Where(item => !skipNulls || item != null);
        }

        IEnumerable<IGH_Goo> IGH_Structure.AllData(bool skipNulls) { return AllData(skipNulls).Cast<IGH_Goo>(); }
        public IEnumerator<T> GetEnumerator() { return AllData(false).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public T get_FirstItem(bool skipNulls) { return AllData(skipNulls).FirstOrDefault(); }

        public void Flatten(GH_Path path)
        {
            List<T> all = AllData(false).ToList();
            branches.Clear();
            AppendRange(all, path ?? new GH_Path(0));
        }

        // Strips the leading and trailing path indices that all paths share (each path keeps one index at least).
        public void Simplify(GH_SimplificationMode mode)
        {
            IList<GH_Path> paths = Paths;
            if (paths.Count == 0)
            {
                return;
            }
            int shortest = paths.Min(p => p.Length);
            int lead = 0;
            while (lead < shortest - 1 && paths.All(p => p[lead] == paths[0][lead]))
            {
                lead++;
            }
            int trail = 0;
            while (lead + trail < shortest - 1 && paths.All(p => p[p.Length - 1 - trail] == paths[0][paths[0].Length - 1 - trail]))
            {
                trail++;
            }
            IList<List<T>> old = Branches;
            branches.Clear();
            for (int i = 0; i < paths.Count; i++)
            {
                AppendRange(old[i], new GH_Path(paths[i].Indices.Skip(lead).Take(paths[i].Length - lead - trail).ToArray()));
            }
        }

        public List<T> EnsurePath(GH_Path path)
        {
            List<T> branch;
            if (!branches.TryGetValue(path, out branch))
            {
                branch = new List<T>();
                branches.Add(new GH_Path(path), branch);
            }
            return branch;
        }

        public List<T> EnsurePath(params int[] path)
        {
            return EnsurePath(new GH_Path(path));
        }

        public void Append(T data)
        {
            Append(data, new GH_Path(0));
        }

        public void Append(T data, GH_Path path)
        {
            EnsurePath(path).Add(data);
        }

        public void AppendRange(IEnumerable<T> data, GH_Path path)
        {
            EnsurePath(path).AddRange(data);
        }

        public List<T> get_Branch(int index) { return branches.Values[index]; }

        public List<T> get_Branch(GH_Path path)
        {
            List<T> branch;
            return branches.TryGetValue(path, out branch) ? branch : null;
        }

        IList IGH_Structure.get_Branch(GH_Path path) { return get_Branch(path); }

        public GH_Path get_Path(int index) { return branches.Keys[index]; }

        public T get_DataItem(GH_Path path, int index) { return branches[path][index]; }

        public void Clear() { branches.Clear(); }

        public override string ToString()
        {
            return PathCount + " branches, " + DataCount + " items";
        }
    }
}

namespace Grasshopper
{
    public class DataTree<T> : IGH_DataTree
    {
        private readonly SortedList<GH_Path, List<T>> branches = new SortedList<GH_Path, List<T>>();

        public IList<GH_Path> Paths { get { return branches.Keys.ToList(); } }

        public void Add(T data, GH_Path path)
        {
            AddRange(new T[] { data }, path);
        }

        public void AddRange(IEnumerable<T> data, GH_Path path)
        {
            List<T> branch;
            if (!branches.TryGetValue(path, out branch))
            {
                branch = new List<T>();
                branches.Add(new GH_Path(path), branch);
            }
            branch.AddRange(data);
        }

        public List<T> Branch(GH_Path path)
        {
            List<T> branch;
            return branches.TryGetValue(path, out branch) ? branch : null;
        }

        IList IGH_DataTree.Branch(GH_Path path) { return Branch(path); }

        public bool RemovePath(GH_Path path)
        {
            return branches.Remove(path);
        }

        // Renumbers the paths, in their order, as {0}, {1}, {2}...
        public void RenumberPaths()
        {
            IList<List<T>> all = branches.Values.ToList();
            branches.Clear();
            for (int i = 0; i < all.Count; i++)
            {
                branches.Add(new GH_Path(i), all[i]);
            }
        }
    }
}
