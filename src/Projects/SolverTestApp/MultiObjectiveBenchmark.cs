using System;
using System.Collections.Generic;

public class MultiObjectiveBenchmark
{
    public static void RunMultiObjective(string[] args)
    {
        GenomeDescriptor problem;
        Experiment experiment = null;

        if (args.Length == 1)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(7035) });
        }
        else if (args.Length == 2)
        {
            problem = ProblemLoader.Load(args[0], new object[] { StringTable.Get(7035) });
            experiment = new Experiment(problem, args[1]);
        }
        else
        {
            problem = new ExpressionProblem(StringTable.Get(7035));
        }

        MultiObjectiveRunner environment = new MultiObjectiveRunner(problem);
        environment.SetParameter(StringTable.Get(7038), 100);
        environment.SetParameter(StringTable.Get(6991), 150000);

        Dictionary<string, object> args1 = null;
        Objective selection = ConstraintFactory.Create(StringTable.Get(7000), args1);
        environment.SetObjective(StringTable.Get(7086), selection);
        environment.SetParameter(StringTable.Get(7076), experiment);

        IBoundSpec[] bounds = new IBoundSpec[3];
        double constant = 1d;
        double deviation = 0.5;
        bounds[0] = new ScaledBound(constant, deviation);
        bounds[1] = new FixedBound(1d, 20d);
        bounds[2] = new ReciprocalBound(1d / problem.GeneCount, 20d);
        environment.SetParameter(StringTable.Get(7089), bounds);

        long start, final;
        start = Environment.TickCount;
        RecordList simulation = environment.Solve();
        final = Environment.TickCount - start;

        simulation.SaveDelimited(StringTable.Get(7046));
        simulation.SaveToFile(StringTable.Get(7066));
        Console.WriteLine(StringTable.Get(7070) + final);

        Console.ReadLine();
    }
}
