/*
 * Holds an ordered list of Individual records for the solver, with capacity-checked adds,
 * comparer-driven min and max searches, merging, and export as text, comma-separated rows or
 * numeric matrices. MaxCount limits only TryAdd, so Items can grow past it through TryInsert,
 * ReplaceAt or direct edits to the public list. Combine builds a new list sized so that both
 * inputs fit. The Save methods write either every record or only those with zero
 * ConstraintViolation, and on any failure they print the stack trace and rethrow.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

//Algorithmic Strucutre Bank
public class RecordList
{
    #region props
    public List<Individual> Items { get; protected set; }
    public int MaxCount { get; set; }
    #endregion //end of props

    public RecordList()
    {
        Items = new List<Individual>();
        // With MaxCount left at zero, TryAdd rejects every item until MaxCount is raised.
        MaxCount = 0;
    }

    public RecordList(int maxCount)
    {
        this.Items = new List<Individual>();
        this.MaxCount = maxCount;
    }
    /// <summary>
    /// Appends only while Count is below MaxCount; when the list is full, for example 3 items with
    /// MaxCount 3, it returns false and leaves the list unchanged.
    /// </summary>
    public virtual bool TryAdd(Individual layer)
    {
        if (this.Items.Count >= this.MaxCount)
        {
            return false;
        }

        else
        {
            Items.Add(layer);
        }

        return true;
    }
    /// <summary>
    /// Unlike TryAdd this ignores MaxCount and always reports true; an index outside 0..Count makes
    /// List.Insert throw ArgumentOutOfRangeException.
    /// </summary>
    public virtual bool TryInsert(int index, Individual layer)
    {
        Items.Insert(index, layer);
        return true;
    }


    public Individual GetAt(int index)
    {
        // Only the upper bound is checked here; a negative index reaches the list indexer, which
        // throws ArgumentOutOfRangeException instead.
        if (index >= Items.Count)
        {
            throw new IndexOutOfRangeException("Index invalid, index:" + index);
        }
        return Items[index];
    }

    public void SortBy(IComparer<Individual> cmp)
    {
        // A null comparer leaves the order untouched rather than falling back to the default
        // comparison.
        if (cmp == null)
        {
            return;
        }
        else
        {
            Items.Sort(cmp);
        }
    }

    /// <summary>
    /// Returns -1 for an empty list, otherwise the index of the smallest item under cmp.
    /// </summary>
    public int FindMinIndex(IComparer<Individual> cmp)
    {
        int index = -1;

        if (Items != null)
        {
            if (Items.Count != 0)
            {
                int minIndex = 0;

                Individual min = Items.ElementAt(0);

                for (int i = 1; i < Items.Count; i++)
                {
                    Individual candidate = Items.ElementAt(i);

                    // A candidate wins only when Compare returns exactly 1, so ties keep the
                    // earliest index; for values 5, 2, 2 under a comparer returning -1, 0 or 1 the
                    // result is index 1.
                    if (cmp.Compare(min, candidate) == 1)
                    {
                        minIndex = i;

                        min = candidate;
                    }
                }

                return minIndex;
            }
        }

        return index;
    }

    /// <summary>
    /// Returns null instead of throwing when the list is empty.
    /// </summary>
    public Individual FindMin(IComparer<Individual> cmp)
    {
        int index = FindMinIndex(cmp);
        if (index >= 0)
        {
            return Items.ElementAt(index);
        }

        else
        {
            return null;
        }
    }

    public int FindMaxIndex(IComparer<Individual> cmp)
    {
        int index = -1;

        if (Items != null)
        {
            if (Items.Count != 0)
            {
                int maxIndex = 0;

                Individual max = Items.ElementAt(0);

                for (int i = 1; i < Items.Count; i++)
                {
                    Individual candidate = Items.ElementAt(i);

                    // This mirrors the minimum search: only an exact -1 moves the maximum, so the
                    // first of several equal maxima is returned.
                    if (cmp.Compare(max, candidate) == -1)
                    {
                        maxIndex = i;

                        max = candidate;
                    }
                }

                return maxIndex;
            }
        }

        return index;
    }

    public Individual FindMax(IComparer<Individual> cmp)
    {
        int index = FindMaxIndex(cmp);
        if (index >= 0)
        {
            return Items.ElementAt(index);
        }

        else
        {
            return null;
        }
    }

    public int GetCount()
    {
        return this.Items.Count;
    }

    /// <summary>
    /// StreamWriter creates or overwrites fn, so an empty list still yields an empty file; each
    /// record is written with its ToString, one per line.
    /// </summary>
    public void SaveToFile(string fn)
    {
        try
        {
            using (StreamWriter sw = new StreamWriter(fn))
            {
                foreach (Individual lyr in Items)
                {
                    sw.WriteLine(lyr.ToString());
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.StackTrace);
            // A bare throw rethrows the original exception after logging, keeping its stack trace
            // for the caller.
            throw;
        }

    }

    /// <summary>
    /// The array returned by each Individual's Values is placed in the outer array as it is, while
    /// ToMatrix copies element by element into new rows.
    /// </summary>
    public double[][] GetSampleArrays()
    {
        double[][] jd = new double[Items.Count][];
        for (int i = 0; i < Items.Count; i++)
        {
            jd[i] = Items[i].Values;
        }

        return jd;
    }

    public string ToText()
    {
        StringBuilder vs = new StringBuilder();

        foreach (Individual val in Items)
        {
            vs.AppendLine(val.ToString());
        }

        return vs.ToString();
    }

    /// <summary>
    /// Builds one row per record with every gene followed by a comma, including a trailing one, and
    /// "\n" as the line end; for example, genes 1 and 2 give "1,2,\n".
    /// </summary>
    public string ToDelimitedText()
    {
        StringBuilder sb = new StringBuilder();
        int noOfLayers = this.GetCount();
        if (noOfLayers > 0)
        {
            // The gene count is taken from the first record and used for all rows, so every record
            // must have at least that many genes.
            int noOfTracks = Items.ElementAt(0).Genes.Count();

            foreach (Individual lyr in Items)
            {
                for (int j = 0; j < noOfTracks; j++)
                {
                    sb.Append(lyr.Genes[j].ToString() + ",");
                }
                sb.Append("\n");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Uses the same row format as ToDelimitedText but writes to fn; when the list is empty no file
    /// is opened, so an existing file is left as it was.
    /// </summary>
    public void SaveDelimited(string fn)
    {
        try
        {
            int noOfLayers = this.GetCount();
            if (noOfLayers > 0)
            {
                int noOfTracks = Items.ElementAt(0).Genes.Count();
                using (StreamWriter sw = new StreamWriter(fn))
                {
                    foreach (Individual lyr in Items)
                    {
                        for (int i = 0; i < noOfTracks; i++)
                        {
                            sw.Write(lyr.Genes[i].ToString() + ",");
                        }
                        sw.Write("\n");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.StackTrace);
            throw;
        }
    }

    /// <summary>
    /// Only records whose ConstraintViolation is exactly zero are written, one ToString per line.
    /// </summary>
    public void SaveFeasibleToFile(string fn)
    {
        try
        {
            using (StreamWriter sw = new StreamWriter(fn))
            {
                foreach (Individual lyr in this.Items)
                {
                    if (lyr.ConstraintViolation == 0)
                    {
                        sw.WriteLine(lyr.ToString());
                    }

                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.StackTrace);
            throw;
        }
    }

    /// <summary>
    /// Each gene of a feasible record goes on its own line with no separator between records, so a
    /// reader must know the gene count to split the output back into records.
    /// </summary>
    public void SaveFeasibleGenes(string fn)
    {
        try
        {
            int noOfLayers = this.GetCount();
            if (noOfLayers > 0)
            {
                int noOfTracks = Items.ElementAt(0).Genes.Count();
                using (StreamWriter sw = new StreamWriter(fn))
                {
                    foreach (Individual lyr in Items)
                    {
                        double tmp = lyr.ConstraintViolation;
                        if (tmp == 0)
                        {
                            for (int i = 0; i < noOfTracks; i++)
                            {
                                sw.WriteLine(lyr.Genes[i].ToString());
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }

        }
        catch (Exception ex)
        {
            Console.Write(ex.StackTrace);
            throw;
        }

    }

    public void Clear()
    {
        Items.Clear();
    }

    /// <summary>
    /// An index past the end is ignored; otherwise removal shifts the later items down by one.
    /// </summary>
    public void RemoveAtIfValid(int index)
    {
        if (index <= Items.Count - 1)
        {
            Items.RemoveAt(index);
        }
    }

    /// <summary>
    /// The result's capacity is the larger of the combined count and this list's MaxCount, so every
    /// item of both lists fits: 3 + 1 items with MaxCount 5 give capacity 5, while 3 + 4 give 7.
    /// The same Individual instances are added, not copies.
    /// </summary>
    public RecordList Combine(RecordList toExtend)
    {
        int ts = this.GetCount() + toExtend.GetCount();
        int size = ts;
        if (ts < this.MaxCount)
        {
            size = this.MaxCount;
        }
        RecordList largerBank = new RecordList(size);

        //fills with bankes unit
        for (int z = 0; z < this.GetCount(); z++)
        {
            largerBank.TryAdd(this.Items[z]);
        }
        //fills with additional unit
        for (int z = 0; z < toExtend.GetCount(); z++)
        {
            largerBank.TryAdd(toExtend.Items[z]);
        }
        return largerBank;
    }

    /// <summary>
    /// A valid x is replaced in place; any x at or past Count appends instead, so the item can end
    /// up at a lower index than x.
    /// </summary>
    public void ReplaceAt(int x, Individual layer)
    {
        if (x < this.Items.Count)
        {
            this.Items.RemoveAt(x);

            this.Items.Insert(x, layer);
        }
        else
        {
            this.Items.Add(layer);
        }

    }

    /// <summary>
    /// Returns null rather than an empty array for an empty list; otherwise it copies each record's
    /// Values into new rows whose width is the first record's ValueCount.
    /// </summary>
    public double[][] ToMatrix()
    {


        if (GetCount() == 0)
            return null;
        else
        {

            double[][] dbls = new double[GetCount()][];
            for (int i = 0; i < GetCount(); i++)
            {
                dbls[i] = new double[Items[0].ValueCount];
            }
            for (int i = 0; i < GetCount(); i++)
            {
                for (int j = 0; j < Items[0].ValueCount; j++)
                {
                    dbls[i][j] = Items[i].Values[j];
                }
            }
            return dbls;
        }
    }

    public void PrintAll()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // string.Concat with a single object prints its ToString, or an empty line when the
            // item is null.
            Console.WriteLine(string.Concat(Items[i]));
        }
    }
}
