/*
 * Lays out a set of cases as a square grid of cells and labels each cell with 3D text. For each
 * branch of the third input it moves that case's geometry and meshes onto a grid point, regrafts
 * its number series, and builds header, case, data and series text tags beside the cell. Spacing
 * and text height default to values derived from the bounding boxes of the first item's contents.
 * The tag lists are kept between solutions so that DrawViewportWires and BakeGeometry can draw or
 * bake what SolveInstance built. The last integer input picks which of the geometry and mesh
 * outputs are filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using WALLACEI.Properties;

/// <summary>
/// A Grasshopper component whose text tags live in fields, so SolveInstance has to run before the
/// preview or bake code shows anything useful.
/// </summary>
public class GridLabelComponent : GH_Component
{
    /// <summary>
    /// Read from input 6 on each solve and read again by DrawViewportWires and BakeGeometry to
    /// decide whether series tags are shown or baked.
    /// </summary>
    private int outputMode;
    /// <summary>
    /// Per-cell header tags plus one bold summary tag, rebuilt by SolveInstance and consumed by the
    /// draw and bake overrides.
    /// </summary>
    private readonly List<Text3d> headerTags = new List<Text3d>();
    /// <summary>
    /// Tags for case values and for case data, both placed in the column under each cell's header.
    /// </summary>
    private readonly List<Text3d> caseTags = new List<Text3d>();
    /// <summary>
    /// Series tags are kept apart from caseTags so the draw and bake code can leave them out
    /// depending on outputMode.
    /// </summary>
    private readonly List<Text3d> seriesTags = new List<Text3d>();

    /// <summary>
    /// The five strings go to the base constructor in Grasshopper's order: name, nickname,
    /// description, category, subcategory.
    /// </summary>
    public GridLabelComponent() : base(StringTable.Get(21112), StringTable.Get(21069), StringTable.Get(21081), StringTable.Get(21233), StringTable.Get(21192))
    {
    }

    /// <summary>
    /// Inputs 0 to 2 are list trees read with GetDataTree. Inputs 3 to 5 are single numbers that
    /// override spacing and text height. Input 6 is the output mode, defaulting to 0.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddNumberParameter(StringTable.Get(21189), StringTable.Get(21189), StringTable.Get(21206), GH_ParamAccess.list);
        pManager.AddGenericParameter(StringTable.Get(21327), StringTable.Get(21327), StringTable.Get(21314), GH_ParamAccess.list);
        pManager.AddGenericParameter(StringTable.Get(21480), StringTable.Get(21500), StringTable.Get(21448), GH_ParamAccess.list);
        
        pManager.AddNumberParameter(StringTable.Get(20552), StringTable.Get(20652), StringTable.Get(20645), GH_ParamAccess.item);
        pManager.AddNumberParameter(StringTable.Get(20731), StringTable.Get(20703), StringTable.Get(20688), GH_ParamAccess.item);
        pManager.AddNumberParameter(StringTable.Get(20758), StringTable.Get(20836), StringTable.Get(20850), GH_ParamAccess.item);
        pManager.AddIntegerParameter(StringTable.Get(20926), StringTable.Get(20879), StringTable.Get(20871), GH_ParamAccess.item, 0);
        // Set while the inputs are registered, so the component starts with its own preview
        // hidden; the text tags are drawn by the DrawViewportWires override.
        Hidden = true;

        // Only the case values and geometry inputs (0 and 2) are required; the others may be left
        // unconnected.
        Params.Input[1].Optional = true;
        Params.Input[3].Optional = true;
        Params.Input[4].Optional = true;
        Params.Input[5].Optional = true;
        Params.Input[6].Optional = true;
    }

    /// <summary>
    /// Output indices matter: SolveInstance fills 0, 1, 4 and 5 in every mode and fills 2
    /// (geometry) and 3 (meshes) depending on outputMode.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter(StringTable.Get(22043), StringTable.Get(22112), StringTable.Get(22129), GH_ParamAccess.list);
        pManager.AddGenericParameter(StringTable.Get(22198), StringTable.Get(22149), StringTable.Get(22168), GH_ParamAccess.list);
        pManager.AddGenericParameter(StringTable.Get(22215), StringTable.Get(22312), StringTable.Get(22309), GH_ParamAccess.list);
        pManager.AddMeshParameter(StringTable.Get(22297), StringTable.Get(22382), StringTable.Get(22375), GH_ParamAccess.list);
        pManager.AddNumberParameter(StringTable.Get(22343), StringTable.Get(22443), StringTable.Get(22435), GH_ParamAccess.list);
        pManager.AddGenericParameter(StringTable.Get(22402), StringTable.Get(22419), StringTable.Get(22422), GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // The tag lists accumulate across iterations of one solution, so they are cleared only on
        // the first iteration; otherwise old tags would be drawn alongside new ones.
        if (DA.Iteration == 0){ headerTags.Clear(); caseTags.Clear(); seriesTags.Clear();}

        var geometryTrees = new GH_Structure<IGH_Goo>();
        var caseData = new GH_Structure<IGH_Goo>();
        var caseValues = new GH_Structure<GH_Number>();

        // If any of the three trees cannot be read, the method returns before building anything,
        // leaving the tag lists as they were after the clear.
        if (!DA.GetDataTree(0, out caseValues)) { return; }
        if (!DA.GetDataTree(1, out caseData)) { return; }
        if (!DA.GetDataTree(2, out geometryTrees)) { return; }
        
        // One cell per path in the geometry tree, arranged in a square. For example, 10 paths give
        // sqrt(10) ≈ 3.16, rounded up to 4, so the grid has 4 × 4 = 16 points and 6 stay unused.
        var gridSize = Math.Ceiling(Math.Sqrt(geometryTrees.PathCount));
        var OutAllDefPoints = new List<Point3d>((int)(gridSize * gridSize));

        // Only the first item of the whole tree is measured to size the default spacing. The cast
        // assumes the generic input holds GeometryTreeGoo items.
        var firstItem = (GeometryTreeGoo)geometryTrees.get_FirstItem(true);
        var geometries = firstItem.GeometryItems.AllData(true).ToList();
        var meshes = firstItem.MeshItems.AllData(true).ToList();
        
        List<IGH_GeometricGoo> gGeometries = new List<IGH_GeometricGoo>();
        foreach (IGH_Goo geometry in geometries){ gGeometries.Add(geometry as IGH_GeometricGoo); }

        List<IGH_GeometricGoo> gMeshes = new List<IGH_GeometricGoo>();
        foreach (IGH_Goo mesh in meshes){ gMeshes.Add(mesh as IGH_GeometricGoo); }

        List<Point3d> minPoints = new List<Point3d>();
        List<Point3d> maxPoints = new List<Point3d>();

        // Collects the bounding-box corners of every geometry and mesh item in that first item, so
        // the extent below covers both kinds.
        foreach (IGH_GeometricGoo gGeometry in gGeometries) { minPoints.Add(gGeometry.Boundingbox.Min); maxPoints.Add(gGeometry.Boundingbox.Max); }
        foreach (IGH_GeometricGoo gMesh in gMeshes) { minPoints.Add(gMesh.Boundingbox.Min); maxPoints.Add(gMesh.Boundingbox.Max); }

        // Stays 1 when the first item has no geometry or meshes, so spacing and text height still
        // get nonzero defaults.
        double DiagonalDistance = 1;
        if (minPoints.Count > 0)
        {
            // Builds a 2D diagonal from the smallest min X and Y to the largest max X and Y,
            // ignoring Z. For example, mins reaching (0,0) and maxes reaching (30,40) give a
            // diagonal of 50.
            List<Point3d> minXSorted = minPoints.OrderBy(pt => pt.X).ToList();
            List<Point3d> minYSorted = minPoints.OrderBy(pt => pt.Y).ToList();
            var FirstPt = new Point3d(minXSorted[0].X, minYSorted[0].Y, 0);

            List<Point3d> maxXSorted = maxPoints.OrderBy(pt => pt.X).ToList();
            List<Point3d> maxYSorted = maxPoints.OrderBy(pt => pt.Y).ToList();
            var LastPt = new Point3d(maxXSorted[maxPoints.Count - 1].X, maxYSorted[maxPoints.Count - 1].Y, 0);

            DiagonalDistance = FirstPt.DistanceTo(LastPt);
        }
        double InputOverrideXDistance = 1;
        double InputOverrideYDistance = 1;
        var InputOverrideTextHeight = 1.0;

        double OverrideXDistance = 1;
        // When input 3 is unconnected, the column spacing equals the diagonal, so adjacent cells
        // are roughly one footprint apart; input 4 does the same for rows.
        if (DA.GetData(3, ref InputOverrideXDistance))
            { OverrideXDistance = InputOverrideXDistance; }
        else 
            { OverrideXDistance = DiagonalDistance; }

        double OverrideYDistance = 1;
        if (DA.GetData(4, ref InputOverrideYDistance))
            { OverrideYDistance = InputOverrideYDistance; }
        else 
            { OverrideYDistance = DiagonalDistance; }

        // The default text height is the diagonal divided by 40, so a diagonal of 50 gives text
        // 1.25 units high; all other label offsets and sizes scale from this value.
        double OverrideTextHeight = 1;
        if (DA.GetData(5, ref InputOverrideTextHeight))
            { OverrideTextHeight = InputOverrideTextHeight; }
        else
            { OverrideTextHeight = DiagonalDistance / 40; }
            
        // Points are added row by row, so index i * gridSize + j is column j of row i. With
        // gridSize 4 and spacing 50, index 5 is (50, 50, 0).
        for (var i = 0; i < gridSize; i++)
        {
            for (var j = 0; j < gridSize; j++)
            {
                var InitialPoiInt = new Point3d(j * OverrideXDistance, i * OverrideYDistance, 0);
                OutAllDefPoints.Add(InitialPoiInt);
            }
        }

        var OutTreeAllPoints = new GH_Structure<GH_Point>();
        var OutTreeSerie = new GH_Structure<GH_Number>();

        var OutTreeData = new GH_Structure<IGH_Goo>();

        var OutTreeAllGeoms = new GH_Structure<IGH_Goo>();
        var OutTreeAllMeshes = new GH_Structure<IGH_GeometricGoo>();

        var OutTreeCaseStr = new GH_Structure<GH_Number>();

        // Each geometry path becomes one grid cell, taking the grid point whose index matches the
        // path index.
        for (var i = 0; i < geometryTrees.PathCount; i++)
        {
            var paths = geometryTrees.get_Path(i);
            var indices = paths.Indices;
            // i is below PathCount, which never exceeds gridSize², so this index always lands
            // within OutAllDefPoints.
            var TextX = new GH_Point(OutAllDefPoints[i]);
            OutTreeAllPoints.Append(TextX, paths);

            // The header combines the first two indices of the path with fixed text. This assumes
            // every path has at least two dimensions.
            var TextString = StringTable.Get(21515) + geometryTrees.get_Path(i).get_Dimension(0) + StringTable.Get(21517) + geometryTrees.get_Path(i).get_Dimension(1);
            var plane = Plane.WorldXY;

            // Labels hang below the grid point, starting two text heights down. With height 1.25
            // the header sits 2.5 units below the cell's corner.
            var originT = new Point3d(OutAllDefPoints[i].X, OutAllDefPoints[i].Y - OverrideTextHeight * 2, 0);

            plane.Origin = originT;

            var textTag = new Text3d(TextString, plane, OverrideTextHeight);
            headerTags.Add(textTag);

            // After the last cell, one bold summary tag at 1.5 times the text height is placed 15
            // text heights below the first grid point. It reports the geometry path count and the
            // case-value path count.
            if (i == geometryTrees.PathCount - 1)
            {
                var finalRangeString = StringTable.Get(21531) + geometryTrees.PathCount + StringTable.Get(21627) + caseValues.PathCount;
                var finalRangePlane = Plane.WorldXY;
                var finalRangeOrigin = new Point3d(OutAllDefPoints[0].X, OutAllDefPoints[0].Y - OverrideTextHeight * 15, 0);
                finalRangePlane.Origin = finalRangeOrigin;
                var finalRange = new Text3d(finalRangeString, finalRangePlane, OverrideTextHeight * 1.5);

                finalRange.Bold = true;
                headerTags.Add(finalRange);
            }

            // Case values are looked up by this two-index path, while case data further down uses
            // the full path. A path {0;3;1} reads case values from {0;3}.
            var path = new GH_Path(new[] { paths.get_Dimension(0), paths.get_Dimension(1) });
            // Only item 0 of each branch is used as the cell's content.
            var geometryTree = (GeometryTreeGoo)geometryTrees.get_DataItem(paths, 0);

            var RefGeometries = new GH_Structure<IGH_GeometricGoo>();
            var RefMesh = new GH_Structure<GH_Mesh>();

            var RefSerie = new GH_Structure<GH_Number>();

            var caseGeometries = new List<IGH_GeometricGoo>();
            var caseMeshes = new List<IGH_GeometricGoo>();
            var caseSeries = new List<GH_Number>();

            var hasSerie = false;

            var geoms_mins = new List<Point3d>();
            Transform translation = default(Transform);

            var hasGeoms = false;
            var hasMeshes = false;

            var geomPaths = new List<GH_Path>();
            var meshPaths = new List<GH_Path>();

            // Each inner path is appended to the cell's path. Cell {0;3} with inner branch {2}
            // gives {0;3;2}, so the output tree keeps cells apart. The parallel geomPaths list
            // stores one path per item for use when appending.
            if (geometryTree.GeometryItems.Count() > 0)
            {
                hasGeoms = true;
                RefGeometries = geometryTree.GeometryItems;

                for (var k = 0; k < RefGeometries.PathCount; k++)
                {
                    var path_k = RefGeometries.get_Path(k);
                    var indices_k = path_k.Indices;

                    var indices_combined = new int[indices.Length + indices_k.Length];

                    Array.Copy(indices, indices_combined, indices.Length);
                    Array.Copy(indices_k, 0, indices_combined, indices.Length, indices_k.Length);

                    GH_Path newPath = new GH_Path(indices_combined);

                    for (var l = 0; l < RefGeometries.get_Branch(k).Count; l++)
                    {
                        var geoitem = RefGeometries.get_DataItem(path_k, l);
                        
                        caseGeometries.Add(geoitem);
                        geomPaths.Add(newPath);
                    }
                }
            }
            if (geometryTree.MeshItems.Count() > 0)
            {
                hasMeshes = true;
                RefMesh = geometryTree.MeshItems;

                for (var k = 0; k < RefMesh.PathCount; k++)
                {
                    var path_k = RefMesh.get_Path(k);
                    var indices_k = path_k.Indices;

                    var indices_combined = new int[indices.Length + indices_k.Length];

                    Array.Copy(indices, indices_combined, indices.Length);
                    Array.Copy(indices_k, 0, indices_combined, indices.Length, indices_k.Length);

                    GH_Path newPath = new GH_Path(indices_combined);

                    for (var l = 0; l < RefMesh.get_Branch(k).Count; l++)
                    {
                        var meshitem = RefMesh.get_DataItem(path_k, l);

                        caseMeshes.Add(meshitem);
                        meshPaths.Add(newPath);
                    }
                }
            }

            // Picks the translation source by which kinds are present. Each branch moves the
            // lowest min X and Y of the cell's items onto the grid point and leaves Z untouched.
            if (hasGeoms & hasMeshes)
            {
                for (var k = 0; k < caseGeometries.Count; k++)
                {
                    geoms_mins.Add(caseGeometries[k].Boundingbox.Min);
                }
                
                var geoms_x_min = geoms_mins.OrderBy(p => p.X).ToList()[0].X;
                var geoms_y_min = geoms_mins.OrderBy(p => p.Y).ToList()[0].Y;

                for (var k = 0; k < caseMeshes.Count; k++)
                {
                    geoms_mins.Add(caseMeshes[k].Boundingbox.Min);
                }

                // By this point geoms_mins holds both geometry and mesh minimums, so these values
                // are already the combined minimum; the Math.Min below keeps the lower of the two
                // results.
                var meshes_x_min = geoms_mins.OrderBy(p => p.X).ToList()[0].X;
                var meshes_y_min = geoms_mins.OrderBy(p => p.Y).ToList()[0].Y;

                var new_x_min = Math.Min(meshes_x_min, geoms_x_min);
                var new_y_min = Math.Min(meshes_y_min, geoms_y_min);

                // Example: grid point (50,0) with contents whose lowest corner is at (10,-5) gives
                // a move of (40,5,0).
                translation = Transform.Translation(new Vector3d(OutAllDefPoints[i].X - new_x_min, OutAllDefPoints[i].Y - new_y_min, 0));

                for (var k = 0; k < caseGeometries.Count; k++)
                {
                    // Items are duplicated before moving so the transform is applied to copies,
                    // not to the objects held in the input tree.
                    var moved = caseGeometries[k].DuplicateGeometry();
                    moved.Transform(translation);
                    OutTreeAllGeoms.Append(moved, geomPaths[k]);
                }
                for (var k = 0; k < caseMeshes.Count; k++)
                {
                    var moved = caseMeshes[k].DuplicateGeometry();
                    moved.Transform(translation);
                    OutTreeAllMeshes.Append(moved, meshPaths[k]);
                }
            }
            else if (hasGeoms & !hasMeshes)
            {
                for (var k = 0; k < caseGeometries.Count; k++)
                {
                    geoms_mins.Add(caseGeometries[k].Boundingbox.Min);
                }
                
                var geoms_x_min = geoms_mins.OrderBy(p => p.X).ToList()[0].X;
                var geoms_y_min = geoms_mins.OrderBy(p => p.Y).ToList()[0].Y;

                translation = Transform.Translation(new Vector3d(OutAllDefPoints[i].X - geoms_x_min, OutAllDefPoints[i].Y - geoms_y_min, 0));
                for (var k = 0; k < caseGeometries.Count; k++)
                {
                    var moved = caseGeometries[k].DuplicateGeometry();
                    moved.Transform(translation);
                    OutTreeAllGeoms.Append(moved, geomPaths[k]);
                }
            }
            else if (hasMeshes & !hasGeoms)
            {
                for (var k = 0; k < caseMeshes.Count; k++)
                {
                    geoms_mins.Add(caseMeshes[k].Boundingbox.Min);
                }
                
                var meshes_x_min = geoms_mins.OrderBy(p => p.X).ToList()[0].X;
                var meshes_y_min = geoms_mins.OrderBy(p => p.Y).ToList()[0].Y;

                translation = Transform.Translation(new Vector3d(OutAllDefPoints[i].X - meshes_x_min, OutAllDefPoints[i].Y - meshes_y_min, 0));

                for (var k = 0; k < caseMeshes.Count; k++)
                {
                    var moved = caseMeshes[k].DuplicateGeometry();
                    moved.Transform(translation);
                    OutTreeAllMeshes.Append(moved, meshPaths[k]);
                }
            }

            // Number series are regrafted under the cell path like the geometry, but are not
            // translated. They are appended to the output straight away and also kept in
            // caseSeries for labelling.
            if (geometryTree.NumberItems.Count() > 0)
            {
                hasSerie = true;
                RefSerie = geometryTree.NumberItems;

                for (var k = 0; k < RefSerie.PathCount; k++)
                {
                    var path_k = RefSerie.get_Path(k);
                    var indices_k = path_k.Indices;

                    var indices_combined = new int[indices.Length + indices_k.Length];

                    Array.Copy(indices, indices_combined, indices.Length);
                    Array.Copy(indices_k, 0, indices_combined, indices.Length, indices_k.Length);

                    GH_Path newPath = new GH_Path(indices_combined);

                    for (var l = 0; l < RefSerie.get_Branch(k).Count; l++)
                    {
                        var serieitem = RefSerie.get_DataItem(path_k, l);
                        
                        caseSeries.Add(serieitem);
                        OutTreeSerie.Append(serieitem, newPath);
                    }
                }
            }

            Point3d pt = default(Point3d);

            // One label per value in the matching case-value branch, numbered from 1. The same
            // values go to output 0 under the two-index path.
            for (var k = 0; k < caseValues.get_Branch(path).Count; k++)
            {
                var CaseString = StringTable.Get(21618) + (k + 1) + StringTable.Get(21621) + caseValues.get_Branch(path)[k];
                var plane3 = Plane.WorldXY;
                // Lines step down by 1.25 text heights each. With height 1.25 and originT.Y =
                // -2.5, case 1 sits at about -4.06 and case 2 at about -5.63. pt keeps the last
                // case line so the next block can continue below it.
                pt = new Point3d(originT.X, originT.Y - OverrideTextHeight * 1.25 * (k + 1), 0);
                plane3.Origin = pt;
                var currentCase = new Text3d(CaseString, plane3, OverrideTextHeight / 1.5);

                caseTags.Add(currentCase);
                OutTreeCaseStr.Append(caseValues.get_Branch(path)[k], path);
            }

            Point3d pt2 = default(Point3d);
            var hasSimulatedData = false;

            // CollapseAllOverlaps changes the data tree's paths in place before the per-cell
            // lookup. This runs once per cell but acts on the same tree each time.
            caseData.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
            
            // A null branch means the cell has no case data, so no data labels are made and
            // hasSimulatedData stays false.
            if (caseData.get_Branch(paths) != null)
            {
                for (var k = 0; k < caseData.get_Branch(paths).Count; k++)
                {
                    var CaseString = StringTable.Get(21577) + (k + 1) + StringTable.Get(21621) + caseData.get_Branch(paths)[k];
                    var plane3 = Plane.WorldXY;
                    // Data labels continue downward from pt, the last case-label origin, using the
                    // same 1.25-height step and a smaller text size (height / 1.75).
                    pt2 = new Point3d(pt.X, pt.Y - OverrideTextHeight * 1.25 * (k + 1), 0);
                    plane3.Origin = pt2;
                    var currentCase = new Text3d(CaseString, plane3, OverrideTextHeight / 1.75);

                    caseTags.Add(currentCase);
                    OutTreeData.Append(caseData.get_Branch(paths)[k], path);
                }
                hasSimulatedData = true;
            }

            Point3d pt3 = default(Point3d);
            if (hasSerie)
            {
                for (var k = 0; k < caseSeries.Count; k++)
                {
                    var CaseString = StringTable.Get(21573) + (k + 1) + StringTable.Get(21621) + caseSeries[k];
                    var plane3 = Plane.WorldXY;
                    // Series labels stack under the data block when one exists, otherwise under
                    // the case block. The offset restarts at k + 1 from that anchor point.
                    if (hasSimulatedData)
                    {
                        pt3 = new Point3d(pt2.X, pt2.Y - OverrideTextHeight * 1.25 * (k + 1), 0);
                    }
                    else
                    {
                        pt3 = new Point3d(pt.X, pt.Y - OverrideTextHeight * 1.25 * (k + 1), 0);
                    }

                    plane3.Origin = pt3;
                    var currentCase = new Text3d(CaseString, plane3, OverrideTextHeight / 1.75);

                    seriesTags.Add(currentCase);
                }
            }
        }

        // Read after the loop. An unconnected input keeps the default of 0, which fills every
        // output.
        DA.GetData(6, ref outputMode);

        // Mode 0 fills all six outputs. Modes 1 to 3 skip output 3 (meshes), output 2 (geometry),
        // or both. Outputs that are skipped stay empty.
        if (outputMode == 0)
        {
            DA.SetDataTree(0, OutTreeCaseStr);
            DA.SetDataTree(1, OutTreeData);
            DA.SetDataTree(2, OutTreeAllGeoms);
            DA.SetDataTree(3, OutTreeAllMeshes);
            DA.SetDataTree(4, OutTreeSerie);
            DA.SetDataTree(5, OutTreeAllPoints);
        }
        else if (outputMode == 1)
        {
            // Mode 1 fills every output except output 3, the meshes.
            DA.SetDataTree(0, OutTreeCaseStr);
            DA.SetDataTree(1, OutTreeData);
            DA.SetDataTree(2, OutTreeAllGeoms);
            DA.SetDataTree(4, OutTreeSerie);
            DA.SetDataTree(5, OutTreeAllPoints);
        }
        else if (outputMode == 2)
        {
            // Mode 2 fills every output except output 2, the geometry.
            DA.SetDataTree(0, OutTreeCaseStr);
            DA.SetDataTree(1, OutTreeData);
            DA.SetDataTree(3, OutTreeAllMeshes);
            DA.SetDataTree(4, OutTreeSerie);
            DA.SetDataTree(5, OutTreeAllPoints);
        }
        else if (outputMode == 3)
        {
            // Mode 3 fills only the labels, data, series and grid points, with no moved geometry
            // or meshes.
            DA.SetDataTree(0, OutTreeCaseStr);
            DA.SetDataTree(1, OutTreeData);
            DA.SetDataTree(4, OutTreeSerie);
            DA.SetDataTree(5, OutTreeAllPoints);
        }
    }

    /// <summary>
    /// Draws the tags SolveInstance last built, all in one colour, after the base preview.
    /// </summary>
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
        base.DrawViewportWires(args);
        for (var i = 0; i < headerTags.Count; i++) { args.Display.Draw3dText(headerTags[i], Color.Purple); }
        for (var i = 0; i < caseTags.Count; i++) { args.Display.Draw3dText(caseTags[i], Color.Purple); }
        // Series tags are shown only in modes 0 and 3, using the outputMode value from the latest
        // solve.
        if ((outputMode == 0) | (outputMode == 3)) { for (var i = 0; i < seriesTags.Count; i++) { args.Display.Draw3dText(seriesTags[i], Color.Purple); } }
    }

    /// <summary>
    /// Bakes the same tags the preview shows as text objects. Each new object id is appended so the
    /// caller receives them along with the base bake results.
    /// </summary>
    public override void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
        base.BakeGeometry(doc, obj_ids);
        for (var i = 0; i < headerTags.Count; i++) { obj_ids.Add(doc.Objects.AddText(headerTags[i])); }
        for (var i = 0; i < caseTags.Count; i++) { obj_ids.Add(doc.Objects.AddText(caseTags[i])); }
        if ((outputMode == 0) | (outputMode == 3)) { for (var i = 0; i < seriesTags.Count; i++) { obj_ids.Add(doc.Objects.AddText(seriesTags[i])); } }
    }

    protected override Bitmap Icon => Resources.Image1;

    /// <summary>
    /// The component's identity is read from the string table and parsed as a Guid, so that entry
    /// has to stay a valid, unchanging Guid string.
    /// </summary>
    public override Guid ComponentGuid => new Guid(StringTable.Get(21591));
}
