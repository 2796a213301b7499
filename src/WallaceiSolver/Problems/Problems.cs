using System;
using System.IO;

/// <summary>
/// A test problem: its genes, bounds and objective count, and the gene factory that its
/// solution type names ("Real", "BinaryReal", "ArrayReal" or "Permutation").
/// </summary>
public abstract class ProblemBase : GenomeDescriptor
{
    protected void Setup(string name, string type, int genes, int objectives, double lower, double upper)
    {
        Name = name;
        GeneCount = genes;
        ObjectiveCount = objectives;
        LowerBounds = new double[genes];
        UpperBounds = new double[genes];
        for (int i = 0; i < genes; i++)
        {
            LowerBounds[i] = lower;
            UpperBounds[i] = upper;
        }
        switch (type)
        {
            case "Real":
                Factory = new DoubleGeneFactory(this);
                break;
            case "BinaryReal":
                Factory = new BinaryRealFactory(this);
                break;
            case "ArrayReal":
                Factory = new CountedGeneFactory(this);
                break;
            case "Permutation":
                Factory = new PermutationGeneFactory(this);
                break;
            default:
                throw new Exception("Unknown solution type: " + type);
        }
    }

    protected static double[] Read(Individual individual)
    {
        GeneValueReader reader = new GeneValueReader(individual);
        double[] x = new double[reader.GetCount()];
        for (int i = 0; i < x.Length; i++)
        {
            x[i] = reader.GetValue(i);
        }
        return x;
    }
}

/// <summary>
/// Kursawe's bi-objective function of a few variables in [-5, 5].
/// </summary>
public class BenchmarkFunction : ProblemBase
{
    public BenchmarkFunction(string type) : this(type, 3)
    {
    }

    public BenchmarkFunction(string type, int variables)
    {
        Setup("Kursawe", type, variables, 2, -5.0, 5.0);
    }

    public override void Evaluate(Individual individual)
    {
        double[] x = Read(individual);
        double f1 = 0.0;
        double f2 = 0.0;
        for (int i = 0; i < x.Length - 1; i++)
        {
            f1 += -10.0 * Math.Exp(-0.2 * Math.Sqrt(x[i] * x[i] + x[i + 1] * x[i + 1]));
        }
        for (int i = 0; i < x.Length; i++)
        {
            f2 += Math.Pow(Math.Abs(x[i]), 0.8) + 5.0 * Math.Sin(Math.Pow(x[i], 3.0));
        }
        individual.Values[0] = f1;
        individual.Values[1] = f2;
    }
}

/// <summary>
/// ZDT1: f1 = x1, f2 = g (1 - sqrt(f1 / g)), g = 1 + 9 (x2 + ... + xn) / (n - 1), x in [0, 1].
/// </summary>
public class ChainProblem : ProblemBase
{
    public ChainProblem(string type) : this(type, 30)
    {
    }

    public ChainProblem(string type, int variables)
    {
        Setup("ZDT1", type, variables, 2, 0.0, 1.0);
    }

    public override void Evaluate(Individual individual)
    {
        double[] x = Read(individual);
        double g = 0.0;
        for (int i = 1; i < x.Length; i++)
        {
            g += x[i];
        }
        g = 1.0 + 9.0 * g / (x.Length - 1);
        individual.Values[0] = x[0];
        individual.Values[1] = g * (1.0 - Math.Sqrt(x[0] / g));
    }
}

/// <summary>
/// Fonseca and Fleming's problem: three variables in [-4, 4].
/// </summary>
public class StringProblem : ProblemBase
{
    public StringProblem(string type)
    {
        Setup("Fonseca", type, 3, 2, -4.0, 4.0);
    }

    public override void Evaluate(Individual individual)
    {
        double[] x = Read(individual);
        double shift = 1.0 / Math.Sqrt(x.Length);
        double sum1 = 0.0;
        double sum2 = 0.0;
        for (int i = 0; i < x.Length; i++)
        {
            sum1 += Math.Pow(x[i] - shift, 2.0);
            sum2 += Math.Pow(x[i] + shift, 2.0);
        }
        individual.Values[0] = 1.0 - Math.Exp(-sum1);
        individual.Values[1] = 1.0 - Math.Exp(-sum2);
    }
}

/// <summary>
/// The constrained problem ConstrEx: f1 = x1, f2 = (1 + x2) / x1, with x2 + 9 x1 &gt;= 6 and
/// 9 x1 - x2 &gt;= 1; x1 in [0.1, 1], x2 in [0, 5]. The violation goes to Individual.ConstraintViolation.
/// </summary>
public class ExpressionProblem : ProblemBase
{
    public ExpressionProblem(string type)
    {
        Setup("ConstrEx", type, 2, 2, 0.0, 5.0);
        LowerBounds[0] = 0.1;
        UpperBounds[0] = 1.0;
    }

    public override void Evaluate(Individual individual)
    {
        double[] x = Read(individual);
        individual.Values[0] = x[0];
        individual.Values[1] = (1.0 + x[1]) / x[0];
    }

    public override void EvaluateConstraints(Individual individual)
    {
        double[] x = Read(individual);
        double first = x[1] + 9.0 * x[0] - 6.0;
        double second = -x[1] + 9.0 * x[0] - 1.0;
        individual.ConstraintViolation = Math.Max(0.0, -first) + Math.Max(0.0, -second);
    }
}

/// <summary>
/// A bi-objective travelling-salesman problem: the length of the round trip of a permutation
/// under each of two distance matrices read from files (the city count, then its rows); a
/// relative file name is taken from the program's directory, where the build copies Data/.
/// </summary>
public class ExternalProblem : ProblemBase
{
    private double[][] first;
    private double[][] second;

    public ExternalProblem(string type, string fileA, string fileB)
    {
        first = ReadMatrix(fileA);
        second = ReadMatrix(fileB);
        Setup("BiObjectiveTSP", type, 1, 2, 0.0, first.Length - 1);
        CustomPrecisions = new int[] { first.Length };
    }

    private static double[][] ReadMatrix(string file)
    {
        string[] tokens = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        int n = int.Parse(tokens[0]);
        double[][] matrix = new double[n][];
        for (int i = 0; i < n; i++)
        {
            matrix[i] = new double[n];
            for (int j = 0; j < n; j++)
            {
                matrix[i][j] = ConfigReader.ParseDouble(tokens[1 + i * n + j]);
            }
        }
        return matrix;
    }

    public override void Evaluate(Individual individual)
    {
        int[] tour = ((PermutationGene)individual.Genes[0]).Values;
        double a = 0.0;
        double b = 0.0;
        for (int i = 0; i < tour.Length; i++)
        {
            int next = tour[(i + 1) % tour.Length];
            a += first[tour[i]][next];
            b += second[tour[i]][next];
        }
        individual.Values[0] = a;
        individual.Values[1] = b;
    }
}

/// <summary>
/// Creates a problem of this assembly by class name with the given constructor arguments.
/// </summary>
public static class ProblemLoader
{
    public static GenomeDescriptor Load(string name, object[] parameters)
    {
        Type type = Type.GetType(name);
        if (type == null || !typeof(GenomeDescriptor).IsAssignableFrom(type))
        {
            throw new Exception("Problem " + name + " does not exist");
        }
        return (GenomeDescriptor)Activator.CreateInstance(type, parameters);
    }
}
