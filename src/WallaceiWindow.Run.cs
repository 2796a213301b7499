/*
 * Drives an optimisation run from the window. OnStartClicked validates the settings fields, copies
 * them into calibration, resets every chart, table and counter, then starts backgroundWorker.
 * OnWorkerProgressChanged takes progress reports whose UserState holds the solutions so far as
 * rows of objective values; it advances the solution and generation counters, normalises the
 * objectives and redraws whichever live views are ticked. selectedRanks, objectiveMatrix,
 * currentSolution and currentGeneration are shared by these handlers, so Start must clear them
 * before the first report arrives. Reset restores the default settings and clears the same state,
 * while the population and Pareto buttons redraw the 3D view from calibration.AllResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WALLACEI
{
    public partial class WallaceiWindow
    {
        /// <summary>
        /// Results updating based on the response
        /// A chart series will be added for each objective
        /// </summary>
        void OnWorkerProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

            // Starts as an empty list so a report without UserState still passes the null test
            // below and advances the counters, but skips all drawing because Count is zero.
            List<List<double>> responses = new List<List<double>>();
            if (e.UserState != null)
            {
                // UserState must be a List<List<double>> with one row per solution and one value
                // per objective; any other type throws InvalidCastException here.
                responses = (List<List<double>>)e.UserState;                 //results accumulate at each iteration
            }

            progressBar.Value = (Convert.ToDouble(e.ProgressPercentage));
            // TickCount is in milliseconds; subtracting simulationTime, set when Start was
            // clicked, gives the elapsed run time shown below.
            long now = Environment.TickCount;                         //noted down the worker update time
            List<List<double>> responsesFT = new List<List<double>>();
            List<List<double>> responsesFTT = new List<List<double>>();
            List<List<double>> Results_Transpose1 = new List<List<double>>();
            // Shows the counters as they stood before this report is counted, since they are
            // advanced further down.
            tab1_CtrPanel_CurrentGen.Text = currentSolution.ToString() + '/' + currentGeneration.ToString();
            tab1_CtrPanel_EstimTime.Text = calibration.estimateTime;
            tab1_CtrPanel_EvalTime.Text = FormatElapsedTime(calibration._evaluationTime);
            tab1_CtrPanel_ParetoFront.Text = calibration.ResultPareto.Count().ToString();
            tab1_CtrPanel_SimTime.Text = FormatElapsedTime(now - simulationTime);

            tab1_NoNull.Text = calibration.nullObjCount.ToString();
            // The indicator is only turned red here; this handler never sets it back when the
            // count is zero.
            if(calibration.nullObjCount > 0)
            {
                tab1_nullIndicator.Fill = System.Windows.Media.Brushes.Red;
            }

            if (responses != null)
            {
                // Each report counts as one evaluated solution. Example: with GenerationSize 100,
                // the 100th report brings currentSolution to 100, which wraps to 0 and raises
                // currentGeneration by one.
                currentSolution++;
                if (currentSolution == calibration.GenerationSize)
                {
                    currentSolution = 0;
                    currentGeneration++;
                }

                if (responses.Count() != 0)
                {
                    /// <summary>
                    /// Clone previous solutions to vairable responsesCopy
                    /// </summary>
                    List<List<double>> responsesCopy = new List<List<double>>();
                    // Deep copy, row by row: the single-objective case below appends to these rows
                    // and objectiveMatrix keeps them, so copying stops those changes from reaching
                    // the lists held in UserState.
                    for (int n = 0; n < responses.Count(); n++)
                    {
                        responsesCopy.Add(new List<double>());
                        for (int y = 0; y < responses[n].Count(); y++)
                        {
                            responsesCopy[n].Add(responses[n][y]);
                        }
                    }

                    /// <summary>
                    /// Add objectives to the boudary layer arrary
                    /// </summary> 
                    parallelCoordinatePlot.Clear();
                    TrimVisuals(helixToolKitMain, calibration.objectiveCount);
                    // Builds one empty column per objective and appends one zero per objective to
                    // selectedRanks; only the first objectiveCount entries of selectedRanks are
                    // ever read or incremented, so the appended zeros stay at zero.
                    for (int i = 0; i < calibration.objectiveCount; i++) // initial boudary array
                    {
                       Results_Transpose1.Add(new List<double>());
                       selectedRanks.Add(0);
                    }
                    for (int n = 0; n < responses.Count(); n++)               //same loop as above for transposing
                    {
                        for (int y = 0; y < responses[n].Count(); y++)
                        {
                            // Turns solution rows into objective columns; a row longer than
                            // objectiveCount would index past Results_Transpose1 and throw.
                            Results_Transpose1[y].Add(responses[n][y]);
                        }
                    }

                    for (int i = 0; i < Results_Transpose1.Count(); i++)             //loop for each objective                        
                    {
                        // Scales each objective by its own mean so objectives of different
                        // magnitudes share one view. Example: values 2, 4 and 6 have mean 4 and
                        // become 0.5, 1 and 1.5. A mean of zero gives infinity or NaN rather than
                        // an exception, since this is double division.
                        responsesFT.Add(Results_Transpose1[i].Select(x => x / (Results_Transpose1[i].Average())).ToList());  //objective value a over average of a
                    }
                    // Back to one row per solution, so each row becomes one point or one line.
                    responsesFTT = TransposeMatrix(responsesFT);                              // transpose it for population view (population, objectives)

                    if ((this.tab1_OSDynamic.IsChecked == true))                  //update objective space
                    {
                        foreach (List<double> point in responsesFTT)
                            AddPointBox(point);

                    }

                    if ((this.tab1_ParetoDynamic.IsChecked == true))
                    {
                        AddParetoBoxes(calibration.ResultPareto, responsesFTT);
                    }

                    if ((this.tab1_SdDynamic.IsChecked == true))
                    {
                        for (int p = 0; p < Results_Transpose1.Count(); p++)             //each objective
                        {

                            List<double> upper;           //Result_Transpose1[p] is from each objective
                            List<double> lower;

                            // The standard deviation is taken from the raw, unnormalised column
                            // for both calls.
                            upper = CreateOffsetValues(CalculateStandardDeviation(Results_Transpose1[p]), Results_Transpose1[p]);
                            lower = CalculateGaussianDensity(upper, CalculateStandardDeviation(Results_Transpose1[p]), Results_Transpose1[p]);

                            // selectedRanks[p] equals the number of data-bearing reports handled
                            // since Start before this one, so each series is tagged with its
                            // report index.
                            AddPointSeries(SdCharts[p], upper, lower, selectedDimension, selectedRanks[p]);

                            // Caps the chart at 50 series by dropping the one at index 1, so the
                            // series at index 0 stays and the oldest of the rest goes first.
                            if (SdCharts[p].Series.Count() > 50)
                            {
                                SdCharts[p].Series.RemoveAt(1);
                            }
                        }
                    }

                    if ((this.tab1_PcpDynamic.IsChecked == true))
                    {
                        // Both the normalised row and the raw copy get the extra value, so raw
                        // rows stored in objectiveMatrix keep the same width as later copies.
                        if (calibration.objectiveCount == 1)
                        {
                            //special case for PCP if objectives is only 1
                            //duplicate it so it can be looped by the number (2) it needs
                            for (int i = 0; i < responsesFTT.Count(); i++)
                            {
                                responsesFTT[i].Add(responsesFTT[i][0]);
                                responsesCopy[i].Add(responsesCopy[i][0]);
                            }
                        }
                        // On the first data report after Start, its raw rows become the reference
                        // set and its normalised rows are drawn directly.
                        if (selectedRanks[0] == 0)  // if the layer added is 0 or first iteration
                        {
                            // The new List copies only the outer list; its rows are the same lists
                            // as in responsesCopy.
                            objectiveMatrix = new List<List<double>>(responsesCopy);
                            foreach (List<double> responseList in responsesFTT)         //add multi lists to pcp
                            {
                                AddLineSeries(parallelCoordinatePlot, responseList, selectedDimension, selectedRanks[0]);
                            }
                        }
                        else if (selectedRanks[0] > 0)
                        {

                            // objectiveMatrix is assigned only in the branch above, so it keeps
                            // the first report's rows and every later report is combined with that
                            // same set.
                            List<List<double>> temporaryResult = new List<List<double>>(objectiveMatrix);
                            List<List<double>> responseListcon = temporaryResult.Concat(responsesCopy).ToList();

                            // Stored and new rows are joined before scaling so MapRowsWithRange,
                            // given 10.0 and 1.0, handles both on one scale per objective column.
                            List<List<double>> columns = TransposeMatrix(responseListcon);
                            List<List<double>> mappedColumns = MapRowsWithRange(columns, 10.0, 1.0);
                            List<List<double>> solutionRankedList = TransposeMatrix(mappedColumns);
                            List<List<double>> newResult = new List<List<double>>();
                            List<List<double>> allPop = new List<List<double>>();


                            // Rows after the stored ones are the new solutions. Example: 100
                            // stored and 100 new rows give indices 100 to 199 here and 0 to 99 in
                            // the next loop.
                            for (int i = temporaryResult.Count(); i < solutionRankedList.Count(); i++)
                            {
                                newResult.Add(solutionRankedList[i]);

                            }
                            for (int i = 0; i < temporaryResult.Count(); i++)
                            {

                                allPop.Add(solutionRankedList[i]);

                            }

                            foreach (List<double> responseList in newResult)         //add multi lists to pcp
                            {
                                AddLineSeries(parallelCoordinatePlot, responseList, selectedDimension, selectedRanks[0]);
                            }
                            foreach (List<double> responseList2 in allPop)         //add multi lists to pcp
                            {
                                // Stored solutions are drawn with the fixed arguments 255 and 1
                                // rather than the current dimension and rank.
                                AddLineSeries(parallelCoordinatePlot, responseList2,255, 1);
                            }

                        }
                    }

                    // Counts this report; the next one takes the else branch above because
                    // selectedRanks[0] is then above zero.
                    for (int i = 0; i < calibration.objectiveCount; i++)
                    {
                        selectedRanks[i]++;
                    }
                }
            }
        }

        /// <summary>
        /// Start the thread after reading the settings from the users input
        /// </summary>
        private void OnStartClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            int number;
            double rate;
            // Only checks that each field parses; the parsed values are discarded and parsed again
            // below. The mutation rate field is checked only when the 1/n box is unchecked,
            // matching when it is read later.
            if (!int.TryParse(tab1_CtrPanel_GenSize.Text, out number) || !int.TryParse(tab1_CtrPanel_GenCount.Text, out number) || !int.TryParse(tab1_CtrPanel_DisIndx.Text, out number) || !int.TryParse(tab1_CtrPanel_DisIndxMu.Text, out number)
                || !int.TryParse(tab1_CtrPanel_RandomSeed.Text, out number) || !double.TryParse(tab1_CtrPanel_CrossRate.Text, out rate) || (tab1_1ncheckBox.IsChecked == false && !double.TryParse(tab1_CtrPanel_MutRate.Text, out rate)))
            {
                System.Windows.MessageBox.Show("Please enter numbers in the settings fields.");
                return;
            }
            calibration.ClearData();
            InitializeComponent();
            calibration.StopRequested = false;

            calibration.GenerationSize = int.Parse(tab1_CtrPanel_GenSize.Text);
            calibration.GenerationCount = int.Parse(tab1_CtrPanel_GenCount.Text);
            // Total evaluations, e.g. 100 solutions per generation over 100 generations gives
            // 10000.
            calibration.PopulationSize = calibration.GenerationSize * calibration.GenerationCount;
            calibration.CrossoverDistributionIndex = int.Parse(tab1_CtrPanel_DisIndx.Text);
            calibration.MutationDistributionIndex = int.Parse(tab1_CtrPanel_DisIndxMu.Text);
            calibration.CrossoverRate = double.Parse(tab1_CtrPanel_CrossRate.Text);
            if (tab1_1ncheckBox.IsChecked == true)
            {
                // 1d forces floating-point division; with geneCount 20 the rate is 0.05.
                calibration.MutationRate = 1d / geneCount;            //1/n mutation rate
            }
            // IsChecked is nullable, so an indeterminate box matches neither test and leaves
            // MutationRate unchanged.
            if (tab1_1ncheckBox.IsChecked == false)
            {
                calibration.MutationRate = double.Parse(tab1_CtrPanel_MutRate.Text);
            }
            calibration.RandomSeed = int.Parse(tab1_CtrPanel_RandomSeed.Text);
            tab1_CtrPanel_PopSzie.Text = calibration.PopulationSize.ToString();

            tab1_CtrPanel_CurrentGen.Text = "";
            tab1_CtrPanel_SimTime.Text = "";
            tab1_CtrPanel_ParetoFront.Text = "";
            tab2_selSol.Text = "";
            tab2_selGen.Text = "";
            // Counters restart at zero; the progress handler advances them on each report.
            currentSolution = 0;
            currentGeneration = 0;

            // Locks the settings, view toggles and the Start and Reset buttons so none of them
            // change while the worker runs.
            tab1_CtrPanel_GenSize.IsEnabled = false;
            tab1_CtrPanel_GenCount.IsEnabled = false;
            tab1_CtrPanel_CrossRate.IsEnabled = false;
            tab1_CtrPanel_MutRate.IsEnabled = false;
            tab1_CtrPanel_DisIndx.IsEnabled = false;
            tab1_CtrPanel_DisIndxMu.IsEnabled = false;
            tab2_drawButton.IsEnabled = false;
            tab3_PcpButton.IsEnabled = false;
            tab1_PcpDynamic.IsEnabled = false;
            tab1_SdDynamic.IsEnabled = false;
            tab1_OSDynamic.IsEnabled = false;
            tab1_ParetoDynamic.IsEnabled = false;
            tab1_MinRhino.IsEnabled = false;
            tab1_EnitrePopulationButton.IsEnabled = false;
            tab1_CtrPanel_RandomSeed.IsEnabled = false;
            tab1_Start.IsEnabled = false;
            tab1_Reset.IsEnabled = false;
            tab1_ParetoFront.IsEnabled = false;
            tab1_1ncheckBox.IsEnabled = false;
            tab1_Autosave.IsEnabled = false;

            // Reference point for the elapsed time shown in each progress report.
            simulationTime = Environment.TickCount;
            parallelCoordinatePlot.Clear();
            // Emptying selectedRanks makes the first data report take the first-report branch of
            // the parallel-coordinates update.
            selectedRanks.Clear();
            selectedDimension = calibration.GenerationCount;
            generationObjectives.Clear();
            foreach (LiveCharts.Wpf.CartesianChart chart in SdCharts)
            {
                chart.Series.Clear();
            }
            TrimVisuals(helixToolKitMain, calibration.Objectives.Count());
            // SdTrendCharts, AnalyticsSdCharts and FvCharts are indexed with AverageCharts' count,
            // so those lists must be at least as long.
            for (int i = 0; i < AverageCharts.Count(); i++)
            {
                AverageCharts[i].Series.Clear();
                SdTrendCharts[i].Series.Clear();
                AnalyticsSdCharts[i].Series.Clear();
                FvCharts[i].Series.Clear();
            }
            // Each cellLabels entry needs at least two labels.
            for (int i = 0; i < cellLabels.Count(); i++)
            {
                cellLabels[i][0].Text = "ERROR";
                cellLabels[i][1].Text = "ERROR";
            }
            tab2_solutionSelAddress.Text = "";

            diamondLines.Clear();
            parallelCoordinatePlotTab3.Clear();
            tab3_abalysisPCP.IsEnabled = false;
            tabe3_FoTextBox.IsEnabled = false;
            tabe3_SelRankTextBox.IsEnabled = false;
            tab3_runPCPanalysisButton.IsEnabled = false;
            tab3_runClustering.IsEnabled = false;
            tab3_noMostRepeatedFV.Text = "";
            tab3_NumberOfRepition.Text = "";
            tab3_FitnessCriteriaName.Text = "";
            tab3_FitnessValue.Text = "";
            Tab3_PCPSolutions.Children.Clear();
            Tab3_ExportSolutions.Children.Clear();
            resultGroups.Clear();
            generationGroups.Clear();
            nullPoolSolutions.Clear();
            tab3_NumberOfParetoText.Text = "";
            tab3_nullCountTxt.Text = "";
            tab3_PCPAnalysisCheckBox.IsChecked = false;
            tab3_ClustringCheckBox.IsChecked = false;
            tab3_ParetoFrontCheckBox.IsChecked = false;
            tab3_GenerationsCheckBox.IsChecked = false;
            tab3_stopExportButtom.IsEnabled = false;
            tab3_NullPoolCheckBox.IsChecked = false;
            ClearViewportVisuals(helixToolKitTab3_Dendro);
            ClearExtraVisuals(helixToolKitTab3);
            calibration.resetThreadsToDefault();
            if (tab1_MinRhino.IsChecked == true)
            {
                Rhino.RhinoApp.RunScript("UpdateGroupBar", false);
            }

            // RunWorkerAsync throws if the worker is already running, so a busy worker is left
            // alone and this click only resets settings and views.
            if (backgroundWorker.IsBusy != true)
            {
                // start the asynchronous operation
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Clear for restart
        /// </summary>
        private void OnResetClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Defaults are written as text; they are checked for being numbers only when Start is
            // clicked.
            tab1_CtrPanel_GenSize.Text = "100";                  //default pop
            tab1_CtrPanel_GenCount.Text = "100";                    //default gen
            tab1_CtrPanel_CrossRate.Text = "0.9";           //default crossover
            // A ticked box means Start uses 1/geneCount and ignores the mutation rate field.
            tab1_1ncheckBox.IsChecked = true;              //default mutation rate
            tab1_CtrPanel_DisIndx.Text = "50";
            tab1_CtrPanel_DisIndxMu.Text = "50";
            tab1_CtrPanel_RandomSeed.Text = "0";

            tab1_CtrPanel_CurrentGen.Text = "";
            tab1_CtrPanel_SimTime.Text = "";
            tab1_CtrPanel_ParetoFront.Text = "";
            tab2_selSol.Text = "";
            tab2_selGen.Text = "";

            parallelCoordinatePlot.Clear();


            progressBar.Value = 0;
            calibration.nullObjCount = 0;
            selectedRanks.Clear();
            // calibration.GenerationCount still holds the last run's value here, not the "100"
            // just written to the field, since it is only set on Start.
            selectedDimension = calibration.GenerationCount;
            generationObjectives.Clear();
            foreach (LiveCharts.Wpf.CartesianChart chart in SdCharts)
            {
                chart.Series.Clear();
            }
            TrimVisuals(helixToolKitMain, calibration.Objectives.Count());
            for (int i = 0; i < AverageCharts.Count(); i++)
            {
                AverageCharts[i].Series.Clear();
                SdTrendCharts[i].Series.Clear();
                AnalyticsSdCharts[i].Series.Clear();
                FvCharts[i].Series.Clear();

            }
            for (int i = 0; i < cellLabels.Count(); i++)
            {
                cellLabels[i][0].Text = "ERROR";
                cellLabels[i][1].Text = "ERROR";
            }
            tab2_solutionSelAddress.Text = "";

            diamondLines.Clear();
            parallelCoordinatePlotTab3.Clear();
            tab3_abalysisPCP.IsEnabled = false;
            tabe3_FoTextBox.IsEnabled = false;
            tabe3_SelRankTextBox.IsEnabled = false;
            tab3_runPCPanalysisButton.IsEnabled = false;
            tab3_runClustering.IsEnabled = false;
            tab3_PCPAnalysisCheckBox.IsChecked = false;
            tab3_ClustringCheckBox.IsChecked = false;
            tab3_ParetoFrontCheckBox.IsChecked = false;
            tab3_GenerationsCheckBox.IsChecked = false;
            tab3_stopExportButtom.IsEnabled = false;
            tab3_NullPoolCheckBox.IsChecked = false;
            tab3_noMostRepeatedFV.Text = "";
            tab3_NumberOfRepition.Text = "";
            tab3_FitnessCriteriaName.Text = "";
            tab3_FitnessValue.Text = "";
            Tab3_PCPSolutions.Children.Clear();
            Tab3_ExportSolutions.Children.Clear();
            resultGroups.Clear();
            generationGroups.Clear();
            nullPoolSolutions.Clear();
            tab3_NumberOfParetoText.Text = "";
            ClearViewportVisuals(helixToolKitTab3_Dendro);
            ClearExtraVisuals(helixToolKitTab3);
            // Clears the run data, including AllResults, so the population and Pareto buttons find
            // no results to draw afterwards.
            this.calibration.ClearData();
            calibration.AllResults.Clear();
            calibration.ClearResults();
        }

        private void ClearMutationRate(object sender, System.Windows.RoutedEventArgs e)
        {
            // Returns quietly while the text box is still null, as before the window's controls
            // are created.
            if (tab1_CtrPanel_MutRate != null)
            {
                tab1_CtrPanel_MutRate.Text = "";
                tab1_CtrPanel_MutRate.IsEnabled = false;
            }
        }

        private void ResetMutationRate(object sender, System.Windows.RoutedEventArgs e)
        {
            {
                // Re-enables manual entry with 0.5 prefilled.
                if (tab1_CtrPanel_MutRate != null)
                {
                    tab1_CtrPanel_MutRate.IsEnabled = true;
                    tab1_CtrPanel_MutRate.Text = "0.5";
                }
            }
        }

        //cancellation for processing
        private void OnCancelClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // CancelAsync only sets CancellationPending; the worker must check it, and it throws
            // InvalidOperationException if WorkerSupportsCancellation is false.
            backgroundWorker.CancelAsync();
        }

        //view chart diagrams
        private void OnEntirePopulationClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Any exception is swallowed, for example fewer results than GenerationSize making the
            // start index negative, leaving whatever was already drawn in the view.
            try
            {
                TrimVisuals(helixToolKitMain, calibration.Objectives.Count());
                // Scaling runs over all results together, so every generation shares one range per
                // objective.
                List<List<double>> transposed = TransposeMatrix(calibration.AllResults);
                List<List<double>> mapped = MapRowsWithRange(transposed, 10d, 1d);
                List<List<double>> allSolutions = TransposeMatrix(mapped);
                foreach (List<double> responseList in allSolutions)
                {
                    AddPointBox(responseList);
                }

                List<List<double>> lastGeneration = new List<List<double>>();
                for (int i = allSolutions.Count() - calibration.GenerationSize; i < allSolutions.Count(); i++)
                {
                    lastGeneration.Add(allSolutions[i]);
                }
                // Markers from ResultMarkers are placed against the same scaled points.
                AddGridBoxMarkers(calibration.ResultMarkers, allSolutions);
            }
            catch { }
        }

        private void OnParetoFrontClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Trimmed outside the try so the view is cleared even when building the front fails.
            TrimVisuals(helixToolKitMain, calibration.Objectives.Count());
            try
            {
                List<List<double>> lastGeneration = new List<List<double>>();
                // Takes the last GenerationSize rows of AllResults; e.g. 500 results with
                // GenerationSize 100 gives positions 400 to 499.
                for (int position = calibration.AllResults.Count() - calibration.GenerationSize; position < calibration.AllResults.Count(); position++)
                {
                    lastGeneration.Add(calibration.AllResults[position]);
                }
                List<List<double>> columns = TransposeMatrix(lastGeneration);               //transpose
                // Scaled over the last generation only, so positions differ from the
                // entire-population view of the same solutions.
                List<List<double>> mapped = MapRowsWithRange(columns, 10d, 1d);
                List<List<double>> points = TransposeMatrix(mapped);
                foreach (List<double> responseList in points)
                {
                    AddPointBox(responseList);
                }
                // ResultPareto markers are drawn against these last-generation points.
                AddBoxMarkers(calibration.ResultPareto, points);
            }
            catch { }
        }

        private void OnRefreshClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            SaveScreenshotWithLog();
        }

        private void OnInputTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Returns while any of these controls is still null, so the handler does nothing until
            // all of them exist.
            if (tab1_CtrPanel_GenSize == null || tab1_CtrPanel_GenCount == null || tab1_CtrPanel_PopSzie == null)
            {
                return;
            }
            if (tab1_CtrPanel_CrossRate == null || tab1_CtrPanel_MutRate == null || tab1_CtrPanel_DisIndx == null || tab1_CtrPanel_DisIndxMu == null || tab1_CtrPanel_RandomSeed == null || tab1_Start == null)   //until all elements are loaded, dont run
            {
                return;
            }

            // Live preview of the population size; text that doesn't parse as int leaves the
            // previous value shown.
            if (tab1_CtrPanel_GenSize.Text != "" && tab1_CtrPanel_GenCount.Text != "")
            {
                int genSize;
                int genCount;
                if (int.TryParse(tab1_CtrPanel_GenSize.Text, out genSize) && int.TryParse(tab1_CtrPanel_GenCount.Text, out genCount))
                {
                    tab1_CtrPanel_PopSzie.Text = (genSize * genCount).ToString();
                }
            }

            // Only emptiness is checked here; non-numeric text still enables Start and is caught
            // by the parse checks in OnStartClicked.
            if ((tab1_CtrPanel_GenSize.Text == "" ||
                tab1_CtrPanel_GenCount.Text == "" ||
                tab1_CtrPanel_CrossRate.Text == "" ||
                tab1_CtrPanel_DisIndx.Text == "" || tab1_CtrPanel_DisIndxMu.Text == "" || tab1_CtrPanel_RandomSeed.Text == "") || (tab1_CtrPanel_MutRate.Text == "" && tab1_1ncheckBox.IsChecked == false)) //for n mutation rate if its chacked thats fine 1/n will be used as a default
            {
                tab1_Start.IsEnabled = false;
                return;
            }
            // Start is enabled once every field has text and either the mutation rate has text or
            // the 1/n box is ticked.
            if ((tab1_CtrPanel_GenSize.Text != "" &&
                tab1_CtrPanel_GenCount.Text != "" &&
                tab1_CtrPanel_CrossRate.Text != "" &&
                tab1_CtrPanel_DisIndx.Text != "" && tab1_CtrPanel_DisIndxMu.Text != "" && tab1_CtrPanel_RandomSeed.Text != "") && ((tab1_CtrPanel_MutRate.Text != "" && tab1_1ncheckBox.IsChecked == false) || tab1_1ncheckBox.IsChecked == true)) //as above with defaults
            {
                tab1_Start.IsEnabled = true;
            }
        }
    }
}
