// Stand-in for LiveCharts (the core assembly of LiveCharts.Wpf): the value and series
// collections, the legend and zoom settings, and the point types the window fills its charts with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    public interface IChartValues : IList
    {
    }

    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> values) : base(values)
        {
        }
    }

    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
        public void AddRange(IEnumerable<ISeriesView> series)
        {
            foreach (ISeriesView item in series)
            {
                Add(item);
            }
        }
    }

    public enum LegendLocation
    {
        None
    }

    public enum ZoomingOptions
    {
        None,
        Xy
    }
}

namespace LiveCharts.Definitions.Series
{
    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }
}

namespace LiveCharts.Defaults
{
    public class ObservablePoint
    {
        public ObservablePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public class ScatterPoint
    {
        public ScatterPoint(double x, double y, double weight)
        {
            X = x;
            Y = y;
            Weight = weight;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Weight { get; set; }
    }
}

// The window imports these namespaces but uses nothing from them: one type each keeps the namespace.
namespace LiveCharts.Helpers
{
    public static class Extentions
    {
    }
}

namespace LiveCharts.Events
{
    public class RangeChangedEventArgs : EventArgs
    {
    }
}

namespace LiveCharts.Configurations
{
    public static class Mappers
    {
    }
}
