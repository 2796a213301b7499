using System.Collections.Generic;


/// <summary>
/// Responsible for holding the boxplot figures
/// of a single series.
/// </summary>
public class BoxplotStatistics
{
    public double LowerQuartile { get; set; }
    public double Median { get; set; }
    public double UpperQuartile { get; set; }
    public double LowerWhisker { get; set; }
    public double UpperWhisker { get; set; }
    /// <summary>
    /// Outliers stays null until assigned; whiskers and outliers derive from the quartiles.
    /// </summary>
    public IEnumerable<double> Outliers { get; set; }
}
