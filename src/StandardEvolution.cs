/*
 * Runs a steady-state multi-objective evolution: each iteration selects parents, keeps one mutated
 * and evaluated child, and splits population plus child into fronts. The worst front is scored by
 * a HypervolumeIndicator built with the configured reference point and sorted. Its final member is
 * discarded so the population size is kept. The evaluation count at which the experiment measure
 * first reaches 98% of its target is stored as a tag, and the result is the first front of the
 * final population.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class StandardEvolution : OptimizerBase
{
  private ShapleyCalculator shapley;
  private HypervolumeCalculator hypervolume;

  public StandardEvolution (GenomeDescriptor descriptor) : base (descriptor)
  {
    shapley = new ShapleyCalculator();
    hypervolume = new HypervolumeCalculator();
  }

  public override RecordList Solve ()
  {
    int populationSize = -1;
    int maxEvaluations = -1;
    // Passed unchanged to the indicator when configuration gives no value.
    double reference = -1.0;
    Experiment experiment = null;
    ConfigReader.ReadInt(Parameters, StringTable.Get(12809), ref populationSize);
    ConfigReader.ReadInt(Parameters, StringTable.Get(12826), ref maxEvaluations);
    ConfigReader.ReadExperiment(Parameters, StringTable.Get(12907), ref experiment);
    ConfigReader.ReadDouble(Parameters, StringTable.Get(12896), ref reference);
    RecordList population = new RecordList(populationSize);
    int evaluations = 0;
    int convergence = 0;
    HypervolumeIndicator indicator = new HypervolumeIndicator(reference);
    Objective mutation = Objectives[StringTable.Get(12921)];
    Objective crossover = Objectives[StringTable.Get(12912)];
    Objective selection = Objectives[StringTable.Get(12878)];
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
      // Selection may hand back one Individual or an array; the cast failure switches to adding
      // the whole array.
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
      FrontSplitter splitter = new FrontSplitter(population.Combine(offspring));
      for (int i = 0; i < population.GetCount(); i++)
      {
        population.GetAt(i).CrowdingDistance = 0.0;
      }
      RecordList lastFront = splitter.GetFront(splitter.GetFrontCount() - 1);
      // Writes each worst-front member's hypervolume contribution before the sort that decides
      // which member is dropped.
      indicator.AssignContributions(lastFront);
      lastFront.SortBy(new DominanceComparer());
      population.Clear();
      for (int i = 0; i < splitter.GetFrontCount() - 1; i++)
      {
        RecordList front = splitter.GetFront(i);
        for (int j = 0; j < front.GetCount(); j++)
        {
          population.TryAdd(front.GetAt(j));
        }
      }
      // All but the final member of the sorted worst front return to the population, offsetting
      // the child added this iteration.
      for (int i = 0; i < lastFront.GetCount() - 1; i++)
      {
        population.TryAdd(lastFront.GetAt(i));
      }
      if (experiment != null && convergence == 0 && experiment.Measure(population) >= 0.98 * experiment.Target)
      {
        convergence = evaluations;
      }
    }
    SetTag(StringTable.Get(12868), convergence);
    FrontSplitter finalSplitter = new FrontSplitter(population);
    Result = finalSplitter.GetFront(0);
    return Result;
  }
}
