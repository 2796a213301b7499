using System;
using System.Collections.Generic;

/// <summary>
/// Pareto dominance of two individuals (all objectives minimised): -1 when the first
/// dominates, 1 when the second dominates, 0 when neither does. A feasible individual
/// (its ConstraintViolation is 0) dominates an infeasible one, and
/// of two infeasible ones the smaller violation dominates.
/// </summary>
public class CrowdingDistanceComparer2 : IComparer<Individual>
{
    public int Compare(Individual a, Individual b)
    {
        if (a.ConstraintViolation != b.ConstraintViolation)
        {
            return Math.Abs(a.ConstraintViolation) < Math.Abs(b.ConstraintViolation) ? -1 : 1;
        }
        bool aBetter = false;
        bool bBetter = false;
        for (int i = 0; i < a.ValueCount; i++)
        {
            if (a.Values[i] < b.Values[i])
            {
                aBetter = true;
            }
            else if (a.Values[i] > b.Values[i])
            {
                bBetter = true;
            }
        }
        if (aBetter == bBetter)
        {
            return 0;
        }
        return aBetter ? -1 : 1;
    }
}

/// <summary>
/// 0 when two individuals have the same objective values, otherwise the order of the
/// first objective in which they differ.
/// </summary>
public class ReverseDominanceComparer : IComparer<Individual>
{
    public int Compare(Individual a, Individual b)
    {
        for (int i = 0; i < a.ValueCount; i++)
        {
            if (a.Values[i] != b.Values[i])
            {
                return a.Values[i] < b.Values[i] ? -1 : 1;
            }
        }
        return 0;
    }
}

/// <summary>
/// Orders by crowding distance or hypervolume contribution (Individual.CrowdingDistance), largest
/// first: sorting puts the most valuable first, FindMax finds the least valuable.
/// </summary>
public class CrowdingDistanceComparer : IComparer<Individual>
{
    public int Compare(Individual a, Individual b)
    {
        if (a.CrowdingDistance > b.CrowdingDistance)
        {
            return -1;
        }
        if (a.CrowdingDistance < b.CrowdingDistance)
        {
            return 1;
        }
        return 0;
    }
}

/// <summary>
/// The same order as CrowdingDistanceComparer (largest crowding distance or contribution first).
/// </summary>
public class DominanceComparer : CrowdingDistanceComparer
{
}

/// <summary>
/// Orders by the value of one objective, ascending or descending.
/// </summary>
public class ExclusionFlag : IComparer<Individual>
{
    private int objective;
    private bool descending;

    public ExclusionFlag(int objective, bool descending)
    {
        this.objective = objective;
        this.descending = descending;
    }

    public int Compare(Individual a, Individual b)
    {
        int order = a.Values[objective].CompareTo(b.Values[objective]);
        return descending ? -order : order;
    }
}

/// <summary>
/// Non-dominated sorting: splits a set into fronts (front 0 is non-dominated) and sets
/// each individual's Rank to its front.
/// </summary>
public class FrontSplitter
{
    private List<RecordList> fronts = new List<RecordList>();

    public FrontSplitter(RecordList set)
    {
        IComparer<Individual> dominance = new CrowdingDistanceComparer2();
        int n = set.GetCount();
        int[] dominatedBy = new int[n];
        List<int>[] dominates = new List<int>[n];
        List<int> current = new List<int>();
        for (int p = 0; p < n; p++)
        {
            dominates[p] = new List<int>();
        }
        for (int p = 0; p < n; p++)
        {
            for (int q = p + 1; q < n; q++)
            {
                int flag = dominance.Compare(set.GetAt(p), set.GetAt(q));
                if (flag == -1)
                {
                    dominates[p].Add(q);
                    dominatedBy[q]++;
                }
                else if (flag == 1)
                {
                    dominates[q].Add(p);
                    dominatedBy[p]++;
                }
            }
            if (dominatedBy[p] == 0)
            {
                current.Add(p);
            }
        }
        while (current.Count > 0)
        {
            RecordList front = new RecordList(current.Count);
            List<int> next = new List<int>();
            foreach (int p in current)
            {
                set.GetAt(p).Rank = fronts.Count;
                front.TryAdd(set.GetAt(p));
                foreach (int q in dominates[p])
                {
                    dominatedBy[q]--;
                    if (dominatedBy[q] == 0)
                    {
                        next.Add(q);
                    }
                }
            }
            fronts.Add(front);
            current = next;
        }
    }

    public RecordList GetFront(int rank)
    {
        return fronts[rank];
    }

    public int GetFrontCount()
    {
        return fronts.Count;
    }
}

/// <summary>
/// Crowding distance of the members of a front, stored in Individual.CrowdingDistance: the
/// boundary members of each objective get infinity.
/// </summary>
public class RankingSorter
{
    public void Sort(RecordList front, int objectives)
    {
        int n = front.GetCount();
        List<Individual> sorted = new List<Individual>(front.Items);
        for (int i = 0; i < n; i++)
        {
            sorted[i].CrowdingDistance = n < 3 ? double.PositiveInfinity : 0.0;
        }
        if (n < 3)
        {
            return;
        }
        for (int m = 0; m < objectives; m++)
        {
            sorted.Sort(new ExclusionFlag(m, false));
            double span = sorted[n - 1].Values[m] - sorted[0].Values[m];
            sorted[0].CrowdingDistance = double.PositiveInfinity;
            sorted[n - 1].CrowdingDistance = double.PositiveInfinity;
            for (int i = 1; i < n - 1 && span > 0; i++)
            {
                sorted[i].CrowdingDistance += (sorted[i + 1].Values[m] - sorted[i - 1].Values[m]) / span;
            }
        }
    }
}
