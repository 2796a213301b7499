// Stand-in for HelixToolkit.Wpf's MeshBuilder, MaterialHelper and the Point3D/Vector3D extensions.
// The mesh is built of positions and triangles only: WPF works out the normals itself.
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class MeshBuilder
    {
        private readonly Point3DCollection positions = new Point3DCollection();
        private readonly Int32Collection triangleIndices = new Int32Collection();

        public MeshBuilder(bool generateNormals, bool generateTextureCoordinates, bool tangentSpace)
        {
        }

        // A shaft of the given diameter and a head headLength diameters long and two diameters wide.
        public void AddArrow(Point3D point1, Point3D point2, double diameter, double headLength, int thetaDiv)
        {
            Vector3D direction = point2 - point1;
            direction.Normalize();
            Point3D headStart = point2 - direction * (diameter * headLength);
            AddFrustum(point1, headStart, diameter / 2, diameter / 2, thetaDiv);
            AddFrustum(headStart, point2, diameter, 0, thetaDiv);
        }

        public void AddBox(Point3D center, double xlength, double ylength, double zlength)
        {
            Vector3D x = new Vector3D(xlength / 2, 0, 0);
            Vector3D y = new Vector3D(0, ylength / 2, 0);
            Vector3D z = new Vector3D(0, 0, zlength / 2);
            AddBoxFace(center, x, y, z);
            AddBoxFace(center, -x, z, y);
            AddBoxFace(center, y, z, x);
            AddBoxFace(center, -y, x, z);
            AddBoxFace(center, z, x, y);
            AddBoxFace(center, -z, y, x);
        }

        // Closed frustum from origin (baseRadius) to end (topRadius) with thetaDiv sides; none if they meet.
        internal void AddFrustum(Point3D origin, Point3D end, double baseRadius, double topRadius, int thetaDiv)
        {
            Vector3D axis = end - origin;
            if (axis.LengthSquared == 0)
            {
                return;
            }
            Vector3D other = Math.Abs(axis.X) < Math.Abs(axis.Z) ? new Vector3D(1, 0, 0) : new Vector3D(0, 0, 1);
            Vector3D u = Vector3D.CrossProduct(axis, other);
            u.Normalize();
            Vector3D v = Vector3D.CrossProduct(axis, u);
            v.Normalize();

            int start = positions.Count;
            for (int i = 0; i < thetaDiv; i++)
            {
                double angle = 2 * Math.PI * i / thetaDiv;
                Vector3D radial = u * Math.Cos(angle) + v * Math.Sin(angle);
                positions.Add(origin + radial * baseRadius);
                positions.Add(end + radial * topRadius);
            }
            positions.Add(origin);
            positions.Add(end);
            int baseCenter = start + 2 * thetaDiv;
            for (int i = 0; i < thetaDiv; i++)
            {
                int a = start + 2 * i;
                int b = start + 2 * ((i + 1) % thetaDiv);
                AddTriangle(a, b, a + 1);
                AddTriangle(a + 1, b, b + 1);
                AddTriangle(baseCenter, b, a);
                AddTriangle(baseCenter + 1, a + 1, b + 1);
            }
        }

        public MeshGeometry3D ToMesh(bool freeze)
        {
            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions = positions.Clone();
            mesh.TriangleIndices = triangleIndices.Clone();
            if (freeze)
            {
                mesh.Freeze();
            }
            return mesh;
        }

        // The face of the box on the side of normal; side1 x side2 points along normal.
        private void AddBoxFace(Point3D center, Vector3D normal, Vector3D side1, Vector3D side2)
        {
            int start = positions.Count;
            positions.Add(center + normal - side1 - side2);
            positions.Add(center + normal + side1 - side2);
            positions.Add(center + normal + side1 + side2);
            positions.Add(center + normal - side1 + side2);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start, start + 2, start + 3);
        }

        private void AddTriangle(int a, int b, int c)
        {
            triangleIndices.Add(a);
            triangleIndices.Add(b);
            triangleIndices.Add(c);
        }
    }

    public static class MaterialHelper
    {
        public static Material CreateMaterial(Color color)
        {
            return new DiffuseMaterial(new SolidColorBrush(color));
        }
    }

    public static class Point3DExtensions
    {
        public static double DistanceTo(this Point3D point, Point3D other)
        {
            return (other - point).Length;
        }
    }

    public static class Vector3DExtensions
    {
        public static Point3D ToPoint3D(this Vector3D vector)
        {
            return new Point3D(vector.X, vector.Y, vector.Z);
        }
    }
}
