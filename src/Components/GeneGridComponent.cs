/*
 * Draws a grid of coloured cells from a tree of solution values, one row per branch and one cell
 * per value. It labels each cell with its value and each row with its path, and it draws bracket
 * curves and name labels over the first row, one per gene group. Gene groups come from document
 * objects whose nicknames contain "#": number sliders first, then Galapagos gene lists, each
 * sorted by nickname. The labels are kept in instance lists that SolveInstance refills,
 * DrawViewportWires draws and BakeGeometry adds to the Rhino document. The solution values are
 * also regrouped into one branch per gene group for output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Types;

using GalapagosComponents;


public class GeneGridComponent : GH_Component
{
    public GH_Canvas ActiveCanvas;
    /// <summary>
    /// Per-cell value labels, filled by AddFaceLabels; this list and the two below persist between
    /// solves and are emptied only when DA.Iteration is 0, so several iterations add to them.
    /// </summary>
    List<Text3d> NumbersP = new List<Text3d>();
    /// <summary>
    /// Row labels filled by AddPathLabels.
    /// </summary>
    List<Text3d> NumbersRows = new List<Text3d>();
    /// <summary>
    /// Gene nickname labels filled by BuildGeneCurves.
    /// </summary>
    List<Text3d> Generic = new List<Text3d>();

    public GeneGridComponent()
           : base("WallaceI", "WallaceI",
               "Re-Design of WALLACEI for Grasshopper",
               "WALLACEI", "WALLACEI")
    {
        ActiveCanvas = Grasshopper.Instances.ActiveCanvas;

    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
        pManager.AddNumberParameter("Viz Solution", "Sol", "Solutions to help Visualize", GH_ParamAccess.tree);
        pManager.AddNumberParameter("X scale", "X", "Scale of the mesh in the X direction", GH_ParamAccess.item, 0.5);
        pManager.AddNumberParameter("Y scale", "Y", "Scale of the mesh in the Y direction", GH_ParamAccess.item, 0.3);
        pManager.AddNumberParameter("Fillet Radius", "FilletR", "Radius of the filleted corners of the pareto graph", GH_ParamAccess.item, 2);
        pManager.AddNumberParameter("Slot Factor", "SlF", "Factor to calculate the slot length of the pareto graph", GH_ParamAccess.item, 1);
        pManager.AddNumberParameter("Step Line Factor", "StLF", "Factor to calculate the step length of the pareto graph", GH_ParamAccess.item, 0.5);
        pManager.AddNumberParameter("Scale Factor", "SF", "Factor to scale the size of the labels of pareto graph", GH_ParamAccess.item, 2);
        pManager.AddPlaneParameter("Base Plane", " BP", "Base plane to draw the mesh on", GH_ParamAccess.item, Plane.WorldXY);
        pManager.AddColourParameter("Colors", "Colour", "Colours ready to be applied to the mesh", GH_ParamAccess.tree);

        // Indices 1 to 7 fall back to their defaults; Sol (0) and Colours (8) are required, and
        // SolveInstance stops with an error if either is missing.
        pManager[1].Optional = true;
        pManager[2].Optional = true;
        pManager[3].Optional = true;
        pManager[4].Optional = true;
        pManager[5].Optional = true;
        pManager[6].Optional = true;
        pManager[7].Optional = true;

        // Hides the viewport preview of the Base Plane input.
        pManager.HideParameter(7);

    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
        pManager.AddGeometryParameter("Pareto Graph", "ParG", "Geometry generated of the Pareto Graph", GH_ParamAccess.list);
        pManager.AddNumberParameter("Colors", "ColourO", "Structure of the colours assigned", GH_ParamAccess.tree);
        pManager.AddMeshParameter("Topology", "Topology", "Topology is drawn with a mesh", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        
        
        int fresh = DA.Iteration;

        // Labels from a previous solution are discarded only at the start of a new solution, not
        // on later iterations.
        if (fresh ==0)
        {
            NumbersP.Clear();
            NumbersRows.Clear();
            Generic.Clear();

        }

        GH_Structure<GH_Number> Sol = new GH_Structure<GH_Number>();

        //Variables for the settings
        double X = 0.5;
        double Y = 0.3;
        double filletR = 2;
        double slotF = 1;
        double stepF = 0.5;
        double scaleF = 2;
        Plane BasePlane = Plane.WorldXY;
        GH_Structure<GH_Colour> C = new GH_Structure<GH_Colour>();

        if (!DA.GetDataTree(0, out Sol))
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please insert a Solution");
            return;
        }

        DA.GetData(1, ref X);
        DA.GetData(2, ref Y);
        DA.GetData(3, ref filletR);
        DA.GetData(4, ref slotF);
        DA.GetData(5, ref stepF);
        DA.GetData(6, ref scaleF);
        DA.GetData(7, ref BasePlane); 
        if (!DA.GetDataTree(8, out C))
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please input Colors");
            return;
        }

        List<IGH_DocumentObject> objects = new List<IGH_DocumentObject>();
        List<IGH_DocumentObject> objectsG = new List<IGH_DocumentObject>();

        List<IGH_DocumentObject> Genes = new List<IGH_DocumentObject>();
        List<IGH_DocumentObject> galapagos = new List<IGH_DocumentObject>();

        // Only sliders and Galapagos gene lists whose nicknames contain "#" count as genes.
        CollectSliderAndGeneObjects(out objects, out objectsG);

        SortByNickName(objects, objectsG, out Genes, out galapagos);

        List<string> AllReferences = CollectNickNames(Genes, galapagos);
        // One count per group: 1 for each slider, the gene list's Count for each gene list, in the
        // same order as AllReferences.
        List<int> NumberList = GetGeneCounts(Genes, galapagos);

        // The transposed Sol has one branch per value index, so branch is the longest solution
        // length and item is the number of solutions that have a first value; with 2 solutions of
        // 3 values, colours are cut into 3 chunks of 2.
        GH_Structure<GH_Colour> C_T = DistributeColours(C, TransposeNumbers(Sol).Branches[0].Count, TransposeNumbers(Sol).Branches.Count);

        // Turns the gene-major chunks back into one branch per solution: with colours c0..c5 for 2
        // solutions and 3 genes, solution 0 gets c0,c2,c4 and solution 1 gets c1,c3,c5.
        GH_Structure<GH_Colour> colorpermutated = TransposeColours(C_T);

        Mesh mesh = BuildColourGridMesh(Sol, X, Y, colorpermutated, BasePlane);

        AddFaceLabels(Sol, mesh, Y);

        // The Fillet Radius input becomes the leftward offset of the row labels, and the X scale
        // becomes their text height.
        AddPathLabels(Sol, mesh, filletR, X);

        // Bracket geometry is read from the first row only, so its length is
        // Sol.Branches[0].Count.
        List<Curve> Curves = BuildGeneCurves(NumberList, AllReferences, mesh, Sol.Branches[0].Count, stepF, slotF, scaleF);

        DataTree<GH_Number> Trans = TransposeToDataTree(Sol);
        // Values are transposed to one branch per gene, then merged into one branch per gene group
        // using the same counts as the brackets.
        DataTree<GH_Number> removeEmpty = RegroupTreeByCounts(Trans, NumberList);



        DA.SetDataList(0, Curves);
        DA.SetDataTree(1, removeEmpty);
        DA.SetData(2, mesh);

    }

    public void CollectSliderAndGeneObjects(out List<IGH_DocumentObject> Genes, out List<IGH_DocumentObject> galapagos)
    {
        Genes = new List<IGH_DocumentObject>();
        galapagos = new List<IGH_DocumentObject>();


        // Scans every object in the document that owns this component.
        foreach (IGH_DocumentObject obj in OnPingDocument().Objects)
        {

            if (obj.NickName.Contains("#"))
            {

                GH_NumberSlider myGeneSlider = obj as GH_NumberSlider;
                if (myGeneSlider != null)
                {

                    Genes.Add(obj);


                }

                if (obj is GalapagosGeneListObject)
                {
                    galapagos.Add(obj);
                }


            }

        }
    }

    public void SortByNickName(List<IGH_DocumentObject> componentsG, List<IGH_DocumentObject> galapagos, out List<IGH_DocumentObject> sortgenes, out List<IGH_DocumentObject> sortgalapagos)
    {
        // Uses the default string ordering of nicknames; each kind is sorted separately, so
        // sliders still precede gene lists when the two lists are joined.
        List<IGH_DocumentObject> allgenes = componentsG.OrderBy(x => x.NickName).ToList();
        List<IGH_DocumentObject> allgalapagos = galapagos.OrderBy(x => x.NickName).ToList();
        sortgenes = allgenes;
        sortgalapagos = allgalapagos;

    }

    public List<string> CollectNickNames(List<IGH_DocumentObject> sortG, List<IGH_DocumentObject> sortGal)
    {
        List<string> AllChromosomes = new List<string>();


        foreach (IGH_DocumentObject obj in sortG)
        {
            AllChromosomes.Add(obj.NickName);
        }


        foreach (IGH_DocumentObject obj in sortGal)
        {
            AllChromosomes.Add(obj.NickName);

        }

        return AllChromosomes;
    }

    public List<int> GetGeneCounts(List<IGH_DocumentObject> sortG, List<IGH_DocumentObject> sortGal)
    {

        List<int> Numbers = new List<int>();


        if (sortG.Count > 0)
        {
            foreach (IGH_DocumentObject obj in sortG)
            {

                Numbers.Add(1);
            }
        }

        if (sortGal.Count > 0)
        {
            foreach (IGH_DocumentObject obj in sortGal)
            {
                GalapagosGeneListObject myGeneGal = obj as GalapagosGeneListObject;


                // Gene lists contribute several genes each, so their groups span several columns.
                Numbers.Add(myGeneGal.Count);
            }
        }



        return Numbers;
    }

    public GH_Structure<GH_Colour> DistributeColours(GH_Structure<GH_Colour> tree, int item, int branch)
    {

        GH_Structure<GH_Colour> SolutionGenes = new GH_Structure<GH_Colour>();

        // Flattens the caller's tree in place, leaving all colours in branch 0 in their tree
        // order.
        tree.Flatten(null);

        List<GH_Colour> treeList = new List<GH_Colour>(tree.Branches[0]);

        int lowerIndex = 0;
        // Each chunk of item consecutive colours becomes branch {w}.
        for (int w = 0; w < branch; w++)
        {
            GH_Path P = new GH_Path(w);


            // Clamps the last chunks when there are fewer than branch*item colours; colours past
            // branch*item are ignored.
            int upperIndex = Math.Min(treeList.Count, lowerIndex + item);

            for (int j = lowerIndex; j < upperIndex; j++)
            {

                SolutionGenes.Append(treeList[j], P);
            }

            lowerIndex += item;
        }

        return SolutionGenes;

    } // Create a matrix of colours from a list of colours

    /// <summary>
    /// Item j of every branch is appended to path {j}, so branches of different lengths give
    /// shorter later branches; the source paths are dropped.
    /// </summary>
    public GH_Structure<GH_Number> TransposeNumbers(GH_Structure<GH_Number> Gstr) //Transpose function for structure of numbers
    {
        GH_Structure<GH_Number> CGstr = new GH_Structure<GH_Number>();

        for (int i = 0; i < Gstr.Branches.Count; i++)
        {


            for (int j = 0; j < Gstr.Branches[i].Count; j++)
            {
                GH_Path p = new GH_Path(j);
                CGstr.Append(Gstr.Branches[i][j], p);

            }
        }

        return CGstr;

    }

    public GH_Structure<GH_Colour> TransposeColours(GH_Structure<GH_Colour> Gstr) //Transpose function for structure of colours
    {
        GH_Structure<GH_Colour> CGstr = new GH_Structure<GH_Colour>();

        for (int i = 0; i < Gstr.Branches.Count; i++)
        {


            for (int j = 0; j < Gstr.Branches[i].Count; j++)
            {
                GH_Path p = new GH_Path(j);
                CGstr.Append(Gstr.Branches[i][j], p);

            }
        }

        return CGstr;

    }

    public DataTree<GH_Number> TransposeToDataTree(GH_Structure<GH_Number> Gstr) //Transpose function for DataTree
    {
        DataTree<GH_Number> C_Gene = new DataTree<GH_Number>();

        for (int i = 0; i < Gstr.Branches.Count; i++)
        {

            for (int j = 0; j < Gstr.Branches[i].Count; j++)
            {
                GH_Path p = new GH_Path(j);
                C_Gene.Add(Gstr.Branches[i][j], p);

            }
        }

        return C_Gene;

    }

    /// <summary>
    /// Each value becomes a separate quad with its own four vertices, so cells do not share
    /// vertices and each cell shows one flat colour.
    /// </summary>
    public Mesh BuildColourGridMesh(GH_Structure<GH_Number> sol, double X, double Y, GH_Structure<GH_Colour> colours, Plane BasePlane)
    {

        Mesh mesh = new Mesh();
        
        for (int i = 0; i < sol.Branches.Count; i++)
        {

            GH_Path p = new GH_Path(sol.Paths[i]);
            

            // Only the plane origin's X and Y are used; the plane's axes and Z are ignored, and
            // the grid grows towards +X and -Y.
            double OriginX = BasePlane.OriginX;
            double OriginY = BasePlane.OriginY;

            for (int j = 0; j < sol.Branches[i].Count; j++)
            {
                // Corners are added top-right, bottom-right, bottom-left, top-left; with X 0.5 and
                // Y 0.3, cell (row 1, column 2) spans x 1.0 to 1.5 and y -0.3 to -0.6 from the
                // origin.
                int b = mesh.Vertices.Add(OriginX + (X * (j + 1)), OriginY + (Y * -i), 0);
                // Needs one colour for every cell at the same branch and item index as sol.
                Color Col = (Color)colours.Branches[i][j].Value;

                mesh.VertexColors.Add(Col);

                mesh.Vertices.Add(OriginX + (X * (j + 1)), OriginY + (Y * (-i - 1)), 0);
                mesh.VertexColors.Add(Col);

                mesh.Vertices.Add(OriginX + (X * j), OriginY + (Y * (-i - 1)), 0);
                mesh.VertexColors.Add(Col);

                mesh.Vertices.Add(OriginX + (X * j), OriginY + (Y * -i), 0);
                mesh.VertexColors.Add(Col);

                int bc = mesh.Vertices.Count;

                // Faces are added in row then column order, so with equal row lengths n, the face
                // for row i, column j has index i*n+j.
                MeshFace mf4 = new MeshFace(bc - 4, bc - 3, bc - 2, bc - 1);
                mesh.Faces.AddFace(mf4);


            }
        }

        mesh.Normals.ComputeNormals();

        mesh.Compact();

        return mesh;

    } //Creates the mesh with the colours given

    public void AddFaceLabels(GH_Structure<GH_Number> sol, Mesh mesh, double Y)
    {

        List<Text3d> Numbers = new List<Text3d>();
        // A deep copy is flattened so Sol itself keeps its branches.
        GH_Structure<GH_Number> numbers1 = new GH_Structure<GH_Number>(sol, false);

        numbers1.Flatten(null);

        for (int i = 0; i < numbers1.Branches[0].Count; i++)
        {
            Text3d number1 = new Text3d(numbers1.Branches[0][i].ToString());

            // Flattened values and faces follow the same branch-then-item order, so value i sits
            // on face i.
            Point3d midpoint = mesh.Faces.GetFaceCenter(i);
            Vector3d xaxis = new Vector3d(1, 0, 0);
            Vector3d yaxis = new Vector3d(0, 1, 0);
            Plane flatPlane = new Plane(midpoint, xaxis, yaxis);

            number1.TextPlane = flatPlane;
            number1.Height = Y;
            number1.HorizontalAlignment = TextHorizontalAlignment.Center;
            number1.VerticalAlignment = TextVerticalAlignment.Middle;


            Numbers.Add(number1);

        }

        NumbersP.AddRange(Numbers);
        return;
    } //Numbers for the topology of the mesh

    public void AddPathLabels(GH_Structure<GH_Number> sol, Mesh mesh, double labelOffset, double labelHeight)
    {

        List<Text3d> Numbers = new List<Text3d>();

        List<Plane> Planes = new List<Plane>();

        for (int i = 0; i < sol.Paths.Count; i++)
        {
            GH_Path Row = new GH_Path(sol.Paths[i]);
            // A path {3;1} gives "R3:1" and {2} gives "R2"; indices past the second are not shown.
            Text3d number1 = new Text3d("R" + Row.Indices[0].ToString() + (Row.Length > 1 ? ":" + Row.Indices[1].ToString() : ""));
            Numbers.Add(number1);
        }

        // Stepping by the first row's length visits the first face of each row when all rows have
        // that length.
        for (int i = 0; i < mesh.Faces.Count; i += sol.Branches[0].Count)
        {
            // Shifts the label point left of the row's first cell; with right alignment the text
            // ends there.
            Point3d midpoint = mesh.Faces.GetFaceCenter(i) + new Point3d(-labelOffset, 0, 0);


            Vector3d xaxis = new Vector3d(1, 0, 0);
            Vector3d yaxis = new Vector3d(0, 1, 0);
            Plane flatPlane = new Plane(midpoint, xaxis, yaxis);
            Planes.Add(flatPlane);
        }

        for (int i = 0; i < Numbers.Count; i++)
        {
            // Pairs the i-th path label with the i-th row start found above.
            Numbers[i].TextPlane = Planes[i];
            Numbers[i].Height = labelHeight;
            Numbers[i].HorizontalAlignment = TextHorizontalAlignment.Right;
            Numbers[i].VerticalAlignment = TextVerticalAlignment.Middle;

        }


        NumbersRows.AddRange(Numbers);
        return;
    } //Numbers of the rows on the left of the mesh based on the row

    public List<Curve> BuildGeneCurves(List<int> branchlist, List<string> gene, Mesh mesh, int solLength, double stepF, double slotF, double labelHeight)
    {

        List<Point3d> Midpoints = new List<Point3d>();
        List<Polyline> polyList = new List<Polyline>();
        List<Polyline> polyList_c = new List<Polyline>();

        // Vertices 1 and 2 are the bottom-right and bottom-left corners of the first cell, so
        // xUnit is the cell width X; it sets bracket height, leader steps and fillet radius.
        Point3f units = mesh.Vertices[1];
        double xUnit = units.DistanceTo(mesh.Vertices[2]);


        for (int i = 0; i < solLength; i++)
        {
            Midpoints.Add(mesh.Faces.GetFaceCenter(i));
        }

        List<Point3d> midP = new List<Point3d>();
        List<Point3d> midQ = new List<Point3d>();

        // Splits the first row's cells into consecutive groups by count; with counts 1,1,3, groups
        // cover cells 0, 1 and 2 to 4, and midQ and midP hold each group's first and last cell
        // centre.
        for (int j = 0; j < branchlist.Count; j++)
        {
            midQ.Add(Midpoints[0]);
            midP.Add(Midpoints[branchlist[j] - 1]);
            Midpoints.RemoveRange(0, branchlist[j]);
        }

        for (int k = 0; k < midP.Count; k++)
        {
            List<Point3d> Pline1 = new List<Point3d>();

            // The bracket rises xUnit in +Y above the group's first and last cell centres and
            // joins them.
            Point3d p1 = new Point3d(midQ[k] + new Point3d(0, xUnit, 0));
            Point3d p2 = new Point3d(midP[k] + new Point3d(0, xUnit, 0));
            Point3d q1 = (p1 + p2) / 2;

            Pline1.Add(midQ[k]);
            Pline1.Add(p1);
            Pline1.Add(p2);
            Pline1.Add(midP[k]);

            Polyline pline1 = new Polyline(Pline1);

            polyList.Add(pline1);

            List<Point3d> Pline2 = new List<Point3d>();

            // The leader starts at the bracket midpoint and steps diagonally up-left by
            // xUnit*(k+1)*stepF, so each later group's leader rises further; with xUnit 0.5 and
            // stepF 0.5, group 0 steps 0.25 and group 1 steps 0.5.
            Point3d p3 = new Point3d(q1 + new Point3d(-xUnit * ((k + 1) * stepF), xUnit * ((k + 1) * stepF), 0));
            Pline2.Add(q1);
            Pline2.Add(p3);
            // A horizontal slot of length xUnit*slotF ends where the gene's nickname is placed.
            Point3d p4 = new Point3d(p3 + new Point3d(-xUnit * slotF, 0, 0));
            Pline2.Add(p4);
            Polyline pline2 = new Polyline(Pline2);
            polyList.Add(pline2);

            Text3d geneS = new Text3d(gene[k]);
            // The label sits 0.25 above the slot end on a plane with normal +Z, with the Scale
            // Factor input as text height.
            Plane gene1 = new Plane(p4 + new Point3d(0, 0.25, 0), Vector3d.ZAxis);

            geneS.TextPlane = gene1;
            geneS.Height = labelHeight;
            geneS.HorizontalAlignment = TextHorizontalAlignment.Left;
            geneS.VerticalAlignment = TextVerticalAlignment.Bottom;
            Generic.Add(geneS);

        }

        List<Curve> CCurves = new List<Curve>();

        foreach (Polyline PList in polyList)
        {
            // Every bracket and leader is returned with corners rounded to a radius of one fifth
            // of a cell width, so there are two curves per gene group.
            Curve CC = Curve.CreateFilletCornersCurve(PList.ToNurbsCurve(), xUnit / 5, 0.001, 1);
            CCurves.Add(CC);
        }

        return CCurves;

    } //Creates a constant pareto plot (Lines and Text)

    /// <summary>
    /// Each pass takes the first length branches {0}..{length-1}, appends their values to {i},
    /// removes them and renumbers the rest from {0}; counts 1,3 put gene 0 into {0} and genes 1 to
    /// 3 into {1}.
    /// </summary>
    public DataTree<GH_Number> RegroupTreeByCounts(DataTree<GH_Number> CGstr, List<int> branchlist)
    {
        DataTree<GH_Number> removedE = new DataTree<GH_Number>();

        for (int i = 0; i < branchlist.Count; i++)
        {
            GH_Path P = new GH_Path(i);

            int length = branchlist[i];

            for (int j = 0; j < length; j++)
            {
                GH_Path q = new GH_Path(j);

                removedE.AddRange(CGstr.Branch(q), P);

                CGstr.RemovePath(q);

            }

            // Renumbering makes the next group read from {0} again.
            CGstr.RenumberPaths();

        }

        return removedE;

    }

    protected override Bitmap Icon
    {
        get
        {
            return WALLACEI.Properties.Resources.Image4;
        }
    }

    public override Guid ComponentGuid
    {
        get { return new Guid("8ef4b67b-37b3-4f76-aaf8-83561f8279a9"); }
    }

    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
        // All three label lists are drawn in black, as they stand after the latest solves.
        foreach (Text3d text3d in NumbersP)
        {
            args.Display.Draw3dText(text3d, Color.Black);
        }

        foreach (Text3d text3d in NumbersRows)
        {
            args.Display.Draw3dText(text3d, Color.Black);
        }

        foreach (Text3d text3d in Generic)
        {
            args.Display.Draw3dText(text3d, Color.Black);
        }

        base.DrawViewportWires(args);
        // Also draws the component's mesh preview in this pass.
        base.DrawViewportMeshes(args);
    }

    /// <summary>
    /// Bakes every stored label as a text object before the component's own geometry, and collects
    /// the new ids.
    /// </summary>
    public override void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
        for (int t = 0; t < NumbersP.Count; t++)
        {
            Guid numStr = doc.Objects.AddText(NumbersP[t]);
            obj_ids.Add(numStr);
        }

        for (int t = 0; t < NumbersRows.Count; t++)
        {
            obj_ids.Add(doc.Objects.AddText(NumbersRows[t]));
        }

        for (int t = 0; t < Generic.Count; t++)
        {
            obj_ids.Add(doc.Objects.AddText(Generic[t]));
        }

        base.BakeGeometry(doc, obj_ids);
    }
}
