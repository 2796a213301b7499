using System;
using System.Collections.Generic;

public class PopulationSolveBenchmark
{
    public static void RunPopulationSolve(string[] args)
    {
        GenomeDescriptor problem;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5959) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5959) });
            new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(5959), 3);
        }

        Evaluator evaluator = new SilentProgressSink();
        SwarmOptimiser environment = new SwarmOptimiser(problem, evaluator);
        environment.SetParameter(StringTable.Get(5978), 100);
        environment.SetParameter(StringTable.Get(5968), 100);
        environment.SetParameter(StringTable.Get(6060), 250);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(6078), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(6026), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(6040), args2);

        environment.SetObjective(StringTable.Get(6125), mutation);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveToFile(StringTable.Get(6116));
        simulation.SaveDelimited(StringTable.Get(6136));
        Console.WriteLine(StringTable.Get(6140) + final +
                          StringTable.Get(6085));

        Console.ReadLine();
    }
}
