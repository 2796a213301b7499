using System;
using System.Collections.Generic;

public class CallbackSolveBenchmark
{
    public static void RunCallbackSolve(string[] args)
    {
        GenomeDescriptor problem;
        Experiment experiment = null;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6234) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6234) });
            experiment = new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(6234), 3);
        }

        Evaluator evaluator = new SilentProgressSink();
        OptimizerBase environment = new CallbackSolverRunner(problem, evaluator);
        environment.SetParameter(StringTable.Get(6237), 100);
        environment.SetParameter(StringTable.Get(6318), 25000);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(6335), 0.9);
        args1.Add(StringTable.Get(6283), 20d);
        Objective crossover = BarrierTerm.Create(StringTable.Get(6297), args1);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(6335), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(6283), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(6292), args2);

        Dictionary<string, object> args3 = null;
        Objective selection = ConstraintFactory.Create(StringTable.Get(6393), args3);

        environment.SetObjective(StringTable.Get(6351), crossover);
        environment.SetObjective(StringTable.Get(6341), mutation);
        environment.SetObjective(StringTable.Get(6364), selection);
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
