using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WpfCharts;
using LiveCharts.Wpf;
using System.Windows.Controls;
using System.Windows.Input;
using LiveCharts;
using MessageBox = System.Windows.MessageBox;

namespace WALLACEI
{
    /// <summary>
    /// Interaction logic for WallaceiWindow.xaml
    /// </summary>
    public partial class WallaceiWindow : Window
    {
        #region Archive tab
        #region Select solution by grid position
        /// <summary>
        /// This method selects solutions in archives with two different ways (generation and solution number or objective rank in each objective).
        /// The value and rank of the selected solution are written for each objective, and the selection is highlighted in the charts.
        /// </summary>
        /// <param name="sender">select button of selection tab</param>
        /// <param name="e">waiting for user to click on selct button to execute its commands</param>
        private void OnSelectSolutionClick(object sender, RoutedEventArgs e)
        {
            #region Remove pervious entrance if any
            diamondLines.Clear();
            #endregion

            // Objective vectors of all solutions
            List<List<double>> objectiveVectors = TransposeMatrix(calibration.AllResults);
            int gen = -1, sol = -1;//set two variable to store generation number and solution number of selected solution
            List<double> rank = new List<double>();//store selected solution rank
            List<List<double>> copiedVectors = CloneRows(objectiveVectors);
            TransposeMatrix(copiedVectors);

            // Split each objective vector into generations
            List<List<List<double>>> generationVectors = new List<List<List<double>>>();
            for (int k = 0; k < objectiveVectors.Count(); k++)
                generationVectors.Add(new List<List<double>>());
            for (int l = 0; l < objectiveVectors.Count(); l++)
                generationVectors[l] = ChunkList(objectiveVectors[l], calibration.GenerationSize).ToList();

            #region if user select solution based on generation and solution number
            if (tab2_selGen.IsEnabled && tab2_selGen.Text != "" && tab2_selSol.IsEnabled && tab2_selSol.Text != "")
            {
                try
                {
                    for (int m = 0; m < cellLabels.Count(); m++)
                    {
                        objectiveVectors[m].Sort();
                        cellLabels[m][0].Text = generationVectors[m][int.Parse(tab2_selGen.Text)][int.Parse(tab2_selSol.Text)].ToString();
                        cellLabels[m][1].Text = objectiveVectors[m].IndexOf(generationVectors[m][int.Parse(tab2_selGen.Text)][int.Parse(tab2_selSol.Text)]).ToString() + "/" + (calibration.PopulationSize - 1).ToString();
                        rank.Add((double)objectiveVectors[m].IndexOf(generationVectors[m][int.Parse(tab2_selGen.Text)][int.Parse(tab2_selSol.Text)]) / (double)(calibration.PopulationSize - 1));
                    }
                    gen = int.Parse(tab2_selGen.Text);
                    sol = int.Parse(tab2_selSol.Text);
                    //Write solution informaiton summary
                    tab2_solutionSelAddress.Text = "Selected solus address is: " + "(gen = " + gen + ", sol = " + sol;
                }
                catch
                {
                    MessageBox.Show("!!! Your chosen solution is not in acceptable domain. Please reselect the solution!");
                }
            }
            #endregion

            #region if user select solution based on its rank
            else if (tab2_selOb.IsEnabled && tab2_selOb.Text != "" && tab2_selRank.IsEnabled && tab2_selRank.Text != "")
            {
                try
                {
                    // store each objective vector as (value, index) pairs sorted by value
                    List<List<KeyValuePair<double, int>>> sortedRanks = new List<List<KeyValuePair<double, int>>>();
                    for (int m = 0; m < objectiveVectors.Count(); m++)
                    {
                        sortedRanks.Add(objectiveVectors[m].Select((value, index) => new KeyValuePair<double, int>(value, index)).OrderBy(pair => pair.Key).ToList());
                    }
                    List<KeyValuePair<double, int>> indexRank = sortedRanks[(int.Parse(tab2_selOb.Text)) - 1];
                    List<double> rankVect = new List<double>();
                    List<int> indexVect = new List<int>();
                    foreach (KeyValuePair<double, int> pair in indexRank)
                    {
                        rankVect.Add(pair.Key);
                        indexVect.Add(pair.Value);
                    }
                    // Get the solution selected based on objective ranking
                    int selIndex = indexVect[int.Parse(tab2_selRank.Text)];
                    gen = selIndex / calibration.GenerationSize;
                    sol = selIndex % calibration.GenerationSize;
                    tab2_selGen.Text = gen.ToString();
                    tab2_selSol.Text = sol.ToString();

                    for (int m = 0; m < cellLabels.Count(); m++)
                    {
                        objectiveVectors[m].Sort();
                        cellLabels[m][0].Text = generationVectors[m][gen][sol].ToString();
                        cellLabels[m][1].Text = objectiveVectors[m].IndexOf(generationVectors[m][gen][sol]).ToString() + "/" + (calibration.PopulationSize - 1).ToString();
                        rank.Add((double)objectiveVectors[m].IndexOf(generationVectors[m][gen][sol]) / (double)(calibration.PopulationSize - 1));
                    }
                    //Write solution informaiton summary
                    tab2_solutionSelAddress.Text = "Selected solus address is: " + "(gen = " + gen + ", sol = " + sol;
                }
                catch
                {
                    MessageBox.Show("!!! Your chosen solution is not in acceptable domain. Please reselct the solution!");
                }
            }
            #endregion

            #region draw chart for selected solutions
            try
            {
                AddRedLineSeries(gen, AnalyticsSdCharts, calibration.GenerationCount);
                AddSdPointHighlights(gen, sol, FvCharts, calibration.GenerationCount);
                AddSdPointMarkers(gen, SdTrendCharts);
                AddMnPointMarkers(gen, AverageCharts);
                AddDiamondLines(rank);
                tab2_AddSelectedSolToExportList.IsEnabled = true;
            }
            catch
            {
                MessageBox.Show("!!! There is a problem in data visualization.");
            }
            #endregion
        }

        /// <summary>
        /// This event handler allow to add selection to exportList tab. This event happen after selection of solutions
        /// </summary>
        /// <param name="sender">Button in visulization tab</param>
        /// <param name="e">waiting for user to click on button to execute its commands</param>
        private void OnSaveSelectionClick(object sender, RoutedEventArgs e)
        {
            resultGroups.Add(AddExportSolution(int.Parse(tab2_selGen.Text), int.Parse(tab2_selSol.Text)));
        }
        #endregion

        #region Plot generations
        /// <summary>
        /// This event handler plots the statistics of every generation for each objective and enables the selection controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlotGenerationsClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Remove pervious series
                for (int o = 0; o < AverageCharts.Count(); o++)
                {
                    AverageCharts[o].Series.Clear();
                    SdTrendCharts[o].Series.Clear();
                    AnalyticsSdCharts[o].Series.Clear();
                    FvCharts[o].Series.Clear();
                }

                List<List<double>> objectiveVectors = TransposeMatrix(calibration.AllResults);
                for (int o = 0; o < objectiveVectors.Count(); o++)
                {
                    List<List<double>> generations = ChunkList(objectiveVectors[o], calibration.GenerationSize).ToList();
                    List<double> averages = new List<double>();
                    List<double> deviations = new List<double>();
                    int generation = 0;
                    for (int k = 0; k < generations.Count(); k++)
                    {
                        averages.Add(generations[k].Average());
                        deviations.Add(CalculateStandardDeviation(generations[k]));
                        List<double> offsets = CreateOffsetValues(CalculateStandardDeviation(generations[k]), generations[k]);
                        List<double> densities = CalculateGaussianDensity(offsets, CalculateStandardDeviation(generations[k]), generations[k]);
                        AddSdLineSeries(AnalyticsSdCharts[o], offsets, densities, calibration.GenerationCount, generation);
                        AddFvLineSeries(FvCharts[o], generations[k], calibration.GenerationCount, generation);
                        generation++;
                    }
                    AddMnLineSeries(AverageCharts[o], averages);
                    AddSdLineSeries(SdTrendCharts[o], deviations);
                    tab2_SelectButton.IsEnabled = true;
                    tab2_SelSolGenCheckBox.IsEnabled = true;
                    tab2_SelSolGenCheckBox.IsChecked = true;
                    tab2_SelObRankCheckBox.IsEnabled = true;
                }
            }
            catch
            {
                MessageBox.Show(StringTable.Get(23888));
            }
        }
        #endregion

        #region Columns of Solutions
        /// <summary>
        /// This method resize collumn and display collumn Solution distance
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowSdColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 1;
            GridUnitType gSUnit = GridUnitType.Star;
            if (tab2_sd_col != null)
                tab2_sd_col.Width = new GridLength(gS, gSUnit);
        }

        /// <summary>
        /// This method resize collumn and hide the Solution Distance collumn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHideSdColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 0;
            if (tab2_sd_col != null)
                tab2_sd_col.Width = new GridLength(gS);
        }

        /// <summary>
        /// This method resize collumn and display the fv collumn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowFvColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 1;
            GridUnitType gSUnit = GridUnitType.Star;
            if (tab2_fv_col != null)
                tab2_fv_col.Width = new GridLength(gS, gSUnit);
        }

        /// <summary>
        /// This method resize collumn and hide the fv collumn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHideFvColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 0;
            if (tab2_fv_col != null)
                tab2_fv_col.Width = new GridLength(gS);
        }

        /// <summary>
        /// This method resize colum and show the sdt collumn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowSdtColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 1;
            GridUnitType gSUnit = GridUnitType.Star;
            if (tab2_sdt_col != null)
                tab2_sdt_col.Width = new GridLength(gS, gSUnit);
        }

        /// <summary>
        /// This mthod resize colum and hide the sdt collumn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHideSdtColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 0;
            if (tab2_sdt_col != null)
                tab2_sdt_col.Width = new GridLength(gS);
        }

        /// <summary>
        /// This method resize colum and show the mnt collumn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowMntColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 1;
            GridUnitType gSUnit = GridUnitType.Star;
            if (Tab2_mnt_col != null)
                Tab2_mnt_col.Width = new GridLength(gS, gSUnit);
        }

        /// <summary>
        /// This method resize colum and hide the mnt collumn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHideMntColumnClick(object sender, RoutedEventArgs e)
        {
            double gS = 0;
            if (Tab2_mnt_col != null)
                Tab2_mnt_col.Width = new GridLength(gS);
        }
        #endregion

        #endregion

        #region Visualization tab - tab3
        #region Show "parallel coordinate graph" in the right down panel
        /// <summary>
        /// Allow user to view the archive in a PCP and enable the analysis options
        /// </summary>
        /// <param name="sender">Button in tab3</param>
        /// <param name="e">waiting for user to click on button to execute its commands</param>
        private void OnPlotParallelCoordinatesClick(object sender, RoutedEventArgs e)
        {
            parallelCoordinatePlotTab3.Clear();
            try
            {
                // Prepare objective vectors of the archive for the plot
                List<List<double>> obMatrix = TransposeMatrix(calibration.AllResults);
                List<List<double>> rankObMatrix = CloneRows(obMatrix);
                List<List<double>> resList = TransposeMatrix(rankObMatrix);
                if (resList[0].Count() == 1)
                {
                    foreach (List<double> obV in resList)
                    {
                        obV.Add(obV[0]);
                    }
                }
                // Visualize results in PCP
                AddParallelSeriesMain(parallelCoordinatePlotTab3, resList, calibration.GenerationCount * calibration.GenerationSize);
                tab3_GenerationsCheckBox.IsEnabled = true;
                tab3_PCPAnalysisCheckBox.IsEnabled = true;
                tab3_ClustringCheckBox.IsEnabled = true;
                tab3_ParetoFrontCheckBox.IsEnabled = true;
            }
            catch
            {
                MessageBox.Show("!!! There is a problem in data visualization.");
            }
        }

        /// <summary>
        /// Allow user to display PCP in a separate window with left mouse click
        /// </summary>
        /// <param name="sender">PCP</param>
        /// <param name="e">waiting for user to click on PCP to execute its commands</param>
        private void OnOpenPcpWindowClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Prepare objective vectors of the archive for the plot
                List<List<double>> obMatrix = TransposeMatrix(calibration.AllResults);
                List<List<double>> rankObMatrix = CloneRows(obMatrix);
                List<List<double>> resList = TransposeMatrix(rankObMatrix);

                if (resList[0].Count() == 1)
                {
                    foreach (List<double> obV in resList)
                    {
                        obV.Add(obV[0]);
                    }
                }

                var displayWin = new Window();
                displayWin.Show();
                displayWin.Focus();
                e.Handled = true;
                displayWin.Title = "Parallel Coordinates Plot";
                displayWin.Height = 800;
                displayWin.Width = 1294;
                displayWin.Padding = new Thickness(2, 2, 2, 2);
                var grid = new Grid();
                displayWin.Content = grid;
                // Create chart
                var chart = new CartesianChart()
                {
                    DisableAnimations = true,
                    Hoverable = false,
                    LegendLocation = LegendLocation.None,
                    DataTooltip = null,
                    Zoom = ZoomingOptions.Xy
                };
                // Add first Y axis with no label
                chart.AxisY.Add(new Axis { ShowLabels = false });

                // Add X Axis line label
                chart.AxisX.Add(new Axis
                {
                    Labels = tab1_pcpLabes,
                    Separator = new LiveCharts.Wpf.Separator
                    {
                        StrokeThickness = 1,
                        Step = 1,
                    }
                });

                SeriesCollection seriesCollection = new SeriesCollection();
                AddParallelSeriesSecondary(seriesCollection, resList, calibration.GenerationCount * calibration.GenerationSize);
                chart.Series = seriesCollection;

                grid.Children.Add(chart);
            }
            catch
            {
                MessageBox.Show("There is a problem in data illustration!");
            }
        }

        /// <summary>
        /// This event handler enables the inputs needed by the selected PCP analysis
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAnalysisPcpSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem);
            if (index == 0)
            {
                tabe3_FoTextBox.IsEnabled = true;
                tabe3_SelRankTextBox.IsEnabled = false;
            }
            else
            if (tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem) == 1)
            {
                tabe3_SelRankTextBox.IsEnabled = true;
                tabe3_FoTextBox.IsEnabled = true;
                tab3_noMostRepeatedFV.Text = "";
            }
            else
            if (tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem) == 2)
            {
                tabe3_SelRankTextBox.IsEnabled = true;
                tabe3_FoTextBox.IsEnabled = false;
            }
            else
            if (tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem) == 3)
            {
                tabe3_SelRankTextBox.IsEnabled = true;
                tabe3_FoTextBox.IsEnabled = false;
            }
        }

        /// <summary>
        /// This event handler allow to change string here to view different cluster analysis
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClusteringSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = tab3_clustering.Items.IndexOf(tab3_clustering.SelectedItem);
            if (index == 0)
                clusteringMode = 0;
            else
            if (tab3_clustering.Items.IndexOf(tab3_clustering.SelectedItem) == 1)
                clusteringMode = 1;
            else
            if (tab3_clustering.Items.IndexOf(tab3_clustering.SelectedItem) == 2)
                clusteringMode = 2;
            else
            if (tab3_clustering.Items.IndexOf(tab3_clustering.SelectedItem) == 3)
                clusteringMode = 3;
            else
            if (tab3_clustering.Items.IndexOf(tab3_clustering.SelectedItem) == 4)
                clusteringMode = 4;
        }

        /// <summary>
        /// This event handler runs the selected PCP analysis
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRunAnalysisClick(object sender, RoutedEventArgs e)
        {
            int index = tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem);
            if (index == 0)
                try
                {
                    tab3_noMostRepeatedFV.Text = "The most repeated fitness value is " + AddRepeatedValueMarkers(int.Parse(tabe3_FoTextBox.Text) - 1, calibration.AllResults, tab3_PCP);
                    tab3_FitnessCriteriaName.Text = "Selected fitness value ranked for Fo: " + tabe3_FoTextBox.Text;
                    tab3_FitnessValue.Text = "";
                    tab3_NumberOfRepition.Text = "";
                }
                catch
                {
                    tab3_noMostRepeatedFV.Text = "NO!!! Fitness value were not defined. Please, Rankibilize your calculation first!!! ";
                    MessageBox.Show("Please, Rankibilize your calculation first!!!");
                }
            else
            if (tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem) == 1)
                try
                {
                    generationIndexLists.Clear();
                    List<int> indices;
                    double fitnessValue;
                    indices = HighlightMatchingSeries(int.Parse(tabe3_FoTextBox.Text) - 1, int.Parse(tabe3_SelRankTextBox.Text), calibration.AllResults, tab3_PCP, out fitnessValue);
                    tab3_NumberOfRepition.Text = indices.Count().ToString();
                    tab3_FitnessValue.Text = fitnessValue.ToString();
                    tab3_FitnessCriteriaName.Text = "Selected fitness value ranked for Fo: " + tabe3_FoTextBox.Text;
                    generationIndexLists = BuildPcpSolutions(indices, calibration.GenerationSize);
                    tab3_selectAll.IsEnabled = true;
                }
                catch
                {
                    MessageBox.Show("Please fill out fitness value!!!");
                }
            else
            if (tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem) == 2)
                try
                {
                    generationIndexLists.Clear();
                    int solutionIndex = AddRankedDeviationSeries(tab3_PCP, int.Parse(tabe3_SelRankTextBox.Text));
                    generationIndexLists.Add(AddSingleSolution(calibration.GenerationSize, solutionIndex));
                    tab3_NumberOfRepition.Text = "";
                    tab3_FitnessValue.Text = "";
                    tab3_selectAll.IsEnabled = true;
                }
                catch
                {
                    MessageBox.Show("Plot is empty!!! Please, identify existing solution!!!");
                }
            else
            if (tab3_abalysisPCP.Items.IndexOf(tab3_abalysisPCP.SelectedItem) == 3)
                try
                {
                    generationIndexLists.Clear();
                    int solutionIndex = AddRankedAverageSeries(tab3_PCP, int.Parse(tabe3_SelRankTextBox.Text));
                    generationIndexLists.Add(AddSingleSolution(calibration.GenerationSize, solutionIndex));
                    tab3_NumberOfRepition.Text = "";
                    tab3_FitnessValue.Text = "";
                    tab3_selectAll.IsEnabled = true;
                }
                catch
                {
                    MessageBox.Show("Plot is empty!!! Please, identify existing solution!!!");
                }
        }
        #endregion

        #region Pareto of clusters
        /// <summary>
        /// This event handler unchecks the pareto of all clusters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParetoGenClusterChecked(object sender, RoutedEventArgs e)
        {
            tab3_ParetoAllCluster.IsChecked = false;
        }

        /// <summary>
        /// This event handler unchecks the pareto of generation clusters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParetoAllClusterChecked(object sender, RoutedEventArgs e)
        {
            tab3_ParetoGenCluster.IsChecked = false;
        }
        #endregion
        #endregion
    }
}
