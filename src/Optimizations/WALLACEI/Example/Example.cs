/*
 * Three console entry points. Each builds a problem from the command line, configures a different
 * optimizer with numeric settings and objective components, times Solve and saves the returned
 * RecordList. Setting names, component kinds and output names are all read from StringTable by
 * number. Each component is built from its own parameter dictionary before it is registered, so a
 * component used inside another one (the mutation inside the improvement step) must exist first.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Runs the swarm optimizer and saves its results
/// </summary>
public class OptimizerBenchmarkA
{
    /// <summary>
    /// Run
    /// </summary>
    /// <param name="args">Arguements</param>
    public static void Run(string[] args)
    {
        // Only the two-argument branch creates an Experiment; otherwise it stays null.
        Experiment experiment = null;
        GenomeDescriptor problem;
        Objective crossover, mutation, improvement;
        Dictionary<string, object> parameters;
        long initTime, elapsedTime;

        // One argument loads the problem from args[0]. Two arguments also build an Experiment from
        // the loaded problem and args[1]. Any other count, including none, falls back to a
        // BenchmarkFunction with 3 as its second argument.
        if (args.Length == 1)
        {
            object[] problemParams = { StringTable.Get(4811) };
            problem = ProblemLoader.Load(args[0], problemParams);
        }
        else if (args.Length == 2)
        {
            object[] problemParams = { StringTable.Get(4811) };
            problem = ProblemLoader.Load(args[0], problemParams);
            experiment = new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(4811), 3);
        }

        // Integer settings are keyed by table strings and must be set before Solve is called.
        SwarmOptimizer optimizer = new SwarmOptimizer(problem);
        optimizer.SetParameter(StringTable.Get(4814), 20);
        optimizer.SetParameter(StringTable.Get(4831), 10);
        optimizer.SetParameter(StringTable.Get(4907), 10);
        optimizer.SetParameter(StringTable.Get(4903), 100);
        optimizer.SetParameter(StringTable.Get(4915), 25000);

        // A new dictionary for each component keeps one component's settings out of the next
        // factory call.
        parameters = new Dictionary<string, object>();
        parameters.Add(StringTable.Get(4876), 0.9);
        parameters.Add(StringTable.Get(4888), 20.0);
        crossover = BarrierTerm.Create(StringTable.Get(4974), parameters);

        parameters = new Dictionary<string, object>();
        // The 1.0 forces floating-point division: with 30 genes the value is about 0.033, whereas
        // integer division 1 / GeneCount would give 0.
        parameters.Add(StringTable.Get(4876), 1.0 / problem.GeneCount);
        parameters.Add(StringTable.Get(4888), 20.0);
        mutation = MutationFactory.Create(StringTable.Get(4985), parameters);

        parameters = new Dictionary<string, object>();
        parameters.Add(StringTable.Get(4942), 1);
        // The improvement step is handed the problem and the already built mutation, so mutation
        // must be created above this point.
        parameters.Add(StringTable.Get(4956), problem);
        parameters.Add(StringTable.Get(4948), mutation);
        improvement = new StopCondition(parameters);

        // Only crossover and improvement are registered here; mutation reaches the optimizer
        // through the improvement parameters.
        optimizer.SetObjective(StringTable.Get(5027), crossover);
        optimizer.SetObjective(StringTable.Get(5049), improvement);

        // Environment.TickCount counts milliseconds, so elapsedTime is the Solve duration in
        // milliseconds.
        initTime = Environment.TickCount;
        RecordList results = optimizer.Solve();
        elapsedTime = Environment.TickCount - initTime;

        // The same results are written twice: once delimited and once through SaveToFile.
        results.SaveDelimited(StringTable.Get(5045));
        results.SaveToFile(StringTable.Get(5001));

        Console.WriteLine(StringTable.Get(5005) + elapsedTime + StringTable.Get(5014));
        // Waits for Enter so the console stays open after the timing is printed.
        Console.ReadLine();
    }
}

/// <summary>
/// Runs the genetic optimizer and saves its results
/// </summary>
public class OptimizerBenchmarkB
{
    /// <summary>
    /// Run
    /// </summary>
    /// <param name="args">Arguements</param>
    public static void Run(string[] args)
    {
        Experiment experiment = null;
        GenomeDescriptor problem;
        Objective selection, crossover;
        Dictionary<string, object> parameters;
        long initTime, elapsedTime;

        if (args.Length == 1)
        {
            object[] problemParams = { StringTable.Get(5099) };
            problem = ProblemLoader.Load(args[0], problemParams);
        }
        else if (args.Length == 2)
        {
            object[] problemParams = { StringTable.Get(5099) };
            problem = ProblemLoader.Load(args[0], problemParams);
            experiment = new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(5099), 3);
        }

        GeneticOptimizer optimizer = new GeneticOptimizer(problem);
        // The genetic optimizer gets only two integer settings, against five in the swarm run.
        optimizer.SetParameter(StringTable.Get(5102), 100);
        optimizer.SetParameter(StringTable.Get(5119), 250);

        parameters = new Dictionary<string, object>();
        parameters.Add(StringTable.Get(5065), 0.5);
        parameters.Add(StringTable.Get(5070), 0.5);
        crossover = BarrierTerm.Create(StringTable.Get(5068), parameters);

        // The selection factory receives a null parameter map rather than an empty dictionary.
        parameters = null;
        selection = ConstraintFactory.Create(StringTable.Get(4141), parameters);

        optimizer.SetObjective(StringTable.Get(4110), crossover);
        optimizer.SetObjective(StringTable.Get(4100), selection);

        initTime = Environment.TickCount;
        RecordList results = optimizer.Solve();
        elapsedTime = Environment.TickCount - initTime;

        results.SaveToFile(StringTable.Get(4114));
        results.SaveDelimited(StringTable.Get(4118));

        Console.WriteLine(StringTable.Get(4202) + elapsedTime + StringTable.Get(4211));
        Console.ReadLine();
    }
}

/// <summary>
/// Runs the differential evolution optimizer and saves its results
/// </summary>
public class OptimizerBenchmarkC
{
    /// <summary>
    /// Run
    /// </summary>
    /// <param name="args">Arguements</param>
    public static void Run(string[] args)
    {
        Experiment experiment = null;
        GenomeDescriptor problem;
        Objective crossover, mutation, selection;
        Dictionary<string, object> parameters;
        long initTime, elapsedTime;

        if (args.Length == 1)
        {
            object[] problemParams = { StringTable.Get(4208) };
            problem = ProblemLoader.Load(args[0], problemParams);
        }
        else if (args.Length == 2)
        {
            object[] problemParams = { StringTable.Get(4208) };
            problem = ProblemLoader.Load(args[0], problemParams);
            experiment = new Experiment(problem, args[1]);
        }
        else
        {
            problem = new BenchmarkFunction(StringTable.Get(4208), 3);
        }

        // Differential evolution gets four integer settings and, unlike the other runs, registers
        // all three components directly.
        DifferentialEvolution optimizer = new DifferentialEvolution(problem);
        optimizer.SetParameter(StringTable.Get(4171), 100);
        optimizer.SetParameter(StringTable.Get(4164), 100);
        optimizer.SetParameter(StringTable.Get(4176), 25000);
        optimizer.SetParameter(StringTable.Get(4257), 20);

        parameters = new Dictionary<string, object>();
        parameters.Add(StringTable.Get(4280), 0.9);
        parameters.Add(StringTable.Get(4276), 20.0);
        crossover = BarrierTerm.Create(StringTable.Get(4250), parameters);

        parameters = new Dictionary<string, object>();
        // Same per-gene rate as the swarm run: 1.0 divided by the gene count.
        parameters.Add(StringTable.Get(4280), 1.0 / problem.GeneCount);
        parameters.Add(StringTable.Get(4276), 20.0);
        mutation = MutationFactory.Create(StringTable.Get(4245), parameters);

        parameters = null;
        selection = ConstraintFactory.Create(StringTable.Get(4346), parameters);

        // Crossover, mutation and selection are registered in this order.
        optimizer.SetObjective(StringTable.Get(4297), crossover);
        optimizer.SetObjective(StringTable.Get(4295), mutation);
        optimizer.SetObjective(StringTable.Get(4318), selection);

        initTime = Environment.TickCount;
        RecordList results = optimizer.Solve();
        elapsedTime = Environment.TickCount - initTime;

        results.SaveToFile(StringTable.Get(4308));
        results.SaveDelimited(StringTable.Get(4392));

        Console.WriteLine(StringTable.Get(4396) + elapsedTime + StringTable.Get(4405));
        Console.ReadLine();
    }
}
