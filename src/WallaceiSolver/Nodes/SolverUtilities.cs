using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The one random number source of the optimisation library.
/// </summary>
public static class RandomUtil
{
    private static Random random = new Random();

    public static void SetSeed(int seed)
    {
        random = new Random(seed);
    }

    public static double NextDouble()
    {
        return random.NextDouble();
    }

    /// <summary>
    /// A whole number between min and max, both included.
    /// </summary>
    public static int NextInt(int min, int max)
    {
        return (int)(min + Math.Floor(random.NextDouble() * ((long)max - min + 1)));
    }

    public static double NextInRange(double min, double max)
    {
        return min + random.NextDouble() * (max - min);
    }
}

public static class ArrayShuffler
{
    public static void Shuffle<T>(T[] items)
    {
        for (int i = items.Length - 1; i > 0; i--)
        {
            int j = RandomUtil.NextInt(0, i);
            T swap = items[i];
            items[i] = items[j];
            items[j] = swap;
        }
    }
}

/// <summary>
/// Reads and writes the real value of each gene of an individual, whatever its gene kind:
/// the elements of an array gene, or one value per double, integer or binary-real gene.
/// </summary>
public class GeneValueReader
{
    private Individual individual;

    public GeneValueReader(Individual individual)
    {
        this.individual = individual;
    }

    public int GetCount()
    {
        CountedGene array = individual.Genes[0] as CountedGene;
        if (array != null)
        {
            return array.Values.Length;
        }
        return individual.Genes.Length;
    }

    public double GetValue(int index)
    {
        CountedGene array = individual.Genes[0] as CountedGene;
        if (array != null)
        {
            return array.Values[index];
        }
        Value gene = individual.Genes[index];
        if (gene is DoubleGene)
        {
            return ((DoubleGene)gene).Value;
        }
        if (gene is IntegerGene)
        {
            return ((IntegerGene)gene).Value;
        }
        return ((BinaryRealGene)gene).Value;
    }

    public void SetValue(int index, double value)
    {
        CountedGene array = individual.Genes[0] as CountedGene;
        if (array != null)
        {
            array.Values[index] = array is FullGene ? Math.Round(value) : value;
            return;
        }
        Value gene = individual.Genes[index];
        if (gene is DoubleGene)
        {
            ((DoubleGene)gene).Value = value;
        }
        else if (gene is IntegerGene)
        {
            ((IntegerGene)gene).Value = (int)Math.Round(value);
        }
        else
        {
            ((BinaryRealGene)gene).EncodeValue(value);
        }
    }
}

/// <summary>
/// Reads the settings of an optimiser or operator from its parameter dictionary: a value
/// that is not there leaves the variable as it was.
/// </summary>
public static class ConfigReader
{
    public static void ReadInt(Dictionary<string, object> parameters, string key, ref int value)
    {
        object found;
        if (parameters != null && parameters.TryGetValue(key, out found))
        {
            value = Convert.ToInt32(found);
        }
    }

    public static void ReadDouble(Dictionary<string, object> parameters, string key, ref double value)
    {
        object found;
        if (parameters != null && parameters.TryGetValue(key, out found))
        {
            value = Convert.ToDouble(found);
        }
    }

    public static void ReadNullableDouble(Dictionary<string, object> parameters, string key, ref double? value)
    {
        object found;
        if (parameters != null && parameters.TryGetValue(key, out found))
        {
            value = found == null ? (double?)null : Convert.ToDouble(found);
        }
    }

    public static void ReadExperiment(Dictionary<string, object> parameters, string key, ref Experiment value)
    {
        object found;
        if (parameters != null && parameters.TryGetValue(key, out found))
        {
            value = (Experiment)found;
        }
    }

    public static double ParseDouble(string text)
    {
        return double.Parse(text, CultureInfo.InvariantCulture);
    }
}
