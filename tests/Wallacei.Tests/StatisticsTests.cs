using System.Collections.Generic;
using System.Linq;
using Xunit;

public class StatisticsTests
{
    [Fact]
    public void MedianAndQuartilesOfOddAndEvenCounts()
    {
        var odd = new List<double> { 9, 1, 7, 3, 5, 11, 13 };
        Assert.Equal(7, Statistics.Median(odd));
        Assert.Equal(3, Statistics.LowerQuartile(odd));
        Assert.Equal(11, Statistics.UpperQuartile(odd));
        var even = new List<double> { 4, 1, 3, 2 };
        Assert.Equal(2.5, Statistics.Median(even));
        Assert.Equal(1.5, Statistics.LowerQuartile(even));
        Assert.Equal(3.5, Statistics.UpperQuartile(even));
        Assert.Equal(2, Statistics.InterQuartileRange(even));
        Assert.Equal(0, Statistics.InterQuartileRange(new List<double> { 5 }));
    }

    [Fact]
    public void TukeyWhiskersAndOutliers()
    {
        var values = new List<double> { 1, 2, 3, 4, 5, 6, 7, 8, 40, -30 };
        double lower = Statistics.LowerQuartile(values);
        double upper = Statistics.UpperQuartile(values);
        Assert.Equal(2, lower);
        Assert.Equal(7, upper);
        Assert.Equal(1, Statistics.LowerWhisker(lower, upper, values));
        Assert.Equal(8, Statistics.UpperWhisker(lower, upper, values));
        Assert.Equal(new double[] { -30, 40 }, Statistics.Outliers(lower, upper, values).ToArray());
    }
}
