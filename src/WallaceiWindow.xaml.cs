/*
 * Builds the solution lists and black highlight lines for the third tab of the window, working on
 * the Tab3_PCPSolutions and Tab3_ExportSolutions panels, the shared solutionCheckBoxes field and
 * one CartesianChart. A flat index Val is decoded as the pair [Val / xDim, Val % xDim], and a
 * group id Val covers the flat indexes Val*xDim through Val*xDim + xDim - 1. The PCP builders
 * rebuild the label and checkbox list from scratch. The export builders append labels and return
 * the pairs in the chosen order. The chart methods first strip earlier overlays and then draw new
 * black lines on top of the first calibration.PopulationSize series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;

namespace WALLACEI
{
    public partial class WallaceiWindow : Window
    {

        /// <summary>
        /// Turns each flat index in currentFilter into a [row, column] pair, e.g. with xDim 4 the
        /// index 10 becomes [2][2]. It returns the pairs in filter order, so position i of the
        /// result matches the i-th checkbox in solutionCheckBoxes. It clears both the panel and
        /// solutionCheckBoxes first, so callers must not hold on to checkboxes from an earlier
        /// build.
        /// </summary>
        private List<List<int>> BuildPcpSolutions(List<int> currentFilter, int xDim)
        {
            Tab3_PCPSolutions.Children.Clear();
            List<TextBlock> solutionLabels = new List<TextBlock>();
            solutionCheckBoxes.Clear();

            List<int> idX_currentFilter = new List<int>();
            List<int> idY_currentFilter = new List<int>();
            List<List<int>> idXY_currentFilter = new List<List<int>>();

            for (int i = 0; i < currentFilter.Count; i++)
            {
                int Val = currentFilter[i];
                idX_currentFilter.Add(Val / xDim);
                idY_currentFilter.Add(Val % xDim);
                TextBlock textLabel = new TextBlock
                {
                    Text = "plot[" + idX_currentFilter[i] + "]" + "[" + idY_currentFilter[i],
                    Margin = new Thickness(30, 5, 0, 0),
                    TextAlignment = TextAlignment.Left,
                    FontSize = 11
                };

                // The negative top margin pulls the checkbox up by 15 units, so it sits on the row
                // of the label added just before it.
                CheckBox checkBox = new CheckBox
                {
                    Margin = new Thickness(5, -15, 0, 0),
                    BorderBrush = Brushes.LightGray,
                };

                idXY_currentFilter.Add(new List<int> { idX_currentFilter[i], idY_currentFilter[i] });
                solutionLabels.Add(textLabel);
                solutionCheckBoxes.Add(checkBox);
            }

            // Labels and checkboxes are added in alternating order (label i, then checkbox i),
            // which the negative checkbox margin relies on to line each box up with its label.
            for (int i = 0; i < solutionLabels.Count(); i++)
            {
                Tab3_PCPSolutions.Children.Add(solutionLabels[i]);
                Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[i]);
            }
            return idXY_currentFilter;
        }

        /// <summary>
        /// idOrdered holds positions into idXY_currentFilter, not flat indexes, e.g. idOrdered {2,
        /// 0} returns the third pair and then the first. The export panel is appended to, not
        /// cleared here. An entry of idOrdered outside the pair list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private List<List<int>> BuildExportSolutions(List<int> idOrdered, List<List<int>> idXY_currentFilter)
        {
            List<List<int>> idXYOrderedFinal = new List<List<int>>();
            List<TextBlock> solutionLabels = new List<TextBlock>();
            for (int i = 0; i < idOrdered.Count(); i++)
            {
                TextBlock textLabel = new TextBlock
                {
                    Text = "plot[" + idXY_currentFilter[idOrdered[i]][0] + "]" + "[" + idXY_currentFilter[idOrdered[i]][1],
                    Margin = new Thickness(30, 5, 0, 0),
                    TextAlignment = TextAlignment.Left,
                    FontSize = 11
                };

                // The same inner list object is added, not a copy, so the result shares its pairs
                // with idXY_currentFilter.
                idXYOrderedFinal.Add(idXY_currentFilter[idOrdered[i]]);
                solutionLabels.Add(textLabel);
            }

            // Add the TextBlocks to the Tab3_ExportSolutions panel
            foreach (TextBlock textLabel in solutionLabels)
            {
                Tab3_ExportSolutions.Children.Add(textLabel);
            }
            return idXYOrderedFinal;
        }

        /// <summary>
        /// Ranks the chart's remaining series by how much their values spread and draws the series
        /// at rank HighlightedID as a thick black line. Rank 0 is the flattest series. It returns
        /// that series' index in chart.Series.
        /// </summary>
        private int AddRankedDeviationSeries(CartesianChart chart, int HighlightedID)
        {
            int position = 0;
            // Iterates a snapshot so that removing from chart.Series does not break the
            // enumeration. A LineSeries at position PopulationSize or later is treated as an
            // overlay from an earlier call and removed. Scatter series are removed wherever they
            // sit. Position counts every series, scatter ones included.
            foreach (ISeriesView seriesView in chart.Series.ToList())
            {
                if (seriesView is LineSeries)
                {
                    if (position >= calibration.PopulationSize)
                    {
                        chart.Series.Remove(seriesView);
                    }
                }
                position++;
                if (seriesView is LiveCharts.Wpf.ScatterSeries)
                {
                    chart.Series.Remove(seriesView);
                }
            }

            // Collect the values of each polyline
            List<List<double>> Series_Values = new List<List<double>>();
            foreach (ISeriesView seriesView in chart.Series)
            {
                // Cast<double> requires every series to hold doubles, otherwise enumeration throws
                // InvalidCastException.
                List<double> series_lDouble = seriesView.Values.Cast<double>().ToList();
                Series_Values.Add(series_lDouble);
            }

            // Sum the absolute deviations of each sublist from its average
            List<double> Series_VariationsAverage = new List<double>();
            foreach (var sublist in Series_Values)
            {
                double VarAverage = 0;
                for (int i = 0; i < sublist.Count(); i++)
                {
                    // The sum of absolute distances from the mean, e.g. values {1, 3, 5} have mean
                    // 3 and give 2 + 0 + 2 = 4. An empty series makes Average throw
                    // InvalidOperationException.
                    VarAverage = VarAverage + Math.Abs(sublist[i] - sublist.Average());
                }
                Series_VariationsAverage.Add(VarAverage);
            }

            // OrderBy sorts ascending and is stable, so series with equal scores keep their
            // original chart order.
            var SortedElements = (Series_VariationsAverage
                .Select((value, index) => new KeyValuePair<double, int>(value, index))          // Pair each number with its original index
                .OrderBy(pair => pair.Key)).ToList();                                           // Sort the pairs based on the numbers

            List<int> OrderedIndexes = new List<int>();
            foreach (var Element in SortedElements)
            {
                OrderedIndexes.Add(Element.Value);
            }

            // Create a new LineSeries
            LineSeries lineSeries = new LineSeries();
            // Set the Y values of the LineSeries
            lineSeries.Values = chart.Series[OrderedIndexes[HighlightedID]].Values;
            // Set the line smoothness
            lineSeries.LineSmoothness = 0;
            // Set the stroke color
            lineSeries.Stroke = Brushes.Black;
            lineSeries.Fill = Brushes.Transparent;
            lineSeries.PointGeometry = null;
            lineSeries.DataLabels = false;
            lineSeries.StrokeThickness = 4;

            // Add the LineSeries to the chart
            chart.Series.Add(lineSeries);
            return OrderedIndexes[HighlightedID];
        }

        /// <summary>
        /// Single-selection version of BuildPcpSolutions: it decodes HighlightedID as a flat index,
        /// e.g. 7 with xDim 3 gives [2][1]. It replaces the panel with one label and one checkbox,
        /// and returns the pair.
        /// </summary>
        private List<int> AddSingleSolution(int xDim, int HighlightedID)
        {
            Tab3_PCPSolutions.Children.Clear();
            solutionCheckBoxes.Clear();

            List<int> idProjection = new List<int>();

            // To store solution labels
            TextBlock solutionLabels = new TextBlock();

            int idx_Projection = HighlightedID / xDim;
            int idy_Projection = HighlightedID % xDim;
            idProjection.Add(idx_Projection);
            idProjection.Add(idy_Projection);

            solutionLabels.Text = "plot[" + idx_Projection.ToString() + "]" + "[" + idy_Projection.ToString();

            solutionLabels.Margin = new Thickness(30, 5, 0, 0);
            solutionLabels.TextAlignment = TextAlignment.Left;
            solutionLabels.FontSize = 11;

            CheckBox checkBox = new CheckBox
            {
                Margin = new Thickness(5, -15, 0, 0),
                BorderBrush = Brushes.LightGray,
            };

            solutionCheckBoxes.Add(checkBox);

            Tab3_PCPSolutions.Children.Add(solutionLabels);
            Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[0]);

            return idProjection;
        }

        /// <summary>
        /// Expects idOrdered to be a [row, column] pair with at least two entries, as returned by
        /// AddSingleSolution. It appends one label to the export panel and returns the same list
        /// instance.
        /// </summary>
        private List<int> AddExportEntry(List<int> idOrdered)
        {
            TextBlock solutionLabels = new TextBlock
            {
                Text = "plot[" + idOrdered[0].ToString() + "]" + "[" + idOrdered[1].ToString(),
                Margin = new Thickness(30, 5, 0, 0),
                TextAlignment = TextAlignment.Left,
                FontSize = 11
            };
            Tab3_ExportSolutions.Children.Add(solutionLabels);
            return idOrdered;
        }

        /// <summary>
        /// Works like AddRankedDeviationSeries, but the ranking key is each series' mean value, so
        /// rank 0 is the series with the lowest average.
        /// </summary>
        private int AddRankedAverageSeries(CartesianChart chart, int HighlightedID)
        {
            int position = 0;
            foreach (ISeriesView seriesView in chart.Series.ToList())
            {
                if (seriesView is LineSeries)
                {
                    if (position >= calibration.PopulationSize)
                    {
                        chart.Series.Remove(seriesView);
                    }
                }
                position++;
                if (seriesView is LiveCharts.Wpf.ScatterSeries)
                {
                    chart.Series.Remove(seriesView);
                }
            }

            // Collect the values of each polyline
            List<List<double>> Series_Values = new List<List<double>>();
            foreach (ISeriesView seriesView in chart.Series)
            {
                List<double> series_lDouble = seriesView.Values.Cast<double>().ToList();
                Series_Values.Add(series_lDouble);
            }

            List<double> Series_VariationsAverage = new List<double>();
            foreach (var sublist in Series_Values)
            {
                // e.g. values {1, 3, 5} score 3. Unlike the deviation ranking, a constant high
                // series ranks above a wildly varying low one.
                Series_VariationsAverage.Add(sublist.Average());
            }

            var SortedElements = (Series_VariationsAverage
                .Select((value, index) => new KeyValuePair<double, int>(value, index))          // Pair each number with its original index
                .OrderBy(pair => pair.Key)).ToList();                                           // Sort the pairs based on the numbers

            List<int> OrderedIndexes = new List<int>();
            foreach (var Element in SortedElements)
            {
                OrderedIndexes.Add(Element.Value);
            }

            // Create a new LineSeries
            LineSeries lineSeries = new LineSeries();
            // Set the Y values of the LineSeries
            lineSeries.Values = chart.Series[OrderedIndexes[HighlightedID]].Values;
            // Set the line smoothness
            lineSeries.LineSmoothness = 0;
            // Set the stroke color
            lineSeries.Stroke = Brushes.Black;
            lineSeries.Fill = Brushes.Transparent;
            lineSeries.PointGeometry = null;
            lineSeries.DataLabels = false;
            lineSeries.StrokeThickness = 4;

            // Add the LineSeries to the chart
            chart.Series.Add(lineSeries);
            return OrderedIndexes[HighlightedID];
        }

        /// <summary>
        /// Treats filteredData as consecutive groups of xDim rows and lists one "id" entry per
        /// group. The count uses integer division, e.g. 10 rows with xDim 4 give ids 0 and 1, and
        /// the 2 leftover rows get no entry. It returns the ids 0 to n-1, which match the
        /// checkboxes by position.
        /// </summary>
        private List<int> BuildPcpGroups(List<List<double>> filteredData, int xDim)
        {
            Tab3_PCPSolutions.Children.Clear();
            List<TextBlock> solutionLabels = new List<TextBlock>();
            solutionCheckBoxes.Clear();

            List<int> currentFilter = new List<int>();
            for (int i = 0; i < filteredData.Count() / xDim; i++)
            {
                currentFilter.Add(i);
                TextBlock textLabel = new TextBlock
                {
                    Text = "id " + i,
                    Margin = new Thickness(30, 5, 0, 0),
                    TextAlignment = TextAlignment.Left,
                    FontSize = 11
                };
                solutionLabels.Add(textLabel);
                CheckBox checkBox = new CheckBox
                {
                    Margin = new Thickness(5, -15, 0, 0),
                    BorderBrush = Brushes.LightGray,
                };
                solutionCheckBoxes.Add(checkBox);

            }

            for (int i = 0; i < solutionLabels.Count(); i++)
            {
                Tab3_PCPSolutions.Children.Add(solutionLabels[i]);
                Tab3_PCPSolutions.Children.Add(solutionCheckBoxes[i]);
            }
            return currentFilter;
        }

        /// <summary>
        /// Expands each chosen group id into the xDim pairs [id, 0] to [id, xDim - 1], e.g.
        /// idOrdered {3, 1} with xDim 2 gives [3,0], [3,1], [1,0], [1,1]. The export panel gets one
        /// label per group, not per pair.
        /// </summary>
        private List<List<int>> BuildExportGroups(List<int> idOrdered, int xDim)
        {
            List<List<int>> idXYOrderedFinal = new List<List<int>>();
            List<TextBlock> solutionLabels = new List<TextBlock>();

            foreach (int Val in idOrdered)
            {
                for (int i = 0; i < xDim; i++)
                {
                    idXYOrderedFinal.Add(new List<int> { Val, i });
                }
            }

            for (int i = 0; i < idOrdered.Count(); i++)
            {
                TextBlock textLabel = new TextBlock
                {
                    Text = "id " + idOrdered[i],
                    Margin = new Thickness(30, 5, 0, 0),
                    TextAlignment = TextAlignment.Left,
                    FontSize = 11
                };
                solutionLabels.Add(textLabel);
            }

            // Add the TextBlocks to the Tab3_ExportSolutions panel
            foreach (TextBlock textLabel in solutionLabels)
            {
                Tab3_ExportSolutions.Children.Add(textLabel);
            }
            return idXYOrderedFinal;
        }

        /// <summary>
        /// Highlights every series of group PointID as a black line of thickness 2, after the same
        /// overlay cleanup as the ranking methods. The group covers the chart indexes PointID*xDim
        /// up to (PointID+1)*xDim - 1, e.g. PointID 2 with xDim 3 gives 6, 7 and 8.
        /// </summary>
        private void ShowSeriesRange(CartesianChart chart, int PointID, int xDim)
        {
            int position = 0;
            foreach (ISeriesView seriesView in chart.Series.ToList())
            {
                if (seriesView is LineSeries)
                {
                    if (position >= calibration.PopulationSize)
                    {
                        chart.Series.Remove(seriesView);
                    }
                }
                position++;
                if (seriesView is LiveCharts.Wpf.ScatterSeries)
                {
                    chart.Series.Remove(seriesView);
                }
            }

            List<int> seriesIndex = new List<int>();
            for (int i = PointID * xDim; i < (PointID + 1) * xDim; i++)
            {
                seriesIndex.Add(i);
            }

            // Create a new LineSeries
            List<LineSeries> lineSeries_List = new List<LineSeries>();
            // The indexes are read after the cleanup, so they must fall within the remaining
            // series, otherwise chart.Series[s] throws ArgumentOutOfRangeException.
            foreach (int s in seriesIndex)
            {
                LineSeries lineSerieslocal = new LineSeries();
                // Set the Y values of the LineSeries
                lineSerieslocal.Values = chart.Series[s].Values;
                // Set the line smoothness
                lineSerieslocal.LineSmoothness = 0;
                // Set the stroke color
                lineSerieslocal.Stroke = Brushes.Black;
                lineSerieslocal.Fill = Brushes.Transparent;
                lineSerieslocal.PointGeometry = null;
                lineSerieslocal.DataLabels = false;
                lineSerieslocal.StrokeThickness = 2;

                lineSeries_List.Add(lineSerieslocal);
            }

            // Add the LineSeries to the chart
            chart.Series.AddRange(lineSeries_List);
        }
    }
}
