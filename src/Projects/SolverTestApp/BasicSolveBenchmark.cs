using System;
using System.Collections.Generic;

public class BasicSolveBenchmark
{
    public static void RunBasicSolve(string[] args)
    {
        GenomeDescriptor problem;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(4362) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(4362) });
            new Experiment(problem, args[1]);
        }
        else
        {
            problem = new WaveletFilterTail(StringTable.Get(4362));
        }

        SolverRunner environment = new SolverRunner(problem);
        environment.SetParameter(StringTable.Get(4365), 300);
        environment.SetParameter(StringTable.Get(4382), 150000);
        environment.SetParameter(StringTable.Get(4463), StringTable.Get(4473));
        environment.SetParameter(StringTable.Get(4418), 300);
        environment.SetParameter(StringTable.Get(4440), 20);
        environment.SetParameter(StringTable.Get(4446), 0.9);
        environment.SetParameter(StringTable.Get(4432), 2);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(4437), 1d);
        args1.Add(StringTable.Get(4522), 0.5);
        Objective crossover = BarrierTerm.Create(StringTable.Get(4520), args1);
        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(4489), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(4485), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(4587), args2);

        environment.SetObjective(StringTable.Get(4600), crossover);
        environment.SetObjective(StringTable.Get(4598), mutation);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveToFile(StringTable.Get(4557));
        simulation.SaveDelimited(StringTable.Get(4545));
        Console.WriteLine(StringTable.Get(4549) + final +
                          StringTable.Get(5678));

        Console.ReadLine();
    }
}
