// Stand-in for WpfCharts: the spider (diamond) chart and its lines. A plain control that holds
// its axis names and lines; it draws nothing.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfCharts
{
    public class ChartLine
    {
        public Color LineColor { get; set; }
        public Color FillColor { get; set; }
        public double LineThickness { get; set; }
        public List<double> PointDataSource { get; set; }
    }

    public class SpiderChart : Control
    {
        public static readonly DependencyProperty AxisProperty =
            DependencyProperty.Register("Axis", typeof(IEnumerable<string>), typeof(SpiderChart));

        public static readonly DependencyProperty LinesProperty =
            DependencyProperty.Register("Lines", typeof(IEnumerable<ChartLine>), typeof(SpiderChart));

        public IEnumerable<string> Axis
        {
            get { return (IEnumerable<string>)GetValue(AxisProperty); }
            set { SetValue(AxisProperty, value); }
        }

        public IEnumerable<ChartLine> Lines
        {
            get { return (IEnumerable<ChartLine>)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }
    }
}
