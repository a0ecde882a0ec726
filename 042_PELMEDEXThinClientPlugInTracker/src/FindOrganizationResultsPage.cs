/*
 * Shows the results of an organization search in a grid and lets the user pick, view, edit or
 * delete an organization. When the owning wizard raises SearchResultsAvailable, UpdateDataGridView
 * moves onto the UI thread and fills the grid, storing each OrganizationView in its row's Tag. It
 * also writes the first result into the wizard's Organization property. Row entry and double-click
 * also update that property, and a double-click can close the wizard. A name link or the
 * Properties menu fetches details asynchronously and shows a properties form, whose edits are
 * written back into the row. The Delete menu confirms, deletes asynchronously and removes the row;
 * both async paths pass the row index as user state and set a wait cursor that their completion
 * handlers clear.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Represents a page of the FindOrganizationWizardForm.  The page displays the results of the search criteria.
    /// </summary>
    public class FindOrganizationResultsPage : InternalWizardPage
    {
        #region Private Fields

        /// <summary>
        /// The owning wizard, kept for the life of the page. It supplies the Organizations list
        /// that fills the grid and receives the selected Organization. Its DialogResult is set when
        /// a double-click should end the search.
        /// </summary>
        private FindOrganizationWizardForm _Wizard;
        
        #endregion

        /// <summary>
        /// The unique page identifier for the FindOrganizationResultsPage.
        /// </summary>
        public static readonly string PageId = "ResultsPage";

        #region Construction

        /// <summary>
        /// Initializes a new instance of the FindOrganizationResultsPage class.
        /// </summary>
        /// <param name="wizard">The FindOrganizationWizardForm wizard this page is used for.</param>
        public FindOrganizationResultsPage(FindOrganizationWizardForm wizard)
        {
            // Trace scope around construction. The body builds the controls and sets navigation
            // ids and the initial status bar state. It then subscribes to this page's SetActive
            // and to the wizard's SearchResultsAvailable event, which is how results reach the
            // grid.
            using (TraceTopics.TrackerWizards.scope("FindOrganizationResultsPage"))
            {
                TraceTopics.TrackerWizards.status("Initializing UI components on FindOrganizationResultsPage");
                
                // This must run first, because it creates every control the following lines touch.
                // Moving any of them above it would dereference null fields.
                InitializeComponent();

                //set up the page
                //
                this._Wizard = wizard;
                // Ids the wizard template uses for navigation. Both Back and Next point at the
                // start page, so leaving this page in either direction returns to the search
                // criteria.
                this.WizardPageID = PageId;
                this.WizardBackPageID = FindOrganizationStartPage.PageId;
                this.WizardNextPageID = FindOrganizationStartPage.PageId;

                //status bar
                //
                this._ResultsStatusLabel.Visible = false;
                // The status label stays hidden until UpdateDataGridView has a result count for
                // it. The More Information button is shown only when exactly 1000 results arrive.
                this._MoreInformationDropDownButton.Visible = false;

                //set images
                //
                this._DeleteToolStripMenuItem.Image = Resources.DeleteImage;
                // Menu icons come from the resources. The Delete item's visibility is decided
                // later, each time the context menu opens.
                this._PropertiesToolStripMenuItem.Image = Resources.PropertiesImage;

                //register the setactive handler
                //
                this.SetActive += new CancelEventHandler(this.FindOrganizationResultsPage_SetActive);

                //register the search results available handler on the wizard
                this._Wizard.SearchResultsAvailable += new EventHandler<EventArgs>(this._Wizard_SearchResultsAvailable);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when the user has pressed the Back button.  Resets the page.
        /// </summary>
        /// <param name="e">WizardPageEventArgs object constructed by the InternalWizardPage.OnWizardBack(EventArgs e) method.</param>
        public override void OnWizardBack(WizardPageEventArgs e)
        {
            // Puts the page back into its waiting state (loader visible, labels and button hidden,
            // grid empty). The next search then shows the loader until SearchResultsAvailable
            // refills the grid, instead of showing stale rows.
            using (TraceTopics.TrackerWizards.scope("OnWizardBack"))
            {
                //reset the search page when the wizard page navigates back
                //
                this._LoaderPictureBox.Visible = true;
                this._NoResultsLabel.Visible = false;
                this._ResultsStatusLabel.Visible = false;
                this._MoreInformationDropDownButton.Visible = false;
                // Only the grid is cleared here. The wizard's Organization property keeps whatever
                // row was last selected.
                this._ResultsDataGridView.Rows.Clear();

                // The base call runs after the reset, so the controls are already cleared when the
                // template navigates to WizardBackPageID.
                base.OnWizardBack(e);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs whenever the wizard shows this page. It enables Back and Finish but not Next, so
        /// the user can finish even when the grid is empty.
        /// </summary>
        private void FindOrganizationResultsPage_SetActive(object sender, CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("FindOrganizationResultsPage_SetActive"))
            {
                // As in every handler here, exceptions are traced and swallowed so a UI event
                // cannot escape to the caller.
                try
                {
                    //the Finish button must be enabled in order to be able 
                    //to skip this page because there are zero results
                    //
                    this.SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                }
            }
        }

        /// <summary>
        /// Double-click selects the row's organization and, if the wizard asks for it, ends the
        /// dialog. A double-click on a column header gives RowIndex -1, so the Rows indexer throws,
        /// the catch traces it and nothing is selected.
        /// </summary>
        private void _ResultsDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_ResultsDataGridView_CellDoubleClick"))
            {
                try
                {
                    PELMEDEX.IceLib.Tracker.OrganizationView organization =
                        this._ResultsDataGridView.Rows[e.RowIndex].Tag as PELMEDEX.IceLib.Tracker.OrganizationView;
                    // The Tag is set for every row that UpdateDataGridView adds. The null check
                    // also covers rows whose Tag holds another type.
                    if (organization != null)
                    {
                        TraceTopics.TrackerWizards.status("Organization {} was selected.", organization.Name);
                        // Organization is assigned before DialogResult, so whoever reads the
                        // wizard after it closes sees the clicked row.
                        this._Wizard.Organization = organization;

                        //return the selected organization and close
                        //
                        if (this._Wizard.ShouldCloseOnOrganizationDoubleClick == true)
                        {
                            TraceTopics.TrackerWizards.status("_Wizard.ShouldCloseOnOrganizationDoubleClick is true.  Closing form");
                            // On a form shown with ShowDialog, assigning DialogResult closes it.
                            // When the wizard's flag is false, the click only updates the
                            // selection.
                            this._Wizard.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            TraceTopics.TrackerWizards.status("_Wizard.ShouldCloseOnOrganizationDoubleClick is false.  NOT closing form");
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                }
            }
        }

        /// <summary>
        /// Keeps the wizard's Organization in step with the current row. RowEnter fires for mouse
        /// and keyboard moves alike, so arrow keys also change the selection.
        /// </summary>
        private void _ResultsDataGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_ResultsDataGridView_RowEnter"))
            {
                try
                {
                    PELMEDEX.IceLib.Tracker.OrganizationView organization =
                        this._ResultsDataGridView.Rows[e.RowIndex].Tag as PELMEDEX.IceLib.Tracker.OrganizationView;
                    if (organization != null)
                    {
                        this._Wizard.Organization = organization;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                }
            }
        }

        /// <summary>
        /// The wizard's event may be raised from a non-UI thread. UpdateDataGridView, not this
        /// handler, takes care of marshaling.
        /// </summary>
        private void _Wizard_SearchResultsAvailable(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_Wizard_SearchResultsAvailable"))
            {
                try
                {
                    TraceTopics.TrackerWizards.status("Search results available.  Calling UpdateDataGridView().");
                    //call UpdateDataGridView() to load the results
                    //
                    this.UpdateDataGridView();
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                }
            }
        }

        /// <summary>
        /// A content click (on the link text itself) in the name column opens the properties form.
        /// Clicks in other cells or on headers are ignored.
        /// </summary>
        private void _ResultsDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_ResultsDataGridView_CellContentClick"))
            {
                try
                {
                    // Only data rows of a link column pass. _NameColumn is the only link column,
                    // so in practice this means a name link.
                    if (IsANonHeaderLinkCell(e))
                    {
                        HandleLinkClick(e);
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                }
            }
        }

        /// <summary>
        /// Keeps the name links readable on selected rows. Selected cells draw on the highlight
        /// background, so their link colour becomes white, and unselected cells use blue. Both
        /// LinkColor and VisitedLinkColor are set so that a clicked link matches the rest of its
        /// row.
        /// </summary>
        private void _ResultsDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_ResultsDataGridView_CellFormatting"))
            {
                try
                {
                    // Other columns are plain text and keep the designer styles. The cast below
                    // still checks the cell type before changing colours.
                    if (e.ColumnIndex == this._NameColumn.Index)
                    {
                        DataGridViewLinkCell linkCell = 
                            this._ResultsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewLinkCell;

                        if (linkCell != null)
                        {
                            if (linkCell.Selected == true)
                            {
                                linkCell.LinkColor = Color.White;
                                linkCell.VisitedLinkColor = Color.White;
                            }
                            else
                            {
                                linkCell.LinkColor = Color.Blue;
                                linkCell.VisitedLinkColor = Color.Blue;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                }
            }
        }

        /// <summary>
        /// Right-click selects the row under the pointer before the context menu opens. The menu
        /// handlers act on SelectedRows[0], so this selection decides which organization they use.
        /// </summary>
        private void _ResultsDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_ResultsDataGridView_MouseDown"))
            {
                try
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        // HitTest gives RowIndex -1 for the column header and for empty space
                        // below the last row. In those cases no menu is shown.
                        DataGridView.HitTestInfo info = this._ResultsDataGridView.HitTest(e.X, e.Y);
                        if (info.RowIndex >= 0)
                        {
                            // MultiSelect is false in the designer, so selecting this row
                            // deselects any other. SelectedRows[0] is then this row.
                            this._ResultsDataGridView.Rows[info.RowIndex].Selected = true;

                            // This is re-evaluated on every right-click from the plug-in's current
                            // rights. Either right is enough to show Delete.
                            this._DeleteToolStripMenuItem.Visible = TrackerPlugIn.TrackerRights.CanDeleteOrganizations ||
                                TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration;

                            this._GridViewMenuStrip.Show(this._ResultsDataGridView, new Point(e.X, e.Y));
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception);
                }
            }
        }

        /// <summary>
        /// Opens the properties form for the selected row. All three failure paths (no selected
        /// row, a Tag that is not an OrganizationView, or an exception) set errorOccurred, so the
        /// warning box is shown once, after the try block.
        /// </summary>
        private void _PropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_PropertiesToolStripMenuItem_Click"))
            {
                bool errorOccurred = false;
                try
                {
                    // With no selected row, the indexer throws instead of returning null. That
                    // case therefore goes through the catch below.
                    DataGridViewRow selectedRow = this._ResultsDataGridView.SelectedRows[0];
                    if (selectedRow != null)
                    {
                        PELMEDEX.IceLib.Tracker.OrganizationView organization =
                            selectedRow.Tag as PELMEDEX.IceLib.Tracker.OrganizationView;
                        if (organization != null)
                        {
                            // Passing the row index lets the completion handler find the row again
                            // and write edited values back into it.
                            ShowOrganizationProperties(organization.Id, selectedRow.Index);
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.warning("Could not get OrganizationView from row because " +
                                "\"row.Tag as OrganizationView\" was null.  NOT showing organization properties form.");
                            errorOccurred = true;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Could not get selected row because " +
                            "_ResultsDataGridView.SelectedRows[0] was null.  NOT showing organization properties form.");
                        errorOccurred = true;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception,  "Caught exception while trying to retreive OrganizationView " +
                        "from selected row and show the organization properties form.");
                    errorOccurred = true;
                }

                // The message box is shown outside the try, so a failure while showing it is not
                // traced by that catch.
                if (errorOccurred == true)
                {
                    LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Deletes the selected row's organization after a Yes/No confirmation. Failure handling
        /// follows the Properties handler: one flag and one warning box after the try.
        /// </summary>
        private void _DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_DeleteToolStripMenuItem_Click"))
            {
                bool errorOccurred = false;
                try
                {
                    DataGridViewRow selectedRow = this._ResultsDataGridView.SelectedRows[0];
                    if (selectedRow != null)
                    {
                        PELMEDEX.IceLib.Tracker.OrganizationView organization =
                            selectedRow.Tag as PELMEDEX.IceLib.Tracker.OrganizationView;
                        if (organization != null)
                        {
                            //confirm the organization deletion
                            //
                            if (ConfirmDelete(organization) == false)
                            {
                                //user selected no
                                TraceTopics.TrackerPlugin.status("Aborting delete organization operation " +
                                    "because the user did not confirm it.");
                                // Declining returns before the errorOccurred check, so a cancelled
                                // delete shows no error box.
                                return;
                            }

                            //the user selected yes, delete the organization
                            //
                            TraceTopics.TrackerPlugin.status("Executing delete organization operation " + 
                                "because the user confirmed it.");
                            // This only starts the delete. The row stays in the grid until
                            // DeleteOrganizationCompleted reports success and removes it.
                            DeleteOrganization(organization.Id, selectedRow.Index);
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.warning("Could not get OrganizationView from row because " +
                                "\"row.Tag as OrganizationView\" was null.  NOT deleting organization.");
                            errorOccurred = true;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Could not get selected row because " +
                            "_ResultsDataGridView.SelectedRows[0] was null.  NOT deleting organization.");
                        errorOccurred = true;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught exception while trying to retreive OrganizationView " +
                        "from selected row and delete the organization.");
                    errorOccurred = true;
                }

                if (errorOccurred == true)
                {
                    LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchDeletingOrganization,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from the wizard's Organizations. When called off the UI thread it
        /// queues itself with BeginInvoke and returns at once, so the else branch always runs on
        /// the UI thread. That branch hides the loader, clears old rows, adds one tagged row per
        /// organization and selects the first. It then sets the status text from the count.
        /// </summary>
        private void UpdateDataGridView()
        {
            using (TraceTopics.TrackerWizards.scope("UpdateDataGridView"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.TrackerWizards.status("Invoke is required, invoking UpdateListViewDelegate.");
                    // BeginInvoke does not wait. The rebuild happens later on the UI thread, and
                    // this call returns before the grid changes.
                    this.BeginInvoke(new MethodInvoker(this.UpdateDataGridView));
                }
                else
                {
                    try
                    {
                        // From here the controls are touched directly, which is only valid because
                        // InvokeRequired was false.
                        TraceTopics.TrackerWizards.status("Invoke is NOT required.");

                        //hide the animated loader
                        //
                        this._LoaderPictureBox.Visible = false;

                        //clear any existing rows
                        //
                        this._ResultsDataGridView.Rows.Clear();

                        //load the grid with the results of the search
                        //
                        TraceTopics.TrackerWizards.status("Loading {} search results into the DataGridView.", 
                            _Wizard.Organizations.Count);
                        // Rows were cleared first, so repeated result events replace the grid
                        // rather than append to it.
                        foreach (PELMEDEX.IceLib.Tracker.OrganizationView organization in _Wizard.Organizations)
                        {
                            // Rows.Add returns the new row's index. The value order (Name, Type,
                            // City, State, Country) matches the designer's column order and the
                            // positional Cells[0..4] writes in UpdateGridViewRow.
                            int newIndex = this._ResultsDataGridView.Rows.Add(new object[] { 
                                organization.Name, 
                                organization.Type,
                                organization.City,
                                organization.State,
                                organization.Country
                            });

                            // Verbose trace for each row. A search at the 1000 cap writes 1000 of
                            // these lines.
                            TraceTopics.TrackerWizards.verbose("Added new row to DataGridView.  Index: {}, Organization Name: {}", 
                                newIndex, organization.Name);

                            //set the row height so that the icons dont get cut off
                            //
                            this._ResultsDataGridView.Rows[newIndex].Height = 20;

                            //set the item tag
                            this._ResultsDataGridView.Rows[newIndex].Tag = organization;

                            //set the first selected row to the Organization property
                            //
                            if (newIndex == 0)
                            {
                                // The first result becomes the wizard's Organization, so a result
                                // is selected even if the user never clicks a row. It is later
                                // replaced by RowEnter or a double-click.
                                this._Wizard.Organization = organization;
                            }
                        }

                        //display the no results label if search returned none
                        //
                        if (this._Wizard.Organizations.Count <= 0)
                        {
                            this._NoResultsLabel.Visible = true;

                            if (this._Wizard.Organizations.Count == 0)
                            {
                                this._ResultsStatusLabel.Text =
                                    string.Format(Localization.LoadString("NUMBER_RESULTS_PLURAL"),
                                    this._Wizard.Organizations.Count);
                            }
                        }
                        else
                        {
                            // From here on there is at least one result. For example, 1 gives the
                            // singular text, exactly 1000 gives the maximum text plus the More
                            // Information button, and 5 gives the plural text.
                            this._NoResultsLabel.Visible = false;
                            //configure the status label and more information button
                            //
                            if (this._Wizard.Organizations.Count == 1)
                            {
                                this._ResultsStatusLabel.Text =
                                    string.Format(Localization.LoadString("NUMBER_RESULTS_SINGULAR"),
                                    this._Wizard.Organizations.Count);
                            }
                            else if (this._Wizard.Organizations.Count == 1000)
                            {
                                // Exactly 1000 is treated as reaching the search maximum. Any
                                // other count, higher or lower, uses the plural text.
                                TraceTopics.TrackerWizards.status("Search returned the maximum number allowed: 1000.");
                                this._ResultsStatusLabel.Text =
                                    string.Format(Localization.LoadString("NUMBER_RESULTS_MAXIMUM"),
                                    this._Wizard.Organizations.Count);
                                // Nothing in this method hides the button again for other counts.
                                // Only OnWizardBack and the constructor hide it.
                                this._MoreInformationDropDownButton.Visible = true;
                            }
                            else
                            {
                                this._ResultsStatusLabel.Text =
                                    string.Format(Localization.LoadString("NUMBER_RESULTS_PLURAL"),
                                    this._Wizard.Organizations.Count);
                            }

                            // The status label becomes visible only in this non-empty branch.
                            this._ResultsStatusLabel.Visible = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        TraceTopics.TrackerWizards.exception(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Joins City, State and Country with single spaces, skipping null or empty parts so no
        /// double or leading spaces appear. For example, City "Lyon", State "" and Country "France"
        /// give "Lyon France", and all three empty give an empty string.
        /// </summary>
        private string GetDisplayAddress(PELMEDEX.IceLib.Tracker.OrganizationView org)
        {
            System.Text.StringBuilder addressBuilder = new System.Text.StringBuilder();

            if (string.IsNullOrEmpty(org.City) == false)
            {
                addressBuilder.Append(org.City);
            }

            if (string.IsNullOrEmpty(org.State) == false)
            {
                if (addressBuilder.Length > 0)
                    addressBuilder.Append(" ");
                
                addressBuilder.Append(org.State);
            }

            if (string.IsNullOrEmpty(org.Country) == false)
            {
                if (addressBuilder.Length > 0)
                    addressBuilder.Append(" ");
                
                addressBuilder.Append(org.Country);
            }

            return addressBuilder.ToString();
        }

        /// <summary>
        /// True only for a cell in a DataGridViewLinkColumn that is not the header row (RowIndex
        /// -1). A ColumnIndex of -1 would make the Columns indexer throw, and the catch turns that
        /// into false.
        /// </summary>
        private bool IsANonHeaderLinkCell(DataGridViewCellEventArgs cellEvent)
        {
            using (TraceTopics.TrackerWizards.scope("IsANonHeaderLinkCell"))
            {
                try
                {
                    if (this._ResultsDataGridView.Columns[cellEvent.ColumnIndex] as DataGridViewLinkColumn != null
                            && cellEvent.RowIndex != -1)
                    {
                        return true;
                    }

                    return false;
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                    return false;
                }
            }
        }

        /// <summary>
        /// Opens the properties form for the clicked name link. The row's Tag supplies the
        /// organization id, and the row index is passed along for the later write-back.
        /// </summary>
        private void HandleLinkClick(DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("HandleLinkClick"))
            {
                try
                {
                    PELMEDEX.IceLib.Tracker.OrganizationView organization =
                        this._ResultsDataGridView.Rows[e.RowIndex].Tag as PELMEDEX.IceLib.Tracker.OrganizationView;
                    object cellValue = this._ResultsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

                    // An empty database value means there is no link to follow, so nothing opens.
                    if (cellValue is DBNull)
                    {
                        return;
                    }

                    //Dig out the link text.
                    string linkText = cellValue.ToString();

                    // The Tag, not the cell text, identifies the organization. A row whose Tag is
                    // not an OrganizationView opens nothing.
                    if (organization != null)
                    {
                        TraceTopics.TrackerWizards.status("Showing properties for Organization \"{}\" with id {}",
                            organization.Name, organization.Id);
                        ShowOrganizationProperties(organization.Id, e.RowIndex);
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception);
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous details request and returns at once. The row index travels as the
        /// request's user state, and GetOrganizationDetailsCompleted reads it back to update the
        /// same row.
        /// </summary>
        private void ShowOrganizationProperties(string organizationId, int rowIndex)
        {
            using (TraceTopics.TrackerPlugin.scope("ShowOrganizationProperties"))
            {
                try
                {
                    // The application-wide wait cursor is turned on here. Only
                    // GetOrganizationDetailsCompleted or the catch below turns it off again.
                    Application.UseWaitCursor = true;                    

                    TraceTopics.TrackerPlugin.status("Retrieving details for orgnization with id {} " + 
                        "from _ResultsDataGridView row {}.", organizationId, rowIndex);
                    //show the organization properties form
                    //
                    TrackerPlugIn.TrackerUser.GetOrganizationDetailsAsync(organizationId,
                        new EventHandler<PELMEDEX.IceLib.Tracker.GetOrganizationDetailsCompletedEventArgs>(
                        GetOrganizationDetailsCompleted), rowIndex);
                }
                catch (Exception exception)
                {
                    // The request never started, so no completion handler will clear the wait
                    // cursor. It has to be cleared here.
                    Application.UseWaitCursor = false;;

                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while trying to " +
                        "asynchronously retrieve the orgnization details for the organization properties form.  " +
                        "NOT showing organization properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Completion of the details request. It clears the wait cursor, shows the properties form
        /// modally when the data is complete, and on OK writes the edited values back into the row
        /// captured when the request started. Every failure ends in the same warning box.
        /// </summary>
        private void GetOrganizationDetailsCompleted(object sender, PELMEDEX.IceLib.Tracker.GetOrganizationDetailsCompletedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("GetOrganizationDetailsCompleted"))
            {
                try
                {
                    Application.UseWaitCursor = false;
                    // The page's own Cursor is reset as well as the application-wide wait cursor.
                    this.Cursor = Cursors.Default;

                    // All three must hold: no error, a details object, and its nested
                    // Organization. A missing piece falls to the else branch even when Error is
                    // null.
                    if (e.Error == null && e.OrganizationDetails != null && e.OrganizationDetails.Organization != null)
                    {
                        TraceTopics.TrackerPlugin.status("Successfully retrieved the organization details for \"{}\" " +
                            "with OrganizationId {}.  Showing organization properties form now.", 
                            e.OrganizationDetails.Organization.Name,
                            e.OrganizationDetails.Organization.OrganizationId);

                        //display the organization properties
                        //
                        OrganizationPropertiesForm propertiesForm = new OrganizationPropertiesForm(e.OrganizationDetails);
                        propertiesForm.StartPosition = FormStartPosition.CenterParent;

                        // Only an OK result counts as an edit. Any other result leaves the grid
                        // untouched.
                        if (propertiesForm.ShowDialog() == DialogResult.OK)
                        {
                            TraceTopics.TrackerPlugin.status("The user updated the organization record for organization " +
                                "with id {}.  Updating the row in _ResultsDataGridView.",
                                e.OrganizationDetails.Organization.OrganizationId);

                            //update the row with the new properties
                            //
                            int rowIndex;
                            // UserState is the boxed int from ShowOrganizationProperties, read
                            // back through ToString and TryParse. A null or non-numeric state
                            // skips the update without an error.
                            if (e.UserState != null && int.TryParse(e.UserState.ToString(), out rowIndex))
                            {
                                UpdateGridViewRow(rowIndex, propertiesForm.OrganizationView);
                            }
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.status("The user did not update the organization record for " +
                                "organization with id {}.", e.OrganizationDetails.Organization.OrganizationId);
                        }
                    }
                    else
                    {
                        // This branch is also reached with a null Error when only the details were
                        // missing. That value is passed to the trace as it is.
                        TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while processing the results of the " +
                            "asynchronous retrieval of the organization details.  NOT showing organization properties form.");
                        LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while processing the results of the " +
                        "asynchronous retrieval of the organization details.  NOT showing organization properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Writes an edited organization into the grid row at rowIndex. It sets the five cells by
        /// position, in the same order as Rows.Add. It also copies the same five fields into the
        /// row's Tag object, so later clicks and menus see the new values.
        /// </summary>
        private void UpdateGridViewRow(int rowIndex, PELMEDEX.IceLib.Tracker.OrganizationView organization)
        {
            using (TraceTopics.TrackerPlugin.scope("UpdateGridViewRow"))
            {
                try
                {
                    // An index outside the current rows makes this indexer throw. The catch below
                    // then traces it and the row is left unchanged.
                    DataGridViewRow row = this._ResultsDataGridView.Rows[rowIndex];

                    if (row != null)
                    {
                        row.Cells[0].Value = organization.Name;
                        row.Cells[1].Value = organization.Type;
                        row.Cells[2].Value = organization.City;
                        row.Cells[3].Value = organization.State;
                        row.Cells[4].Value = organization.Country;

                        PELMEDEX.IceLib.Tracker.OrganizationView organizationView = 
                            row.Tag as PELMEDEX.IceLib.Tracker.OrganizationView;
                        // The Tag object is updated in place rather than replaced. Any other
                        // holder of the same OrganizationView instance also sees the new values.
                        if (organizationView != null)
                        {
                            organizationView.Name = organization.Name;
                            organizationView.Type = organization.Type;
                            organizationView.City = organization.City;
                            organizationView.State = organization.State;
                            organizationView.Country = organization.Country;
                        }

                        TraceTopics.TrackerPlugin.status("Updated organization in row.  Index: {}, Name: {}  Type: {} " + 
                            "City: {} State: {} Country: {}", 
                            rowIndex, organization.Name, organization.Type, organization.City, organization.State, organization.Country);
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while updating the cell values for a row.");
                }
            }
        }

        /// <summary>
        /// Asks a Yes/No question with the organization name formatted into the message. Only Yes
        /// returns true; No, or closing the box, returns false.
        /// </summary>
        private bool ConfirmDelete(PELMEDEX.IceLib.Tracker.OrganizationView organization)
        {
            using(TraceTopics.TrackerPlugin.scope("ConfirmDelete"))
            {
                string caption = string.Format(Resources.ConfirmOrganizationDelete, organization.Name);
                if (LocalizedMessageBox.Show(this, caption, Resources.ConfirmDeleteCaption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Starts an asynchronous delete and returns at once. The two boolean arguments are passed
        /// to DeleteOrganizationAsync as they stand, and the row index travels as user state for
        /// DeleteOrganizationCompleted.
        /// </summary>
        private void DeleteOrganization(string organizationId, int rowIndex)
        {
            using (TraceTopics.TrackerPlugin.scope("ShowOrganizationProperties"))
            {
                try
                {
                    // The wait cursor is turned on for the request. DeleteOrganizationCompleted,
                    // or the catch below when the call fails to start, turns it off.
                    Application.UseWaitCursor = true;

                    TraceTopics.TrackerPlugin.status("Deleting organization with id {} " +
                        "from _ResultsDataGridView row {}.", organizationId, rowIndex);
                    //delete the organization
                    //
                    TrackerPlugIn.TrackerUser.DeleteOrganizationAsync(organizationId, false, true,
                        new AsyncCompletedEventHandler(DeleteOrganizationCompleted), rowIndex);
                }
                catch (Exception exception)
                {
                    // No completion callback follows a failed start, so the cursor is reset here
                    // before the warning box.
                    Application.UseWaitCursor = false; ;

                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while trying to " +
                        "asynchronously retrieve the organization details for the organization properties form.  " +
                        "NOT showing organization properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchDeletingOrganization,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Completion of the delete. It clears the wait cursor and, when no error is reported,
        /// removes the grid row whose index was captured when the delete began. Otherwise it traces
        /// the error and shows a warning box.
        /// </summary>
        private void DeleteOrganizationCompleted(object sender, AsyncCompletedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("GetOrganizationDetailsCompleted"))
            {
                try
                {
                    Application.UseWaitCursor = false;
                    this.Cursor = Cursors.Default;

                    //check for errors
                    //
                    if (e.Error == null)
                    {
                        TraceTopics.TrackerPlugin.status("Successfully deleted the organization.  Removing the row from the grid.");

                        //remove the row from the grid
                        int rowIndex;
                        // As with the details request, the row index comes back through UserState.
                        // An unparsable state leaves the row in place.
                        if (e.UserState != null && int.TryParse(e.UserState.ToString(), out rowIndex))
                        {
                            // RemoveAt shifts every later row down by one. For example, deleting
                            // row 2 of 5 makes the former row 3 the new row 2.
                            this._ResultsDataGridView.Rows.RemoveAt(rowIndex);
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while trying to asynchronously " + 
                            "delete an organization.");
                        LocalizedMessageBox.Show(this, Resources.ErrorContactSearchDeletingContact,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while processing the results of the " +
                        "asynchronous retrieval of the organization details.  NOT showing organization properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorContactSearchDeletingContact,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menu strip, which was created with it.
            // Disposing it here frees that menu together with the page.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindOrganizationResultsPage));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._ResultsDataGridView = new System.Windows.Forms.DataGridView();
            this._NameColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this._OrgTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._CityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._StateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._CountryColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._NoResultsLabel = new System.Windows.Forms.Label();
            this._LoaderPictureBox = new System.Windows.Forms.PictureBox();
            this._StatusStrip = new System.Windows.Forms.StatusStrip();
            this._ResultsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._MoreInformationDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._MoreInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._GridViewMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._PropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this._ResultsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).BeginInit();
            this._StatusStrip.SuspendLayout();
            this._GridViewMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            // 
            // _ResultsDataGridView
            // 
            this._ResultsDataGridView.AllowUserToAddRows = false;
            this._ResultsDataGridView.AllowUserToDeleteRows = false;
            this._ResultsDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this._ResultsDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this._ResultsDataGridView, "_ResultsDataGridView");
            this._ResultsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._ResultsDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this._ResultsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._ResultsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._NameColumn,
            this._OrgTypeColumn,
            this._CityColumn,
            this._StateColumn,
            this._CountryColumn});
            this._ResultsDataGridView.MultiSelect = false;
            this._ResultsDataGridView.Name = "_ResultsDataGridView";
            this._ResultsDataGridView.ReadOnly = true;
            this._ResultsDataGridView.RowHeadersVisible = false;
            this._ResultsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ResultsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ResultsDataGridView_MouseDown);
            this._ResultsDataGridView.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._ResultsDataGridView_RowEnter);
            this._ResultsDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._ResultsDataGridView_CellDoubleClick);
            this._ResultsDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._ResultsDataGridView_CellFormatting);
            this._ResultsDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._ResultsDataGridView_CellContentClick);
            // 
            // _NameColumn
            // 
            this._NameColumn.ActiveLinkColor = System.Drawing.Color.White;
            this._NameColumn.FillWeight = 150F;
            resources.ApplyResources(this._NameColumn, "_NameColumn");
            this._NameColumn.LinkColor = System.Drawing.Color.Blue;
            this._NameColumn.Name = "_NameColumn";
            this._NameColumn.ReadOnly = true;
            this._NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this._NameColumn.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // _OrgTypeColumn
            // 
            resources.ApplyResources(this._OrgTypeColumn, "_OrgTypeColumn");
            this._OrgTypeColumn.Name = "_OrgTypeColumn";
            this._OrgTypeColumn.ReadOnly = true;
            // 
            // _CityColumn
            // 
            this._CityColumn.FillWeight = 150F;
            resources.ApplyResources(this._CityColumn, "_CityColumn");
            this._CityColumn.Name = "_CityColumn";
            this._CityColumn.ReadOnly = true;
            // 
            // _StateColumn
            // 
            resources.ApplyResources(this._StateColumn, "_StateColumn");
            this._StateColumn.Name = "_StateColumn";
            this._StateColumn.ReadOnly = true;
            // 
            // _CountryColumn
            // 
            resources.ApplyResources(this._CountryColumn, "_CountryColumn");
            this._CountryColumn.Name = "_CountryColumn";
            this._CountryColumn.ReadOnly = true;
            // 
            // _NoResultsLabel
            // 
            resources.ApplyResources(this._NoResultsLabel, "_NoResultsLabel");
            this._NoResultsLabel.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this._NoResultsLabel.Name = "_NoResultsLabel";
            // 
            // _LoaderPictureBox
            // 
            this._LoaderPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._LoaderPictureBox, "_LoaderPictureBox");
            this._LoaderPictureBox.Name = "_LoaderPictureBox";
            this._LoaderPictureBox.TabStop = false;
            // 
            // _StatusStrip
            // 
            this._StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ResultsStatusLabel,
            this._MoreInformationDropDownButton});
            resources.ApplyResources(this._StatusStrip, "_StatusStrip");
            this._StatusStrip.Name = "_StatusStrip";
            this._StatusStrip.SizingGrip = false;
            // 
            // _ResultsStatusLabel
            // 
            this._ResultsStatusLabel.Name = "_ResultsStatusLabel";
            resources.ApplyResources(this._ResultsStatusLabel, "_ResultsStatusLabel");
            // 
            // _MoreInformationDropDownButton
            // 
            this._MoreInformationDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._MoreInformationToolStripMenuItem});
            resources.ApplyResources(this._MoreInformationDropDownButton, "_MoreInformationDropDownButton");
            this._MoreInformationDropDownButton.Margin = new System.Windows.Forms.Padding(20, 2, 0, 0);
            this._MoreInformationDropDownButton.Name = "_MoreInformationDropDownButton";
            this._MoreInformationDropDownButton.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this._MoreInformationDropDownButton.ShowDropDownArrow = false;
            // 
            // _MoreInformationToolStripMenuItem
            // 
            this._MoreInformationToolStripMenuItem.BackColor = System.Drawing.SystemColors.Info;
            this._MoreInformationToolStripMenuItem.Name = "_MoreInformationToolStripMenuItem";
            resources.ApplyResources(this._MoreInformationToolStripMenuItem, "_MoreInformationToolStripMenuItem");
            // 
            // _GridViewMenuStrip
            // 
            this._GridViewMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._PropertiesToolStripMenuItem,
            this._DeleteToolStripMenuItem});
            this._GridViewMenuStrip.Name = "_GridViewMenuStrip";
            resources.ApplyResources(this._GridViewMenuStrip, "_GridViewMenuStrip");
            // 
            // _PropertiesToolStripMenuItem
            // 
            this._PropertiesToolStripMenuItem.Name = "_PropertiesToolStripMenuItem";
            resources.ApplyResources(this._PropertiesToolStripMenuItem, "_PropertiesToolStripMenuItem");
            this._PropertiesToolStripMenuItem.Click += new System.EventHandler(this._PropertiesToolStripMenuItem_Click);
            // 
            // _DeleteToolStripMenuItem
            // 
            this._DeleteToolStripMenuItem.Name = "_DeleteToolStripMenuItem";
            resources.ApplyResources(this._DeleteToolStripMenuItem, "_DeleteToolStripMenuItem");
            this._DeleteToolStripMenuItem.Click += new System.EventHandler(this._DeleteToolStripMenuItem_Click);
            // 
            // FindOrganizationResultsPage
            // 
            this.Controls.Add(this._StatusStrip);
            this.Controls.Add(this._LoaderPictureBox);
            this.Controls.Add(this._NoResultsLabel);
            this.Controls.Add(this._ResultsDataGridView);
            this.Name = "FindOrganizationResultsPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._ResultsDataGridView, 0);
            this.Controls.SetChildIndex(this._NoResultsLabel, 0);
            this.Controls.SetChildIndex(this._LoaderPictureBox, 0);
            this.Controls.SetChildIndex(this._StatusStrip, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            ((System.ComponentModel.ISupportInitialize)(this._ResultsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).EndInit();
            this._StatusStrip.ResumeLayout(false);
            this._StatusStrip.PerformLayout();
            this._GridViewMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Results grid. Each data row's Tag holds its OrganizationView, and most handlers in the
        /// page key off that Tag.
        /// </summary>
        private DataGridView _ResultsDataGridView;
        private Label _NoResultsLabel;
        /// <summary>
        /// The only link column in the grid, so it is the only column whose content clicks open the
        /// properties form.
        /// </summary>
        private DataGridViewLinkColumn _NameColumn;
        private DataGridViewTextBoxColumn _OrgTypeColumn;
        private DataGridViewTextBoxColumn _CityColumn;
        private DataGridViewTextBoxColumn _StateColumn;
        private DataGridViewTextBoxColumn _CountryColumn;
        /// <summary>
        /// Loading image, visible while a search is pending. UpdateDataGridView hides it and
        /// OnWizardBack shows it again.
        /// </summary>
        private PictureBox _LoaderPictureBox;
        private StatusStrip _StatusStrip;
        private ToolStripStatusLabel _ResultsStatusLabel;
        /// <summary>
        /// Shown only when a search returns exactly 1000 results.
        /// </summary>
        private ToolStripDropDownButton _MoreInformationDropDownButton;
        private ToolStripMenuItem _MoreInformationToolStripMenuItem;
        /// <summary>
        /// Right-click menu for grid rows, offering Properties and Delete. The Delete item's
        /// visibility depends on the user's rights.
        /// </summary>
        private ContextMenuStrip _GridViewMenuStrip;
        private ToolStripMenuItem _PropertiesToolStripMenuItem;
        private ToolStripMenuItem _DeleteToolStripMenuItem;
    }
}
