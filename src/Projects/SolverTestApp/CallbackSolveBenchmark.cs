using System;
using System.Collections.Generic;

public class CallbackSolveBenchmark
{
    public static void RunCallbackSolve(string[] args)
    {
        GenomeDescriptor ds;
        Experiment experiment = null;

        if (args.Length == 1)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6234) });
        }
        else if (args.Length == 2)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6234) });
            experiment = new Experiment(ds, args[1]);
        }
        else
        {
            ds = new BenchmarkFunction(StringTable.Get(6234), 3);
        }

        Evaluator evaluator = new SilentProgressSink();
        OptimizerBase environment = new CallbackSolverRunner(ds, evaluator);
        environment.SetParameter(StringTable.Get(6237), 100);
        environment.SetParameter(StringTable.Get(6318), 25000);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(6335), 0.9);
        args1.Add(StringTable.Get(6283), 20d);
        Objective crr1 = BarrierTerm.Create(StringTable.Get(6297), args1);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(6335), 1d / ds.GeneCount);
        args2.Add(StringTable.Get(6283), 20d);
        Objective crr2 = MutationFactory.Create(StringTable.Get(6292), args2);

        Dictionary<string, object> args3 = null;
        Objective crr3 = ConstraintFactory.Create(StringTable.Get(6393), args3);

        environment.SetObjective(StringTable.Get(6351), crr1);
        environment.SetObjective(StringTable.Get(6341), crr2);
        environment.SetObjective(StringTable.Get(6364), crr3);
        environment.SetParameter(StringTable.Get(6442), experiment);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveDelimited(StringTable.Get(6439));
        simulation.SaveToFile(StringTable.Get(6459));
        Console.WriteLine(StringTable.Get(6463) + final);

        Console.ReadLine();

        if (experiment != null)
        {
            int tag = (int)environment.GetTag(StringTable.Get(6448));
        }
    }
}
