/*
 * Draws clustering results into a 3D viewport and two-dimensional charts, and builds the matching
 * labels and checkboxes. DrawClusters turns point coordinates into coloured boxes, a legend and
 * fan lines, and stores the palette in ClusterBrushes. BuildSolutionLabels rebuilds the solution
 * list panel and returns the flattened pairs in the same order as solutionCheckBoxes.
 * DrawSeriesLines removes earlier highlights from a chart and overlays one coloured line series
 * per cluster member, using pair-to-index arithmetic based on the number of solutions.
 * ClearExtraVisuals trims a viewport back to its first four children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using LiveCharts.Definitions.Series;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Wpf.Points;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using System.Windows.Forms;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using ComboBox = System.Windows.Controls.ComboBox;
using RadioButton = System.Windows.Controls.RadioButton;
using CheckBox = System.Windows.Controls.CheckBox;
using Grasshopper.Kernel;
using Grasshopper;
using Rhino.Geometry;
using Microsoft.Win32;
using GalapagosComponents;

namespace WALLACEI
{
    /// <summary>
    /// Interaction logic for WallaceiWindow.xaml
    /// </summary>
    public partial class WallaceiWindow : Window
    {
        /// <summary>
        /// Each cluster is a list of points and each point a list of coordinates. Clusters are
        /// coloured by their position in the palette, so at most 36 clusters can be drawn before
        /// the brush lookup runs out.
        /// </summary>
        private void DrawClusters(List<List<List<double>>> _clusterPoints)
        {
            //Palette of 12 colours, repeated three times
            List<Color> baseColors = new List<Color>
            {
                Color.FromRgb(234, 38, 0),
                Color.FromRgb(27, 80, 226),
                Color.FromRgb(63, 224, 46),
                Color.FromRgb(217, 246, 66),
                Color.FromRgb(255, 38, 189),
                Color.FromRgb(255, 115, 22),
                Color.FromRgb(21, 11, 0),
                Color.FromRgb(172, 112, 215),
                Color.FromRgb(96, 211, 224),
                Color.FromRgb(121, 163, 82),
                Color.FromRgb(156, 137, 78),
                Color.FromRgb(156, 156, 156),
            };
            // The 12 base colours are added three times, so brush k has colour baseColors[k % 12].
            // Clusters 0, 12 and 24 therefore share a colour.
            List<Brush> _paletteBrushes = new List<Brush>();
            for (int r = 0; r < 3; r++)
            {
                foreach (Color c in baseColors)
                {
                    _paletteBrushes.Add(new SolidColorBrush(c));
                }
            }

            int noClusters = _clusterPoints.Count();
            // One box list per cluster is kept so the line step below can read the box centres by
            // cluster and point index.
            List<List<BoxVisual3D>> clusterBoxes = new List<List<BoxVisual3D>>();
            List<TextVisual3D> legendTexts = new List<TextVisual3D>();
            List<BoxVisual3D> legendBoxes = new List<BoxVisual3D>();

            //Legend: one coloured box and label per cluster
            for (int i = 0; i < noClusters; i++)
            {
                clusterBoxes.Add(new List<BoxVisual3D>());

                BoxVisual3D legendBox = new BoxVisual3D();
                // Legend rows step down one unit per cluster. Cluster 0 sits at y = 8 and cluster
                // 3 at y = 5, with its label one unit to the right at x = -4.
                legendBox.Center = new Point3D(-5, 8 - i, 0);
                legendBox.Length = 0.3;
                legendBox.Width = 0.3;
                legendBox.Height = 0.3;
                legendBox.Fill = _paletteBrushes[i];
                legendBoxes.Add(legendBox);

                TextVisual3D legendText = new TextVisual3D();
                legendText.Position = new Point3D(-4, 8 - i, 0);
                legendText.TextDirection = new Vector3D(1, 0, 0);
                legendText.UpDirection = new Vector3D(0, 1, 0);
                legendText.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                // The label is the looked-up string followed by the 1-based cluster number, so
                // cluster index 2 ends in "3".
                legendText.Text = StringTable.Get(23676) + (i + 1).ToString();
                legendText.Height = 0.5;
                legendTexts.Add(legendText);
            }
            // Each legend label and its box are added to the viewport together, in cluster order.
            for (int i = 0; i < legendTexts.Count(); i++)
            {
                helixToolKitTab3.Children.Add(legendTexts[i]);
                helixToolKitTab3.Children.Add(legendBoxes[i]);
            }

            //Boxes for the points of every cluster, by the number of dimensions of the first point
            for (int p = 0; p < _clusterPoints.Count(); p++)
            {
                for (int q = 0; q < _clusterPoints[p].Count(); q++)
                {
                    BoxVisual3D pointBox = new BoxVisual3D();
                    // The dimension is taken from the cluster's first point, so every point in the
                    // cluster must have at least that many coordinates. Coordinates are scaled by
                    // 10: the 2D point (0.2, 0.5) becomes the centre (2, 5, 0). Points with more
                    // than three coordinates use only the first three.
                    if (_clusterPoints[p][0].Count() == 1)
                    {
                        pointBox.Center = new Point3D(_clusterPoints[p][q][0] * 10, 0, 0);
                    }
                    else if (_clusterPoints[p][0].Count() == 2)
                    {
                        pointBox.Center = new Point3D(_clusterPoints[p][q][0] * 10, _clusterPoints[p][q][1] * 10, 0);
                    }
                    else
                    {
                        pointBox.Center = new Point3D(_clusterPoints[p][q][0] * 10, _clusterPoints[p][q][1] * 10, _clusterPoints[p][q][2] * 10);
                    }
                    pointBox.Length = 0.3;
                    pointBox.Width = 0.3;
                    pointBox.Height = 0.3;
                    // Uses the same brush index as the legend box, so the points match their
                    // legend entry.
                    pointBox.Fill = _paletteBrushes[p];
                    clusterBoxes[p].Add(pointBox);
                }
                foreach (BoxVisual3D box in clusterBoxes[p])
                {
                    helixToolKitTab3.Children.Add(box);
                }
            }

            //Lines from the first point of each cluster to every point of it
            List<LinesVisual3D> clusterLines = new List<LinesVisual3D>();
            for (int x = 0; x < clusterBoxes.Count(); x++)
            {
                for (int y = 0; y < clusterBoxes[x].Count(); y++)
                {
                    LinesVisual3D line = new LinesVisual3D();
                    // Every line starts at the first box's centre, so the lines fan out from that
                    // point. At y = 0 the line has zero length, and an empty cluster produces no
                    // lines.
                    line.Points.Add(clusterBoxes[x][0].Center);
                    line.Points.Add(clusterBoxes[x][y].Center);
                    line.Color = Colors.Black;
                    line.Thickness = 0.8;
                    clusterLines.Add(line);
                }
            }
            foreach (LinesVisual3D line in clusterLines)
            {
                helixToolKitTab3.Children.Add(line);
            }

            // A new list holding the same 36 brush objects, in palette order, so entry i is the
            // colour used for cluster i here.
            ClusterBrushes = new List<Brush>(_paletteBrushes);
        }

        /// <summary>
        /// Each member of _ClustersList[i] supplies two integers. The result is every member's
        /// pair, flattened cluster by cluster, and each returned pair has the same index as its
        /// checkbox in solutionCheckBoxes.
        /// </summary>
        private List<List<int>> BuildSolutionLabels(List<List<List<int>>> _ClustersList)
        {
            // Clear pcps tab and clustering rules in Analysis tab
            Tab3_PCPSolutions.Children.Clear();//I clear the layout containing the PCP plots
            
            //Textblocks, where visual data is kept
            List<TextBlock> _ClusterSolutionPercentage = new List<TextBlock>();
            // Clearing the shared checkbox list restarts its indices at 0, keeping them aligned
            // with the freshly built return list.
            solutionCheckBoxes.Clear();
            tab3_noClusters.Text = "";
            List<List<int>> _ClusteringValues = new List<List<int>>();
            //Create Textblocks and Checkboxes to represent the calculated data and give control to the user, respectively
            for (int i = 0; i < _ClustersList.Count; i++)
            {
                // Adds one summary line per cluster, each ending in a carriage return. For
                // example, a third cluster with four members reads "N Clusters = 3 N Solutions =
                // 4".
                tab3_noClusters.Text += "N Clusters = " + (i+1) + " N Solutions = " + _ClustersList[i].Count() + "\r";
                //This part generates the text blocks and checkboxes
                for (int j = 0; j < _ClustersList[i].Count(); j++)
                {
                    // Only the first two entries of each member are read. Anything beyond them is
                    // ignored.
                    _ClusteringValues.Add(new List<int> {_ClustersList[i][j][0], _ClustersList[i][j][1] });
                    // The first member of each cluster gets a bold 12-point label. Every later
                    // member gets an 11-point regular label with otherwise identical text.
                    if (j == 0)//Headers are formatted differently, therefore they need to be diferentiated
                    {
                        //Data textblock for columns
                        TextBlock tablock_ClusterSolutionPercentage_clmn_ = new TextBlock();
                        tablock_ClusterSolutionPercentage_clmn_.Text = "Cluster N- " + (i + 1) + " Clusters for criterion- " + _ClustersList[i][j][0] + " Clusters for objective " + _ClustersList[i][j][1];
                        tablock_ClusterSolutionPercentage_clmn_.Margin = new Thickness(30, 5, 0, 0);
                        tablock_ClusterSolutionPercentage_clmn_.TextAlignment = TextAlignment.Left;
                        tablock_ClusterSolutionPercentage_clmn_.FontSize = 12; //Header font = 12
                        tablock_ClusterSolutionPercentage_clmn_.FontWeight = FontWeights.Bold; //Header font = bold
                        _ClusterSolutionPercentage.Add(tablock_ClusterSolutionPercentage_clmn_);
                        //Checkbox controller for generation
                        CheckBox cBox_GenCluster = new CheckBox();
                        // The negative top margin pulls the checkbox up so it sits beside the
                        // label added just before it.
                        cBox_GenCluster.Margin = new Thickness(5, -15, 0, 0);
                        cBox_GenCluster.BorderBrush = System.Windows.Media.Brushes.LightGray;
                        solutionCheckBoxes.Add(cBox_GenCluster);
                        
                    }
                    else
                    {
                        //Data textblock for columns

                        TextBlock tablock_ClusterSolutionPercentage_nonhdr_ = new TextBlock();
                        tablock_ClusterSolutionPercentage_nonhdr_.Text = "Cluster N- " + (i + 1) + " Clusters for criterion- " + _ClustersList[i][j][0] + " Clusters for objective " + _ClustersList[i][j][1];
                        tablock_ClusterSolutionPercentage_nonhdr_.Margin = new Thickness(30, 5, 0, 0);
                        tablock_ClusterSolutionPercentage_nonhdr_.TextAlignment = TextAlignment.Left;
                        tablock_ClusterSolutionPercentage_nonhdr_.FontSize = 11; //non-header font = 11
                        _ClusterSolutionPercentage.Add(tablock_ClusterSolutionPercentage_nonhdr_);
                        //Checkbox controller for generation
                        CheckBox cBox_GenCluster = new CheckBox();
                        cBox_GenCluster.Margin = new Thickness(5, -15, 0, 0);
                        cBox_GenCluster.BorderBrush = System.Windows.Media.Brushes.LightGray;
                        solutionCheckBoxes.Add(cBox_GenCluster);
                        
                    }
                }


            }
            // Add generated cluster data and checkboxes to PCP Solution window (TAB4)
            for (int i = 0; i < _ClusterSolutionPercentage.Count(); i++){
                // Labels and checkboxes are interleaved. Both lists have equal counts because
                // every member added exactly one of each.
                Tab3_PCPSolutions.Children.Add(_ClusterSolutionPercentage[i]);
                Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[i]);
                
            }
            //Return the clustering values so that clusters can be processed
            return (_ClusteringValues);
        
        }

        //Method to Clear the viewport
        private void ClearExtraVisuals(HelixViewport3D _ClearView)
        {

            // Counts down from the last child and stops above index 3, so the first four children
            // always stay. With 10 children, indices 9 to 4 are removed and 4 remain. With four or
            // fewer children, nothing is removed.
            for (int i = _ClearView.Children.Count()-1; i>3; i--)//We don't want to erase the visual aids
            {
                _ClearView.Children.RemoveAt(i);
            }


        }

        /// <summary>
        /// Each member pair [a, b] is mapped to the chart series at position a * _noSolutions + b.
        /// The new highlight series reuse that series' Values. Each cluster must be non-empty, and
        /// _paletteBrushes needs at least one brush per cluster.
        /// </summary>
        private void DrawSeriesLines(CartesianChart _plot, List<List<List<int>>> _clusters, List<Brush> _paletteBrushes, int _noSolutions)
        {
            // We want to remove scatterplots and earlier highlights from plots ...
            int seriesIndex = 0;
            // Iterates over a ToList snapshot so that removing series from _plot.Series does not
            // disturb the enumeration.
            foreach (ISeriesView series in _plot.Series.ToList())
            {

                if (series as LineSeries != null)
                {//Line series beyond the original ones get removed
                    // seriesIndex counts every series, not only line series, so it is the position
                    // in the original list. Line series at or past PopulationSize are highlights
                    // left by an earlier call and are dropped.
                    if (seriesIndex >= calibration.PopulationSize)
                    {
                        _plot.Series.Remove(series);
                    }
                }
                seriesIndex++;
                // Scatter series are removed wherever they appear in the list.
                if (series is ScatterSeries)
                {//Scatter series get removed from plot
                    _plot.Series.Remove(series);
                }

            }

            // We refersh highlights
            List<List<int>> seriesIndices = new List<List<int>>();
            for (int p = 0; p < _clusters.Count(); p++)
            {
                seriesIndices.Add(new List<int>());
                // The position is first * _noSolutions + second. For example, [2, 5] with 20
                // solutions gives 45. It is looked up after the removals above, so it relies on
                // the kept line series occupying the leading positions.
                for (int s = 0; s < _clusters[p].Count(); s++)
                {
                    //indexes are made from subject and objective
                    seriesIndices[p].Add((_clusters[p][s][0] * _noSolutions + _clusters[p][s][1]));
                }
            }
            //generate series for plots
            List<LineSeries> _hiSeries = new List<LineSeries>();
            // Border series are collected separately so they are appended after all member
            // highlights.
            List<LineSeries> _bHiSeries = new List<LineSeries>();
            // The cluster's first member also gets two border series. Its index [i][0] is read
            // without a count check, so an empty cluster would fail here.
            for (int i = 0; i < seriesIndices.Count(); i++)
            {
                //Start generating ...
                LineSeries borderlineSerser = new LineSeries
                {
                    Values = (_plot.Series[seriesIndices[i][0]]).Values,
                    LineSmoothness = 0, //strLine
                    Stroke = _paletteBrushes[i],// Series color
                    Fill = System.Windows.Media.Brushes.Transparent,
                    PointGeometry = null,
                    DataLabels = false,
                    StrokeThickness = 8,
                };
                _bHiSeries.Add(borderlineSerser);
                // A thinner black dashed copy over the same values sits on the 8-wide coloured
                // border. The pattern is 2 units of dash and 1 of gap, measured in stroke
                // thicknesses.
                LineSeries borderlineSerser02 = new LineSeries
                {
                    Values = (_plot.Series[seriesIndices[i][0]]).Values,
                    LineSmoothness = 0, //strLine
                    Stroke = System.Windows.Media.Brushes.Black, // Series color
                    Fill = System.Windows.Media.Brushes.Transparent,
                    PointGeometry = null,
                    DataLabels = false,
                    StrokeThickness = 4,
                    StrokeDashArray = new DoubleCollection(new List<double> { 2, 1 }),
                };
                _bHiSeries.Add(borderlineSerser02);
                for (int j = 0; j < seriesIndices[i].Count(); j++)
                {
                    // Every member, including the first, gets a 4-wide line in its cluster's
                    // palette colour.
                    LineSeries Series = new LineSeries
                    {
                        Values = (_plot.Series[seriesIndices[i][j]]).Values,
                        LineSmoothness = 0, //strLine
                        Stroke = _paletteBrushes[i],// Series color
                        Fill = System.Windows.Media.Brushes.Transparent,
                        PointGeometry = null,
                        DataLabels = false,
                        StrokeThickness = 4,
                    };
                    _hiSeries.Add(Series);
                }
            }
            //Add the new series to the plot
            (_plot.Series).AddRange(_hiSeries);



            (_plot.Series).AddRange(_bHiSeries);
        }


    }
}
