using System;
using System.Collections.Generic;

public class ConstrainedSolveBenchmark
{
    public static void RunConstrainedSolve(string[] args)
    {
        GenomeDescriptor problem;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5624) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5624) });
            new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(5624), 3);
        }

        RandomAlgorithm environment = new RandomAlgorithm(problem);
        environment.SetParameter(StringTable.Get(5619), 100);
        environment.SetParameter(StringTable.Get(5580), 100);
        environment.SetParameter(StringTable.Get(5592), 25000);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(6697), 0.9);
        args1.Add(StringTable.Get(6693), 20d);
        Objective crossover = BarrierTerm.Create(StringTable.Get(6667), args1);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(6697), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(6693), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(6662), args2);

        Dictionary<string, object> args3 = null;
        Objective selection = ConstraintFactory.Create(StringTable.Get(6763), args3);

        environment.SetObjective(StringTable.Get(6778), crossover);
        environment.SetObjective(StringTable.Get(6768), mutation);
        environment.SetObjective(StringTable.Get(6735), selection);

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
