/// <summary>
/// Abstract base for value producers: subclasses implement CreateValues, the constructor stores the
/// shared GenomeDescriptor, and CloneAll fills a new array from each parent's Copy.
/// </summary>
public abstract class Processor
{
    #region props
    public abstract Value[] CreateValues();
    public GenomeDescriptor Context { get; set; }
    #endregion //end of props

    public Processor(GenomeDescriptor context)
    {
        this.Context = context;
    }

    public virtual Value[] CloneAll(Value[] parents)
    {
        Value[] copies = new Value[parents.Length];
        for (int i = 0; i < parents.Length; i++)
        {
            copies[i] = parents[i].Copy();
        }
        return copies;
    }
}//end of Processor
