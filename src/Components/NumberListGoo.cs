/*
 * Wraps the number list as a Grasshopper value so it can pass between components and be saved with
 * a document. A cast from a List<double> replaces the values and rebuilds the text, and a cast out
 * returns the object itself. Write and Read store and load only the text, under the "Constraints
 * Data" key.
 */
using System;
using System.Collections.Generic;


using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO;
using GH_IO.Serialization;

public class NumberListGoo : NumberList, IGH_Goo, GH_ISerializable
{
    private readonly string whyNotValid;

    public NumberListGoo()
    {
    }

    public NumberListGoo(NumberListGoo c)
    {
        // Shares the source's Values list instead of copying it, so a change to that list shows
        // through both objects.
        this.Text = c.Text;
        this.Values = c.Values;
    }

    public NumberListGoo(List<double> L) : base(L)
    {

    }

    public NumberListGoo(string JSON) : base(JSON)
    {

    }

    public bool IsValid => true;

    public string TypeName => "Constraints";

    public string TypeDescription => "NodeJS Solver Constraints";

    public string IsValidWhyNot => whyNotValid;

    public bool CastFrom(object source)
    {
        if (source == null) { return false; }

        if (source is List<double>)
        {
            List<double> sourceCasted = (List<double>)source;
            this.Values = sourceCasted;
            this.Text = this.ToText();
            return true;
        }

        return false;
    }

    public bool CastTo<T>(out T target)
    {
        // Passes for any T that the goo type can be assigned to, such as IGH_Goo, NumberList or
        // object.
        if (typeof(T).IsAssignableFrom(new NumberListGoo().GetType()))
        {
            object ptr = this;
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
        return "WallaceiSolver Constraints";
    }

    public string GetText()
    {
        return Text;
    }

    public bool Read(GH_IReader reader)
    {
        // Only Text is restored, and Values keeps whatever it held before; ValuesFromText can
        // derive numbers from the loaded text.
        Text = reader.GetString("Constraints Data");
        return true;
    }

    public object ScriptVariable()
    {
        throw new NotSupportedException();
    }

    public bool Write(GH_IWriter writer)
    {
        writer.SetString("Constraints Data", Text);
        return true;
    }
}
