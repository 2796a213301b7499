// Stand-in for Grasshopper's document and canvas (Grasshopper.Instances, Grasshopper.GUI.Canvas,
// Grasshopper.Kernel): a document holds objects and solves them; each solution computes every object
// in the order of the object list, computing first whatever feeds its inputs.
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper
{
    public static class Instances
    {
        private static readonly GH_Canvas canvas = new GH_Canvas();

        public static GH_Canvas ActiveCanvas { get { return canvas; } }
    }
}

namespace Grasshopper.GUI.Canvas
{
    public class GH_Canvas
    {
        public GH_Canvas()
        {
            Document = new GH_Document();
        }

        public GH_Document Document { get; set; }
    }
}

namespace Grasshopper.Kernel
{
    public interface IGH_DocumentObject
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        GH_Attributes Attributes { get; set; }
        void CreateAttributes();
        void ExpireSolution(bool recompute);
    }

    public class GH_Attributes
    {
        public PointF Pivot { get; set; }
    }

    public abstract class GH_DocumentObject : IGH_DocumentObject
    {
        internal GH_Document Document;
        internal GH_DocumentObject TopLevel;

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            TopLevel = this;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public bool Hidden { get; set; }
        public GH_Attributes Attributes { get; set; }
        public virtual Guid ComponentGuid { get { return Guid.Empty; } }
        protected virtual Bitmap Icon { get { return null; } }

        public void CreateAttributes()
        {
            Attributes = new GH_Attributes();
        }

        // The document this object belongs to.
        public GH_Document OnPingDocument()
        {
            return Document;
        }

        public void ExpireSolution(bool recompute)
        {
            if (recompute && Document != null)
            {
                Document.NewSolution(false);
            }
        }

        // The parameters whose sources must be computed before this object.
        internal abstract List<IGH_Param> InputParams();

        internal abstract void ComputeData();
    }

    public enum GH_AutoSaveTrigger
    {
        solution_expired
    }

    public class GH_Document
    {
        public delegate void GH_ScheduleDelegate(GH_Document doc);

        private readonly List<IGH_DocumentObject> objects = new List<IGH_DocumentObject>();
        private readonly List<GH_ScheduleDelegate> schedules = new List<GH_ScheduleDelegate>();
        private bool solving;

        public IList<IGH_DocumentObject> Objects { get { return objects.AsReadOnly(); } }

        // A negative or too large index appends the object.
        public bool AddObject(IGH_DocumentObject obj, bool update, int index = -1)
        {
            if (obj.Attributes == null)
            {
                obj.CreateAttributes();
            }
            ((GH_DocumentObject)obj).Document = this;
            objects.Insert(index < 0 || index > objects.Count ? objects.Count : index, obj);
            return true;
        }

        public void NewSolution(bool expireAllObjects)
        {
            bool outermost = !solving;
            solving = true;
            HashSet<GH_DocumentObject> solved = new HashSet<GH_DocumentObject>();
            foreach (IGH_DocumentObject obj in new List<IGH_DocumentObject>(objects))
            {
                Solve((GH_DocumentObject)obj, solved);
            }
            if (outermost)
            {
                solving = false;
                if (schedules.Count > 0)
                {
                    RunSchedules();
                }
            }
        }

        // The stand-in document has no file to save to.
        public void AutoSave(GH_AutoSaveTrigger trigger)
        {
        }

        // Runs the callback and a new solution once the current solution is over (at once when none runs).
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            schedules.Add(callback);
            if (!solving)
            {
                RunSchedules();
            }
        }

        private void RunSchedules()
        {
            List<GH_ScheduleDelegate> due = new List<GH_ScheduleDelegate>(schedules);
            schedules.Clear();
            foreach (GH_ScheduleDelegate callback in due)
            {
                callback(this);
            }
            NewSolution(false);
        }

        private void Solve(GH_DocumentObject obj, HashSet<GH_DocumentObject> solved)
        {
            if (!solved.Add(obj))
            {
                return;
            }
            foreach (IGH_Param input in obj.InputParams())
            {
                foreach (IGH_Param source in input.Sources)
                {
                    Solve(((GH_DocumentObject)source).TopLevel, solved);
                }
            }
            obj.ComputeData();
        }
    }
}
