/*
 * Runs a genetic search over a Grasshopper definition. It first evaluates an initial population
 * one individual at a time. Each later generation breeds offspring by selection, crossover and
 * mutation, merges them with the parents, and keeps atMax survivors by non-dominated fronts and
 * then crowding distance. The descriptor, cast to GalapagosSolution, is the evaluation context:
 * its trackedValues, currentResult, outputData and IsInitialized describe only the most recent
 * Evaluate call, so they must be read before the next one. Results leave through the shared
 * SolverSettings object (progress, time estimates, Pareto markers, all values and genomes) and
 * through BackgroundWorker progress reports, and helper methods turn first fronts into position
 * pairs or reorder records by weighted distance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

/// <summary>
/// Evaluation state lives in the descriptor cast to GalapagosSolution. The settings object carries
/// inputs such as the seed, sliders, gene pools and geometry, and also receives every output Solve
/// produces.
/// </summary>
public class SolverWorker : OptimizerBase
{
    /// <summary>
    /// Shared with the caller: Solve writes progress, time estimates, markers and result lists into
    /// it while running.
    /// </summary>
    private SolverSettings settings;
    public GalapagosSolution Component;
    public bool IsReady;
    /// <summary>
    /// Refilled from settings.GenePools in each generation before survivors' genomes are rounded,
    /// and supplies the decimal places for every gene after the sliders.
    /// </summary>
    private List<GalapagosComponents.GalapagosGeneListObject> geneLists = new List<GalapagosComponents.GalapagosGeneListObject>();
    /// <summary>
    /// Refilled from settings.Sliders in each generation. Slider j rounds genome value j, so the
    /// slider order must match the genome order.
    /// </summary>
    private List<Grasshopper.Kernel.Special.GH_NumberSlider> sliders = new List<Grasshopper.Kernel.Special.GH_NumberSlider>();

    /// <summary>
    /// The descriptor must really be a GalapagosSolution, or the cast below throws
    /// InvalidCastException.
    /// </summary>
    public SolverWorker(GenomeDescriptor descriptor, SolverSettings solverSettings) : base(descriptor)
    {
        this.settings = solverSettings;
      this.Descriptor = descriptor;
      this.Component = (GalapagosSolution) descriptor;
      // Copied once at construction, so later changes to solverSettings.isReady are not seen here.
      this.IsReady = solverSettings.isReady;
    }

    /// <summary>
    /// Returns the base class Result, while the useful output goes into settings. Control runs one
    /// initial-population loop, then a generational loop until progCount reaches totalSolutions or
    /// isRunning turns false.
    /// </summary>
    public override RecordList Solve(BackgroundWorker worker, DoWorkEventArgs eventArgs)
    {
        List<List<double>> generationResults = new List<List<double>>();
        var atMax = -1;
        var totalSolutions = -1;
        new GalapagosSolution();
        int progCount;
        int totCount;
        Experiment db1DataAccess = null;
        int generatedCountByFitAt98Percent;
        RecordList thisEvolutionResults;
        RecordList thisEvolutionHasMinCountResults;
        RecordList subSelectionResults;
        Objective mutation;
        Objective crossover;
        Objective selection;
        RankingSorter thisSubSelection = new RankingSorter();
        // A null worker is replaced by one that reports progress so the worker-guarded branches
        // still run. Nothing outside can cancel this local worker.
        if (worker == null)
        {
            worker = new BackgroundWorker { WorkerReportsProgress = true };
        }
        // Both counts start at -1 and keep that value if the read does not set them. The parameter
        // keys come from StringTable.
        ConfigReader.ReadInt(this.Parameters, StringTable.Get(18753), ref totalSolutions);
        ConfigReader.ReadInt(this.Parameters, StringTable.Get(18770), ref atMax);
        // Stays null when not read, which skips the 98 percent target check after each generation.
        ConfigReader.ReadExperiment(this.Parameters, StringTable.Get(18851), ref db1DataAccess);
        // thisEvolutionResults is the current population. thisEvolutionHasMinCountResults gathers
        // the individuals of the whole run for the final grid coordinates.
        thisEvolutionResults = new RecordList(atMax);
        progCount = 0;
        totCount = 0;
        int prog = 0;
        thisEvolutionHasMinCountResults = new RecordList(totalSolutions);
        generatedCountByFitAt98Percent = 0;
        // The three genetic operators are looked up in Objectives by string keys and applied
        // through Operate.
        mutation = this.Objectives[StringTable.Get(18872)];
        crossover = this.Objectives[StringTable.Get(18871)];
        selection = this.Objectives[StringTable.Get(18829)];
        // Seeded before any Individual is created, so the random draws made through RandomUtil
        // repeat for the same seed.
        RandomUtil.SetSeed(this.settings.RandomSeed);
        GalapagosSolution context = (GalapagosSolution) this.Descriptor;
        List<List<double>> thisSelectionGenomes = new List<List<double>>();
        List<List<double>> thisSelectionResultsSolutions = new List<List<double>>();
        var prevNoNewSols = 0;
        this.settings.isRunning = true;
        generationResults = new List<List<double>>();
        // Builds the initial population. Each i adds one successfully evaluated individual,
        // because the inner loop retries with fresh individuals until the context reports
        // IsInitialized.
        for (int i = 0; i < atMax; i++)
        {
            new List<List<double>>();
            if(worker != null)
            {
                if(worker.CancellationPending)
                {
                   eventArgs.Cancel = true;
                   this.settings.isRunning = false;
                   break;
                }
            }
            if (worker != null)
            {
                if (worker.WorkerReportsProgress)
                {
                    // When the worker does not report progress, no individual is created for this
                    // i.
                    var evaluated = false;
                    while (!evaluated)
                    {
                        // This break leaves only the retry loop. The check at the top of the next
                        // for iteration then ends the population loop.
                        if(worker.CancellationPending)
                        {
                           eventArgs.Cancel = true;
                           this.settings.isRunning = false;
                           break;
                        }
                        Individual individual = new Individual(Descriptor);
                        context.Evaluate(individual);
                        individual.Output = new GH_Structure<IGH_Goo>(settings.geometry, false);
                        // IsInitialized is read straight after Evaluate and tells whether that
                        // evaluation produced usable data. Failed results go to NullGenomes and
                        // the loop tries again.
                        evaluated = context.IsInitialized;
                        if (evaluated)
                        {
                            context.EvaluateConstraints(individual);
                            totCount++; //Increment Genome Idx Count
                            progCount++;
                            // The alt lists grow through the whole run in evaluation order, so the
                            // same index refers to the same record in all three.
                            context.altValueSets.Add(context.trackedValues);
                            context.altResults.Add(context.currentResult);
                            context.altDataStructures.Add(context.outputData);
                            thisEvolutionHasMinCountResults.TryAdd(individual);

                            thisEvolutionResults.TryAdd(individual); 
                            // Both branches record values and report progress. Only the last
                            // individual also passes generationResults as user state, so the
                            // listener gets the full first generation once; with atMax = 4,
                            // reports for i = 0..2 carry no state and i = 3 carries 4 rows.
                            if (i < atMax - 1)
                            {
                                generationResults.Add(context.trackedValues); 
                                // The remaining time is the per-evaluation time multiplied by the
                                // number of evaluations still to run.
                                this.settings.timeLeft = this.settings._evaluationTime*(totalSolutions - progCount);
                                this.settings.estimateTime = this.settings.FormatTime(this.settings.timeLeft);
                                // The float cast keeps the division from truncating to 0:
                                // progCount 3 of totalSolutions 40 gives 7.5, stored as 7 percent.
                                prog = (int) ((float) progCount/totalSolutions*100); 
                                worker.ReportProgress(prog); 
                            }
                            else if (i == atMax - 1)
                            {
                                generationResults.Add(context.trackedValues); 
                                this.settings.timeLeft = this.settings._evaluationTime*(totalSolutions - progCount);
                                this.settings.estimateTime = this.settings.FormatTime(this.settings.timeLeft);
                                prog = (int) ((float) progCount/totalSolutions*100); 
                                worker.ReportProgress(prog, generationResults); 
                            }
                        }

                        if (!evaluated)
                        {
                            this.settings.NullGenomes.Add(context.currentResult);
                        }

                    }

                }

            }

        }

        // Marks the first front of generation 0, because prevNoNewSols is still 0 here.
        // ResultPareto holds only the latest markers, while ResultMarkers collects them across
        // generations.
        this.settings.ResultPareto = this.FindPositionIndices(thisEvolutionResults, prevNoNewSols);
        for (var index = 0; index < this.settings.ResultPareto.Count(); index++)
        {
            this.settings.ResultMarkers.Add(this.settings.ResultPareto[index]);
        }
        // Starts as the initial population's values and is replaced by each generation's offspring
        // values later.
        this.settings.OffspringResults = this.ExtractValues(thisEvolutionResults);
        this.settings.AllResults = context.altValueSets;
        this.settings.AllGenomes = context.altResults;

        ////Start Auto-save Data to Grasshopper File
        if (settings.autoSave)
        {
            this.settings.document.AutoSave(GH_AutoSaveTrigger.solution_expired);
        }
        // prevNoNewSols works as the generation number passed to FindPositionIndices. It goes up
        // after each marking.
        prevNoNewSols++;
        ////End Auto-save Data to Grasshopper File

        while (progCount < totalSolutions && this.settings.isRunning)
        {
            // Collects only this generation's offspring. The parents stay in thisEvolutionResults
            // until the merge.
            subSelectionResults = new RecordList(atMax);
            Individual[] parents = new Individual[2];
            if (worker != null)
            {
                if (worker.WorkerReportsProgress)
                {
                   // An even atMax breeds atMax/2 pairs. An odd atMax breeds (atMax-1)/2 pairs
                   // plus one single child, so atMax = 7 gives 3 pairs and 1 child, 7 offspring in
                   // all.
                   if (atMax%2 == 0)
                   {
                      int h2;
                      h2 = atMax/2;
                      for (var iEvo = 0; iEvo < h2; iEvo++)
                      {
                         if(worker.CancellationPending)
                         {
                            eventArgs.Cancel = true;
                            this.settings.isRunning = false;
                            break;
                         }
                         // The budget is checked only before a pair starts, so a pair can pass it:
                         // with totalSolutions 41 and progCount 40, the pair leaves progCount at
                         // 42.
                         if (progCount < totalSolutions)
                         {
                            var PrimarySelectionisTrue = false;
                            var SecondarySelectionisTrue = false;
                            // Retries the whole pair, drawing new parents, until both children
                            // evaluate. A failed attempt adds nothing to subSelectionResults or
                            // progCount, but its failed results go to NullGenomes.
                            while (!PrimarySelectionisTrue || !SecondarySelectionisTrue)
                            {
                               if(worker.CancellationPending)
                               {
                                  eventArgs.Cancel = true;
                                  this.settings.isRunning = false;
                                  break;
                               }
                               // Parents are always drawn from the current population, not from
                               // offspring of this generation.
                               parents[0] = (Individual) selection.Operate(thisEvolutionResults);
                               parents[1] = (Individual) selection.Operate(thisEvolutionResults);
                               Individual[] offspring = (Individual[]) crossover.Operate(parents);
                                mutation.Operate(offspring[0]);
                                mutation.Operate(offspring[1]);
                                List<List<double>> thisSelectionGenomes1 = new List<List<double>>();
                                var thisSelectionResultsSolutions1 = new List<NumberListGoo>();
                                // Each child's tracked values and result are copied right after
                                // its own Evaluate, because the next Evaluate replaces the context
                                // state.
                                context.Evaluate(offspring[0]);
                                offspring[0].Output = new GH_Structure<IGH_Goo>(settings.geometry, false);
                                thisSelectionGenomes1.Add(context.trackedValues);
                                thisSelectionResultsSolutions1.Add(context.currentResult);
                                PrimarySelectionisTrue = context.IsInitialized;
                                if (!PrimarySelectionisTrue)
                                {
                                    this.settings.NullGenomes.Add(context.currentResult);
                                }
                                // Constraints run while the context still holds this child's
                                // evaluation. The second child's constraints run only once the
                                // pair is accepted.
                                context.EvaluateConstraints(offspring[0]);

                                context.Evaluate(offspring[1]);
                                offspring[1].Output = new GH_Structure<IGH_Goo>(settings.geometry, false);
                                thisSelectionGenomes1.Add(context.trackedValues);
                                thisSelectionResultsSolutions1.Add(context.currentResult);
                                SecondarySelectionisTrue = context.IsInitialized;
                                if (!SecondarySelectionisTrue)
                                {
                                    this.settings.NullGenomes.Add(context.currentResult);
                                }
                                if (PrimarySelectionisTrue && SecondarySelectionisTrue)
                                {
                                    subSelectionResults.TryAdd(offspring[0]);
                                    progCount++;
                                    this.settings.timeLeft = this.settings._evaluationTime*(totalSolutions - progCount);
                                    this.settings.estimateTime = this.settings.FormatTime(this.settings.timeLeft);
                                    prog = (int) ((float) progCount/totalSolutions*100);
                                    worker.ReportProgress(prog);
                                    subSelectionResults.TryAdd(offspring[1]);
                                    progCount++;
                                    // For the last pair, the second child has no report of its own
                                    // here. The per-generation report near the end of the loop
                                    // covers it.
                                    if (iEvo < h2 - 1)
                                    {
                                        this.settings.timeLeft = this.settings._evaluationTime*(totalSolutions - progCount);
                                        this.settings.estimateTime = this.settings.FormatTime(this.settings.timeLeft);
                                        prog = (int) ((float) progCount/totalSolutions*100);
                                        worker.ReportProgress(prog); 
                                    }
                                    context.EvaluateConstraints(offspring[1]);
                                }
                            }
                         }
                      }
                   }
                   else
                  {
                    int h2;
                    // Pairs for odd atMax. The remaining slot is filled by the single child bred
                    // after this loop.
                    h2 = (atMax - 1)/2;
                    for (var iEvo = 0; iEvo < h2; iEvo++)
                    {
                        if(worker.CancellationPending)
                        {
                           eventArgs.Cancel = true;
                           this.settings.isRunning = false;
                           break;
                        }
                        if (progCount < totalSolutions)
                        {
                            var PrimarySelectionisTrue = false;
                            var SecondarySelectionisTrue = false;
                            while (!PrimarySelectionisTrue || !SecondarySelectionisTrue)
                            {
                               if(worker.CancellationPending)
                               {
                                  eventArgs.Cancel = true;
                                  this.settings.isRunning = false;
                                  break;
                               }
                               parents[0] = (Individual) selection.Operate(thisEvolutionResults);
                                parents[1] = (Individual) selection.Operate(thisEvolutionResults);
                                Individual[] offspring = (Individual[]) crossover.Operate(parents);
                                mutation.Operate(offspring[0]);
                                mutation.Operate(offspring[1]);
                                List<List<double>> thisSelectionGenomes1 = new List<List<double>>();
                                List<NumberListGoo> thisSelectionResultsSolutions1 =
                                  new List<NumberListGoo>();
                                List<GH_Structure<IGH_Goo>> thisSelectionSolutionObj = new List<GH_Structure<IGH_Goo>>();

                                context.Evaluate(offspring[0]);
                                offspring[0].Output = new GH_Structure<IGH_Goo>(settings.geometry, false);
                                offspring[0].Output = new GH_Structure<IGH_Goo>(context.outputData, false);
                                thisSelectionGenomes1.Add(context.trackedValues);
                                thisSelectionResultsSolutions1.Add(context.currentResult);
                                // Output structures are gathered only when settings.geometry holds
                                // data. These lists last for one attempt only.
                                if (settings.geometry.DataCount > 0)
                                {
                                    thisSelectionSolutionObj.Add(context.outputData);
                                }
                                PrimarySelectionisTrue = context.IsInitialized;
                                if (!PrimarySelectionisTrue)
                                {
                                    this.settings.NullGenomes.Add(context.currentResult);
                                }
                                context.EvaluateConstraints(offspring[0]);

                                context.Evaluate(offspring[1]);
                                offspring[1].Output = new GH_Structure<IGH_Goo>(settings.geometry, false);
                                thisSelectionGenomes1.Add(context.trackedValues);
                                thisSelectionResultsSolutions1.Add(context.currentResult);
                                if (settings.geometry.DataCount > 0)
                                {
                                    thisSelectionSolutionObj.Add(context.outputData);
                                }
                                SecondarySelectionisTrue = context.IsInitialized;
                                if (!SecondarySelectionisTrue)
                                {
                                    this.settings.NullGenomes.Add(context.currentResult);
                                }
                                if (PrimarySelectionisTrue && SecondarySelectionisTrue)
                                {
                                    subSelectionResults.TryAdd(offspring[0]);
                                    progCount++;
                                    this.settings.timeLeft = this.settings._evaluationTime*(totalSolutions - progCount);
                                    this.settings.estimateTime = this.settings.FormatTime(this.settings.timeLeft);
                                    prog = (int) ((float) progCount/totalSolutions*100); 
                                    worker.ReportProgress(prog); 
                                    subSelectionResults.TryAdd(offspring[1]);
                                    progCount++;
                                    this.settings.timeLeft = this.settings._evaluationTime*(totalSolutions - progCount);
                                    this.settings.estimateTime = this.settings.FormatTime(this.settings.timeLeft);
                                    prog = (int) ((float) progCount/totalSolutions*100); 
                                    worker.ReportProgress(prog); 
                                    context.EvaluateConstraints(offspring[1]);
                                }
                            }
                        }
                    }
                    // At this level the break leaves the generational while loop directly,
                    // skipping survivor selection.
                    if(worker.CancellationPending)
                    {
                       eventArgs.Cancel = true;
                       this.settings.isRunning = false;
                       break;
                    }
                    // Only the first crossover child is mutated, evaluated and kept. The second
                    // child is dropped.
                    if (progCount < totalSolutions)
                    {
                        var PrimarySelectionisTrue = false;
                        Individual[] offspring = new Individual[2];
                        while (!PrimarySelectionisTrue)
                        {
                            if(worker.CancellationPending)
                            {
                               eventArgs.Cancel = true;
                               this.settings.isRunning = false;
                               break;
                            }
                            parents[0] = (Individual) selection.Operate(thisEvolutionResults);


                            parents[1] = (Individual) selection.Operate(thisEvolutionResults);
                            offspring = (Individual[]) crossover.Operate(parents);
                            
                            mutation.Operate(offspring[0]); 

                            context.Evaluate(offspring[0]);
                            offspring[0].Output = new GH_Structure<IGH_Goo>(settings.geometry, false);
                            PrimarySelectionisTrue = context.IsInitialized;
                            if (!PrimarySelectionisTrue)
                            {
                                this.settings.NullGenomes.Add(context.currentResult);
                            }
                        }
                        // The retry loop ends on success or on a cancel break, and this check
                        // keeps an unevaluated child out of the offspring.
                        if (PrimarySelectionisTrue)
                        {
                            progCount++;
                            subSelectionResults.TryAdd(offspring[0]);
                            context.EvaluateConstraints(offspring[0]);
                        }
                    }
                   }
                   // Replaces OffspringResults with the values of this generation's offspring
                   // only.
                   this.settings.OffspringResults = this.ExtractValues(subSelectionResults);
                }
           }

            // Merges parents and offspring and splits them into fronts. Whole fronts are copied in
            // order while they fit in the remaining slots; with atMax 10 and fronts of 4, 5 and 3,
            // the first two fit and leave 1 slot, and the loop stops holding the third front.
            FrontSplitter subSelectionResults1 = new FrontSplitter(thisEvolutionResults.Combine(subSelectionResults));
            var subResultsCount = atMax;
            var NumSelect = 0;
            // Cleared only after the merged set is built, so the parents still compete with their
            // offspring.
            thisEvolutionResults.Clear();
            RecordList thisSubSelection1 = subSelectionResults1.GetFront(NumSelect);
            while (subResultsCount > 0 && subResultsCount >= thisSubSelection1.GetCount())
            {
                // Cancellation here only sets the flags. Selection finishes, and the while
                // condition ends the run because isRunning is false.
                if(worker.CancellationPending)
                {
                   eventArgs.Cancel = true;
                   this.settings.isRunning = false;
                }
                // Each front is sorted with the objective count before it is copied into the new
                // population.
                thisSubSelection.Sort(thisSubSelection1, context.ObjectiveCount);
                for (int x = 0; x < thisSubSelection1.GetCount(); x++)
                {
                    Individual individual = thisSubSelection1.GetAt(x);
                    thisEvolutionResults.TryAdd(individual);
                    totCount++;
                }

                subResultsCount = subResultsCount - thisSubSelection1.GetCount();
                NumSelect++;
                if (subResultsCount > 0)
                {
                    thisSubSelection1 = subSelectionResults1.GetFront(NumSelect);
                }
            }


            // A front that does not fit is sorted by CrowdingDistanceComparer, and only its first
            // subResultsCount members are kept: 1 of 3 in the example above.
            if (subResultsCount > 0)
            {
                if(worker.CancellationPending)
                {
                   eventArgs.Cancel = true;
                   this.settings.isRunning = false;
                }
                thisSubSelection.Sort(thisSubSelection1, context.ObjectiveCount);
                thisSubSelection1.SortBy(new CrowdingDistanceComparer());
                for (int x = 0; x < subResultsCount; x++)
                {
                    Individual individual = thisSubSelection1.GetAt(x);
                    thisEvolutionResults.TryAdd(individual);
                    totCount++;
                }
                subResultsCount = 0;
            }

            if (db1DataAccess != null)
            {
                // Records the evaluation count at the first generation whose measure reaches 98
                // percent of the target. Once it is non-zero it is never overwritten.
                if (generatedCountByFitAt98Percent == 0)
                {
                    if (db1DataAccess.Measure(thisEvolutionResults) >=
                        0.98*db1DataAccess.Target)
                    {
                        generatedCountByFitAt98Percent = progCount;
                    }
                }
            }
            generationResults = new List<List<double>>();

            // Copied each generation so rounding uses the sliders and gene pools currently held in
            // settings.
            this.sliders = new List<Grasshopper.Kernel.Special.GH_NumberSlider>(this.settings.Sliders);
            this.geneLists = new List<GalapagosComponents.GalapagosGeneListObject>(this.settings.GenePools);
            try
            {
                // Reads atMax survivors by position. Any exception in this loop stops the
                // recording for this generation and becomes an error runtime message.
                for (var i = 0; i < atMax; i++)
                {
                    Individual individual = thisEvolutionResults.GetAt(i);
                    GeneValueReader reader = new GeneValueReader(individual);
                    List<double> thisGenome = new List<double>();
                    List<int> theseDecimals = new List<int>();
                    List<List<int>> theseIndex = new List<List<int>>();
                    // Adds one decimals entry per gene across all gene lists, in list order, so
                    // gene k after the sliders uses theseDecimals[k].
                    for (int g = 0; g < geneLists.Count; g++)
                    {
                        for (int j = 0; j < geneLists[g].Count; j++)
                        {
                            theseDecimals.Add(geneLists[g].Decimals);
                            var thisIndex = new List<int>();
                            thisIndex.Add(g);
                            thisIndex.Add(j);
                            theseIndex.Add(thisIndex);
                        }
                    }

                    var numSliders = sliders.Count;
                    // Genome values list sliders first and then genes. With 2 sliders and 3 genes,
                    // j = 0 and 1 use the sliders and j = 2..4 use theseDecimals[0..2].
                    for (int j = 0; j < reader.GetCount(); j++)
                    {
                        double rounded;
                        if (j < numSliders)
                        {
                            // Integer, even and odd sliders round to whole numbers, and other
                            // sliders round to their decimal places. Math.Round rounds halves to
                            // even by default, so 2.5 becomes 2.
                            if (sliders[j].Slider.Type == Grasshopper.GUI.Base.GH_SliderAccuracy.Integer || sliders[j].Slider.Type == Grasshopper.GUI.Base.GH_SliderAccuracy.Even ||
                                sliders[j].Slider.Type == Grasshopper.GUI.Base.GH_SliderAccuracy.Odd)
                            {
                                rounded = Math.Round(reader.GetValue(j));
                            }
                            else
                            {
                                rounded = Math.Round(reader.GetValue(j), sliders[j].Slider.DecimalPlaces);
                            }
                        }
                        else
                        {
                            int geneIndex = j - numSliders;
                            rounded = Math.Round(reader.GetValue(j), theseDecimals[geneIndex]);
                        }
                        thisGenome.Add(rounded);
                    }

                    // In this loop altResults gets the rounded genome while altValueSets gets the
                    // raw Values, keeping both lists aligned by index.
                    context.altResults.Add(new NumberListGoo(thisGenome));
                    generationResults.Add(individual.Values.ToList());
                    context.altValueSets.Add(individual.Values.ToList());
                    // Each generation's survivors are added to the run-wide set that the final
                    // grid coordinates are computed from.
                    thisEvolutionHasMinCountResults.TryAdd(individual);
                    try
                    {
                        // A failure here affects only this individual's output structure. It is
                        // reported and the loop goes on.
                        context.altDataStructures.Add(individual.Output);
                    }
                    catch (Exception exception2)
                    {
                        var thisMessage2 = StringTable.Get(18843) + exception2.Message;
                        this.settings.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, thisMessage2);
                    }
                }
            }
            catch (Exception exception)
            {
                var thisMessage = StringTable.Get(18917) + exception.Message;
                this.settings.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, thisMessage);
            }


            this.settings.timeLeft = this.settings._evaluationTime*(totalSolutions - progCount);
            this.settings.estimateTime = this.settings.FormatTime(this.settings.timeLeft);
            prog = (int) ((float) progCount/totalSolutions*100);
            // One report per generation carries all survivors' values as user state.
            worker.ReportProgress(prog, generationResults);

            // Marks the current population's first front, tagged with this generation's number.
            this.settings.ResultPareto = this.FindPositionIndices(thisEvolutionResults, prevNoNewSols);
            for (var index = 0; index < this.settings.ResultPareto.Count(); index++)
            {
                this.settings.ResultMarkers.Add(this.settings.ResultPareto[index]);
            }
            this.settings.AllResults = context.altValueSets;
            this.settings.AllGenomes = context.altResults;

            ////Start Auto-save Data to Grasshopper File
            if (settings.autoSave)
            {
                this.settings.document.AutoSave(GH_AutoSaveTrigger.solution_expired);
            }
            prevNoNewSols++; 
            ////End Auto-save Data to Grasshopper File
        }

        // Grid coordinates are computed over the individuals gathered across the whole run, not
        // only the final population.
        this.settings.paretoSolutions = this.ToGridCoordinates(thisEvolutionHasMinCountResults);
        /////////////////////////////////////////// Start Prepare to Return Results
        return Result;
        /////////////////////////////////////////// End Prepare to Return Results
    }


    /// <summary>
    /// Pairs the generation number with the position in results of each first-front member.
    /// Matching is by reference: a front {A, C} in results [A, B, C] at generation 3 gives
    /// [[3,0],[3,2]].
    /// </summary>
    public List<List<int>> FindPositionIndices(RecordList results, int generation)
    {
        List<List<int>> thisResultOrderedShift = new List<List<int>>();
        var thisSelectionResultsSolutions = new List<List<double>>();
        FrontSplitter subSelectionResults1 = new FrontSplitter(results);
        var subResultsIdx = 0;
        RecordList thisSubSelection = subSelectionResults1.GetFront(subResultsIdx);
        for (int s = 0; s < thisSubSelection.GetCount(); s++)
        {
            Individual iEvo = thisSubSelection.GetAt(s);
            for (int j = 0; j < results.GetCount(); j++)
            {
                if (ReferenceEquals(iEvo, results.GetAt(j)))
                {
                    List<int> resultsOutput = new List<int>();
                    resultsOutput.Add(generation);
                    resultsOutput.Add(j);
                    thisResultOrderedShift.Add(resultsOutput);
                }
            }
        }


        return thisResultOrderedShift;
    }

    /// <summary>
    /// Finds the index in results.Items of each first-front member (IndexOf gives the first match),
    /// removes duplicates, and splits each index by GenerationSize into a generation number and a
    /// position: with GenerationSize 20, index 47 becomes [2,7]. A GenerationSize of 0 makes the
    /// integer division throw DivideByZeroException.
    /// </summary>
    public List<List<int>> ToGridCoordinates(RecordList results)
    {
        var allItems = results.Items;
        var thisSelectionResultsSolutions = new List<List<double>>();
        FrontSplitter splitter = new FrontSplitter(results);
        var firstFront = splitter.GetFront(0).Items.ToList();
        var evolutionNumberNIndex = new List<List<int>>(firstFront.Count());
        var allThisRsltsCounter = new List<int>();
        for (int e = 0; e < firstFront.Count(); e++)
        {
            allThisRsltsCounter.Add(allItems.IndexOf(firstFront[e]));
        }
        var filteredVals = allThisRsltsCounter.Distinct().ToList();
        for (int f = 0; f < filteredVals.Count(); f++)
        {
            var quotient = filteredVals[f]/this.settings.GenerationSize; 
            var remainder = filteredVals[f]%this.settings.GenerationSize;
            evolutionNumberNIndex.Add(new List<int> {quotient, remainder});
        }
        return evolutionNumberNIndex;
    }

    /// <summary>
    /// Computes the same front-to-grid pairs as ToGridCoordinates, using GenerationSize for the
    /// split.
    /// </summary>
    public List<List<int>> ToGridCoordinatesFor(RecordList results, int generation)
    {
        var allItems =
            results.Items;
        var thisSelectionResultsSolutions = new List<List<double>>();
        FrontSplitter splitter = new FrontSplitter(results);
        var firstFront = splitter.GetFront(0).Items.ToList();
        var evolutionNumberNIndex = new List<List<int>>(firstFront.Count());
        var allThisRsltsCounter = new List<int>();
        for (int e = 0; e < firstFront.Count(); e++)
        {
            allThisRsltsCounter.Add(allItems.IndexOf(firstFront[e]));
        }
        var filteredVals = allThisRsltsCounter.Distinct().ToList();
        for (int f = 0; f < filteredVals.Count(); f++)
        {
            var quotient = filteredVals[f]/this.settings.GenerationSize;
            var remainder = filteredVals[f]%this.settings.GenerationSize;
            evolutionNumberNIndex.Add(new List<int> {quotient, remainder});
        }
        return evolutionNumberNIndex;
    }


    /// <summary>
    /// Copies each individual's Values into a new list, one row per individual in list order.
    /// </summary>
    public List<List<double>> ExtractValues(RecordList results)
    {
        var thisComponentGenome = new List<List<double>>();
        for (int i = 0; i < results.GetCount(); i++)
        {
            thisComponentGenome.Add(results.GetAt(i).Values.ToList());
        }
        return thisComponentGenome;
    }

    /// <summary>
    /// order[k] gives the old index of the record placed at position k, so order [2,0,1] turns
    /// [A,B,C] into [C,A,B]. The snapshot is taken before Clear, so the indices refer to the old
    /// order.
    /// </summary>
    private void Reorder(List<int> order, RecordList results)
    {
        var thisSelectionResultsSolutionsClone = new List<Individual>(results.Items);

        var thisUOrderShifted =
            order.Select(k => thisSelectionResultsSolutionsClone[k]).ToList();
        results.Clear();
        foreach (var x in thisUOrderShifted)
        {
            results.TryAdd(x);
        }
    }

    /// <summary>
    /// Transposes rectangular rows into columns: [[1,2],[3,4],[5,6]] becomes [[1,3,5],[2,4,6]]. The
    /// column count comes from rows[0], so an empty rows list throws.
    /// </summary>
    private List<List<double>> ToColumns(List<List<double>> rows)
    {
        List<List<double>> columns = new List<List<double>>();
        for (int c = 0; c < rows[0].Count(); c++)
        {
            List<double> column = new List<double>();
            for (int r = 0; r < rows.Count(); r++)
            {
                column.Add(rows[r][c]);
            }
            columns.Add(column);
        }
        return columns;
    }


    /// <summary>
    /// Maps each column linearly from its own min..max onto targetMax[e]..targetMin[e], so the
    /// lowest value becomes targetMax[e]: column [2,4,6] with targets 0.5 and 0 becomes
    /// [0.5,0.25,0]. A constant column divides 0 by 0 and gives NaN.
    /// </summary>
    private List<List<double>> RemapColumns(List<List<double>> columns,
        List<double> targetMax, List<double> targetMin)
    {
        List<List<double>> remapped = new List<List<double>>();
        for (int e = 0; e < columns.Count; e++)
        {
            remapped.Add(columns[e].Select(f => this.Interpolate(columns[e].Min(), columns[e].Max(), targetMax[e], targetMin[e], f)).ToList());
        }
        return remapped;
    }

    /// <summary>
    /// Linear interpolation: a source range of 2..6, a target of 0.5..0 and a value of 4 give 0.5 +
    /// (-0.5)*0.5 = 0.25.
    /// </summary>
    private double Interpolate(double sourceMin, double sourceMax, double targetStart, double targetEnd, double value)
    {
        return (targetStart + (targetEnd - targetStart)*((value - sourceMin)/(sourceMax - sourceMin)));
    }

    /// <summary>
    /// Returns a list of zeros as long as values, used as the upper end of each remapped range.
    /// </summary>
    private List<double> CreateZeros(List<double> values)
    {
        var zeros = new List<double>();
        for (int i = 0; i < values.Count(); i++)
        {
            zeros.Add(0);
        }
        return zeros;
    }

    /// <summary>
    /// Copies the doubles into a new list of the same length and order.
    /// </summary>
    private List<double> CopyValues(List<double> values)
    {
        var copy = new List<double>();
        for (int i = 0; i < values.Count(); i++)
        {
            copy.Add(values[i]);
        }
        return copy;
    }

    /// <summary>
    /// Reverses ToColumns. The row count comes from columns[0], so all columns must be that long.
    /// </summary>
    private List<List<double>> ToRows(List<List<double>> columns)
    {
        var rows = new List<List<double>>();
        for (int i = 0; i < columns[0].Count(); i++)
        {
            rows.Add(new List<double>());
        }
        for (int j = 0; j < columns.Count(); j++)
        {
            for (int k = 0; k < columns[j].Count(); k++)
            {
                rows[k].Add(columns[j][k]);
            }
        }


        return rows;
    }

    /// <summary>
    /// Counts entries equal to 1. No positive double is smaller than double.Epsilon, so only an
    /// exact 1.0 counts: [1, 0.5, 1] gives 2.
    /// </summary>
    private int CountOnes(List<double> values)
    {
        var bools = new List<int>();
        for (int i = 0; i < values.Count(); i++)
        {
            var value = values[i];
            double reference = 1;
            if (Math.Abs(value - reference) < double.Epsilon)
            {
                bools.Add(1);
            }
            else
            {
                bools.Add(0);
            }
        }
        int count = bools.Sum();
        return count;
    }

    /// <summary>
    /// Returns each vector's Euclidean length: [3,4] gives 5.
    /// </summary>
    private List<double> ComputeNorms(List<List<double>> vectors)
    {
        var returnList = new List<double>();
        foreach (var vector in vectors)
        {
            double v = 0;
            for (int i = 0; i < vector.Count(); i++)
            {
                v += Math.Pow(vector[i], 2); ;
            }
            returnList.Add(Math.Sqrt(v));
        }
        return returnList;
    }

    /// <summary>
    /// When every weight is exactly 1, results stay as they are. Otherwise each value column is
    /// remapped so its lowest value becomes that column's weight and its highest becomes 0, and
    /// records are reordered by ascending length of their remapped row. There must be at least one
    /// weight per value column.
    /// </summary>
    private void SortByWeightedDistance(RecordList results, List<double> weights)
    {
        int onesCount = CountOnes(weights);
        int weightCount = weights.Count();

        if (onesCount != weightCount)
        {
            List<List<double>> values = new List<List<double>>(this.ExtractValues(results));
            List<List<double>> columns = new List<List<double>>(this.ToColumns(values));
            List<List<double>> remapped = new List<List<double>>(this.RemapColumns(columns, this.CopyValues(weights), this.CreateZeros(weights)));
            List<List<double>> rows = new List<List<double>>(this.ToRows(remapped));
            // Pairs each norm with its original index and sorts by norm. OrderBy is stable, so
            // tied records keep their order, and the resulting index list feeds Reorder.
            List<int> order = new List<double>(this.ComputeNorms(rows))
                .Select((d1, Idx) => new KeyValuePair<double, int>(d1, Idx))
                .OrderBy(pair => pair.Key)
                .Select(pair => pair.Value)
                .ToList();
            this.Reorder(order, results);
        }
    }
}
