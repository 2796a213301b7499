// Stand-in for RhinoCommon's geometry (Rhino.Geometry), the host CAD system's: plain values that
// compute what the plug-in reads (coordinates, bounding boxes, translations).
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point3d Origin { get { return new Point3d(0, 0, 0); } }

        public double DistanceTo(Point3d other)
        {
            return (this - other).Length;
        }

        public static Point3d operator +(Point3d p, Vector3d v) { return new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }
        public static Point3d operator -(Point3d p, Vector3d v) { return new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z); }
        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3d operator *(Point3d p, double t) { return new Point3d(p.X * t, p.Y * t, p.Z * t); }
        public static Point3d operator /(Point3d p, double t) { return new Point3d(p.X / t, p.Y / t, p.Z / t); }
        public static Point3d operator +(Point3d a, Point3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static implicit operator Point3d(Point3f p) { return new Point3d(p.X, p.Y, p.Z); }

        public override string ToString() { return X + "," + Y + "," + Z; }
    }

    public struct Point3f
    {
        public float X;
        public float Y;
        public float Z;

        public Point3f(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString() { return X + "," + Y + "," + Z; }
    }

    public struct Vector3d
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3d XAxis { get { return new Vector3d(1, 0, 0); } }
        public static Vector3d YAxis { get { return new Vector3d(0, 1, 0); } }
        public static Vector3d ZAxis { get { return new Vector3d(0, 0, 1); } }
        public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }

        public bool Unitize()
        {
            double length = Length;
            if (length == 0)
            {
                return false;
            }
            X /= length;
            Y /= length;
            Z /= length;
            return true;
        }

        public static Vector3d CrossProduct(Vector3d a, Vector3d b)
        {
            return new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static Vector3d operator *(Vector3d v, double t) { return new Vector3d(v.X * t, v.Y * t, v.Z * t); }
        public static Vector3d operator *(double t, Vector3d v) { return v * t; }
        public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3d operator -(Vector3d v) { return new Vector3d(-v.X, -v.Y, -v.Z); }

        public override string ToString() { return X + "," + Y + "," + Z; }
    }

    public struct BoundingBox
    {
        public Point3d Min;
        public Point3d Max;

        public BoundingBox(Point3d min, Point3d max)
        {
            Min = min;
            Max = max;
        }

        public BoundingBox(IEnumerable<Point3d> points)
        {
            Min = new Point3d(double.MaxValue, double.MaxValue, double.MaxValue);
            Max = new Point3d(double.MinValue, double.MinValue, double.MinValue);
            foreach (Point3d p in points)
            {
                Union(p);
            }
        }

        public Point3d Center { get { return (Min + Max) * 0.5; } }
        public Vector3d Diagonal { get { return Max - Min; } }
        public bool IsValid { get { return Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z; } }

        public void Union(Point3d p)
        {
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }

        public void Union(BoundingBox other)
        {
            Union(other.Min);
            Union(other.Max);
        }
    }

    public struct Transform
    {
        private Vector3d motion;

        public static Transform Translation(Vector3d motion)
        {
            Transform xform = new Transform();
            xform.motion = motion;
            return xform;
        }

        public static Transform Translation(double dx, double dy, double dz)
        {
            return Translation(new Vector3d(dx, dy, dz));
        }

        public Point3d Apply(Point3d p)
        {
            return p + motion;
        }
    }

    public class Mesh
    {
        public Mesh()
        {
            Vertices = new List<Point3f>();
        }

        public List<Point3f> Vertices { get; private set; }

        public Mesh Duplicate()
        {
            Mesh copy = new Mesh();
            copy.Vertices.AddRange(Vertices);
            return copy;
        }

        public bool Transform(Transform xform)
        {
            for (int i = 0; i < Vertices.Count; i++)
            {
                Point3d p = xform.Apply(Vertices[i]);
                Vertices[i] = new Point3f((float)p.X, (float)p.Y, (float)p.Z);
            }
            return true;
        }

        public BoundingBox GetBoundingBox(bool accurate)
        {
            List<Point3d> points = new List<Point3d>();
            foreach (Point3f v in Vertices)
            {
                points.Add(v);
            }
            return new BoundingBox(points);
        }
    }
}
