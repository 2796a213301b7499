/*
 * Prepares the main window from a solver settings object. The constructor copies the generation
 * size and count, collects slider and gene-pool genes, and from them derives the gene count,
 * variable count and search-space size shown on the first tab. It then creates the per-objective
 * chart collections for the parallel-coordinate, distribution, trend and analytics views, and only
 * after that sets the window as its own binding source and hooks up events. The helpers here
 * create the first tab's charts and labels and add one coloured series per solution, shading from
 * red for low indices to blue for high ones. Other helpers compute a population standard
 * deviation, sample a normal density curve at fixed offsets around the mean, and build a gray
 * three-axis arrow model. The constructor also writes back into the shared settings object: the
 * stop flag, the window-open flag and the objective count.
 */
using Grasshopper.Kernel.Special;
using GalapagosComponents;

using System.Windows;
using HelixToolkit.Wpf;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows.Controls;

using System.ComponentModel;
using Forms = System.Windows.Forms;

using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Defaults;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using WpfCharts;
using System.Windows.Markup;

using System.Linq;
using System;
using System.Collections.Generic;

namespace WALLACEI
{
    public partial class WallaceiWindow : Window, IComponentConnector
    { 
        /// <summary>
        /// Shared settings object passed to the constructor, which also writes state back into it.
        /// </summary>
        private SolverSettings calibration;

        /// <summary>
        /// Generation size and count as they stood when the window opened, kept apart from any
        /// later edits in the settings object.
        /// </summary>
        private int initialGenSize;
        private int initialGenCount;
        private int currentGeneration;
        private int currentSolution;
        /// <summary>
        /// Starts at 1 but the constructor overwrites it with slider count plus the total gene
        /// count of all gene pools.
        /// </summary>
        private int geneCount = 1;
        private List<string> objectiveNames = new List<string>();

        //Tab Control and process
        public bool cancelRequested;
        public bool isExporting;
        public List<double> objectiveValues = new List<double>();
        public long simulationTime;
        private int clusteringMode;
        #region Global Variables
            private System.ComponentModel.BackgroundWorker backgroundWorker;

            private List<List<double>> objectiveMatrix;
            private SeriesCollection parallelCoordinateSeries;
            private string[] pcpLabels;
            private List<CartesianChart> sdCharts;
            private int selectedDimension;
            private List<List<double>> generationObjectives = new List<List<double>>();

            private List<int> selectedRanks = new List<int>();
            private Model3D axisModel;

            private List<List<double>> objectiveHistory = new List<List<double>>();
            private List<CartesianChart> analyticsSdCharts;
            private List<CartesianChart> fvCharts;
            private List<CartesianChart> sdTrendCharts;
            private List<CartesianChart> mnTrendCharts;
            private List<List<TextBlock>> cellLabels = new List<List<TextBlock>>();
            public List<string> diamondAxisLabels = new List<string>();

            //PCP
            private string[] axesNames;
            private ObservableCollection<ChartLine> chartLines;
            private List<CheckBox> solutionCheckBoxes = new List<CheckBox>();
            private List<List<int>> generationIndexLists = new List<List<int>>();
            private List<List<int>> resultGroups = new List<List<int>>();
            private List<List<int>> generationGroups = new List<List<int>>();
            private List<Solution> nullPoolSolutions = new List<Solution>();
            private SeriesCollection parallelPlotSeries;

            private List<List<int>> clusterGroups = new List<List<int>>();
            private List<Brush> ClusterBrushes = new List<Brush>();
            private List<List<List<int>>> clusterIndices = new List<List<List<int>>>();
            private ClusterSet clusterSet;
            private List<List<List<int>>> clusterGroups2;
        #endregion

        #region Layout
            private bool isComponentLoaded;
        #endregion

        #region External Import Class ----------------------------------------------------------------------------------------------------------------------
            /// <summary>
            /// Win32 call from wininet.dll; it returns true when the system reports a network
            /// connection, and the constructor uses it to decide whether to load the help pages.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("wininet.dll")]
            private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
        #endregion

        //Construction
        public WallaceiWindow(SolverSettings calibrationData)
        {
            #region WPF Attributes
            // Must run first so the named XAML controls (text boxes, chart panels, browsers) exist
            // before the code below writes to them.
            InitializeComponent();

            calibration = calibrationData;
            // Reset the stop flag and mark the window open on the shared settings object, so a
            // stop left over from a previous run does not carry into this session.
            calibration.StopRequested = false;
            objectiveNames = new List<string>(calibration.outputNames);
            clusteringMode = 0;
            calibration.windowOpen = true;
            initialGenSize = calibration.GenerationSize;
            initialGenCount = calibration.GenerationCount;
            // The worker comes from the window's resources; FindResource throws if no resource
            // matches the key.
            backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource(StringTable.Get(23495));

            //Genes and search space
            List<GH_NumberSlider> sliders = new List<GH_NumberSlider>();
            List<GalapagosGeneListObject> genePools = new List<GalapagosGeneListObject>();
            // Fills both lists in place with the sliders and gene-pool objects that make up the
            // genome.
            calibration.CollectGenes(sliders, genePools);

            int genePoolGeneCount = 0;
            foreach (GalapagosGeneListObject genePool in genePools)
            {
                genePoolGeneCount += genePool.Count;
            }

            // Each slider contributes TickCount + 1 values, and each gene pool contributes that
            // per gene: a slider with 10 ticks gives 11, and a pool with 4 ticks and 3 genes gives
            // 15, for 26 in total.
            int variableCount = 0;
            foreach (GH_NumberSlider slider in sliders)
            {
                variableCount += slider.TickCount + 1;
            }
            foreach (GalapagosGeneListObject genePool in genePools)
            {
                variableCount += (genePool.TickCount + 1) * genePool.Count;
            }

            // The product of every gene's value count gives the number of distinct genomes; with
            // the same example it is 11 * 5^3 = 1375. A double is used so large genomes do not
            // overflow an integer.
            double searchSpace = 1.0;
            foreach (GH_NumberSlider slider in sliders)
            {
                searchSpace *= slider.TickCount + 1;
            }
            foreach (GalapagosGeneListObject genePool in genePools)
            {
                searchSpace *= Math.Pow((double)(genePool.TickCount + 1), (double)genePool.Count);
            }
            Rhino.RhinoApp.WriteLine(StringTable.Get(23510) + searchSpace.ToString());

            // Scientific-notation string: 1375 gives log10 about 3.14, so the power is 3 and the
            // mantissa is 1.375 rounded to 1.4, giving "1.4e3".
            double searchPower = Math.Floor(Math.Log10(searchSpace));
            string searchSize = Math.Round(searchSpace / Math.Pow(10, searchPower), 1).ToString() + "e" + searchPower.ToString();

            geneCount = genePoolGeneCount + sliders.Count();

            #region Tab1
            //File Data
            tab1_CtrPanel_NoOb.Text = calibration.Objectives.Count().ToString();

            //Set Panel Values
            tab1_CtrPanel_NoGen.Text = geneCount.ToString();
            tab1_CtrPanel_NoVar.Text = variableCount.ToString();
            tab1_CtrPanel_SearchSzie.Text = searchSize;

            //Set Parameter Settings
            tab1_CtrPanel_MutRate.Text = "";
            tab1_CtrPanel_MutRate.IsEnabled = false;

            // -1 in either setting means no counts were supplied, so the text boxes keep their
            // existing text.
            if (calibration.GenerationSize != -1 && calibration.GenerationCount != -1)
            {
                tab1_CtrPanel_GenCount.Text = calibration.GenerationCount.ToString();
                tab1_CtrPanel_GenSize.Text = calibration.GenerationSize.ToString();
            }
            // Population size is generation count times generation size, parsed back from the text
            // boxes; int.Parse throws FormatException if either box holds non-numeric text.
            tab1_CtrPanel_PopSzie.Text = (int.Parse(tab1_CtrPanel_GenCount.Text) * int.Parse(tab1_CtrPanel_GenSize.Text)).ToString();

            // Shows the elapsed time only when a previous run recorded a nonzero total.
            if (calibration.totalRunTime != 0 && tab1_CtrPanel_SimTime != null)
            {
                tab1_CtrPanel_SimTime.Text = FormatElapsedTime(calibration.totalRunTime);
            }

            //PCP - Into right format
            parallelCoordinatePlot = CreateParallelCoordinateSeries();

            //PCP list axis lable
            tab1_pcpLabes = CreateLabels(calibration.Objectives.Count());

            //Preload the x axis PCP
            SdCharts = CreateSdCharts(calibration.Objectives.Count(), calibration.outputNames);

            //Preload the axis lines
            BuildAxisModel();

            //Build the x and y axis
            DrawAxisLabels(calibration.Objectives.Count(), calibration.outputNames);
            #endregion

            #region Tab 2 - Analytics
            AnalyticsSdCharts = CreateAnalyticsSdCharts(calibration.Objectives.Count(), calibration.outputNames);

            //FV And SD Trends
            FvCharts = CreateFvCharts(calibration.Objectives.Count(), calibration.outputNames);
            SdTrendCharts = CreateSdTrendCharts(calibration.Objectives.Count(), calibration.outputNames);
            AverageCharts = CreateMnTrendCharts(calibration.Objectives.Count(), calibration.outputNames);

            // One caption and one row of cells per output name, so cellLabels[i] and
            // diamondAxisLabels[i] line up with outputNames[i]; the axis labels read "Axis1",
            // "Axis2" and so on.
            for (int i = 0; i < calibration.outputNames.Count(); i++)
            {
                string title = calibration.outputNames[i];
                BuildSolutionInfoCaptions(title, i + 1);
                cellLabels.Add(BuildSolutionInfoCells());
                diamondAxisLabels.Add("Axis" + (i + 1).ToString());
            }
            // The objective count is taken from the output names, not from the Objectives
            // collection used for the charts above.
            calibration.objectiveCount = calibration.outputNames.Count();

            diamondAxesArray = diamondAxisLabels.ToArray();
            diamondLines = new ObservableCollection<ChartLine>();
            #endregion

            #region Tab 3
            parallelCoordinatePlotTab3 = CreateSeriesCollection();
            #endregion

            //Help pages when a connection is available
            int connectionDescription;
            // The help browsers navigate only when a connection is reported; otherwise they stay
            // blank.
            if (InternetGetConnectedState(out connectionDescription, 0))
            {
                browser.Navigate(StringTable.Get(22587));
                wbSamplePrimer.Navigate(StringTable.Get(22550));
            }

            // Binding to the window itself lets XAML bind to the public chart properties set
            // above, which is why this comes after they are assigned.
            this.DataContext = this;
            HookUpEventHandlers();
            #endregion
        }

        //Control the PCP - stack arraged - x axis - Value
        public SeriesCollection parallelCoordinatePlot
        {
            get { return parallelCoordinateSeries; }
            set { parallelCoordinateSeries = value; }
        }

        /// <summary>
        /// Axis labels for the parallel-coordinate plot, filled by CreateLabels in the constructor.
        /// </summary>
        public string[] tab1_pcpLabes
        {
            get { return pcpLabels; }
            set { pcpLabels = value; }
        }

        private SeriesCollection CreateParallelCoordinateSeries()
        {
            return new SeriesCollection();
        }

        //Draw PCP - Cross lines
        private void AddLineSeries(SeriesCollection charList, List<double> plotY_axis, int solCount, int solInex)
        {
            // The product is divided as integers before Floor, so the result is already truncated,
            // and a solCount of 0 throws DivideByZeroException. Example: index 3 of 10 gives 765 /
            // 10 = 76, so the stroke is red 179, green 0, blue 76 at alpha 200.
            int colour_level = (int)Math.Floor((double)((solInex * 255) / solCount));

            SolidColorBrush stacked_sol_colour = new SolidColorBrush(Color.FromArgb(200, (byte)(255 - colour_level), 0, (byte)colour_level));

            // Y values only; LiveCharts places them at x = 0, 1, 2 and so on, one point per
            // objective axis.
            ChartValues<double> sd_sol = new ChartValues<double>(plotY_axis);

            var line = new LiveCharts.Wpf.LineSeries
            {
                Values = sd_sol,
                LineSmoothness = 0.0,
                Opacity = 0.9,
                Fill = Brushes.Transparent,
                Stroke = stacked_sol_colour,
                PointGeometry = null,
                DataLabels = false,
                StrokeThickness = 0.7
            };
            charList.Add(line);

            DataContext = this;
        }

        //Label are collector - pcp
        private string[] CreateLabels(int xAxis)
        {
            // Produces "Obj_1" through "Obj_n"; a count of 0 or less gives an empty array.
            List<string> labels = new List<string>();

            for (int i = 0; i < xAxis; i++)
            {
                string label = "Obj_" + (i + 1).ToString();

                labels.Add(label);
            }

            return labels.ToArray();

        }
        #region PCP

        //List of line graphs - PCP
        public List<CartesianChart> SdCharts
        {
            // One chart per objective, created once by CreateSdCharts and already attached to the
            // tab1_SDGraphs panel.
            get { return sdCharts; }
            set { sdCharts = value; }
        }

        //PCP 0 - Pre and Post process
        private List<CartesianChart> CreateSdCharts(int noGraphs, List<string> xAxisLables)
        {

            // Builds noGraphs fixed-height charts with animation, hover, legend and tooltip turned
            // off.
            List<CartesianChart> charList = new List<CartesianChart>();

            //create the number of PCPs
            for (int i = 0; i < noGraphs; i++)
            {
                charList.Add(new CartesianChart()
                {
                    Height = 300
                });

                charList[i].DisableAnimations = true;
                charList[i].Hoverable = false;
                charList[i].LegendLocation = LegendLocation.None;
                charList[i].DataTooltip = null;

            }

            // Indexes charts by label position, so there must be at least as many charts as
            // labels. The x-axis title stacks "Obj_k" over the output name, and the y-axis is
            // added with its labels hidden.
            for (int LabelRow = 0; LabelRow < xAxisLables.Count; LabelRow++)
            {
                charList[LabelRow].AxisX.Add(new LiveCharts.Wpf.Axis
                {
                    Title = "Obj_" + (LabelRow + 1).ToString() + "\n" + xAxisLables[LabelRow]
                });
                //Remove the y axis
                charList[LabelRow].AxisY.Add(new LiveCharts.Wpf.Axis
                {
                    ShowLabels = false
                });
            }

            // Charts are placed in the panel here, so callers must not add them again.
            foreach (var chart in charList)
            {
                tab1_SDGraphs.Children.Add(chart);
            }

            return charList;

        }

        /// <summary>
        /// Holds the gray arrow model; BuildAxisModel assigns it during construction.
        /// </summary>
        public Model3D axis
        {
            get { return axisModel; }
            set { axisModel = value; }
        }

        //Control - Draw the line
        private void AddPointSeries(CartesianChart chart, List<double> offsets, List<double> densities, int solCount, int solInex)
        {
            // Uses the same red-to-blue shading as AddLineSeries, including the integer division
            // and the failure on a zero solCount.
            int colour_level = (int)Math.Floor((double)((solInex * 255) / solCount));

            //Define array size of coloracy
            SolidColorBrush zAxisColor_sol = new SolidColorBrush(Color.FromArgb(200, (byte)(255 - colour_level), 0, (byte)colour_level));

            //Count and define the array size
            ChartValues<ObservablePoint> sd_sol = new ChartValues<ObservablePoint>();

            //Index and Y value
            for (int a = 0; a < offsets.Count(); a++)
            {
                sd_sol.Add(new ObservablePoint(offsets[a], densities[a]));
            }


            // LineSmoothness 1.0 draws a curved bell shape, whereas AddLineSeries uses 0.0 for
            // straight segments.
            var line = new LiveCharts.Wpf.LineSeries
            {
                Title = StringTable.Get(22693),
                Values = sd_sol,
                LineSmoothness = 1.0,
                Opacity = 0.9,
                Fill = Brushes.Transparent,
                Stroke = zAxisColor_sol,
                PointGeometry = null,
                DataLabels = false,
                StrokeThickness = 0.7,

            };

            chart.Series.Add(line);



            DataContext = this;

        }

        //List of Standard Diviation
        private double CalculateStandardDeviation(List<double> sample)
        {
            // Population standard deviation, dividing by n through Average: [2, 4] has mean 3 and
            // squared deviations 1 and 1, so the result is 1. An empty sample throws
            // InvalidOperationException.
            double avg = sample.Average();
            List<double> sd_Calc = new List<double>();
            foreach (double val in sample)
            {
                sd_Calc.Add((val - avg)*(val - avg));
            }
            return Math.Sqrt(sd_Calc.Average());
        }
        //Offsets around the average
        private List<double> CreateOffsetValues(double modifier, List<double> _scoreList)
        {
            // Fifteen x positions from mean + 3·modifier down to mean − 3·modifier, denser near
            // the mean. For mean 10 and modifier 2 they run 16, 15, 14, 13, 12, 11, 10.5, 10, 9.5,
            // 9, 8, 7, 6, 5, 4. Average is recomputed for every entry, and an empty list throws.
            return new List<double> {

                _scoreList.Average() + modifier * 3.0, //- right X

                _scoreList.Average() + modifier * 2.5, //- right X
                
                _scoreList.Average() + modifier * 2.0, //- right X
                
                _scoreList.Average() + modifier * 1.5, //- right X
                
                _scoreList.Average() + modifier * 1.0, //- right X
                
                _scoreList.Average() + modifier * 0.5, //- right X
                
                _scoreList.Average() + modifier * 0.25, //- right X
                
                _scoreList.Average() + modifier * 0,  //- Average X
                
                _scoreList.Average() + modifier * -0.25, //- left X
                
                _scoreList.Average() + modifier * -0.50, //- left X
                
                _scoreList.Average() + modifier * -1.0, //- left X
                
                _scoreList.Average() + modifier * -1.5, //- left X
                
                _scoreList.Average() + modifier * -2.0, //- left X
                
                _scoreList.Average() + modifier * -2.5, //- left X
                
                _scoreList.Average() + modifier * -3.0 //- left X
            };
        }
        //Deal 1 - Y axis mapping 
        private List<double> CalculateGaussianDensity(List<double> offsets, double deviation, List<double> sample)
        {
            // Normal probability density with the sample's mean and the given deviation, one value
            // per offset. At the mean with deviation 2 it is 1 / (2·√(2π)) ≈ 0.199. A deviation of
            // 0 gives non-finite values.
            List<double> densities = new List<double>();

            foreach (double val in offsets)
            {
                densities.Add(((double)1 / (deviation * Math.Sqrt(2 * Math.PI))) * Math.Pow(Math.E, -1 * (Math.Pow((val - sample.Average()), 2) / (Math.Pow(deviation, 2) * 2))));
            }

            return densities;
        }

        //Co-ordinate System - axis arrows
        private void BuildAxisModel()
        {
            // Three arrows of length 10 from the origin along X, Y and Z, with diameter 0.05 and
            // 18 segments around each shaft. They are merged into one frozen mesh with a single
            // gray material.
            Model3DGroup axisGroup = new Model3DGroup();
            MeshBuilder meshBuilder = new MeshBuilder(false, false, false);
            meshBuilder.AddArrow(new Point3D(0, 0, 0), new Point3D(10, 0, 0), 0.05, 5, 18);
            meshBuilder.AddArrow(new Point3D(0, 0, 0), new Point3D(0, 10, 0), 0.05, 5, 18);
            meshBuilder.AddArrow(new Point3D(0, 0, 0), new Point3D(0, 0, 10), 0.05, 5, 18);
            MeshGeometry3D axisMesh = meshBuilder.ToMesh(true);

            Material axisMaterial = MaterialHelper.CreateMaterial(Colors.Gray);
            axisGroup.Children.Add(new GeometryModel3D
            {
                Geometry = axisMesh,
                Material = axisMaterial
            });

            axis = axisGroup;
        }
        #endregion
    }

}
