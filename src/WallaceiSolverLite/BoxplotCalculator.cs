/*
 * Turns the nested raw data, keyed by group, then block, then series, into boxplot figures under
 * the same three-level keys. ComputeBoxplots walks the groups, and ComputeGroup fills one entry
 * per block and series using the Statistics helpers for quartiles, Tukey whiskers and outliers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Responsible for computing the boxplot figures of every series
/// of every block of every group.
/// </summary>
public class BoxplotCalculator
{
    private AnalysisRunner runner;
    private IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> data;


    public BoxplotCalculator(AnalysisRunner runner, IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> data)
    {
        this.runner = runner;
        this.data = data;
    }

    public IDictionary<string, IDictionary<string, IDictionary<string, BoxplotStatistics>>> ComputeBoxplots()
    {
        var result = new Dictionary<string, IDictionary<string, IDictionary<string, BoxplotStatistics>>>();

        foreach (var kvp in this.data)
        {
            result.Add(kvp.Key, this.ComputeGroup(kvp));
        }

        return result;
    }

    private IDictionary<string, IDictionary<string, BoxplotStatistics>> ComputeGroup(KeyValuePair<string, IDictionary<string, IDictionary<string, List<double>>>> group)
    {
        var result_group_entry = new Dictionary<string, IDictionary<string, BoxplotStatistics>>();

        foreach (var kvp2 in group.Value)
        {
            var result_block_entry = new Dictionary<string, BoxplotStatistics>();
            result_group_entry.Add(kvp2.Key, result_block_entry);


            foreach (var kvp3 in kvp2.Value)
            {
                // Works on a copy, so sorting leaves the caller's raw data in its order; an empty
                // series makes the median index out of range and throws.
                List<double> actualStatistic = new List<double>(kvp3.Value);
                var boxplot = new BoxplotStatistics();
                actualStatistic.Sort();

                // For example, 1, 2, 3, 4, 5, 100 gives a median of 3.5. The lower half 1, 2, 3
                // gives 2 and the upper half 4, 5, 100 gives 5, so the fences are -2.5 and 9.5.
                // The whiskers are then 1 and 5, and the only outlier is 100.
                boxplot.Median = Statistics.Median(actualStatistic, true);
                boxplot.LowerQuartile = Statistics.LowerQuartile(actualStatistic, true);
                boxplot.UpperQuartile = Statistics.UpperQuartile(actualStatistic, true);
                boxplot.LowerWhisker = Statistics.LowerWhisker(boxplot.LowerQuartile, boxplot.UpperQuartile, actualStatistic, true);
                boxplot.UpperWhisker = Statistics.UpperWhisker(boxplot.LowerQuartile, boxplot.UpperQuartile, actualStatistic, true);
                boxplot.Outliers = Statistics.Outliers(boxplot.LowerQuartile, boxplot.UpperQuartile, actualStatistic, true);

                result_block_entry.Add(kvp3.Key, boxplot);
            }
        }

        return result_group_entry;
    }
}
