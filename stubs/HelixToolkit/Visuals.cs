// Stand-in for HelixToolkit.Wpf's visuals (BoxVisual3D, TextVisual3D, LinesVisual3D): model visuals
// that rebuild their content whenever a property changes. Lines are drawn as square tubes
// Thickness model units wide (the real ones are screen-space lines Thickness pixels wide).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class BoxVisual3D : ModelVisual3D
    {
        private Point3D center;
        private double length = 1;
        private double width = 1;
        private double height = 1;
        private Brush fill = Brushes.Blue;

        public BoxVisual3D()
        {
            UpdateModel();
        }

        public Point3D Center { get { return center; } set { center = value; UpdateModel(); } }
        public double Length { get { return length; } set { length = value; UpdateModel(); } }
        public double Width { get { return width; } set { width = value; UpdateModel(); } }
        public double Height { get { return height; } set { height = value; UpdateModel(); } }
        public Brush Fill { get { return fill; } set { fill = value; UpdateModel(); } }

        private void UpdateModel()
        {
            MeshBuilder builder = new MeshBuilder(false, false, false);
            builder.AddBox(center, length, width, height);
            Content = new GeometryModel3D(builder.ToMesh(false), new DiffuseMaterial(fill));
        }
    }

    public class TextVisual3D : ModelVisual3D
    {
        private Point3D position;
        private Vector3D textDirection = new Vector3D(1, 0, 0);
        private Vector3D upDirection = new Vector3D(0, 0, 1);
        private string text;
        private double height = 1;
        private HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;

        public Point3D Position { get { return position; } set { position = value; UpdateModel(); } }
        public Vector3D TextDirection { get { return textDirection; } set { textDirection = value; UpdateModel(); } }
        public Vector3D UpDirection { get { return upDirection; } set { upDirection = value; UpdateModel(); } }
        public string Text { get { return text; } set { text = value; UpdateModel(); } }
        public double Height { get { return height; } set { height = value; UpdateModel(); } }
        public HorizontalAlignment HorizontalAlignment { get { return horizontalAlignment; } set { horizontalAlignment = value; UpdateModel(); } }

        // The text is a TextBlock painted on a quad Height high, as wide as the text's aspect asks.
        private void UpdateModel()
        {
            if (string.IsNullOrEmpty(text))
            {
                Content = null;
                return;
            }
            TextBlock block = new TextBlock { Text = text, Foreground = Brushes.Black };
            block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double width = height * block.DesiredSize.Width / block.DesiredSize.Height;

            Vector3D along = textDirection;
            along.Normalize();
            Vector3D up = upDirection;
            up.Normalize();
            double offset = -width / 2;
            if (horizontalAlignment == HorizontalAlignment.Left)
            {
                offset = 0;
            }
            else if (horizontalAlignment == HorizontalAlignment.Right)
            {
                offset = -width;
            }
            Point3D corner = position + along * offset - up * (height / 2);

            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions = new Point3DCollection { corner, corner + along * width, corner + along * width + up * height, corner + up * height };
            mesh.TextureCoordinates = new PointCollection { new Point(0, 1), new Point(1, 1), new Point(1, 0), new Point(0, 0) };
            mesh.TriangleIndices = new Int32Collection { 0, 1, 2, 0, 2, 3 };
            Material material = new DiffuseMaterial(new VisualBrush(block));
            Content = new GeometryModel3D(mesh, material) { BackMaterial = material };
        }
    }

    public class LinesVisual3D : ModelVisual3D
    {
        private Color color = Colors.Black;
        private double thickness = 1;

        public LinesVisual3D()
        {
            Points = new Point3DCollection();
            Points.Changed += (sender, e) => UpdateModel();
        }

        // Each pair of points is one segment.
        public Point3DCollection Points { get; private set; }
        public Color Color { get { return color; } set { color = value; UpdateModel(); } }
        public double Thickness { get { return thickness; } set { thickness = value; UpdateModel(); } }

        private void UpdateModel()
        {
            MeshBuilder builder = new MeshBuilder(false, false, false);
            for (int i = 0; i + 1 < Points.Count; i += 2)
            {
                builder.AddFrustum(Points[i], Points[i + 1], thickness / 2, thickness / 2, 4);
            }
            Content = new GeometryModel3D(builder.ToMesh(false), new DiffuseMaterial(new SolidColorBrush(color)));
        }
    }
}
