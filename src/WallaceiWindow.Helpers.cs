using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LiveCharts.Wpf;

namespace WALLACEI
{
    /// <summary>
    /// The window's list helpers (rows of objective values per solution, one column per objective), its
    /// time format and screenshot, and the small classes its charts hand their events and selectors to.
    /// </summary>
    public partial class WallaceiWindow : Window
    {
        // Rows become columns: one list per column of the given rows.
        private List<List<double>> TransposeMatrix(List<List<double>> rows)
        {
            List<List<double>> columns = new List<List<double>>();
            for (int c = 0; rows.Count > 0 && c < rows[0].Count; c++)
            {
                List<double> column = new List<double>();
                for (int r = 0; r < rows.Count; r++)
                {
                    column.Add(rows[r][c]);
                }
                columns.Add(column);
            }
            return columns;
        }

        // Each row mapped linearly from its own smallest and largest value to min and max.
        private List<List<double>> MapRowsWithRange(List<List<double>> rows, double max, double min)
        {
            List<List<double>> mapped = new List<List<double>>();
            foreach (List<double> row in rows)
            {
                double low = row.Min();
                double range = row.Max() - low;
                List<double> values = new List<double>();
                foreach (double value in row)
                {
                    values.Add(range == 0 ? min : min + (value - low) / range * (max - min));
                }
                mapped.Add(values);
            }
            return mapped;
        }

        // A copy of the rows that the caller may change without touching them.
        private List<List<double>> CloneRows(List<List<double>> rows)
        {
            List<List<double>> copy = new List<List<double>>();
            foreach (List<double> row in rows)
            {
                copy.Add(new List<double>(row));
            }
            return copy;
        }

        // The list cut into consecutive pieces of the given size (the last one may be shorter).
        private List<List<T>> ChunkList<T>(List<T> items, int size)
        {
            List<List<T>> chunks = new List<List<T>>();
            for (int i = 0; i < items.Count; i += size)
            {
                chunks.Add(items.GetRange(i, Math.Min(size, items.Count - i)));
            }
            return chunks;
        }

        private string FormatElapsedTime(long milliseconds)
        {
            return calibration.FormatTime(milliseconds);
        }

        // Saves the objective space view as a PNG file and tells on the command line where it went.
        private void SaveScreenshotWithLog()
        {
            RenderTargetBitmap image = new RenderTargetBitmap((int)helixToolKitMain.ActualWidth, (int)helixToolKitMain.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            image.Render(helixToolKitMain);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            string file = "Wallacei_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
            using (FileStream stream = File.Create(file))
            {
                encoder.Save(stream);
            }
            Rhino.RhinoApp.WriteLine("Wallacei screenshot saved to " + Path.GetFullPath(file));
        }

        // Counts of the repeated values of an objective, largest first, and the marker size of each.
        private class CountTally
        {
            public WallaceiWindow Owner;
            public List<int> Values;

            public double ScaleIndex(int count)
            {
                return 40.0 * count / Values[0];
            }
        }

        // The selectors of the value groupings of the PCP analysis.
        private class GroupingSelectors
        {
            public static readonly GroupingSelectors Instance = new GroupingSelectors();
            public static Func<double, double> ValueIdentity, ValueIdentitySecond, ValueIdentityThird;
            public static Func<IGrouping<double, double>, bool> NonEmptyGroups, NonEmptyGroupsSecond, NonEmptyGroupsThird;
            public static Func<IGrouping<double, double>, double> GroupKeys, GroupKeysSecond, GroupKeysThird;
            public static Func<IGrouping<double, double>, int> GroupSizes, GroupSizesSecond, GroupSizesThird;
            public static Func<KeyValuePair<double, int>, int> PairValues, PairValuesSecond, PairValuesThird;

            public double IdentityValue(double value) => value;
            public double IdentityValueSecond(double value) => value;
            public double IdentityValueThird(double value) => value;
            public bool HasItems(IGrouping<double, double> group) => group.Any();
            public bool HasItemsSecond(IGrouping<double, double> group) => group.Any();
            public bool HasItemsThird(IGrouping<double, double> group) => group.Any();
            public double GroupKey(IGrouping<double, double> group) => group.Key;
            public double GroupKeySecond(IGrouping<double, double> group) => group.Key;
            public double GroupKeyThird(IGrouping<double, double> group) => group.Key;
            public int GroupCount(IGrouping<double, double> group) => group.Count();
            public int GroupCountSecond(IGrouping<double, double> group) => group.Count();
            public int GroupCountThird(IGrouping<double, double> group) => group.Count();
            public int PairValue(KeyValuePair<double, int> pair) => pair.Value;
            public int PairValueSecond(KeyValuePair<double, int> pair) => pair.Value;
            public int PairValueThird(KeyValuePair<double, int> pair) => pair.Value;
        }

        // A double-click on a standard deviation chart of the analytics tab opens its detail window.
        private class PointDetailChartHandler
        {
            public WallaceiWindow Owner;
            public string Caption;
            public int Index;

            public void HandleChartClick(object sender, MouseButtonEventArgs e)
            {
                Owner.OpenDetailWindow(sender, e, Caption, new CartesianChart(), Index);
            }
        }

        // A double-click on a fitness value chart of the analytics tab opens the means of its generations.
        private class FvGraphContext
        {
            public WallaceiWindow Owner;
            public string Caption;
            public int Index;

            public void HandleGenerationClick(object sender, MouseButtonEventArgs e)
            {
                Owner.ShowChartWindow(sender, e, Caption, new CartesianChart(), Index);
            }
        }
    }
}
