/*
 * Runs a multi-objective particle swarm whose leaders are kept in an archive. Initialise must run
 * first: it reads configuration and sizes the swarm, personal bests, velocities and per-variable
 * speed limits. Solve evaluates random particles in one batch through the evaluator and seeds the
 * archive and personal bests from them. Each iteration then picks a leader by a two-way tournament
 * over the archive, updates velocities, moves particles with bounce at the bounds, mutates every
 * sixth one, re-evaluates, and updates archive, personal bests and archive ranking. The archive is
 * the result.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class SwarmOptimiser : OptimizerBase
{
  private int swarmSize;
  private int archiveSize;
  private int maxIterations;
  private int iteration;
  private RecordList swarm;
  private Individual[] bestPositions;
  private double[][] speed;
  private IComparer<Individual> dominanceComparer;
  private IComparer<Individual> crowdingComparer;
  private RankingSorter sorter;
  private Objective mutation;
  private Experiment experiment;
  private Evaluator evaluator;
  private double r1Max;
  private double r1Min;
  private double r2Max;
  private double r2Min;
  private double c1Max;
  private double c1Min;
  private double c2Max;
  private double c2Min;
  private double weightMax;
  private double weightMin;
  /// <summary>
  /// Multiplier applied to a particle's speed when it hits a bound; -1 reverses the direction.
  /// </summary>
  private double changeVelocity1;
  private double changeVelocity2;
  /// <summary>
  /// Per-variable speed limits, half the variable's range up and down.
  /// </summary>
  private double[] deltaMax;
  private double[] deltaMin;
  private ArchiveBase archive;

  private ArchiveBase Archive
  {
    get { return archive; }
    set { archive = value; }
  }

  public SwarmOptimiser (GenomeDescriptor descriptor, Evaluator evaluator) : base(descriptor)
  {
    this.r1Max = 1.0;
    this.r1Min = 0.0;
    this.r2Max = 1.0;
    this.r2Min = 0.0;
    this.c1Max = 2.5;
    this.c1Min = 1.5;
    this.c2Max = 2.5;
    this.c2Min = 1.5;
    // Max and min are equal, and InertiaWeight returns the max, so the weight is fixed at 0.1.
    this.weightMax = 0.1;
    this.weightMin = 0.1;
    this.changeVelocity1 = -1.0;
    this.changeVelocity2 = -1.0;
    this.evaluator = evaluator;
  }

  public void Initialise ()
  {
    ConfigReader.ReadInt(this.Parameters, StringTable.Get(13055), ref this.swarmSize);
    ConfigReader.ReadInt(this.Parameters, StringTable.Get(13045), ref this.archiveSize);
    ConfigReader.ReadInt(this.Parameters, StringTable.Get(12993), ref this.maxIterations);
    ConfigReader.ReadExperiment(this.Parameters, StringTable.Get(13011), ref this.experiment);
    this.mutation = this.Objectives[StringTable.Get(13096)];
    this.evaluator.Setup(base.Descriptor);
    this.iteration = 1;
    this.swarm = new RecordList(this.swarmSize);
    this.bestPositions = new Individual[this.swarmSize];
    this.Archive = CreateArchive(this.archiveSize, base.Descriptor.ObjectiveCount);
    // Per the assignments here, the leader tournament uses the DominanceComparer and the
    // personal-best update uses CrowdingDistanceComparer2.
    this.dominanceComparer = new CrowdingDistanceComparer2();
    this.crowdingComparer = new DominanceComparer();
    this.sorter = new RankingSorter();
    this.speed = new double[this.swarmSize][];
    for (int i = 0; i < this.swarmSize; i++)
    {
      this.speed[i] = new double[base.Descriptor.GeneCount];
    }
    this.deltaMax = new double[base.Descriptor.GeneCount];
    this.deltaMin = new double[base.Descriptor.GeneCount];
    for (int i = 0; i < base.Descriptor.GeneCount; i++)
    {
      // Example: bounds 0 and 10 give deltaMax 5 and deltaMin -5.
      this.deltaMax[i] = (base.Descriptor.UpperBounds[i] - base.Descriptor.LowerBounds[i]) / 2.0;
      this.deltaMin[i] = -this.deltaMax[i];
    }
  }

  /// <summary>
  /// Override point for the archive type; the default is an ArchiveSet of the given size and
  /// objective count.
  /// </summary>
  protected virtual ArchiveBase CreateArchive (int size, int objectives)
  {
    return new ArchiveSet(size, objectives);
  }

  protected virtual void RankLeaders (ArchiveBase leaders)
  {
    this.sorter.Sort(leaders, base.Descriptor.ObjectiveCount);
  }

  /// <summary>
  /// Ignores the iteration arguments and returns wma unchanged.
  /// </summary>
  private double InertiaWeight (int iter, int miter, double wma, double wmin)
  {
    return wma;
  }

  private double ConstrictionCoefficient (double c1, double c2)
  {
    // Returns 1 whenever c1 + c2 is at most 4; e.g. C1 = 1.5 and C2 = 2.0 give rho 3.5 and no
    // scaling. With C1 and C2 drawn from 1.5 to 2.5, rho ranges from 3 to 5.
    double rho = c1 + c2;
    if (rho <= 4.0)
    {
      return 1.0;
    }
    return 2.0 / (2.0 - rho - Math.Sqrt(Math.Pow(rho, 2.0) - 4.0 * rho));
  }

  /// <summary>
  /// Clamps the speed into the variable's [deltaMin, deltaMax] band; particleIndex is not used.
  /// </summary>
  private double VelocityConstriction (double v, double[] deltaMax, double[] deltaMin, int variableIndex, int particleIndex)
  {
    double dmax = deltaMax[variableIndex];
    double dmin = deltaMin[variableIndex];
    double result = v;
    if (v > dmax)
    {
      result = dmax;
    }
    if (v < dmin)
    {
      result = dmin;
    }
    return result;
  }

  private void ComputeSpeed (int iter, int miter)
  {
    double r1, r2, C1, C2, W, wmin;
    GeneValueReader bestGlobal;
    for (int i = 0; i < this.swarmSize; i++)
    {
      GeneValueReader particle = new GeneValueReader(this.swarm.GetAt(i));
      GeneValueReader bestParticle = new GeneValueReader(this.bestPositions[i]);
      // Binary tournament: two random archive members are compared, and the first wins unless
      // Compare returns 1 or more.
      int pos1 = RandomUtil.NextInt(0, this.Archive.GetCount() - 1);
      int pos2 = RandomUtil.NextInt(0, this.Archive.GetCount() - 1);
      Individual one = this.Archive.GetAt(pos1);
      Individual two = this.Archive.GetAt(pos2);
      if (this.crowdingComparer.Compare(one, two) < 1)
      {
        bestGlobal = new GeneValueReader(one);
      }
      else
      {
        bestGlobal = new GeneValueReader(two);
      }
      r1 = RandomUtil.NextInRange(this.r1Min, this.r1Max);
      r2 = RandomUtil.NextInRange(this.r2Min, this.r2Max);
      C1 = RandomUtil.NextInRange(this.c1Min, this.c1Max);
      C2 = RandomUtil.NextInRange(this.c2Min, this.c2Max);
      RandomUtil.NextInRange(this.weightMin, this.weightMax);
      W = this.weightMax;
      wmin = this.weightMin;
      // Velocity is old speed times the inertia weight, plus pulls toward the personal best and
      // the chosen leader, all scaled by the constriction coefficient and then clamped.
      for (int var = 0; var < particle.GetCount(); var++)
      {
        this.speed[i][var] = VelocityConstriction(ConstrictionCoefficient(C1, C2) * (InertiaWeight(iter, miter, W, wmin) * this.speed[i][var] + C1 * r1 * (bestParticle.GetValue(var) - particle.GetValue(var)) + C2 * r2 * (bestGlobal.GetValue(var) - particle.GetValue(var))), this.deltaMax, this.deltaMin, var, i);
      }
    }
  }

  private void ComputeNewPositions ()
  {
    for (int i = 0; i < this.swarmSize; i++)
    {
      GeneValueReader particle = new GeneValueReader(this.swarm.GetAt(i));
      for (int var = 0; var < particle.GetCount(); var++)
      {
        // Moves the particle and bounces it off the bounds; e.g. lower bound 0, value 1 and speed
        // -3 give -2, which is clamped to 0 with the speed turned to 3.
        particle.SetValue(var, particle.GetValue(var) + this.speed[i][var]);
        if (particle.GetValue(var) < base.Descriptor.LowerBounds[var])
        {
          particle.SetValue(var, base.Descriptor.LowerBounds[var]);
          this.speed[i][var] = this.speed[i][var] * this.changeVelocity1;
        }
        if (particle.GetValue(var) > base.Descriptor.UpperBounds[var])
        {
          particle.SetValue(var, base.Descriptor.UpperBounds[var]);
          this.speed[i][var] = this.speed[i][var] * this.changeVelocity2;
        }
      }
    }
  }

  private void MopsoMutation (int actualIteration, int totalIterations)
  {
    for (int i = 0; i < this.swarm.GetCount(); i++)
    {
      // Mutates particles at indices 0, 6, 12 and so on, in place; the iteration arguments are not
      // used.
      if (i % 6 == 0)
      {
        this.mutation.Operate(this.swarm.GetAt(i));
      }
    }
  }

  public override RecordList Solve ()
  {
    Initialise();
    for (int i = 0; i < this.swarmSize; i++)
    {
      Individual particle = new Individual(base.Descriptor);
      this.swarm.TryAdd(particle);
      // Particles are only queued here; their objectives are filled when Run executes the batch.
      this.evaluator.Enqueue(new object[] { particle });
    }
    this.evaluator.Run();
    for (int i = 0; i < this.swarmSize; i++)
    {
      for (int j = 0; j < base.Descriptor.GeneCount; j++)
      {
        this.speed[i][j] = 0.0;
      }
    }
    for (int i = 0; i < this.swarm.GetCount(); i++)
    {
      // The archive receives new Individual objects built from the particles, not the particles
      // that keep moving.
      Individual particle = new Individual(this.swarm.GetAt(i));
      this.Archive.TryAdd(particle);
    }
    for (int i = 0; i < this.swarm.GetCount(); i++)
    {
      Individual particle = new Individual(this.swarm.GetAt(i));
      this.bestPositions[i] = particle;
    }
    RankLeaders(this.Archive);
    // Since iteration starts at 1, the loop runs maxIterations - 1 times.
    while (this.iteration < this.maxIterations)
    {
      try
      {
        ComputeSpeed(this.iteration, this.maxIterations);
      }
      catch (IOException)
      {
      }
      ComputeNewPositions();
      MopsoMutation(this.iteration, this.maxIterations);
      for (int i = 0; i < this.swarm.GetCount(); i++)
      {
        Individual particle = this.swarm.GetAt(i);
        this.evaluator.Enqueue(new object[] { particle });
      }
      this.evaluator.Run();
      for (int i = 0; i < this.swarm.GetCount(); i++)
      {
        Individual particle = new Individual(this.swarm.GetAt(i));
        this.Archive.TryAdd(particle);
      }
      for (int i = 0; i < this.swarm.GetCount(); i++)
      {
        // A personal best is replaced unless the comparer returns 1, so ties also move it to the
        // current position.
        if (this.dominanceComparer.Compare(this.swarm.GetAt(i), this.bestPositions[i]) != 1)
        {
          Individual particle = new Individual(this.swarm.GetAt(i));
          this.bestPositions[i] = particle;
        }
      }
      RankLeaders(this.Archive);
      this.iteration++;
    }
    // The returned result is the whole archive, not a front split from it.
    this.Result = this.Archive;
    return this.Archive;
  }
}
