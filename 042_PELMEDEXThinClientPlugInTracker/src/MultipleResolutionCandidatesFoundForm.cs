/*
 * Dialog that lists candidate individuals in a grid and exposes the one the user picks. Assigning
 * Individuals refills the grid with one row per individual and keeps the object in the row's Tag,
 * so the Individual property reads the current selection straight from the Tag. Clicking a
 * last-name or first-name link fetches that individual's details asynchronously and opens a
 * properties dialog when they arrive. A double-click or the OK button ends with DialogResult OK,
 * and Escape ends with Cancel. The grid handlers log and swallow exceptions, so a failing click
 * does not close the form.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Drawing;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Provides feedback to the user that there are multiple possible
    /// individuals who could be assigned with an interaction, it allows
    /// the user to select one.
    /// </summary>
    public partial class MultipleResolutionCandidatesFoundForm : Form
    {
        #region Private Fields

        /// <summary>
        /// Starts empty and is only ever replaced with a non-null collection, so the Individuals
        /// getter never returns null.
        /// </summary>
        private Collection<Individual> _Individuals = new Collection<Individual>();

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run before Individuals is set, because the setter fills
        /// _DataGridView, which InitializeComponent creates.
        /// </summary>
        public MultipleResolutionCandidatesFoundForm(Collection<Individual> individuals)
        {
            Guard.ArgumentNotNull(individuals, "individuals");

            InitializeComponent();
            Individuals = individuals;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the <see cref="Individual" /> that was selected on the form.
        /// </summary>
        public Individual Individual
        {
            // Read fresh from the grid on each access; null when no row is selected or the
            // selected row's Tag is not an Individual.
            get { return GetSelectedIndividual(); }
        }

        public Collection<Individual> Individuals
        {
            get
            {
                return _Individuals;
            }

            set
            {
                // Null does not replace the field. It empties, in place, the collection object a
                // caller last assigned, and then clears the rows.
                if (value != null)
                {
                    _Individuals = value;
                    LoadIndividuals();
                }
                else
                {
                    _Individuals.Clear();
                    _DataGridView.Rows.Clear();
                }
            }
        }

        #endregion

        #region Private Methods

        private void LoadIndividuals()
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                // When called off the UI thread, the method queues itself with BeginInvoke and
                // returns at once, so the rows appear only after this call has finished.
                if (InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(LoadIndividuals));
                }
                else
                {
                    try
                    {
                        // Clearing first keeps a repeated assignment from appending duplicate
                        // rows.
                        _DataGridView.Rows.Clear();

                        // Add each of the individuals to the table
                        TraceTopics.TrackerPlugin.status("Loading {} contacts into the DataGridView.", _Individuals.Count);

                        foreach (Individual individual in _Individuals)
                        {
                            // Values fill the columns in designer order: last name, first name,
                            // then OrganizationId in the organization column, and the filler
                            // column stays empty. For three individuals, Add returns indexes 0, 1
                            // and 2.
                            int rowIndex = _DataGridView.Rows.Add(new object[] {individual.LastName, individual.FirstName, individual.OrganizationId});

                            TraceTopics.TrackerPlugin.verbose("Added new row to DataGridView.  Index: {}, Individual Name: {}", rowIndex, individual.FirstName);
                            // The Tag carries the object so that selection, link clicks and
                            // double-clicks map a row back to its Individual without a lookup.
                            _DataGridView.Rows[rowIndex].Tag = individual;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rows added before the failure stay in the grid.
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while loading Individual objects into the DataGridView.");
                        
                        LocalizedMessageBox.Show(this, 
                                                Resources.ErrorLoadingResolutionCandidatesIntoForm,
                                                Resources.ErrorCaptionTrackerError,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private Individual GetSelectedIndividual()
        {
            if (_DataGridView.SelectedRows.Count > 0)
            {
                // The grid selects whole rows; when several are selected, the first entry of
                // SelectedRows is returned.
                return _DataGridView.SelectedRows[0].Tag as Individual;
            }

            return null;
        }

        #region DataGridView Code for handling the links

        /// <summary>
        /// True only for a body cell in a link column. The two name columns qualify, but the
        /// organization and filler text columns do not, and RowIndex -1 (the header) is excluded.
        /// An out-of-range column index throws and is logged, and the method returns false.
        /// </summary>
        private bool IsANonHeaderLinkCell(DataGridViewCellEventArgs cellEvent)
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    if (_DataGridView.Columns[cellEvent.ColumnIndex] is DataGridViewLinkColumn)
                    {
                        // Exlude header row
                        if ((cellEvent.RowIndex != -1))
                        {
                            return true;
                        }
                    }

                    return false;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                    return false;
                }
            }
        }

        private void HandleLinkClick(DataGridViewCellEventArgs e)
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Rows whose Tag is not an Individual are ignored.
                    if ((_DataGridView.Rows[e.RowIndex].Tag is Individual))
                    {
                        // Get the row and cell values
                        Individual individualForRow = _DataGridView.Rows[e.RowIndex].Tag as Individual;
                        object cellValue = _DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

                        // DBNull means the cell holds no data, so nothing is opened.
                        if (cellValue is DBNull)
                        {
                            // Do nothing
                            TraceTopics.TrackerPlugin.status("A cell link was clicked, but the cell data could not be determinded.  Doing nothing.");
                            return;
                        }

                        string cellData = cellValue.ToString();

                        // Either name column opens the individual's properties; the organization
                        // column is the only one that opens organization properties.
                        if (e.ColumnIndex == _LastNameColumn.Index | e.ColumnIndex == _FirstNameColumn.Index)
                        {
                            if (individualForRow != null)
                            {
                                TraceTopics.TrackerPlugin.status("Showing properties for Individual \"{}\" with id {}.", individualForRow.FirstName, individualForRow.IndividualId);
                                ShowIndividualProperties(individualForRow.IndividualId, e.RowIndex);
                            }
                        }
                        else if (e.ColumnIndex == _OrganizationColumn.Index)
                        {
                            if (individualForRow != null)
                            {
                                TraceTopics.TrackerPlugin.status("Showing properties for {} {}'s organization \"{}\".", individualForRow.FirstName, individualForRow.LastName, individualForRow.OrganizationId);
                                TrackerPlugIn.ShowOrganizationPropertiesForIndividual(individualForRow.IndividualId);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }
        }

        private void ShowIndividualProperties(string individualId, int rowIndex)
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Get the individual's details
                    TraceTopics.TrackerPlugin.status("Retrieving details for individual with id {} from _ResultsDataGridView row {}.", individualId, rowIndex);
                    // The call returns immediately. The dialog opens from
                    // GetIndividualDetailsCompleted, and rowIndex is passed as the third argument.
                    TrackerPlugIn.TrackerUser.GetIndividualDetailsAsync(individualId, new EventHandler<GetIndividualDetailsCompletedEventArgs>(GetIndividualDetailsCompleted), rowIndex);
                }
                catch (Exception ex)
                {
                    // Only failures in starting the request land here; failures of the request
                    // itself arrive in the completion handler.
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to asynchronously retrieve the individual details for the individual properties form.  NOT showing individual properties form.");
                    
                    LocalizedMessageBox.Show(this, 
                                                Resources.ErrorContactSearchShowingProperties,
                                                Resources.ErrorCaptionTrackerError,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                }
            }
        }

        private void GetIndividualDetailsCompleted(object sender, GetIndividualDetailsCompletedEventArgs e)
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope("GetIndividualDetailsCompleted"))
            {
                try
                {
                    // Check for an error
                    if (e.Error == null && e.IndividualDetails != null && e.IndividualDetails.Individual != null)
                    {
                        TraceTopics.TrackerPlugin.status("Successfully retrieved the individual details for \"{} {}\" with IndivualId {}.  Showing individual properties form now.", e.IndividualDetails.Individual.FirstName, e.IndividualDetails.Individual.LastName, e.IndividualDetails.Individual.IndividualId);

                        // The dialog opens only when no error came back and both the details and
                        // their Individual are present; any other outcome goes to the else branch.
                        ContactPropertiesForm contactPropertiesForm = new ContactPropertiesForm(e.IndividualDetails);
                        contactPropertiesForm.StartPosition = FormStartPosition.CenterParent;

                        // The dialog is modal over this form, so the candidate list waits until
                        // the properties dialog is closed.
                        contactPropertiesForm.ShowDialog(this);
                    }
                    else
                    {
                        // e.Error can be null here when the call returned no details, and it is
                        // passed to the trace unchanged.
                        TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while processing the results of the asynchronous retrieval of the individual details.  NOT showing individual properties form.");
                    
                        LocalizedMessageBox.Show(this, 
                                                Resources.ErrorContactSearchShowingProperties,
                                                Resources.ErrorCaptionTrackerError,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing the results of the asynchronous retrieval of the individual details.  NOT showing individual properties form.");
                    
                    LocalizedMessageBox.Show(this, 
                                                Resources.ErrorContactSearchShowingProperties,
                                                Resources.ErrorCaptionTrackerError,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                }
            }
        }
        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only body cells in link columns reach HandleLinkClick; clicks on the organization
        /// column, the filler column or the header do nothing.
        /// </summary>
        private void _DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    if (IsANonHeaderLinkCell(e))
                    {
                        HandleLinkClick(e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }
        }

        private void _DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Colours are set on every formatting pass, so they follow selection changes:
                    // white on the selection highlight and blue otherwise.
                    if (_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewLinkCell)
                    {
                        DataGridViewLinkCell cell = _DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewLinkCell;
                        if (cell != null)
                        {
                            if (cell.Selected)
                            {
                                cell.LinkColor = Color.White;
                                cell.VisitedLinkColor = Color.White;
                            }
                            else
                            {
                                cell.LinkColor = Color.Blue;
                                cell.VisitedLinkColor = Color.Blue;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }

        }

        private void _DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Rows[-1] on a header double-click throws and is only logged, so the form
                    // stays open.
                    Individual individual = _DataGridView.Rows[e.RowIndex].Tag as Individual;
                    if (individual != null)
                    {
                        TraceTopics.TrackerPlugin.status("Individual {} was selected.", individual.FirstName + " " + individual.LastName);

                        // Setting OK before Close lets the caller read the choice through
                        // Individual, which reads the grid's current selection.
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }
        }

        /// <summary>
        /// Escape is intercepted here, before the controls see it, and closes the form with Cancel;
        /// every other key goes to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            // See if this was a KeyDown or SysKeyDown message
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                Keys key = keyData;
                // keyData includes modifier flags, so Shift+Escape does not equal Keys.Escape and
                // is passed to the base class.
                if (key == Keys.Escape)
                {
                    TraceTopics.TrackerPlugin.status("User hit the escape key.  Closing the MultipleResolutionCandidatesFound form.");
             
					DialogResult = DialogResult.Cancel;

					this.Close();
                    // Returning true marks the key as handled, so no control receives it.
                    return true;
                }
            }

            // Call the base class and let it handle the key
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
