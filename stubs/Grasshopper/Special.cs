// Stand-in for the host's special objects: Grasshopper's number slider and gradient control
// (Grasshopper.Kernel.Special, Grasshopper.GUI.Base), Galapagos' gene list (GalapagosComponents) and
// the Entwine component (MathComponents.MergeComponents). Sliders and gene lists are parameters whose
// data are their own values.
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.GUI.Base
{
    public enum GH_SliderAccuracy
    {
        Float,
        Integer,
        Even,
        Odd
    }

    public class GH_SliderBase
    {
        private decimal value;

        public GH_SliderBase()
        {
            Maximum = 1;
            DecimalPlaces = 3;
        }

        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public int DecimalPlaces { get; set; }
        public GH_SliderAccuracy Type { get; set; }
        public decimal Value { get { return value; } set { this.value = Math.Round(value, DecimalPlaces); } }
    }
}

namespace Grasshopper.Kernel.Special
{
    public class GH_NumberSlider : GH_Param<GH_Number>
    {
        public GH_NumberSlider()
        {
            Name = "Number Slider";
            NickName = string.Empty;
            Slider = new GH_SliderBase();
        }

        public GH_SliderBase Slider { get; private set; }
        public int TickCount { get { return (int)((Slider.Maximum - Slider.Minimum) * (decimal)Math.Pow(10, Slider.DecimalPlaces)); } }

        public bool SetSliderValue(decimal value)
        {
            Slider.Value = value;
            return true;
        }

        internal override void ComputeData()
        {
            ClearData();
            AddVolatileDataList(new GH_Path(0), new object[] { (double)Slider.Value });
        }
    }

    // Colours each parameter t by where it falls between L0 (black) and L1 (white).
    public class GH_GradientControl : GH_Component
    {
        public GH_GradientControl() : base("Gradient", "Gradient", "Represents a multiple colour gradient", "Params", "Input")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Lower limit", "L0", "Lower limit of gradient range", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Upper limit", "L1", "Upper limit of gradient range", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Parameter", "t", "Parameters for colour gradient", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Colour", "C", "Colours along the gradient", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double lower = 0;
            double upper = 1;
            GH_Structure<GH_Number> parameters;
            DA.GetData(0, ref lower);
            DA.GetData(1, ref upper);
            DA.GetDataTree(2, out parameters);
            GH_Structure<GH_Colour> colours = new GH_Structure<GH_Colour>();
            foreach (GH_Path path in parameters.Paths)
            {
                foreach (GH_Number t in parameters.get_Branch(path))
                {
                    int grey = (int)Math.Round(255 * Math.Max(0, Math.Min(1, (t.Value - lower) / (upper - lower))));
                    colours.Append(new GH_Colour(Color.FromArgb(grey, grey, grey)), path);
                }
            }
            DA.SetDataTree(0, colours);
        }
    }
}

namespace GalapagosComponents
{
    // A list of genes, each a normalised value (0 to 1) mapped onto Minimum..Maximum and rounded to Decimals.
    public class GalapagosGeneListObject : GH_Param<GH_Number>
    {
        private readonly List<decimal> normalised = new List<decimal>();

        public GalapagosGeneListObject()
        {
            Name = "Gene Pool";
            NickName = "Genepool";
            Maximum = 1;
            Decimals = 2;
            Count = 10;
        }

        public int Decimals { get; set; }
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public int TickCount { get { return (int)((Maximum - Minimum) * (decimal)Math.Pow(10, Decimals)); } }

        public int Count
        {
            get { return normalised.Count; }
            set
            {
                while (normalised.Count < value)
                {
                    normalised.Add(0.5m);
                }
                normalised.RemoveRange(value, normalised.Count - value);
            }
        }

        public void set_NormalisedValue(int index, decimal value)
        {
            normalised[index] = value;
        }

        public void Randomize(double seed)
        {
            Random random = new Random((int)(seed * int.MaxValue));
            for (int i = 0; i < normalised.Count; i++)
            {
                normalised[i] = (decimal)random.NextDouble();
            }
        }

        internal override void ComputeData()
        {
            ClearData();
            List<object> values = new List<object>();
            foreach (decimal n in normalised)
            {
                values.Add((double)Math.Round(Minimum + n * (Maximum - Minimum), Decimals));
            }
            AddVolatileDataList(new GH_Path(0), values);
        }
    }
}

namespace MathComponents.MergeComponents
{
    // Puts all the data of input i into branch {0;i}.
    public class Component_Entwine : GH_Component
    {
        public Component_Entwine() : base("Entwine", "Entwine", "Flatten and combine a collection of data streams", "Sets", "Tree")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            for (int i = 0; i < 3; i++)
            {
                pManager.AddGenericParameter("Branch {0;" + i + "}", "{0;" + i + "}", "Data to entwine", GH_ParamAccess.tree);
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "R", "Entwined result", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<IGH_Goo> result = new GH_Structure<IGH_Goo>();
            for (int i = 0; i < Params.Input.Count; i++)
            {
                GH_Structure<IGH_Goo> data;
                DA.GetDataTree(i, out data);
                result.AppendRange(data.AllData(false), new GH_Path(0, i));
            }
            DA.SetDataTree(0, result);
        }
    }
}
