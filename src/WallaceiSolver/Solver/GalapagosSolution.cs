/*
 * Connects a genetic solver to a Grasshopper definition. GalapagosSolution describes the genome
 * and scores individuals, and SolverWorker2 configures and runs the solver over it. The
 * constructor collects sliders and gene lists from the SolverSettings, lays out one gene per
 * slider followed by one per gene-list item, records bounds and picks a gene factory. Evaluate
 * writes an individual's genes into those sliders and lists and recomputes the document once. It
 * then copies the objective values found in the same settings object back into the individual.
 * Both classes add their timings to that settings object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GalapagosComponents;
using Grasshopper;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

public class GalapagosSolution : GenomeDescriptor
{
    private SolverSettings settings = new SolverSettings();
    private List<double> bestGenomeSlider = new List<double>();
    private List<GalapagosGeneListObject> genePool = new List<GalapagosGeneListObject>();
    private List<GH_NumberSlider> slidersList = new List<GH_NumberSlider>();
    private List<double> bestResults = new List<double>();
    public List<List<double>> valueSets = new List<List<double>>();
    public List<NumberListGoo> results = new List<NumberListGoo>();
    public List<GH_Structure<IGH_Goo>> dataStructures = new List<GH_Structure<IGH_Goo>>();
    public List<List<double>> altValueSets = new List<List<double>>();
    public List<NumberListGoo> altResults = new List<NumberListGoo>();
    public List<GH_Structure<IGH_Goo>> altDataStructures = new List<GH_Structure<IGH_Goo>>();

    public List<double> trackedValues = new List<double>();

    public NumberListGoo currentResult = new NumberListGoo();
    public GH_Structure<IGH_Goo> outputData = new GH_Structure<IGH_Goo>();
    public List<object> outputObjects = new List<object>();

    public GalapagosSolution()
    {
    }

    public GalapagosSolution(string setupType, SolverSettings originalSettings, int iterations)
    {
        settings = originalSettings;
        // Fills slidersList and genePool, whose order fixes gene order everywhere else in the
        // class.
        originalSettings.CollectGenes(slidersList, genePool);
        int numSliders = slidersList.Count;
        int genePoolLength = genePool.Count;
        ResetOutputs();
        // totalDecimals sums the item counts of all gene lists, one gene per item; 2 sliders and
        // lists of 3 and 4 items give GeneCount 9.
        int totalDecimals = 0;
        for (int i = 0; i < genePoolLength; i++)
        {
            totalDecimals += genePool[i].Count;
        }
        GeneCount = numSliders + totalDecimals;
        ObjectiveCount = originalSettings.objectiveCount;
        Index = 0;
        Name = StringTable.Get(20011);
        UpperBounds = new double[GeneCount];
        LowerBounds = new double[GeneCount];
        for (int i = 0; i < numSliders; i++)
        {
            GH_NumberSlider sliderObj = slidersList[i];
            LowerBounds[i] = Convert.ToDouble(sliderObj.Slider.Minimum);
            UpperBounds[i] = Convert.ToDouble(sliderObj.Slider.Maximum);
        }
        // Gene-list genes follow the sliders, and all items of a list share that list's Minimum
        // and Maximum; in the example, genes 2-4 are list 0 and genes 5-8 are list 1.
        int counter = numSliders;
        for (int i = 0; i < genePoolLength; i++)
        {
            for (int j = 0; j < genePool[i].Count; j++)
            {
                GalapagosGeneListObject parameter = genePool[i];
                LowerBounds[counter] = Convert.ToDouble(parameter.Minimum);
                UpperBounds[counter] = Convert.ToDouble(parameter.Maximum);
                counter += 1;
            }
        }
        // An unmatched setupType assigns no factory and only writes a console message.
        if (setupType == StringTable.Get(20004))
        {
            Factory = new BinaryRealFactory(this);
            return;
        }
        else if (setupType == StringTable.Get(20017))
        {
            Factory = new DoubleGeneFactory(this);
            return;
        }
        else if (setupType == StringTable.Get(20020))
        {
            Factory = new CountedGeneFactory(this);
            return;
        }
        Console.WriteLine(StringTable.Get(19970) + setupType + StringTable.Get(19988));
    }

    public override void Evaluate(Individual individual)
    {
        int decodeStart = Environment.TickCount;

        this.outputObjects = new List<object>();
        this.currentResult = new NumberListGoo();
        this.trackedValues = new List<double>();

        // Set to true further down only when the solution yields a complete set of objectives.
        IsInitialized = false;

        GeneValueReader reader = new GeneValueReader(individual);
        double[] realParameters = new double[GeneCount];
        double[] rounded_realParameters = new double[GeneCount];

        int numSliders = slidersList.Count;
        List<int> doubleDecimalNumber = new List<int>();
        List<List<int>> indexTracker = new List<List<int>>();
        GalapagosGeneListObject iteratorInternalDoubleList = null;

        // Tranfer the list of Genepool to a collection of integers associated to their possitions.
        for (int j = 0; j < genePool.Count; j++)
        {
            for (int k = 0; k < genePool[j].Count; k++)
            {
                // Lookup tables are indexed by gene position minus numSliders and hold each list's
                // Decimals and the (list, item) pair; in the example, entry 3 is list 1, item 0.
                doubleDecimalNumber.Add(genePool[j].Decimals);
                List<int> indexItem = new List<int>();
                indexItem.Add(j);
                indexItem.Add(k);
                indexTracker.Add(indexItem);
            }
        }

        try
        {
            for (int j = 0; j < GeneCount; j++)
            {
                realParameters[j] = reader.GetValue(j);

                // If the gene that we are trating belongs to the sliders length.
                if (j < numSliders)
                {
                    try
                    {
                        // Integer, even and odd sliders get a whole number, and other sliders
                        // round to their decimal places, so 3.4567 with 2 places becomes 3.46.
                        if (slidersList[j].Slider.Type == GH_SliderAccuracy.Integer || slidersList[j].Slider.Type == GH_SliderAccuracy.Even
                            || slidersList[j].Slider.Type == GH_SliderAccuracy.Odd)
                        {
                            rounded_realParameters[j] = Math.Round(reader.GetValue(j));
                        }
                        else
                        {
                            rounded_realParameters[j] = Math.Round(reader.GetValue(j), slidersList[j].Slider.DecimalPlaces);
                        }

                        GH_NumberSlider sliderObj = slidersList[j];
                        decimal input_slider = Convert.ToDecimal(rounded_realParameters[j]);
                        slidersList[j].SetSliderValue(input_slider);
                        // ExpireSolution(false) only marks the slider as expired, and the single
                        // recompute happens at NewSolution. Any failure for one slider is
                        // swallowed and the loop moves on.
                        sliderObj.ExpireSolution(false);
                    }
                    catch
                    {
                    }
                    continue;
                }

                try
                {
                    int adjJ = j - numSliders;
                    // The value is rounded to the list's decimals and normalised against its
                    // bounds, so Minimum 0, Maximum 10 and value 2.5 set the item to 0.25. With
                    // equal bounds the decimal division throws, and the empty catch leaves that
                    // item unset.
                    rounded_realParameters[j] = Math.Round(reader.GetValue(j), doubleDecimalNumber[adjJ]);
                    iteratorInternalDoubleList = genePool[indexTracker[adjJ][0]];
                    decimal inputInternalDouble = (Convert.ToDecimal(rounded_realParameters[j]) - iteratorInternalDoubleList.Minimum) / (iteratorInternalDoubleList.Maximum - iteratorInternalDoubleList.Minimum);
                    iteratorInternalDoubleList.set_NormalisedValue(indexTracker[adjJ][1], inputInternalDouble);

                    iteratorInternalDoubleList.ExpireSolution(false);
                }
                catch { }
            }
        }
        catch { }
        // Holds the rounded values in gene order, whether or not writing each one succeeded.
        this.currentResult = new NumberListGoo(rounded_realParameters.ToList<double>());
        // Calculate the solution.
        long solveStart = Environment.TickCount;

        // One recompute serves all the inputs expired above, and its duration is added to
        // totalSolvingTime.
        Instances.ActiveCanvas.Document.NewSolution(false);

        settings.totalSolvingTime += Environment.TickCount - solveStart;

        long storeStart = Environment.TickCount;

        // Objectives are taken only when their count matches objectiveCount and no output name is
        // null; they are copied into individual.Values by position.
        if (settings.Objectives.Count == settings.objectiveCount && settings.outputNames.Contains(null) == false)
        {
            IsInitialized = true;
            try
            {
                for (int j = 0; j < settings.Objectives.Count; j++)
                {
                    individual.Values[j] = settings.Objectives[j];
                    trackedValues.Add(settings.Objectives[j]);
                }
                // When geometry is empty, outputData keeps the structure from the last reset or
                // from an earlier evaluation.
                if (settings.geometry.DataCount > 0)
                    outputData = new GH_Structure<IGH_Goo>(settings.geometry, false);
            }
            catch
            {
                // A failure while copying only shows a message, and IsInitialized stays true.
                MessageBox.Show(StringTable.Get(20064));
            }

        }
        else if (settings.HasErrors())
        {
            // Unusable evaluations are counted in nullObjCount. If the counts match and there are
            // no errors but an output name is null, all three branches are skipped and nothing is
            // counted.
            settings.nullObjCount += 1;
            IsInitialized = false;
        }
        else if (settings.Objectives.Count != settings.objectiveCount)
        {
            settings.nullObjCount += 1;
            IsInitialized = false;
        }

        // Count the execution time of grabbing data from WALLACEi.
        settings.totalStoreTime += Environment.TickCount - storeStart;

        // Measure the time in milliseconds of this simulation
        settings.era = Environment.TickCount - decodeStart;
        // era covers the whole evaluation in milliseconds, from gene decoding to storing.
        settings.Eras.Add(settings.era);

        // The mean of all eras is rounded to the nearest long, with ties going to even, so eras of
        // 100 and 101 give 100.
        settings._evaluationTime = Convert.ToInt64(settings.Eras.Average());
    }

    /// <summary>
    /// Clears the per-run collections, leaving the alt lists untouched.
    /// </summary>
    public void ResetOutputs()
    {
        valueSets = new List<List<double>>();
        results = new List<NumberListGoo>();
        dataStructures = new List<GH_Structure<IGH_Goo>>();

        this.trackedValues = new List<double>();
        this.currentResult = new NumberListGoo();
        this.outputObjects = new List<object>();
        this.outputData = new GH_Structure<IGH_Goo>();
    }
}

public class SolverWorker2
{
    private SolverSettings settings;
    public SolverWorker solver;
    public bool isEnabled;
    private double mutationRate;
    public long lastDuration;
    double crossoverRate = 0.9;
    double crossoverDistributionIndex = 20.0;
    double mutationDistributionIndex = 20.0;
    public string label = "";

    /// <summary>
    /// Takes rates and distribution indices from the settings; a MutationRate of 0 leaves
    /// mutationRate at its field default.
    /// </summary>
    public SolverWorker2(string[] geneScheme, GenomeDescriptor givenGenome, string opti_name, SolverSettings givenSettings)
    {
        GenomeDescriptor myGenome = givenGenome;
        settings = givenSettings;
        crossoverRate = givenSettings.CrossoverRate;
        crossoverDistributionIndex = givenSettings.CrossoverDistributionIndex;

        if (givenSettings.MutationRate != 0.0)
        {
            mutationRate = givenSettings.MutationRate;
        }
        mutationDistributionIndex = givenSettings.MutationDistributionIndex;

        Objective crossover;
        Objective mutation;
        Objective selection;
        Dictionary<string, object> options;
        Experiment experiment = null;

        solver = new SolverWorker(myGenome, givenSettings);
        solver.SetParameter(StringTable.Get(20040), givenSettings.GenerationSize);
        solver.SetParameter(StringTable.Get(20057), givenSettings.PopulationSize);

        // Crossover and mutation each get a fresh dictionary with the same two keys, rate and
        // distribution index, while selection is created with null options.
        options = new Dictionary<string, object>();
        options.Add(StringTable.Get(20138), crossoverRate);
        options.Add(StringTable.Get(20134), crossoverDistributionIndex);
        crossover = BarrierTerm.Create(StringTable.Get(20148), options);

        options = new Dictionary<string, object>();
        options.Add(StringTable.Get(20138), mutationRate);
        options.Add(StringTable.Get(20134), mutationDistributionIndex);
        mutation = MutationFactory.Create(StringTable.Get(20103), options);

        options = null;
        selection = ConstraintFactory.Create(StringTable.Get(20116), options);

        solver.SetObjective(StringTable.Get(20219), crossover);
        solver.SetObjective(StringTable.Get(20209), mutation);
        solver.SetObjective(StringTable.Get(20168), selection);
        solver.SetParameter(StringTable.Get(20166), experiment);
    }

    public void Run(BackgroundWorker worker, DoWorkEventArgs e)
    {
        long startTime = Environment.TickCount;
        solver.Solve(worker, e);
        // totalRunTime is overwritten with this run's duration, while the solving and storing
        // times are accumulated.
        settings.totalRunTime = Environment.TickCount - startTime;
    }
}
