using System;
using System.Linq;
using Xunit;

/// <summary>
/// A descriptor of a given gene count, objective count and bounds, whose genes come from the given factory.
/// </summary>
public class TestProblem : GenomeDescriptor
{
    public TestProblem(int genes, int objectives, double lower, double upper, Func<GenomeDescriptor, Processor> factory)
    {
        GeneCount = genes;
        ObjectiveCount = objectives;
        LowerBounds = Enumerable.Repeat(lower, genes).ToArray();
        UpperBounds = Enumerable.Repeat(upper, genes).ToArray();
        Factory = factory(this);
    }

    public override void Evaluate(Individual individual)
    {
    }
}

public class GenomeTests
{
    private static string Genes(Individual individual)
    {
        return string.Join(",", individual.Genes.Select(g => g.ToString()));
    }

    [Fact]
    public void EachFactoryCreatesGenesInsideTheBoundsAndACopyKeepsThem()
    {
        var factories = new Func<GenomeDescriptor, Processor>[]
        {
            d => new DoubleGeneFactory(d), d => new IntegerGeneFactory(d), d => new BinaryRealFactory(d),
            d => new CountedGeneFactory(d), d => new SingleValueFactory(d), d => new MixedGeneFactory(d, 2, 2),
            d => new PairedGeneFactory(d, 4, 8),
        };
        foreach (var factory in factories)
        {
            var individual = new Individual(new TestProblem(4, 2, -3, 5, factory));
            var reader = new GeneValueReader(individual);
            Assert.Equal(4, reader.GetCount());
            for (int i = 0; i < 4; i++)
            {
                Assert.InRange(reader.GetValue(i), -3, 5);
            }
            var copy = new Individual(individual);
            Assert.Equal(Genes(individual), Genes(copy));
            Assert.NotSame(individual.Genes[0], copy.Genes[0]);
        }

        var integers = new Individual(new TestProblem(3, 2, -3, 5, d => new IntegerGeneFactory(d)));
        var integerCopy = (IntegerGene)new Individual(integers).Genes[1];
        Assert.Equal(((IntegerGene)integers.Genes[1]).Value, integerCopy.Value);
        Assert.Equal(-3, integerCopy.Minimum);
        Assert.Equal(5, integerCopy.Maximum);

        var bits = new Individual(new TestProblem(3, 2, 0, 1, d => new BinaryGeneFactory(d)));
        Assert.Equal(48, bits.CountBinaryBits());
        Assert.Equal(Genes(bits), Genes(new Individual(bits)));

        var order = new Individual(new TestProblem(1, 2, 0, 1, d => new PermutationGeneFactory(d)));
        Assert.Equal(Enumerable.Range(0, 16), ((PermutationGene)order.Genes[0]).Values.OrderBy(v => v));
        Assert.Equal(Genes(order), Genes(new Individual(order)));
    }

    [Fact]
    public void BinaryRealGeneEncodesAndDecodesAValue()
    {
        var gene = new BinaryRealGene(10, 0, 1023);
        gene.EncodeValue(0);
        Assert.Equal(0, gene.Value);
        gene.EncodeValue(300);
        Assert.Equal(300, gene.Value, 9);
        Assert.Equal("0011010010", new BinaryChromosome(gene).ToString());
        gene.EncodeValue(5000);
        Assert.Equal(1023, gene.Value, 9);

        var copy = (BinaryRealGene)gene.Copy();
        copy.InternalBitmap.Clear(0);
        copy.DecodeValue();
        Assert.Equal(1022, copy.Value, 9);
        Assert.Equal(1023, gene.Value, 9);

        var fine = new BinaryRealGene(BinaryRealGene.DefaultPrecision, 0, 1);
        fine.EncodeValue(0.3);
        Assert.Equal(0.3, fine.Value, 6);
    }
}
