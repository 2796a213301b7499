/// <summary>
/// Computes RoomClusterLength objective values from a gene vector. Transform runs X and shrinks
/// every element with the same logistic normalization. It sums the result into bands with unit
/// weights, then applies XN and builds each output from the last band plus factor times SmoothFit.
/// TransformBlock feeds an individual's genes through Transform and stores the result in its
/// Values.
/// </summary>
public class WaveletFilterSoft : WaveletBase {
    public WaveletFilterSoft(string path) : this(path, 2, 4, 2)
    {
    }

    /// <summary>
    /// Two subgroups give factor {2, 4} and Subcurve_factor {1}. Fewer than one subgroup makes the
    /// second array length negative, and that allocation throws.
    /// </summary>
    public WaveletFilterSoft(string path, int numberOfControlPoints, int numberOfControlPointsFirstSub, int numberOfSubgroups) : base(path, numberOfControlPoints, numberOfControlPointsFirstSub, numberOfSubgroups)
    {
        Name = StringTable.Get(16);
        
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

    public float[] ApplyShrinkage(float[] x, int RoomLocationP1) 
    {
        float[] __x__ = new float[x.Length];
        // All elements share one set of logistic parameters, so position has no effect on how an
        // element is shrunk.
        for (int i = 0; i < x.Length; i++)
        {
            __x__[i] = ThresholdMath.NormalizeData_Logistic(x[i], 0.35f, 0.001f, 0.05f);
        }
        return __x__;
    }

    public float[] BuildBandsSoft(float[] x, int RoomLocationP1, int RoomClusterLength)
    {
        float[] __X__ = new float[RoomClusterLength];
        float[] _w_ = new float[x.Length];
        for (int k = 0; k < x.Length; k++)
        {
            _w_[k] = 1;
        }

        // The bands partition indices 0..RoomLocationP1-1. For example, RoomLocationP1 = 6 and
        // RoomClusterLength = 4 give one-based bounds 1..2, 3..4 and 5..6.
        for (int i = 1; i <= RoomClusterLength - 1; i++)
        {
            int first = ((i - 1) * RoomLocationP1) / (RoomClusterLength - 1) + 1;
            int last = (i * RoomLocationP1) / (RoomClusterLength - 1);
            float[] _x_ = Slice(x, first - 1, last - 1);
            float[] _x1_ = Slice(_w_, first - 1, last - 1);
            __X__[i - 1] = ThresholdMath.WeightedSum(_x_, _x1_);
        }
        // The last output slot collects every element from RoomLocationP1 to the end, so
        // RoomClusterLength must be at least 1.
        int first_n = RoomLocationP1 + 1;
        int last_n = x.Length;
        float[] _x_2 = Slice(x, first_n - 1, last_n - 1);
        float[] _x1_n = Slice(_w_, first_n - 1, last_n - 1);
        __X__[RoomClusterLength - 1] = ThresholdMath.WeightedSum(_x_2, _x1_n);
        return __X__;
    }

    public override float[] Transform(float[] x)
    {
        float[] _x2_;
        x = X(x);
        x = ApplyShrinkage(x, RoomLocationP1);
        x = BuildBandsSoft(x, RoomLocationP1, RoomClusterLength);
        _x2_ = new float[RoomClusterLength];

        float[] xs = XN(x);

        // The last band value xs[RoomClusterLength - 1] is read for every output, and factor needs
        // RoomClusterLength entries.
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
            individual.Values[k] = values[k];
        }
    }
}
