using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Class responsible for computing statistics from a collection
/// over different metrics. This includes median, quartiles,
/// Tukey whiskers and outlier filtering.
/// </summary>
public class Statistics
{
    /// <summary>
    /// Computes and returns the median of a collection.
    /// </summary>
    /// <param name="referenceCollection">The target collection to compute the median over.</param>
    /// <param name="doSort">Whether or not to first sort the collection.</param>
    /// <returns>The median value of the collection.</returns>
    public static double Median(List<double> referenceCollection, bool doSort = true)
    {
        // Retrieves the sorted list.
        var resultingCollection = Sorted(referenceCollection, doSort);

        // Compute the median over the list.
        var medianPosition = resultingCollection.Count;

        if (medianPosition % 2 != 0)
        {
            return resultingCollection[medianPosition / 2];
        }
        else return ((resultingCollection[medianPosition / 2 - 1] + resultingCollection[medianPosition / 2]) / 2);
    }

    /// <summary>
    /// Interquartile range function
    /// </summary>
    /// <param name="referenceCollection">The collection that serves as a reference to compute the IQR.</param>
    /// <returns>The difference between the upper and the lower quartile.</returns>
    public static double InterQuartileRange(List<double> referenceCollection)
    {
        var result = 0.0;

        if (referenceCollection.Count > 1)
        {
            var sortedReferenceCollection = new List<double>(referenceCollection);
            sortedReferenceCollection.Sort();

            var lowerQuartileMedian = LowerQuartile(sortedReferenceCollection, false);
            var upperQuartileMedian = UpperQuartile(sortedReferenceCollection, false);
            result = upperQuartileMedian - lowerQuartileMedian;
        }

        return result;
    }

    /// <summary>
    /// Lower Quartile Median function.
    /// </summary>
    /// <param name="referenceCollection">The collection that serves as a reference to compute the lower quartile median.</param>
    /// <param name="doSort">Whether or not to first sort the collection.</param>
    /// <returns>The median value of the lower quartile.</returns>
    public static double LowerQuartile(List<double> referenceCollection, bool doSort = true)
    {
        // Retrieves the sorted list.
        var resultingCollection = Sorted(referenceCollection, doSort);
        var halfSize = resultingCollection.Count;

        // gets the bottom half
        var halfCollection = resultingCollection.GetRange(0, halfSize / 2);
        return Median(halfCollection, false);
      
    }

    /// <summary>
    /// Upper Quartile Median function
    /// </summary>
    /// <param name="referenceCollection">The collection that serves as a reference to compute the upper quartile median.</param>
    /// <param name="doSort">Whether or not to first sort the collection.</param>
    /// <returns>The median value of the upper quartile.</returns>
    public static double UpperQuartile(List<double> referenceCollection, bool doSort = true)
    {
        // Retrieves the sorted list.
        var resultingCollection = Sorted(referenceCollection, doSort);
        var halfSize = resultingCollection.Count;


        if (halfSize % 2 != 0) //for odd numbers if the median number is removed from the second half of the set
        {
            var halfCollection = resultingCollection.GetRange(halfSize / 2 + 1, halfSize - (halfSize / 2 + 1));
            return Median(halfCollection, false);
        }
        else
        {
            var halfCollection = resultingCollection.GetRange(halfSize / 2, halfSize - (halfSize / 2));
            return Median(halfCollection, false);
        }
    }

    /// <summary>
    /// Computes and returns the lower Tukey whisker given the lower
    /// and the upper quartile. This is the smallest value of the
    /// collection that is not below the lower fence.
    /// </summary>
    /// <param name="medianLowerQuartile">The lower quartile median of a set of numbers.</param>
    /// <param name="medianUpperQuartile">The upper quartile median of a set of numbers.</param>
    /// <param name="referenceCollection">A reference collection.</param>
    /// <param name="doSort">Whether or not to sort the collection.</param>
    /// <returns>Returns the lower whisker of a collection.</returns>
    public static double LowerWhisker(double medianLowerQuartile, double medianUpperQuartile, List<double> referenceCollection, bool doSort = true)
    {
        var resultingCollection = Sorted(referenceCollection, doSort);

        var interquatileRange = medianUpperQuartile - medianLowerQuartile;

        var boundary = medianLowerQuartile - 1.5 * interquatileRange;

        var outlierIndex = resultingCollection.First(x => x >= boundary);

        return outlierIndex;
    }

    /// <summary>
    /// Computes and returns the upper Tukey whisker given the lower
    /// and the upper quartile. This is the largest value of the
    /// collection that is not above the upper fence.
    /// </summary>
    /// <param name="medianLowerQuartile">The lower quartile median of a set of numbers.</param>
    /// <param name="medianUpperQuartile">The upper quartile median of a set of numbers.</param>
    /// <param name="referenceCollection">A reference collection.</param>
    /// <param name="doSort">Whether or not to sort the collection.</param>
    /// <returns>Returns the upper whisker of a collection.</returns>
    public static double UpperWhisker(double medianLowerQuartile, double medianUpperQuartile, List<double> referenceCollection, bool doSort = true)
    {
        var resultingCollection = Sorted(referenceCollection, doSort);

        var interquatileRange = medianUpperQuartile - medianLowerQuartile;

        var boundary = medianUpperQuartile + 1.5 * interquatileRange;

        var outlierIndex = resultingCollection.Last(x => x <= boundary);

        return outlierIndex;
    }

    /// <summary>
    /// Fetches the outliers using the Tukey method, that is all the
    /// values lying outside the whiskers.
    /// </summary>
    /// <param name="medianLowerQuartile">The lower quartile median of a set of numbers.</param>
    /// <param name="medianUpperQuartile">The upper quartile median of a set of numbers.</param>
    /// <param name="referenceCollection">A reference collection.</param>
    /// <param name="doSort">Whether or not to sort the collection.</param>
    public static IEnumerable<double> Outliers(double medianLowerQuartile, double medianUpperQuartile, List<double> referenceCollection, bool doSort = true)
    {
        var resultingCollection = Sorted(referenceCollection, doSort);
        var lowerBoundary = LowerWhisker(medianLowerQuartile, medianUpperQuartile, resultingCollection, false);
        var upperBoundary = UpperWhisker(medianLowerQuartile, medianUpperQuartile, resultingCollection, false);
        return (from i in resultingCollection where (i < lowerBoundary || i > upperBoundary) select i);
    }

    private static List<double> Sorted(List<double> referenceCollection, bool doSort)
    {
        if (doSort)
        {
            var sortedCollection = new List<double>(referenceCollection);
            sortedCollection.Sort();
            return sortedCollection;
        }

        return referenceCollection;
    }

}
