// Stand-in for Grasshopper's components (Grasshopper.Kernel): registration of input and output
// parameters, runtime messages, and the solving of a component through IGH_DataAccess. Inputs with item
// access are matched longest-list: one iteration per item of the longest of them. The component's
// context menu holds the items the component adds to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_RuntimeMessageLevel
    {
        Warning,
        Error
    }

    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
    }

    public interface IGH_DataAccess
    {
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int index, object data);
        bool SetDataList(int index, IEnumerable data);
        bool SetDataTree(int index, IGH_Structure tree);
        bool SetDataTree(int index, IGH_DataTree tree);
    }

    public class GH_ComponentParamServer
    {
        private readonly GH_Component owner;

        internal GH_ComponentParamServer(GH_Component owner)
        {
            this.owner = owner;
            Input = new List<IGH_Param>();
            Output = new List<IGH_Param>();
        }

        public List<IGH_Param> Input { get; private set; }
        public List<IGH_Param> Output { get; private set; }

        public bool RegisterInputParam(IGH_Param param)
        {
            ((GH_DocumentObject)param).TopLevel = owner;
            Input.Add(param);
            return true;
        }

        public bool RegisterOutputParam(IGH_Param param)
        {
            ((GH_DocumentObject)param).TopLevel = owner;
            Output.Add(param);
            return true;
        }

        // Removes the output and, as Grasshopper does, the wires from it to its recipients.
        public bool UnregisterOutputParameter(IGH_Param param)
        {
            if (owner.Document != null)
            {
                foreach (IGH_DocumentObject obj in owner.Document.Objects)
                {
                    foreach (IGH_Param input in ((GH_DocumentObject)obj).InputParams())
                    {
                        input.Sources.Remove(param);
                    }
                }
            }
            return Output.Remove(param);
        }
    }

    public abstract class GH_Component : GH_DocumentObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; private set; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
        }

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
        {
            return messages.Where(m => m.Key == level).Select(m => m.Value).ToList();
        }

        // Fills the component's context menu (the canvas shows it on a right click).
        public bool AppendMenuItems(ToolStripDropDown menu)
        {
            AppendAdditionalComponentMenuItems(menu);
            return true;
        }

        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
        }

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, click);
            menu.Items.Add(item);
            return item;
        }

        // The stand-in keeps no icon cache.
        public void DestroyIconCache()
        {
        }

        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetString("NickName", NickName);
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            if (reader.ItemExists("NickName"))
            {
                NickName = reader.GetString("NickName");
            }
            return true;
        }

        public virtual void DrawViewportWires(IGH_PreviewArgs args)
        {
        }

        public virtual void DrawViewportMeshes(IGH_PreviewArgs args)
        {
        }

        public virtual void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
        {
        }

        internal override List<IGH_Param> InputParams()
        {
            return Params.Input;
        }

        // Collects the inputs, clears the outputs, and solves unless a required input has no data.
        internal override void ComputeData()
        {
            messages.Clear();
            bool missing = false;
            int iterations = 1;
            foreach (IGH_Param input in Params.Input)
            {
                input.CollectData();
                if (input.VolatileDataCount == 0 && !input.Optional)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter " + input.NickName + " failed to collect data");
                    missing = true;
                }
                if (input.Access == GH_ParamAccess.item)
                {
                    iterations = Math.Max(iterations, input.VolatileDataCount);
                }
            }
            foreach (IGH_Param output in Params.Output)
            {
                output.ClearData();
            }
            for (int i = 0; i < iterations && !missing; i++)
            {
                SolveInstance(new GH_DataAccess(this, i));
            }
        }

        public class GH_InputParamManager
        {
            private readonly GH_Component owner;

            internal GH_InputParamManager(GH_Component owner)
            {
                this.owner = owner;
            }

            public IGH_Param this[int index] { get { return owner.Params.Input[index]; } }

            public void AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_Number(), name, nickname, description, access, null); }
            public void AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) { Add(new Param_Number(), name, nickname, description, access, @default); }
            public void AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) { Add(new Param_Integer(), name, nickname, description, access, @default); }
            public void AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_Boolean(), name, nickname, description, access, null); }
            public void AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_GenericObject(), name, nickname, description, access, null); }
            public void AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_Colour(), name, nickname, description, access, null); }
            public void AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) { Add(new Param_Plane(), name, nickname, description, access, @default); }

            public void HideParameter(int index)
            {
                ((GH_DocumentObject)owner.Params.Input[index]).Hidden = true;
            }

            private void Add<T>(GH_Param<T> param, string name, string nickname, string description, GH_ParamAccess access, object @default) where T : class, IGH_Goo
            {
                Setup(param, name, nickname, description, access);
                if (@default != null)
                {
                    T goo;
                    GH_Convert.TryCast(@default, out goo);
                    param.PersistentData.Append(goo);
                }
                owner.Params.RegisterInputParam(param);
            }
        }

        public class GH_OutputParamManager
        {
            private readonly GH_Component owner;

            internal GH_OutputParamManager(GH_Component owner)
            {
                this.owner = owner;
            }

            public void AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_Number(), name, nickname, description, access); }
            public void AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_GenericObject(), name, nickname, description, access); }
            public void AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_Colour(), name, nickname, description, access); }
            public void AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_Mesh(), name, nickname, description, access); }
            public void AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) { Add(new Param_Geometry(), name, nickname, description, access); }

            private void Add(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                Setup(param, name, nickname, description, access);
                owner.Params.RegisterOutputParam(param);
            }
        }

        private static void Setup(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
        {
            param.Name = name;
            param.NickName = nickname;
            param.Description = description;
            param.Access = access;
        }

        // Item inputs give their item of the iteration (their last one past their end); trees and lists
        // are read whole. SetData adds to branch {0}, SetDataList to the iteration's branch.
        private class GH_DataAccess : IGH_DataAccess
        {
            private readonly GH_Component component;

            public GH_DataAccess(GH_Component component, int iteration)
            {
                this.component = component;
                Iteration = iteration;
            }

            public int Iteration { get; private set; }

            public bool GetData<T>(int index, ref T destination)
            {
                List<IGH_Goo> items = component.Params.Input[index].VolatileData.AllData(false).ToList();
                T value;
                if (items.Count == 0 || !GH_Convert.TryCast(items[Math.Min(Iteration, items.Count - 1)], out value))
                {
                    return false;
                }
                destination = value;
                return true;
            }

            public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
            {
                tree = new GH_Structure<T>();
                IGH_Structure data = component.Params.Input[index].VolatileData;
                foreach (GH_Path path in data.Paths)
                {
                    List<T> branch = tree.EnsurePath(path);
                    foreach (object item in data.get_Branch(path))
                    {
                        T goo;
                        GH_Convert.TryCast(item, out goo);
                        branch.Add(goo);
                    }
                }
                return true;
            }

            public bool SetData(int index, object data)
            {
                return component.Params.Output[index].AddVolatileDataList(new GH_Path(0), new object[] { data });
            }

            public bool SetDataList(int index, IEnumerable data)
            {
                return component.Params.Output[index].AddVolatileDataList(new GH_Path(Iteration), data);
            }

            public bool SetDataTree(int index, IGH_Structure tree)
            {
                foreach (GH_Path path in tree.Paths)
                {
                    component.Params.Output[index].AddVolatileDataList(path, tree.get_Branch(path));
                }
                return true;
            }

            public bool SetDataTree(int index, IGH_DataTree tree)
            {
                foreach (GH_Path path in tree.Paths)
                {
                    component.Params.Output[index].AddVolatileDataList(path, tree.Branch(path));
                }
                return true;
            }
        }
    }
}
