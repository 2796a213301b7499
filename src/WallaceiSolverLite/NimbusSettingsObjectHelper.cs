using System.Collections.Generic;

/// <summary>
/// Shapes the runs of an analysis into its raw data: group identifier -> problem name (the
/// block) -> series name -> the hypervolume of each run's front. Like Experiment, a front is
/// normalised and complemented before it is measured, here by the bounds of all the fronts
/// found on the same problem, so that the runs of one problem compare.
/// </summary>
public class NimbusSettingsObjectHelper
{
    private AnalysisRunner runner;

    public NimbusSettingsObjectHelper(AnalysisRunner runner)
    {
        this.runner = runner;
    }

    public IDictionary<string, IDictionary<string, IDictionary<string, List<double>>>> prepareHyperComputationInput()
    {
        Dictionary<string, List<double[]>> problemPoints = new Dictionary<string, List<double[]>>();
        foreach (SampleGroup group in runner.Groups)
        {
            foreach (var series in group.Series)
            {
                foreach (OptimizerBase optimiser in series.Value)
                {
                    string problem = optimiser.GetDescriptor().Name;
                    if (!problemPoints.ContainsKey(problem))
                    {
                        problemPoints.Add(problem, new List<double[]>());
                    }
                    foreach (RecordList front in (List<RecordList>)optimiser.GetTag(NimbusProcessAggregator.RunsTag))
                    {
                        problemPoints[problem].AddRange(front.ToMatrix());
                    }
                }
            }
        }

        var result = new Dictionary<string, IDictionary<string, IDictionary<string, List<double>>>>();
        foreach (SampleGroup group in runner.Groups)
        {
            var blocks = new Dictionary<string, IDictionary<string, List<double>>>();
            result.Add(group.Identifier, blocks);
            foreach (var series in group.Series)
            {
                foreach (OptimizerBase optimiser in series.Value)
                {
                    GenomeDescriptor problem = optimiser.GetDescriptor();
                    if (!blocks.ContainsKey(problem.Name))
                    {
                        blocks.Add(problem.Name, new Dictionary<string, List<double>>());
                    }
                    if (!blocks[problem.Name].ContainsKey(series.Key))
                    {
                        blocks[problem.Name].Add(series.Key, new List<double>());
                    }
                    double[][] all = problemPoints[problem.Name].ToArray();
                    foreach (RecordList front in (List<RecordList>)optimiser.GetTag(NimbusProcessAggregator.RunsTag))
                    {
                        blocks[problem.Name][series.Key].Add(Measure(front.ToMatrix(), all, problem.ObjectiveCount));
                    }
                }
            }
        }
        return result;
    }

    private double Measure(double[][] front, double[][] all, int dim)
    {
        ShapleyCalculator shapley = new ShapleyCalculator();
        double[][] normalized = shapley.NormalizePoints(front, shapley.ColumnMaxima(all, dim), shapley.ColumnMinima(all, dim));
        double[][] complemented = shapley.ComplementPoints(normalized);
        return new HypervolumeCalculator().Compute(complemented, complemented.Length, dim);
    }
}
