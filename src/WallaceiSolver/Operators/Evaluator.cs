using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Evaluates queued individuals with a problem (Evaluate, then EvaluateConstraints), one after the other.
/// </summary>
public class Evaluator
{
    protected GenomeDescriptor problem;
    protected List<Individual> queue = new List<Individual>();

    public void Setup(GenomeDescriptor problem)
    {
        this.problem = problem;
    }

    /// <summary>
    /// Queues the individual that the task's first element holds.
    /// </summary>
    public void Enqueue(object[] task)
    {
        queue.Add((Individual)task[0]);
    }

    /// <summary>
    /// Evaluates the queue, empties it and returns the evaluated individuals.
    /// </summary>
    public List<Individual> Run()
    {
        List<Individual> done = queue;
        queue = new List<Individual>();
        EvaluateAll(done);
        return done;
    }

    protected virtual void EvaluateAll(List<Individual> individuals)
    {
        for (int i = 0; i < individuals.Count; i++)
        {
            Evaluate(individuals[i]);
        }
    }

    protected void Evaluate(Individual individual)
    {
        problem.Evaluate(individual);
        problem.EvaluateConstraints(individual);
    }
}

/// <summary>
/// An evaluator that evaluates its queue on several threads.
/// </summary>
public class SilentProgressSink : Evaluator
{
    protected override void EvaluateAll(List<Individual> individuals)
    {
        Parallel.For(0, individuals.Count, i => Evaluate(individuals[i]));
    }
}
