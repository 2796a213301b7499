using System;
using System.Collections.Generic;

public class LimitedSolveBenchmark
{
    public static void RunLimitedSolve(string[] args)
    {
        GenomeDescriptor ds;

        if (args.Length == 1)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5872) });
        }
        else if (args.Length == 2)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5872) });
            new Experiment(ds, args[1]);
        }
        else
        {
            ds = new BenchmarkFunction(StringTable.Get(5835), 3);
        }

        DirectSolverRunner environment = new DirectSolverRunner(ds);
        environment.SetParameter(StringTable.Get(5825), 100);
        environment.SetParameter(StringTable.Get(5853), 5);
        environment.SetParameter(StringTable.Get(5930), 25000);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(5947), 1d / ds.GeneCount);
        args2.Add(StringTable.Get(5943), 20d);
        Objective irr1 = MutationFactory.Create(StringTable.Get(5893), args2);

        environment.SetObjective(StringTable.Get(5994), irr1);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveToFile(StringTable.Get(5985));
        simulation.SaveDelimited(StringTable.Get(5989));
        Console.WriteLine(StringTable.Get(6009) + final +
                          StringTable.Get(5954));

        Console.ReadLine();
    }
}
