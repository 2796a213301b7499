// Stand-in for RhinoCommon's geometry (Rhino.Geometry), the host CAD system's: plain values that
// compute what the plug-in reads (coordinates, bounding boxes, translations, planes, coloured meshes
// with face centres and normals, polylines and curves as polylines with filleted corners).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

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

        public Point3d(Point3d other) : this(other.X, other.Y, other.Z)
        {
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

        public double DistanceTo(Point3f other)
        {
            return ((Point3d)this).DistanceTo(other);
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
        public static double operator *(Vector3d a, Vector3d b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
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

        public void Union(Point3d p)
        {
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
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

        public Point3d Apply(Point3d p)
        {
            return p + motion;
        }
    }

    public struct Plane
    {
        public Point3d Origin;
        public Vector3d XAxis;
        public Vector3d YAxis;
        public Vector3d ZAxis;

        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            Origin = origin;
            XAxis = xDirection;
            YAxis = yDirection;
            XAxis.Unitize();
            YAxis.Unitize();
            ZAxis = Vector3d.CrossProduct(XAxis, YAxis);
        }

        public Plane(Point3d origin, Vector3d normal) : this(origin, PerpendicularTo(normal), Vector3d.CrossProduct(normal, PerpendicularTo(normal)))
        {
        }

        private static Vector3d PerpendicularTo(Vector3d normal)
        {
            return normal.X == 0 && normal.Y == 0 ? Vector3d.XAxis : Vector3d.CrossProduct(Vector3d.ZAxis, normal);
        }

        public static Plane WorldXY { get { return new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis); } }
        public double OriginX { get { return Origin.X; } }
        public double OriginY { get { return Origin.Y; } }
    }

    public struct MeshFace
    {
        public int A;
        public int B;
        public int C;
        public int D;

        public MeshFace(int a, int b, int c, int d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }
    }

    public class MeshVertexList : List<Point3f>
    {
        public int Add(double x, double y, double z)
        {
            Add(new Point3f((float)x, (float)y, (float)z));
            return Count - 1;
        }
    }

    public class MeshFaceList : List<MeshFace>
    {
        private readonly Mesh mesh;

        internal MeshFaceList(Mesh mesh)
        {
            this.mesh = mesh;
        }

        public int AddFace(MeshFace face)
        {
            Add(face);
            return Count - 1;
        }

        public Point3d GetFaceCenter(int index)
        {
            MeshFace f = this[index];
            List<int> corners = f.C == f.D ? new List<int> { f.A, f.B, f.C } : new List<int> { f.A, f.B, f.C, f.D };
            Point3d sum = Point3d.Origin;
            foreach (int v in corners)
            {
                sum = sum + (Point3d)mesh.Vertices[v];
            }
            return sum / corners.Count;
        }
    }

    // Vertex normals: the mean of the normals of the faces around each vertex.
    public class MeshVertexNormalList : List<Vector3d>
    {
        private readonly Mesh mesh;

        internal MeshVertexNormalList(Mesh mesh)
        {
            this.mesh = mesh;
        }

        public bool ComputeNormals()
        {
            Clear();
            AddRange(new Vector3d[mesh.Vertices.Count]);
            foreach (MeshFace f in mesh.Faces)
            {
                Vector3d normal = Vector3d.CrossProduct((Point3d)mesh.Vertices[f.C] - mesh.Vertices[f.A], (Point3d)mesh.Vertices[f.D] - mesh.Vertices[f.B]);
                normal.Unitize();
                foreach (int v in new int[] { f.A, f.B, f.C, f.D }.Distinct())
                {
                    this[v] = this[v] + normal;
                }
            }
            for (int i = 0; i < Count; i++)
            {
                Vector3d n = this[i];
                n.Unitize();
                this[i] = n;
            }
            return true;
        }
    }

    public class Mesh
    {
        public Mesh()
        {
            Vertices = new MeshVertexList();
            VertexColors = new List<Color>();
            Faces = new MeshFaceList(this);
            Normals = new MeshVertexNormalList(this);
        }

        public MeshVertexList Vertices { get; private set; }
        public List<Color> VertexColors { get; private set; }
        public MeshFaceList Faces { get; private set; }
        public MeshVertexNormalList Normals { get; private set; }

        public Mesh Duplicate()
        {
            Mesh copy = new Mesh();
            copy.Vertices.AddRange(Vertices);
            copy.VertexColors.AddRange(VertexColors);
            copy.Faces.AddRange(Faces);
            copy.Normals.AddRange(Normals);
            return copy;
        }

        // Removes the vertices (and their colours) that no face uses, renumbering the faces.
        public bool Compact()
        {
            int[] map = new int[Vertices.Count];
            foreach (MeshFace f in Faces)
            {
                map[f.A] = map[f.B] = map[f.C] = map[f.D] = 1;
            }
            MeshVertexList vertices = new MeshVertexList();
            List<Color> colours = new List<Color>();
            for (int i = 0; i < map.Length; i++)
            {
                if (map[i] == 1)
                {
                    map[i] = vertices.Count;
                    vertices.Add(Vertices[i]);
                    if (i < VertexColors.Count)
                    {
                        colours.Add(VertexColors[i]);
                    }
                }
            }
            for (int i = 0; i < Faces.Count; i++)
            {
                MeshFace f = Faces[i];
                Faces[i] = new MeshFace(map[f.A], map[f.B], map[f.C], map[f.D]);
            }
            Vertices = vertices;
            VertexColors = colours;
            if (Normals.Count > 0)
            {
                Normals.ComputeNormals();
            }
            return true;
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

    public class Polyline : List<Point3d>
    {
        public Polyline(IEnumerable<Point3d> points) : base(points)
        {
        }

        public Curve ToNurbsCurve()
        {
            return new Curve(this);
        }
    }

    // A curve here is the polyline through its points.
    public class Curve
    {
        internal readonly List<Point3d> Points;

        internal Curve(IEnumerable<Point3d> points)
        {
            Points = new List<Point3d>(points);
        }

        public Point3d PointAtStart { get { return Points[0]; } }
        public Point3d PointAtEnd { get { return Points[Points.Count - 1]; } }

        public double GetLength()
        {
            double length = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                length += Points[i].DistanceTo(Points[i - 1]);
            }
            return length;
        }

        public BoundingBox GetBoundingBox(bool accurate) { return new BoundingBox(Points); }
        public Curve DuplicateCurve() { return new Curve(Points); }

        public bool Transform(Transform xform)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = xform.Apply(Points[i]);
            }
            return true;
        }

        // Rounds every corner that turns by the angle tolerance or more with a circular arc of the radius
        // (sampled as a polyline); repeated points are dropped first.
        public static Curve CreateFilletCornersCurve(Curve curve, double radius, double tolerance, double angleTolerance)
        {
            List<Point3d> corners = new List<Point3d>();
            foreach (Point3d p in curve.Points)
            {
                if (corners.Count == 0 || p.DistanceTo(corners[corners.Count - 1]) > tolerance)
                {
                    corners.Add(p);
                }
            }
            List<Point3d> result = new List<Point3d> { corners[0] };
            for (int i = 1; i < corners.Count - 1; i++)
            {
                Vector3d back = corners[i - 1] - corners[i];
                Vector3d ahead = corners[i + 1] - corners[i];
                back.Unitize();
                ahead.Unitize();
                double angle = Math.Acos(Math.Max(-1, Math.Min(1, back * ahead)));
                double turn = Math.PI - angle;
                if (turn < angleTolerance || angle < 1e-9)
                {
                    result.Add(corners[i]);
                    continue;
                }
                Vector3d bisector = back + ahead;
                bisector.Unitize();
                Point3d centre = corners[i] + bisector * (radius / Math.Sin(angle / 2));
                Vector3d from = corners[i] + back * (radius / Math.Tan(angle / 2)) - centre;
                Vector3d to = corners[i] + ahead * (radius / Math.Tan(angle / 2)) - centre;
                for (int k = 0; k <= 4; k++)
                {
                    double t = k / 4.0;
                    result.Add(centre + (from * Math.Sin((1 - t) * turn) + to * Math.Sin(t * turn)) * (1 / Math.Sin(turn)));
                }
            }
            result.Add(corners[corners.Count - 1]);
            return new Curve(result);
        }
    }
}
