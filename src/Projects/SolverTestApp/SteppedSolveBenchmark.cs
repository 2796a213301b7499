using System;
using System.Collections.Generic;

public class SteppedSolveBenchmark
{
    public static void RunSteppedSolve(string[] args)
    {
        GenomeDescriptor problem;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5213) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5213) });
            new Experiment(problem, args[1]);
        }
        else
        {
            problem = new StringProblem(StringTable.Get(5213));
        }

        SteppedSolverRunner environment = new SteppedSolverRunner(problem);
        environment.SetParameter(StringTable.Get(5200), 100);
        environment.SetParameter(StringTable.Get(5294), 100);
        environment.SetParameter(StringTable.Get(5306), 250);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(5300), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(5248), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(5270), args2);

        environment.SetObjective(StringTable.Get(5371), mutation);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveToFile(StringTable.Get(5362));
        simulation.SaveDelimited(StringTable.Get(5366));
        Console.WriteLine(StringTable.Get(5322) + final +
                          StringTable.Get(5331));

        Console.ReadLine();
    }
}
