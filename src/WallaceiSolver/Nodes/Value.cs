/*
 * Abstract base for gene values: subclasses supply Copy, and three untyped object slots carry
 * extra data.
 */
using System;

public abstract class Value
{
    #region props
    public abstract Value Copy();
    public object Metadata { get; set; }
    public object Attachment { get; set; }
    public object Annotation { get; set; }
    public System.Type RuntimeType()
    {
        return this.GetType();
    }
    #endregion //end of props
}//end of Value
