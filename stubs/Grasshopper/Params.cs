// Stand-in for Grasshopper's parameters (Grasshopper.Kernel, Grasshopper.Kernel.Parameters): a parameter
// collects the data of its sources (or, with none, its persistent data), converted to its own goo type.
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess
    {
        item,
        list,
        tree
    }

    public interface IGH_Param : IGH_DocumentObject
    {
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        IList<IGH_Param> Sources { get; }
        IGH_Structure VolatileData { get; }
        int VolatileDataCount { get; }
        void AddSource(IGH_Param source);
        bool AddVolatileDataList(GH_Path path, IEnumerable list);
        void CollectData();
        void ClearData();
    }

    public class GH_Param<T> : GH_DocumentObject, IGH_Param where T : class, IGH_Goo
    {
        private readonly List<IGH_Param> sources = new List<IGH_Param>();
        private readonly GH_Structure<T> volatileData = new GH_Structure<T>();
        private readonly GH_Structure<T> persistentData = new GH_Structure<T>();

        public GH_Param() : base(typeof(T).Name, typeof(T).Name, string.Empty, "Params", "Primitive")
        {
        }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public IList<IGH_Param> Sources { get { return sources; } }
        public IGH_Structure VolatileData { get { return volatileData; } }
        public int VolatileDataCount { get { return volatileData.DataCount; } }
        public GH_Structure<T> PersistentData { get { return persistentData; } }

        public void AddSource(IGH_Param source)
        {
            if (!sources.Contains(source))
            {
                sources.Add(source);
            }
        }

        public bool AddVolatileDataList(GH_Path path, IEnumerable list)
        {
            List<T> branch = volatileData.EnsurePath(path);
            foreach (object item in list)
            {
                T goo;
                GH_Convert.TryCast(item, out goo);
                branch.Add(goo);
            }
            return true;
        }

        public void CollectData()
        {
            ClearData();
            List<IGH_Structure> trees = new List<IGH_Structure>();
            foreach (IGH_Param source in sources)
            {
                trees.Add(source.VolatileData);
            }
            if (sources.Count == 0)
            {
                trees.Add(persistentData);
            }
            foreach (IGH_Structure tree in trees)
            {
                foreach (GH_Path path in tree.Paths)
                {
                    AddVolatileDataList(path, tree.get_Branch(path));
                }
            }
        }

        public void ClearData()
        {
            volatileData.Clear();
        }

        internal override List<IGH_Param> InputParams()
        {
            return new List<IGH_Param> { this };
        }

        internal override void ComputeData()
        {
            CollectData();
        }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Number : GH_Param<GH_Number> { }
    public class Param_Integer : GH_Param<GH_Integer> { }
    public class Param_Boolean : GH_Param<GH_Boolean> { }
    public class Param_Colour : GH_Param<GH_Colour> { }
    public class Param_Plane : GH_Param<GH_Plane> { }
    public class Param_Mesh : GH_Param<GH_Mesh> { }
    public class Param_Geometry : GH_Param<IGH_GeometricGoo> { }
    public class Param_GenericObject : GH_Param<IGH_Goo> { }
    public class Param_ScriptVariable : GH_Param<IGH_Goo> { }
}

namespace Grasshopper.Kernel.Parameters.Hints
{
    // Named by a using of the plug-in; no hint is called.
    public interface IGH_TypeHint
    {
    }
}
