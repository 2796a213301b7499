using System;

/// <summary>
/// Responsible for holding summary figures of a series.
/// </summary>
public class SummaryStatistics
{
    public double Average { get; set; }
    public double Total { get; set; }
    public double Minimum { get; set; }
    public double Maximum { get; set; }
    public double Spread { get; set; }
    public double Weight { get; set; }
    /// <summary>
    /// Numeric figures default to zero and Label to null until set.
    /// </summary>
    public String Label { get; set; }


}
