/*
 * Runs a remap when the remap button is clicked: it merges result and generation groups into one
 * chosen list and requires a source on calibration input 3. It then resets the Rhino analysis
 * environment and awaits the reinstate call that matches whichever list holds models.
 */
using Rhino;
using System;
using System.Linq;
using System.Windows;

namespace WALLACEI
{    
    public partial class WallaceiWindow : Window
    {
        private async void tab3_remapRun_Click(object sender, RoutedEventArgs e)
        {
            // Result groups come first, and a model in both groups appears twice.
            var chosenSolutions = Enumerable.Concat(resultGroups, generationGroups).ToList();            
            // The stop button is enabled even when the checks below fail and no run starts.
            tab3_stopExportButtom.IsEnabled = true;

            if (calibration.Params.Input[3].Sources.Count > 0 && (chosenSolutions.Count > 0 || nullPoolSolutions.Count > 0))
            {
                if (chosenSolutions.Count > 0 && nullPoolSolutions.Count == 0)
                {
                    MessageBox.Show("Your list includes " + chosenSolutions.Count + " model(s)");
                    calibration.StopRequested = false;
                    RhinoApp.RunScript("_ResetAnalysisEnvironment", false);
                    //Run one time the component
                    await calibration.ReinstateAsync(chosenSolutions, this);

                }
                else if (nullPoolSolutions.Count > 0 && chosenSolutions.Count == 0)
                {
                    MessageBox.Show("Your list includes " + nullPoolSolutions.Count + " model(s)");
                    calibration.StopRequested = false;
                    RhinoApp.RunScript("_ResetAnalysisEnvironment", false);

                    //Remap the results in the remap component
                    await calibration.ReinstateNullPoolAsync(nullPoolSolutions, this);
                }
                else
                {
                    // This branch is reached only when both lists are non-empty, because the outer
                    // check rules out both being empty.
                    MessageBox.Show("Please select only one way of remapping");
                }
            }
            else
            {
                MessageBox.Show("JUST DO A RUN ALREADY STOOPID!");
            }
        }
    }
}
