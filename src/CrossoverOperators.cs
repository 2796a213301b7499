/*
 * Implements two two-parent crossover operators, a factory that builds optimizers by reflection,
 * and an evolutionary loop driven by random shuffling. Each operator's Operate casts its argument
 * to an Individual array and checks both parents' factory types against a static list. It then
 * builds two offspring from the parents and exchanges genetic material only when a random draw
 * falls below the probability. The binary operator makes one cut across the bit strings of all
 * genes laid end to end, while the permutation operator keeps a segment and fills the rest in the
 * other parent's order. RandomAlgorithm breeds each new population from a shuffled slice of
 * population plus archive.
 */
using System;
using System.Collections.Generic;

public class BinaryCrossoverOperator : Objective
{
  /// <summary>
  /// Set from configuration in the constructor; Operate reads it through .Value, so a missing entry
  /// makes Operate throw InvalidOperationException.
  /// </summary>
  private double? crossoverProbability;
  public BinaryCrossoverOperator(Dictionary<string, object> configParamDict) : base(configParamDict)
  {
    ConfigReader.ReadNullableDouble(configParamDict, StringTable.Get(3289), ref crossoverProbability);
  }

  /// <summary>
  /// Returns offspring built from p1 and p2; when the probability draw fails they are returned
  /// without any exchange.
  /// </summary>
  private Individual[] CrossAtOnePoint (double probability, Individual p1, Individual p2)
  {
    Individual[] offSprings = new Individual[2];
    offSprings[0] = new Individual(p1);
    offSprings[1] = new Individual(p2);
    
    try
    {
      if(RandomUtil.NextDouble() < probability){
        if( p1.Factory.GetType() == typeof(BinaryGeneFactory) || 
            p1.Factory.GetType() == typeof(BinaryRealFactory)) {
            //find random number within range
            int sum = 0, modulo;
            BinaryChromosome p1s, p2s;
            for (int i = 0; i <  p1.Genes.Length; i++){
              sum += ((BinaryChromosome)p1.Genes[i]).Length;
            }
            // Picks one global bit position, bounded by 0 and sum - 1, across all chromosomes laid
            // end to end.
            modulo = RandomUtil.NextInt(0, sum - 1);
            int geneIndex = 0, chr_index = ((BinaryChromosome)p1.Genes[geneIndex]).Length;
            //calculate chromozome index within range
            while(chr_index < modulo + 1){
              geneIndex++;
              chr_index += ((BinaryChromosome)p1.Genes[geneIndex]).Length;
            }
            // Converts the global position to a local one: continuing the example, mod_dif = 7 - 6
            // = 1 and index = 3 - 1 = 2, the third bit of gene 1.
            int mod_dif =  chr_index - modulo;
            int index = ((BinaryChromosome)p1.Genes[geneIndex]).Length - mod_dif;
            // The swap below works on these Copy() results, which then replace the cut gene in
            // both offspring.
            p1s = (BinaryChromosome)p1.Genes[geneIndex].Copy();
            p2s = (BinaryChromosome)p2.Genes[geneIndex].Copy();
            //cross the genes in the gene index
            for(int i = index; i < p1s.Length; i++){
              bool temp = p1s.InternalBitmap[i];
              p1s.InternalBitmap[i] = p2s.InternalBitmap[i];
              p2s.InternalBitmap[i] = temp;
            }
            offSprings[0].Genes[geneIndex] = p1s;
            offSprings[1].Genes[geneIndex] = p2s;
            //copy genes
            for(int i = geneIndex + 1; i < p1.Genes.Length; i++){
              offSprings[0].Genes[i] = p2.Genes[i].Copy();
              offSprings[1].Genes[i] = p1.Genes[i].Copy();
            }
            //rectifier
            for(int i = 0; i < offSprings[0].Genes.Length; i++)
            {
              ((BinaryChromosome)offSprings[0].Genes[i]).DecodeValue();
              ((BinaryChromosome)offSprings[1].Genes[i]).DecodeValue();

            }
          } else {
            // Path for integer genes, the only other accepted factory: from a random start gene to
            // the last one, the two offspring trade Value, giving a one-point cut at gene
            // granularity.
            int slice, temp;
            for(int i = RandomUtil.NextInt(0, p1.GetGeneCount() - 1); i < p1.GetGeneCount(); i++){
              slice = ((IntegerGene)p1.Genes[i]).Value;
              temp = ((IntegerGene)p2.Genes[i]).Value;
              ((IntegerGene)offSprings[0].Genes[i]).Value = temp;
              ((IntegerGene)offSprings[1].Genes[i]).Value = slice;
            }
        }
      }
    }
    catch (Exception){
      // Any failure inside the crossover, such as a cast on a gene of an unexpected type, is
      // written to the console and replaced by a new Exception naming this operator's type.
      Console.WriteLine(StringTable.Get(3285) + GetType().FullName + StringTable.Get(3363));
      throw new Exception(StringTable.Get(3388) + GetType().FullName + StringTable.Get(3363));
    }
    return offSprings;
  }

  public override object Operate(object p)
  {
    Individual[] originalparent = (Individual[])p;
    // Both parents must come from one of the factory types in legalTypes; otherwise a message is
    // printed and an exception thrown.
    if (!legalTypes.Contains(originalparent[0].Factory.GetType()) || !legalTypes.Contains(originalparent[1].Factory.GetType())) {
      Console.WriteLine(StringTable.Get(3342) + GetType().FullName + StringTable.Get(3332));
      throw new Exception(StringTable.Get(3345) + GetType().FullName + StringTable.Get(3332));
    }
    if (originalparent.Length < 2) {
      Console.WriteLine(StringTable.Get(3342) + GetType().FullName + StringTable.Get(3332));
      throw new Exception(StringTable.Get(3345) + GetType().FullName + StringTable.Get(3332));
    }
    Individual[] output = CrossAtOnePoint(crossoverProbability.Value, originalparent[0], originalparent[1]);
    // Clears ranking data on both offspring so values carried from the parents do not feed later
    // sorting.
    for (int i = 0; (i < output.Length); i++)
    {
      output[i].CrowdingDistance = 0.0;
      output[i].Rank = 0;
    }
    return output; //offspring
  }
  /// <summary>
  /// Accepted factories: the two binary ones take the bit-level path in CrossAtOnePoint,
  /// IntegerGeneFactory the gene-level path.
  /// </summary>
  private static readonly List<Type> legalTypes = new List<Type>() { typeof(BinaryGeneFactory), typeof(BinaryRealFactory), typeof(IntegerGeneFactory) };
}

public class PermutationCrossoverOperator : Objective
{
  private double? crossoverProbability;
  public PermutationCrossoverOperator(Dictionary<string, object> configParamDict) : base(configParamDict)
  {
    ConfigReader.ReadNullableDouble(configParamDict, StringTable.Get(3427), ref crossoverProbability);
  }

  /// <summary>
  /// Order crossover on the first gene only; p1 must come from PermutationGeneFactory or an
  /// exception is thrown.
  /// </summary>
  private Individual[] CrossPermutations (double probability, Individual p1, Individual p2)
  {
    Individual[] offSprings = new Individual[2];
    offSprings[0] = new Individual(p1);
    offSprings[1] = new Individual(p2);
    if (p1.Factory.GetType() != typeof(PermutationGeneFactory))
    {
      Console.WriteLine(StringTable.Get(3455) + GetType().FullName + StringTable.Get(3401));
      throw new Exception(StringTable.Get(3455) + GetType().FullName + StringTable.Get(3401));
    }
    if(RandomUtil.NextDouble() < probability){
      int length = ((PermutationGene)p1.Genes[0]).Length;
      int[] values1 = ((PermutationGene)p1.Genes[0]).Values;
      int[] values2 = ((PermutationGene)p2.Genes[0]).Values;
      // The offspring's own Values arrays: positions cut1..cut2 keep what each offspring inherited
      // from its own parent, and the rest are overwritten below.
      int[] child1 = ((PermutationGene)offSprings[0].Genes[0]).Values;
      int[] child2 = ((PermutationGene)offSprings[1].Genes[0]).Values;
      //pick two different cut points
      int cut1 = RandomUtil.NextInt(0, length - 1);
      int cut2 = RandomUtil.NextInt(0, length - 1);
      while (cut2 == cut1) {
        cut2 = RandomUtil.NextInt(0, length - 1);
      }
      // Orders the cuts so that cut1 < cut2, which the fill loops rely on.
      if (cut1 > cut2) {
        int swap = cut1;
        cut1 = cut2;
        cut2 = swap;
      }
      //fill the first child outside the cut with the order of the second parent
      int position = 0;
      // Example: parents [0,1,2,3,4] and [4,3,2,1,0], cuts 1 and 2, so child1 keeps {1,2};
      // scanning parent 2 writes 4 at 0, jumps past the segment to write 3 at 3, skips 2 and 1,
      // writes 0 at 4, giving [4,1,2,3,0].
      for (int i = 0; i < length; i++) {
        bool found = false;
        int value = values2[i];
        for (int j = cut1; j <= cut2; j++) {
          if (value == child1[j]) {
            found = true;
            break;
          }
        }
        if (!found) {
          // When the write position reaches the kept segment it jumps to just after cut2; with
          // cut1 = 0 this happens before the first write.
          if (position == cut1) {
            position = cut2 + 1;
          }
          child1[position++] = value;
        }
      }
      //fill the second child outside the cut with the order of the first parent
      position = 0;
      // Mirror of the loop above: child2 keeps its own segment and takes the remaining values in
      // the first parent's order.
      for (int i = 0; i < length; i++) {
        bool found = false;
        int value = values1[i];
        for (int j = cut1; j <= cut2; j++) {
          if (value == child2[j]) {
            found = true;
            break;
          }
        }
        if (!found) {
          if (position == cut1) {
            position = cut2 + 1;
          }
          child2[position++] = value;
        }
      }
    }
    return offSprings;
  }

  public override object Operate(object p)
  {
    Individual[] originalparent = (Individual[])p;
    if (!legalTypes.Contains(originalparent[0].Factory.GetType()) || !legalTypes.Contains(originalparent[1].Factory.GetType())) {
      Console.WriteLine(StringTable.Get(3418) + GetType().FullName + StringTable.Get(3412));
      throw new Exception(StringTable.Get(3418) + GetType().FullName + StringTable.Get(3412));
    }
    // The probability comes from GetParameter here, not from the crossoverProbability field filled
    // in the constructor.
    double probability = (double)GetParameter(StringTable.Get(3489));
    if (originalparent.Length < 2) {
      Console.WriteLine(StringTable.Get(3418) + GetType().FullName + StringTable.Get(3412));
      throw new Exception(StringTable.Get(3418) + GetType().FullName + StringTable.Get(3412));
    }
    return CrossPermutations(probability, originalparent[0], originalparent[1]); //offspring
  }
  private static readonly List<Type> legalTypes = new List<Type>() { typeof(PermutationGeneFactory) };
}

public static class OperatorFactory
{
  /// <summary>
  /// Builds an assembly-qualified type name from a fixed prefix, the class name, a separator and
  /// the file, then calls the type's constructor that takes a GenomeDescriptor. Type.GetType
  /// returns null for an unknown name, which makes CreateInstance throw; that failure, like any
  /// other here, becomes one generic exception.
  /// </summary>
  public static OptimizerBase CreateOperator(string file,string Nameofclass, GenomeDescriptor parameter)
  {
    string assemblyQualifiedName = (StringTable.Get(3517) + (Nameofclass + (StringTable.Get(3480) + file)));
    try
    {
      return (OptimizerBase)Activator.CreateInstance(Type.GetType(assemblyQualifiedName), new object[] { parameter });
    }
    catch (Exception){
      throw new Exception(StringTable.Get(3486));
    }
  }
}

public class RandomAlgorithm : OptimizerBase
{
  /// <summary>
  /// With the value 1 each do-while below runs selection once per parent; a larger value redraws
  /// and keeps only the last pick.
  /// </summary>
  public static readonly int SelectionRepeats = 1;

  public RandomAlgorithm(GenomeDescriptor descriptor) : base(descriptor)
  {
  }

  public override RecordList Solve()
  {
    int populationSize = -1;
    int archiveSize = -1;
    int maxEvaluations = -1;
    ConfigReader.ReadInt(Parameters, StringTable.Get(3568), ref populationSize);
    ConfigReader.ReadInt(Parameters, StringTable.Get(3521), ref archiveSize);
    ConfigReader.ReadInt(Parameters, StringTable.Get(3549), ref maxEvaluations);
    Objective crossover = Objectives[StringTable.Get(12846)];
    Objective mutation = Objectives[StringTable.Get(12836)];
    Objective selection = Objectives[StringTable.Get(12851)];
    RecordList population = new RecordList(populationSize);
    RecordList archive = new RecordList(archiveSize);
    int evaluations = 0;
    for (int i = 0; i < populationSize; i++)
    {
      Individual individual = new Individual(Descriptor);
      Descriptor.Evaluate(individual);
      Descriptor.EvaluateConstraints(individual);
      evaluations++;
      population.TryAdd(individual);
    }
    while (evaluations < maxEvaluations)
    {
      // Each generation merges population and archive, shuffles them, and keeps the first
      // archiveSize members as the new archive that parents are selected from.
      PopulationRandomiser randomiser = new PopulationRandomiser(population.Combine(archive));
      randomiser.Shuffle();
      archive = randomiser.Take(archiveSize);
      RecordList offspring = new RecordList(populationSize);
      Individual[] parents = new Individual[2];
      // Only the first child is mutated, evaluated and kept. The inner loop does not check
      // maxEvaluations, so a generation always fills its offspring even past the budget.
      while (offspring.GetCount() < populationSize)
      {
        int repeat = 0;
        do
        {
          repeat++;
          parents[0] = (Individual)selection.Operate(archive);
        } while (repeat < SelectionRepeats);
        repeat = 0;
        do
        {
          repeat++;
          parents[1] = (Individual)selection.Operate(archive);
        } while (repeat < SelectionRepeats);
        Individual[] children = (Individual[])crossover.Operate(parents);
        mutation.Operate(children[0]);
        Descriptor.Evaluate(children[0]);
        Descriptor.EvaluateConstraints(children[0]);
        offspring.TryAdd(children[0]);
        evaluations++;
      }
      population = offspring;
    }
    // The answer is the first non-dominated front of the archive, not of the last population.
    FrontSplitter splitter = new FrontSplitter(archive);
    Result = splitter.GetFront(0);
    return Result;
  }
}
