using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// Reads sets of objective values and evaluates the hypervolume contributions
/// of single points and of groups of points
/// </summary>
public class ShapleyCalculator
{
    /// <summary>
    /// Read text as a matrix.
    /// </summary>
    /// <param name="path">Path to read</param>
    /// <returns></returns>
    public double[][] LoadPoints(string path)
    {
        // Relative paths resolve two folders above the entry assembly's folder, not against the
        // current directory.
        bool isPathRooted = Path.IsPathRooted(path);
        
        string fullPath = isPathRooted ? path : Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), @"..\..\" + path);

        // Any read or parse error is printed and the method returns null, so callers must check
        // for null.
        try
        {
            double[][] data;
            using (var file = new StreamReader(fullPath))
            {
                List<double[]> vals = new List<double[]>();
                int valsPerLine = 0;

                string line = file.ReadLine();

                while (line != null)
                {
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    int i = 0;
                    // This ends up as the width of the last line only.
                    valsPerLine = parts.Length;
                    double[] iVals = new double[parts.Length];
                    foreach (string part in parts)
                    {
                        iVals[i] = ConfigReader.ParseDouble(part);
                        i++;
                    }
                    vals.Add(iVals);

                    line = file.ReadLine();
                }

                data = new double[vals.Count][];
                for (int j = 0; j < vals.Count; j++)
                {
                    data[j] = new double[valsPerLine];
                }

                for (int i = 0; i < vals.Count; i++)
                {
                    // The parsed rows replace the arrays allocated above, so each row keeps the
                    // length of its own line. An empty line gives a zero-length row, and an empty
                    // file gives an empty array.
                    data[i] = vals[i];
                }
            }

            return data;
        }
        catch (Exception)
        {
            Console.WriteLine("Error Reading DataSet from file " + fullPath);
        }

        return null;
    }

    /// <summary>
    /// Finds lower rightest point of this dataset.
    /// </summary>
    /// <param name="workPart">Matrix of values</param>
    /// <param name="yDim">Number of columns</param>
    /// <returns>Coordinate of the worst point of combined fitnesses</returns>
    public double[] ColumnMaxima(double[][] workPart, int yDim)
    {
        // Every row must have no more than yDim values, or indexing fails. An empty matrix returns
        // negative infinity in every column.
        double[] maxima = new double[yDim];
        for (int i = 0; i < yDim; i++)
            maxima[i] = Double.NegativeInfinity;

        for (int iRow = 0; iRow < workPart.Length; iRow++)
        {
            for (int j = 0; j < workPart[iRow].Length; j++)
            {
                if (workPart[iRow][j] > maxima[j])
                    maxima[j] = workPart[iRow][j];
            }
        }

        return maxima;
    }


    /// <summary>
    /// Finds upper lefttest point of this dataset.
    /// </summary>
    /// <param name="workPart">Matrix of values</param>
    /// <param name="yDim">Number of columns</param>
    /// <returns>Coordinate of the best point of combined fitnesses</returns>
    public double[] ColumnMinima(double[][] workPart, int yDim)
    {
        // An empty matrix returns Double.MaxValue in every column.
        double[] minima = new double[yDim];
        for (int i = 0; i < yDim; i++)
            minima[i] = Double.MaxValue;

        for (int iRow = 0; iRow < workPart.Length; iRow++)
        {            
            for (int j = 0; j < workPart[iRow].Length; j++)
            {
                if (workPart[iRow][j] < minima[j])
                    minima[j] = workPart[iRow][j];
            }
        }

        return minima;
    }


    /// <summary>
    /// Euclidean distance between two points
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public double EuclideanDistance(double[] p1, double[] p2)
    {
        double sum = 0;
        for (int i = 0; i < p1.Length; i++)
        {
            // Both points are assumed to have at least p1.Length values.
            sum += Math.Pow((p1[i] - p2[i]), 2);
        }
        return Math.Sqrt(sum);
    }


    /// <summary>
    /// Finds the smallest distance from the given point to the points of the set
    /// </summary>
    /// <param name="p"></param>
    /// <param name="set"></param>
    /// <returns></returns>
    public double NearestDistance(double[] p, double[][] set)
    {
        // The set must hold at least one point, since set[0] is read unconditionally.
        double dist = EuclideanDistance(p, set[0]);
        for (int i = 1; i < set.Length; i++)
        {
            double d = EuclideanDistance(p, set[i]);
            if (d < dist)
                dist = d;
        }
        return dist;
    }

    /// <summary>
    /// Finds minimum non-zero distance from one of the set points to a given point using 
    /// <see cref="EuclideanDistance"/> as a distance measure
    /// </summary>
    /// <param name="p">Coordinate of the point to evaluate</param>
    /// <param name="set">Matrix of original values of combined fitnesses</param>
    /// <returns></returns>
    public double MinDistanceToFront(double[] p, double[][] set)
    {
        double dist = Double.MaxValue;
        foreach (double[] p2 in set)
        {
            double d = EuclideanDistance(p, p2);
            // Zero distances are skipped, so the point itself and exact copies of it are ignored.
            // If no other point exists, the result stays Double.MaxValue.
            if ((d < dist)&&(d>0))
                dist = d;
        }
        return dist;
    }

    /// <summary>
    /// Normalize test dataset using min and max boundary points
    /// </summary>
    /// <param name="set">Given dataset</param>
    /// <param name="xmax">Max boundary point coordinate</param>
    /// <param name="xmin">Min boundary point coordinate</param>
    /// <returns></returns>
    public double[][] NormalizePoints(double[][] set, double[] xmax, double[] xmin)
    {
        double[][] normalized = new double[set.Length][];
        for (int i = 0; i < set.Length; i++)
        {
            double[] p = new double[set[i].Length];
            for (int j = 0; j < set[i].Length; j++)
            {
                // A column whose max does not exceed its min is divided by 1 instead of 0. For
                // example, min 2, max 6 and value 5 gives 0.75.
                p[j] = (set[i][j] - xmin[j]) / (xmax[j] > xmin[j] ? xmax[j] - xmin[j] : 1);
            }
            normalized[i] = p;
        }
        return normalized;
    }

    /// <summary>
    /// Flips normalized values: values in [0, 1] become 1 - value, values above 1
    /// become 0 and values below 0 become 1
    /// </summary>
    /// <param name="set">Given dataset</param>
    /// <returns></returns>
    public double[][] ComplementPoints(double[][] set)
    {
        double[][] changed = new double[set.Length][];
        for (int i = 0; i < set.Length; i++)
        {
            changed[i] = new double[set[i].Length];
            for (int j = 0; j < set[i].Length; j++)
            {
                // A NaN value passes none of the three tests, so its slot keeps the array default
                // of 0.
                if (set[i][j] >= 0 && set[i][j] <= 1)
                    changed[i][j] = 1-set[i][j];
                else
            if (set[i][j] > 1) changed[i][j] = 0;
                else
                if (set[i][j] < 0) changed[i][j] = 1;
            }
        }
        return changed;
    }

    /// <summary>
    /// Creates a new <see cref="RecordList"/> from the input text file
    /// </summary>
    /// <param name="filePath">File location</param>
    /// <returns></returns>
    public RecordList ReadPointSet(string filePath)
    {
        try
        {
            RecordList rez = new RecordList();
            using (var file = new StreamReader(filePath))
            {
                string line = file.ReadLine();

                while (line != null)
                {
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    int i = 0;
                    Individual iVals = new Individual(parts.Length);
                    foreach (string part in parts)
                    {
                        iVals.Values[i] = ConfigReader.ParseDouble(part);
                        i++;
                    }
                    // MaxCount is raised by one before each add, so the bound grows with the
                    // number of lines read.
                    rez.MaxCount = rez.MaxCount + 1;
                    rez.TryAdd(iVals);

                    line = file.ReadLine();
                }
            }
            return rez;
        }
        catch (Exception e)
        {
            // Errors are printed along with the stack trace, and the method returns null.
            Console.WriteLine("Error Reading DataSet from file " + filePath);
            Console.WriteLine(e.StackTrace);
        }
        return null;
    }


    /// <summary>
    /// Creates a new <see cref="LoadedPointSet"/> from the input file, resolving the
    /// given path to a full path first.
    /// </summary>
    /// <param name="filePath">File path</param>
    /// <returns></returns>
    public RecordList ReadPointSetFromFile(string filePath)
    {
        // Relative paths resolve against the current directory here.
        string path = Path.GetFullPath(@"" + filePath);

        try
        {
            RecordList rez = new LoadedPointSet();

            using (var file = new StreamReader(path))
            {
                string line = file.ReadLine();
                while (line != null)
                {
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    int i = 0;
                    Individual iVals = new Individual(parts.Length);
                    foreach (string part in parts)
                    {
                        iVals.Values[i] = ConfigReader.ParseDouble(part);
                        i++;
                    }
                    rez.TryAdd(iVals);

                    line = file.ReadLine();
                }
            }

            return rez;
        }
        catch (Exception e)
        {
            Console.WriteLine("Error Reading DataSet from file " + path);
            Console.WriteLine(e.StackTrace);
        }

        return null;
    }

    /// <summary>
    /// Reads the points of the input file into the given container.
    /// </summary>
    /// <param name="filePath">Input file path</param>
    /// <param name="container">Container that receives the points</param>
    public void ReadPointsInto(string filePath, LoadedPointSet container)
    {
        try
        {
            using (var file = new StreamReader(filePath))
            {
                string line = file.ReadLine();

                while (line != null)
                {
                    string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    int i = 0;
                    Individual iVals = new Individual(parts.Length);
                    foreach (string part in parts)
                    {
                        iVals.Values[i] = ConfigReader.ParseDouble(part);
                        i++;
                    }
                    container.TryAdd(iVals);

                    line = file.ReadLine();
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Error Reading DataSet from file " + filePath);
            Console.WriteLine(e.StackTrace);
            // Unlike the other readers, this one logs the error and then rethrows it. Points added
            // before the failure stay in the container.
            throw;
        }
    }


    /// <summary>
    /// Adds every row of the matrix to the container as a new <see cref="Individual"/>.
    /// </summary>
    /// <param name="points"></param>
    /// <param name="container"></param>
    public void WritePoints(double[][] points, LoadedPointSet container)
    {
        for (int i = 0; i < points.Length; i++)
        {
            double[] data = points[i];
            Individual line = new Individual(data.Length);
            line.Values = data;
            container.TryAdd(line);
        }
    }

    /// <summary>
    /// Finds the hypervolume that every single point of the set adds to the rest of the set.
    /// </summary>
    /// <param name="dim">Number of objectives</param>
    /// <param name="set">Matrix of objective values</param>
    /// <returns></returns>
    public double[] ExclusiveContribution(int dim, double[][] set)
    {
        HypervolumeCalculator hyperComputer = new HypervolumeCalculator();
        double[] contributions = new double[set.Length];

        List<double[]> points = new List<double[]>();
        // points is a copy of the row references, so removing and reinserting rows never changes
        // set itself.
        points.AddRange(set);
        double[][] all = points.ToArray();
        double total = hyperComputer.Compute(all, all.Length, dim);

        for (int i = 0; i < set.Length; i++)
        {
            double[] removed = points[i];
            points.RemoveAt(i);
            double[][] rest = points.ToArray();
            // Each point costs one full hypervolume computation, so n points need n + 1
            // computations in all.
            double partial = hyperComputer.Compute(rest, rest.Length, dim);
            contributions[i] = total - partial;
            // The point is reinserted at the same index, so contributions[i] refers to set[i].
            points.Insert(i, removed);
        }

        return contributions;
    }

    /// <summary>
    /// Finds the hypervolume contribution of every group of solutions to the union of all groups.
    /// </summary>
    /// <param name="groups">Groups of solutions</param>
    /// <returns></returns>
    public double[] ShapleyValues(RecordList[] groups)
    {
        bool allEmpty = true;
        foreach (RecordList group in groups)
        {
            if (group.GetCount() > 0)
                allEmpty = false;
        }

        // If every group is empty, the method prints one 0 per group and returns zeros without
        // building the combined set.
        if (allEmpty)
        {
            double[] zeros = new double[groups.Length];
            for (int i = 0; i < groups.Length; i++)
                zeros[i] = 0;
            for (int i = 0; i < groups.Length; i++)
                Console.WriteLine(zeros[i]);
            return zeros;
        }

        int total = 0;
        double offset = 0;
        foreach (RecordList group in groups)
            total += group.GetCount();

        RecordList combined = new RecordList(total);
        foreach (RecordList group in groups)
        {
            for (int i = 0; i < group.GetCount(); i++)
                combined.TryAdd(group.GetAt(i));
        }

        // The dimension is read from the first combined row. This needs combined to have accepted
        // at least one point.
        int dim = combined.GetAt(0).ValueCount;

        double[][][] matrices = new double[groups.Length + 1][][];
        matrices[0] = combined.ToMatrix();
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i].GetCount() > 0)
                matrices[i + 1] = groups[i].ToMatrix();
            else
                matrices[i + 1] = new double[0][];
        }

        // The bounds come from all groups together, so every normalized value lies in [0, 1].
        double[] xmax = ColumnMaxima(combined.ToMatrix(), dim);
        double[] xmin = ColumnMinima(combined.ToMatrix(), dim);

        double[][][] normalized = new double[groups.Length + 1][][];
        for (int i = 0; i < normalized.Length; i++)
        {
            if (matrices[i].Length != 0)
                normalized[i] = NormalizePoints(matrices[i], xmax, xmin);
            else
                normalized[i] = new double[0][];
        }

        double[] shift = new double[xmax.Length];
        for (int i = 0; i < xmax.Length; i++)
            shift[i] = offset / (xmax[i] > xmin[i] ? xmax[i] - xmin[i] : 1);

        double[][][] flipped = new double[groups.Length + 1][][];
        for (int i = 0; i < flipped.Length; i++)
        {
            if (normalized[i].Length != 0)
                flipped[i] = ComplementPoints(normalized[i]);
            else
                flipped[i] = new double[0][];
        }

        foreach (double[][] matrix in flipped)
        {
            foreach (double[] point in matrix)
            {
                for (int j = 0; j < point.Length; j++)
                    point[j] += shift[j];
            }
        }

        double[] values = new double[groups.Length];
        HypervolumeCalculator hyperComputer = new HypervolumeCalculator();
        for (int i = 0; i < groups.Length; i++)
        {
            // An empty group contributes nothing.
            if (flipped[i + 1].Length == 0)
            {
                values[i] = 0;
            }
            else if (flipped[i + 1].Length != flipped[0].Length)
            {
                // The slice from start to end assumes the rows of combined appear group by group,
                // in the order the groups were added. For example, group sizes 2, 3 and 1 with i =
                // 1 give start 2 and end 5, so rest holds rows 0, 1 and 5.
                double[][] rest = new double[flipped[0].Length - flipped[i + 1].Length][];
                int start = 0;
                for (int k = 0; k < i; k++)
                    start += flipped[k + 1].Length;
                int end = start + flipped[i + 1].Length;
                int r = 0;
                for (int k = 0; k < flipped[0].Length; k++)
                {
                    if (k < start || k >= end)
                        rest[r++] = flipped[0][k];
                }
                // The contribution is the union's volume minus the volume of everything outside
                // group i.
                values[i] = hyperComputer.Compute(flipped[0], flipped[0].Length, dim) - hyperComputer.Compute(rest, rest.Length, dim);
            }
            else
            {
                // A group holding every point contributes the whole volume.
                values[i] = hyperComputer.Compute(flipped[0], flipped[0].Length, dim);
            }
        }

        return values;
    }

    /// <summary>
    /// Finds the hypervolume contribution of every group of solutions, normalized by the
    /// boundaries of the given front.
    /// </summary>
    /// <param name="front">Front that defines the boundaries</param>
    /// <param name="groups">Groups of solutions</param>
    /// <returns></returns>
    public double[] PartitionContributions(RecordList front, RecordList[] groups)
    {
        int total = 0;
        double offset = 0;
        foreach (RecordList group in groups)
            total += group.GetCount();

        // The bounds come from the front alone. Group values outside the front's range therefore
        // fall outside [0, 1] and are clamped by ComplementPoints.
        RecordList combined = front;
        // The front must contain at least one point.
        int dim = combined.GetAt(0).ValueCount;

        double[][][] matrices = new double[groups.Length + 1][][];
        matrices[0] = combined.ToMatrix();
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i].GetCount() > 0)
                matrices[i + 1] = groups[i].ToMatrix();
            else
                matrices[i + 1] = new double[0][];
        }

        double[] xmax = ColumnMaxima(combined.ToMatrix(), dim);
        double[] xmin = ColumnMinima(combined.ToMatrix(), dim);

        double[][][] normalized = new double[groups.Length + 1][][];
        for (int i = 0; i < normalized.Length; i++)
        {
            if (matrices[i].Length != 0)
                normalized[i] = NormalizePoints(matrices[i], xmax, xmin);
            else
                normalized[i] = new double[0][];
        }

        double[] shift = new double[xmax.Length];
        for (int i = 0; i < xmax.Length; i++)
            shift[i] = offset / (xmax[i] > xmin[i] ? xmax[i] - xmin[i] : 1);

        double[][][] flipped = new double[groups.Length + 1][][];
        for (int i = 0; i < flipped.Length; i++)
        {
            if (normalized[i].Length != 0)
                flipped[i] = ComplementPoints(normalized[i]);
            else
                flipped[i] = new double[0][];
        }

        foreach (double[][] matrix in flipped)
        {
            foreach (double[] point in matrix)
            {
                for (int j = 0; j < point.Length; j++)
                    point[j] += shift[j];
            }
        }

        double[] values = new double[groups.Length];
        HypervolumeCalculator hyperComputer = new HypervolumeCalculator();
        for (int i = 0; i < groups.Length; i++)
        {
            if (flipped[i + 1].Length == 0)
            {
                values[i] = 0;
                continue;
            }

            // restCount counts only the rows of the other groups. The front's own rows are never
            // part of rest.
            int restCount = 0;
            for (int k = 0; k < groups.Length; k++)
            {
                if (k != i)
                    restCount += flipped[k + 1].Length;
            }

            // If group i holds every group point, the others are empty, and its value is the
            // front's full volume.
            if (total == groups[i].GetCount())
            {
                values[i] = hyperComputer.Compute(flipped[0], flipped[0].Length, dim);
                continue;
            }

            int r = 0;
            double[][] rest = new double[restCount][];
            for (int k = 0; k < groups.Length; k++)
            {
                if (k != i)
                {
                    // This reads groups[k].GetCount() rows, which assumes ToMatrix returned one
                    // row per stored item.
                    for (int p = 0; p < groups[k].GetCount(); p++)
                        rest[r++] = flipped[k + 1][p];
                }
            }
            // The value is the front's volume minus the volume of the other groups' points. It is
            // not measured against the front without group i.
            values[i] = hyperComputer.Compute(flipped[0], flipped[0].Length, dim) - hyperComputer.Compute(rest, rest.Length, dim);
        }

        return values;
    }
}
