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
        private void DrawDendrogram(List<List<List<int>>> nk, HelixViewport3D mainViewPort, List<Point3D> points)
        {
            List<Brush> colors3 = new List<Brush> {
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
            double fontSize = Math.Min(points[0].DistanceTo(points[1]) * 0.8, 15);
            double boxsize = Math.Min(points[0].DistanceTo(points[1]) * 0.8, 15);

            for (int k = 0; k < nk.Count; k++)
            {

                for (int l = 0; l < nk[k].Count; l++)
                {

                    var textV3DItem = new TextVisual3D();
                    textV3DItem.TextDirection = new Vector3D(1, 0, 0);
                    textV3DItem.UpDirection = new Vector3D(0, 1, 0);
                    textV3DItem.Text = "PU" + (k + 1) + " -> UA" + nk[k][l][0] + " -> UA" + nk[k][l][1];
                    textV3DItem.Height = fontSize;
                    textV3DItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                    list.Add(textV3DItem);
                    boxVisualColors.Add(colors3[k]);
                }

            }


            for (int i = 0; i < list.Count; i++)
            {
                Point3D textPosition = points[i];
                list[i].Position = new Point3D(textPosition.X + boxsize + 2d, textPosition.Y, textPosition.Z);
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

        private void ClearViewportVisuals(HelixViewport3D mainViewPort)
        {
            var number = mainViewPort.Children.Count - 1;
            while (number > 1)
            {
                mainViewPort.Children.RemoveAt(number--);
            }
        }

        private void BuildDendrogram()
        {
            ClearViewportVisuals(helixToolKitTab3_Dendro);
            tab3_dendroColumn.Width = new GridLength(1, GridUnitType.Star);
            TreeDiagramRenderer SC = new TreeDiagramRenderer();
            SC.tree = exportController;
            SC.DrawTree(helixToolKitTab3_Dendro);
            List<Point3D> Points = new List<Point3D>(SC.nodePoints);
            DrawDendrogram(clusterGroups2, helixToolKitTab3_Dendro, Points);
            helixToolKitTab3_Dendro.ZoomExtents();
        }

        private void ShowPcpSolutions(List<List<int>> nk)
        {
            Tab3_PCPSolutions.Children.Clear();
            solutionCheckBoxes.Clear();
            List<TextBlock> list2 = new List<TextBlock>();

            foreach (List<int> nd in nk)
            {
                var check = new TextBlock { Text = "PU" + nd[0] + " -> PU" + nd[1] };
                check.Margin = new Thickness(30, 5, 0, 0);
                check.TextAlignment = TextAlignment.Left; ; check.FontSize = 11;
                var checkBox = new CheckBox { Margin = new Thickness(5, -15, 0, 0), BorderBrush = Brushes.LightGray };
                list2.Add(check); solutionCheckBoxes.Add(checkBox);
            }

            for (int i = 0; i < list2.Count; i++)
            {
                Tab3_PCPSolutions.Children.Add(list2[i]);
                Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[i]);
            }
        }

        private void ShowSolutionLabels(List<Solution> nk)
        {
            Tab3_PCPSolutions.Children.Clear();
            solutionCheckBoxes.Clear();
            List<TextBlock> list2 = new List<TextBlock>();

            for (int k = 0; k < nk.Count; k++)
            {
                TextBlock check = new TextBlock { Text = "Solution " + k };
                check.Margin = new Thickness(30, 5, 0, 0); check.TextAlignment = TextAlignment.Left; check.FontSize = 11;
                CheckBox checkBox = new CheckBox { Margin = new Thickness(5, -15, 0, 0), BorderBrush = Brushes.LightGray };
                list2.Add(check); solutionCheckBoxes.Add(checkBox);
            }
            for (int i = 0; i < list2.Count; i++)
            {
                Tab3_PCPSolutions.Children.Add(list2[i]);
                Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[i]);
            }
        }

        private void AddParetoLines(List<List<int>> nk, CartesianChart dj, int allnodes)
        {
            int k = 0;
            foreach (var a in dj.Series.ToList())
            {
                if (a is LiveCharts.Wpf.LineSeries)
                {
                    if (k >= calibration.PopulationSize)
                    {
                        dj.Series.Remove(a);
                    }
                }
                k++;
                if (a is LiveCharts.Wpf.ScatterSeries) { dj.Series.Remove(a); }
            }
            List<int> obtain = new List<int>();

            foreach (List<int> adf in nk)
            {
                obtain.Add((adf[0] * allnodes) + adf[1]);
            }

            List<LiveCharts.Wpf.LineSeries> addLines = new List<LiveCharts.Wpf.LineSeries>();
            for (int i = 0; i < obtain.Count(); i++)
            {
                var newseries = new LiveCharts.Wpf.LineSeries
                {
                    Values = dj.Series[obtain[i]].Values,
                    LineSmoothness = 0, //straight lines, 1 really smooth lines
                    Stroke = Brushes.Black,
                    Fill = Brushes.Transparent,
                    PointGeometry = null,
                    DataLabels = false,
                    StrokeThickness = 2
                };

                addLines.Add(newseries);
            }
            dj.Series.AddRange(addLines);
        }

        private void ShowExportSolutions(List<int> merge)
        {
            List<TextBlock> list2 = new List<TextBlock>();

            for (int i = 0; i < merge.Count; i++)
            {
                var exporttext1 = new TextBlock { Text = "Individual ->" + merge[i] };

                exporttext1.Margin = new Thickness(30, 5, 0, 0);
                exporttext1.TextAlignment = TextAlignment.Left;
                exporttext1.FontSize = 11;
                list2.Add(exporttext1);
            }

            foreach (TextBlock var in list2)
            {
                Tab3_ExportSolutions.Children.Add(var);
            }
        }
        private void RemoveExtraSeries(CartesianChart dj)
        {
            int k = 0;
            foreach (var a in dj.Series.ToList())
            {
                if (a is LiveCharts.Wpf.LineSeries && k >= calibration.PopulationSize)
                {
                    dj.Series.Remove(a);
                }
                k++;
                if (a is LiveCharts.Wpf.ScatterSeries) { dj.Series.Remove(a); }
            }
        }

        private void OnStopClicked(object sender, EventArgs e)
        {
            cancelRequested = true;
            backgroundWorker.CancelAsync();
        }

        // This is the method that does the actual work in a background thread
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            calibration.runWork(bw, e);
        }
        private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tab1_CtrPanel_ParetoFront.Text = calibration.paretoSolutions.Count().ToString();

            if (e.Cancelled == false)
            {
                tab1_CtrPanel_SimTime.Text = FormatElapsedTime(calibration.totalRunTime);
            }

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

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
    }
}
