using System;
using System.Collections.Generic;

public class ThresholdSolveBenchmark
{
    public static void RunThresholdSolve(string[] args)
    {
        GenomeDescriptor problem;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6106) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6106) });
            new Experiment(problem, args[1]);
        }
        else
        {
            problem = new StringProblem(StringTable.Get(6106));
        }

        ThresholdSolverRunner environment = new ThresholdSolverRunner(problem);
        environment.SetParameter(StringTable.Get(6109), 100);
        environment.SetParameter(StringTable.Get(5163), 100);
        environment.SetParameter(StringTable.Get(5159), 250);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(5169), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(5133), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(5139), args2);

        environment.SetObjective(StringTable.Get(5216), mutation);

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
