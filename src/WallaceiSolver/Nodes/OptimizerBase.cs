/*
 * Base for solvers: it keeps a genome descriptor, dictionaries of objectives, parameters and tags
 * that the setters create on first use, and a result list that subclasses set.
 */
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Base for an optimizer working on a genome descriptor with objectives, parameters and tags.
/// </summary>
public abstract class OptimizerBase
{
    private GenomeDescriptor descriptor;
    private Dictionary<string, Objective> objectives;
    private Dictionary<string, object> parameters;
    private Dictionary<string, object> tags;
    private RecordList result;

    /// <summary>
    /// The two overloads call each other, so a subclass must override at least one of them, or a
    /// call recurses without end.
    /// </summary>
    public virtual RecordList Solve() { return Solve(null, null); }
    public virtual RecordList Solve(BackgroundWorker worker, DoWorkEventArgs e) { return Solve(); }

    protected GenomeDescriptor Descriptor
    {
        get { return descriptor; }
        set { descriptor = value; }
    }

    protected Dictionary<string, Objective> Objectives
    {
        get { return objectives; }
        set { objectives = value; }
    }

    protected Dictionary<string, object> Parameters
    {
        get { return parameters; }
        set { parameters = value; }
    }

    /// <summary>
    /// Tags is private, so subclasses reach it only through SetTag and GetTag.
    /// </summary>
    private Dictionary<string, object> Tags
    {
        get { return tags; }
        set { tags = value; }
    }

    public RecordList Result
    {
        get { return result; }
        protected set { result = value; }
    }

    public OptimizerBase(GenomeDescriptor descriptor)
    {
        Descriptor = descriptor;
    }

    /// <summary>
    /// The dictionary is created on first use, and a repeated name replaces the earlier objective.
    /// </summary>
    public void SetObjective(string name, Objective objective)
    {
        if (Objectives == null)
        {
            Objectives = new Dictionary<string, Objective>();
        }
        Objectives[name] = objective;
    }

    /// <summary>
    /// Unlike GetParameter and GetTag, an unknown name throws KeyNotFoundException here.
    /// </summary>
    public Objective GetObjective(string name)
    {
        return Objectives[name];
    }

    public void SetParameter(string name, object value)
    {
        if (Parameters == null)
        {
            Parameters = new Dictionary<string, object>();
        }
        Parameters[name] = value;
    }

    /// <summary>
    /// A missing name gives null, but the dictionary itself is not checked for null, so
    /// SetParameter must have run first.
    /// </summary>
    public object GetParameter(string name)
    {
        object value;
        Parameters.TryGetValue(name, out value);
        return value;
    }

    public void SetTag(string name, object value)
    {
        if (Tags == null)
        {
            Tags = new Dictionary<string, object>();
        }
        Tags[name] = value;
    }

    /// <summary>
    /// Returns null both when no tag has ever been set and when the name is missing.
    /// </summary>
    public object GetTag(string name)
    {
        if (Tags != null)
        {
            object value;
            Tags.TryGetValue(name, out value);
            return value;
        }
        return null;
    }

    public GenomeDescriptor GetDescriptor()
    {
        return Descriptor;
    }
}
