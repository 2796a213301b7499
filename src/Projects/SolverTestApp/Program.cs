using System;

/// <summary>
/// Runs the benchmark that the first argument names with the remaining arguments.
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        string name = "";
        string[] rest = new string[0];
        if (args.Length > 0)
        {
            name = args[0];
            rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
        }
        switch (name)
        {
            case "IterativeSolveBenchmark":
                IterativeSolveBenchmark.RunIterativeSolve(rest);
                break;
            case "ChainedSolveBenchmark":
                ChainedSolveBenchmark.RunChainedSolve(rest);
                break;
            case "CallbackSolveBenchmark":
                CallbackSolveBenchmark.RunCallbackSolve(rest);
                break;
            case "MultiObjectiveBenchmark":
                MultiObjectiveBenchmark.RunMultiObjective(rest);
                break;
            case "ConstrainedSolveBenchmark":
                ConstrainedSolveBenchmark.RunConstrainedSolve(rest);
                break;
            case "WeightedSolveBenchmark":
                WeightedSolveBenchmark.RunWeightedSolve(rest);
                break;
            case "PopulationSolveBenchmark":
                PopulationSolveBenchmark.RunPopulationSolve(rest);
                break;
            case "OptimizerBenchmarkA":
                OptimizerBenchmarkA.Run(rest);
                break;
            case "OptimizerBenchmarkB":
                OptimizerBenchmarkB.Run(rest);
                break;
            case "OptimizerBenchmarkC":
                OptimizerBenchmarkC.Run(rest);
                break;
            case "BasicSolveBenchmark":
                BasicSolveBenchmark.RunBasicSolve(rest);
                break;
            case "FileSolveBenchmark":
                FileSolveBenchmark.RunFileSolve(rest);
                break;
            case "LimitedSolveBenchmark":
                LimitedSolveBenchmark.RunLimitedSolve(rest);
                break;
            case "SteppedSolveBenchmark":
                SteppedSolveBenchmark.RunSteppedSolve(rest);
                break;
            case "ThresholdSolveBenchmark":
                ThresholdSolveBenchmark.RunThresholdSolve(rest);
                break;
            default:
                Console.WriteLine("Usage: SolverTestApp <benchmark> [problem class [true Pareto front file]]");
                break;
        }
    }
}
