using System;
using System.Collections.Generic;

/// <summary>
/// Exact hypervolume of points of any dimension that are maximised from the origin: the
/// volume of the union of the boxes between the origin and each point (coordinates at or
/// below zero add nothing). Slices along the last objective, down to a sweep in 2-D.
/// </summary>
public class HypervolumeCalculator
{
    public double Compute(double[][] points, int count, int dim)
    {
        List<double[]> sorted = new List<double[]>();
        for (int i = 0; i < count; i++)
        {
            sorted.Add(points[i]);
        }
        sorted.Sort((a, b) => b[dim - 1].CompareTo(a[dim - 1]));
        double volume = 0.0;
        double widest = 0.0;
        for (int i = 0; i < count; i++)
        {
            double top = Math.Max(0.0, sorted[i][dim - 1]);
            if (dim == 1)
            {
                return top;
            }
            double height = top - (i + 1 < count ? Math.Max(0.0, sorted[i + 1][dim - 1]) : 0.0);
            widest = Math.Max(widest, sorted[i][0]);
            if (height > 0)
            {
                volume += height * (dim == 2 ? widest : Compute(sorted.GetRange(0, i + 1).ToArray(), i + 1, dim - 1));
            }
        }
        return volume;
    }
}

/// <summary>
/// The objective vectors of the first members of a set.
/// </summary>
public class ContributionContext
{
    public double[][] Points { get; private set; }

    public ContributionContext(int count, int dim, RecordList set)
    {
        Points = new double[count][];
        for (int i = 0; i < count; i++)
        {
            Points[i] = new double[dim];
            Array.Copy(set.GetAt(i).Values, Points[i], dim);
        }
    }
}

/// <summary>
/// Hypervolume of a front of any dimension against a reference point (the set's worst
/// point, or a given point): the union of the boxes between each point and the reference.
/// </summary>
public class ContributionCalculator
{
    private int dim;
    private Individual reference;

    public ContributionCalculator(int dim, int count)
    {
        this.dim = dim;
    }

    public ContributionCalculator(int dim, int count, Individual reference)
    {
        this.dim = dim;
        this.reference = reference;
    }

    public double Compute(ContributionContext context)
    {
        return Compute(context, reference);
    }

    public double Compute(ContributionContext context, Individual point)
    {
        double[][] distances = new double[context.Points.Length][];
        for (int i = 0; i < distances.Length; i++)
        {
            distances[i] = new double[dim];
            for (int j = 0; j < dim; j++)
            {
                distances[i][j] = Math.Abs(context.Points[i][j] - point.Values[j]);
            }
        }
        return new HypervolumeCalculator().Compute(distances, distances.Length, dim);
    }
}

/// <summary>
/// Measures populations of a problem against its true Pareto front read from a file:
/// the hypervolume of the population normalised by the front's bounds (Measure) and the
/// front's own (Target).
/// </summary>
public class Experiment
{
    private GenomeDescriptor problem;
    private double[][] front;

    public double Target { get; private set; }

    public Experiment(GenomeDescriptor problem, string paretoFrontFile)
    {
        this.problem = problem;
        front = new ShapleyCalculator().ReadPointSet(paretoFrontFile).ToMatrix();
        Target = Measure(front);
    }

    public double Measure(RecordList population)
    {
        return Measure(population.ToMatrix());
    }

    private double Measure(double[][] points)
    {
        ShapleyCalculator shapley = new ShapleyCalculator();
        int dim = problem.ObjectiveCount;
        double[] maxima = shapley.ColumnMaxima(front, dim);
        double[] minima = shapley.ColumnMinima(front, dim);
        double[][] complemented = shapley.ComplementPoints(shapley.NormalizePoints(points, maxima, minima));
        return new HypervolumeCalculator().Compute(complemented, complemented.Length, dim);
    }
}
