using System;
using System.Collections.Generic;

public class FileSolveBenchmark
{
    public static void RunFileSolve(string[] args)
    {
        int threadCount = 4;
        GenomeDescriptor problem;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5667) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5667) });
            new Experiment(problem, args[1]);
        }
        else if (args.Length == 3)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5667) });
            threadCount = Int32.Parse(args[2]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(5667), 3);
        }

        ProjectSolverRunner environment = new ProjectSolverRunner(problem);
        environment.SetParameter(StringTable.Get(5670), 300);
        environment.SetParameter(StringTable.Get(5687), 150000);
        environment.SetParameter(StringTable.Get(5632), threadCount);
        environment.SetParameter(StringTable.Get(5648), StringTable.Get(5730));
        environment.SetParameter(StringTable.Get(5707), 20);
        environment.SetParameter(StringTable.Get(5705), 0.9);
        environment.SetParameter(StringTable.Get(5699), 2);


        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(5696), 1d);
        args1.Add(StringTable.Get(5701), 0.5);
        Objective crossover = BarrierTerm.Create(StringTable.Get(5723), args1);
        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(5796), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(5808), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(5766), args2);

        environment.SetObjective(StringTable.Get(5867), crossover);
        environment.SetObjective(StringTable.Get(5857), mutation);

        RecordList simulation = environment.Solve();

        simulation.SaveToFile(StringTable.Get(5880));
        simulation.SaveDelimited(StringTable.Get(5884));

        Console.ReadLine();
    }
}
