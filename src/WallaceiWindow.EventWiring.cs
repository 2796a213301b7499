/*
 * Connects the window's controls to their handler methods in one place, grouped by tab. Each
 * subscription uses +=, so a handler runs whenever WPF raises that control's event. Checkboxes
 * usually get one method for Checked and another for Unchecked. Buttons use Click, and selectors
 * and text boxes use SelectionChanged or TextChanged. The method keeps no state of its own beyond
 * these subscriptions.
 */
using System.Windows;

namespace WALLACEI
{
    public partial class WallaceiWindow : Window
    {
        /// <summary>
        /// Every named control must already exist before this runs, because reading an event off a
        /// null field throws NullReferenceException. Since += adds rather than replaces, running
        /// this a second time would make each handler fire twice per event.
        /// </summary>
        private void HookUpEventHandlers()
        {
            // The window's Closed event goes to OnStopClicked, so closing the window reuses that
            // handler rather than a separate one.
            Closed += OnStopClicked;

            #region Tab1 Functions

            // The size box goes through the shared OnInputTextChanged, while each of the other
            // numeric boxes below has its own handler.
            tab1_CtrPanel_GenSize.TextChanged += OnInputTextChanged;
            tab1_CtrPanel_GenCount.TextChanged += OnGenCountChanged;
            // WPF raises Checked and Unchecked as separate events, so each toggle here needs both
            // subscriptions; otherwise one direction of the change would go unhandled.
            tab1_1ncheckBox.Checked += ClearMutationRate;
            tab1_1ncheckBox.Unchecked += ResetMutationRate;
            tab1_CtrPanel_CrossRate.TextChanged += OnCrossRateChanged;
            tab1_CtrPanel_MutRate.TextChanged += OnMutRateChanged;
            tab1_CtrPanel_DisIndx.TextChanged += OnDisIndexChanged;
            tab1_CtrPanel_DisIndxMu.TextChanged += OnDisIndexMuChanged;
            tab1_CtrPanel_RandomSeed.TextChanged += OnRandomSeedChanged;
            tab1_Pcp_win.Checked += ShowPcpRow;
            tab1_Pcp_win.Unchecked += HidePcpRow;
            tab1_Sd_win.Checked += SetSdColumnStar;
            tab1_Sd_win.Unchecked += CollapseSdColumn;
            tab1_OS_win.Checked += ShowOsRow;
            tab1_OS_win.Unchecked += HideOsRow;
            tab1_Autosave.Checked += OnAutosaveChecked;
            tab1_Autosave.Unchecked += OnAutosaveUnchecked;
            tab1_Start.Click += OnStartClicked;
            tab1_Reset.Click += OnResetClicked;
            tab1_EnitrePopulationButton.Click += OnEntirePopulationClicked;
            tab1_ParetoFront.Click += OnParetoFrontClicked;
            tab1_zoomextents.Click += ZoomToExtents;

            #endregion Tab1 Functions

            #region Tab2 Functions

            tab2_SelSolGenCheckBox.Checked += OnSelSolChecked;
            tab2_SelSolGenCheckBox.Unchecked += OnSelSolUnchecked;
            tab2_SelObRankCheckBox.Checked += OnSelObChecked;
            tab2_SelObRankCheckBox.Unchecked += OnSelObUnchecked;
            tab2_sd_win.Checked += OnShowSdColumnClick;
            tab2_sd_win.Unchecked += OnHideSdColumnClick;
            tab2_fv_win.Checked += OnShowFvColumnClick;
            tab2_fv_win.Unchecked += OnHideFvColumnClick;
            tab2_sdt_win.Checked += OnShowSdtColumnClick;
            tab2_sdt_win.Unchecked += OnHideSdtColumnClick;
            tab2_mnt_win.Checked += OnShowMntColumnClick;
            tab2_mnt_win.Unchecked += OnHideMntColumnClick;
            tab2_drawButton.Click += OnPlotGenerationsClick;
            tab2_SelectButton.Click += OnSelectSolutionClick;
            tab2_AddSelectedSolToExportList.Click += OnSaveSelectionClick;

            #endregion Tab2 Functions

            #region Tab3 Functions

            tab3_PcpButton.Click += OnPlotParallelCoordinatesClick;
            tab3_PCPAnalysisCheckBox.Checked += OnPcpAnalysisChecked;
            tab3_PCPAnalysisCheckBox.Unchecked += OnPcpAnalysisUnchecked;
            tab3_abalysisPCP.SelectionChanged += OnAnalysisPcpSelectionChanged;
            tab3_runPCPanalysisButton.Click += OnRunAnalysisClick;
            tab3_ClustringCheckBox.Checked += OnClusteringChecked;
            tab3_ClustringCheckBox.Unchecked += OnClusteringUnchecked;
            tab3_clustering.SelectionChanged += OnClusteringSelectionChanged;
            // These two subscribe only to Checked, so clearing either one raises nothing handled
            // here.
            tab3_ParetoGenCluster.Checked += OnParetoGenClusterChecked;
            tab3_ParetoAllCluster.Checked += OnParetoAllClusterChecked;
            tab3_runClustering.Click += OnRunClusteringClick;
            tab3_clusteringOnPcp.Click += OnClusteringOnPcpClick;
            tab3_ParetoFrontCheckBox.Checked += OnParetoFrontChecked;
            // Unchecking the Pareto front box is handled by ResetPcpSolutions rather than by a
            // dedicated unchecked handler.
            tab3_ParetoFrontCheckBox.Unchecked += ResetPcpSolutions;
            tab3_ParetoAllCheckBox.Checked += ShowParetoFrontCount;
            tab3_ParetoAllCheckBox.Unchecked += ShowParetoAllCount;
            tab3_showParetoPCP.Click += ShowParetoPlot;
            tab3_GenerationsCheckBox.Checked += OnGenerationsChecked;
            tab3_GenerationsCheckBox.Unchecked += OnGenerationsUnchecked;
            tab3_showGenPCP.Click += OnShowGenPcpClick;
            tab3_NullPoolCheckBox.Checked += ShowNullPool;
            tab3_NullPoolCheckBox.Unchecked += ClearSolutionList;
            tab3_selectAll.Checked += CheckAllSolutions;
            tab3_selectAll.Unchecked += UncheckAllSolutions;
            tab3_stopExportButtom.Click += StopExport;
            // The trigger here is MouseDoubleClick rather than Click, so a single click on
            // tab3_PCP does not reach OnOpenPcpWindowClick.
            tab3_PCP.MouseDoubleClick += OnOpenPcpWindowClick;
            tab3_3dSpaceCluster.Click += ShowThreeDPanel;
            tab3_dendroCluster.Click += ShowDendrogramPanel;
            tab3_dendro3DCluster.Click += ShowBothPanels;
            tab3_zoomextent.Click += ZoomBothViewports;

            #endregion Tab3 Functions

            #region Tab4 Functions

            // These two navigation buttons are the only controls wired for the fourth tab.
            tab4_backButtom.Click += GoBrowserBack;
            tab4_forwardButtom.Click += GoBrowserForward;

            #endregion Tab4 Functions
        }
    }
}
