using System.Collections.Generic;

/// <summary>
/// Responsible for holding a group of recorded series,
/// keyed by the name of each series.
/// </summary>
public class SampleGroup
{
    public string Identifier { get; set; }
    public string Label { get; set; }
    public string Category { get; set; }
    public IDictionary<string, IEnumerable<OptimizerBase>> Series { get; set; }

    /// <summary>
    /// Simple constructor.
    /// </summary>
    public SampleGroup()
    {
        // Series starts as an empty dictionary so entries can be added without a null check; the
        // setter can still replace it.
        this.Series = new Dictionary<string, IEnumerable<OptimizerBase>>();
    }
}
