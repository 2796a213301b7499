using System;
using System.Collections.Generic;


/// <summary>
/// A container class for <see cref="Individual"/>. Represents a layer of solutions.
/// </summary>
public class BoundedArchive : ArchiveBase
{
    int sizeL;
    protected int dim;

    /// <summary>
    /// Comparers:
    /// 
    /// comp1: dominance check of a new line against the stored ones
    /// comp2: duplicate check
    /// comp3: selects the line to drop after pruning
    /// </summary>
    IComparer<Individual> comp1;
    IComparer<Individual> comp2;
    IComparer<Individual> comp3;

    private Individual _idealPoint;

    public Individual IdealPoint {
        get { return _idealPoint; } 
        set { _idealPoint = value; } 
    }


    /// <summary>
    /// Base constructor.
    /// </summary>
    /// <param name="size">Maximum size of layer matrix</param>
    /// <param name="dim">Dimension of objective space</param>
    public BoundedArchive(int size, int dim)
        : base(size)
    {        
        // sizeL is the bound TryAdd enforces. The archive may hold sizeL + 1 items only between
        // the Add and the single removal that follows it.
        sizeL = size;
        this.dim = dim;

        comp1 = new CrowdingDistanceComparer2();
        comp2 = new ReverseDominanceComparer();

        // Every coordinate starts at Double.MaxValue, the neutral start for a running minimum.
        IdealPoint = new Individual(dim);
        for (int i = 0; i < dim; i++)
        {
            IdealPoint.Values[i] = Double.MaxValue;
        }
        comp3 = new CrowdingDistanceComparer();
    }

    /// <summary>
    /// Adds new solution line to the layer matrix sorting it properly and dropping the 
    /// dominated lines.
    /// </summary>
    /// <param name="piece"></param>
    /// <returns></returns>
    public override bool TryAdd(Individual piece)
    {
        // Removing at i and then decrementing i keeps the loop on the item that shifted into slot
        // i. Any return inside the loop leaves earlier removals in place.
        for (int i = 0; i < this.Items.Count; i++)
        {
            var val = this.Items[i];

            // result of comparison:
            // 1 -- our new point is bad
            // -1 -- it's the better one, so history point can be removed
            // 0 -- the points don't dominate one another
            int flag = comp1.Compare(piece, val);
            if (flag == 1) return false;
            if (flag == -1)
            {
                this.Items.RemoveAt(i);
                i--;
                continue;
            }
            // A zero from comp2 counts as a duplicate, so an equal point is rejected rather than
            // stored twice.
            int order = comp2.Compare(val, piece);
            if (order == 0) return false;
        }
        this.Items.Add(piece);
        if (this.GetCount() > sizeL)
        {
            // Prune must run first. It writes fresh hypervolume contributions, which comp3 then
            // ranks to choose the single item to drop.
            Prune();
            RemoveAtIfValid(FindMaxIndex(comp3));
        }
        return true;
    }

    /// <summary>
    /// Assigns hypervolume contributions to the lines of the layer
    /// </summary>
    public virtual void Prune()
    {
        // With two items or fewer, contributions are not recomputed, and the values already stored
        // are kept.
        if (this.GetCount() > 2)
        {
            HypervolumeIndicator hyperComputer = new HypervolumeIndicator();
            hyperComputer.AssignContributions(this);
        }
    }
}
