/*
 * Draws a cluster diagram in a Helix 3D viewport, fills the Tab3 panels with labels and
 * checkboxes, overlays Pareto lines on a LiveCharts chart and handles the BackgroundWorker events
 * of a calibration run. BuildDendrogram clears old visuals, lets a TreeDiagramRenderer draw the
 * tree, and passes the renderer's node points to DrawDendrogram, which puts one colored box and
 * label at each point. ShowPcpSolutions and ShowSolutionLabels both rebuild the shared
 * solutionCheckBoxes list so that checkbox i matches the i-th item shown. AddParetoLines and
 * RemoveExtraSeries strip overlay series, treating the first calibration.PopulationSize series as
 * the base ones to keep. OnDoWork runs calibration.runWork off the UI thread, and OnWorkCompleted
 * shows its results and re-enables the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using HelixToolkit.Wpf;
using LiveCharts;
using LiveCharts.Wpf;

namespace WALLACEI
{
    public partial class WallaceiWindow : Window
    {
        private void DrawDendrogram(List<List<List<int>>> groups, HelixViewport3D mainViewPort, List<Point3D> points)
        {
            // Twelve colors repeated three times, so group k uses colors[k] and groups k and k+12
            // share a color; the list covers group indices 0 to 35.
            List<Brush> colors = new List<Brush> {
                new SolidColorBrush (Color.FromRgb (234, 38, 0)), //red
                new SolidColorBrush (Color.FromRgb (27, 80, 226)), //blue
                new SolidColorBrush (Color.FromRgb (63, 224, 46)), // green
                new SolidColorBrush (Color.FromRgb (217, 246, 66)), // yellow
                new SolidColorBrush (Color.FromRgb (255, 38, 189)), // pink
                new SolidColorBrush (Color.FromRgb (255, 115, 22)), // orange
                new SolidColorBrush (Color.FromRgb (21, 11, 00)), // black
                new SolidColorBrush (Color.FromRgb (172, 112, 215)), // purple
                new SolidColorBrush (Color.FromRgb (96, 211, 224)), // sky 
                new SolidColorBrush (Color.FromRgb (121, 163, 82)), //  forest
                new SolidColorBrush (Color.FromRgb (156, 137, 78)), // earth
                new SolidColorBrush (Color.FromRgb (156, 156, 156)), // nuetral
                new SolidColorBrush (Color.FromRgb (234, 38, 0)), //red
                new SolidColorBrush (Color.FromRgb (27, 80, 226)), //blue
                new SolidColorBrush (Color.FromRgb (63, 224, 46)), // green
                new SolidColorBrush (Color.FromRgb (217, 246, 66)), // yellow
                new SolidColorBrush (Color.FromRgb (255, 38, 189)), // pink
                new SolidColorBrush (Color.FromRgb (255, 115, 22)), // orange
                new SolidColorBrush (Color.FromRgb (21, 11, 00)), // black
                new SolidColorBrush (Color.FromRgb (172, 112, 215)), // purple
                new SolidColorBrush (Color.FromRgb (96, 211, 224)), // sky 
                new SolidColorBrush (Color.FromRgb (121, 163, 82)), //  forest
                new SolidColorBrush (Color.FromRgb (156, 137, 78)), // earth
                new SolidColorBrush (Color.FromRgb (156, 156, 156)), // nuetral
                new SolidColorBrush (Color.FromRgb (234, 38, 0)), //red
                new SolidColorBrush (Color.FromRgb (27, 80, 226)), //blue
                new SolidColorBrush (Color.FromRgb (63, 224, 46)), // green
                new SolidColorBrush (Color.FromRgb (217, 246, 66)), // yellow
                new SolidColorBrush (Color.FromRgb (255, 38, 189)), // pink
                new SolidColorBrush (Color.FromRgb (255, 115, 22)), // orange
                new SolidColorBrush (Color.FromRgb (21, 11, 00)), // black
                new SolidColorBrush (Color.FromRgb (172, 112, 215)), // purple
                new SolidColorBrush (Color.FromRgb (96, 211, 224)), // sky 
                new SolidColorBrush (Color.FromRgb (121, 163, 82)), //  forest
                new SolidColorBrush (Color.FromRgb (156, 137, 78)), // earth
                new SolidColorBrush (Color.FromRgb (156, 156, 156)), // nuetral
            };


            List<TextVisual3D> list = new List<TextVisual3D>();
            List<Brush> boxVisualColors = new List<Brush>();
            // Label height and box size both come from the gap between the first two node points,
            // scaled by 0.8 and capped at 15, so points needs at least two entries; a gap of 10
            // gives 8, and a gap of 30 gives 24, capped to 15.
            double fontSize = Math.Min(points[0].DistanceTo(points[1]) * 0.8, 15);
            double boxsize = Math.Min(points[0].DistanceTo(points[1]) * 0.8, 15);

            // Flattens every pair of every group into one label list in group order, with
            // boxVisualColors kept parallel so entry i of both belongs to the same pair.
            for (int k = 0; k < groups.Count; k++)
            {

                for (int l = 0; l < groups[k].Count; l++)
                {

                    var textV3DItem = new TextVisual3D();
                    textV3DItem.TextDirection = new Vector3D(1, 0, 0);
                    textV3DItem.UpDirection = new Vector3D(0, 1, 0);
                    // Only the first two values of each inner list are read, and the group number
                    // is shown one-based.
                    textV3DItem.Text = "PU" + (k + 1) + " -> UA" + groups[k][l][0] + " -> UA" + groups[k][l][1];
                    textV3DItem.Height = fontSize;
                    textV3DItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                    list.Add(textV3DItem);
                    boxVisualColors.Add(colors[k]);
                }

            }


            // The i-th flattened pair is placed at points[i], so points must hold at least as many
            // entries as there are pairs in all groups.
            for (int i = 0; i < list.Count; i++)
            {
                Point3D textPosition = points[i];
                // The text starts to the right of the box, boxsize + 2 along X; with boxsize 8 it
                // sits 10 units right of the node point.
                list[i].Position = new Point3D(textPosition.X + boxsize + 2d, textPosition.Y, textPosition.Z);
                // The box is centered on the node point and is twice as long as it is high and
                // half as wide; with boxsize 8 that is length 16, height 8 and width 4.
                var boxvisual = new BoxVisual3D
                {
                    Center = textPosition,
                    Width = boxsize / 2,
                    Height = boxsize,
                    Length = boxsize * 2,
                    Fill = boxVisualColors[i]
                };
                mainViewPort.Children.Add(boxvisual);
                mainViewPort.Children.Add(list[i]);
            }

        }

        /// <summary>
        /// Removes children from the last one down to index 2, leaving the first two in place;
        /// going from the end keeps the remaining indices valid, e.g. with 5 children it removes 4,
        /// 3, 2, and with 2 or fewer it removes nothing.
        /// </summary>
        private void ClearViewportVisuals(HelixViewport3D mainViewPort)
        {
            var number = mainViewPort.Children.Count - 1;
            while (number > 1)
            {
                mainViewPort.Children.RemoveAt(number--);
            }
        }

        /// <summary>
        /// Clearing first stops repeated builds from stacking diagrams; renderer.tree must be set
        /// before DrawTree, nodePoints is copied only after DrawTree has run, and ZoomExtents comes
        /// last so the camera fits the new visuals.
        /// </summary>
        private void BuildDendrogram()
        {
            ClearViewportVisuals(helixToolKitTab3_Dendro);
            // A star width makes the dendrogram column take the remaining space of its grid.
            tab3_dendroColumn.Width = new GridLength(1, GridUnitType.Star);
            TreeDiagramRenderer renderer = new TreeDiagramRenderer();
            renderer.tree = clusterSet;
            renderer.DrawTree(helixToolKitTab3_Dendro);
            List<Point3D> nodePoints = new List<Point3D>(renderer.nodePoints);
            DrawDendrogram(clusterGroups2, helixToolKitTab3_Dendro, nodePoints);
            helixToolKitTab3_Dendro.ZoomExtents();
        }

        /// <summary>
        /// Each pair becomes a "PU a -&gt; PU b" label with a checkbox; the negative top margin
        /// shifts each checkbox up toward the label added just before it.
        /// </summary>
        private void ShowPcpSolutions(List<List<int>> pairs)
        {
            Tab3_PCPSolutions.Children.Clear();
            solutionCheckBoxes.Clear();
            List<TextBlock> list2 = new List<TextBlock>();

            foreach (List<int> pair in pairs)
            {
                var label = new TextBlock { Text = "PU" + pair[0] + " -> PU" + pair[1] };
                label.Margin = new Thickness(30, 5, 0, 0);
                label.TextAlignment = TextAlignment.Left; ; label.FontSize = 11;
                var checkBox = new CheckBox { Margin = new Thickness(5, -15, 0, 0), BorderBrush = Brushes.LightGray };
                list2.Add(label); solutionCheckBoxes.Add(checkBox);
            }

            // Children are added alternately as label, checkbox, so solutionCheckBoxes[i] belongs
            // to pairs[i].
            for (int i = 0; i < list2.Count; i++)
            {
                Tab3_PCPSolutions.Children.Add(list2[i]);
                Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[i]);
            }
        }

        /// <summary>
        /// Same layout as ShowPcpSolutions, with one label per solution numbered from 0 instead of
        /// one per pair.
        /// </summary>
        private void ShowSolutionLabels(List<Solution> solutions)
        {
            Tab3_PCPSolutions.Children.Clear();
            solutionCheckBoxes.Clear();
            List<TextBlock> list2 = new List<TextBlock>();

            for (int k = 0; k < solutions.Count; k++)
            {
                TextBlock label = new TextBlock { Text = "Solution " + k };
                label.Margin = new Thickness(30, 5, 0, 0); label.TextAlignment = TextAlignment.Left; label.FontSize = 11;
                CheckBox checkBox = new CheckBox { Margin = new Thickness(5, -15, 0, 0), BorderBrush = Brushes.LightGray };
                list2.Add(label); solutionCheckBoxes.Add(checkBox);
            }
            for (int i = 0; i < list2.Count; i++)
            {
                Tab3_PCPSolutions.Children.Add(list2[i]);
                Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[i]);
            }
        }

        /// <summary>
        /// Iterates a copy of the series so removing entries does not break enumeration; k counts
        /// every series position, whatever its type.
        /// </summary>
        private void AddParetoLines(List<List<int>> pareto, CartesianChart chart, int generationSize)
        {
            int k = 0;
            foreach (var series in chart.Series.ToList())
            {
                if (series is LiveCharts.Wpf.LineSeries)
                {
                    // Line series at or past PopulationSize are earlier overlays and are dropped;
                    // scatter series are dropped at any position.
                    if (k >= calibration.PopulationSize)
                    {
                        chart.Series.Remove(series);
                    }
                }
                k++;
                if (series is LiveCharts.Wpf.ScatterSeries) { chart.Series.Remove(series); }
            }
            List<int> seriesIndices = new List<int>();

            foreach (List<int> pair in pareto)
            {
                // Maps a pair to a flat series index; with generationSize 20, pair [2, 5] gives 2
                // * 20 + 5 = 45.
                seriesIndices.Add((pair[0] * generationSize) + pair[1]);
            }

            List<LiveCharts.Wpf.LineSeries> addLines = new List<LiveCharts.Wpf.LineSeries>();
            for (int i = 0; i < seriesIndices.Count(); i++)
            {
                // The index is read after the removals above, so it refers to the remaining
                // series; the new black line reuses that series' values and is drawn over it.
                var newseries = new LiveCharts.Wpf.LineSeries
                {
                    Values = chart.Series[seriesIndices[i]].Values,
                    LineSmoothness = 0, //straight lines, 1 really smooth lines
                    Stroke = Brushes.Black,
                    Fill = Brushes.Transparent,
                    PointGeometry = null,
                    DataLabels = false,
                    StrokeThickness = 2
                };

                addLines.Add(newseries);
            }
            chart.Series.AddRange(addLines);
        }

        /// <summary>
        /// Appends labels without clearing Tab3_ExportSolutions, so each call adds to what earlier
        /// calls placed there.
        /// </summary>
        private void ShowExportSolutions(List<int> indices)
        {
            List<TextBlock> list2 = new List<TextBlock>();

            for (int i = 0; i < indices.Count; i++)
            {
                var label = new TextBlock { Text = "Individual ->" + indices[i] };

                label.Margin = new Thickness(30, 5, 0, 0);
                label.TextAlignment = TextAlignment.Left;
                label.FontSize = 11;
                list2.Add(label);
            }

            foreach (TextBlock label in list2)
            {
                Tab3_ExportSolutions.Children.Add(label);
            }
        }
        /// <summary>
        /// Applies the same removal as the first loop of AddParetoLines without adding new lines.
        /// </summary>
        private void RemoveExtraSeries(CartesianChart chart)
        {
            int k = 0;
            foreach (var series in chart.Series.ToList())
            {
                if (series is LiveCharts.Wpf.LineSeries && k >= calibration.PopulationSize)
                {
                    chart.Series.Remove(series);
                }
                k++;
                if (series is LiveCharts.Wpf.ScatterSeries) { chart.Series.Remove(series); }
            }
        }

        /// <summary>
        /// CancelAsync only raises the worker's pending-cancel flag; the run stops only where the
        /// work checks that flag or cancelRequested.
        /// </summary>
        private void OnStopClicked(object sender, EventArgs e)
        {
            cancelRequested = true;
            backgroundWorker.CancelAsync();
        }

        // This is the method that does the actual work in a background thread
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            // Passes the worker and its event arguments into calibration.runWork so the run can
            // see them.
            BackgroundWorker bw = sender as BackgroundWorker;
            calibration.runWork(bw, e);
        }
        /// <summary>
        /// The Pareto count is shown on every completion, but the run time only when the run was
        /// not cancelled.
        /// </summary>
        private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tab1_CtrPanel_ParetoFront.Text = calibration.paretoSolutions.Count().ToString();

            if (e.Cancelled == false)
            {
                tab1_CtrPanel_SimTime.Text = FormatElapsedTime(calibration.totalRunTime);
            }

            // Turns the run settings and buttons back on so they can be used once the run has
            // ended.
            tab1_CtrPanel_GenSize.IsEnabled = true;
            tab1_CtrPanel_GenCount.IsEnabled = true;
            tab1_CtrPanel_CrossRate.IsEnabled = true;
            tab1_CtrPanel_MutRate.IsEnabled = true;
            tab1_CtrPanel_DisIndx.IsEnabled = true;
            tab1_CtrPanel_DisIndxMu.IsEnabled = true;
            tab2_drawButton.IsEnabled = true;
            tab3_PcpButton.IsEnabled = true;
            tab1_PcpDynamic.IsEnabled = true;
            tab1_SdDynamic.IsEnabled = true;
            tab1_OSDynamic.IsEnabled = true;
            tab1_ParetoDynamic.IsEnabled = true;
            tab1_MinRhino.IsEnabled = true;
            tab1_EnitrePopulationButton.IsEnabled = true;
            tab1_CtrPanel_RandomSeed.IsEnabled = true;
            tab1_Start.IsEnabled = true;
            tab1_Reset.IsEnabled = true;
            tab1_ParetoFront.IsEnabled = true;
            tab1_1ncheckBox.IsEnabled = true;
            tab1_Autosave.IsEnabled = true;
        }

        /// <summary>
        /// Progress reports raised during the run change nothing here.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
    }
}
