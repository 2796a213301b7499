// Stand-in for Grasshopper's goo types (Grasshopper.Kernel.Types): the wrappers the host
// passes between parameters, and GH_Convert that wraps plain values into them.
using System;
using System.Drawing;
using Grasshopper.Kernel.Types;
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
        IGH_GeometricGoo DuplicateGeometry();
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
        public GH_Number(GH_Number other) : base(other.m_value) { }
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
        public override string ToString() { return m_value.R + "," + m_value.G + "," + m_value.B; }
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T value) : base(value) { }
        public abstract BoundingBox Boundingbox { get; }
        public virtual IGH_GeometricGoo DuplicateGeometry() { return (IGH_GeometricGoo)Duplicate(); }
        // Transforms this goo in place and returns it.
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
            m_value.Transform(xform);
            return this;
        }

        public override string ToString() { return "Mesh (" + m_value.Vertices.Count + " vertices, " + m_value.Faces.Count + " faces)"; }
    }

    public class GH_Curve : GH_GeometricGoo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Curve(m_value == null ? null : m_value.DuplicateCurve()); }
        public override BoundingBox Boundingbox { get { return m_value.GetBoundingBox(true); } }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value.Transform(xform);
            return this;
        }

        public override string ToString() { return "Curve (length " + m_value.GetLength().ToString("0.###") + ")"; }
    }

    public class GH_Plane : GH_Goo<Plane>
    {
        public GH_Plane() { }
        public GH_Plane(Plane value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Plane(m_value); }
    }

    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_ObjectWrapper(m_value); }
    }

    public class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d value) : base(value) { }
        public override IGH_Goo Duplicate() { return new GH_Point(m_value); }
        public override BoundingBox Boundingbox { get { return new BoundingBox(m_value, m_value); } }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            m_value = xform.Apply(m_value);
            return this;
        }
    }
}

namespace Grasshopper.Kernel
{
    public static class GH_Convert
    {
        public static IGH_Goo ToGoo(object data)
        {
            if (data == null || data is IGH_Goo)
            {
                return (IGH_Goo)data;
            }
            if (data is double) return new GH_Number((double)data);
            if (data is int) return new GH_Integer((int)data);
            if (data is bool) return new GH_Boolean((bool)data);
            if (data is string) return new GH_String((string)data);
            if (data is Color) return new GH_Colour((Color)data);
            if (data is Point3d) return new GH_Point((Point3d)data);
            if (data is Plane) return new GH_Plane((Plane)data);
            if (data is Mesh) return new GH_Mesh((Mesh)data);
            if (data is Curve) return new GH_Curve((Curve)data);
            return new GH_ObjectWrapper(data);
        }

        // Casts a value or goo to T (a goo type or a plain type), as parameters and data access do.
        internal static bool TryCast<T>(object data, out T target)
        {
            IGH_Goo goo = ToGoo(data);
            if (goo is T)
            {
                target = (T)(object)goo;
                return true;
            }
            if (goo != null && goo.CastTo(out target))
            {
                return true;
            }
            if (goo != null && !typeof(T).IsAbstract && typeof(IGH_Goo).IsAssignableFrom(typeof(T)))
            {
                IGH_Goo made = (IGH_Goo)Activator.CreateInstance(typeof(T));
                if (made.CastFrom(goo.ScriptVariable()))
                {
                    target = (T)made;
                    return true;
                }
            }
            target = default(T);
            return false;
        }
    }
}
