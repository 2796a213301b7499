/*
 * Writes, for each group, a text report of a Friedman rank test in which the blocks are the
 * group's blocks and the treatments are the series inside them. Each series is reduced to its
 * mean, and the means are ranked within each block, with ties sharing averaged ranks. The ranks
 * are averaged per series across blocks, and the chi-square statistic is computed from those mean
 * ranks. Report text comes from StringTable, and each group's file goes into a subdirectory of the
 * output directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Responsible for writing, per group, a rank test report over the
/// averaged series of every block.
/// </summary>
public class ReportWriter
{
    private string outputDirectory;
    private IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> data;
    private AnalysisRunner runner;


    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="runner">The analysis the report belongs to.</param>
    /// <param name="outputDirectory">Directory in which the reports are written.</param>
    /// <param name="data">Collected series data.</param>
    public ReportWriter(AnalysisRunner runner, string outputDirectory, IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> data)
    {
        this.outputDirectory = outputDirectory;
        this.data = data;
        this.runner = runner;
    }

    /// <summary>
    /// Writes one report for each group.
    /// </summary>
    public void WriteReports()
    {
        foreach (var group in this.data)
        {
            this.WriteReport(group);
        }
    }

    private void WriteReport(KeyValuePair<string, IDictionary<string, IDictionary<string, List<double>>>> group)
    {
        var groupKey = group.Key;
        var averages = new Dictionary<string, Dictionary<string, double>>();

        // The subdirectory and file suffix come from StringTable; the directory is created on
        // first use, and the StreamWriter overwrites any existing file of the same name.
        var directory = Path.Combine(this.outputDirectory, StringTable.Get(14678));
        var filePath = Path.Combine(directory, groupKey + StringTable.Get(14753));

        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        StringBuilder builder = new StringBuilder();
        builder.Append(StringTable.Get(14756));

        var blocks = group.Value;

        // Averages every series of every block.
        foreach (var block in blocks)
        {
            var blockAverages = new Dictionary<string, double>();
            averages.Add(block.Key, blockAverages);

            foreach (var series in block.Value)
            {
                // An empty series averages to 0 instead of dividing by zero.
                var average = series.Value.Count > 0 ? series.Value.Sum() / series.Value.Count : 0d;
                blockAverages.Add(series.Key, average);
            }
        }

        // Treatment count and names come from the first block, so every block must hold the same
        // series in the same order; First throws on a group with no blocks.
        var firstBlock = blocks.Values.First();
        var treatmentCount = firstBlock.Count;
        var blockCount = blocks.Count;

        // Sorts the averages of each block, keeping the original position of each.
        var sorted = new RankedValue[blockCount][];
        for (int row = 0; row < sorted.Length; row++)
        {
            sorted[row] = new RankedValue[treatmentCount];
        }

        int blockIndex = 0;
        foreach (var blockAverages in averages.Values)
        {
            int position = 0;
            foreach (var average in blockAverages.Values)
            {
                // Each entry keeps the series' original position beside its average, so after
                // Array.Sort, which orders by RankedValue's own comparison, each series can still
                // be traced.
                sorted[blockIndex][position] = new RankedValue(position, average);
                position++;
            }

            Array.Sort(sorted[blockIndex]);
            blockIndex++;
        }

        // Gives every treatment its rank within the block.
        var ranks = new RankedValue[blockCount][];
        for (int row = 0; row < sorted.Length; row++)
        {
            ranks[row] = new RankedValue[treatmentCount];
        }

        int rank = 0;
        for (int block = 0; block < blockCount; block++)
        {
            for (int treatment = 0; treatment < treatmentCount; treatment++)
            {
                bool found = false;
                // Finds where the treatment landed by matching its original position against the
                // Rank field; the sorted index plus one becomes its rank, paired again with the
                // value at that index.
                for (int position = 0; position < treatmentCount && !found; position++)
                {
                    if (sorted[block][position].Rank == treatment)
                    {
                        found = true;
                        rank = position + 1;
                    }
                }

                ranks[block][treatment] = new RankedValue(rank, sorted[block][rank - 1].Value);
            }
        }

        // Tied values share the average of their ranks.
        for (int block = 0; block < blockCount; block++)
        {
            var assigned = new bool[treatmentCount];
            var tied = new List<int>();

            for (int treatment = 0; treatment < treatmentCount; treatment++)
            {
                tied.Clear();
                double rankSum = ranks[block][treatment].Rank;
                assigned[treatment] = true;
                int tieCount = 1;

                for (int other = treatment + 1; other < treatmentCount; other++)
                {
                    // For example, averages 3.0, 1.0, 3.0 put treatment 1 at rank 1 while
                    // treatments 0 and 2 share ranks 2 and 3. Both therefore get (2 + 3) / 2 =
                    // 2.5, and the assigned flags stop treatment 2 from being grouped again.
                    if (ranks[block][treatment].Value == ranks[block][other].Value && !assigned[other])
                    {
                        rankSum += ranks[block][other].Rank;
                        tieCount++;
                        tied.Add(other);
                        assigned[other] = true;
                    }
                }

                rankSum /= tieCount;
                ranks[block][treatment].Rank = rankSum;

                foreach (var index in tied)
                {
                    ranks[block][index].Rank = rankSum;
                }
            }
        }

        // Mean rank of each treatment across the blocks.
        var meanRanks = new double[treatmentCount];
        for (int treatment = 0; treatment < treatmentCount; treatment++)
        {
            meanRanks[treatment] = 0d;
            for (int block = 0; block < blockCount; block++)
            {
                // Dividing each rank by the block count before adding yields the mean rank of the
                // treatment across blocks.
                meanRanks[treatment] += ranks[block][treatment].Rank / blockCount;
            }
        }

        builder.Append(StringTable.Get(15981));

        for (int treatment = 0; treatment < treatmentCount; treatment++)
        {
            builder.Append(StringTable.Get(16104) + firstBlock.ElementAt(treatment).Key + StringTable.Get(16110) + meanRanks[treatment] + StringTable.Get(16108));
        }

        builder.Append(StringTable.Get(16097));

        // The statistic is 12b / (k(k + 1)) times the sum of squared mean ranks minus k(k + 1)² /
        // 4. For example, k = 3, b = 2 and mean ranks 1, 2, 3 give (14 − 12) × 2 = 4, and k − 1 =
        // 2 is written beside it.
        double factor = 12d * blockCount / (treatmentCount * (treatmentCount + 1d));
        double correction = treatmentCount * (treatmentCount + 1d) * (treatmentCount + 1d) / 4d;
        double sumOfSquares = 0d;

        foreach (var meanRank in meanRanks)
        {
            sumOfSquares += meanRank * meanRank;
        }

        double statistic = (sumOfSquares - correction) * factor;

        builder.Append(StringTable.Get(16078) + (treatmentCount - 1) + StringTable.Get(16227) + statistic + StringTable.Get(16245));
        builder.Append(StringTable.Get(16200));

        // The whole report is built in memory first and written in one go.
        using (var stream = new StreamWriter(filePath))
        {
            stream.Write(builder.ToString());
            stream.Flush();
        }
    }

}
