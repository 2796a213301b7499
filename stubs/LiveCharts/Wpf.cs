// Stand-in for LiveCharts.Wpf: the cartesian chart, its axes and its line and scatter series.
// Plain WPF elements that hold what the window sets; they draw nothing.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(SeriesCollection), typeof(CartesianChart));

        public CartesianChart()
        {
            Series = new SeriesCollection();
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
            AxisX.CollectionChanged += OnAxesChanged;
            AxisY.CollectionChanged += OnAxesChanged;
        }

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public AxesCollection AxisX { get; set; }
        public AxesCollection AxisY { get; set; }
        public bool DisableAnimations { get; set; }
        public bool Hoverable { get; set; }
        public LegendLocation LegendLocation { get; set; }
        public UserControl DataTooltip { get; set; }
        public ZoomingOptions Zoom { get; set; }

        // The axes join the chart's logical tree, so their bindings see the chart's DataContext.
        private void OnAxesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Axis axis in e.NewItems)
                {
                    AddLogicalChild(axis);
                }
            }
        }
    }

    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register("Labels", typeof(IList<string>), typeof(Axis));

        public Axis()
        {
            ShowLabels = true;
        }

        public IList<string> Labels
        {
            get { return (IList<string>)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        public string Title { get; set; }
        public bool ShowLabels { get; set; }
        public Separator Separator { get; set; }
    }

    public class Separator : FrameworkElement
    {
        public double StrokeThickness { get; set; }
        public double Step { get; set; }
    }

    public abstract class Series : FrameworkElement, ISeriesView
    {
        public IChartValues Values { get; set; }
        public string Title { get; set; }
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
        public bool DataLabels { get; set; }
        public Geometry PointGeometry { get; set; }
    }

    public class LineSeries : Series
    {
        public double LineSmoothness { get; set; }
        public double PointGeometrySize { get; set; }
    }

    public class ScatterSeries : Series
    {
        public double MaxPointShapeDiameter { get; set; }
        public double MinPointShapeDiameter { get; set; }
    }

    public static class DefaultGeometries
    {
        public static readonly Geometry Circle = new EllipseGeometry(new Point(0, 0), 0.5, 0.5);
    }
}

// The window imports this namespace but uses nothing from it: one type keeps the namespace.
namespace LiveCharts.Wpf.Points
{
    public class PointView
    {
    }
}
