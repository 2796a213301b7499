/*
 * Builds a Grasshopper component that gathers vote scores for each optimisation objective,
 * rescales them to 0–1 and feeds them into gradient controls it places on the canvas.
 * SolveInstance finds voting number sliders and Galapagos gene lists in the document and sorts
 * them by nickname. It uses their item counts to regroup the incoming vote tree into one branch
 * per objective before normalising it. When the trigger is true, gradient controls and an entwine
 * component are added once, and that flag is saved with the document. Output parameters are
 * rebuilt in a scheduled callback from the names and scores cached by the last solve, then each
 * branch is sent to the output wired to its gradient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper;

using GalapagosComponents;
using MathComponents.MergeComponents;

public class GradientSliderComponent : GH_Component
{
    public GH_Canvas Canvas;
    public GH_Document Document;

    /// <summary>
    /// Set once the gradient controls and entwine component exist; saved by Write so a reopened
    /// document does not add them again.
    /// </summary>
    bool controlsCreated;
    /// <summary>
    /// Result of the last BuildGradientControls call; once true, solves check whether the outputs
    /// match the objective count.
    /// </summary>
    bool gradientsReady;

    /// <summary>
    /// Names and scores cached by SolveInstance so RunScheduledUpdate can rebuild outputs after the
    /// solve has finished.
    /// </summary>
    List<string> fitnessNames;
    GH_Structure<GH_Number> scoreStructure;

    public GradientSliderComponent() : base(
             /*0*/"Wallacei Engine - Weights",
             /*1*/"Wallacei - Weights",
             /*2*/"Set up the Wallacei Optimisation - Fitness Weights" ,
             /*3*/"Wallacei",
             /*4*/"Main" )
    {
        // Every document lookup goes through Canvas.Document, so the canvas active at construction
        // is the one used.
        Canvas = Instances.ActiveCanvas;
    }

    protected override void RegisterInputParams(GH_InputParamManager a)
    {
        a.AddNumberParameter(
            /*0*/"Voting Goal",
            /*1*/"voteQuota",
            /*2*/ "Give priority to the number of votes related to the Secondary Objective List. Each vote acts as half a point of dominance over the scores from Categories (assigned in Categories Component).",
            /*3*/GH_ParamAccess.tree);
        
        a.AddBooleanParameter(
            /*0*/"Trigger",
            /*1*/"trg",
            /*2*/ "Set to |True| also reset the list of schedules",
            /*3*/GH_ParamAccess.item);
    }

    /// <summary>
    /// No fixed outputs; CreateOutputParams adds one per objective at runtime.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager a)
    {
    }

    /// <summary>
    /// Callback for ScheduleSolution: rebuilds and fills the outputs from cached state, then
    /// expires without recomputing at once, leaving the scheduled solution to run.
    /// </summary>
    public void RunScheduledUpdate(GH_Document a)
    {
        CreateOutputParams(fitnessNames);
        ApplyNickNames(fitnessNames, scoreStructure);
        ExpireSolution(false);
    }

    protected override void SolveInstance(IGH_DataAccess a)
    {
        GH_Structure<GH_Number> _votesTree = new GH_Structure<GH_Number>();
        bool _getVotes = a.GetDataTree(0, out _votesTree);
        if (_getVotes == false)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please input your votes");
            return;
        }
        bool _triggerme = false;
        bool _trigda = a.GetData(1, ref _triggerme);
        if (_trigda == false)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Set the |Trigger| input to |True| in order to bake!");
            return;
        }

        List<IGH_DocumentObject> _gnSliders = new List<IGH_DocumentObject>();
        List<IGH_DocumentObject> _Genelists = new List<IGH_DocumentObject>();
        SplitDocumentObjects(out _gnSliders, out _Genelists);
        List<IGH_DocumentObject> _gnSlidersFull = new List<IGH_DocumentObject>();
        List<IGH_DocumentObject> _GenelistsFull = new List<IGH_DocumentObject>();
        SortBothLists(_gnSliders, _Genelists, out _gnSlidersFull, out _GenelistsFull);
        List<string> _FitnessNames = CollectNickNames(_gnSlidersFull, _GenelistsFull);
        List<int> _FitnessCounts = CountItemsPerList(_gnSlidersFull, _GenelistsFull);
        fitnessNames = new List<string>(_FitnessNames);

        DataTree<GH_Number> _VotesScoreFlat = ConvertToDataTree(_votesTree);
        DataTree<GH_Number> _votesSToMatch = ReorderTree(_VotesScoreFlat, _FitnessCounts);

        GH_Structure<GH_Number> _scoreStructure = NormalizeBranches(_votesSToMatch);
        // Deep copy, so the cached tree stays separate from the one ApplyNickNames simplifies in
        // place below.
        scoreStructure = new GH_Structure<GH_Number>(_scoreStructure, true);

        if (_triggerme)
        {
            gradientsReady = BuildGradientControls(_FitnessNames);
        }
        if (gradientsReady == true)
        {
            // A mismatch means the objectives changed or outputs were never made; the rebuild is
            // deferred to a callback run 1 ms after this solution instead of changing parameters
            // mid-solve.
            if (Params.Output.Count != _FitnessNames.Count)
            {
                Canvas.Document.ScheduleSolution(1, RunScheduledUpdate);
            }
        }
        // Data is only assigned when outputs line up with the names, because ApplyNickNames
        // indexes Params.Output by branch and by name position.
        if (Params.Output.Count == _FitnessNames.Count)
        {
            ApplyNickNames(_FitnessNames, _scoreStructure);
        }
    }

    public void SplitDocumentObjects(out List<IGH_DocumentObject> a, out List<IGH_DocumentObject> b)
    {
        a = new List<IGH_DocumentObject>();
        b = new List<IGH_DocumentObject>();
        foreach (IGH_DocumentObject docObject in Canvas.Document.Objects)
        {
            // Gradient controls also carry this nickname prefix, but the slider cast keeps only
            // number sliders.
            if (docObject.NickName.Contains("Voting Objective:"))
            {
                GH_NumberSlider slider = docObject as GH_NumberSlider;
                if (slider != null)
                {
                    a.Add(docObject);
                }
            }
            if (docObject is GalapagosGeneListObject)
            {
                b.Add(docObject);
            }
        }
    }

    public void SortBothLists(List<IGH_DocumentObject> sliders, List<IGH_DocumentObject> geneLists, out List<IGH_DocumentObject> sortedSliders, out List<IGH_DocumentObject> sortedGeneLists)
    {
        // Sorting fixes the objective order that the vote regrouping, output indices and gradient
        // wiring all rely on.
        sortedSliders = sliders.OrderBy(obj => obj.NickName).ToList();
        sortedGeneLists = geneLists.OrderBy(obj => obj.NickName).ToList();
    }

    public List<string> CollectNickNames(List<IGH_DocumentObject> a, List<IGH_DocumentObject> b) //Nicknames
    {
        List<string> _nicknames = new List<string>();
        foreach (IGH_DocumentObject _fairOne in a)
        {
            _nicknames.Add(_fairOne.NickName);
        }
        foreach (IGH_DocumentObject _fairtwo in b)
        {
            _nicknames.Add(_fairtwo.NickName);
        }
        return _nicknames;
    }

    /// <summary>
    /// One count per objective in CollectNickNames order: 1 per slider, gene count per gene list.
    /// Sliders A and B plus a three-gene list give [1, 1, 3].
    /// </summary>
    public List<int> CountItemsPerList(List<IGH_DocumentObject> a, List<IGH_DocumentObject> b) //How many
    {
        List<int> _counts = new List<int>();
        if (a.Count != 0)
        {
            foreach (IGH_DocumentObject _slider in a)
            {
                _counts.Add(1);
            }
        }

        if (b.Count != 0)
        {
            foreach (IGH_DocumentObject _geneObject in b)
            {
                GalapagosGeneListObject _genelist = _geneObject as GalapagosGeneListObject;
                _counts.Add(_genelist.Count);
            }
        }
        return _counts;
    }

    /// <summary>
    /// Transposes the input: item j of every branch goes to path {j}. Branches [a, b] and [c, d]
    /// give {0} = [a, c] and {1} = [b, d].
    /// </summary>
    public DataTree<GH_Number> ConvertToDataTree(GH_Structure<GH_Number> a) //Flat List
    {
        DataTree<GH_Number> _flatList = new DataTree<GH_Number>();

        for (int _BranchesCount = 0; _BranchesCount < a.Branches.Count; _BranchesCount++)
        {
            for (int _branchesContent = 0; _branchesContent < a.Branches[_BranchesCount].Count; _branchesContent++)
            {
                GH_Path _whatPath = new GH_Path(_branchesContent);
                GH_Number _numForList = new GH_Number(a.Branches[_BranchesCount][_branchesContent]);
                _flatList.Add(_numForList, _whatPath);
            }
        }
        return _flatList;
    }

    /// <summary>
    /// Consumes the leading paths of a, which is modified: objective i takes the next b[i] paths,
    /// merges them into path {i}, removes them and renumbers so the next group starts at {0}. With
    /// counts [1, 2] and paths {0}, {1}, {2}, old {0} becomes {0}; old {1} and {2} become {1}.
    /// </summary>
    public DataTree<GH_Number> ReorderTree(DataTree<GH_Number> a, List<int> b) //Matching Score to Objective
    {
        DataTree<GH_Number> _newList = new DataTree<GH_Number>();
        for (int i = 0; i < b.Count; i++)
        {
            GH_Path _whatPath = new GH_Path(i);
            for (int e = 0; e < b[i]; e++)
            {
                GH_Path _whatWay = new GH_Path(e);
                _newList.AddRange(a.Branch(_whatWay), _whatPath);
                a.RemovePath(_whatWay); 
            }
            a.RenumberPaths();
        }
        return _newList;
    }
    
    /// <summary>
    /// Min-max scaling per branch: [2, 4, 6] gives 0, 0.5 and 1.
    /// </summary>
    public GH_Structure<GH_Number> NormalizeBranches(DataTree<GH_Number> a) //Gradient Maker
    {
        GH_Structure<GH_Number> _score = new GH_Structure<GH_Number>();
        //Making gradient values for colors
        for (int p = 0; p < a.Paths.Count; p++)
        {
            GH_Path path = new GH_Path(a.Paths[p]);
            List<double> _votes = new List<double>();
            for (int i = 0; i < a.Branch(path).Count; i++)
            {
                _votes.Add(a.Branch(path)[i].Value);
            }

            double _maxValue = _votes.Max();
            double _minValue = _votes.Min();

            for (int j = 0; j < _votes.Count; j++)
            {
                // All-equal votes such as [3, 3] map to 0.5 each instead of dividing by zero.
                if (_maxValue == _minValue)
                {
                    GH_Number _Score = new GH_Number(0.5);
                    _score.Append(_Score, path);
                }
                else
                {
                    GH_Number _Score = new GH_Number((_votes[j] - _minValue) / (_maxValue - _minValue));
                    _score.Append(_Score, path);
                }
            }
        }
        return _score;
    }

    public void ApplyNickNames(List<string> a, GH_Structure<GH_Number> b)  //make output and give gradients
    {
        GH_Structure<GH_Number> _score = b;
        // _score is the same object as b, so this simplification changes the branches read below.
        _score.Simplify(GH_SimplificationMode.CollapseAllOverlaps);
        
        // Branch i goes to output i at path {i}, so there must be at least as many outputs as
        // branches.
        for (int i = 0; i < b.Branches.Count; i++)
        {
            GH_Path _whatpath = new GH_Path(i);
            bool _addpath = Params.Output[i].AddVolatileDataList(_whatpath, b.get_Branch(i));
        }
        // Give the gradient a Value
        foreach (IGH_DocumentObject docObject in Canvas.Document.Objects)
        {
            for (int i = 0; i < a.Count; i++)
            {
                // A gradient whose nickname matches name i gets output i as a source on its third
                // input.
                if (docObject is GH_GradientControl && docObject.NickName == ("Voting Objective: " + a[i]))
                {
                    (docObject as GH_GradientControl).Params.Input[2].AddSource(Params.Output[i]);
                }
            }
        }
    }

    /// <summary>
    /// Runs only when the output count differs from the name count.
    /// </summary>
    public void CreateOutputParams(List<string> a) //Make new outputs
    {
        int _checkin = Params.Output.Count;
        int _whichcount = a.Count;
        if (_checkin != _whichcount)
        {
            // All existing outputs are removed first so new indices start at zero and follow name
            // order.
            while (Params.Output.Count > 0)
            {
                Params.UnregisterOutputParameter(Params.Output[0]);
            }
            for (int c = 0; c < a.Count; c++)
            {
                Param_ScriptVariable _outputPart = new Param_ScriptVariable();
                _outputPart.NickName = a[c];
                _outputPart.Access = GH_ParamAccess.list;
                Params.RegisterOutputParam(_outputPart);
            }
        }
    }

    public bool BuildGradientControls(List<string> a)
    {
        // The component's pivot is the anchor for everything placed below.
        PointF _SaveGhanged = Attributes.Pivot;
        float _SaveX = _SaveGhanged.X;
        PointF _SaveYgrip = Attributes.Pivot;
        float _SaveY = _SaveYgrip.Y;

        if (controlsCreated == false)
        {
            Component_Entwine entwine = new Component_Entwine();
            entwine.CreateAttributes();
            // The entwine component sits 700 units to the right of this component.
            entwine.Attributes.Pivot = new PointF(_SaveX + 700f, _SaveY);
            Canvas.Document.AddObject(entwine, false, 0);
            // Inputs are added until there is at least one per name; existing inputs are kept and
            // only renamed. Math.Abs here equals a.Count minus the input count.
            if (entwine.Params.Input.Count < a.Count)
            {
                int missingCount = Math.Abs(entwine.Params.Input.Count - a.Count);
                for (int i = 0; i < missingCount; i++)
                {
                    Param_ScriptVariable _outputPart = new Param_ScriptVariable();
                    _outputPart.Access = GH_ParamAccess.tree;
                    entwine.Params.RegisterInputParam(_outputPart);
                }
            }
            for (int i = 0; i < a.Count; i++)
            {
                entwine.Params.Input[i].NickName = a[i];
            }
            entwine.ExpireSolution(false);

            for (int i = 0; i < a.Count; i++)
            {
                GH_GradientControl gradient = new GH_GradientControl();
                gradient.CreateAttributes();
                // Gradients are stacked 70 units apart starting 140 above the pivot, so the third
                // sits level with it.
                gradient.Attributes.Pivot = new PointF(_SaveX + 300f, _SaveY - 140f + (70 * i));
                gradient.NickName = "Voting Objective: " + a[i];
                Canvas.Document.AddObject(gradient, false, 0);
                // Each gradient's output also feeds the entwine input at the same index.
                entwine.Params.Input[i].AddSource(gradient.Params.Output[0]);
                gradient.ExpireSolution(false);
            }
            controlsCreated = true;
        }
        
        // Returns true from the first creating call onward, including after a saved document is
        // reloaded.
        return controlsCreated;
    }

    protected override System.Drawing.Bitmap Icon => WALLACEI.Properties.Resources.Image3;

    public override Guid ComponentGuid
    {
        get { return new Guid("215b58d5-0409-46b7-8f18-05492a7298c0"); }
    }

    /// <summary>
    /// Both flags are stored so a reopened file neither recreates controls nor forgets the
    /// gradients were built.
    /// </summary>
    public override bool Write(GH_IWriter a)
    {
        a.SetBoolean("thrue", controlsCreated);
        a.SetBoolean("thdru", gradientsReady);
        return base.Write(a);
    }

    public override bool Read(GH_IReader a)
    {
        // ItemExists guards files saved without these keys; the flags then keep their default
        // false.
        if (a.ItemExists("thrue"))
        {
            controlsCreated = a.GetBoolean("thrue");
        }
        if (a.ItemExists("thdru"))
        {
            gradientsReady = a.GetBoolean("thdru");
        }
        return base.Read(a);
    }
}
