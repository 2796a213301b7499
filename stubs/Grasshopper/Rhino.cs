// Stand-in for RhinoCommon's document, text and display (Rhino, Rhino.Display, Rhino.DocObjects):
// a document whose object table keeps what is baked into it, 3-D text tags, a display pipeline
// that has no viewport to draw into here, and the application's command line (RhinoApp).
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    // The command line is the console here; there are no Rhino commands for a script to run.
    public static class RhinoApp
    {
        public static void WriteLine(string message)
        {
            Console.WriteLine(message);
        }

        public static bool RunScript(string script, bool echo)
        {
            if (echo)
            {
                WriteLine(script);
            }
            return false;
        }
    }

    public class RhinoDoc
    {
        private static readonly RhinoDoc active = new RhinoDoc();

        public RhinoDoc()
        {
            Objects = new ObjectTable();
        }

        public static RhinoDoc ActiveDoc { get { return active; } }
        public ObjectTable Objects { get; private set; }
    }
}

namespace Rhino.DocObjects
{
    public enum TextHorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum TextVerticalAlignment
    {
        Middle,
        Bottom
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : List<object>
    {
        public Guid AddText(Rhino.Display.Text3d text)
        {
            Add(text);
            return Guid.NewGuid();
        }
    }
}

namespace Rhino.Display
{
    public class Text3d
    {
        public Text3d(string text) : this(text, Plane.WorldXY, 1)
        {
        }

        public Text3d(string text, Plane plane, double height)
        {
            Text = text;
            TextPlane = plane;
            Height = height;
        }

        public string Text { get; set; }
        public Plane TextPlane { get; set; }
        public double Height { get; set; }
        public bool Bold { get; set; }
        public TextHorizontalAlignment HorizontalAlignment { get; set; }
        public TextVerticalAlignment VerticalAlignment { get; set; }
    }

    public class DisplayPipeline
    {
        public void Draw3dText(Text3d text, Color color)
        {
        }
    }
}
