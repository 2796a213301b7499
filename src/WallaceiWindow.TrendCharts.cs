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
        private void AddSdPointHighlights(int seriesIndex, int pointIndex, List<LiveCharts.Wpf.CartesianChart> lista, int keptSeries)
        {
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 0, 0));

            for (int j = 0; j < lista.Count(); j++)//trends
            {
                if (lista[j].Series.Count() > keptSeries)
                {
                    lista[j].Series.RemoveAt(lista[j].Series.Count() - 1);
                    lista[j].Series.RemoveAt(lista[j].Series.Count() - 1);
                }
                var valuesList = lista[j].Series[seriesIndex].Values.Cast<double>().ToList();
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
                lista[j].Series.AddRange(highlightSeries);

                lista[j].Series.Add(new LineSeries
                {
                    Values = lista[j].Series[seriesIndex].Values,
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

        private void OpenSdTrendWindow(object sender, MouseButtonEventArgs e, string row, LiveCharts.Wpf.CartesianChart chart, int column)
        {
            Window window = new Window();
            window.Show();
            window.Focus();
            e.Handled = true;

            window.Title = StringTable.Get(24118) + row + StringTable.Get(24095);
            window.Height = 800;
            window.Width = 1294;

            int index = column;

            Grid dockingManager = new Grid();
            window.Content = dockingManager;
            dockingManager.Children.Add(chart);

            try
            {
                List<double> valuesX = new List<double>();
                foreach (List<double> row1 in calibration.AllResults)
                {
                    valuesX.Add(row1[index]);
                }

                List<List<double>> chunks = ChunkList<double>(valuesX, calibration.GenerationSize).ToList();

                int k = 0;
                for (int j = 0; j < chunks.Count(); j++)
                {
                    AddFvPointSeries(chart, chunks[j], calibration.GenerationCount, k++);
                    k++;
                }
            }
            catch
            {
                MessageBox.Show(StringTable.Get(24175));
            }
        }

        public List<CartesianChart> DiamondCharts { get { return sdTrendCharts; } set { sdTrendCharts = value; } }
        
        private List<CartesianChart> CreateSdTrendCharts(int gea, List<string> gc)
        {
            
            List<CartesianChart> list = new List<CartesianChart>();

            for (int i = 0; i < gea; i++)
            {
                list.Add(new CartesianChart
                {
                    Height = 200,
                    DisableAnimations = true,
                    Hoverable = false,
                    LegendLocation = LegendLocation.None,

                    DataTooltip = null,                
                });

                int aux = i;
                string bb = "F" + (i + 1).ToString() + " " + gc[i];

                list[i].AxisX.Add(new LiveCharts.Wpf.Axis
                {
                    Title = bb
                });

                list[i].MouseDoubleClick +=
                    (sender, e) => OpenSdTrendWindow(sender, e, bb, new CartesianChart(), aux);

            }
            foreach (CartesianChart chart in list)
            {
                this.tab2_SDTrend.Children.Add(chart);
            }

            return list;
        }
        private void AddSdLineSeries(LiveCharts.Wpf.CartesianChart ar, List<double> aod)
        {
            ChartValues<double> fv = new ChartValues<double>(aod);
          
            ar.Series.Add(new LineSeries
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
        private void AddSdCircleSeries(LiveCharts.Wpf.CartesianChart ar, List<double> aod)
        {
            ChartValues<double> fv = new ChartValues<double>(aod);

            ar.Series.Add(new LineSeries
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
        private void AddSdPointMarkers(int i, List<LiveCharts.Wpf.CartesianChart> lista)
        {
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 0, 0));

            for (int j = 0; j < lista.Count(); j++)//trends
            {
                int aux = lista[j].Series.Count();
                if (aux > 1)
                {
                    lista[j].Series.RemoveAt(1);
                }
                    var valuesList = lista[j].Series[0].Values.Cast<double>().ToList();
                    SeriesCollection queensSeries;
                    queensSeries = new SeriesCollection {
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
                lista[j].Series.AddRange(queensSeries);
            }            
        }
       
        private void OpenMnTrendWindow(object sender, MouseButtonEventArgs e, string row, LiveCharts.Wpf.CartesianChart chart, int triangle)
        {
            Window window = new Window();
            window.Show();
            window.Focus();
            e.Handled = true;

            window.Title = "Mesh Index 4 Near Distance (Detai 4ls of case: " + row + ')';
            window.Height = 800;
            window.Width = 1294;
               
            // sequence data
            int ac = triangle;

            // Show window
            Grid dockingManager = new Grid();
            dockingManager.Children.Add(chart);
            window.Content = dockingManager;

            try
            {
                List<double> trianglesX = new List<double>();
                foreach (List<double> row1 in calibration.AllResults)
                {
                    trianglesX.Add(row1[ac]);
                }

                List<List<double>> qt1 = ChunkList<double>(trianglesX, calibration.GenerationSize).ToList();

                var axx = new List<double>();

                for (int i = 0; i < qt1.Count(); i++)//amount trends - rows
                {
                    axx.Add(CalculateStandardDeviation(qt1[i]));
                }

                AddSdCircleSeries(chart, axx);
            }
            catch
            {
                MessageBox.Show("please click on fitness charts until the last element");
            }
        }

        private List<CartesianChart> CreateMnTrendCharts(int gea, List<string> gc)
        {
            List<CartesianChart> list = new List<CartesianChart>();

            for (int i = 0; i < gea; i++)
            {
                list.Add(new CartesianChart
                {
                    Height = 200,
                    DisableAnimations = true,
                    Hoverable = false,
                    LegendLocation = LegendLocation.None,
                    DataTooltip = null,
                });

                int aux = i;
                string bg = "F" + (i + 1).ToString() + " " + gc[i];

                list[i].AxisX.Add(new LiveCharts.Wpf.Axis
                {
                    Title = bg
                });

                list[i].MouseDoubleClick +=
                    (sender, e) => OpenMnTrendWindow(sender, e, bg, new CartesianChart(), aux);
            }

            foreach (CartesianChart chart in list)
            {
                this.tab2_MNTrend.Children.Add(chart);
            }

            return list;
        }
        private void AddMnLineSeries(LiveCharts.Wpf.CartesianChart ar, List<double> aod)
        {
            ChartValues<double> fv = new ChartValues<double>(aod);
            ar.Series.Add(new LineSeries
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
        private void AddMnCircleSeries(LiveCharts.Wpf.CartesianChart ar, List<double> aod)
        {
            ChartValues<double> fv = new ChartValues<double>(aod);

            ar.Series.Add(new LineSeries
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
        private void AddMnPointMarkers(int i, List<LiveCharts.Wpf.CartesianChart> lista)
        {
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 255, 0, 0));

            for (int j = 0; j < lista.Count(); j++)//trends
            {
                int aux = lista[j].Series.Count();
                if (aux > 1)
                {
                    lista[j].Series.RemoveAt(1);
                }
                var valuesList = lista[j].Series[0].Values.Cast<double>().ToList();
                SeriesCollection queensSeries;
                queensSeries = new SeriesCollection {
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
                lista[j].Series.AddRange(queensSeries);
            }
        }
        public List<CartesianChart> AverageCharts { get { return mnTrendCharts; } set { mnTrendCharts = value; } }
    }
}
