/*
 * Turns a gene vector into RoomClusterLength objective values through Transform. After X, the
 * elements from RoomLocationP1 on are normalized, and ReconstructInterleaved folds that tail
 * pairwise into its first half. BuildDetailBands then sums the leading part into bands and only
 * the compacted half into the last band. The closing loop uses LinearFit where the other filters
 * here use SmoothFit, and only the first Subcurve_factor entry is set to 1. TransformBlock copies
 * the result into the individual.
 */
using System;

public class WaveletFilterSparse : WaveletBase {
    public WaveletFilterSparse(string path) : this(path, 2, 4, 2)
    {
    }

    public WaveletFilterSparse(string path, int numberOfControlPoints, int numberOfControlPointsFirstSub, int numberOfSubgroups) : base(path, numberOfControlPoints, numberOfControlPointsFirstSub, numberOfSubgroups)
    {
        Name = StringTable.Get(26);
        
        factor = new int[numberOfSubgroups];
        for (int i = 0; i < numberOfSubgroups; i++)
        {
            factor[i] = 2 * (i + 1);
        }

        Subcurve_factor = new int[numberOfSubgroups - 1];
        // The guard skips the write when numberOfSubgroups is 1 and Subcurve_factor is empty. With
        // three subgroups the array ends as {1, 0}.
        if (numberOfSubgroups > 1)
        {
            Subcurve_factor[0] = 1;
        }
        for (int i = 1; i < numberOfSubgroups - 1; i++)
        {
            Subcurve_factor[i] = 0;
        }
    }

    public float[] ThresholdLeadingCopy(float[] x, int RoomLocationP1)
    {
        float[] _x_ = new float[x.Length];
        // The leading RoomLocationP1 elements keep their values; only the tail is normalized
        // before pairing.
        Array.Copy(x, 0, _x_, 0, RoomLocationP1);
        for (int index = RoomLocationP1; index < x.Length; ++index)
            _x_[index] = ThresholdMath.NormalizeDataMinMax(x[index], 0.35f);
        return _x_;
    }

    public float[] ReconstructInterleaved(float[] x, int RoomLocationP1)
    {
        float[] _x_ = new float[x.Length];
        Array.Copy(x, 0, _x_, 0, RoomLocationP1);
        int n = x.Length - RoomLocationP1;
        // Each pair of tail elements folds into one slot. With RoomLocationP1 = 4 and Length 10, n
        // = 6 and k runs 5..7. Indices 4,5 go to slot 4, indices 6,7 to slot 5, and indices 8,9 to
        // slot 6. Slots 7..9 stay 0, and when n is odd the final element is left out.
        for (int k = RoomLocationP1 + 1; k <= RoomLocationP1 + n / 2; k++)
        {
            int first = RoomLocationP1 + (k - RoomLocationP1) * 2 - 1;
            int last = RoomLocationP1 + (k - RoomLocationP1) * 2;
            // The pair is read from x, not from _x_, so writing slot k - 1 cannot disturb a pair
            // still to be read.
            float[] _dx_ = Slice(x, first - 1, last - 1);
            _x_[k - 1] = ThresholdMath.Table_pos_multiplication(_dx_, 2);
        }
        return _x_;
    }

    public float[] BuildDetailBands(float[] x, int RoomLocationP1, int RoomClusterLength)
    {
        float[] __X__ = new float[RoomClusterLength];
        float[] _x_ = new float[x.Length];
        for (int k = 0; k < x.Length; k++)
        {
            _x_[k] = 1;
        }
        for (int k = 1; k <= RoomClusterLength - 1; k++)
        {
            int first = ((k - 1) * RoomLocationP1) / (RoomClusterLength - 1) + 1;
            int last = (k * RoomLocationP1) / (RoomClusterLength - 1);
            float[] _x0_ = Slice(x, first - 1, last - 1);
            float[] _x1_ = Slice(_x_, first - 1, last - 1);
            __X__[k - 1] = ThresholdMath.WeightedSum(_x0_, _x1_);
        }
        // The last band covers only the n / 2 compacted slots, which are indices 4..6 in the
        // example above. This keeps the zero-filled remainder out of the sum.
        int n = x.Length - RoomLocationP1;
        int first_n = RoomLocationP1 + 1;
        int last_n = RoomLocationP1 + n / 2;
        float[] _x0_n = Slice(x, first_n - 1, last_n - 1);
        float[] _x1_n = Slice(_x_, first_n - 1, last_n - 1);
        __X__[RoomClusterLength - 1] = ThresholdMath.WeightedSum(_x0_n, _x1_n);
        return __X__;
    }

    public override float[] Transform(float[] x)
    {
        float[] _x1_ = X(x);
        float[] _x2_;
        _x1_ = ThresholdLeadingCopy(_x1_, RoomLocationP1);
        _x1_ = ReconstructInterleaved(_x1_, RoomLocationP1);
        _x1_ = BuildDetailBands(_x1_, RoomLocationP1, RoomClusterLength);
        _x2_ = new float[RoomClusterLength];
        float[] xs = XN(_x1_);
        for (int i = 1; i < RoomClusterLength + 1; i++)
        {
            // factor[i - 1] requires numberOfSubgroups to be at least RoomClusterLength.
            _x2_[i - 1] = distanceScale * xs[RoomClusterLength - 1] + factor[i - 1] * SignalStats.LinearFit(xs, i);
        }
        return _x2_;
    }
    
    public override void TransformBlock(Individual individual)
    {
        float[] genes = GeneValues(individual.Genes);
        float[] values = Transform(genes);
        for (int k = 0; k < values.Length; k++)
        {
            individual.Values[k] = values[k];
        }
    }
}
