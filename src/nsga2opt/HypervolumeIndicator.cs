using System;
using System.Linq;

/// <summary>
/// Fitness evalutation algorithm. Contains evaluation of hypervolume and of the
/// hypervolume contributions of single solutions.
/// </summary>
public class HypervolumeIndicator
{
    private Individual worstPoint;
    private int dim;
    /// <summary>
    /// The worst point is placed this far beyond the column maxima. Otherwise the points holding a
    /// maximum would span zero width and contribute nothing.
    /// </summary>
    private double borderVal = 20.0;


    public HypervolumeIndicator() {
        worstPoint = null;
        dim = 0;
    }

    public HypervolumeIndicator(double borderValue)
    {
        worstPoint = null;
        dim = 0;
        borderVal = borderValue;
    }


    /// <summary>
    /// Finds hypervolume of the given set of solutions with respect to this worst
    /// point of given dataset. 
    /// </summary>
    /// <param name="set">Given set of solutions</param>
    /// <returns></returns>
    public double Evaluate(RecordList set)
    {
        int n = set.GetCount();
        double hyper = 0;
        if (n != 0)
        {
            // The dimension is taken from the first point. Every point in the set is assumed to
            // have that many values.
            dim = set.GetAt(0).ValueCount;
            this.worstPoint = new Individual(dim);
            FindWorstPoint(set);

            switch (dim)
            {
                case 2:
                    // Hypervolume2D needs the set sorted on the second objective, index dim - 1.
                    set.SortBy(new ExclusionFlag(dim - 1, true));
                    hyper = Hypervolume2D(set);
                    break;
                default:
                    FindWorstPoint(set);
                    var context = new ContributionContext(set.GetCount(), dim, set);
                    hyper = new ContributionCalculator(dim, set.GetCount(), worstPoint).Compute(context);
                    break;
            }
        }

        return hyper;
    }


    /// <summary>
    /// Finds hypervolume of the given set of solutions with respect to given point
    /// point of given dataset. 
    /// </summary>
    /// <param name="set"> Given set of solutions</param>
    /// <param name="p">Worst point of the dataset</param>
    /// <returns></returns>
    public double Evaluate(RecordList set, Individual p)
    {
        double hyper = 0;
        int n = set.GetCount();
        if (n != 0)
        {
            dim = set.GetAt(0).ValueCount;
            // The given point is used as it is, with no border shift.
            this.worstPoint = p;

            if (dim == 2)
            {
                set.SortBy(new ExclusionFlag(dim - 1, true));
                hyper = Hypervolume2D(set);
            }
            else
            {
                var calculator = new ContributionCalculator(dim, set.GetCount());
                var context = new ContributionContext(set.GetCount(), dim, set);
                hyper = calculator.Compute(context, p);
            }
        }

        return hyper;
    }


    /// <summary>
    /// Hypervolume of a sorted two-dimensional set with respect to the worst point.
    /// </summary>
    /// <param name="set"></param>
    /// <returns></returns>
    public double Hypervolume2D(RecordList set)
    {
        double hyper = 0;
        int n = set.GetCount();
        if (n > 0)
        {
            // The first point adds a full rectangle to the worst point, and each later point adds
            // a strip. For example, with worst (10,10), (2,8) gives |(-8)(-2)| = 16 and (5,4) then
            // adds |(-5)(-4)| = 20, for a total of 36.
            hyper = Math.Abs((set.GetAt(0).Values[0] - worstPoint.Values[0]) * (set.GetAt(0).Values[1] - worstPoint.Values[1]));
            for (int i = 1; i < set.GetCount(); i++)
            {
                double slice = Math.Abs((set.GetAt(i).Values[0] - worstPoint.Values[0]) * (set.GetAt(i).Values[1] - set.GetAt(i - 1).Values[1]));
                hyper += slice;
            }
        }
        return hyper;
    }

    /// <summary>
    /// Stores in every solution of the set the hypervolume that is lost when the
    /// solution is removed from the set.
    /// </summary>
    /// <param name="set"></param>
    public void AssignContributions(RecordList set)
    {
        double[] contributions = new double[set.GetCount()];
        // Evaluate sets dim and worstPoint from the full set. Each partial volume below reuses
        // that same worst point, so the differences compare like with like.
        double total = Evaluate(set);

        for (int i = 0; i < set.GetCount(); i++)
        {
            Individual removed = set.GetAt(i);
            // The row is reinserted at the same index afterwards, so contributions[i] always
            // matches row i. Removing a row also keeps the rest in sorted order, so the 2D case
            // needs no re-sort.
            set.RemoveAtIfValid(i);
            if (dim == 2)
            {
                contributions[i] = total - Hypervolume2D(set);
            }
            else
            {
                var context = new ContributionContext(set.GetCount(), dim, set);
                double partial = new ContributionCalculator(dim, set.GetCount(), worstPoint).Compute(context);
                contributions[i] = total - partial;
            }
            set.TryInsert(i, removed);
        }

        for (int i = 0; i < set.GetCount(); i++)
        {
            // Contributions are written only after every removal has been undone.
            set.GetAt(i).CrowdingDistance = contributions[i];
        }
    }

    /// <summary>
    /// Sets the worst point to the maxima of the set shifted by the border value.
    /// </summary>
    /// <param name="set"></param>
    private void FindWorstPoint(RecordList set)
    {
        // The maxima start at 0, so a column with only negative values gets borderVal as its worst
        // value. For example, a column max of 3 gives 23, and a column max of -5 gives 20.
        double[] maxVals = new double[dim];
        for (int i = 0; i < dim; i++)
            maxVals[i] = 0;

        for (int i = 0; i < set.GetCount(); i++)
        {
            for (int j = 0; j < dim; j++)
            {
                if (maxVals[j] < set.GetAt(i).Values[j])
                    maxVals[j] = set.GetAt(i).Values[j];
            }
        }

        for (int j = 0; j < worstPoint.ValueCount; j++)
        {
            worstPoint.Values[j] = maxVals[j] + borderVal;
        }
    }
}
