using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WALLACEI
{
    /// <summary>
    /// The selection and help tab handlers that HookUpEventHandlers wires: PCP analysis, clustering, the Pareto,
    /// generation and null-pool lists, the export list, the 3D and dendrogram panels and the help browser.
    /// generationIndexLists holds the [generation, solution] of each listed check box; it is empty while the list
    /// shows generations or the null pool.
    /// </summary>
    public partial class WallaceiWindow : Window
    {
        private void OnPcpAnalysisChecked(object sender, RoutedEventArgs e)
        {
            tab3_abalysisPCP.IsEnabled = true;
            tab3_runPCPanalysisButton.IsEnabled = true;
        }

        private void OnPcpAnalysisUnchecked(object sender, RoutedEventArgs e)
        {
            tab3_abalysisPCP.IsEnabled = false;
            tabe3_FoTextBox.IsEnabled = false;
            tabe3_SelRankTextBox.IsEnabled = false;
            tab3_runPCPanalysisButton.IsEnabled = false;
        }

        private void OnClusteringChecked(object sender, RoutedEventArgs e)
        {
            tab3_runClustering.IsEnabled = true;
        }

        private void OnClusteringUnchecked(object sender, RoutedEventArgs e)
        {
            tab3_runClustering.IsEnabled = false;
        }

        // Clusters one generation, the Pareto front of one generation or that of the whole run, then draws the
        // clusters in the 3D view, lists their solutions and draws the dendrogram.
        private void OnRunClusteringClick(object sender, RoutedEventArgs e)
        {
            try
            {
                int generation = tab3_ParetoAllCluster.IsChecked == true ? 0 : int.Parse(tabe3_selGenToCluster.Text);
                int clusterCount = int.Parse(tabe3_selNumCluster.Text);
                ClusterDistance.Linkage linkage = (ClusterDistance.Linkage)clusteringMode;
                ClusterAnalyzer analyzer;
                List<List<List<double>>> clusterPoints;
                if (tab3_ParetoGenCluster.IsChecked == true || tab3_ParetoAllCluster.IsChecked == true)
                {
                    List<List<int>> pairs = new List<List<int>>();
                    foreach (List<int> pair in tab3_ParetoAllCluster.IsChecked == true ? calibration.paretoSolutions : calibration.ResultMarkers)
                    {
                        if (tab3_ParetoAllCluster.IsChecked == true || pair[0] == generation)
                        {
                            pairs.Add(pair);
                        }
                    }
                    analyzer = new ClusterAnalyzer(calibration, pairs);
                    clusterPoints = analyzer.ComputeClustersFromPairs(clusterCount, pairs, linkage, out clusterIndices, out clusterGroups2);
                }
                else
                {
                    analyzer = new ClusterAnalyzer(calibration, generation);
                    clusterPoints = analyzer.ComputeClusters(clusterCount, generation, linkage, out clusterIndices, out clusterGroups2);
                }
                clusterSet = analyzer.clusters;
                ClearExtraVisuals(helixToolKitTab3);
                DrawClusters(clusterPoints);
                generationIndexLists = BuildSolutionLabels(clusterIndices);
                BuildDendrogram();
                tab3_selectAll.IsEnabled = true;
            }
            catch
            {
                MessageBox.Show("Please give an existing generation and a number of clusters no larger than its solutions.");
            }
        }

        private void OnClusteringOnPcpClick(object sender, RoutedEventArgs e)
        {
            try
            {
                DrawSeriesLines(tab3_PCP, clusterIndices, ClusterBrushes, calibration.GenerationSize);
            }
            catch
            {
                MessageBox.Show("Please plot the parallel coordinates first.");
            }
        }

        private void OnParetoFrontChecked(object sender, RoutedEventArgs e)
        {
            if (tab3_ParetoAllCheckBox.IsChecked == true)
            {
                ShowParetoFrontCount(sender, e);
            }
            else
            {
                ShowParetoAllCount(sender, e);
            }
        }

        // Takes the highlights off the PCP and empties the list of its solutions.
        private void ResetPcpSolutions(object sender, RoutedEventArgs e)
        {
            RemoveExtraSeries(tab3_PCP);
            Tab3_PCPSolutions.Children.Clear();
            solutionCheckBoxes.Clear();
            generationIndexLists.Clear();
            tab3_NumberOfParetoText.Text = "";
        }

        // The Pareto front of the whole run.
        private void ShowParetoFrontCount(object sender, RoutedEventArgs e)
        {
            tab3_NumberOfParetoText.Text = calibration.paretoSolutions.Count.ToString();
        }

        // The Pareto fronts of every generation.
        private void ShowParetoAllCount(object sender, RoutedEventArgs e)
        {
            tab3_NumberOfParetoText.Text = calibration.ResultMarkers.Count.ToString();
        }

        private void ShowParetoPlot(object sender, RoutedEventArgs e)
        {
            try
            {
                List<List<int>> pareto = tab3_ParetoAllCheckBox.IsChecked == true ? calibration.paretoSolutions : calibration.ResultMarkers;
                List<int> indices = new List<int>();
                foreach (List<int> pair in pareto)
                {
                    indices.Add(pair[0] * calibration.GenerationSize + pair[1]);
                }
                generationIndexLists = BuildPcpSolutions(indices, calibration.GenerationSize);
                AddParetoLines(pareto, tab3_PCP, calibration.GenerationSize);
                tab3_selectAll.IsEnabled = true;
            }
            catch
            {
                MessageBox.Show("Please plot the parallel coordinates first.");
            }
        }

        private void OnGenerationsChecked(object sender, RoutedEventArgs e)
        {
            tabe3_selGenPCP.IsEnabled = true;
            tab3_showGenPCP.IsEnabled = true;
        }

        private void OnGenerationsUnchecked(object sender, RoutedEventArgs e)
        {
            tabe3_selGenPCP.IsEnabled = false;
            tab3_showGenPCP.IsEnabled = false;
        }

        // Lists the generations and highlights the chosen one on the PCP.
        private void OnShowGenPcpClick(object sender, RoutedEventArgs e)
        {
            try
            {
                int generation = int.Parse(tabe3_selGenPCP.Text);
                BuildPcpGroups(calibration.AllResults, calibration.GenerationSize);
                generationIndexLists.Clear();
                ShowSeriesRange(tab3_PCP, generation, calibration.GenerationSize);
                tab3_selectAll.IsEnabled = true;
            }
            catch
            {
                MessageBox.Show("Please plot the parallel coordinates and give an existing generation.");
            }
        }

        // Lists the solutions whose objectives came back empty: the null pool, which the export reinstates.
        private void ShowNullPool(object sender, RoutedEventArgs e)
        {
            nullPoolSolutions.Clear();
            foreach (NumberListGoo genome in calibration.NullGenomes)
            {
                nullPoolSolutions.Add(new Solution(genome.Values));
            }
            generationIndexLists.Clear();
            ShowSolutionLabels(nullPoolSolutions);
            tab3_nullCountTxt.Text = nullPoolSolutions.Count + " null solutions";
            tab3_selectAll.IsEnabled = true;
        }

        private void ClearSolutionList(object sender, RoutedEventArgs e)
        {
            nullPoolSolutions.Clear();
            Tab3_PCPSolutions.Children.Clear();
            solutionCheckBoxes.Clear();
            tab3_nullCountTxt.Text = "";
        }

        // Checks every listed solution and puts them in the export list.
        private void CheckAllSolutions(object sender, RoutedEventArgs e)
        {
            List<int> chosen = new List<int>();
            for (int i = 0; i < solutionCheckBoxes.Count; i++)
            {
                solutionCheckBoxes[i].IsChecked = true;
                chosen.Add(i);
            }
            if (generationIndexLists.Count > 1)
            {
                resultGroups.AddRange(BuildExportSolutions(chosen, generationIndexLists));
            }
            else if (generationIndexLists.Count == 1)
            {
                resultGroups.Add(AddExportEntry(generationIndexLists[0]));
            }
            else if (tab3_NullPoolCheckBox.IsChecked == true)
            {
                ShowExportSolutions(chosen);
            }
            else
            {
                generationGroups.AddRange(BuildExportGroups(chosen, calibration.GenerationSize));
            }
        }

        // Unchecks every listed solution and empties the export list.
        private void UncheckAllSolutions(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox box in solutionCheckBoxes)
            {
                box.IsChecked = false;
            }
            Tab3_ExportSolutions.Children.Clear();
            resultGroups.Clear();
            generationGroups.Clear();
        }

        // Stop Export: the component's reinstating loops stop before the next solution.
        private void StopExport(object sender, RoutedEventArgs e)
        {
            calibration.StopRequested = true;
            tab3_stopExportButtom.IsEnabled = false;
        }

        private void ShowThreeDPanel(object sender, RoutedEventArgs e)
        {
            tab3_3dSpaceColumn.Width = new GridLength(1, GridUnitType.Star);
            tab3_dendroColumn.Width = new GridLength(0);
        }

        private void ShowDendrogramPanel(object sender, RoutedEventArgs e)
        {
            tab3_3dSpaceColumn.Width = new GridLength(0);
            tab3_dendroColumn.Width = new GridLength(1, GridUnitType.Star);
        }

        private void ShowBothPanels(object sender, RoutedEventArgs e)
        {
            tab3_3dSpaceColumn.Width = new GridLength(1, GridUnitType.Star);
            tab3_dendroColumn.Width = new GridLength(1, GridUnitType.Star);
        }

        private void ZoomBothViewports(object sender, RoutedEventArgs e)
        {
            helixToolKitTab3.ZoomExtents();
            helixToolKitTab3_Dendro.ZoomExtents();
        }

        private void GoBrowserBack(object sender, RoutedEventArgs e)
        {
            browser.GoBack();
        }

        private void GoBrowserForward(object sender, RoutedEventArgs e)
        {
            browser.GoForward();
        }
    }
}
