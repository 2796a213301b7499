/*
 * Draws calibration analytics for the window. It places translucent boxes on chosen solutions in
 * the Helix 3D viewport, builds one LiveCharts chart per objective on the SD and FV tabs, and
 * appends series for each generation, coloured from red towards blue as the generation number
 * rises. The Create methods must run before the Add series methods, because those only append to
 * charts they are given. AddRedLineSeries also expects each chart to already hold solCount series.
 * Double-clicks go to a handler object made for each chart, which holds that chart's index and
 * caption; OpenDetailWindow redraws one objective, generation by generation, from
 * calibration.AllResults in a separate window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using HelixToolkit.Wpf;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System.Windows.Media.Media3D;


namespace WALLACEI
{
    public partial class WallaceiWindow : Window
    {
        /// <summary>
        /// Each entry of idcs is a (generation, position) pair, turned into a flat index into
        /// valsList; for example, with GenerationSize 50 the pair [2, 7] selects valsList[107].
        /// valsList must be non-empty, because the dimension test reads valsList[0].
        /// </summary>
        private void AddGridBoxMarkers(List<List<int>> idcs, List<List<double>> valsList)
        {
            List<List<double>> points = new List<List<double>>();

            for(int i = 0; i < idcs.Count(); i++)
            {
                // A pair whose flat index is past the end of valsList throws
                // ArgumentOutOfRangeException before any box is added.
                points.Add(valsList[(idcs[i][0] * calibration.GenerationSize) + idcs[i][1]]);
            }

            List<BoxVisual3D> boxes = new List<BoxVisual3D>();
            // One brush with alpha 100 of 255 is shared by every box, so the markers stay
            // see-through over the plotted points.
            var material = new SolidColorBrush(Color.FromArgb(100,255,153,000));

            // The length of the first point decides how every point is mapped: a 1D point sits on
            // the X axis, a 2D point lies in the Z = 0 plane, and 3 or more values use only the
            // first three.
            if (valsList[0].Count() == 1)
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = 0, Z = 0 };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    // Each marker is a cube with 0.8 sides, centred on the solution's coordinates.
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }
            else if (valsList[0].Count() == 2)
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = point[1], Z = 0 };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }
            else if (valsList[0].Count() == 3)
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = point[1], Z = point[2] };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }
            else
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = point[1], Z = point[2] };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }

            // Boxes are added to the viewport only after all of them are built, so a bad point
            // stops the method before any marker appears.
            foreach (BoxVisual3D box in boxes)
            {
                helixToolKitMain.Children.Add(box);
            }
        }

        /// <summary>
        /// Unlike AddGridBoxMarkers, this reads only the second entry of each pair and uses it
        /// directly as the index into valsList; the first entry is never read.
        /// </summary>
        private void AddBoxMarkers(List<List<int>> idcs, List<List<double>> valsList)
        {
            List<List<double>> points = new List<List<double>>();

            for (int i = 0; i < idcs.Count(); i++)
            {
                points.Add(valsList[(idcs[i][1])]);
            }

            List<BoxVisual3D> boxes = new List<BoxVisual3D>();
            var material = new SolidColorBrush(Color.FromArgb(100, 255, 153, 000));

            // Uses the same dimension rule and marker style as AddGridBoxMarkers: the first
            // point's length picks the mapping, and only the first three coordinates are used.
            if (valsList[0].Count() == 1)
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = 0, Z = 0 };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }
            else if (valsList[0].Count() == 2)
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = point[1], Z = 0 };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }
            else if (valsList[0].Count() == 3)
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = point[1], Z = point[2] };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }
            else
            {
                foreach (List<double> point in points)
                {
                    BoxVisual3D box3D = new BoxVisual3D();
                    var pt = new Vector3D { X = point[0], Y = point[1], Z = point[2] };
                    box3D.Center = pt.ToPoint3D();
                    box3D.Fill = material;
                    box3D.Length = 0.8;
                    box3D.Width = 0.8;
                    box3D.Height = 0.8;

                    boxes.Add(box3D);
                }
            }

            foreach (BoxVisual3D box in boxes)
            {
                helixToolKitMain.Children.Add(box);
            }
        }



        /// <summary>
        /// Gives direct read and write access to the analyticsSdCharts field, with no checks.
        /// </summary>
        public List<LiveCharts.Wpf.CartesianChart> AnalyticsSdCharts
        {
            get { return this.analyticsSdCharts; }
            set { this.analyticsSdCharts = value; }
        }

        /// <summary>
        /// Builds the charts in two passes, first creating them all and then setting axes and
        /// handlers, and adds them to tab2_SDGraphs in index order. axesActive must have at least
        /// total entries.
        /// </summary>
        private List<LiveCharts.Wpf.CartesianChart> CreateAnalyticsSdCharts(int total, List<string> axesActive)
        {
            List<LiveCharts.Wpf.CartesianChart> charts = new List<LiveCharts.Wpf.CartesianChart>();

            for (int j = 0; j < total; j++)
            {
                // Animations, hover, legend and tooltip are turned off, presumably to keep charts
                // with many series light to redraw.
                charts.Add(new LiveCharts.Wpf.CartesianChart()
                {
                    Height = 200,
                    DisableAnimations = true,
                    Hoverable = false,
                    LegendLocation = LegendLocation.None,
                    DataTooltip = null,
                });
            }

            for (int i = 0; i < total; i++)
            {
                // A separate handler object for each chart keeps its own Index and Caption, so a
                // double-click can tell which objective was clicked.
                var chartHandler = new PointDetailChartHandler();
                chartHandler.Owner = this;
                // The caption has two lines, for example "Objective 2" over the second name in
                // axesActive, and it also serves as the X-axis title.
                chartHandler.Caption = "Objective " + (i+1).ToString() + "\r\n" + axesActive[i];
                charts[i].AxisX.Add(new LiveCharts.Wpf.Axis
                {
                    Title = chartHandler.Caption,
                });
                charts[i].AxisY.Add(new LiveCharts.Wpf.Axis
                {
                    ShowLabels = false
                });

                chartHandler.Index = i;
                charts[i].MouseDoubleClick += chartHandler.HandleChartClick;
            }


            foreach (LiveCharts.Wpf.CartesianChart chart in charts)
            {
                tab2_SDGraphs.Children.Add(chart);
            }

            return charts;
        }

        /// <summary>
        /// Adds one smooth, thin, unmarked curve made from paired fx/fy values; fy must be at least
        /// as long as fx.
        /// </summary>
        private void AddSdLineSeries(LiveCharts.Wpf.CartesianChart chart, List<double> fx, List<double> fy, int totalGenerations, int generation)
        {
            // Integer maths maps the generation onto 0..255: generation 5 of 10 gives 127, so red
            // is 128 and blue is 127. Generation 0 is pure red. A totalGenerations of 0 throws
            // DivideByZeroException.
            int value = generation * 255 / totalGenerations;
            var store = new SolidColorBrush(Color.FromArgb(150, (byte)(255 - value), 0, (byte)value));

            ChartValues<ObservablePoint> pvalues7 = new ChartValues<ObservablePoint>();

            for (int j = 0; j < fx.Count(); ++j)
            {
                pvalues7.Add(new ObservablePoint(fx[j], fy[j]));
            }

            var lineSeries7 = new LiveCharts.Wpf.LineSeries
            {
                Title = "2D Representation",
                Values = pvalues7,
                LineSmoothness = 1.0,
                Opacity = 0.9,
                Fill = Brushes.Transparent,
                Stroke = store,
                PointGeometry = null,
                DataLabels = false,
                StrokeThickness = 0.5
            };

            chart.Series.Add(lineSeries7);

            // Resets the window's DataContext to itself on every call.
            this.DataContext = this;
        }

        /// <summary>
        /// Draws the same kind of curve as AddSdLineSeries, but with alpha 200 and a stroke width
        /// of 1, so it stands out over the thinner, fainter curves.
        /// </summary>
        private void AddSdHighlightSeries(LiveCharts.Wpf.CartesianChart chart, List<double> fx, List<double> fy, int totalGenerations, int generation)
        {
            int value = generation * 255 / totalGenerations;
            var store = new SolidColorBrush(Color.FromArgb(200, (byte)(255 - value), 0, (byte)value));

            ChartValues<ObservablePoint> pvalues8 = new ChartValues<ObservablePoint>();

            for (int j = 0; j < fx.Count(); ++j)
            {
                pvalues8.Add(new ObservablePoint(fx[j],fy[j]));
            }

            var lineSeries8 = new LiveCharts.Wpf.LineSeries
            {
                Title = "Pareto Front",
                Values = pvalues8,
                LineSmoothness = 1.0,
                Opacity = 0.9,
                Fill = Brushes.Transparent,
                Stroke = store,
                PointGeometry = null,
                DataLabels = false,
                StrokeThickness = 1
            };

            chart.Series.Add(lineSeries8);

            this.DataContext = this;
        }

        /// <summary>
        /// For each chart, draws a thick red copy of the series at index. The copy shares the same
        /// Values collection as that series, so both show the same points.
        /// </summary>
        private void AddRedLineSeries(int index, List<LiveCharts.Wpf.CartesianChart> charts, int solCount)
        {
            for (int i = 0; i < charts.Count(); i++)
            {
                int chartCount = charts[i].Series.Count();

                // A series past solCount is taken to be the earlier red overlay and is removed, so
                // repeated calls replace the overlay rather than stacking new ones. Example: with
                // solCount 10, a chart holding 11 series drops the 11th and then gets a new one.
                // Only one series is removed per call.
                if (chartCount > solCount)
                {
                    charts[i].Series.RemoveAt(charts[i].Series.Count() - 1);
                }

                LiveCharts.Wpf.LineSeries lineSeries8 = new LiveCharts.Wpf.LineSeries
                {
                    Values = charts[i].Series[index].Values,
                    LineSmoothness = 0,
                    Opacity = 0.9,
                    Stroke = System.Windows.Media.Brushes.Red,
                    Fill = Brushes.Transparent,
                    PointGeometry = null,
                    DataLabels = false,
                    StrokeThickness = 3,
                };

                charts[i].Series.Add(lineSeries8);
            }
        }

        /// <summary>
        /// Shows the given chart full-size in a new window, then adds one highlight curve for each
        /// generation, taken from the chosen objective column of every result.
        /// </summary>
        private void OpenDetailWindow(object sender, System.Windows.Input.MouseButtonEventArgs e, string yAxis, LiveCharts.Wpf.CartesianChart chart, int objective)
        {
            var window = new Window();
            // The window is shown before its title, size and content are set. These are applied
            // afterwards, on the window that is already open.
            window.Show();
            window.Focus();
            // Marks the double-click as handled so it does not bubble further up.
            e.Handled = true;
            window.Title = "Qualitative Analysis of Objective " + yAxis + " (Double-Click to Exit)";
            window.Height = 800;
            window.Width = 1294;
            var grid = new Grid();

            chart.AxisY.Add(new LiveCharts.Wpf.Axis
            {
                ShowLabels = false
            });
            // The chart must not already sit in another panel, because a WPF element can have only
            // one logical parent. This call is outside the try block, so such an error is not
            // caught below.
            grid.Children.Add(chart);
            window.Content = grid;

            try
            {
                List<List<double>> results = calibration.AllResults;
                List<double> objectiveValues = new List<double>();
                foreach (List<double> result in results)
                {
                    // Every result row must have more than objective entries.
                    objectiveValues.Add(result[objective]);
                }

                //Group the selected values into one list per generation
                List<List<double>> generations = new List<List<double>>();
                // Results are assumed to be stored generation after generation, so consecutive
                // blocks of GenerationSize values form one generation each.
                generations = ChunkList(objectiveValues, calibration.GenerationSize).ToList();

                //Mean and standard deviation of each generation
                List<double> averages = new List<double>();
                List<double> deviations = new List<double>();
                int generation = 0;

                for (int j = 0; j < generations.Count(); j++)
                {
                    averages.Add(generations[j].Average());
                    deviations.Add(CalculateStandardDeviation(generations[j]));

                    // Each generation's offsets and densities become the x and y values of its
                    // curve, with the standard deviation passed to both helpers.
                    var offsets = CreateOffsetValues(CalculateStandardDeviation(generations[j]), generations[j]);
                    var densities = CalculateGaussianDensity(offsets, CalculateStandardDeviation(generations[j]), generations[j]);

                    // Here generation always equals j, so the colour moves from red towards blue
                    // over calibration.GenerationCount.
                    AddSdHighlightSeries(chart, offsets, densities, calibration.GenerationCount, generation);
                    generation++;
                }
            }
            catch
            {
                MessageBox.Show("There is an error rendering front. Please simplify the graph");
            }
        }

        /// <summary>
        /// Gives direct read and write access to the fvCharts field, with no checks.
        /// </summary>
        public List<LiveCharts.Wpf.CartesianChart> FvCharts
        {
            get { return this.fvCharts; }
            set { this.fvCharts = value; }
        }

        /// <summary>
        /// Works like CreateAnalyticsSdCharts, but uses FvGraphContext handlers, adds no Y axis,
        /// and places the charts in tab2_FVGraphs.
        /// </summary>
        private List<LiveCharts.Wpf.CartesianChart> CreateFvCharts(int total, List<string> axesActive)
        {
            List<LiveCharts.Wpf.CartesianChart> charts = new List<LiveCharts.Wpf.CartesianChart>();

            for (int j = 0; j < total; j++)
            {
                charts.Add(new LiveCharts.Wpf.CartesianChart()
                {
                    Height = 200,
                    DisableAnimations = true,
                    Hoverable = false,
                    LegendLocation = LegendLocation.None,
                    DataTooltip = null,
                });
            }

            for (int i = 0; i < total; i++)
            {
                var graphContext = new FvGraphContext();
                graphContext.Owner = this;
                graphContext.Caption = "Objective " + (i + 1).ToString() + "\r\n" + axesActive[i];
                graphContext.Index = i;
                charts[i].AxisX.Add(new LiveCharts.Wpf.Axis
                {                       
                    Title = graphContext.Caption
                });

                // A double-click goes to that chart's own context object, which holds its Index.
                charts[i].MouseDoubleClick += graphContext.HandleGenerationClick;
            }


            foreach (LiveCharts.Wpf.CartesianChart chart in charts)
            {
                tab2_FVGraphs.Children.Add(chart);
            }

            return charts;
        }

        /// <summary>
        /// Adds one generation as a plain value list, so LiveCharts places each value at its
        /// position in fx along X. The lines are straight because smoothing is 0.
        /// </summary>
        private void AddFvLineSeries(LiveCharts.Wpf.CartesianChart chart, List<double> fx, int totalGenerations, int generation)
        {
            // The colour follows the same generation-to-red/blue rule as the SD series.
            int value = generation * 255 / totalGenerations;
            var store = new SolidColorBrush(Color.FromArgb(150, (byte)(255 - value), 0, (byte)value));


            ChartValues<double> pvalues9 = new ChartValues<double>(fx);

            var lineSeries9 = new LiveCharts.Wpf.LineSeries
            {
                Title = "Solutions",
                Values = pvalues9,
                LineSmoothness = 0.0,
                Opacity = 0.9,
                Fill = Brushes.Transparent,
                Stroke = store,
                PointGeometry = null,
                DataLabels = false,
                StrokeThickness = 0.5
            };

            chart.Series.Add(lineSeries9);

            this.DataContext = this;
        }

        /// <summary>
        /// Draws the same values as AddFvLineSeries, but with alpha 200, stroke width 1 and size-3
        /// circle markers, so individual points show up against the thin lines.
        /// </summary>
        private void AddFvPointSeries(LiveCharts.Wpf.CartesianChart chart, List<double> fx, int totalGenerations, int generation)
        {
            int value = generation * 255 / totalGenerations;
            var store = new SolidColorBrush(Color.FromArgb(200, (byte)(255 - value), 0, (byte)value));


            ChartValues<double> pvalues9 = new ChartValues<double>(fx);

            var lineSeries9 = new LiveCharts.Wpf.LineSeries
            {
                Title = "Elites",
                Values = pvalues9,
                LineSmoothness = 0.0,
                Opacity = 0.9,
                Fill = Brushes.Transparent,
                Stroke = store,
                PointGeometry = DefaultGeometries.Circle,
                PointGeometrySize = 3,
                DataLabels = false,
                StrokeThickness = 1
            };

            chart.Series.Add(lineSeries9);

            this.DataContext = this;
        }
        
    }
}
