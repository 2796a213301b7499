/*
 * Converts a gene vector into RoomClusterLength objective values. Transform runs X, keeps the
 * first RoomLocationP1 elements and normalizes the rest. BuildBandsHalf then reduces each band
 * with Table_pos_multiplication and a count argument instead of a weighted sum. The XN output
 * yields one value per band, and TransformBlock copies those values into the individual.
 */
using System;

public class WaveletFilterHalf : WaveletBase {
    public WaveletFilterHalf(string path) : this(path, 2, 4, 2)
    {
    }

    public WaveletFilterHalf(string path, int numberOfControlPoints, int numberOfControlPointsFirstSub, int numberOfSubgroups) : base(path, numberOfControlPoints, numberOfControlPointsFirstSub, numberOfSubgroups)
    {
        Name = StringTable.Get(107);
        
        // With two subgroups factor is {2, 4}, and Subcurve_factor holds numberOfSubgroups - 1
        // ones.
        factor = new int[numberOfSubgroups];
        for (int i = 0; i < numberOfSubgroups; i++)
        {
            factor[i] = 2 * (i + 1);
        }
        
        Subcurve_factor = new int[numberOfSubgroups - 1];
        for (int i = 0; i < numberOfSubgroups - 1; i++)
        {
            Subcurve_factor[i] = 1;
        }
    }
    
    public float[] ThresholdLeadingCopyHalf(float[] x, int RoomLocationP1)
    {
        float[] _x_ = new float[x.Length];
        // The leading RoomLocationP1 elements are copied as they are; only later indices go
        // through NormalizeDataMinMax.
        Array.Copy(x, 0, _x_, 0, RoomLocationP1);
        for (int index = RoomLocationP1; index < x.Length; ++index)
            _x_[index] = ThresholdMath.NormalizeDataMinMax(x[index], 0.35f);
        return _x_;
    }

    public float[] BuildBandsHalf(float[] x, int RoomLocationP1, int RoomClusterLength)
    {
        float[] __x__ = new float[RoomClusterLength];

        // Each leading band passes RoomLocationP1 / (RoomClusterLength - 1) as its count.
        // RoomLocationP1 = 8 and RoomClusterLength = 3 give 4, matching bands at indices 0..3 and
        // 4..7. The loop is skipped when RoomClusterLength is 1.
        for (int i = 1; i <= RoomClusterLength - 1; i++)
        {
            int first = ((i - 1) * RoomLocationP1) / (RoomClusterLength - 1) + 1;
            int last = (i * RoomLocationP1) / (RoomClusterLength - 1);
            float[] _x_ = Slice(x, first - 1, last - 1);
            __x__[i - 1] = ThresholdMath.Table_pos_multiplication(_x_, RoomLocationP1 / (RoomClusterLength - 1));
        }
        int first_n = RoomLocationP1 + 1;
        int last_n = x.Length;
        // n counts the elements from RoomLocationP1 to the end, the same span the final slice
        // takes.
        int n = x.Length - RoomLocationP1;
        float[] _x_2 = Slice(x, first_n - 1, last_n - 1);
        __x__[RoomClusterLength - 1] = ThresholdMath.Table_pos_multiplication(_x_2, n);
        return __x__;
    }

    public override float[] Transform(float[] x)
    {
        float[] _x2_;
        x = X(x);
        x = ThresholdLeadingCopyHalf(x, RoomLocationP1);
        x = BuildBandsHalf(x, RoomLocationP1, RoomClusterLength);

        _x2_ = new float[RoomClusterLength];

        float[] xs = XN(x);

        // factor is indexed once per output, so numberOfSubgroups must be at least
        // RoomClusterLength.
        for (int i = 1; i < RoomClusterLength + 1; i++)
        {
            _x2_[i - 1] = distanceScale * xs[RoomClusterLength - 1] + factor[i - 1] * SignalStats.SmoothFit(xs, i);
        }
        return _x2_;
    }
    
    public override void TransformBlock(Individual individual)
    {
        float[] genes = GeneValues(individual.Genes);
        float[] values = Transform(genes);
        for (int k = 0; k < values.Length; k++)
        {
            // Slots of individual.Values beyond values.Length are left as they were.
            individual.Values[k] = values[k];
        }
    }
}
