/*
 * Shows the contact search results of a find-contact wizard in a four-column grid and lets the
 * user act on each contact. The wizard raises SearchResultsAvailable, and the page then reloads
 * the grid from the wizard's Individuals list. Each row keeps its IndividualView in Row.Tag, and
 * every click, menu and update handler reads the contact from there. Selecting or double-clicking
 * a row writes the contact back to the wizard's Individual property. Link clicks, the context menu
 * and the asynchronous details and delete calls all find their row by index: the index goes out as
 * the async user state and comes back in the completion handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;
// using PELMEDEX.IceLib.People.GroupManagement;  // binds nothing in the tree
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Common;

using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	public class FindContactResultsPage : InternalWizardPage
	{
		#region Private Members

        /// <summary>
        /// Result count that counts as a capped search. When exactly this many rows arrive, for
        /// example 1000 of 1000, the status bar shows the maximum-results text and the More
        /// Information button. Any other count gets the singular or plural text.
        /// </summary>
        private const int MAX_NUM_RESULTS = 1000;

        /// <summary>
        /// Owning wizard, set once in the constructor. It supplies the search results and receives
        /// the chosen contact, and the page closes it on double-click or on a setup failure.
        /// </summary>
        private FindContactWizardForm _Wizard;
        /// <summary>
        /// Designer container for components such as the context menu. Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView _ResultsDataGridView;
        private System.Windows.Forms.Label _NoResultsLabel;
        private System.Windows.Forms.PictureBox _LoaderPictureBox;
        private System.Windows.Forms.ContextMenuStrip _GridViewMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _PropertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DeleteToolStripMenuItem;
        private System.Windows.Forms.StatusStrip _StatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel _ResultsStatusLabel;
        private System.Windows.Forms.ToolStripDropDownButton _MoreInformationDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem _MoreInformationToolStripMenuItem;
        /// <summary>
        /// The Last Name, Organization and Default Address columns are link columns, which makes
        /// their cells clickable. The First Name column is plain text. UpdateGridViewRow writes
        /// cells by position, so it depends on the column order set in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.DataGridViewLinkColumn _LastNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _FirstNameColumn;
        private System.Windows.Forms.DataGridViewLinkColumn _OrganizationColumn;
        private System.Windows.Forms.DataGridViewLinkColumn _DefaultIAddressColumn;

		#endregion

		/// <summary>
		/// Key that the wizard's page navigation uses to refer to this page.
		/// </summary>
		public static readonly string PageId = "ResultsPage";


		/// <summary>
		/// Wires the page into the wizard and starts listening for search results. The wizard
		/// passed in must be non-null, because the constructor subscribes to its event right away.
		/// </summary>
		public FindContactResultsPage(FindContactWizardForm wizard)
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				TraceTopics.TrackerWizards.status("Initializing UI components on FindContactResultsPage");

				// Runs first so that the controls and menu items used below exist before any
				// property is set on them.
				InitializeComponent();
				
				_Wizard = wizard;

				// Initialize page navigation
				WizardPageID = PageId;
				// Back and Next both lead to the start page, so moving on from the results begins
				// a new search.
				WizardBackPageID = FindContactStartPage.PageId;
				WizardNextPageID = FindContactStartPage.PageId;

				// The status label and the More Information button stay hidden until
				// UpdateDataGridView has results to describe.
				_ResultsStatusLabel.Visible = false;
				_MoreInformationDropDownButton.Visible = false;

				_DeleteToolStripMenuItem.Image = Resources.DeleteImage;
                _PropertiesToolStripMenuItem.Image = Resources.PropertiesImage;

				// Add secondary events
				SetActive += new CancelEventHandler(FindContactResultsPage_SetActive);

				// This subscription is the only path by which results reach the grid. Without it
				// the page would stay in its loading state.
				_Wizard.SearchResultsAvailable += new System.EventHandler<System.EventArgs>(_Wizard_SearchResultsAvailable);
			}
		}


		/// <summary>
		/// Occurs when the page becomes active.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">CancelEventArgs.</param>
		private void FindContactResultsPage_SetActive(object sender, CancelEventArgs e)
		{
			// Enables Next and Back whenever the page is shown. If that fails, a warning is shown
			// and the whole wizard closes with Cancel rather than staying half set up.
			using (TraceTopics.TrackerWizards.scope())
			{
				try
				{

					// Up next.
					SetWizardButtons(WizardButtons.Next | WizardButtons.Back);


				}
				catch (Exception ex)
				{
                    TraceTopics.TrackerWizards.exception(ex);
					LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_CONTACT_WIZ"), Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Setting DialogResult before Close tells the wizard's caller that the search
					// was cancelled.
					_Wizard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					_Wizard.Close();
				}
            }
		}

        /// <summary>
        /// Makes the double-clicked contact the wizard's selection. The wizard closes with OK only
        /// when its ShouldCloseOnContactDoubleClick flag is set. A double-click on the column
        /// header gives row index -1, and the row indexer then throws; the catch below only traces
        /// that exception.
        /// </summary>
        private void _ResultsDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    // The row's Tag was set during loading. A row without an IndividualView Tag is
                    // ignored.
                    IndividualView individual = _ResultsDataGridView.Rows[e.RowIndex].Tag as IndividualView;

                    if (individual != null)
                    {
                        TraceTopics.TrackerWizards.status("Individual {} was selected.", individual.FirstName + " " + individual.LastName);
                        
                        _Wizard.Individual = individual;

                        if (_Wizard.ShouldCloseOnContactDoubleClick)
                        {
                            TraceTopics.TrackerWizards.status("_Wizard.ShouldCloseOnIndividualDoubleClick is true.  Closing form");
                            // OK tells the wizard's caller that the Individual property now holds
                            // the chosen contact.
                            _Wizard.DialogResult = DialogResult.OK;
                            _Wizard.Close();
                        }
                        else
                        {
                            TraceTopics.TrackerWizards.status("_Wizard.ShouldCloseOnIndividualDoubleClick is false.  NOT closing form");
                        }
                    }

                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

		/// <summary>
		/// Keeps the wizard's Individual property in step with the row the user moves to, by
		/// keyboard or mouse. Whatever the wizard does next then uses the current row.
		/// </summary>
		private void _ResultsDataGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				try
				{
					IndividualView individual = _ResultsDataGridView.Rows[e.RowIndex].Tag as IndividualView;

					if (individual != null)
					{
						_Wizard.Individual = individual;
					}

				}
				catch (Exception ex)
				{
                    TraceTopics.TrackerWizards.exception(ex);
				}
			}
		}

		/// <summary>
		/// Reacts to the wizard's signal that its Individuals list is ready. UpdateDataGridView
		/// handles any thread switch itself. If loading fails, the exception is only traced and the
		/// grid keeps whatever it showed before.
		/// </summary>
		private void _Wizard_SearchResultsAvailable(object sender, EventArgs e)
		{
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    TraceTopics.TrackerWizards.status("Search results available.  Calling UpdateDataGridView().");
                    UpdateDataGridView();
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    // Well, we don't have search results loaded, so don't do anything
                }
            }
		}

		/// <summary>
		/// Handles clicks on the link cells of the results grid.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ResultsDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope())
			{
                try
                {
                    // Only link cells in data rows are acted on. A header click or a click on the
                    // plain first-name column does nothing here.
                    if (IsANonHeaderLinkCell(e))
                    {
                        HandleLinkClick(e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
			}
		}

        /// <summary>
        /// Recolors link cells as selection changes. Links in a selected row turn white so they
        /// stay readable on the highlight background, and all other links are blue. Visited and
        /// unvisited links use the same color, so a clicked link looks unchanged.
        /// </summary>
        private void _ResultsDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    if (_ResultsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewLinkCell)
                    {
                        DataGridViewLinkCell cell = _ResultsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewLinkCell;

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
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// A right-click on a data row selects that row first, so that the Properties and Delete
        /// handlers, which read SelectedRows[0], act on the row under the mouse. A right-click on a
        /// header or on empty space gives row index -1 and opens no menu.
        /// </summary>
        private void _ResultsDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        DataGridView.HitTestInfo hitTest = _ResultsDataGridView.HitTest(e.X, e.Y);

                        if (hitTest.RowIndex >= 0)
                        {
                            _ResultsDataGridView.Rows[hitTest.RowIndex].Selected = true;

                            // Delete is only possible if the user has necessary rights.
                            _DeleteToolStripMenuItem.Visible = TrackerPlugIn.TrackerRights.CanDeleteIndividuals ||
                                                            TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration;

                            // The point is in grid coordinates because the grid is passed as the
                            // control the menu is positioned against.
                            _GridViewMenuStrip.Show(_ResultsDataGridView, new Point(e.X, e.Y));
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }
        }

        /// <summary>
        /// Opens the properties form for the selected row. An empty selection makes SelectedRows[0]
        /// throw, which lands in the catch. Every failure path sets showError, so the warning is
        /// shown once, after the try block.
        /// </summary>
        private void _PropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                bool showError = false;

                try
                {
                    DataGridViewRow selectedRow = _ResultsDataGridView.SelectedRows[0];

                    if (selectedRow != null)
                    {
                        IndividualView individualView = selectedRow.Tag as IndividualView;

                        if (individualView != null)
                        {
                            // Passes the row index along so that the async completion handler can
                            // update this same row.
                            ShowIndividualProperties(individualView.Id, selectedRow.Index);
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.warning("Could not get IndividualView from row because \"row.Tag as IndividualView\" was null.  NOT showing individual properties form.");
                            showError = true;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Could not get selected row because _ResultsDataGridView.SelectedRows[0] was null.  NOT showing individual properties form.");
                        showError = true;
                    }


                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught exception while trying to retreive IndividualView from selected row and show the individual properties form.");
                    showError = true;
                }

                if (showError)
                {
                    LocalizedMessageBox.Show(this, Resources.ErrorContactSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Deletes the selected row's contact after the user confirms. If the user says No, the
        /// method returns early and no error box is shown. The failure paths and the single warning
        /// box work as in the Properties handler.
        /// </summary>
        private void _DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                bool showError = false;

                try
                {
                    DataGridViewRow selectedRow = _ResultsDataGridView.SelectedRows[0];

                    if (selectedRow != null)
                    {
                        IndividualView individualView = selectedRow.Tag as IndividualView;

                        if (individualView != null)
                        {
                            if (!ConfirmDelete(individualView))
                            {
                                TraceTopics.TrackerPlugin.status("Aborting delete contact operation because the user did not confirm it.");
                                return;
                            }
                            else
                            {
                                TraceTopics.TrackerPlugin.status("Executing delete contact operation because the user confirmed it.");
                                // Only starts the delete. The row is removed later, in
                                // DeleteIndividualCompleted, and only if the server call succeeds.
                                DeleteIndividual(individualView.Id, selectedRow.Index);
                            }
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.warning("Could not get IndividualView from row because \"row.Tag as IndividualView\" was null.  NOT deleting individual.");
                            showError = true;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Could not get selected row because _ResultsDataGridView.SelectedRows[0] was null.  NOT deleting individual.");
                        showError = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught exception while trying to retreive IndividualView from selected row and delete the individual.");
                    showError = true;
                }

                if (showError)
                {
                    LocalizedMessageBox.Show(this, Resources.ErrorContactSearchDeletingContact, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

		/// <summary>
		/// Updates the DataGridView with the current search results.
		/// </summary>
		private void UpdateDataGridView()
		{
            // Rebuilds the grid from the wizard's Individuals list. It hides the loader, clears
            // the rows, adds one row per contact, selects the first contact in the wizard and sets
            // the status bar text from the count.
            using (TraceTopics.TrackerWizards.scope())
            {


                // The results event may arrive off the UI thread. BeginInvoke queues this same
                // method on the control's thread and returns at once, and the second call takes
                // the else branch.
                if (this.InvokeRequired)
                {
                    TraceTopics.TrackerWizards.status("Invoke is required, invoking UpdateListViewDelegate.");

                    this.BeginInvoke(new MethodInvoker(UpdateDataGridView));
                }
                else
                {
                    try
                    {
                        TraceTopics.TrackerWizards.status("Invoke is NOT required.");
                        
                        _LoaderPictureBox.Visible = false;
                        // Clearing first means a repeated results event replaces the rows instead
                        // of adding to them.
                        _ResultsDataGridView.Rows.Clear();

                        TraceTopics.TrackerWizards.status("Loading {} search results into the DataGridView.", _Wizard.Individuals.Count);
                        foreach (IceLib.Tracker.IndividualView individual in _Wizard.Individuals)
                        {
                            // The values follow the column order: last name, first name,
                            // organization, then the formatted address. The raw address stays on
                            // the IndividualView, and the call and email actions read it from
                            // there.
                            int rowIndex = _ResultsDataGridView.Rows.Add(new object[] { individual.LastName,
                                                                                        individual.FirstName,
                                                                                        individual.OrganizationName,
                                                                                        InteractionAddressFormatter.FormatInteractionAddress(individual.InteractionAddressValue) });

                            TraceTopics.TrackerWizards.verbose("Added new row to DataGridView.  Index: {}, Individual Name: {}", rowIndex, individual.FirstName);

                            _ResultsDataGridView.Rows[rowIndex].Height = 20;
                            // The Tag is how every other handler gets from a row back to its
                            // contact, so each row added here must carry its IndividualView.
                            _ResultsDataGridView.Rows[rowIndex].Tag = individual;

                            // The first row added gets index 0. That contact becomes the wizard's
                            // default selection even before the user clicks a row.
                            if (rowIndex == 0)
                            {
                                _Wizard.Individual = individual;
                            }
                        }

                        // With no results, the no-results label appears. The plural status text is
                        // set, but this branch does not make the status label visible.
                        if (_Wizard.Individuals.Count <= 0)
                        {
                            _NoResultsLabel.Visible = true;

                            if (_Wizard.Individuals.Count == 0)
                            {
                                _ResultsStatusLabel.Text = string.Format(Localization.LoadString("NUMBER_RESULTS_PLURAL"),_Wizard.Individuals.Count);
                            }
                        }
                        else
                        {
                            _NoResultsLabel.Visible = false;
                            // Update the results
                            if (_Wizard.Individuals.Count == 1)
                            {
                                _ResultsStatusLabel.Text = string.Format(Localization.LoadString("NUMBER_RESULTS_SINGULAR"), _Wizard.Individuals.Count);
                        	
                            }
                            else if (_Wizard.Individuals.Count == MAX_NUM_RESULTS)
                            {
                                TraceTopics.TrackerWizards.status("Search returned the maximum number allowed: {}.", MAX_NUM_RESULTS);
                                _ResultsStatusLabel.Text = string.Format(Localization.LoadString("NUMBER_RESULTS_MAXIMUM"), _Wizard.Individuals.Count);

                                _MoreInformationDropDownButton.Visible = true;
                            }
                            else
                            {
                                _ResultsStatusLabel.Text = string.Format(Localization.LoadString("NUMBER_RESULTS_PLURAL"), _Wizard.Individuals.Count);
                        		
                            }
                            _ResultsStatusLabel.Visible = true;
                        }

                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerWizards.exception(ex);
                    }
                }
            }
		}


        /// <summary>
        /// Returns true only for a data-row cell in a link column. Returns false for headers, which
        /// report row -1, and for the first-name text column. Any exception also yields false, so
        /// the caller does nothing.
        /// </summary>
        private bool IsANonHeaderLinkCell(DataGridViewCellEventArgs cellEvent)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    // ContentClick events are also fired for header cells.
				    if (_ResultsDataGridView.Columns[cellEvent.ColumnIndex] is DataGridViewLinkColumn &&
                        cellEvent.RowIndex != -1)
				    {
                        return true;
				    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    return false;
                }
            }
        }


        /// <summary>
        /// Acts on a clicked link according to its column. Last name opens the contact's
        /// properties, organization opens the organization's properties, and the address column
        /// dials a phone number or offers to send an email. Rows without an IndividualView Tag and
        /// cells whose value is DBNull are skipped.
        /// </summary>
        private void HandleLinkClick(DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
			        if (_ResultsDataGridView.Rows[e.RowIndex].Tag is IndividualView)
			        {
                        IndividualView individual = _ResultsDataGridView.Rows[e.RowIndex].Tag as IndividualView;
					    object data = _ResultsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

					    // A DBNull cell value means there is nothing to act on, so the method
					    // returns before ToString is called.
					    if (data is DBNull)
					    {
                            TraceTopics.TrackerWizards.status("A cell link was clicked, but the cell data could not be determinded.  Doing nothing.");
						    return;
					    }

                        string cellString = data.ToString();

					    // Columns are matched by index against the designer's column fields. This
					    // keeps the mapping right when the columns move or are renamed.
					    if (e.ColumnIndex == _LastNameColumn.Index)
					    {
                            if (individual != null)
                            {
                                TraceTopics.TrackerWizards.status("Showing properties for Individual \"{}\" with id {}.", individual.FirstName, individual.Id);
                                ShowIndividualProperties(individual.Id, e.RowIndex);
                            }
					    }
					    else if (e.ColumnIndex == _OrganizationColumn.Index)
					    {
                            if (individual != null)
                            {
                                TraceTopics.TrackerWizards.status("Showing properties for {}'s organization \"{}\".", individual.FirstName + " " + individual.LastName, individual.OrganizationName);
                                TrackerPlugIn.ShowOrganizationPropertiesForIndividual(individual.Id);
                            }
					    }
					    else if (e.ColumnIndex == _DefaultIAddressColumn.Index)
					    {
                            // The address kind is decided from the raw interaction address, not
                            // from the formatted text shown in the cell. An address that is
                            // neither a phone number nor an email does nothing.
                            if (InteractionAddressFormatter.IsPhoneNumber(individual.InteractionAddressValue))
                            {
                                string selfExplanation;
                                // The text that describes the call leaves out the organization
                                // when it is null or empty, so that no empty organization is
                                // formatted into the message.
                                if (string.IsNullOrEmpty(individual.OrganizationName))
                                {
                                    selfExplanation =
                                        string.Format(Localization.LoadString("CALL_CONTACT_WITHOUT_ORG"),
                                            individual.FirstName + " " + individual.LastName,
                                            InteractionAddressFormatter.FormatInteractionAddress(individual.InteractionAddressValue));
                                }
                                else
                                {
                                    selfExplanation =
                                        string.Format(Localization.LoadString("CALL_CONTACT_WITH_ORG"),
                                            individual.FirstName + " " + individual.LastName,
                                            individual.OrganizationName,
                                            InteractionAddressFormatter.FormatInteractionAddress(individual.InteractionAddressValue));
                                }

                                string numberToDial = individual.InteractionAddressValue;

                                // The raw, unformatted number is what gets dialed. The formatted
                                // form only appears in the descriptive text, and the wizard is
                                // passed along as the owner.
                                AdvancedDialOptionsHelper.Instance.BeginDial(numberToDial, selfExplanation, _Wizard);
                            }
                            else if (InteractionAddressFormatter.IsEmailAddress(individual.InteractionAddressValue))
                            {
                                string confirmMessage = string.Format(Localization.LoadString("EMAIL_CONTACT"), individual.FirstName + " " + individual.LastName, individual.InteractionAddressValue);

                                // Only Yes starts an email, and No or closing the box does
                                // nothing. The mailto: URI is handed to the shell, which opens the
                                // user's default mail handler with the address filled in.
                                if (LocalizedMessageBox.Show(confirmMessage, Localization.LoadString("SEND_EMAIL"), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    System.Diagnostics.Process.Start("mailto:" + individual.InteractionAddressValue);
                                }
                            }
					    }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Shows the IndividualPropertiesView for the selected contact.
        /// </summary>
        private void ShowIndividualProperties(string individualId, int rowIndex)
        {
            // Starts the async details fetch and turns on the wait cursor.
            // GetIndividualDetailsCompleted turns it off and opens the form. If the call throws
            // before it is queued, the cursor is reset here and the warning is shown at once.
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Let the GetIndividualDetailsCompleted event handler take it from here.
                    Application.UseWaitCursor = true;
                    TraceTopics.TrackerPlugin.status("Retrieving details for individual with id {} from _ResultsDataGridView row {}.", individualId, rowIndex);
                    // rowIndex travels as the async user state, so the completion handler knows
                    // which grid row to update. For example, row 3 comes back as UserState 3.
                    TrackerPlugIn.TrackerUser.GetIndividualDetailsAsync(individualId, GetIndividualDetailsCompleted, rowIndex);
                }
                catch (Exception ex)
                {
                    Application.UseWaitCursor = false;
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to asynchronously retrieve the individual details for the individual properties form.  NOT showing individual properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorContactSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// This event handler is called when the asynchronous call to GetIndividualDetailsAsync completes.
        /// It contains all the initial details for the selected individual.
        /// </summary>
        private void GetIndividualDetailsCompleted(object sender, GetIndividualDetailsCompletedEventArgs e)
        {
            // Finishes the details fetch: it resets the wait cursor, then opens the properties
            // form modally. The form needs no error and non-null details, including a non-null
            // Individual. Any other outcome shows the properties warning.
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    Application.UseWaitCursor = false;
                    if (e.Error == null && e.IndividualDetails != null && e.IndividualDetails.Individual != null)
                    {
                        TraceTopics.TrackerPlugin.status("Successfully retrieved the individual details for \"{} {}\" with IndivualId {}.  Showing individual properties form now.", e.IndividualDetails.Individual.FirstName, e.IndividualDetails.Individual.LastName, e.IndividualDetails.Individual.IndividualId);
                        
                        ContactPropertiesForm contactPropertiesForm = new ContactPropertiesForm(e.IndividualDetails);

                        contactPropertiesForm.StartPosition = FormStartPosition.CenterParent;
                        // Only an OK result from the form counts as an edit. Cancel leaves the
                        // grid as it is.
                        if (contactPropertiesForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            TraceTopics.TrackerPlugin.status("The user updated the contact record for individual with id {}.  Updating the row in _ResultsDataGridView.", e.IndividualDetails.Individual.IndividualId);
                            int rowIndex;
                            // Since, at this point, we are pretty sure the Individual has changed, update
                            // the row in the grid
                            if (e.UserState != null && int.TryParse(e.UserState.ToString(), out rowIndex))
                            {
                                // Takes the updated values from the form's IndividualView, not
                                // from the fetched details.
                                UpdateGridViewRow(rowIndex, contactPropertiesForm.IndividualView);
                            }
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.status("The user did not update the contact record for individual with id {}.", e.IndividualDetails.Individual.IndividualId);
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while processing the results of the asynchronous retrieval of the individual details.  NOT showing individual properties form.");
                        LocalizedMessageBox.Show(this, Resources.ErrorContactSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing the results of the asynchronous retrieval of the individual details.  NOT showing individual properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorContactSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Deletes the selected contact.
        /// </summary>
        private void DeleteIndividual(string individualId, int rowIndex)
        {
            // Starts the async delete for the given id and turns on the wait cursor. The row index
            // goes along as user state so that DeleteIndividualCompleted can remove the right row.
            // If the call throws before it is queued, the cursor is reset here.
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Let the DeleteIndividualCompleted event handler take it from here.
                    Application.UseWaitCursor = true;
                    TraceTopics.TrackerPlugin.status("Deleting individual with id {} from _ResultsDataGridView row {}.", individualId, rowIndex);
                    TrackerPlugIn.TrackerUser.DeleteIndividualAsync(individualId, true, DeleteIndividualCompleted, rowIndex);
                }
                catch (Exception ex)
                {
                    Application.UseWaitCursor = false;
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to asynchronously retrieve the individual details for the individual properties form.  NOT showing individual properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorContactSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// This event handler is called when the asynchronous call to DeleteIndividualAsync completes.
        /// </summary>
        private void DeleteIndividualCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Finishes the delete: it resets the wait cursor and the page's own cursor. On
            // success, the row at the returned index is removed. On error, the grid is left alone
            // and a delete warning is shown.
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    Application.UseWaitCursor = false;
                    this.Cursor = Cursors.Default;

                    if (e.Error == null)
                    {
                        TraceTopics.TrackerPlugin.status("Successfully deleted the individual.  Removing the row from the grid.");
                        int rowIndex;
                        // The Individual has been deleted, so remove
                        // the row from the grid
                        if (e.UserState != null && int.TryParse(e.UserState.ToString(), out rowIndex))
                        {
                            // The row is removed only after the server confirms the delete, so the
                            // grid never drops a contact that still exists.
                            _ResultsDataGridView.Rows.RemoveAt(rowIndex);
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while trying to asynchronously delete an individual.");
                        LocalizedMessageBox.Show(this, Resources.ErrorContactSearchDeletingContact, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing the results of the asynchronous retrieval of the individual details.  NOT showing individual properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorContactSearchDeletingContact, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Asks the user with the contact's first and last name in the message. Only Yes returns
        /// true; No returns false.
        /// </summary>
        private bool ConfirmDelete(IndividualView individual)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                string message = string.Format(Resources.ConfirmContactDelete, individual.FirstName, individual.LastName);
                if (LocalizedMessageBox.Show(this, message, Resources.ConfirmDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Sometimes the Individual's profile changes upon calling the GetIndividualDetailsAsync
        /// API, or on the form.  In this circumstance, it is desirable to 
        /// update the corresponding gridview row with the new information
        /// </summary>
        /// <param name="rowIndex">gridview row to update</param>
        /// <param name="individual">Updated values</param>
        private void UpdateGridViewRow(int rowIndex, IndividualView individual)
        {
            // Writes edited values into both the visible cells and the row's Tag object. Later
            // link clicks and menu actions read the Tag, so the edit must reach it too. Cells are
            // addressed by position 0 to 3, which matches the designer's column order.
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    DataGridViewRow row = _ResultsDataGridView.Rows[rowIndex];

                    if (row != null)
                    {
                        row.Cells[0].Value = individual.LastName;
                        row.Cells[1].Value = individual.FirstName;
                        row.Cells[2].Value = individual.OrganizationName;
                        row.Cells[3].Value = individual.InteractionAddressValue;

                        // The Tag object is changed in place, so any other holder of that same
                        // IndividualView, such as the wizard's Individual, sees the new values as
                        // well.
                        IndividualView rowIndividual = row.Tag as IndividualView;
                        if (rowIndividual != null)
                        {
                            rowIndividual.FirstName = individual.FirstName;
                            rowIndividual.LastName = individual.LastName;
                            rowIndividual.OrganizationName = individual.OrganizationName;
                            rowIndividual.InteractionAddressValue = individual.InteractionAddressValue;
                        }

                        TraceTopics.TrackerPlugin.status("Updated contact in row.  Index: {}, First Name: {}  Last Name: {} Organization Name: {} Interaction Address: {}",
                                                            rowIndex,
                                                            individual.FirstName,
                                                            individual.LastName,
                                                            individual.OrganizationName,
                                                            individual.InteractionAddressValue);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while updating the cell values for a row.");
                }
            }
        }


        /// <summary>
        /// Before going back to the start page, resets the page to its loading state: loader shown,
        /// labels and button hidden, grid empty. The next search then starts from a blank page
        /// until its results arrive.
        /// </summary>
        public override void OnWizardBack(WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                _LoaderPictureBox.Visible = true;
                _NoResultsLabel.Visible = false;
                _ResultsStatusLabel.Visible = false;
                _MoreInformationDropDownButton.Visible = false;
                _ResultsDataGridView.Rows.Clear();

                base.OnWizardBack(e);
            }
        }


		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container, and with it the context menu, only when called from
			// Dispose and not from a finalizer.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls, columns, context menu and status strip, and hooks up the grid and
		/// menu event handlers used above. Text and layout come from the page's resources. Column
		/// order is last name, first name, organization, default address, and the fill weights are
		/// 25, 23, 25 and 27. The grid is read-only with full-row, single selection, so
		/// SelectedRows holds at most one row.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindContactResultsPage));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._ResultsDataGridView = new System.Windows.Forms.DataGridView();
            this._NoResultsLabel = new System.Windows.Forms.Label();
            this._LoaderPictureBox = new System.Windows.Forms.PictureBox();
            this._GridViewMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._PropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._StatusStrip = new System.Windows.Forms.StatusStrip();
            this._ResultsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._MoreInformationDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._MoreInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._LastNameColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this._FirstNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._OrganizationColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this._DefaultIAddressColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            ((System.ComponentModel.ISupportInitialize)(this._ResultsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).BeginInit();
            this._GridViewMenuStrip.SuspendLayout();
            this._StatusStrip.SuspendLayout();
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
            this._LastNameColumn,
            this._FirstNameColumn,
            this._OrganizationColumn,
            this._DefaultIAddressColumn});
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
            // _LastNameColumn
            // 
            this._LastNameColumn.ActiveLinkColor = System.Drawing.Color.White;
            this._LastNameColumn.FillWeight = 25F;
            resources.ApplyResources(this._LastNameColumn, "_LastNameColumn");
            this._LastNameColumn.LinkColor = System.Drawing.Color.Blue;
            this._LastNameColumn.Name = "_LastNameColumn";
            this._LastNameColumn.ReadOnly = true;
            this._LastNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._LastNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this._LastNameColumn.Text = "Last Name";
            this._LastNameColumn.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // _FirstNameColumn
            // 
            this._FirstNameColumn.FillWeight = 23F;
            resources.ApplyResources(this._FirstNameColumn, "_FirstNameColumn");
            this._FirstNameColumn.Name = "_FirstNameColumn";
            this._FirstNameColumn.ReadOnly = true;
            // 
            // _OrganizationColumn
            // 
            this._OrganizationColumn.ActiveLinkColor = System.Drawing.Color.White;
            this._OrganizationColumn.FillWeight = 25F;
            resources.ApplyResources(this._OrganizationColumn, "_OrganizationColumn");
            this._OrganizationColumn.Name = "_OrganizationColumn";
            this._OrganizationColumn.ReadOnly = true;
            this._OrganizationColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // _DefaultIAddressColumn
            // 
            this._DefaultIAddressColumn.ActiveLinkColor = System.Drawing.Color.White;
            this._DefaultIAddressColumn.FillWeight = 27F;
            resources.ApplyResources(this._DefaultIAddressColumn, "_DefaultIAddressColumn");
            this._DefaultIAddressColumn.Name = "_DefaultIAddressColumn";
            this._DefaultIAddressColumn.ReadOnly = true;
            this._DefaultIAddressColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._DefaultIAddressColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // FindContactResultsPage
            // 
            this.Controls.Add(this._StatusStrip);
            this.Controls.Add(this._LoaderPictureBox);
            this.Controls.Add(this._NoResultsLabel);
            this.Controls.Add(this._ResultsDataGridView);
            this.Name = "FindContactResultsPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._ResultsDataGridView, 0);
            this.Controls.SetChildIndex(this._NoResultsLabel, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this._LoaderPictureBox, 0);
            this.Controls.SetChildIndex(this._StatusStrip, 0);
            ((System.ComponentModel.ISupportInitialize)(this._ResultsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).EndInit();
            this._GridViewMenuStrip.ResumeLayout(false);
            this._StatusStrip.ResumeLayout(false);
            this._StatusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
