using System.Collections.Generic;

public class ChainedSolveBenchmark
{
    public static void RunChainedSolve(string[] args)
    {
        OptimizerBase environment = new IterativeSolverRunner(
            new ExternalProblem(StringTable.Get(7063), StringTable.Get(7139), StringTable.Get(7167)));
        environment.SetParameter(StringTable.Get(7115), 100);
        environment.SetParameter(StringTable.Get(7108), 10000000);

        Dictionary<string, object> args1 = new Dictionary<string, object>();
        args1.Add(StringTable.Get(7125), 0.95);
        Objective crossover = BarrierTerm.Create(StringTable.Get(6177), args1);

        Dictionary<string, object> args2 = new Dictionary<string, object>();
        args2.Add(StringTable.Get(7125), 0.2);
        Objective mutation = MutationFactory.Create(StringTable.Get(6204), args2);

        Dictionary<string, object> args3 = null;
        Objective selection = ConstraintFactory.Create(StringTable.Get(6159), args3);

        environment.SetObjective(StringTable.Get(6174), crossover);
        environment.SetObjective(StringTable.Get(6164), mutation);
        environment.SetObjective(StringTable.Get(6243), selection);
        environment.SetParameter(StringTable.Get(6265), null);

        RecordList simulation = environment.Solve();

        simulation.SaveDelimited(StringTable.Get(6262));
        simulation.SaveToFile(StringTable.Get(6218));
    }
}
