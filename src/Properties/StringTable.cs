using System.Collections.Generic;

/// <summary>
/// The texts of the numbered string look-ups.
/// </summary>
public static class StringTable
{
    private static readonly Dictionary<int, string> texts = new Dictionary<int, string>
    {
        // distance report of the hierarchical clustering
        { 4673, ";0" },
        { 4678, ";" },
        { 4681, "C" },
        { 4707, "Cluster" },
        { 4724, "\n" },
        { 4734, ";C" },
        // icons
        { 20233, "Image1" },
        { 20247, "Image3" },
        { 20248, "Image2" },
        { 20271, "WALLACEI.Properties.Resources" },
        { 20295, "Image6" },
        { 20296, "Image5" },
        { 20306, "Image7" },
        { 20325, "Image4" },
        { 20397, "Image8" },
        { 20403, "Image9" },
        // window view: key of the BackgroundWorker resource in WallaceiWindow.xaml
        { 23495, "backgroundWorker" },
    };

    public static string Get(int id)
    {
        return texts[id];
    }
}
