/*
 * Event handlers for the window's input panel, layout toggles and a few view controls. On the
 * first tab, each parameter text box's change handler decides whether the start button is enabled,
 * and the generation handler also writes the population size. The show/hide handlers resize grid
 * rows and a shared column, so the column collapses only when neither of its two toggles is
 * checked. The autosave handlers copy a flag onto the calibration object when it exists. On the
 * second tab, two checkboxes act as mutually exclusive selection modes, each enabling its own pair
 * of inputs and disabling the other pair.
 */
using LiveCharts;
using LiveCharts.Wpf;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace WALLACEI {
    public partial class WallaceiWindow : Window {
        /// <summary>
        /// The outer guard skips all work while any listed control field is still null. Only this
        /// handler also recomputes the population size before running the same start-button check
        /// as the other text handlers.
        /// </summary>
        private void OnGenCountChanged(object sender, TextChangedEventArgs e) {
            if (tab1_CtrPanel_GenSize != null && tab1_CtrPanel_PopSzie != null &&
                tab1_CtrPanel_GenCount != null && tab1_CtrPanel_CrossRate != null && tab1_CtrPanel_MutRate != null &&
                tab1_CtrPanel_DisIndx != null && tab1_CtrPanel_DisIndxMu != null && tab1_CtrPanel_RandomSeed != null && tab1_Start != null) {
                int genSize;
                int genCount;
                // Population size is generation size times generation count, for example 10 and 25
                // give 250. If either text is empty or not an integer, TryParse fails and the
                // population box keeps its old text.
                if (int.TryParse(tab1_CtrPanel_GenSize.Text, out genSize) && int.TryParse(tab1_CtrPanel_GenCount.Text, out genCount)) {
                    tab1_CtrPanel_PopSzie.Text = (genSize * genCount).ToString();
                }

                // Required fields are only checked for being non-empty, not for parsing as
                // numbers. Mutation rate is required only when the checkbox is unchecked.
                if (tab1_CtrPanel_GenSize.Text != "" &&
                tab1_CtrPanel_GenCount.Text != "" &&
                tab1_CtrPanel_CrossRate.Text != "" &&
                tab1_CtrPanel_DisIndx.Text != "" &&
                tab1_CtrPanel_DisIndxMu.Text != "" &&
                tab1_CtrPanel_RandomSeed.Text != "" &&
                (tab1_1ncheckBox.IsChecked != false || tab1_CtrPanel_MutRate.Text != "")) {
                    // This narrows the outer test. If the checkbox is indeterminate (IsChecked
                    // null), the outer test passes but this one fails, so the button keeps
                    // whatever state it had.
                    if ((tab1_CtrPanel_MutRate.Text != "" && tab1_1ncheckBox.IsChecked == false) || tab1_1ncheckBox.IsChecked == true) {
                        tab1_Start.IsEnabled = true;
                    }
                } else {
                    // The button is disabled only when a required field is empty, or when mutation
                    // rate is empty while the checkbox is unchecked.
                    tab1_Start.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Same start-button rule as the generation handler, repeated so the button reflects the
        /// latest edit whichever box changed. This handler does not update population size.
        /// </summary>
        private void OnCrossRateChanged(object sender, TextChangedEventArgs e) {
            if (tab1_CtrPanel_GenSize != null && tab1_CtrPanel_GenCount != null && tab1_CtrPanel_CrossRate != null &&
                tab1_CtrPanel_MutRate != null && tab1_CtrPanel_DisIndx != null && tab1_CtrPanel_DisIndxMu != null
                && tab1_CtrPanel_RandomSeed != null && tab1_Start != null) {
                if (tab1_CtrPanel_GenSize.Text != "" &&
                tab1_CtrPanel_GenCount.Text != "" &&
                tab1_CtrPanel_CrossRate.Text != "" &&
                tab1_CtrPanel_DisIndx.Text != "" &&
                tab1_CtrPanel_DisIndxMu.Text != "" &&
                tab1_CtrPanel_RandomSeed.Text != "" &&
                (tab1_1ncheckBox.IsChecked != false || tab1_CtrPanel_MutRate.Text != "")) {
                    if ((tab1_CtrPanel_MutRate.Text != "" && tab1_1ncheckBox.IsChecked == false) || tab1_1ncheckBox.IsChecked == true) {
                        tab1_Start.IsEnabled = true;
                    }
                } else {
                    tab1_Start.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Same start-button rule. Clearing mutation rate disables the button only while the
        /// checkbox is unchecked.
        /// </summary>
        private void OnMutRateChanged(object sender, TextChangedEventArgs e) {
            if (tab1_CtrPanel_GenSize != null && tab1_CtrPanel_GenCount != null && tab1_CtrPanel_CrossRate != null &&
                tab1_CtrPanel_MutRate != null && tab1_CtrPanel_DisIndx != null && tab1_CtrPanel_DisIndxMu != null &&
                tab1_CtrPanel_RandomSeed != null && tab1_Start != null) {
                if (tab1_CtrPanel_GenSize.Text != "" &&
                tab1_CtrPanel_GenCount.Text != "" &&
                tab1_CtrPanel_CrossRate.Text != "" && tab1_CtrPanel_DisIndx.Text != "" &&
                tab1_CtrPanel_DisIndxMu.Text != "" &&
                tab1_CtrPanel_RandomSeed.Text != "" &&
                (tab1_1ncheckBox.IsChecked != false || tab1_CtrPanel_MutRate.Text != "")) {
                    if ((tab1_CtrPanel_MutRate.Text != "" && tab1_1ncheckBox.IsChecked == false) || tab1_1ncheckBox.IsChecked == true) {
                        tab1_Start.IsEnabled = true;
                    }
                } else {
                    tab1_Start.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Same start-button rule as the other parameter text handlers.
        /// </summary>
        private void OnDisIndexChanged(object sender, TextChangedEventArgs e) {
            if (tab1_CtrPanel_GenSize != null && tab1_CtrPanel_GenCount != null && tab1_CtrPanel_CrossRate != null &&
                tab1_CtrPanel_MutRate != null && tab1_CtrPanel_DisIndx != null && tab1_CtrPanel_DisIndxMu != null &&
                tab1_CtrPanel_RandomSeed != null && tab1_Start != null) {
                if (tab1_CtrPanel_GenSize.Text != "" &&
                tab1_CtrPanel_GenCount.Text != "" &&
                tab1_CtrPanel_CrossRate.Text != "" && tab1_CtrPanel_DisIndx.Text != "" &&
                tab1_CtrPanel_DisIndxMu.Text != "" &&
                tab1_CtrPanel_RandomSeed.Text != "" &&
                (tab1_1ncheckBox.IsChecked != false || tab1_CtrPanel_MutRate.Text != "")) {
                    if ((tab1_CtrPanel_MutRate.Text != "" && tab1_1ncheckBox.IsChecked == false) || tab1_1ncheckBox.IsChecked == true) {
                        tab1_Start.IsEnabled = true;
                    }
                } else {
                    tab1_Start.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Same start-button rule as the other parameter text handlers.
        /// </summary>
        private void OnDisIndexMuChanged(object sender, TextChangedEventArgs e) {
            if (tab1_CtrPanel_GenSize != null && tab1_CtrPanel_GenCount != null && tab1_CtrPanel_CrossRate != null
                && tab1_CtrPanel_MutRate != null && tab1_CtrPanel_DisIndx != null && tab1_CtrPanel_DisIndxMu != null
                && tab1_CtrPanel_RandomSeed != null && tab1_Start != null) {
                if (tab1_CtrPanel_GenSize.Text != "" &&
                    tab1_CtrPanel_GenCount.Text != "" &&
                    tab1_CtrPanel_CrossRate.Text != "" &&
                    tab1_CtrPanel_DisIndx.Text != "" &&
                    tab1_CtrPanel_DisIndxMu.Text != "" &&
                    tab1_CtrPanel_RandomSeed.Text != "" &&
                    (tab1_1ncheckBox.IsChecked != false || tab1_CtrPanel_MutRate.Text != "")) {
                    if ((tab1_CtrPanel_MutRate.Text != "" && tab1_1ncheckBox.IsChecked == false) || tab1_1ncheckBox.IsChecked == true) {
                        tab1_Start.IsEnabled = true;
                    }
                } else {
                    tab1_Start.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Same start-button rule. The seed only has to be non-empty here, and its numeric form is
        /// not checked.
        /// </summary>
        private void OnRandomSeedChanged(object sender, TextChangedEventArgs e) {
            if (tab1_CtrPanel_GenSize != null && tab1_CtrPanel_GenCount != null && tab1_CtrPanel_CrossRate != null &&
                tab1_CtrPanel_MutRate != null && tab1_CtrPanel_DisIndx != null && tab1_CtrPanel_DisIndxMu != null &&
                tab1_CtrPanel_RandomSeed != null && tab1_Start != null) {
                if (tab1_CtrPanel_GenSize.Text != "" &&
                tab1_CtrPanel_GenCount.Text != "" &&
                tab1_CtrPanel_CrossRate.Text != "" && tab1_CtrPanel_DisIndx.Text != "" &&
                tab1_CtrPanel_DisIndxMu.Text != "" &&
                tab1_CtrPanel_RandomSeed.Text != "" &&
                (tab1_1ncheckBox.IsChecked != false || tab1_CtrPanel_MutRate.Text != "")) {
                    if ((tab1_CtrPanel_MutRate.Text != "" && tab1_1ncheckBox.IsChecked == false) || tab1_1ncheckBox.IsChecked == true) {
                        tab1_Start.IsEnabled = true;
                    }
                } else {
                    tab1_Start.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// A 1-star width makes the column share leftover space in proportion with the grid's other
        /// star-sized columns.
        /// </summary>
        private void SetSdColumnStar(object sender, RoutedEventArgs e) {
            GridLength gridLengthFrom2To1 = new GridLength(1, GridUnitType.Star);

            if (tab1_SD_col != null) tab1_SD_col.Width = gridLengthFrom2To1;
        }

        private void CollapseSdColumn(object sender, RoutedEventArgs e) {
            // A zero pixel width hides the column while keeping it in the grid, so setting a star
            // width later brings it back.
            GridLength gridLengthFrom05To1 = new GridLength(0);
            if (tab1_SD_col != null) tab1_SD_col.Width = gridLengthFrom05To1;
        }
        /// <summary>
        /// Shows the PCP row at 1 star. It widens the shared PCP/OS column to 2 stars if either
        /// toggle is checked.
        /// </summary>
        private void ShowPcpRow(object sender, RoutedEventArgs e) {
            GridLength gridLength2 = new GridLength(2, GridUnitType.Star);
            GridLength gridLength1 = new GridLength(1, GridUnitType.Star);

            if (tab1_PCP_row != null) tab1_PCP_row.Height = gridLength1;
            if ((tab1_Pcp_win.IsChecked == true || tab1_OS_win.IsChecked == true)) {
                tab1_PCP_OS_col.Width = gridLength2;
            }
        }

        /// <summary>
        /// Collapses the row, but collapses the shared column only when both toggles are false. If
        /// the other view is still shown, the column keeps its width. An indeterminate toggle also
        /// leaves the column as it is.
        /// </summary>
        private void HidePcpRow(object sender, RoutedEventArgs e) {
            GridLength gridLength0 = new GridLength(0);

            if (tab1_PCP_row != null) tab1_PCP_row.Height = gridLength0;
            if (tab1_Pcp_win.IsChecked == false && tab1_OS_win.IsChecked == false) tab1_PCP_OS_col.Width = gridLength0;
        }
        /// <summary>
        /// The OS row gets 1.5 stars, so with both rows shown it takes 1.5 parts of height to the
        /// PCP row's 1.
        /// </summary>
        private void ShowOsRow(object sender, RoutedEventArgs e) {
            GridLength gridLength2 = new GridLength(2, GridUnitType.Star);
            GridLength gridLength1_5 = new GridLength(1.5, GridUnitType.Star);

            if (tab1_OS_row != null) tab1_OS_row.Height = gridLength1_5;
            if ((tab1_Pcp_win.IsChecked == true || tab1_OS_win.IsChecked == true)) tab1_PCP_OS_col.Width = gridLength2;
        }
        /// <summary>
        /// Mirrors HidePcpRow: the shared column is zeroed only once both toggles are unchecked.
        /// </summary>
        private void HideOsRow(object sender, RoutedEventArgs e) {
            GridLength gridLength0 = new GridLength(0);

            if (tab1_OS_row != null) tab1_OS_row.Height = gridLength0;
            if ((tab1_Pcp_win.IsChecked == false && tab1_OS_win.IsChecked == false)) tab1_PCP_OS_col.Width = gridLength0;
        }
    
  
        /// <summary>
        /// Does nothing when calibration is null, and nothing here keeps the choice for a
        /// calibration created later.
        /// </summary>
        private void OnAutosaveChecked(object sender, RoutedEventArgs e) {
            if (calibration != null) {
                calibration.autoSave = true;
            }
        }

        /// <summary>
        /// Clears the flag on the existing calibration object. It is a no-op if there is none yet.
        /// </summary>
        private void OnAutosaveUnchecked(object sender, RoutedEventArgs e) {
            if (calibration != null) {
                calibration.autoSave = false;
            }
        }
        
        /// <summary>
        /// Passes a zero animation time so the 3D view jumps straight to fit its contents.
        /// </summary>
        private void ZoomToExtents(object sender, RoutedEventArgs e) {
            helixToolKitMain.ZoomExtents(0);
        }
        #region tab2 checkboxEvents
        /// <summary>
        /// Unchecking the other mode's checkbox raises its Unchecked event only if it was checked.
        /// Disabling its two inputs here covers the case where it was already unchecked.
        /// </summary>
        private void OnSelSolChecked(object sender, RoutedEventArgs e) {
            tab2_selSol.IsEnabled = true;
            tab2_selGen.IsEnabled = true;
            tab2_SelObRankCheckBox.IsChecked = false;
            tab2_selOb.IsEnabled = false;
            tab2_selRank.IsEnabled = false;
        }
        /// <summary>
        /// Disables this mode's inputs and makes sure the other mode's checkbox can be used. No
        /// mode is active until one is checked again.
        /// </summary>
        private void OnSelSolUnchecked(object sender, RoutedEventArgs e) {
            tab2_selSol.IsEnabled = false;
            tab2_selGen.IsEnabled = false;
            tab2_SelObRankCheckBox.IsEnabled = true;
        }
        /// <summary>
        /// Mirror of OnSelSolChecked for the objective/rank mode. It clears the solution/generation
        /// checkbox and disables that mode's inputs.
        /// </summary>
        private void OnSelObChecked(object sender, RoutedEventArgs e) {
            tab2_selOb.IsEnabled = true;
            tab2_selRank.IsEnabled = true;
            tab2_SelSolGenCheckBox.IsChecked = false;
            tab2_selGen.IsEnabled = false;
            tab2_selSol.IsEnabled = false;
        }
        /// <summary>
        /// Mirror of OnSelSolUnchecked: it disables the objective/rank inputs and makes sure the
        /// solution/generation checkbox can be used.
        /// </summary>
        private void OnSelObUnchecked(object sender, RoutedEventArgs e) {
            tab2_selOb.IsEnabled = false;
            tab2_selRank.IsEnabled = false;
            tab2_SelSolGenCheckBox.IsEnabled = true;
        }
        #endregion
    }
}
