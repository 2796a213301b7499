using System;
using System.Linq;

public static class Distances
{
    // Euclidean
    // https://stackoverflow.com/questions/9337332/c-sharp-finding-euclidean-distance-between-two-arrays-of-points-points-are-stro
    public static double EuclideanDistance(double[] a, double[] b)
    {
        // Empty arrays of equal length skip the loop and return 0.
        double sum = 0;
        // Checks to ensure that both sets of points are the same length.
        if (a.Length != b.Length) { 
            throw new ArgumentException("Number of Dimensions must be consistent"); 
        }

        // Calculates euclidian distance between points.
        for (int i = 0; i < a.Length; i++) {
            double d = a[i] - b[i];
            sum += d * d; 
        }
        return Math.Sqrt(sum);
    }

    /// <summary>
    /// Both points are converted to arrays first. If they have different numbers of values,
    /// EuclideanDistance throws ArgumentException.
    /// </summary>
    public static double Distance(DataPoint a, DataPoint b)
    {
        
        double[] aArr = a.ToArray();
        double[] bArr = b.ToArray();
        return Distances.EuclideanDistance(aArr,bArr);
    }
}
