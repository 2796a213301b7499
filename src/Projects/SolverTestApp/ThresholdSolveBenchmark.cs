using System;
using System.Collections.Generic;

public class ThresholdSolveBenchmark
{
    public static void RunThresholdSolve(string[] args)
    {
        GenomeDescriptor ds;

        if (args.Length == 1)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6106) });
        }
        else if (args.Length == 2)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6106) });
            new Experiment(ds, args[1]);
        }
        else
        {
            ds = new StringProblem(StringTable.Get(6106));
        }

        ThresholdSolverRunner environment = new ThresholdSolverRunner(ds);
        environment.SetParameter(StringTable.Get(6109), 100);
        environment.SetParameter(StringTable.Get(5163), 100);
        environment.SetParameter(StringTable.Get(5159), 250);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(5169), 1d / ds.GeneCount);
        args2.Add(StringTable.Get(5133), 20d);
        Objective irr1 = MutationFactory.Create(StringTable.Get(5139), args2);

        environment.SetObjective(StringTable.Get(5216), irr1);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveToFile(StringTable.Get(5247));
        simulation.SaveDelimited(StringTable.Get(5235));
        Console.WriteLine(StringTable.Get(5239) + final +
                          StringTable.Get(5208));

        Console.ReadLine();
    }
}
