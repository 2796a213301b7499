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
        // step 2: GalapagosRandomizeComponent
        { 11307, "R" },
        { 11308, "Set to True to give the marked genes new random values" },
        { 11429, "Random" },
        { 11449, "_" },
        { 11452, "f519a0a2-3795-4d27-b35f-46e4ca3e432b" },
        { 11918, "Wallacei Randomize" },
        { 12007, "Gives a new random value inside its range to every gene list named Random... and every slider named Random_..." },
        { 12008, "Randomize" },
        { 12250, "Randomize" },
        { 12277, "Main" },
        { 12286, "Wallacei" },
        // step 2: GridLabelComponent
        { 20552, "X Distance" },
        { 20645, "Spacing of the grid along X (default: the diagonal of the first case's geometry)" },
        { 20652, "X" },
        { 20688, "Spacing of the grid along Y (default: the diagonal of the first case's geometry)" },
        { 20703, "Y" },
        { 20731, "Y Distance" },
        { 20758, "Text Height" },
        { 20836, "H" },
        { 20850, "Height of the labels (default: the diagonal / 40)" },
        { 20871, "0: geometry and meshes, 1: geometry only, 2: meshes only, 3: neither" },
        { 20879, "M" },
        { 20926, "Output Mode" },
        { 21069, "Grid Label" },
        { 21081, "Lays the cases out on a square grid and labels each with its path, values, data and series" },
        { 21112, "Wallacei Grid Label" },
        { 21189, "Values" },
        { 21192, "Analysis" },
        { 21206, "Number values of each case, on the case's path {a;b}" },
        { 21233, "Wallacei" },
        { 21314, "Further data listed under each case (optional)" },
        { 21327, "Data" },
        { 21448, "One geometry tree per case, each on its own path {a;b}" },
        { 21480, "Geometry Trees" },
        { 21500, "GT" },
        { 21515, "Case " },
        { 21517, ";" },
        { 21531, "Cases: " },
        { 21573, "Series " },
        { 21577, "Data " },
        { 21591, "caebc292-dad0-49ea-ac38-95936e121732" },
        { 21618, "Value " },
        { 21621, ": " },
        { 21627, ", value paths: " },
        { 22043, "Values" },
        { 22112, "V" },
        { 22129, "Number values of each case" },
        { 22149, "D" },
        { 22168, "Further data of each case" },
        { 22198, "Data" },
        { 22215, "Geometry" },
        { 22297, "Meshes" },
        { 22309, "Geometry moved onto the grid" },
        { 22312, "G" },
        { 22343, "Series" },
        { 22375, "Meshes moved onto the grid" },
        { 22382, "M" },
        { 22402, "Grid Points" },
        { 22419, "P" },
        { 22422, "Grid point of each case" },
        { 22435, "Numbers carried by each geometry tree" },
        { 22443, "S" },
        // window view: key of the BackgroundWorker resource in WallaceiWindow.xaml
        { 23495, "backgroundWorker" },
    };

    public static string Get(int id)
    {
        return texts[id];
    }
}
