using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Writes every value of the raw data to a CSV file (group, block, series, run, value) and
/// returns the summary of each series: average, total, minimum, maximum, spread (the
/// sample standard deviation) and weight (the number of values).
/// </summary>
public class NimbusProcessDataGenerator
{
    private string path;
    private IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> data;

    public NimbusProcessDataGenerator(AnalysisRunner runner, string path, IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> data)
    {
        this.path = path;
        this.data = data;
    }

    public IDictionary<string, IDictionary<string, IDictionary<string, SummaryStatistics>>> GenerateData()
    {
        var result = new Dictionary<string, IDictionary<string, IDictionary<string, SummaryStatistics>>>();
        StringBuilder builder = new StringBuilder();
        builder.AppendLine("Group,Block,Series,Run,Value");
        foreach (var group in data)
        {
            var blocks = new Dictionary<string, IDictionary<string, SummaryStatistics>>();
            result.Add(group.Key, blocks);
            foreach (var block in group.Value)
            {
                var summaries = new Dictionary<string, SummaryStatistics>();
                blocks.Add(block.Key, summaries);
                foreach (var series in block.Value)
                {
                    summaries.Add(series.Key, Summarise(series.Key, series.Value));
                    for (int run = 0; run < series.Value.Count; run++)
                    {
                        builder.AppendLine(group.Key + "," + block.Key + "," + series.Key + "," + (run + 1) + "," + series.Value[run].ToString("R", CultureInfo.InvariantCulture));
                    }
                }
            }
        }
        File.WriteAllText(path, builder.ToString());
        return result;
    }

    private SummaryStatistics Summarise(string label, List<double> values)
    {
        SummaryStatistics summary = new SummaryStatistics();
        summary.Label = label;
        summary.Weight = values.Count;
        summary.Minimum = double.MaxValue;
        summary.Maximum = double.MinValue;
        foreach (double value in values)
        {
            summary.Total += value;
            summary.Minimum = Math.Min(summary.Minimum, value);
            summary.Maximum = Math.Max(summary.Maximum, value);
        }
        summary.Average = summary.Total / values.Count;
        double squares = 0.0;
        foreach (double value in values)
        {
            squares += (value - summary.Average) * (value - summary.Average);
        }
        summary.Spread = values.Count > 1 ? Math.Sqrt(squares / (values.Count - 1)) : 0.0;
        return summary;
    }
}
