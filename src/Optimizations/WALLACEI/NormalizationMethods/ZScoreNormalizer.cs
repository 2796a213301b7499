/*
 * Standardises each column of the feature vectors to mean 0 and standard deviation 1, rounded to
 * two decimals. It returns new indexed DataPoints in input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ZScoreNormalizer
{
    public DataPointCollection Normalize(List<double[]> features)
    {
        DataPoint designVector = new DataPoint();
        int c = 0;
        DataPointCollection designVectors = new DataPointCollection();
        DataPointCollection normalizedVectors = new DataPointCollection();
        foreach (double[] item in features)
        {
            designVector = new DataPoint() { Index = c };
            designVector.AddValues(item);
            designVectors.AddPoint(designVector);
            c++;
        }
        c = 0;
        double sum = 0.0;
        double average = 0.0;
        double sqrSum = 0.0;
        double standard = 0.0;
        double normalized = 0.0;
        // Sized from the last vector read, so all vectors are expected to share that length.
        double[] tempArr = new double[designVector.ValueCount()];
        DataPoint tempMove;


        foreach (DataPoint currentVector in designVectors)
        {
            // The mean and deviation of column i are recomputed for every vector, and the
            // accumulators are reset after each column.
            for (int i = 0; i < currentVector.ValueCount(); i++)
            {
                // AVERAGE
                foreach (DataPoint vector in designVectors)
                {
                    sum += vector.GetValue(i);
                }
                average = sum / designVectors.Count();
                sum = 0.0;
                // Find Standard Deviation
                foreach (DataPoint vector in designVectors)  
                {     
                    sqrSum += Math.Pow(vector.GetValue(i) - average, 2);
                }
                // Dividing by the count, not count - 1, gives the population standard deviation.
                sqrSum /= designVectors.Count();
                standard = Math.Sqrt(sqrSum);

                // value minus the column average, divided by the column standard deviation (0 in a constant column)
                normalized = standard == 0 ? 0.0 : (currentVector.GetValue(i) - average) / standard;

                // Example: the column 2, 4, 6 has mean 4 and deviation sqrt(8 / 3) ≈ 1.633, so 6
                // becomes 1.2247, rounded to 1.22.
                tempArr[i] = Math.Round(normalized,2);
                sum = 0.0;
                average = 0.0;
                sqrSum = 0.0;
                standard = 0.0;
            }
            tempMove = new DataPoint();
            tempMove.AddValues(tempArr);
            tempMove.Index = c;
            normalizedVectors.AddPoint(tempMove);
            c++;
        }
        return normalizedVectors;
    }
}
