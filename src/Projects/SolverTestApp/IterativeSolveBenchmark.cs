using System;
using System.Collections.Generic;

public class IterativeSolveBenchmark
{
    public static void RunIterativeSolve(string[] args)
    {
        GenomeDescriptor problem;
        Experiment experiment = null;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6843) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(6843) });
            experiment = new Experiment(problem, args[1]);
        }
        else
        {
            problem = new ChainProblem(StringTable.Get(6846), 30);
        }

        OptimizerBase environment = new IterativeSolverRunner(problem);
        environment.SetParameter(StringTable.Get(6836), 100);
        environment.SetParameter(StringTable.Get(6789), 25000);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(6806), 0.9);
        args1.Add(StringTable.Get(6882), 20d);
        Objective crossover = BarrierTerm.Create(StringTable.Get(6896), args1);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(6806), 1d / problem.GeneCount);
        args2.Add(StringTable.Get(6882), 20d);
        Objective mutation = MutationFactory.Create(StringTable.Get(6851), args2);

        Dictionary<string, object> args3 = null;
        Objective selection = ConstraintFactory.Create(StringTable.Get(6864), args3);

        environment.SetObjective(StringTable.Get(6950), crossover);
        environment.SetObjective(StringTable.Get(6972), mutation);
        environment.SetObjective(StringTable.Get(6923), selection);
        environment.SetParameter(StringTable.Get(6913), experiment);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveDelimited(StringTable.Get(6942));
        simulation.SaveToFile(StringTable.Get(6930));
        Console.WriteLine(StringTable.Get(6934) + final);

        Console.ReadLine();

        if (experiment != null)
        {
            int tag = (int)environment.GetTag(StringTable.Get(7023));
        }
    }
}
