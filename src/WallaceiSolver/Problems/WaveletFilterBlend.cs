/*
 * Maps a gene vector to RoomClusterLength objective values through the fixed chain in Transform.
 * After X, ApplyTailAdjust rebiases each element before RoomLocationP1 against the unit-weight sum
 * of everything after it. ThresholdLeadingCopyBlend then normalizes only the remaining elements,
 * so the two steps touch separate ranges. BuildBandsBlend folds the result into band sums, XN
 * processes them, and the closing loop builds one value per band. TransformBlock runs this on an
 * individual's genes and writes the values back.
 */
using System;

public class WaveletFilterBlend : WaveletBase {
    public WaveletFilterBlend(string path) : this(path, 2, 4, 2)
    {
    }

    /// <summary>
    /// The short constructor passes two subgroups, which gives factor {2, 4} and Subcurve_factor
    /// {1}. Fewer than one subgroup makes the second array length negative, and that allocation
    /// throws.
    /// </summary>
    public WaveletFilterBlend(string path, int numberOfControlPoints, int numberOfControlPointsFirstSub, int numberOfSubgroups) : base(path, numberOfControlPoints, numberOfControlPointsFirstSub, numberOfSubgroups)
    {
        Name = StringTable.Get(110);
        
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

    public float[] ApplyTailAdjust(float[] x, int RoomLocationP1)
    {
        float[] __x__ = new float[x.Length];
        float[] _w_ = new float[x.Length];
        for (int k = 0; k < _w_.Length; k++)
        {
            _w_[k] = 1;
        }
        // Each u comes from the original x[i+1..Length-1], not from already adjusted values, so no
        // iteration depends on an earlier one.
        for (int i = 0; i < RoomLocationP1; i++)
        {
            int first = i + 1;
            int last = x.Length - 1;
            float[] _x0_ = Slice(x, first, last);
            float[] _w0_ = Slice(_w_, first, last);
            float u = ThresholdMath.WeightedSum(_x0_, _w0_);
            __x__[i] = ThresholdMath.ParameterBias(x[i], u, 0.019607844f, 0.02f, 50f);
        }
        // Elements from RoomLocationP1 onward pass through unchanged here; the next step
        // normalizes exactly that range.
        Array.Copy(x, RoomLocationP1, __x__, RoomLocationP1, x.Length - RoomLocationP1);
        return __x__;
    }

    public float[] ThresholdLeadingCopyBlend(float[] x, int RoomLocationP1)
    {
        float[] _x_ = new float[x.Length];
        Array.Copy(x, 0, _x_, 0, RoomLocationP1);
        for (int index = RoomLocationP1; index < x.Length; ++index)
            _x_[index] = ThresholdMath.NormalizeDataMinMax(x[index], 0.35f);
        return _x_;
    }

    public float[] BuildBandsBlend(float[] x, int RoomLocationP1, int RoomClusterLength)
    {
        float[] __x__ = new float[RoomClusterLength];
        float[] _w_ = new float[x.Length];
        for (int k = 0; k < x.Length; k++)
        {
            _w_[k] = 1;
        }

        // The bands split indices 0..RoomLocationP1-1 with no gap, because each first is the
        // previous last plus one. With RoomLocationP1 = 8 and RoomClusterLength = 3, band 1 covers
        // indices 0..3 and band 2 covers 4..7. The loop does not run when RoomClusterLength is 1,
        // so the division never sees zero.
        for (int i = 1; i <= RoomClusterLength - 1; i++)
        {
            int first = ((i - 1) * RoomLocationP1) / (RoomClusterLength - 1) + 1;
            int last = (i * RoomLocationP1) / (RoomClusterLength - 1);
            float[] _x_ = Slice(x, first - 1, last - 1);
            float[] _x1_ = Slice(_w_, first - 1, last - 1);
            __x__[i - 1] = ThresholdMath.WeightedSum(_x_, _x1_);
        }
        // The final slot sums the whole tail from RoomLocationP1 to the end, which is indices
        // 8..Length-1 in that example.
        int first_n = RoomLocationP1 + 1;
        int last_n = x.Length;
        float[] _x_2 = Slice(x, first_n - 1, last_n - 1);
        float[] _x1_n = Slice(_w_, first_n - 1, last_n - 1);
        __x__[RoomClusterLength - 1] = ThresholdMath.WeightedSum(_x_2, _x1_n);
        return __x__;
    }

    public override float[] Transform(float[] x)
    {
        float[] _x2_;
        x = X(x);
        x = ApplyTailAdjust(x, RoomLocationP1);
        x = ThresholdLeadingCopyBlend(x, RoomLocationP1);
        x = BuildBandsBlend(x, RoomLocationP1, RoomClusterLength);
        _x2_ = new float[RoomClusterLength];

        float[] xs = XN(x);

        // factor[i - 1] needs RoomClusterLength to be no larger than numberOfSubgroups. With
        // factor {2, 4}, output 0 is distanceScale*xs[1] + 2*SmoothFit(xs, 1) and output 1 is
        // distanceScale*xs[1] + 4*SmoothFit(xs, 2).
        for (int i = 1; i < RoomClusterLength + 1; i++)
        {
            _x2_[i - 1] = distanceScale * xs[RoomClusterLength - 1] + factor[i - 1] * SignalStats.SmoothFit(xs, i);
        }
        return _x2_;
    }
    
    public override void TransformBlock(Individual individual)
    {
        var genes = GeneValues(individual.Genes);
        float[] values = Transform(genes);
        // Only the first values.Length slots of individual.Values are overwritten, so that array
        // must hold at least RoomClusterLength entries.
        for (int k = 0; k < values.Length; k++)
        {
            individual.Values[k] = values[k];
        }
    }
}
