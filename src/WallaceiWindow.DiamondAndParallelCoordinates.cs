/*
 * Builds the pop-up and chart content for the window's result views: a per-generation average
 * chart, caption text blocks, an export list, diamond chart lines, and parallel-coordinate line
 * series with marker and highlight overlays. ShowChartWindow splits calibration.AllResults into
 * generation-sized chunks and plots each chunk's average. The parallel-coordinate methods share
 * one layout in the chart's series list: the first calibration.PopulationSize entries are the base
 * lines, one per row and in row order, and any later line or scatter series are overlays.
 * AddRepeatedValueMarkers and HighlightMatchingSeries strip the old overlays before adding new
 * ones. The diamond and parallel properties expose backing fields to XAML bindings, so several
 * methods set DataContext to the window itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using WpfCharts;



namespace WALLACEI
{
    /// <summary>
    /// Interaction logic for WallaceiWindow.xaml
    /// </summary>
    public partial class WallaceiWindow : Window
    {
        /// <summary>
        /// Opens a new window holding the given chart and plots the average of one objective for
        /// each generation. objectiveIndex selects the column taken from every row of
        /// calibration.AllResults.
        /// </summary>
        void ShowChartWindow(object sender, System.Windows.Input.MouseButtonEventArgs e, string chartTitle, LiveCharts.Wpf.CartesianChart chart, int objectiveIndex)
        {
            var chartWindow = new System.Windows.Window();
            chartWindow.Show();
            chartWindow.Focus();
            // Marks the mouse event handled so it does not keep routing to parent elements after
            // the window opens.
            e.Handled = true;
            chartWindow.Title = StringTable.Get(24337) + chartTitle + StringTable.Get(24386); // Set the title of the new window
            chartWindow.Height = 800; // Set the height of the window
            chartWindow.Width = 1294; // Set the width of the window

            int objective = objectiveIndex; // objective to plot

            Grid grid = new Grid();

            Grid content = grid;

            // Create grid for display
            grid.Children.Add(chart); // Add the selected chart to the grid
            // WPF lets an element have only one parent, so the chart passed in must not already
            // sit in another panel, or adding it to the grid throws. That step is outside the try
            // block.
            chartWindow.Content = content;  // make sure that the grid is assigned to the window
            try
            {
                // Each row of AllResults is one evaluated solution, with one value per objective.
                // A row shorter than objectiveIndex + 1 throws, which the catch below turns into a
                // message box.
                System.Collections.Generic.List<System.Collections.Generic.List<double>> allValues = calibration.AllResults;
                System.Collections.Generic.List<double> objectiveValues = new System.Collections.Generic.List<double>();
                foreach (System.Collections.Generic.List<double> row in allValues)
                {
                    objectiveValues.Add(row[objective]);
                }

                System.Collections.Generic.List<System.Collections.Generic.List<double>> bins = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();

                // Splits the objective values into consecutive chunks of
                // calibration.GenerationSize, so each chunk holds one generation. For example, 30
                // values with a GenerationSize of 10 give three bins.
                bins = Enumerable.ToList(this.ChunkList<double>(objectiveValues, calibration.GenerationSize));

                System.Collections.Generic.List<double> binAverages = new System.Collections.Generic.List<double>(); // Average value of each bin/bar

                for (int binIndex = 0; binIndex < System.Linq.Enumerable.Count<System.Collections.Generic.List<double>>(bins); binIndex++)
                {
                    // Average throws on an empty bin. That exception is caught below, like any
                    // other, and shown as a message box while the window stays open.
                    binAverages.Add(Enumerable.Average(bins[binIndex])); // Add the average value of each bin/bar
                }

                // Adds one averaged value per generation to the chart. With the three bins above,
                // that is three points in generation order.
                AddMnCircleSeries(chart, binAverages); // Add the bin averages to the chart
            }
            catch
            {
                MessageBox.Show(StringTable.Get(24402));
            }
        }

        /// <summary>
        /// Creates three caption text blocks in the tab2_SelSolInfoG0 panel and returns them in
        /// display order, so the caller can update their text later. The first block is bold and
        /// shows the objective number and name.
        /// </summary>
        System.Collections.Generic.List<System.Windows.Controls.TextBlock> BuildSolutionInfoCaptions(string objectiveName, int objectiveNumber)
        {
            System.Collections.Generic.List<System.Windows.Controls.TextBlock> textBlocks = new System.Collections.Generic.List<System.Windows.Controls.TextBlock>();

            TextBlock numberBlock = new TextBlock(); // Number of the selected solution
            numberBlock.Text = StringTable.Get(24448) + objectiveNumber + StringTable.Get(24453) + objectiveName;
            numberBlock.Margin = new System.Windows.Thickness(10, 15, 0, 0);
            numberBlock.TextAlignment = TextAlignment.Left;
            numberBlock.FontSize = 12;
            numberBlock.FontWeight = System.Windows.FontWeights.Bold;
            tab2_SelSolInfoG0.Children.Add(numberBlock);
            textBlocks.Add(numberBlock);

            TextBlock infoBlock = new TextBlock(); // Selected solution info
            infoBlock.Text = StringTable.Get(24473);
            // The 50-unit left indent sets these two lines under the bold heading.
            infoBlock.Margin = new System.Windows.Thickness(50, 0, 0, 0);
            infoBlock.TextAlignment = TextAlignment.Left;
            infoBlock.FontSize = 12;
            tab2_SelSolInfoG0.Children.Add(infoBlock);
            textBlocks.Add(infoBlock);

            TextBlock detailBlock = new TextBlock();
            detailBlock.Text = StringTable.Get(24554);
            detailBlock.Margin = new System.Windows.Thickness(50, 0, 0, 0);
            detailBlock.TextAlignment = TextAlignment.Left;
            detailBlock.FontSize = 12;
            tab2_SelSolInfoG0.Children.Add(detailBlock);
            textBlocks.Add(detailBlock);

            return textBlocks;
        }

        /// <summary>
        /// Records a chosen solution for export as a two-item list, generation first and then
        /// solution. It also appends a line naming both to the Tab3_ExportSolutions panel.
        /// </summary>
        System.Collections.Generic.List<int> AddExportSolution(int generation, int solution)
        {

            System.Collections.Generic.List<int> selection = new System.Collections.Generic.List<int>();
            selection.Add(generation);
            selection.Add(solution);

            // Display Solutions to Export text message box
            TextBlock exportBlock = new TextBlock();
            exportBlock.Text = StringTable.Get(24548) + generation.ToString() + StringTable.Get(24574) + solution.ToString();
            exportBlock.Margin = new System.Windows.Thickness(30, 5, 0, 0);
            exportBlock.TextAlignment = TextAlignment.Left;
            exportBlock.FontSize = 11;
            Tab3_ExportSolutions.Children.Add(exportBlock);
            return selection;
        }

        /// <summary>
        /// Adds a blank spacer block and two value blocks to tab2_SelSolInfoG1. Only the two value
        /// blocks are returned. The spacer stays in the panel but cannot be reached through the
        /// result.
        /// </summary>
        System.Collections.Generic.List<System.Windows.Controls.TextBlock> BuildSolutionInfoCells()
        {
            System.Collections.Generic.List<System.Windows.Controls.TextBlock> textBlocks = new System.Collections.Generic.List<System.Windows.Controls.TextBlock>();
            TextBlock headerBlock = new TextBlock();
            headerBlock.Text = "";
            headerBlock.Margin = new System.Windows.Thickness(0, 15, 0, 0);
            headerBlock.TextAlignment = TextAlignment.Left;
            headerBlock.FontSize = 12;
            tab2_SelSolInfoG1.Children.Add(headerBlock);

            TextBlock firstBlock = new TextBlock();
            firstBlock.Text = StringTable.Get(24564);
            // The negative left margin of -80 pulls these cells left, toward the captions in the
            // neighbouring panel.
            firstBlock.Margin = new System.Windows.Thickness(-80, 0, 0, 0);
            firstBlock.TextAlignment = TextAlignment.Left;
            firstBlock.FontSize = 12;
            tab2_SelSolInfoG1.Children.Add(firstBlock);
            textBlocks.Add(firstBlock);

            TextBlock secondBlock = new TextBlock();
            secondBlock.Text = StringTable.Get(24564);
            secondBlock.Margin = new System.Windows.Thickness(-80, 0, 0, 0);
            secondBlock.TextAlignment = TextAlignment.Left;
            secondBlock.FontSize = 12;
            tab2_SelSolInfoG1.Children.Add(secondBlock);
            textBlocks.Add(secondBlock);
            return textBlocks;
        }
        /// <summary>
        /// Binding surface for the diamond chart's axis labels. It reads and writes the axesNames
        /// field directly.
        /// </summary>
        public String[] diamondAxesArray
        {
            get => axesNames;
            set => axesNames = value;
        }
        /// <summary>
        /// Binding surface for the diamond chart's lines, backed by chartLines. AddDiamondLines
        /// adds to this collection, so it must be non-null before that call.
        /// </summary>
        public ObservableCollection<ChartLine> diamondLines
        {
            get => chartLines;
            set => chartLines = value;
        }
        /// <summary>
        /// Create Diamond lines for the diamond chart
        /// </summary>
        void AddDiamondLines(System.Collections.Generic.List<double> values)
        {
            // Pointing DataContext at the window lets the XAML bindings find diamondLines and
            // diamondAxesArray.
            DataContext = this;

            System.Collections.Generic.List<double> zeros = new System.Collections.Generic.List<double>();
            // Builds a zero line with as many points as values, so both lines have one point per
            // axis.
            for (int i = 0; i < Enumerable.Count<double>(values); i++)
            {
                zeros.Add(0);
            }

            ChartLine baseLine = new ChartLine
            {
                LineColor = Colors.White,
                FillColor = Colors.White,
                LineThickness = 1,
                PointDataSource = zeros
            };
            // Lines accumulate, because nothing clears the collection. Each call adds one white
            // zero line and one red value line.
            diamondLines.Add(baseLine);

            ChartLine valueLine = new ChartLine
            {
                LineColor = Colors.Red,
                FillColor = System.Windows.Media.Color.FromArgb(128, 255, 0, 0),
                LineThickness = 1,
                PointDataSource = values
            };
            diamondLines.Add(valueLine);
        }

        /// <summary>
        /// Get the series collection for parallel coordinates plot
        /// </summary>
        public SeriesCollection parallelCoordinatePlotTab3
        {
            // Series collection for the tab-3 parallel-coordinates chart, backed by
            // parallelPlotSeries and reached through bindings.
            get => parallelPlotSeries;
            set => parallelPlotSeries = value;
        }
        SeriesCollection CreateSeriesCollection()
        {
            return new SeriesCollection();
        }
        /// <summary>
        /// Adds one line series per row, where each row is one solution's values across the axes.
        /// Colour shifts from red toward blue as the row index grows.
        /// </summary>
        void AddParallelSeriesMain(SeriesCollection seriesCollection, System.Collections.Generic.List<System.Collections.Generic.List<double>> rows, int total)
        {
            int colorIndex = 0;
            System.Collections.Generic.List<LiveCharts.Wpf.LineSeries> lineSeriesList = new System.Collections.Generic.List<LiveCharts.Wpf.LineSeries>();
            for (int row = 0; row < Enumerable.Count<System.Collections.Generic.List<double>>(rows); row++)
            {
                // total must be nonzero, or the integer division throws. For example, with total
                // 10: row 0 gives shade 0 and colour (255,0,0); row 5 gives shade 127 and colour
                // (128,0,127). More rows than total push shade past 255, and the byte casts then
                // wrap.
                int shade = colorIndex * 255 / total;
                var stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)115, (byte)(255 - shade), (byte)0, (byte)(shade)));
                // ChartValues receives the row's numbers as its initial items.
                LiveCharts.ChartValues<double> rowValues = new LiveCharts.ChartValues<double>(rows[row]);
                var lineSeries = new LineSeries { Title = StringTable.Get(24520), Values = rowValues, LineSmoothness = 0, Opacity = 0.9, Fill = System.Windows.Media.Brushes.Transparent, Stroke = stroke, PointGeometry = null, DataLabels = false, StrokeThickness = 0.5 };
                LiveCharts.Wpf.LineSeries series = lineSeries;
                System.Collections.Generic.List<LiveCharts.Wpf.LineSeries> target = lineSeriesList;
                LiveCharts.Wpf.LineSeries seriesToAdd = series;
                target.Add(seriesToAdd);
                colorIndex = colorIndex + 1;
            }
            // Adding all series in one AddRange call, after the loop, keeps this order: row i
            // becomes the i-th series added. The other methods rely on that order for the first
            // PopulationSize series.
            seriesCollection.AddRange(lineSeriesList);
            this.DataContext = this;
        }
        /// <summary>
        /// Same row-to-line construction and colour ramp as AddParallelSeriesMain. Only the series
        /// title comes from a different string entry.
        /// </summary>
        void AddParallelSeriesSecondary(SeriesCollection seriesCollection, System.Collections.Generic.List<System.Collections.Generic.List<double>> rows, int total)
        {
            int colorIndex = 0;
            System.Collections.Generic.List<LiveCharts.Wpf.LineSeries> lineSeriesList = new System.Collections.Generic.List<LiveCharts.Wpf.LineSeries>();
            for (int row = 0; row < Enumerable.Count<System.Collections.Generic.List<double>>(rows); row++)
            {
                int shade = colorIndex * 255 / total;
                var stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)115, (byte)(255 - shade), (byte)0, (byte)(shade)));
                LiveCharts.ChartValues<double> rowValues = new LiveCharts.ChartValues<double>(rows[row]);
                var lineSeries = new LineSeries { Title = StringTable.Get(24538), Values = rowValues, LineSmoothness = 0, Opacity = 0.9, Fill = System.Windows.Media.Brushes.Transparent, Stroke = stroke, PointGeometry = null, DataLabels = false, StrokeThickness = 0.5 };
                LiveCharts.Wpf.LineSeries series = lineSeries;
                System.Collections.Generic.List<LiveCharts.Wpf.LineSeries> target = lineSeriesList;
                LiveCharts.Wpf.LineSeries seriesToAdd = series;
                target.Add(seriesToAdd);
                colorIndex = colorIndex + 1;
            }
            seriesCollection.AddRange(lineSeriesList);
            this.DataContext = this;
        }
        /// <summary>
        /// Puts a circle marker on axis column at every value that more than one row shares there,
        /// with bigger circles for more frequent values. It returns the largest repeat count, or 1
        /// when no value repeats.
        /// </summary>
        int AddRepeatedValueMarkers(int column, System.Collections.Generic.List<System.Collections.Generic.List<double>> rows, LiveCharts.Wpf.CartesianChart chart)
        {
            WallaceiWindow.CountTally tally = new WallaceiWindow.CountTally();
            tally.Owner = this;

            // Transposes the data so each inner list holds one axis column. Index column then
            // gives that axis's value for every row, in row order.
            System.Collections.Generic.List<System.Collections.Generic.List<double>> transposed = TransposeMatrix(rows);
            System.Collections.Generic.List<System.Collections.Generic.List<double>> columns = transposed;
            // Groups the column's values and builds a dictionary from value to group size using
            // the GroupingSelectors delegates. Each delegate is created on first use and cached in
            // a static field, through the ?? assignment, so later calls reuse it.
            System.Collections.Generic.Dictionary<double, int> valueCounts =
                Enumerable.ToDictionary(Enumerable.Where(Enumerable.GroupBy(CloneRows(columns)[column], WallaceiWindow.GroupingSelectors.ValueIdentity ?? (WallaceiWindow.GroupingSelectors.ValueIdentity = new System.Func<double, double>(WallaceiWindow.GroupingSelectors.Instance.IdentityValue))), WallaceiWindow.GroupingSelectors.NonEmptyGroups ?? (WallaceiWindow.GroupingSelectors.NonEmptyGroups = new System.Func<System.Linq.IGrouping<double, double>, bool>(WallaceiWindow.GroupingSelectors.Instance.HasItems))), WallaceiWindow.GroupingSelectors.GroupKeys ?? (WallaceiWindow.GroupingSelectors.GroupKeys = new System.Func<System.Linq.IGrouping<double, double>, double>(WallaceiWindow.GroupingSelectors.Instance.GroupKey)), WallaceiWindow.GroupingSelectors.GroupSizes ?? (WallaceiWindow.GroupingSelectors.GroupSizes = new System.Func<System.Linq.IGrouping<double, double>, int>(WallaceiWindow.GroupingSelectors.Instance.GroupCount)));
            System.Collections.Generic.List<double> allKeys = new System.Collections.Generic.List<double>();
            System.Collections.Generic.List<double> repeatedKeys = new System.Collections.Generic.List<double>();
            tally.Values = new System.Collections.Generic.List<int>();
            // Walks values from most to least frequent. OrderByDescending is stable, so equal
            // counts keep their grouping order. tally.Values and repeatedKeys stay index-aligned
            // and hold only counts above 1. For example, values 2,2,2,5,5,7 give keys [2,5] and
            // counts [3,2].
            foreach (System.Collections.Generic.KeyValuePair<double, int> pair in Enumerable.OrderByDescending(valueCounts, WallaceiWindow.GroupingSelectors.PairValues ?? (WallaceiWindow.GroupingSelectors.PairValues = new System.Func<System.Collections.Generic.KeyValuePair<double, int>, int>(WallaceiWindow.GroupingSelectors.Instance.PairValue))))
            {
                allKeys.Add(pair.Key);
                if (pair.Value > 1)
                {
                    repeatedKeys.Add(pair.Key);
                    tally.Values.Add(pair.Value);
                }
            }

            // Remove previously added series
            int seriesIndex = 0;
            // Iterates over a ToList snapshot, so removing entries does not disturb the loop. Line
            // series at position PopulationSize or later are earlier highlight lines and get
            // removed. Every scatter series is an earlier marker and also gets removed. Base lines
            // sit before PopulationSize and stay.
            foreach (LiveCharts.Definitions.Series.ISeriesView series in Enumerable.ToList(chart.Series))
            {
                if (series is LiveCharts.Wpf.LineSeries && seriesIndex >= this.calibration.PopulationSize)
                {
                    chart.Series.Remove(series);
                }
                seriesIndex++;
                if (series is LiveCharts.Wpf.ScatterSeries)
                {
                    chart.Series.Remove(series);
                }
            }
            // Converts each repeat count to a marker diameter through tally.ScaleIndex. The list
            // stays aligned with repeatedKeys.
            System.Collections.Generic.List<double> diameters = Enumerable.ToList(Enumerable.Select(tally.Values, new System.Func<int, double>(tally.ScaleIndex)));
            var markerBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)100, (byte)29, (byte)0, (byte)51));
            SeriesCollection markers = new SeriesCollection();
            for (int i = 0; i < Enumerable.Count<double>(repeatedKeys); i++) // for creating bubbles/markers over lines
            {
                markers.Add(new ScatterSeries
                {
                    Values = new ChartValues<ScatterPoint>() { new ScatterPoint(column, repeatedKeys[i], 5) },
                    PointGeometry = DefaultGeometries.Circle,
                    Fill = markerBrush,
                    MaxPointShapeDiameter = diameters[i],
                    MinPointShapeDiameter = diameters[i]
                });
            }

            chart.Series.AddRange(markers);
            // With the counts [3,2] from above, this returns 3.
            return tally.Values.Count > 0 ? tally.Values[0] : 1;
        }
        /// <summary>
        /// Highlights every row whose value on axis column equals the rank-th most frequent
        /// repeated value. It draws a black dot at that value and black copies of the matching
        /// rows' lines, and returns the matching row indices. rank must be less than the number of
        /// repeated values, or the list indexing throws.
        /// </summary>
        System.Collections.Generic.List<int> HighlightMatchingSeries(int column, int rank, System.Collections.Generic.List<System.Collections.Generic.List<double>> rows, LiveCharts.Wpf.CartesianChart chart, out double matchedValue)
        {
            System.Collections.Generic.List<System.Collections.Generic.List<double>> transposed = TransposeMatrix(rows);
            System.Collections.Generic.List<System.Collections.Generic.List<double>> columns = transposed;
            System.Collections.Generic.List<double> clonedValues = CloneRows(columns)[column];
            System.Collections.Generic.List<double> columnValues = columns[column];

            System.Collections.Generic.List<double> values = clonedValues;
            // Counts value occurrences in the cloned column, the same way AddRepeatedValueMarkers
            // does, using the second set of cached delegates.
            System.Collections.Generic.Dictionary<double, int> valueCounts = Enumerable.ToDictionary(Enumerable.Where(Enumerable.GroupBy(values, WallaceiWindow.GroupingSelectors.ValueIdentitySecond ?? (WallaceiWindow.GroupingSelectors.ValueIdentitySecond = new System.Func<double, double>(WallaceiWindow.GroupingSelectors.Instance.IdentityValueSecond))), WallaceiWindow.GroupingSelectors.NonEmptyGroupsSecond ?? (WallaceiWindow.GroupingSelectors.NonEmptyGroupsSecond = new System.Func<System.Linq.IGrouping<double, double>, bool>(WallaceiWindow.GroupingSelectors.Instance.HasItemsSecond))), WallaceiWindow.GroupingSelectors.GroupKeysSecond ?? (WallaceiWindow.GroupingSelectors.GroupKeysSecond = new System.Func<System.Linq.IGrouping<double, double>, double>(WallaceiWindow.GroupingSelectors.Instance.GroupKeySecond)), WallaceiWindow.GroupingSelectors.GroupSizesSecond ?? (WallaceiWindow.GroupingSelectors.GroupSizesSecond = new System.Func<System.Linq.IGrouping<double, double>, int>(WallaceiWindow.GroupingSelectors.Instance.GroupCountSecond)));
            List<double> compareValues = columnValues;
            System.Collections.Generic.List<double> allKeys = new System.Collections.Generic.List<double>();
            System.Collections.Generic.List<double> repeatedKeys = new System.Collections.Generic.List<double>();
            System.Collections.Generic.List<int> repeatCounts = new System.Collections.Generic.List<int>();

            var orderedCounts = Enumerable.OrderByDescending(valueCounts, WallaceiWindow.GroupingSelectors.PairValuesSecond ?? (WallaceiWindow.GroupingSelectors.PairValuesSecond = new System.Func<System.Collections.Generic.KeyValuePair<double, int>, int>(WallaceiWindow.GroupingSelectors.Instance.PairValueSecond)));
            // Builds a second count table from the transposed column itself, rather than the
            // clone, using the third cached delegate set. Its rank-th repeated key is what
            // matchedValue reports.
            Dictionary<double, int> compareCounts = Enumerable.ToDictionary(Enumerable.Where(Enumerable.GroupBy(compareValues, WallaceiWindow.GroupingSelectors.ValueIdentityThird ?? (WallaceiWindow.GroupingSelectors.ValueIdentityThird = new System.Func<double, double>(WallaceiWindow.GroupingSelectors.Instance.IdentityValueThird))), WallaceiWindow.GroupingSelectors.NonEmptyGroupsThird ?? (WallaceiWindow.GroupingSelectors.NonEmptyGroupsThird = new System.Func<System.Linq.IGrouping<double, double>, bool>(WallaceiWindow.GroupingSelectors.Instance.HasItemsThird))), WallaceiWindow.GroupingSelectors.GroupKeysThird ?? (WallaceiWindow.GroupingSelectors.GroupKeysThird = new System.Func<System.Linq.IGrouping<double, double>, double>(WallaceiWindow.GroupingSelectors.Instance.GroupKeyThird)), WallaceiWindow.GroupingSelectors.GroupSizesThird ?? (WallaceiWindow.GroupingSelectors.GroupSizesThird = new System.Func<System.Linq.IGrouping<double, double>, int>(WallaceiWindow.GroupingSelectors.Instance.GroupCountThird)));
            List<double> compareKeys = new List<double>();
            List<double> compareRepeatedKeys = new List<double>();
            List<int> compareRepeatCounts = new List<int>();

            var orderedCompareCounts = Enumerable.OrderByDescending(compareCounts, WallaceiWindow.GroupingSelectors.PairValuesThird ?? (WallaceiWindow.GroupingSelectors.PairValuesThird = new System.Func<System.Collections.Generic.KeyValuePair<double, int>, int>(WallaceiWindow.GroupingSelectors.Instance.PairValueThird)));

            foreach (KeyValuePair<double, int> pair in orderedCounts)
            {
                allKeys.Add(pair.Key);
                // Only values shared by at least two rows become candidates, so rank 0 is the most
                // common shared value.
                if (pair.Value > 1)
                {
                    repeatedKeys.Add(pair.Key);
                    repeatCounts.Add(pair.Value);
                }
            }

            foreach (KeyValuePair<double, int> pair in orderedCompareCounts)
            {
                compareKeys.Add(pair.Key);
                if (pair.Value > 1)
                {
                    compareRepeatedKeys.Add(pair.Key);
                }
            }

            matchedValue = compareRepeatedKeys[rank];
            List<int> matchingIndices = new List<int>();
            int index = 0;

            // The index in the column equals the row index. With repeatedKeys[0] = 2 and column
            // 2,5,2,7,2, the matches are rows 0, 2 and 4.
            foreach (double value in values)
            {
                if (repeatedKeys[rank] == value)
                {
                    matchingIndices.Add(index);
                }
                index++;
            }

            int seriesIndex = 0;
            // Clears earlier overlays the same way AddRepeatedValueMarkers does, so repeated
            // clicks do not stack highlights.
            foreach (LiveCharts.Definitions.Series.ISeriesView series in Enumerable.ToList(chart.Series))
            {
                if (series is LiveCharts.Wpf.LineSeries && seriesIndex >= this.calibration.PopulationSize)
                {
                    chart.Series.Remove(series);
                }
                seriesIndex++;
                if (series is LiveCharts.Wpf.ScatterSeries)
                {
                    chart.Series.Remove(series);
                }
            }

            SeriesCollection highlight = new SeriesCollection
                {
                    new ScatterSeries
                    {
                        // A single fixed-size 20-unit black dot marks the selected value on its
                        // axis.
                        Values = new ChartValues<ScatterPoint> { new ScatterPoint(column, repeatedKeys[rank], 5) },
                        PointGeometry = DefaultGeometries.Circle,
                        Fill = System.Windows.Media.Brushes.Black,
                        MaxPointShapeDiameter = 20,
                        MinPointShapeDiameter = 20
                    }
                };
            chart.Series.AddRange(highlight);

            List<LineSeries> highlightLines = new List<LineSeries>();
            foreach (int matchingIndex in matchingIndices)
            {
                var highlightLine = new LineSeries
                {
                    Values = chart.Series[matchingIndex].Values,
                    LineSmoothness = 0,
                    Stroke = System.Windows.Media.Brushes.Black,
                    Fill = System.Windows.Media.Brushes.Transparent,
                    PointGeometry = null,
                    DataLabels = false,
                    StrokeThickness = 1.5
                };
                LiveCharts.Wpf.LineSeries lineToAdd = highlightLine;
                highlightLines.Add(lineToAdd);
            }

            // These lines are added after the first PopulationSize series, so the next call's
            // cleanup loop removes them.
            chart.Series.AddRange(highlightLines);

            return matchingIndices;
        }
    }
}
