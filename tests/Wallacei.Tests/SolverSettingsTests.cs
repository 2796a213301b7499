using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalapagosComponents;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Xunit;

// The Wallacei component in a document: three sliders and a gene list wired to its genes input and to a
// definition whose two objectives are wired to its objectives input; runs as the window's Start does.
public class SolverSettingsTests
{
    // Stands for the user's definition: f1 = the first gene, f2 = 1 - f1 + the sum of the others;
    // f2 is missing when the first gene is above 0.8, and always once FailAndCancel is set, which it then cancels.
    private class Definition : GH_Component
    {
        public BackgroundWorker FailAndCancel;

        public Definition() : base("Definition", "Def", "Two objectives", "Test", "Test")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Genes", "G", "Genes", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("f1", "f1", "f1", GH_ParamAccess.item);
            pManager.AddNumberParameter("f2", "f2", "f2", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<GH_Number> genes;
            DA.GetDataTree(0, out genes);
            List<double> x = genes.AllData(true).Select(n => n.Value).ToList();
            DA.SetData(0, x[0]);
            if (FailAndCancel != null)
            {
                FailAndCancel.CancelAsync();
            }
            else if (x[0] <= 0.8)
            {
                DA.SetData(1, 1 - x[0] + x.Skip(1).Sum());
            }
        }
    }

    // Runs the worker's progress and completion handlers in order, as the window's dispatcher does.
    private class InOrder : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state)
        {
            callback(state);
        }
    }

    private static SolverSettings Document(int generationSize, int generationCount)
    {
        var doc = new GH_Document();
        Instances.ActiveCanvas.Document = doc;
        var genes = new List<IGH_Param>();
        for (int i = 0; i < 3; i++)
        {
            var slider = new GH_NumberSlider { NickName = "s" + i };
            slider.Slider.Value = 0.5m;
            doc.AddObject(slider, false);
            genes.Add(slider);
        }
        var pool = new GalapagosGeneListObject { Count = 2, Decimals = 3 };
        doc.AddObject(pool, false);
        genes.Add(pool);
        var definition = new Definition();
        var wallacei = new SolverSettings();
        doc.AddObject(definition, false);
        doc.AddObject(wallacei, false);
        foreach (IGH_Param gene in genes)
        {
            definition.Params.Input[0].AddSource(gene);
            wallacei.Params.Input[0].AddSource(gene);
        }
        wallacei.Params.Input[1].AddSource(definition.Params.Output[0]);
        wallacei.Params.Input[1].AddSource(definition.Params.Output[1]);
        doc.NewSolution(false);
        wallacei.GenerationSize = generationSize;
        wallacei.GenerationCount = generationCount;
        wallacei.PopulationSize = generationSize * generationCount;
        wallacei.MutationRate = 0.2;
        wallacei.RandomSeed = 3;
        return wallacei;
    }

    // Runs on a BackgroundWorker; cancels at the given report (or from then on fails every solution and
    // cancels while solving). Returns the generation reports.
    private static int Run(SolverSettings wallacei, int cancelAt, out bool cancelled, bool failing = false)
    {
        var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        var done = new ManualResetEvent(false);
        int reports = 0;
        int generations = 0;
        bool wasCancelled = false;
        worker.DoWork += (sender, e) => wallacei.runWork((BackgroundWorker)sender, e);
        worker.ProgressChanged += (sender, e) =>
        {
            if (Interlocked.Increment(ref reports) == cancelAt)
            {
                if (failing)
                {
                    Instances.ActiveCanvas.Document.Objects.OfType<Definition>().Single().FailAndCancel = worker;
                }
                else
                {
                    worker.CancelAsync();
                }
            }
            if (e.UserState != null)
            {
                Interlocked.Increment(ref generations);
            }
        };
        worker.RunWorkerCompleted += (sender, e) =>
        {
            wasCancelled = e.Cancelled;
            done.Set();
        };
        SynchronizationContext context = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(new InOrder());
        worker.RunWorkerAsync();
        SynchronizationContext.SetSynchronizationContext(context);
        Assert.True(done.WaitOne(60000));
        cancelled = wasCancelled;
        return generations;
    }

    [Fact]
    public void RunKeepsEveryGenerationNullsAndANonDominatedFront()
    {
        SolverSettings wallacei = Document(10, 4);
        bool cancelled;
        Assert.Equal(4, Run(wallacei, -1, out cancelled));
        Assert.False(cancelled);
        Assert.Equal(40, wallacei.AllResults.Count);
        Assert.Equal(40, wallacei.AllGenomes.Count);
        Assert.Equal(5, wallacei.AllGenomes[0].Values.Count);
        Assert.True(wallacei.nullObjCount > 0);
        Assert.Equal(wallacei.nullObjCount, wallacei.NullGenomes.Count);
        Assert.NotEmpty(wallacei.paretoSolutions);
        foreach (List<int> position in wallacei.paretoSolutions)
        {
            List<double> front = wallacei.AllResults[position[0] * 10 + position[1]];
            Assert.DoesNotContain(wallacei.AllResults, r => r[0] <= front[0] && r[1] <= front[1] && (r[0] < front[0] || r[1] < front[1]));
        }

        // The same run with no worker.
        SolverSettings alone = Document(10, 4);
        alone.runWork(null, null);
        Assert.Equal(wallacei.AllResults, alone.AllResults);
    }

    [Fact]
    public void CancelledRunStopsEarly()
    {
        SolverSettings wallacei = Document(10, 4);
        bool cancelled;
        Run(wallacei, 3, out cancelled);
        Assert.True(cancelled);
        Assert.True(wallacei.AllResults.Count < 40);

        // An odd generation size, cancelled while every solution fails: in a pair (report 6) or the last one (report 9).
        foreach (int report in new[] { 6, 9 })
        {
            Run(Document(5, 4), report, out cancelled, true);
            Assert.True(cancelled);
        }
    }

    [Fact]
    public async Task ReinstatingPutsTheGenesBackAndOutputsTheObjectives()
    {
        SolverSettings wallacei = Document(4, 2);
        bool cancelled;
        Run(wallacei, -1, out cancelled);
        await wallacei.ReinstateAsync(new List<List<int>> { new List<int> { 1, 2 } }, null);
        List<double> genome = wallacei.AllGenomes[6].Values;
        Assert.Equal(genome.Take(3), wallacei.Sliders.Select(s => (double)s.Slider.Value));
        Assert.Equal(genome.Skip(3), wallacei.Params.Output[0].VolatileData.AllData(true).Skip(3).Select(n => ((GH_Number)n).Value));
        Assert.Equal(wallacei.AllResults[6], wallacei.Params.Output[1].VolatileData.AllData(true).Select(n => ((GH_Number)n).Value));

        await wallacei.ReinstateNullPoolAsync(new List<Solution> { new Solution(wallacei.NullGenomes[0].Values) }, null);
        Assert.Single(wallacei.Objectives);
    }

    // The definition's current state is a null solution when the run starts.
    [Fact]
    public async Task RunAfterReinstatingANullSolutionKeepsEveryValidSolution()
    {
        SolverSettings wallacei = Document(4, 2);
        bool cancelled;
        Run(wallacei, -1, out cancelled);
        await wallacei.ReinstateNullPoolAsync(new List<Solution> { new Solution(wallacei.NullGenomes[0].Values) }, null);
        Assert.Equal(2, Run(wallacei, -1, out cancelled));
        Assert.Equal(8, wallacei.AllResults.Count);
        Assert.All(wallacei.AllResults, r => Assert.Equal(2, r.Count));
    }

    [Fact]
    public void ClusteringOneGenerationSplitsItsSolutions()
    {
        SolverSettings wallacei = Document(10, 2);
        bool cancelled;
        Run(wallacei, -1, out cancelled);
        Type type = typeof(SolverSettings).Assembly.GetType("ClusterAnalyzer");
        object analyzer = Activator.CreateInstance(type, wallacei, 1);
        object[] args = { 3, 1, ClusterDistance.Linkage.Average, null, null };
        var values = (List<List<List<double>>>)type.GetMethod("ComputeClusters").Invoke(analyzer, args);
        var sorted = (List<List<List<int>>>)args[3];
        Assert.Equal(3, values.Count);
        Assert.Equal(Enumerable.Range(0, 10), sorted.SelectMany(c => c).Select(p => p[1]).OrderBy(i => i));
        Assert.All(sorted.SelectMany(c => c), p => Assert.Equal(1, p[0]));
        // an objective with the same value in every solution
        foreach (List<double> result in wallacei.AllResults)
        {
            result[1] = 0.5;
        }
        values = (List<List<List<double>>>)type.GetMethod("ComputeClusters").Invoke(Activator.CreateInstance(type, wallacei, 1), args);
        Assert.All(values.SelectMany(c => c), p => Assert.Equal(0, p[1]));
    }

    // The window's clustering of the run's Pareto front.
    [Fact]
    public void ClusteringTheParetoFrontSplitsItsSolutions()
    {
        SolverSettings wallacei = Document(10, 2);
        bool cancelled;
        Run(wallacei, -1, out cancelled);
        List<List<int>> front = wallacei.paretoSolutions;
        Type type = typeof(SolverSettings).Assembly.GetType("ClusterAnalyzer");
        object analyzer = Activator.CreateInstance(type, wallacei, front);
        object[] args = { 2, front, ClusterDistance.Linkage.Single, null, null };
        var values = (List<List<List<double>>>)type.GetMethod("ComputeClustersFromPairs").Invoke(analyzer, args);
        var sorted = (List<List<List<int>>>)args[3];
        Assert.Equal(2, values.Count);
        Assert.Equal(front.Select(p => p[0] * 10 + p[1]).OrderBy(i => i), sorted.SelectMany(c => c).Select(p => p[0] * 10 + p[1]).OrderBy(i => i));
    }
}
