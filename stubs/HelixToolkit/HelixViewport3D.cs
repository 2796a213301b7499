// Stand-in for HelixToolkit.Wpf's HelixViewport3D: a control that shows its 3D visuals through a
// WPF Viewport3D and a perspective camera; ZoomExtents moves the camera to take in all of them.
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    [ContentProperty("Children")]
    public class HelixViewport3D : ContentControl
    {
        private readonly Viewport3D viewport = new Viewport3D();

        public HelixViewport3D()
        {
            viewport.Camera = new PerspectiveCamera(new Point3D(20, 20, 20), new Vector3D(-20, -20, -20), new Vector3D(0, 0, 1), 45);
            Content = viewport;
        }

        public Visual3DCollection Children
        {
            get { return viewport.Children; }
        }

        public void ZoomExtents(double animationTime = 0)
        {
            Rect3D bounds = Rect3D.Empty;
            foreach (Visual3D visual in viewport.Children)
            {
                bounds.Union(VisualTreeHelper.GetDescendantBounds(visual));
            }
            if (bounds.IsEmpty)
            {
                return;
            }

            PerspectiveCamera camera = (PerspectiveCamera)viewport.Camera;
            Point3D center = new Point3D(bounds.X + bounds.SizeX / 2, bounds.Y + bounds.SizeY / 2, bounds.Z + bounds.SizeZ / 2);
            double radius = new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length / 2;
            double distance = radius / Math.Sin(camera.FieldOfView * Math.PI / 360);
            Vector3D direction = camera.LookDirection;
            direction.Normalize();
            camera.Position = center - direction * distance;
            camera.LookDirection = direction * distance;
        }
    }
}
