/*
 * Hosts a grid page whose columns, views and data come from a view-definition XML handed to a
 * DynamicGridViewManager. The constructors build the controls and start the page in a wait state.
 * InitializeAsync, or a direct call to Initialize, then creates the manager on the UI thread. The
 * manager's events switch the page between wait and normal state and update the current-view
 * label. Tool-strip buttons refresh, reconfigure, export or regroup through the manager and the
 * shared grid. Grid events adjust key mappings, summary formats, read-only cell activation and the
 * column chooser. Handlers that use _GridViewManager rely on Initialize having run without error.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI.DynamicGridView;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.Windows.Forms.Infragistics;

#endregion

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// A dock page that shares one UltraGrid, tool strip and view drop-down with the manager it
    /// creates, so both work on the same controls.
    /// </summary>
    public class DynamicGridViewDockPage : DockPage
    {
        #region Private Fields

        /// <summary>
        /// Must equal the Name given to the label in InitializeComponent. SetCurrentViewLabelText
        /// finds the label by this key, and a mismatch makes the lookup return null so the text is
        /// never updated.
        /// </summary>
        private static readonly string CurrentViewTextLabelName = "_CurrentViewTextToolStripLabel";
        /// <summary>
        /// Null until Initialize builds it. The refresh and configuration handlers dereference it
        /// without checking.
        /// </summary>
        private DynamicGridViewManager _GridViewManager;
        /// <summary>
        /// Starts from the resource default and is replaced only by the four-argument constructor.
        /// Initialize combines it with the local storage path to get the manager's layout storage
        /// folder.
        /// </summary>
        private readonly string _GridLayoutStorageDirectoryName = Resources.GridLayoutDefaultStorageDirectoryName;
        /// <summary>
        /// Assigned only by the four-argument constructor. With the parameterless constructor it
        /// stays null and is passed to the manager as is.
        /// </summary>
        private readonly string _ViewName;
        private readonly Session _Session;

        /// <summary>
        /// Owns the context menu strip and the Excel exporter, which are created with this
        /// container, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip _ToolStrip;
        private System.Windows.Forms.SplitContainer _MiddleSplitContainer;
        private System.Windows.Forms.DataGridView _DetailDataGridView;
        private System.Windows.Forms.ToolStripButton _RefreshDataToolStripButton;
        private System.Windows.Forms.ToolStripDropDownButton _ViewDropDownButton;
        private System.Windows.Forms.ContextMenuStrip _ContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _DeleteToolStripMenuItem;
        private Infragistics.Win.UltraWinGrid.UltraGrid _UltraGrid;
        private System.Windows.Forms.ToolStripButton _ExportToExcelToolStripButton;
        private System.Windows.Forms.ToolStripButton _ToggleGroupByToolStripButton;
        private System.Windows.Forms.ToolStripLabel _CurrentViewTextToolStripLabel;
        private System.Windows.Forms.SaveFileDialog _SaveFileDialog;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter _UltraGridExcelExporter;
        private System.Windows.Forms.ToolStripButton _ConfigurationToolStripButton;
        /// <summary>
        /// Occupies the slot the current-view label leaves while the page waits. ApplyWaitState and
        /// ApplyNormalState keep exactly one of the two visible.
        /// </summary>
        private System.Windows.Forms.ToolStripButton _LoadingVeilToolStripButton;

        #endregion

        #region Constructors

        /// <summary>
        /// Grid resource strings are customized before InitializeComponent creates the grid. The
        /// page ends in wait state, and only the manager's NormalStateApplied event brings it out.
        /// </summary>
        public DynamicGridViewDockPage()
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                ResourceCustomizers.SetAllCustomizedStrings(InfragisticsComponent.UltraWinGrid);
                InitializeComponent();
                ApplyWaitState();
            }
        }

        /// <summary>
        /// Chaining to this() means controls exist and the wait state is already on before the
        /// guards run. Any null argument throws before a field is assigned.
        /// </summary>
        public DynamicGridViewDockPage(PageDescription pageDescription, Session session, string gridLayoutStorageDirectoryName, string viewName)
            : this()
        {
            Guard.ArgumentNotNull(pageDescription, "pageDescription");
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNull(gridLayoutStorageDirectoryName, "gridLayoutStorageDirectoryName");
            Guard.ArgumentNotNull(viewName, "viewName");

            PageDescription = pageDescription;
            _Session = session;
            _GridLayoutStorageDirectoryName = gridLayoutStorageDirectoryName;
            _ViewName = viewName;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The handler is attached before retrieval starts, so a completion raised synchronously
        /// inside RetrieveAsync is still handled.
        /// </summary>
        public void InitializeAsync(IAsyncViewDefinitionRetriever asyncViewDefinitionRetriever)
        {
            asyncViewDefinitionRetriever.RetrievalComplete += viewDefinitionRetriever_RetrievalComplete;
            asyncViewDefinitionRetriever.RetrieveAsync();
        }

        /// <summary>
        /// A null event argument counts as a failed retrieval. The error is logged, no manager is
        /// created, and the page stays in the wait state set by the constructor.
        /// </summary>
        private void viewDefinitionRetriever_RetrievalComplete(object sender, ViewDefinitionRetrieverEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                if (e != null)
                {
                    Initialize(e.ViewDefinitionXml);
                }
                else
                {
                    TraceTopics.DynamicGridViewDockPage.error("An error occurred while retrieving the view definition.  Could not initialize the grid.");
                }
            }
        }

        /// <summary>
        /// May be called off the UI thread. In that case the call is re-posted through the main
        /// form's BeginInvoke and returns at once, and the second call does the work on the UI
        /// thread. Any exception from building or initializing the manager is logged, disables the
        /// grid and shows an error box, so the page never runs with a half-built manager's grid
        /// enabled.
        /// </summary>
        public void Initialize(string viewDefinitionXml)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                try
                {
                    if (PrimeForm.Form.InvokeRequired)
                    {
                        PrimeForm.Form.BeginInvoke(new Action<string>(Initialize), viewDefinitionXml);
                        return;
                    }

                    TraceTopics.DynamicGridViewDockPage.note("Creating DynamicGridViewManager.");
                    // For example, a storage path of C:\Data with a directory name of Layouts
                    // gives C:\Data\Layouts.
                    var storagePath = Path.Combine(LocalSettings.LocalStoragePathExtended, _GridLayoutStorageDirectoryName);

                    _GridViewManager = new DynamicGridViewManager(_Session, _UltraGrid, PrimeForm.Form, viewDefinitionXml, _ViewName, _ToolStrip, _ViewDropDownButton, storagePath);
                    // Handlers are attached before _GridViewManager.Initialize so that state and
                    // subview events raised during initialization already reach the page.
                    _GridViewManager.SubviewFilterActivated += _GridViewManager_SubviewFilterActivated;
                    _GridViewManager.WaitStateApplied += _GridViewManager_WaitStateApplied;
                    _GridViewManager.NormalStateApplied += _GridViewManager_NormalStateApplied;

                    _GridViewManager.Initialize();
                }
                catch (Exception ex)
                {
                    TraceTopics.DynamicGridViewDockPage.exception(ex, "Caught an exception while initializing DynamicGridViewDockPage with the view definition xml.");
                    // Disabling the grid stops user interaction with whatever partial state the
                    // failed initialization left behind.
                    _UltraGrid.Enabled = false;
                    LocalizedMessageBox.Show(PrimeForm.Form, Resources.DynamicGridViewDockPage_CouldNotInitialize, Resources.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes the component container, which releases the context menu and exporter, then
        /// lets the base class dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces the grid's Return handling with four mappings. Plain Return moves below the
        /// cell, Shift+Up moves above while a cell is active, Ctrl+Return toggles row selection on
        /// a row, and Ctrl+Shift+Return enters edit mode when the grid has an edit. Each mapping
        /// passes no disallowed state or keys and one required state and modifier.
        /// </summary>
        private void SetKeyCodeMappings()
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                // Removing every existing Return mapping first keeps the Return-based mappings
                // from piling up when InitializeLayout fires again.
                try
                {
                    // Clear out the exiting 'Return' mapping.  This mapping works like tab usually does through grid cells.
                    for (int i = _UltraGrid.KeyActionMappings.Count - 1; i >= 0; i--)
                    {
                        // Walking from the last index down lets Remove shift the later items
                        // without any being skipped.
                        var keyActionMapping = _UltraGrid.KeyActionMappings[i];
                        if (keyActionMapping.KeyCode == Keys.Return)
                        {
                            _UltraGrid.KeyActionMappings.Remove(keyActionMapping);
                        }
                    }

                    // Add it back as an operator only mapping.  The 'Return' will no longer work as it did previously
                    // but pressing 'Enter' will trigger the search filter operator actions as expected.
                    _UltraGrid.KeyActionMappings.Add(new GridKeyActionMapping(Keys.Return,
                        UltraGridAction.BelowCell,
                        UltraGridState.None, UltraGridState.None, SpecialKeys.None, SpecialKeys.None));

                    // Add the shift-up mapping to move up rows (when the grid is editable.
                    _UltraGrid.KeyActionMappings.Add(new GridKeyActionMapping(Keys.Up, UltraGridAction.AboveCell,
                        UltraGridState.None, UltraGridState.Cell, SpecialKeys.None, SpecialKeys.Shift));

                    // Add the ctrl-enter mapping to toggle the row selection (when the grid is editable)
                    _UltraGrid.KeyActionMappings.Add(new GridKeyActionMapping(Keys.Return, UltraGridAction.ToggleRowSelection,
                        UltraGridState.None, UltraGridState.Row, SpecialKeys.None, SpecialKeys.Ctrl));

                    // Add the ctrl-shift-enter mapping to enter edit mode (when the grid is editable)
                    _UltraGrid.KeyActionMappings.Add(new GridKeyActionMapping(Keys.Return, UltraGridAction.EnterEditMode, UltraGridState.None,
                        UltraGridState.HasEdit, SpecialKeys.None, SpecialKeys.ShiftCtrl));
                }
                catch (Exception e)
                {
                    // A failure is only logged, so the grid keeps whatever mappings were changed
                    // before the exception.
                    TraceTopics.DynamicGridViewDockPage.exception(e);
                } 
            }
        }

        /// <summary>
        /// Fills the resource format with the subview name as the first argument and the filter
        /// name as the second. If the label is missing from the tool strip, nothing changes.
        /// </summary>
        private void SetCurrentViewLabelText(string subview, string filter)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                try
                {
                    // Update the status label with the name of the view.
                    var label = _ToolStrip.Items[CurrentViewTextLabelName];
                    if (label != null)
                    {
                        label.Text = string.Format(Resources.CurrentViewLabelTextFormat, subview, filter);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.DynamicGridViewDockPage.exception(e);
                }
            }
        }

        /// <summary>
        /// Asks the manager to reload the current view's data, passing false.
        /// </summary>
        private void _RefreshDataToolStripButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                _GridViewManager.RefreshData(false);
            }
        }

        private void _MasterDataGridView_RowContextMenuStripNeeded(object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                _DeleteToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Closing the context menu always disables the delete item again.
        /// </summary>
        private void _ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                _DeleteToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Each time the grid lays itself out, the custom key mappings are reapplied.
        /// </summary>
        private void _UltraGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                SetKeyCodeMappings();
            }
        }

        /// <summary>
        /// On a right click, hit-tests the point and climbs the UI element tree to a column header.
        /// Only clicks on or inside a header open the column chooser, which always targets the
        /// first band and is placed with a zero-size rectangle at the converted point.
        /// </summary>
        private void _UltraGrid_MouseClick(object sender, MouseEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                try
                {
                    // When right-clicking on the header, show the column chooser.  Also, set the point for the column chooser to show where the mouse is
                    if (e.Button == MouseButtons.Right)
                    {
                        var ultraGrid = ((Infragistics.Win.UltraWinGrid.UltraGrid)sender);
                        // ElementFromPoint can come back with nothing under the pointer. The
                        // resulting exception is caught and logged below.
                        var uiElement = ultraGrid.DisplayLayout.UIElement.ElementFromPoint(e.Location);

                        var hue = uiElement.GetAncestor(typeof (Infragistics.Win.UltraWinGrid.HeaderUIElement)) as Infragistics.Win.UltraWinGrid.HeaderUIElement;
                        if (hue != null)
                        {
                            _UltraGrid.ShowColumnChooser(_UltraGrid.DisplayLayout.Bands[0], false, Resources.ColumnChooserText, false, new Rectangle(PointToScreen(e.Location), new Size(0, 0)));
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.DynamicGridViewDockPage.exception(ex);
                } 
            }
        }

        /// <summary>
        /// Cells in read-only columns of real data rows are made non-editable yet still selected,
        /// so they stay navigable. Filter rows and group-by rows fail IsDataRow and keep their
        /// normal activation.
        /// </summary>
        private void _UltraGrid_BeforeCellActivate(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                try
                {
                    if (e.Cell.Row.IsDataRow && e.Cell.Column.IsReadOnly)
                    {
                        e.Cell.Activation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
                        e.Cell.Selected = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.DynamicGridViewDockPage.exception(ex);
                } 
            }
        }

        /// <summary>
        /// After the summary dialog closes, reapplies right alignment, group-by display areas and a
        /// display format to every summary in the column's band, not only the new one. A source
        /// column with no format gets number formats. A format containing "$" gets currency formats
        /// for Sum, Average, Minimum and Maximum but the number format for Count. Any other format
        /// gets number formats. Summary types outside these five keep their existing format. For
        /// example, a "$#,##0.00" column with Sum gets the currency-total format, while an
        /// unformatted column with Average gets the number-average format.
        /// </summary>
        private void _UltraGrid_AfterSummaryDialog(object sender, Infragistics.Win.UltraWinGrid.AfterSummaryDialogEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                try
                {
                    // After a summary is added, update it because the defaults are not really what the user wants.
                    foreach (Infragistics.Win.UltraWinGrid.SummarySettings summarySettings in e.Column.Band.Summaries)
                    {
                        summarySettings.Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
                        // Summaries appear inside group-by rows and in their footers.
                        summarySettings.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.InGroupByRows | Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.GroupByRowsFooter;

                        // If there's no format available for the source column, guess at a format.
                        if (string.IsNullOrEmpty(summarySettings.SourceColumn.Format))
                        {
                            if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Sum)
                            {
                                summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberTotal;
                            }
                            else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Average)
                            {
                                summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberAverage;
                            }
                            else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Count)
                            {
                                summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberCount;
                            }
                            else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Maximum)
                            {
                                summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberMax;
                            }
                            else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Minimum)
                            {
                                summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberMin;
                            }
                        }
                        else
                        {
                            // If there's a format available, it's probably a currency so 
                            // try to handle currencies in a generic way.  If not, treat it like
                            // a number generically as well.
                            if (summarySettings.SourceColumn.Format.Contains("$")) // The monetary symbol will be in the format for currencies.
                            {
                                if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Sum)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatCurrencyTotal;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Average)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatCurrencyAverage;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Minimum)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatCurrencyMin;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Maximum)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatCurrencyMax;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Count)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberCount;
                                }
                            }
                            else
                            {
                                if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Sum)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberTotal;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Average)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberAverage;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Count)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberCount;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Maximum)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberMax;
                                }
                                else if (summarySettings.SummaryType == Infragistics.Win.UltraWinGrid.SummaryType.Minimum)
                                {
                                    summarySettings.DisplayFormat = Resources.SummaryDisplayFormatNumberMin;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.DynamicGridViewDockPage.exception(ex);
                } 
            }
        }

        /// <summary>
        /// Shows the names of the subview and filter the manager just activated in the tool-strip
        /// label.
        /// </summary>
        private void _GridViewManager_SubviewFilterActivated(object sender, SubviewFilterActivatedEventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                SetCurrentViewLabelText(e.Subview.Name, e.Filter.Name);
            }
        }

        /// <summary>
        /// The manager reports that its work is done, so the page leaves the wait state.
        /// </summary>
        private void _GridViewManager_NormalStateApplied(object sender, EventArgs e)
        {
            ApplyNormalState();
        }

        /// <summary>
        /// The manager reports that work has started, so the page shows the wait cursor and loading
        /// veil.
        /// </summary>
        private void _GridViewManager_WaitStateApplied(object sender, EventArgs e)
        {
            ApplyWaitState();
        }

        /// <summary>
        /// The inverse of ApplyWaitState: restores the default cursor and swaps the veil back to
        /// the current-view label.
        /// </summary>
        private void ApplyNormalState()
        {
            Cursor = Cursors.Default;
            _LoadingVeilToolStripButton.Visible = false;
            _CurrentViewTextToolStripLabel.Visible = true;
        }

        /// <summary>
        /// Shows the wait cursor and swaps the current-view label for the loading veil. The
        /// constructor also calls this, so a new page looks busy until the manager reports normal
        /// state.
        /// </summary>
        private void ApplyWaitState()
        {
            Cursor = Cursors.WaitCursor;
            _CurrentViewTextToolStripLabel.Visible = false;
            _LoadingVeilToolStripButton.Visible = true;
        }

        /// <summary>
        /// Exports the grid as displayed to the file picked in the save dialog, which is owned by
        /// the main form and defaults to the xls extension. Cancelling or an empty file name
        /// exports nothing, and the name is trimmed before use. Any failure is logged and reported
        /// in a message box.
        /// </summary>
        private void _ExportToExcelToolStripButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                try
                {
                    if (_SaveFileDialog.ShowDialog(PrimeForm.Form) == DialogResult.OK)
                    {
                        if (!string.IsNullOrEmpty(_SaveFileDialog.FileName))
                        {
                            _UltraGridExcelExporter.Export(_UltraGrid, _SaveFileDialog.FileName.Trim());
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.DynamicGridViewDockPage.exception(ex);
                    LocalizedMessageBox.Show(Resources.ErrorCaption, Resources.ErrorExportingGridToExcel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Flips the group-by box between shown and hidden. Grouping itself relies on the
        /// OutlookGroupBy band style set in InitializeComponent.
        /// </summary>
        private void _ToggleGroupByToolStripButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                _UltraGrid.DisplayLayout.GroupByBox.Hidden = !_UltraGrid.DisplayLayout.GroupByBox.Hidden;
            }
        }

        /// <summary>
        /// Opens the settings form modally over this page with the manager's user-specified values.
        /// Only an OK result pushes the edited name-value pairs into the manager and reloads data,
        /// in that order, so the refresh uses the new values. Cancelling changes nothing.
        /// </summary>
        private void _ConfigurationToolStripButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.DynamicGridViewDockPage.scope())
            {
                try
                {
                    var form = new DynamicGridViewSettingsForm(_GridViewManager.UserSpecifiedValueManager);

                    form.ShowDialog(this);

                    if (form.DialogResult == DialogResult.OK)
                    {
                        _GridViewManager.UpdateUserDefinedValues(form.GetNameValuePairs());
                        _GridViewManager.RefreshData(false);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.DynamicGridViewDockPage.exception(ex);
                    LocalizedMessageBox.Show(Resources.ErrorCaption, Resources.ErrorUpdatingUserSettings, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the tool strip with its seven items in display order, places the UltraGrid in the
        /// first split panel and the detail grid in the collapsed second panel, and wires the grid
        /// and button handlers. Layout is suspended while properties are set and resumed at the
        /// end. The grid is set up for row select on click, a filter row, multi-column sort on
        /// header click and OutlookGroupBy banding. The label's Name here must stay equal to
        /// CurrentViewTextLabelName.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicGridViewDockPage));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this._ToolStrip = new System.Windows.Forms.ToolStrip();
            this._ViewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._RefreshDataToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._ConfigurationToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._ExportToExcelToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._ToggleGroupByToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._CurrentViewTextToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this._LoadingVeilToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._MiddleSplitContainer = new System.Windows.Forms.SplitContainer();
            this._UltraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this._DetailDataGridView = new System.Windows.Forms.DataGridView();
            this._SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this._UltraGridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this._ToolStrip.SuspendLayout();
            this._ContextMenuStrip.SuspendLayout();
            this._MiddleSplitContainer.Panel1.SuspendLayout();
            this._MiddleSplitContainer.Panel2.SuspendLayout();
            this._MiddleSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._UltraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._DetailDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _ToolStrip
            // 
            this._ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ViewDropDownButton,
            this._RefreshDataToolStripButton,
            this._ConfigurationToolStripButton,
            this._ExportToExcelToolStripButton,
            this._ToggleGroupByToolStripButton,
            this._CurrentViewTextToolStripLabel,
            this._LoadingVeilToolStripButton});
            resources.ApplyResources(this._ToolStrip, "_ToolStrip");
            this._ToolStrip.Name = "_ToolStrip";
            // 
            // _ViewDropDownButton
            // 
            resources.ApplyResources(this._ViewDropDownButton, "_ViewDropDownButton");
            this._ViewDropDownButton.Name = "_ViewDropDownButton";
            // 
            // _RefreshDataToolStripButton
            // 
            resources.ApplyResources(this._RefreshDataToolStripButton, "_RefreshDataToolStripButton");
            this._RefreshDataToolStripButton.Name = "_RefreshDataToolStripButton";
            this._RefreshDataToolStripButton.Click += new System.EventHandler(this._RefreshDataToolStripButton_Click);
            // 
            // _ConfigurationToolStripButton
            // 
            resources.ApplyResources(this._ConfigurationToolStripButton, "_ConfigurationToolStripButton");
            this._ConfigurationToolStripButton.Name = "_ConfigurationToolStripButton";
            this._ConfigurationToolStripButton.Click += new System.EventHandler(this._ConfigurationToolStripButton_Click);
            // 
            // _ExportToExcelToolStripButton
            // 
            resources.ApplyResources(this._ExportToExcelToolStripButton, "_ExportToExcelToolStripButton");
            this._ExportToExcelToolStripButton.Name = "_ExportToExcelToolStripButton";
            this._ExportToExcelToolStripButton.Click += new System.EventHandler(this._ExportToExcelToolStripButton_Click);
            // 
            // _ToggleGroupByToolStripButton
            // 
            resources.ApplyResources(this._ToggleGroupByToolStripButton, "_ToggleGroupByToolStripButton");
            this._ToggleGroupByToolStripButton.Name = "_ToggleGroupByToolStripButton";
            this._ToggleGroupByToolStripButton.Click += new System.EventHandler(this._ToggleGroupByToolStripButton_Click);
            // 
            // _CurrentViewTextToolStripLabel
            // 
            resources.ApplyResources(this._CurrentViewTextToolStripLabel, "_CurrentViewTextToolStripLabel");
            this._CurrentViewTextToolStripLabel.Name = "_CurrentViewTextToolStripLabel";
            this._CurrentViewTextToolStripLabel.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            // 
            // _LoadingVeilToolStripButton
            // 
            resources.ApplyResources(this._LoadingVeilToolStripButton, "_LoadingVeilToolStripButton");
            this._LoadingVeilToolStripButton.Name = "_LoadingVeilToolStripButton";
            this._LoadingVeilToolStripButton.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            // 
            // _ContextMenuStrip
            // 
            this._ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._DeleteToolStripMenuItem});
            this._ContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this._ContextMenuStrip, "_ContextMenuStrip");
            this._ContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this._ContextMenuStrip_Closed);
            // 
            // _DeleteToolStripMenuItem
            // 
            resources.ApplyResources(this._DeleteToolStripMenuItem, "_DeleteToolStripMenuItem");
            this._DeleteToolStripMenuItem.Name = "_DeleteToolStripMenuItem";
            // 
            // _MiddleSplitContainer
            // 
            resources.ApplyResources(this._MiddleSplitContainer, "_MiddleSplitContainer");
            this._MiddleSplitContainer.Name = "_MiddleSplitContainer";
            // 
            // _MiddleSplitContainer.Panel1
            // 
            this._MiddleSplitContainer.Panel1.Controls.Add(this._UltraGrid);
            // 
            // _MiddleSplitContainer.Panel2
            // 
            this._MiddleSplitContainer.Panel2.Controls.Add(this._DetailDataGridView);
            this._MiddleSplitContainer.Panel2Collapsed = true;
            // 
            // _UltraGrid
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.LightSkyBlue;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this._UltraGrid.DisplayLayout.Appearance = appearance1;
            this._UltraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this._UltraGrid.DisplayLayout.InterBandSpacing = 10;
            this._UltraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this._UltraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this._UltraGrid.DisplayLayout.Override.CardAreaAppearance = appearance2;
            this._UltraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this._UltraGrid.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.RowAndCell;
            this._UltraGrid.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Combo;
            this._UltraGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance3.BackColor = System.Drawing.Color.AliceBlue;
            appearance3.BackColor2 = System.Drawing.Color.LightSkyBlue;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this._UltraGrid.DisplayLayout.Override.HeaderAppearance = appearance3;
            this._UltraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance4.BorderColor = System.Drawing.Color.LightSkyBlue;
            this._UltraGrid.DisplayLayout.Override.RowAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.AliceBlue;
            appearance5.BackColor2 = System.Drawing.Color.LightSkyBlue;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this._UltraGrid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            this._UltraGrid.DisplayLayout.Override.RowSelectorWidth = 12;
            this._UltraGrid.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance6.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance6.BackColor2 = System.Drawing.Color.LightCyan;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this._UltraGrid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this._UltraGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this._UltraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            appearance7.BackColor = System.Drawing.Color.White;
            appearance7.BackColor2 = System.Drawing.Color.Gainsboro;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this._UltraGrid.DisplayLayout.Override.SummaryFooterAppearance = appearance7;
            this._UltraGrid.DisplayLayout.RowConnectorColor = System.Drawing.Color.LightSkyBlue;
            this._UltraGrid.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this._UltraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this._UltraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this._UltraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            resources.ApplyResources(this._UltraGrid, "_UltraGrid");
            this._UltraGrid.Name = "_UltraGrid";
            this._UltraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this._UltraGrid_InitializeLayout);
            this._UltraGrid.AfterSummaryDialog += new Infragistics.Win.UltraWinGrid.AfterSummaryDialogEventHandler(this._UltraGrid_AfterSummaryDialog);
            this._UltraGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this._UltraGrid_MouseClick);
            this._UltraGrid.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this._UltraGrid_BeforeCellActivate);
            // 
            // _DetailDataGridView
            // 
            this._DetailDataGridView.AllowUserToAddRows = false;
            this._DetailDataGridView.AllowUserToDeleteRows = false;
            this._DetailDataGridView.AllowUserToResizeRows = false;
            this._DetailDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._DetailDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._DetailDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._DetailDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._DetailDataGridView.ColumnHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._DetailDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this._DetailDataGridView, "_DetailDataGridView");
            this._DetailDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this._DetailDataGridView.MultiSelect = false;
            this._DetailDataGridView.Name = "_DetailDataGridView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._DetailDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this._DetailDataGridView.RowHeadersVisible = false;
            this._DetailDataGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Gainsboro;
            this._DetailDataGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Maroon;
            this._DetailDataGridView.RowTemplate.Height = 20;
            this._DetailDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // _SaveFileDialog
            // 
            this._SaveFileDialog.DefaultExt = "xls";
            resources.ApplyResources(this._SaveFileDialog, "_SaveFileDialog");
            // 
            // DynamicGridViewDockPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._ToolStrip);
            this.Controls.Add(this._MiddleSplitContainer);
            this.Name = "DynamicGridViewDockPage";
            this._ToolStrip.ResumeLayout(false);
            this._ToolStrip.PerformLayout();
            this._ContextMenuStrip.ResumeLayout(false);
            this._MiddleSplitContainer.Panel1.ResumeLayout(false);
            this._MiddleSplitContainer.Panel2.ResumeLayout(false);
            this._MiddleSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._UltraGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._DetailDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
