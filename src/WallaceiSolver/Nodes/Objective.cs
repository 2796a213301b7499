/*
 * Base for objectives that turn an input object into a result through Operate, keeping a
 * caller-supplied dictionary of named parameters.
 */
using System.Collections.Generic;

/// <summary>
/// Base for an objective function with named parameters.
/// </summary>
public abstract class Objective
{
    protected Dictionary<string, object> parameters;

    public abstract object Operate(object input);

    public Objective(Dictionary<string, object> parameters)
    {
        this.parameters = parameters;
    }

    public void AddParameter(string name, object value)
    {
        // Dictionary.Add throws if the name is already present.
        parameters.Add(name, value);
    }

    public object GetParameter(string name)
    {
        // A missing name yields null instead of an exception.
        object value;
        parameters.TryGetValue(name, out value);
        return value;
    }
}
