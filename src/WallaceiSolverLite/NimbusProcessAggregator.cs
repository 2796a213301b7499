using System.Collections.Generic;

/// <summary>
/// Collects the optimisers of every series of every group and runs each of them the
/// analysis' number of iterations, keeping the front of every run in the optimiser's
/// tag "runs".
/// </summary>
public class NimbusProcessAggregator
{
    public const string RunsTag = "runs";

    private AnalysisRunner runner;
    private List<OptimizerBase> optimisers = new List<OptimizerBase>();

    public void Initialize(AnalysisRunner runner)
    {
        this.runner = runner;
        optimisers.Clear();
    }

    public void Add(OptimizerBase optimiser)
    {
        optimisers.Add(optimiser);
    }

    public void RequestData()
    {
        foreach (OptimizerBase optimiser in optimisers)
        {
            List<RecordList> runs = new List<RecordList>();
            for (int i = 0; i < runner.Iterations; i++)
            {
                runs.Add(optimiser.Solve());
            }
            optimiser.SetTag(RunsTag, runs);
        }
    }
}
