using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using GalapagosComponents;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using MathComponents.MergeComponents;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

// Does Grasshopper's part: builds a document with sliders, a gene list and the plug-in's components,
// wires them as a user would, solves it and prints what each component outputs; then runs an
// optimisation with the Wallacei component (whose menu opens the window) and prints its progress and Pareto front.
public static class Program
{
    public static void Main()
    {
        GH_Document doc = Instances.ActiveCanvas.Document;

        Param_Boolean toggle = new Param_Boolean { NickName = "Toggle" };
        toggle.PersistentData.Append(new GH_Boolean(true));
        doc.AddObject(toggle, false);
        GalapagosRandomizeComponent randomize = new GalapagosRandomizeComponent();
        doc.AddObject(randomize, false);
        randomize.Params.Input[0].AddSource(toggle);

        GH_NumberSlider width = AddSlider(doc, "Random_#width", 10);
        GH_NumberSlider cost = AddSlider(doc, "Voting Objective: cost", 1);
        GalapagosGeneListObject pool = new GalapagosGeneListObject { NickName = "Random_#pool", Count = 3, Maximum = 5 };
        doc.AddObject(pool, false);

        // Weights: two voters, each with one vote per gene (the cost slider and the three genes of the pool).
        Param_Number votes = new Param_Number { NickName = "Votes" };
        votes.PersistentData.AppendRange(Numbers(1, 4, 2, 0), new GH_Path(0));
        votes.PersistentData.AppendRange(Numbers(3, 0, 5, 2), new GH_Path(1));
        doc.AddObject(votes, false);
        GradientSliderComponent weights = new GradientSliderComponent();
        doc.AddObject(weights, false);
        weights.Params.Input[0].AddSource(votes);
        weights.Params.Input[1].AddSource(toggle);

        // Gene grid: three solutions of the width slider and the pool, with one colour per gene and solution.
        Param_Number solutions = new Param_Number { NickName = "Solutions" };
        Param_Colour colours = new Param_Colour { NickName = "Colours" };
        for (int s = 0; s < 3; s++)
        {
            solutions.PersistentData.AppendRange(Numbers(2 * s, s, 5 - s, 1), new GH_Path(0, s));
        }
        for (int c = 0; c < 12; c++)
        {
            colours.PersistentData.Append(new GH_Colour(Color.FromArgb(20 * c, 0, 255 - 20 * c)));
        }
        doc.AddObject(solutions, false);
        doc.AddObject(colours, false);
        GeneGridComponent geneGrid = new GeneGridComponent();
        doc.AddObject(geneGrid, false);
        geneGrid.Params.Input[0].AddSource(solutions);
        geneGrid.Params.Input[8].AddSource(colours);

        // Grid label: four cases {a;b}, each a geometry tree of a square mesh and a number series, and one value each.
        Param_GenericObject cases = new Param_GenericObject { NickName = "Cases" };
        Param_Number values = new Param_Number { NickName = "Values" };
        for (int i = 0; i < 4; i++)
        {
            GH_Structure<IGH_Goo> items = new GH_Structure<IGH_Goo>();
            items.Append(new GH_Mesh(Square(3 * i, 2)), new GH_Path(0));
            items.AppendRange(Numbers(i, i * i), new GH_Path(0));
            cases.PersistentData.Append(new GeometryTreeGoo(items, new List<int> { 1, 1 }), new GH_Path(i / 2, i % 2));
            values.PersistentData.Append(new GH_Number(10 * i), new GH_Path(i / 2, i % 2));
        }
        doc.AddObject(cases, false);
        doc.AddObject(values, false);
        GridLabelComponent gridLabel = new GridLabelComponent();
        doc.AddObject(gridLabel, false);
        gridLabel.Params.Input[0].AddSource(values);
        gridLabel.Params.Input[2].AddSource(cases);

        doc.NewSolution(false);

        Console.WriteLine("Sliders: " + width.NickName + " = " + width.Slider.Value + ", " + cost.NickName + " = " + cost.Slider.Value);
        Console.WriteLine("Gene list " + pool.NickName + ": " + string.Join(" | ", pool.VolatileData.AllData(false)));
        Print(randomize);
        Print(weights);
        foreach (IGH_DocumentObject obj in doc.Objects)
        {
            if (obj is GH_GradientControl || obj is Component_Entwine)
            {
                Print((GH_Component)obj);
            }
        }
        Print(geneGrid);
        Print(gridLabel);
        RhinoDoc rhino = RhinoDoc.ActiveDoc;
        gridLabel.BakeGeometry(rhino, new List<Guid>());
        geneGrid.BakeGeometry(rhino, new List<Guid>());
        Console.WriteLine("Baked text tags:");
        foreach (Text3d text in rhino.Objects)
        {
            Console.WriteLine("  " + text.Text);
        }
        Optimise();
    }

    // Three sliders and a gene list wired to the Wallacei component's genes input and to a definition
    // that turns them into two objectives, wired to the component's objectives input. The run is given
    // a worker that reports progress, as the window's Start does; here it runs on this thread.
    private static void Optimise()
    {
        GH_Document doc = new GH_Document();
        Instances.ActiveCanvas.Document = doc;
        List<IGH_Param> genes = new List<IGH_Param>();
        foreach (string name in new[] { "x", "y", "z" })
        {
            genes.Add(AddSlider(doc, name, 1));
        }
        GalapagosGeneListObject pool = new GalapagosGeneListObject { NickName = "pool", Count = 3, Decimals = 3 };
        doc.AddObject(pool, false);
        genes.Add(pool);
        Definition definition = new Definition();
        SolverSettings wallacei = new SolverSettings();
        doc.AddObject(definition, false);
        doc.AddObject(wallacei, false);
        foreach (IGH_Param gene in genes)
        {
            definition.Params.Input[0].AddSource(gene);
            wallacei.Params.Input[0].AddSource(gene);
        }
        wallacei.Params.Input[1].AddSource(definition.Params.Output[0]);
        wallacei.Params.Input[1].AddSource(definition.Params.Output[1]);
        doc.NewSolution(false);
        System.Windows.Forms.ToolStripDropDownMenu menu = new System.Windows.Forms.ToolStripDropDownMenu();
        wallacei.AppendMenuItems(menu);
        Console.WriteLine("Component menu: " + menu.Items[0].Text + " (opens the window, which needs WPF)");

        wallacei.GenerationSize = 20;
        wallacei.GenerationCount = 10;
        wallacei.PopulationSize = wallacei.GenerationSize * wallacei.GenerationCount;
        wallacei.MutationRate = 1.0 / genes.Count;
        wallacei.RandomSeed = 7;
        Console.WriteLine("Optimising " + string.Join(", ", wallacei.outputNames) + " over 6 genes: " + wallacei.GenerationCount + " generations of " + wallacei.GenerationSize);
        BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        int generation = 0;
        worker.ProgressChanged += (sender, e) =>
        {
            if (e.UserState != null)
            {
                List<List<double>> rows = (List<List<double>>)e.UserState;
                generation++;
                Console.WriteLine("  generation " + generation + ": " + e.ProgressPercentage + "%, best f1 " + rows.Min(r => r[0]).ToString("0.000")
                    + ", best f2 " + rows.Min(r => r[1]).ToString("0.000") + ", time left " + wallacei.estimateTime);
            }
        };
        wallacei.runWork(worker, new DoWorkEventArgs(null));

        Console.WriteLine("Pareto front of the run (" + wallacei.paretoSolutions.Count + " solutions, " + wallacei.nullObjCount + " null), [generation, solution]: genes -> objectives");
        foreach (List<int> position in wallacei.paretoSolutions.OrderBy(p => wallacei.AllResults[p[0] * wallacei.GenerationSize + p[1]][0]))
        {
            int index = position[0] * wallacei.GenerationSize + position[1];
            Console.WriteLine("  [" + position[0] + ", " + position[1] + "]: " + string.Join(" ", wallacei.AllGenomes[index].Values.Select(v => v.ToString("0.000")))
                + " -> " + string.Join(" ", wallacei.AllResults[index].Select(v => v.ToString("0.000"))));
        }
    }

    // Stands for the user's definition: ZDT1 of the genes (each 0 to 1), f1 = the first gene and
    // f2 = g (1 - sqrt(f1 / g)) with g = 1 + 9 x the mean of the others.
    private class Definition : GH_Component
    {
        public Definition() : base("Definition", "Def", "Two objectives of the genes", "Example", "Example")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Genes", "G", "Gene values", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("f1", "f1", "First objective", GH_ParamAccess.item);
            pManager.AddNumberParameter("f2", "f2", "Second objective", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<GH_Number> genes;
            DA.GetDataTree(0, out genes);
            List<double> x = genes.AllData(true).Select(n => n.Value).ToList();
            double g = 1 + 9 * x.Skip(1).Average();
            DA.SetData(0, x[0]);
            DA.SetData(1, g * (1 - Math.Sqrt(x[0] / g)));
        }
    }

    private static GH_NumberSlider AddSlider(GH_Document doc, string nickName, decimal maximum)
    {
        GH_NumberSlider slider = new GH_NumberSlider { NickName = nickName };
        slider.Slider.Maximum = maximum;
        slider.Slider.Value = maximum / 2;
        doc.AddObject(slider, false);
        return slider;
    }

    private static List<GH_Number> Numbers(params double[] values)
    {
        List<GH_Number> numbers = new List<GH_Number>();
        foreach (double v in values)
        {
            numbers.Add(new GH_Number(v));
        }
        return numbers;
    }

    private static Mesh Square(double x, double size)
    {
        Mesh mesh = new Mesh();
        mesh.Vertices.Add(x, 0, 0);
        mesh.Vertices.Add(x + size, 0, 0);
        mesh.Vertices.Add(x + size, size, 0);
        mesh.Vertices.Add(x, size, 0);
        mesh.Faces.AddFace(new MeshFace(0, 1, 2, 3));
        return mesh;
    }

    private static void Print(GH_Component component)
    {
        Console.WriteLine(component.Name + " (" + component.Params.Output.Count + " outputs):");
        foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Error })
        {
            foreach (string message in component.RuntimeMessages(level))
            {
                Console.WriteLine("  " + level + ": " + message);
            }
        }
        foreach (IGH_Param output in component.Params.Output)
        {
            foreach (GH_Path path in output.VolatileData.Paths)
            {
                List<string> items = new List<string>();
                foreach (object item in output.VolatileData.get_Branch(path))
                {
                    items.Add(item == null ? "null" : item.ToString());
                }
                Console.WriteLine("  " + output.NickName + " " + path + ": " + string.Join(" | ", items));
            }
        }
    }
}
