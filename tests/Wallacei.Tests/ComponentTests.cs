using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GalapagosComponents;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using MathComponents.MergeComponents;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;

// Each test drives a component as Grasshopper does: added to the active document, inputs set or wired, solved.
public class ComponentTests
{
    private static GH_Document NewDocument()
    {
        var doc = new GH_Document();
        Instances.ActiveCanvas.Document = doc;
        return doc;
    }

    private static GH_NumberSlider Slider(GH_Document doc, string nickName)
    {
        var slider = new GH_NumberSlider { NickName = nickName };
        slider.Slider.Maximum = 10;
        slider.Slider.DecimalPlaces = 6;
        slider.Slider.Value = 2.5m;
        doc.AddObject(slider, false);
        return slider;
    }

    private static GalapagosGeneListObject GeneList(GH_Document doc, string nickName, int count)
    {
        var genes = new GalapagosGeneListObject { NickName = nickName, Count = count, Minimum = 10, Maximum = 20, Decimals = 3 };
        doc.AddObject(genes, false);
        return genes;
    }

    private static void Set<T>(IGH_Param param, GH_Path path, params T[] items) where T : class, IGH_Goo
    {
        ((GH_Param<T>)param).PersistentData.AppendRange(items, path);
    }

    private static GH_Number[] Numbers(params double[] values)
    {
        return values.Select(v => new GH_Number(v)).ToArray();
    }

    private static List<double> Values(IGH_Param param, GH_Path path)
    {
        return param.VolatileData.get_Branch(path).Cast<GH_Number>().Select(n => n.Value).ToList();
    }

    private static List<string> BakedTexts(GH_Component component)
    {
        var rhino = new RhinoDoc();
        component.BakeGeometry(rhino, new List<Guid>());
        return rhino.Objects.Cast<Text3d>().Select(t => t.Text).ToList();
    }

    [Fact]
    public void RandomizeMovesOnlyTheMarkedGenesInsideTheirRanges()
    {
        var doc = NewDocument();
        var randomize = new GalapagosRandomizeComponent();
        doc.AddObject(randomize, false);
        Set(randomize.Params.Input[0], new GH_Path(0), new GH_Boolean(true));
        var marked = Slider(doc, "Random_width");
        var unmarked = Slider(doc, "width");
        var pool = GeneList(doc, "Random", 4);
        var kept = GeneList(doc, "Kept", 4);

        doc.NewSolution(false);

        Assert.InRange(marked.Slider.Value, 0m, 10m);
        Assert.NotEqual(2.5m, marked.Slider.Value);
        Assert.Equal(2.5m, unmarked.Slider.Value);
        List<double> randomGenes = Values(pool, new GH_Path(0));
        Assert.All(randomGenes, v => Assert.InRange(v, 10, 20));
        Assert.NotEqual(new List<double> { 15, 15, 15, 15 }, randomGenes);
        Assert.Equal(new List<double> { 15, 15, 15, 15 }, Values(kept, new GH_Path(0)));
    }

    [Fact]
    public void WeightsNormalisesVotesPerObjectiveAndWiresGradientsIntoEntwine()
    {
        var doc = NewDocument();
        Slider(doc, "Voting Objective: cost");
        GeneList(doc, "pool", 2);
        var weights = new GradientSliderComponent();
        doc.AddObject(weights, false);
        Set(weights.Params.Input[0], new GH_Path(0), Numbers(1, 4, 2));
        Set(weights.Params.Input[0], new GH_Path(1), Numbers(3, 0, 5));
        Set(weights.Params.Input[1], new GH_Path(0), new GH_Boolean(true));

        doc.NewSolution(false);

        Assert.Equal(new[] { "Voting Objective: cost", "pool" }, weights.Params.Output.Select(p => p.NickName));
        Assert.Equal(new List<double> { 0, 1 }, Values(weights.Params.Output[0], new GH_Path(0)));
        Assert.Equal(new List<double> { 0.8, 0, 0.4, 1 }, Values(weights.Params.Output[1], new GH_Path(1)));
        Assert.Equal(2, doc.Objects.OfType<GH_GradientControl>().Count());
        var entwine = doc.Objects.OfType<Component_Entwine>().Single();
        var greys = entwine.Params.Output[0].VolatileData.get_Branch(new GH_Path(0, 1)).Cast<GH_Colour>().Select(c => (int)c.Value.R);
        Assert.Equal(new[] { 204, 0, 102, 255 }, greys);

        // A voting slider added later: one output per objective, in the new order.
        Slider(doc, "Voting Objective: area");
        Set(weights.Params.Input[0], new GH_Path(0), Numbers(3));
        Set(weights.Params.Input[0], new GH_Path(1), Numbers(1));
        doc.NewSolution(false);
        Assert.Equal(new[] { "Voting Objective: area", "Voting Objective: cost", "pool" }, weights.Params.Output.Select(p => p.NickName));
        Assert.Equal(new List<double> { 1, 0 }, Values(weights.Params.Output[1], new GH_Path(1)));
    }

    [Fact]
    public void GridLabelLaysCasesOnASquareGridWithTheirTags()
    {
        var doc = NewDocument();
        var label = new GridLabelComponent();
        doc.AddObject(label, false);
        for (int a = 0; a < 2; a++)
        {
            for (int b = 0; b < 2; b++)
            {
                var mesh = new Mesh();
                mesh.Vertices.Add(5 * a + 1, 5 * b + 1, 0);
                mesh.Vertices.Add(5 * a + 2, 5 * b + 1, 0);
                mesh.Vertices.Add(5 * a + 2, 5 * b + 2, 0);
                mesh.Faces.AddFace(new MeshFace(0, 1, 2, 2));
                var items = new GH_Structure<IGH_Goo>();
                items.Append(new GH_Mesh(mesh), new GH_Path(0));
                items.Append(new GH_Number(a + b), new GH_Path(0));
                Set<IGH_Goo>(label.Params.Input[2], new GH_Path(a, b), new GeometryTreeGoo(items, new List<int> { 1, 1 }));
                Set(label.Params.Input[0], new GH_Path(a, b), Numbers(10 * a + b));
            }
        }
        Set(label.Params.Input[3], new GH_Path(0), Numbers(20));
        Set(label.Params.Input[4], new GH_Path(0), Numbers(30));

        doc.NewSolution(false);

        var points = label.Params.Output[5].VolatileData.AllData(false).Cast<GH_Point>().Select(p => p.Value);
        Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(20, 0, 0), new Point3d(0, 30, 0), new Point3d(20, 30, 0) }, points);
        var moved = (GH_Mesh)label.Params.Output[3].VolatileData.get_Branch(new GH_Path(1, 1, 0))[0];
        Assert.Equal(new Point3d(20, 30, 0), moved.Boundingbox.Min);
        Assert.Equal(new List<double> { 10 }, Values(label.Params.Output[0], new GH_Path(1, 0)));
        Assert.Equal(new List<double> { 2 }, Values(label.Params.Output[4], new GH_Path(1, 1, 0)));
        List<string> texts = BakedTexts(label);
        Assert.Contains("Case 1;0", texts);
        Assert.Contains("Cases: 4, value paths: 4", texts);
        Assert.Contains("Value 1: 10", texts);
        Assert.Contains("Series 1: 2", texts);

        // Cases {a;b;c} holding only numbers, with their simulated data, laid out by the given distances.
        doc = NewDocument();
        label = new GridLabelComponent();
        doc.AddObject(label, false);
        foreach (int i in new[] { 0, 1 })
        {
            var items = new GH_Structure<IGH_Goo>();
            items.Append(new GH_Number(i), new GH_Path(0));
            Set<IGH_Goo>(label.Params.Input[2], new GH_Path(i, i, i), new GeometryTreeGoo(items, new List<int> { 1, 1 }));
            Set<IGH_Goo>(label.Params.Input[1], new GH_Path(i, i, i), new GH_Number(5 + i));
            Set(label.Params.Input[0], new GH_Path(i, i), Numbers(i));
        }
        Set(label.Params.Input[3], new GH_Path(0), Numbers(20));
        Set(label.Params.Input[4], new GH_Path(0), Numbers(30));
        doc.NewSolution(false);
        Assert.Equal(new Point3d(20, 0, 0), label.Params.Output[5].VolatileData.AllData(false).Cast<GH_Point>().Last().Value);
        Assert.Equal(new List<double> { 6 }, Values(label.Params.Output[1], new GH_Path(1, 1)));
    }

    [Fact]
    public void GeneGridColoursOneCellPerGeneAndDrawsTheGeneCurves()
    {
        var doc = NewDocument();
        Slider(doc, "#a");
        GeneList(doc, "#pool", 2);
        var grid = new GeneGridComponent();
        doc.AddObject(grid, false);
        Set(grid.Params.Input[0], new GH_Path(0, 0), Numbers(1, 2, 3));
        Set(grid.Params.Input[0], new GH_Path(0, 1), Numbers(4, 5, 6));
        Color[] colours = Enumerable.Range(0, 6).Select(i => Color.FromArgb(40 * i, 0, 0)).ToArray();
        Set(grid.Params.Input[8], new GH_Path(0), colours.Select(c => new GH_Colour(c)).ToArray());
        double[] settings = { 2, 1, 1, 3 }; // X and Y scale, fillet radius, slot factor
        for (int i = 0; i < settings.Length; i++)
        {
            var input = (GH_Param<GH_Number>)grid.Params.Input[i + 1];
            input.PersistentData.Clear();
            input.PersistentData.Append(new GH_Number(settings[i]));
        }

        doc.NewSolution(false);

        Mesh mesh = ((GH_Mesh)grid.Params.Output[2].VolatileData.get_Branch(new GH_Path(0))[0]).Value;
        Assert.Equal(6, mesh.Faces.Count);
        Assert.Equal(new Point3d(3, -0.5, 0), mesh.Faces.GetFaceCenter(1));
        Assert.Equal(colours[2], mesh.VertexColors[4]);
        Assert.Equal(colours[5], mesh.VertexColors[20]);
        var curves = grid.Params.Output[0].VolatileData.AllData(false).Cast<GH_Curve>().Select(c => c.Value).ToList();
        Assert.Equal(4, curves.Count);
        Assert.Equal(new Point3d(3, -0.5, 0), curves[2].PointAtStart);
        Assert.Equal(new Point3d(5, -0.5, 0), curves[2].PointAtEnd);
        Assert.InRange(curves[2].GetLength(), 5.6, 5.99);
        Assert.Equal(new Point3d(-4, 3.5, 0), curves[3].PointAtEnd);
        Assert.Equal(new List<double> { 1, 4 }, Values(grid.Params.Output[1], new GH_Path(0)));
        Assert.Equal(new List<double> { 2, 5, 3, 6 }, Values(grid.Params.Output[1], new GH_Path(1)));
        List<string> texts = BakedTexts(grid);
        Assert.Equal(10, texts.Count);
        Assert.Contains("R0:1", texts);
        Assert.Contains("#pool", texts);
    }
}
