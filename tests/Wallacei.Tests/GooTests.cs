using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;

public class GooTests
{
    [Fact]
    public void NumberListTextRoundTrip()
    {
        var parsed = new NumberList("1,5|2|-3,25");
        Assert.Equal(new List<double> { 1.5, 2, -3.25 }, parsed.Values);
        Assert.Equal("1.5|2|-3.25", parsed.ToText());
        var fromValues = new NumberList(new List<double> { 1, 2 });
        Assert.Equal("1|2", fromValues.Text);
        Assert.Equal(new List<double> { 1.5, 2 }, new NumberList(new List<double> { 1.5, 2 }).ValuesFromText());
        Assert.Equal(new List<double> { -1 }, new NumberList("").Values);
    }

    [Fact]
    public void NumberListGooCastsAndSerialises()
    {
        var goo = new NumberListGoo();
        Assert.False(goo.CastFrom("not numbers"));
        Assert.True(goo.CastFrom(new List<double> { 4, 5 }));
        Assert.Equal(new List<double> { 4, 5 }, goo.ValuesFromText());
        NumberListGoo same;
        Assert.True(goo.CastTo(out same));
        Assert.Same(goo, same);
        string text;
        Assert.False(goo.CastTo(out text));

        var chunk = new GH_LooseChunk("goo");
        Assert.True(goo.Write(chunk));
        var read = new NumberListGoo();
        Assert.True(read.Read(chunk));
        Assert.Equal("4|5", read.GetText());
    }

    [Fact]
    public void GeometryTreeSortsItemsByKind()
    {
        var mesh = new Mesh();
        mesh.Vertices.Add(new Point3f(1, 2, 3));
        var branches = new GH_Structure<IGH_Goo>();
        branches.Append(new GH_Number(2.5), new GH_Path(0));
        branches.Append(new GH_Mesh(mesh), new GH_Path(0));
        branches.Append(new GH_Point(new Point3d(4, 5, 6)), new GH_Path(1));
        branches.Append(new GH_String("label"), new GH_Path(1));

        var tree = new GeometryTreeGoo(branches, new List<int> { 3, 4 });
        Assert.Equal(1, tree.NumberItems.DataCount);
        Assert.Equal(1, tree.MeshItems.DataCount);
        Assert.Equal(1, tree.GeometryItems.DataCount);
        Assert.Equal(1, tree.StringItems.DataCount);
        Assert.Equal("Solver Early Binding with 3 Conditions and 4 Operations", tree.ToString());

        GH_Structure<IGH_GeometricGoo> converted = tree.ConvertGeometries();
        Assert.Equal(new GH_Path(1), converted.get_Path(0));
        Assert.Equal(4, converted.get_Branch(0)[0].Boundingbox.Min.X);
        Assert.True(tree.CastFrom(branches));
        Assert.False(tree.CastFrom(null));
        var cast = new GeometryTreeGoo();
        Assert.Equal("Solver Early Binding", cast.ToString());
        Assert.True(cast.CastFrom(branches));
        Assert.Equal(1, cast.MeshItems.DataCount);
        Assert.Equal("Solver Early Binding", cast.ToString());
        IGH_Structure items;
        Assert.True(tree.CastTo(out items));
        Assert.Same(tree.GeometryItems, items);
        GH_Number number;
        Assert.False(tree.CastTo(out number));
    }
}
