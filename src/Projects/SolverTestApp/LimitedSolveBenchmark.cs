using System;
using System.Collections.Generic;

public class LimitedSolveBenchmark
{
    public static void RunLimitedSolve(string[] args)
    {
        GenomeDescriptor problem;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5872) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5872) });
            new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(5835), 3);
        }

        DirectSolverRunner environment = new DirectSolverRunner(problem);
        environment.SetParameter(StringTable.Get(5825), 100);
        environment.SetParameter(StringTable.Get(5853), 5);
        environment.SetParameter(StringTable.Get(5930), 25000);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(5947), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(5943), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(5893), args2);

        environment.SetObjective(StringTable.Get(5994), mutation);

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
