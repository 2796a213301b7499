// Stand-in for Grasshopper's goo types (Grasshopper.Kernel.Types): the wrappers the host
// passes between parameters.
using System;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_GooProxy
    {
    }

    public interface IGH_Goo
    {
        bool IsValid { get; }
        string IsValidWhyNot { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        IGH_GooProxy EmitProxy();
        bool CastFrom(object source);
        bool CastTo<T>(out T target);
        object ScriptVariable();
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        IGH_GeometricGoo Transform(Transform xform);
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        public T m_value;

        protected GH_Goo()
        {
        }

        protected GH_Goo(T value)
        {
            m_value = value;
        }

        public virtual T Value { get { return m_value; } set { m_value = value; } }
        public virtual bool IsValid { get { return m_value != null; } }
        public virtual string IsValidWhyNot { get { return IsValid ? string.Empty : "No value"; } }
        public virtual string TypeName { get { return typeof(T).Name; } }
        public virtual string TypeDescription { get { return typeof(T).Name; } }
        public abstract IGH_Goo Duplicate();
        public virtual IGH_GooProxy EmitProxy() { return null; }

        public virtual bool CastFrom(object source)
        {
            if (source is GH_Goo<T> goo)
            {
                m_value = goo.Value;
                return true;
            }
            if (source is T value)
            {
                m_value = value;
                return true;
            }
            try
            {
                m_value = (T)Convert.ChangeType(source, typeof(T));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public virtual bool CastTo<Q>(out Q target)
        {
            object value = m_value;
            if (value is Q q)
            {
                target = q;
                return true;
            }
            if (this is Q self)
            {
                target = self;
                return true;
            }
            try
            {
                target = (Q)Convert.ChangeType(value, typeof(Q));
                return true;
            }
            catch (Exception)
            {
                target = default(Q);
                return false;
            }
        }

        public virtual object ScriptVariable() { return m_value; }
        public override string ToString() { return m_value == null ? "Null" : m_value.ToString(); }
    }

    public class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Number(m_value); }
    }

    public class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Integer(m_value); }
    }

    public class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Boolean(m_value); }
    }

    public class GH_String : GH_Goo<string>
    {
        public GH_String() { }
        public GH_String(string value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_String(m_value); }
    }

    public class GH_Colour : GH_Goo<System.Drawing.Color>
    {
        public GH_Colour() { }
        public GH_Colour(System.Drawing.Color value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Colour(m_value); }
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T value) : base(value) { }
        public abstract BoundingBox Boundingbox { get; }
        public abstract IGH_GeometricGoo Transform(Transform xform);
    }

    public class GH_Mesh : GH_GeometricGoo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Mesh(m_value == null ? null : m_value.Duplicate()); }
        public override BoundingBox Boundingbox { get { return m_value.GetBoundingBox(true); } }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            Mesh copy = m_value.Duplicate();
            copy.Transform(xform);
            return new GH_Mesh(copy);
        }
    }

    public class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Point(m_value); }
        public override BoundingBox Boundingbox { get { return new BoundingBox(m_value, m_value); } }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            return new GH_Point(xform.Apply(m_value));
        }
    }
}
