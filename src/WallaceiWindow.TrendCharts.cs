/*
 * Builds and updates two sets of per-objective trend charts, one for the tab2_SDTrend panel and
 * one for the tab2_MNTrend panel. Each chart gets a double-click handler that opens a detail
 * window, reads one result column from calibration.AllResults, splits it into generation chunks of
 * calibration.GenerationSize, and plots the chunks. The SD window passes each chunk to
 * AddFvPointSeries, and the MN window plots the standard deviation of each chunk. The line and
 * circle helpers add a chart's base series, and the marker and highlight helpers then overlay red
 * points at a chosen index on every chart. The overlay helpers replace the previous overlay, so
 * they rely on the base series already being in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HelixToolkit.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Runtime.CompilerServices;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Defaults;
using LiveCharts.Configurations;
using LiveCharts.Helpers;
using System.Windows.Input;

namespace WALLACEI
{
    /// <summary>
    /// Lógica de interacción para WallaceiWindow.xaml
    /// </summary>
    public partial class WallaceiWindow : Window
    {
        /// <summary>
        /// For every chart, replaces the two highlight series from the previous call with a new
        /// pair: a translucent red dot at pointIndex on series seriesIndex and a red line over that
        /// same series. keptSeries is the count of series a chart has before any highlight is
        /// added.
        /// </summary>
        private void AddSdPointHighlights(int seriesIndex, int pointIndex, List<LiveCharts.Wpf.CartesianChart> charts, int keptSeries)
        {
            // Alpha 100 out of 255 makes the red translucent; one brush is shared by all charts in
            // the loop.
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 0, 0));

            for (int j = 0; j < charts.Count(); j++)//trends
            {
                // Each call appends two series, so two are removed when the count is above
                // keptSeries. With keptSeries = 3, the first call raises the count to 5, and the
                // next call removes two to get back to 3 before adding two again.
                if (charts[j].Series.Count() > keptSeries)
                {
                    charts[j].Series.RemoveAt(charts[j].Series.Count() - 1);
                    charts[j].Series.RemoveAt(charts[j].Series.Count() - 1);
                }
                // pointIndex must lie within this series, and its values must be doubles, or Cast
                // or the indexer throws.
                var valuesList = charts[j].Series[seriesIndex].Values.Cast<double>().ToList();
                SeriesCollection highlightSeries;
                highlightSeries = new SeriesCollection {
                    new ScatterSeries {
                        Values = new ChartValues<ScatterPoint>
                        {
                            new ScatterPoint(pointIndex,valuesList[pointIndex],5)
                        },
                        PointGeometry = DefaultGeometries.Circle,
                        Opacity = 0.5,
                        Fill = brush,
                        MaxPointShapeDiameter = 20,
                        MinPointShapeDiameter = 20,
                    }};
                charts[j].Series.AddRange(highlightSeries);

                // Reuses the chosen series' own values collection, so the red line traces exactly
                // that series on top of it.
                charts[j].Series.Add(new LineSeries
                {
                    Values = charts[j].Series[seriesIndex].Values,
                    LineSmoothness = 0,//0: straight lines, 1: really smooth lines
                    Opacity = 0.9,
                    Stroke = System.Windows.Media.Brushes.Red,
                    Fill = System.Windows.Media.Brushes.Transparent,
                    PointGeometry = null,
                    DataLabels = false,
                    StrokeThickness = 1,
                });
            }
        }

        /// <summary>
        /// Opens a separate window that plots one objective column of all results, grouped into
        /// generation chunks, on the given chart.
        /// </summary>
        private void OpenSdTrendWindow(object sender, MouseButtonEventArgs e, string title, LiveCharts.Wpf.CartesianChart chart, int column)
        {
            Window window = new Window();
            window.Show();
            window.Focus();
            // Marks the double-click as handled so it does not bubble further after the new window
            // opens.
            e.Handled = true;

            window.Title = StringTable.Get(24118) + title + StringTable.Get(24095);
            window.Height = 800;
            window.Width = 1294;

            Grid grid = new Grid();
            window.Content = grid;
            // The chart comes from the double-click handler as a new empty chart, so each window
            // draws into its own chart.
            grid.Children.Add(chart);

            try
            {
                List<double> valuesX = new List<double>();
                // Every result row must have an entry at index column, or the catch below runs.
                foreach (List<double> result in calibration.AllResults)
                {
                    valuesX.Add(result[column]);
                }

                List<List<double>> chunks = ChunkList<double>(valuesX, calibration.GenerationSize).ToList();

                // k is incremented once when passed and once more after the call, so the chunks
                // get 0, 2, 4 and so on.
                int k = 0;
                for (int j = 0; j < chunks.Count(); j++)
                {
                    AddFvPointSeries(chart, chunks[j], calibration.GenerationCount, k++);
                    k++;
                }
            }
            catch
            {
                // Any failure in reading or plotting ends here with a message. Series already
                // added stay on the chart.
                MessageBox.Show(StringTable.Get(24175));
            }
        }

        /// <summary>
        /// Exposes the SD trend chart list kept in sdTrendCharts.
        /// </summary>
        public List<CartesianChart> SdTrendCharts { get { return sdTrendCharts; } set { sdTrendCharts = value; } }
        
        /// <summary>
        /// Creates count charts, one per objective, titles each X axis "F&lt;n&gt; &lt;name&gt;",
        /// and adds them all to tab2_SDTrend. names must hold at least count entries.
        /// </summary>
        private List<CartesianChart> CreateSdTrendCharts(int count, List<string> names)
        {
            
            List<CartesianChart> list = new List<CartesianChart>();

            for (int i = 0; i < count; i++)
            {
                list.Add(new CartesianChart
                {
                    Height = 200,
                    DisableAnimations = true,
                    Hoverable = false,
                    LegendLocation = LegendLocation.None,

                    DataTooltip = null,                
                });

                // A per-iteration copy, because the lambda would otherwise capture the shared loop
                // variable i and every handler would see its final value.
                int objective = i;
                // For example, i = 0 with names[0] = "Area" gives "F1 Area".
                string title = "F" + (i + 1).ToString() + " " + names[i];

                list[i].AxisX.Add(new LiveCharts.Wpf.Axis
                {
                    Title = title
                });

                list[i].MouseDoubleClick +=
                    (sender, e) => OpenSdTrendWindow(sender, e, title, new CartesianChart(), objective);

            }
            // Charts are added to the panel only after all of them are built.
            foreach (CartesianChart chart in list)
            {
                this.tab2_SDTrend.Children.Add(chart);
            }

            return list;
        }
        /// <summary>
        /// Adds a thin cyan line without point shapes as the chart's base series.
        /// </summary>
        private void AddSdLineSeries(LiveCharts.Wpf.CartesianChart chart, List<double> values)
        {
            ChartValues<double> fv = new ChartValues<double>(values);
          
            chart.Series.Add(new LineSeries
            {
                Title = "Performance",
                Values = fv,

                LineSmoothness = 0,//0: straight lines, 1: really smooth lines
                Opacity = 0.9,
                Fill = System.Windows.Media.Brushes.LightCyan,
                Stroke = System.Windows.Media.Brushes.Cyan,
                PointGeometry = null,
                DataLabels = false,
                StrokeThickness = 0.5,
            });
            // Sets the window as its own binding source, so XAML bindings can resolve properties
            // such as SdTrendCharts.
            this.DataContext = this;
        }
        /// <summary>
        /// Same as the line series above, but it draws a circle at each point with a thicker
        /// stroke.
        /// </summary>
        private void AddSdCircleSeries(LiveCharts.Wpf.CartesianChart chart, List<double> values)
        {
            ChartValues<double> fv = new ChartValues<double>(values);

            chart.Series.Add(new LineSeries
            {
                Title = "Tessellation distance",
                Values = fv,

                LineSmoothness = 0,//0: straight lines, 1: really smooth lines
                Opacity = 0.9,
                Fill = System.Windows.Media.Brushes.LightCyan,
                Stroke = System.Windows.Media.Brushes.Cyan,
                PointGeometry = DefaultGeometries.Circle,
                DataLabels = false,
                StrokeThickness = 1,
            });
            this.DataContext = this;
        }
        /// <summary>
        /// Moves a single red marker to index i on series 0 of every chart.
        /// </summary>
        private void AddSdPointMarkers(int i, List<LiveCharts.Wpf.CartesianChart> charts)
        {
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 0, 0));

            for (int j = 0; j < charts.Count(); j++)//trends
            {
                int seriesCount = charts[j].Series.Count();
                // Series 0 is taken as the base line, and the series at index 1 as the previous
                // marker. Removing it leaves one marker after repeated calls.
                if (seriesCount > 1)
                {
                    charts[j].Series.RemoveAt(1);
                }
                    // i must be a valid index into series 0, or the indexer throws.
                    var valuesList = charts[j].Series[0].Values.Cast<double>().ToList();
                    SeriesCollection markerSeries;
                    markerSeries = new SeriesCollection {
                    new ScatterSeries {
                        Values = new ChartValues<ScatterPoint>
                        {
                            new ScatterPoint(i,valuesList[i],5)
                        },
                        PointGeometry = DefaultGeometries.Circle,
                        Opacity = 0.9,
                        Fill = brush,
                        MaxPointShapeDiameter = 20,
                        MinPointShapeDiameter = 20,
                    }};
                charts[j].Series.AddRange(markerSeries);
            }            
        }
       
        /// <summary>
        /// Opens a window that plots the standard deviation of one objective column for each
        /// generation chunk, with one circle point per generation.
        /// </summary>
        private void OpenMnTrendWindow(object sender, MouseButtonEventArgs e, string title, LiveCharts.Wpf.CartesianChart chart, int column)
        {
            Window window = new Window();
            window.Show();
            window.Focus();
            e.Handled = true;

            window.Title = "Mesh Index 4 Near Distance (Detai 4ls of case: " + title + ')';
            window.Height = 800;
            window.Width = 1294;
               
            // Show window
            Grid grid = new Grid();
            grid.Children.Add(chart);
            window.Content = grid;

            try
            {
                List<double> values = new List<double>();
                foreach (List<double> result in calibration.AllResults)
                {
                    values.Add(result[column]);
                }

                List<List<double>> generations = ChunkList<double>(values, calibration.GenerationSize).ToList();

                // For example, with GenerationSize 10 and 30 results, there are three chunks and
                // so three deviations.
                var deviations = new List<double>();

                for (int i = 0; i < generations.Count(); i++)//amount trends - rows
                {
                    deviations.Add(CalculateStandardDeviation(generations[i]));
                }

                // The deviations become the only series on the fresh chart.
                AddSdCircleSeries(chart, deviations);
            }
            catch
            {
                // Any exception while reading the column or computing deviations shows this
                // message instead.
                MessageBox.Show("please click on fitness charts until the last element");
            }
        }

        /// <summary>
        /// Creates the MN charts in the same way as CreateSdTrendCharts, but fills tab2_MNTrend,
        /// and a double-click opens the standard-deviation window.
        /// </summary>
        private List<CartesianChart> CreateMnTrendCharts(int count, List<string> names)
        {
            List<CartesianChart> list = new List<CartesianChart>();

            for (int i = 0; i < count; i++)
            {
                list.Add(new CartesianChart
                {
                    Height = 200,
                    DisableAnimations = true,
                    Hoverable = false,
                    LegendLocation = LegendLocation.None,
                    DataTooltip = null,
                });

                // A per-iteration copy, so each handler keeps its own objective index.
                int objective = i;
                string title = "F" + (i + 1).ToString() + " " + names[i];

                list[i].AxisX.Add(new LiveCharts.Wpf.Axis
                {
                    Title = title
                });

                list[i].MouseDoubleClick +=
                    (sender, e) => OpenMnTrendWindow(sender, e, title, new CartesianChart(), objective);
            }

            foreach (CartesianChart chart in list)
            {
                this.tab2_MNTrend.Children.Add(chart);
            }

            return list;
        }
        /// <summary>
        /// Adds the thin cyan base line for an MN chart and rebinds the window as DataContext.
        /// </summary>
        private void AddMnLineSeries(LiveCharts.Wpf.CartesianChart chart, List<double> values)
        {
            ChartValues<double> fv = new ChartValues<double>(values);
            chart.Series.Add(new LineSeries
            {
                Title = "Performance",
                Values = fv,

                LineSmoothness = 0,//0: straight lines, 1: really smooth lines
                Opacity = 0.9,
                Fill = System.Windows.Media.Brushes.LightCyan,
                Stroke = System.Windows.Media.Brushes.Cyan,
                PointGeometry = null,
                DataLabels = false,
                StrokeThickness = 0.5,
            });
            this.DataContext = this;
        }
        /// <summary>
        /// Adds a cyan line with a circle at each point as the base series of an MN chart.
        /// </summary>
        private void AddMnCircleSeries(LiveCharts.Wpf.CartesianChart chart, List<double> values)
        {
            ChartValues<double> fv = new ChartValues<double>(values);

            chart.Series.Add(new LineSeries
            {
                Title = "Tessellation distance",
                Values = fv,

                LineSmoothness = 0,//0: straight lines, 1: really smooth lines
                Opacity = 0.9,
                Fill = System.Windows.Media.Brushes.LightCyan,
                Stroke = System.Windows.Media.Brushes.Cyan,
                PointGeometry = DefaultGeometries.Circle,
                DataLabels = false,
                StrokeThickness = 1,
            });
            this.DataContext = this;
        }
        /// <summary>
        /// Moves the red marker to index i on every MN chart. It relies on series 0 being the base
        /// line, as in AddSdPointMarkers.
        /// </summary>
        private void AddMnPointMarkers(int i, List<LiveCharts.Wpf.CartesianChart> charts)
        {
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 0, 0));

            for (int j = 0; j < charts.Count(); j++)//trends
            {
                int seriesCount = charts[j].Series.Count();
                // Only the series at index 1 is removed, so each chart ends with its base series
                // plus the new marker.
                if (seriesCount > 1)
                {
                    charts[j].Series.RemoveAt(1);
                }
                var valuesList = charts[j].Series[0].Values.Cast<double>().ToList();
                SeriesCollection markerSeries;
                markerSeries = new SeriesCollection {
                    new ScatterSeries {
                        Values = new ChartValues<ScatterPoint>
                        {
                            new ScatterPoint(i,valuesList[i],5)
                        },
                        PointGeometry = DefaultGeometries.Circle,
                        Opacity = 0.9,
                        Fill = brush,
                        MaxPointShapeDiameter = 20,
                        MinPointShapeDiameter = 20,
                    } };
                charts[j].Series.AddRange(markerSeries);
            }
        }
        /// <summary>
        /// Exposes the list kept in mnTrendCharts under the name AverageCharts.
        /// </summary>
        public List<CartesianChart> AverageCharts { get { return mnTrendCharts; } set { mnTrendCharts = value; } }
    }
}
