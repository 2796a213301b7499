/*
 * Runs a steady-state multi-objective evolution in which each iteration breeds one child. The
 * child joins the population and the combined set is split into fronts. Members of the worst front
 * get their exclusive hypervolume contribution as CrowdingDistance, computed on normalized,
 * complemented and shifted points. The population is rebuilt from every other front plus all but
 * the last member of the sorted worst front, so its size stays constant. The evaluation count at
 * which the experiment measure first reaches 98% of its target is stored as a tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ExtendedEvolution : OptimizerBase
{
  private ShapleyCalculator shapley;
  private HypervolumeCalculator hypervolume;

  public ExtendedEvolution (GenomeDescriptor descriptor) : base (descriptor)
  {
    shapley = new ShapleyCalculator();
    hypervolume = new HypervolumeCalculator();
  }

  public override RecordList Solve ()
  {
    int populationSize = -1;
    int maxEvaluations = -1;
    // Default used when configuration has no value; it is scaled per objective into the offsets
    // added to the complemented points.
    double reference = 100.0;
    Experiment experiment = null;
    ConfigReader.ReadInt(Parameters, StringTable.Get(12880), ref populationSize);
    ConfigReader.ReadInt(Parameters, StringTable.Get(12961), ref maxEvaluations);
    ConfigReader.ReadExperiment(Parameters, StringTable.Get(12978), ref experiment);
    ConfigReader.ReadDouble(Parameters, StringTable.Get(12943), ref reference);
    RecordList population = new RecordList(populationSize);
    int evaluations = 0;
    int convergence = 0;
    Objective mutation = Objectives[StringTable.Get(12928)];
    Objective crossover = Objectives[StringTable.Get(12959)];
    Objective selection = Objectives[StringTable.Get(12949)];
    for (int i = 0; i < populationSize; i++)
    {
      Individual individual = new Individual(Descriptor);
      Descriptor.Evaluate(individual);
      Descriptor.EvaluateConstraints(individual);
      evaluations++;
      population.TryAdd(individual);
    }
    while (evaluations < maxEvaluations)
    {
      RecordList offspring = new RecordList(populationSize);
      List<Individual> parents = new List<Individual>();
      // Selection may return one Individual or an array; the failed cast tells them apart, and an
      // array can leave more than two parents for crossover.
      while (parents.Count < 2)
      {
        object picked = selection.Operate(population);
        try
        {
          Individual single = (Individual)picked;
          parents.Add(single);
        }
        catch (InvalidCastException)
        {
          parents.AddRange((Individual[])picked);
        }
      }
      Individual[] selected = parents.ToArray();
      Individual[] children = (Individual[])crossover.Operate(selected);
      mutation.Operate(children[0]);
      Descriptor.Evaluate(children[0]);
      Descriptor.EvaluateConstraints(children[0]);
      offspring.TryAdd(children[0]);
      evaluations++;
      RecordList combined = population.Combine(offspring);
      FrontSplitter splitter = new FrontSplitter(combined);
      // Clears the contribution scores of current members before the worst front is scored again.
      for (int i = 0; i < population.GetCount(); i++)
      {
        population.GetAt(i).CrowdingDistance = 0.0;
      }
      RecordList lastFront = splitter.GetFront(splitter.GetFrontCount() - 1);
      // A one-member worst front is not scored, and the loop at the end takes none of it, so that
      // member leaves the population.
      if (lastFront.GetCount() > 1)
      {
        double[][] points = lastFront.ToMatrix();
        int objectiveCount = Descriptor.ObjectiveCount;
        // Extremes are taken over the whole combined set, so every point is normalized on the same
        // scale.
        double[] maxima = shapley.ColumnMaxima(combined.ToMatrix(), objectiveCount);
        double[] minima = shapley.ColumnMinima(combined.ToMatrix(), objectiveCount);
        double[][] normalized = shapley.NormalizePoints(points, maxima, minima);
        double[] offsets = new double[maxima.Length];
        for (int i = 0; i < maxima.Length; i++)
        {
          // Offset per objective: reference divided by the objective's range, or reference itself
          // when the range is zero; e.g. reference 100, max 10 and min 0 give 10.
          offsets[i] = reference / (maxima[i] > minima[i] ? maxima[i] - minima[i] : 1);
        }
        double[][] complemented = shapley.ComplementPoints(normalized);
        for (int i = 0; i < complemented.Length; i++)
        {
          double[] row = complemented[i];
          for (int j = 0; j < row.Length; j++)
          {
            row[j] += offsets[j];
          }
        }
        double[] contributions = ComputeContributions(complemented);
        for (int i = 0; i < contributions.Length; i++)
        {
          lastFront.GetAt(i).CrowdingDistance = contributions[i];
        }
        // The member this ordering leaves last is the one dropped when the population is rebuilt
        // below.
        lastFront.SortBy(new DominanceComparer());
      }
      population.Clear();
      for (int i = 0; i < splitter.GetFrontCount() - 1; i++)
      {
        RecordList front = splitter.GetFront(i);
        for (int j = 0; j < front.GetCount(); j++)
        {
          population.TryAdd(front.GetAt(j));
        }
      }
      // Takes all but the final member of the sorted worst front, removing the one surplus
      // individual added this iteration.
      for (int i = 0; i < lastFront.GetCount() - 1; i++)
      {
        population.TryAdd(lastFront.GetAt(i));
      }
      // Records only the first evaluation count at which the measure reaches 98% of the target;
      // zero means it was never reached.
      if (experiment != null && convergence == 0 && experiment.Measure(population) >= 0.98 * experiment.Target)
      {
        convergence = evaluations;
      }
    }
    SetTag(StringTable.Get(13027), convergence);
    FrontSplitter finalSplitter = new FrontSplitter(population);
    Result = finalSplitter.GetFront(0);
    return Result;
  }

  /// <summary>
  /// Exclusive contribution of each point is the total hypervolume minus the hypervolume without
  /// it; e.g. total 10 and 6 without point 0 give 4. Removing and reinserting at i keeps the
  /// indices aligned with lastFront, at the cost of one extra hypervolume computation per point.
  /// </summary>
  private double[] ComputeContributions (double[][] points)
  {
    int objectiveCount = Descriptor.ObjectiveCount;
    double[] contributions = new double[points.Length];
    List<double[]> remaining = new List<double[]>();
    remaining.AddRange(points);
    double[][] all = remaining.ToArray();
    double total = hypervolume.Compute(all, all.Length, objectiveCount);
    for (int i = 0; i < points.Length; i++)
    {
      double[] removed = remaining[i];
      remaining.RemoveAt(i);
      double[][] others = remaining.ToArray();
      double without = hypervolume.Compute(others, others.Length, objectiveCount);
      contributions[i] = total - without;
      remaining.Insert(i, removed);
    }
    return contributions;
  }
}
