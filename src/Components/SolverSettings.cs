using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using GalapagosComponents;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

/// <summary>
/// The Wallacei component: the sliders and gene pools wired to its genes input, the objectives and the
/// phenotype of the definition, the settings of the optimisation, its run over the document (runWork)
/// and its results, and the reinstating of chosen solutions. The window reads and sets all of it.
/// </summary>
public class SolverSettings : GH_Component
{
    // Settings (the generation size and count stay -1 until a run has been set up).
    public int GenerationSize = -1;
    public int GenerationCount = -1;
    public int PopulationSize;
    public double CrossoverRate = 0.9;
    public double CrossoverDistributionIndex = 20;
    public double MutationRate;
    public double MutationDistributionIndex = 20;
    public int RandomSeed;
    public GH_Document document;

    // State flags.
    public bool isReady;
    public bool isRunning;
    public bool StopRequested;
    public bool windowOpen;
    public bool autoSave; // the window's Autosave: the run saves the document after every generation

    // The genes, and the objectives and phenotype of the current solution.
    public List<GH_NumberSlider> Sliders = new List<GH_NumberSlider>();
    public List<GalapagosGeneListObject> GenePools = new List<GalapagosGeneListObject>();
    public List<double> Objectives = new List<double>();
    public int objectiveCount;
    public List<string> outputNames = new List<string>();
    public GH_Structure<IGH_Goo> geometry = new GH_Structure<IGH_Goo>();

    // Results: objective vectors and genomes of every generation, null genomes, the last offspring's
    // objective vectors, and the Pareto positions [generation, solution] of the last generation, of
    // each generation and of the whole run.
    public List<List<double>> AllResults = new List<List<double>>();
    public List<NumberListGoo> AllGenomes = new List<NumberListGoo>();
    public List<NumberListGoo> NullGenomes = new List<NumberListGoo>();
    public List<List<double>> OffspringResults = new List<List<double>>();
    public List<List<int>> ResultPareto = new List<List<int>>();
    public List<List<int>> ResultMarkers = new List<List<int>>();
    public List<List<int>> paretoSolutions = new List<List<int>>();
    public int nullObjCount;

    // Timings in milliseconds, and the estimate of the time left.
    public long era;
    public List<long> Eras = new List<long>();
    public long _evaluationTime;
    public long totalSolvingTime;
    public long totalStoreTime;
    public long totalRunTime;
    public long timeLeft;
    public string estimateTime = "";

    public SolverSettings() : base("Wallacei X", "Wallacei", "Evolutionary multi-objective optimisation of the definition: the genes are the sliders and gene pools wired to it, the objectives are minimised", "Wallacei", "Main")
    {
    }

    public override Guid ComponentGuid
    {
        get { return new Guid("f4dce317-ec91-491c-85d9-888910a7e3b3"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Genes", "G", "Sliders and gene pools to optimise", GH_ParamAccess.list);
        pManager.AddNumberParameter("Objectives", "O", "One number per objective to minimise, each wired from its own output", GH_ParamAccess.list);
        pManager.AddGenericParameter("Phenotype", "P", "Geometry kept with each solution", GH_ParamAccess.tree);
        pManager.AddGenericParameter("Data", "D", "Data to export with each chosen solution", GH_ParamAccess.tree);
        pManager[1].Optional = true;
        pManager[2].Optional = true;
        pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddNumberParameter("Genes", "G", "Gene values of the current solution", GH_ParamAccess.list);
        pManager.AddNumberParameter("Objectives", "O", "Objective values of the current solution", GH_ParamAccess.list);
        pManager.AddGenericParameter("Phenotype", "P", "Phenotype of the current solution", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        GH_Structure<GH_Number> genes;
        GH_Structure<GH_Number> objectives;
        DA.GetDataTree(0, out genes);
        DA.GetDataTree(1, out objectives);
        DA.GetDataTree(2, out geometry);
        Objectives = new List<double>();
        foreach (GH_Number objective in objectives.AllData(true))
        {
            Objectives.Add(objective.Value);
        }
        outputNames = new List<string>();
        foreach (IGH_Param source in Params.Input[1].Sources)
        {
            outputNames.Add(source.NickName);
        }
        objectiveCount = outputNames.Count;
        DA.SetDataList(0, genes.AllData(true));
        DA.SetDataList(1, Objectives);
        DA.SetDataTree(2, geometry);
    }

    public void CollectGenes(List<GH_NumberSlider> sliders, List<GalapagosGeneListObject> genePools)
    {
        foreach (IGH_Param source in Params.Input[0].Sources)
        {
            if (source is GH_NumberSlider)
            {
                sliders.Add((GH_NumberSlider)source);
            }
            else if (source is GalapagosGeneListObject)
            {
                genePools.Add((GalapagosGeneListObject)source);
            }
        }
    }

    // The component's menu opens the Wallacei window.
    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
        Menu_AppendItem(menu, "Open Wallacei", OpenWindow);
    }

    // Apart from the rest, so that the window's WPF types are only loaded when the window is opened.
    private void OpenWindow(object sender, EventArgs e)
    {
        new WALLACEI.WallaceiWindow(this).Show();
    }

    public bool HasErrors()
    {
        return RuntimeMessages(GH_RuntimeMessageLevel.Error).Count > 0;
    }

    // Hours, minutes and seconds of a time in milliseconds.
    public string FormatTime(long milliseconds)
    {
        TimeSpan time = TimeSpan.FromMilliseconds(milliseconds);
        return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }

    // The optimisation: real-coded genes (SBX crossover and polynomial mutation), one per slider and
    // per gene of each gene pool, evaluated by solving the document.
    public void runWork(BackgroundWorker worker, DoWorkEventArgs e)
    {
        document = Instances.ActiveCanvas.Document;
        Sliders = new List<GH_NumberSlider>();
        GenePools = new List<GalapagosGeneListObject>();
        CollectGenes(Sliders, GenePools);
        GalapagosSolution genome = new GalapagosSolution(StringTable.Get(20017), this, GenerationCount);
        SolverWorker2 run = new SolverWorker2(null, genome, null, this);
        run.Run(worker, e);
    }

    // What a run gathers as it goes.
    public void ClearData()
    {
        ResultMarkers = new List<List<int>>();
        ResultPareto = new List<List<int>>();
        NullGenomes = new List<NumberListGoo>();
        nullObjCount = 0;
        Eras = new List<long>();
        _evaluationTime = 0;
        totalSolvingTime = 0;
        totalStoreTime = 0;
        timeLeft = 0;
        estimateTime = "";
    }

    public void ClearResults()
    {
        AllGenomes = new List<NumberListGoo>();
        OffspringResults = new List<List<double>>();
        ResultPareto = new List<List<int>>();
        paretoSolutions = new List<List<int>>();
    }

    public void resetThreadsToDefault()
    {
        isRunning = false;
        StopRequested = false;
    }

    // Reinstates the chosen [generation, solution] pairs one after the other.
    public async Task ReinstateAsync(List<List<int>> pairs, object window)
    {
        for (int i = 0; i < pairs.Count && !StopRequested; i++)
        {
            Reinstate(AllGenomes[pairs[i][0] * GenerationSize + pairs[i][1]].Values);
            await Task.Delay(1);
        }
    }

    // Reinstates the chosen null-pool solutions one after the other.
    public async Task ReinstateNullPoolAsync(List<Solution> solutions, object window)
    {
        for (int i = 0; i < solutions.Count && !StopRequested; i++)
        {
            Reinstate(solutions[i].Genome);
            await Task.Delay(1);
        }
    }

    // Puts a genome back on the sliders and gene pools and solves the document: the component then
    // outputs its genes, objective values and phenotype.
    private void Reinstate(List<double> genome)
    {
        int g = 0;
        foreach (GH_NumberSlider slider in Sliders)
        {
            slider.SetSliderValue(Convert.ToDecimal(genome[g]));
            slider.ExpireSolution(false);
            g++;
        }
        foreach (GalapagosGeneListObject pool in GenePools)
        {
            for (int j = 0; j < pool.Count; j++)
            {
                pool.set_NormalisedValue(j, (Convert.ToDecimal(genome[g]) - pool.Minimum) / (pool.Maximum - pool.Minimum));
                g++;
            }
            pool.ExpireSolution(false);
        }
        Instances.ActiveCanvas.Document.NewSolution(false);
    }
}

/// <summary>
/// A null-pool solution: a genome whose objectives came back empty.
/// </summary>
public class Solution
{
    public List<double> Genome;

    public Solution(List<double> genome)
    {
        Genome = genome;
    }
}
