/*
 * Rescales each column of the feature vectors to the range 0 to 1 using that column's minimum and
 * maximum, rounded to two decimals. It returns the results as new indexed DataPoints in input
 * order.
 */
using System;
using System.Collections.Generic;


    /// <summary>
    /// Column/feature wise normalization
    /// </summary>
    public class MinMaxNormalizer
    {
        public DataPointCollection Normalize(List<double[]> features)
        {
            DataPoint designVector = new DataPoint();
            int c = 0;
            double minimum = double.MaxValue;
            double maximum = double.MinValue;
            double normalized = 0.0;
            DataPointCollection designVectors = new DataPointCollection();
            DataPointCollection normalizedVectors = new DataPointCollection();
            DataPoint tempMove;
            foreach (double[] item in features)
            {
                designVector = new DataPoint() { Index = c };
                designVector.AddValues(item);
                designVectors.AddPoint(designVector);
                c++;
            }
            // Sized from the last vector read, so every vector is expected to have the same number
            // of values.
            double[] tempArr = new double[designVector.ValueCount()]; 
            c = 0;

            foreach (DataPoint currentVector in designVectors)
            {
                for (int i = 0; i < currentVector.ValueCount(); i++)
                {
                    // The minimum and maximum of column i are found again for every vector, then
                    // reset below for the next column.
                    foreach (DataPoint vector in designVectors)
                    {
                        if(vector.GetValue(i) < minimum)
                            minimum = vector.GetValue(i);
                        if (vector.GetValue(i) > maximum)
                            maximum = vector.GetValue(i);
                    }
                    // Example: column values 2, 5 and 8 give (5 - 2) / (8 - 2) = 0.5 for the
                    // middle vector. A constant column maps to 0.
                    normalized = maximum == minimum ? 0.0 : (currentVector.GetValue(i) - minimum) / (maximum - minimum);
                    minimum = double.MaxValue;
                    maximum = double.MinValue;

                    tempArr[i] = Math.Round(normalized,2);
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
