using System.Collections.Generic;

/// <summary>
/// Responsible for holding the results produced by an analysis run.
/// </summary>
public class AnalysisResult
{
    public IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> RawData { get; set; }
    public IDictionary<string, IDictionary<string, IDictionary<string, SummaryStatistics>>> Summaries { get; set; }
    public IDictionary<string, IDictionary<string, IDictionary<string, BoxplotStatistics>>> Boxplots { get; set; }
    public string OutputPath { get; set; }
    public long ElapsedMilliseconds { get; set; }
}
