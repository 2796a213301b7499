using System;
using System.Collections.Generic;

public class ConstrainedSolveBenchmark
{
    public static void RunConstrainedSolve(string[] args)
    {
        GenomeDescriptor ds;

        if (args.Length == 1)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5624) });
        }
        else if (args.Length == 2)
        {
            ds = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5624) });
            new Experiment(ds, args[1]);
        }
        else
        {
            ds = new BenchmarkFunction(StringTable.Get(5624), 3);
        }

        RandomAlgorithm environment = new RandomAlgorithm(ds);
        environment.SetParameter(StringTable.Get(5619), 100);
        environment.SetParameter(StringTable.Get(5580), 100);
        environment.SetParameter(StringTable.Get(5592), 25000);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(6697), 0.9);
        args1.Add(StringTable.Get(6693), 20d);
        Objective crr1 = BarrierTerm.Create(StringTable.Get(6667), args1);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(6697), 1d / ds.GeneCount);
        args2.Add(StringTable.Get(6693), 20d);
        Objective crr2 = MutationFactory.Create(StringTable.Get(6662), args2);

        Dictionary<string, object> args3 = null;
        Objective crr3 = ConstraintFactory.Create(StringTable.Get(6763), args3);

        environment.SetObjective(StringTable.Get(6778), crr1);
        environment.SetObjective(StringTable.Get(6768), crr2);
        environment.SetObjective(StringTable.Get(6735), crr3);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveToFile(StringTable.Get(6725));
        simulation.SaveDelimited(StringTable.Get(6745));
        Console.WriteLine(StringTable.Get(6749) + final +
                          StringTable.Get(6822));

        Console.ReadLine();
    }
}
