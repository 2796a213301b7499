/*
 * A Grasshopper component with a single boolean input. When that input is true, it randomizes
 * every Galapagos gene list in the document whose nickname prefix matches a configured string. It
 * then sets each number slider whose nickname has that prefix and contains a marker string to a
 * uniformly random value within its range. The icon shows the most recent input value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using WALLACEI.Properties;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.Kernel.Special;
using GalapagosComponents;

public class GalapagosRandomizeComponent : GH_Component
{
    public GH_Canvas ActiveCanvas;

    public GalapagosRandomizeComponent() : base(StringTable.Get(11918), StringTable.Get(12008), StringTable.Get(12007), StringTable.Get(12286), StringTable.Get(12277))
    {
        ActiveCanvas = Grasshopper.Instances.ActiveCanvas;
    }

    protected override void RegisterInputParams(GH_InputParamManager inputs)
    {
        inputs.AddBooleanParameter(StringTable.Get(12250), StringTable.Get(11307), StringTable.Get(11308), GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager outputs)
    {
    }

    bool randomize;

    protected override void SolveInstance(IGH_DataAccess access)
    {
        if (access.Iteration == 0)
        {
            // Clearing the icon cache makes the Icon getter run again, so the icon picks up the
            // new randomize value.
            DestroyIconCache();
        }
        // With no input, the method returns and randomize keeps its previous value.
        if (!access.GetData(0, ref randomize))
        {
            return;
        }
        if (randomize)
        {
            IEnumerator<IGH_DocumentObject> enumerator = OnPingDocument().Objects.GetEnumerator();
            List<IGH_DocumentObject> geneLists = new List<IGH_DocumentObject>();
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                if (current != null)
                {
                    if (current is GalapagosGeneListObject)
                    {
                        // The prefix is the text before the first underscore, or the whole
                        // nickname when there is none.
                        if (current.NickName.Split('_')[0] == StringTable.Get(11429))
                        {
                            geneLists.Add(current);
                        }
                    }
                }
            }
            var geneRandom = new Random();
            foreach (GalapagosGeneListObject geneList in geneLists)
            {
                // Each gene list receives its own seed from a single generator.
                var seed = geneRandom.NextDouble();
                geneList.Randomize(seed);
            }
            List<IGH_DocumentObject> sliders = new List<IGH_DocumentObject>();
            enumerator = OnPingDocument().Objects.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                if (item != null)
                {
                    if (item is GH_NumberSlider)
                    {
                        if (item.NickName.Contains(StringTable.Get(11449)))
                        {
                            if (item.NickName.Split('_')[0] == StringTable.Get(11429))
                                sliders.Add(item);
                        }
                    }
                }
            }
            // The slider generator is seeded from the gene generator, so one time-based seed
            // drives both passes.
            var sliderRandom = new Random(geneRandom.Next());
            foreach (GH_NumberSlider slider in sliders)
            {
                var maximum = slider.Slider.Maximum;
                var minimum = slider.Slider.Minimum;
                var fraction = (decimal)sliderRandom.NextDouble();
                // The random fraction is mapped into the slider range. With a minimum of 2, a
                // maximum of 10 and a fraction of 0.25, the value is 4.
                var value = Math.Abs(maximum - minimum) * fraction + minimum;
                slider.Slider.Value = value;
            }
        }
    }

    protected override Bitmap Icon
    {
        get
        {
            if (randomize)
            {
                return Resources.Image7;
            }
            return Resources.Image6;
        }
    }

    public override Guid ComponentGuid
    {
        get
        {
            // The component identity is parsed from a string-table entry, so that entry must be a
            // valid GUID string.
            return new Guid(StringTable.Get(11452));
        }
    }
}
