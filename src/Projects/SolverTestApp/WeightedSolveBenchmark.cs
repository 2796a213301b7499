using System;
using System.Collections.Generic;

public class WeightedSolveBenchmark
{
    public static void RunWeightedSolve(string[] args)
    {
        GenomeDescriptor problem;
        Experiment experiment = null;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5328) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(5328) });
            experiment = new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(5328), 3);
        }

        OptimizerBase environment = new StandardEvolution(problem);
        environment.SetParameter(StringTable.Get(5419), 100);
        environment.SetParameter(StringTable.Get(5412), 25000);
        environment.SetParameter(StringTable.Get(5429), 10d);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(5390), 0.9);
        args1.Add(StringTable.Get(5402), 20d);
        Objective crossover = BarrierTerm.Create(StringTable.Get(5480), args1);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(5390), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(5402), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(5499), args2);

        Dictionary<string, object> args3 = null;
        Objective selection = ConstraintFactory.Create(StringTable.Get(5448), args3);

        environment.SetObjective(StringTable.Get(5464), crossover);
        environment.SetObjective(StringTable.Get(5462), mutation);
        environment.SetObjective(StringTable.Get(5549), selection);

        environment.SetParameter(StringTable.Get(5563), experiment);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveToFile(StringTable.Get(5552));
        simulation.SaveDelimited(StringTable.Get(5556));

        if (experiment != null)
        {
            int tag = (int)environment.GetTag(StringTable.Get(5512));
            Console.WriteLine(StringTable.Get(5508) + final +
                              StringTable.Get(5627));

            Console.ReadLine();
        }
    }
}
