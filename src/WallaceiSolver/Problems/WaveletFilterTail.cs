/// <summary>
/// Derives RoomClusterLength objective values from a gene vector. Transform runs X, then
/// ApplyTailAdjustTail rebiases every element except the last against the sum of the elements after
/// it. ApplyThresholdRange normalizes the first RoomLocationP1 elements with a logistic curve and
/// the rest with an S-curve. BuildBandsTail reduces each band with Table_pos_multiplication and a
/// count. XN and a per-band SmoothFit term give the outputs, which TransformBlock stores on the
/// individual.
/// </summary>
public class WaveletFilterTail : WaveletBase {
    public WaveletFilterTail(string path) : this(path, 2, 4, 2)
    {
    }

    /// <summary>
    /// factor becomes 2, 4, 6, ... and Subcurve_factor is all ones; two subgroups give {2, 4} and
    /// {1}.
    /// </summary>
    public WaveletFilterTail(string path, int numberOfControlPoints, int numberOfControlPointsFirstSub, int numberOfSubgroups) : base(path, numberOfControlPoints, numberOfControlPointsFirstSub, numberOfSubgroups)
    {
        Name = StringTable.Get(100);
        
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

    public float[] ApplyTailAdjustTail(float[] x, int RoomLocationP1)
    {
        float[] __x__ = new float[x.Length];
        float[] _w_ = new float[x.Length];
        for (int k = 0; k < _w_.Length; k++)
        {
            _w_[k] = 1;
        }
        // Each u comes from the original x[i+1..Length-1], so earlier adjustments never influence
        // later ones.
        for (int i = 0; i < x.Length - 1; i++)
        {
            int first = i + 1;
            int last = x.Length - 1;
            float[] _x0_ = Slice(x, first, last);
            float[] _w0_ = Slice(_w_, first, last);
            float u = ThresholdMath.WeightedSum(_x0_, _w0_);
            __x__[i] = ThresholdMath.ParameterBias(x[i], u, 0.019607844f, 0.02f, 50f);
        }
        // The last element has nothing after it to sum, so it is copied unchanged.
        __x__[x.Length - 1] = x[x.Length - 1];
        return __x__;
    }

    public float[] ApplyThresholdRange(float[] x, int RoomLocationP1)
    {
        float[] __x__ = new float[x.Length];
        // The two loops split at RoomLocationP1 and together write every index exactly once.
        for (int i = 0; i < RoomLocationP1; i++)
        {
            __x__[i] = ThresholdMath.NormalizeData_Logistic(x[i], 0.35f, 0.001f, 0.05f);
        }
        for (int i = RoomLocationP1; i < x.Length; i++)
        {
            __x__[i] = ThresholdMath.NormalizeData_SCurve(x[i], 30, 95, 0.35f);
        }
        return __x__;
    }

    public float[] BuildBandsTail(float[] x, int RoomLocationP1, int RoomClusterLength)
    {
        float[] __x__ = new float[RoomClusterLength];
        // Each leading band gets the count RoomLocationP1 / (RoomClusterLength - 1). For example,
        // 8 / 2 = 4 for bands at indices 0..3 and 4..7. The loop is skipped when RoomClusterLength
        // is 1.
        for (int i = 1; i <= RoomClusterLength - 1; i++)
        {
            int first = ((i - 1) * RoomLocationP1) / (RoomClusterLength - 1) + 1;
            int last = (i * RoomLocationP1) / (RoomClusterLength - 1);
            float[] _x_ = Slice(x, first - 1, last - 1);
            __x__[i - 1] = ThresholdMath.Table_pos_multiplication(_x_, RoomLocationP1 / (RoomClusterLength - 1));
        }
        int first_n = RoomLocationP1 + 1;
        int last_n = x.Length;
        // n is the number of elements from RoomLocationP1 to the end, the span the final slice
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
        x = ApplyTailAdjustTail(x, RoomLocationP1);
        x = ApplyThresholdRange(x, RoomLocationP1);
        x = BuildBandsTail(x, RoomLocationP1, RoomClusterLength);
        _x2_ = new float[RoomClusterLength];

        float[] xs = XN(x);

        // Output i combines the shared distanceScale * xs[RoomClusterLength - 1] with factor[i -
        // 1] * SmoothFit(xs, i), so factor needs RoomClusterLength entries.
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
        for (int k = 0; k < values.Length; k++)
        {
            // Only the first values.Length entries of individual.Values are overwritten.
            individual.Values[k] = values[k];
        }
    }
}
