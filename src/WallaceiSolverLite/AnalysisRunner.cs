/*
 * Holds the settings of a run over groups of recorded series and drives the run. Run feeds every
 * record of every series of every group into an aggregator and times its data request. It then
 * builds the raw data and, depending on three switches, produces a summary file, boxplot figures
 * and rank reports, all from that same raw data. Each optional step receives this runner, so its
 * settings must be filled in before Run is called.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Responsible for holding the settings of an analysis over groups
/// of recorded series and for coordinating the steps that produce
/// its results.
/// </summary>
/// 
public class AnalysisRunner
{
    public string Name { get; set; }
    public int Iterations { get; set; }
    public IEnumerable<SampleGroup> Groups { get; set; }
    public IDictionary<string, bool> Flags { get; set; }
    public List<string> Labels { get; set; }
    public string OutputDirectory { get; set; }
    public bool WriteFiles { get; set; }
    public bool ExportSamples { get; set; }
    public bool ComputeBoxplots { get; set; }
    public bool WriteReport { get; set; }

    /// <summary>
    /// Simple constructor.
    /// </summary>
    /// <param name="name">Name of the analysis.</param>
    public AnalysisRunner(string name) 
    {
        // Defaults are 50 iterations, an empty group list, and five switches of which only
        // fpsEnabled starts off; Dictionary.Add would throw if a key were added twice.
        Name = name;
        Groups = new List<SampleGroup>();
        Iterations = 50;
        Flags = new Dictionary<string, bool>();
        Flags.Add("fpsEnabled", false);
        Flags.Add("windEnabled", true);
        Flags.Add("recoilEnabled", true);
        Flags.Add("horizontalEnabled", true);
        Flags.Add("velocityEnabled", true);
    }

    public AnalysisResult Run()
    {
        NimbusProcessAggregator hypercomputationAggregator = new NimbusProcessAggregator();
        AnalysisResult analysisResult = new AnalysisResult();

        hypercomputationAggregator.Initialize(this);

        foreach (var group in this.Groups)
        { // For each group, add its records to the aggregator.
            foreach (var series in group.Series)
            {
                foreach (var record in series.Value)
                {
                    hypercomputationAggregator.Add(record);
                }
            }
        }

        // Environment.TickCount counts milliseconds, so ElapsedMilliseconds covers only
        // RequestData, not the adding of records or any later step.
        long beforeMilliseconds = Environment.TickCount;
        hypercomputationAggregator.RequestData();
        long elapsedMilliseconds = Environment.TickCount - beforeMilliseconds;

        analysisResult.ElapsedMilliseconds = elapsedMilliseconds;
        // RawData is built from the runner, and the three optional steps below all read this one
        // object.
        analysisResult.RawData = new NimbusSettingsObjectHelper(this).prepareHyperComputationInput();



        // Summaries, OutputPath and Boxplots stay null when their switch is off; the report step
        // writes to disk and leaves nothing in the result.
        if (this.WriteFiles)
        {
            analysisResult.OutputPath = System.IO.Path.Combine(this.OutputDirectory, this.Name + "_BootstrapData.csv");
            analysisResult.Summaries = new NimbusProcessDataGenerator(this, analysisResult.OutputPath, analysisResult.RawData).GenerateData();
        }



        if (this.ComputeBoxplots)
        {
            analysisResult.Boxplots = new BoxplotCalculator(this, analysisResult.RawData).ComputeBoxplots();
        }


        if (this.WriteReport)
        {
            new ReportWriter(this, this.OutputDirectory, analysisResult.RawData).WriteReports();
        }

        return analysisResult;
    }

}
