/*
 * Sorts a Grasshopper data tree of mixed goo into typed trees of meshes, numbers, strings and
 * other geometry, keeping each item's branch path, and carries an integer list beside them.
 * GeometryTree does the sorting in its constructor. GeometryTreeGoo wraps the result as a
 * Grasshopper value with accessors, a cast from a raw goo tree, a cast out to the geometry tree
 * and a rebuilt copy of that tree. The integer list only feeds the display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;

/// <summary>
/// The typed trees stay null when the parameterless constructor is used, so accessors on such an
/// instance return null.
/// </summary>
public class GeometryTree
{
    protected GH_Structure<GH_Number> Numbers;

    protected GH_Structure<GH_Mesh> Meshes;

    protected GH_Structure<GH_String> Strings;

    protected GH_Structure<IGH_GeometricGoo> Geometries;

    /// <summary>
    /// ToString in the derived class reads the first two entries of this list as counts.
    /// </summary>
    protected List<int> Indices;

    public GeometryTree()
    {
    }

    /// <summary>
    /// Walks every path and item in order and appends each item to the first typed tree it matches,
    /// under the same path, so the outputs keep the input's path layout. Items matching none of the
    /// four types are dropped. metadata is copied into a new list, so later changes to the caller's
    /// list do not reach Indices.
    /// </summary>
    public GeometryTree(GH_Structure<IGH_Goo> branches, List<int> metadata)
    {
        Geometries = new GH_Structure<IGH_GeometricGoo>();
        Meshes = new GH_Structure<GH_Mesh>();
        Numbers = new GH_Structure<GH_Number>();
        Strings = new GH_Structure<GH_String>();

        for (int i = 0; i < branches.PathCount; ++i)
        {
            for (int j = 0; j < branches.get_Branch(i).Count; ++j)
            {
                var o = branches.get_Branch(i)[j];
                var p = branches.get_Path(i);

                //cazul meshului
                GH_Mesh g2 = o as GH_Mesh;
                // Checked before the generic geometry case because a GH_Mesh is also
                // IGH_GeometricGoo; moved below, meshes would land in Geometries.
                if (g2 != null)
                {
                    Meshes.Append(g2, p);
                    continue;
                }

                //caz in care avem un numar
                GH_Number n = o as GH_Number;
                if (n != null)
                {
                    Numbers.Append(n, p);
                    continue;
                }

                GH_String s = o as GH_String;
                if (s != null)
                {
                    Strings.Append(s, p);
                    continue;
                }

                //caz in care avem o geometrie
                if (o is IGH_GeometricGoo g)
                {
                    Geometries.Append(g, p);
                }
            }
        }

        this.Indices = new List<int>(metadata);
    }
}

public class GeometryTreeGoo : GeometryTree, IGH_Goo, GH_ISerializable
{
    private readonly string whyNotValid;

    public GH_Structure<IGH_GeometricGoo> GeometryItems
    {
        get
        {
            return Geometries;
        }

        set
        {
            Geometries = value;
        }
    }

    public GH_Structure<GH_Mesh> MeshItems
    {
        get
        {
            return Meshes;
        }

        set
        {
            Meshes = value;
        }
    }
    public GH_Structure<GH_Number> NumberItems
    {
        get
        {
            return Numbers;
        }

        set
        {
            Numbers = value;
        }
    }

    public GH_Structure<GH_String> StringItems
    {
        get
        {
            return Strings;
        }

        set
        {
            Strings = value;
        }
    }

    public List<int> IndexList
    {
        get
        {
            return Indices;
        }

        set
        {
            Indices = value;
        }
    }

    public GeometryTreeGoo()
    {
    }


    public GeometryTreeGoo(GH_Structure<IGH_Goo> branches, List<int> metadata) : base(branches, metadata)
    {

    }

    public bool IsValid => true;

    public string TypeName => "Solver Early Binding";

    public string TypeDescription => "NodeJS Solver Early Binding";

    public string IsValidWhyNot => whyNotValid;

    public bool CastFrom(object source)
    {
        // A raw tree is sorted through a temporary instance with empty metadata, and its trees are
        // then taken over. Indices therefore ends up empty and ToString shows only the type name.
        switch (source)
        {
            case null: return false;

            case GH_Structure<IGH_Goo> branches:
                GeometryTreeGoo cast = new GeometryTreeGoo(branches, new List<int>());
                Geometries = cast.Geometries;
                Meshes = cast.Meshes;
                Numbers = cast.Numbers;
                Strings = cast.Strings;
                Indices = cast.Indices;
                return true;

            default: return false;
        }
    }

    public bool CastTo<T>(out T target)
    {
        // Succeeds for any T that can hold the geometry tree, such as object, and hands out the
        // GeometryItems instance itself; meshes, numbers and strings are not reachable this way.
        if (typeof(T).IsAssignableFrom(typeof(GH_Structure<IGH_GeometricGoo>)))
        {
            object ptr = this.GeometryItems;
            target = (T)ptr;
            return true;
        }

        target = default(T);

        return false;
    }

    public IGH_Goo Duplicate()
    {
        throw new NotSupportedException();
    }

    public IGH_GooProxy EmitProxy()
    {
        throw new NotSupportedException();
    }

    public override string ToString()

    {
        // For example, Indices of [3, 5] gives "Solver Early Binding with 3 Conditions and 5
        // Operations".
        if (Indices == null || Indices.Count < 2)
        {
            return TypeName;
        }
        return "Solver Early Binding with " + Indices[0].ToString() + " Conditions and " + Indices[1].ToString() + " Operations";
    }

    public GH_Structure<IGH_GeometricGoo> GetGeometries()
    {
        return GeometryItems;
    }

    public GH_Structure<IGH_GeometricGoo> ConvertGeometries()
    {
        // Builds a new tree with the same paths, filling each branch by casting every item to
        // IGH_GeometricGoo in order.
        GH_Structure<IGH_GeometricGoo> copy = new GH_Structure<IGH_GeometricGoo>();

        for (int i = 0; i < GeometryItems.PathCount; ++i)
        {
            IGH_GeometricGoo v;
            GH_Path p = new GH_Path();
            GH_Path p1 = GeometryItems.get_Path(i);
            p = p1;

            for (int j = 0; j < GeometryItems.get_Branch(p).Count; ++j)
            {

                GeometryItems.get_DataItem(p, j).CastTo<IGH_GeometricGoo>(out v);
                copy.Append(v, p);
            }

        }

        return copy;
    }

    public bool Read(GH_IReader reader)
    {
        throw new NotSupportedException();
    }

    public object ScriptVariable()
    {
        throw new NotSupportedException();
    }

    public bool Write(GH_IWriter writer)
    {
        throw new NotSupportedException();
    }
}
