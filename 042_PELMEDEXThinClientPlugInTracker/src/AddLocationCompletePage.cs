/*
 * Runs the last step of the add-location wizard: when the page becomes active it starts an
 * asynchronous add of the wizard's location, and once a new id comes back it hands that id to a
 * worker delegate that tags and saves the wizard's addresses, interaction addresses and attributes
 * in three stages. The _AddingLocation flag, shared by activation, the add call and the Add
 * Another button, keeps a page that is shown again from adding the same location twice. Work done
 * off the UI thread reaches the labels, cursor and location id only through BeginInvoke, either
 * directly or through helpers that check InvokeRequired. Finish closes the wizard with OK, and Add
 * Another clears the flag and returns to the general page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// Final wizard page that saves the location the earlier pages collected and reports progress
	/// through the status label, the loader image and the message label.
	/// </summary>
	public class AddLocationCompletePage : ExternalWizardPage
	{
		/// <summary>
		/// Assigned to WizardPageID in the constructor, so the wizard and other pages can refer to
		/// this page by this id.
		/// </summary>
		public static readonly string PageId = "CompletePage";
		
		/// <summary>
		/// Owning wizard; it supplies TheLocation, Addresses, InteractionAddresses and Attributes,
		/// and receives the DialogResult, cursor changes and the LocationWasAdded flag.
		/// </summary>
		private AddLocationWizardForm _Wizard;
		/// <summary>
		/// True from the moment the add call is started, so later SetActive events skip the add;
		/// only the Add Another button sets it back to false.
		/// </summary>
		private bool _AddingLocation;

		/// <summary>
		/// Used to run AddLocationInformation on a thread-pool thread through delegate BeginInvoke,
		/// with EndInvoke in AddLocationInformationCallback.
		/// </summary>
		private delegate void AddLocationInformationDelegate(string locationId);
		/// <summary>
		/// Lets the single-string helpers re-post themselves to the UI thread; SetWizardLocationId
		/// also uses it because it takes one string.
		/// </summary>
		private delegate void UpdateTextDelegate(string text);
		
		#region Constructors
		/// <summary>
		/// Initializes a new AddLocationCompletePage object.
		/// </summary>
		/// <param name="wizard">The wizard this page belongs to.</param>
		public AddLocationCompletePage(AddLocationWizardForm wizard)
		{
            TraceTopics.TrackerWizards.status("Initializing the AddLocationCompletePage page.");
			
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			this._Wizard = wizard;
            // Loader image is set here in code, and SetActive shows it while the add runs.
            this._LoaderPictureBox.Image = Resources.AddEntity_Loader;
			
			base.WizardPageID = PageId;
			// Activation starts the add, so the save begins as soon as the user reaches this page.
			base.SetActive += new CancelEventHandler(AddLocationCompletePage_SetActive);
			base.WizardFinish += new CancelEventHandler(AddLocationCompletePage_WizardFinish);
		}
		#endregion
		#region Event Handlers
		private void AddLocationCompletePage_WizardFinish(object sender, CancelEventArgs e)
		{
            using (TraceTopics.TrackerWizards.scope("AddLocationCompletePage_WizardFinish"))
            {
                TraceTopics.TrackerWizards.status(@"The user clicked the ""Finish"" button.  Closing the AddLocation wizard.");
                // OK marks the run as finished for whoever shows the wizard; the result must be
                // set before Close so it is in place when the dialog ends.
                this._Wizard.DialogResult = DialogResult.OK;
                this._Wizard.Close();
            }
		}

		/// <summary>
		/// Puts the page into its in-progress state and starts the add, but only when no add has
		/// been started since the last reset; any failure here shows a warning and closes the
		/// wizard with Cancel.
		/// </summary>
		private void AddLocationCompletePage_SetActive(object sender, CancelEventArgs e)
		{
            using (TraceTopics.TrackerWizards.scope("AddLocationCompletePage_SetActive"))
            {
                try
                {
                    if (!this._AddingLocation)
                    {
                        this._Welcomelabel.Text = Resources.LocationAddInProgress;
                        this._LoaderPictureBox.Visible = true;
                        this._StatusLabel.Text = Resources.AddingLocation;
                        this._StatusLabel.Visible = true;
                        this._MessageLabel.Visible = false;
                        // Only Finish is offered while the add runs, so the user can't go back to
                        // the earlier pages mid-save.
                        this.SetWizardButtons(WizardButtons.Finish);

                        this.AddTheLocation();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddLocation wizard because an exception was caught while activating the AddLocationCompletePage page.");

                    LocalizedMessageBox.Show(this, Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    this._Wizard.DialogResult = DialogResult.Cancel;
                    this._Wizard.Close();
                }
            }
		}

		/// <summary>
		/// Starts a new location: clears the message and the in-progress flag, resets the wizard,
		/// then moves on to the general page.
		/// </summary>
		private void _AddAnotherButton_Click(object sender, EventArgs e)
		{
            using (TraceTopics.TrackerWizards.scope("_AddAnotherButton_Click"))
            {
                // Next-page id must be set before GotoNextPage below, or navigation would not go
                // to the general page.
                base.WizardNextPageID = AddLocationGeneralPage.PageId;
                _MessageLabel.Visible = false;
                // Clearing the flag lets the next SetActive on this page run the add again for the
                // new location.
                _AddingLocation = false;
                _Welcomelabel.Text = Resources.LocationAddInProgress;

                _Wizard.Reset();
                _Wizard.GotoNextPage();
            }
		}
		#endregion Event Handlers

		#region Helper Methods

		/// <summary>
		/// Sets the wait cursor and starts the asynchronous add; the result comes back in
		/// AddLocationCompleted, which continues the chain.
		/// </summary>
		private void AddTheLocation()
        {
            using (TraceTopics.TrackerWizards.scope("AddTheLocation"))
            {
                try
                {
                    TraceTopics.TrackerWizards.status("Changing cursor to wait cursor.");
                    this._Wizard.Cursor = Cursors.WaitCursor;

                    TraceTopics.TrackerWizards.status("Attempting to add location using TrackerUser.AddLocationAsync.");
                    // Flag is set before the call, so an exception thrown by the call itself still
                    // leaves it true and a later SetActive will not retry.
                    _AddingLocation = true;
                    // Null user state: the completion handler gets everything it needs from the
                    // event args and the wizard.
                    TrackerPlugIn.TrackerUser.AddLocationAsync(_Wizard.TheLocation, new EventHandler<NewIdCompletedEventArgs<string>>(AddLocationCompleted), null);
                }
                // Handle exceptions
                catch (IceLibException ieLibEx)
                {
                    // Synchronous failure: restores the cursor, writes the error text and stops
                    // the loader, but leaves the page on Finish.
                    this._Wizard.Cursor = Cursors.Default;
                    this._MessageLabel.Text = Resources.ErrorCouldNotAddLocation;
                    this._LoaderPictureBox.Visible = false;
                    TraceTopics.TrackerWizards.exception(ieLibEx, "Caught an IceLibException while trying to add the location from the AddLocationCompletePage page.");
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    this._Wizard.Cursor = Cursors.Default;
                    this._MessageLabel.Text = Resources.ErrorCouldNotAddLocation;
                    this._LoaderPictureBox.Visible = false;
                    TraceTopics.TrackerWizards.exception(ex, "Caught an Exception while trying to add the location from the AddLocationCompletePage page.");
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
		}


        /// <summary>
        /// Completion handler for the add, with three outcomes: error reported, new id passed to
        /// the worker delegate, or a null id logged as an error.
        /// </summary>
        private void AddLocationCompleted(object sender, NewIdCompletedEventArgs<string> e)
		{
            using (TraceTopics.TrackerWizards.scope("AddLocationCompleted"))
            {
                // Check for error
                if (e.Error != null)
                {
                    this.SetWizardCursorToDefault();
                    // Label changes go through BeginInvoke so they are applied on the UI thread
                    // whichever thread raised this event.
                    this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.UpdateMessageLabelText(Resources.ErrorCouldNotAddLocation);
                        }));
                    // ShowMessageLabel and HideWelcomeLabel check InvokeRequired themselves, so
                    // they can be called here directly.
                    this.ShowMessageLabel();
                    this.HideWelcomeLabel();
                    this.BeginInvoke(new MethodInvoker(delegate() { this._LoaderPictureBox.Visible = false; }));
                    TraceTopics.TrackerWizards.exception(e.Error);
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (e.Id != null)
                {
                    // The empty braces are placeholders filled from the object array, here the new
                    // id.
                    TraceTopics.TrackerWizards.status(@"The add location operation completed successfully.  The new location Id is: {}", new object[] {e.Id});
                    TraceTopics.TrackerWizards.status(@"Invoking a thread to add the addresses, interaction addresses and attributes for new location with Id= {}", new object[] {e.Id});

                    AddLocationInformationDelegate del = new AddLocationInformationDelegate(this.AddLocationInformation);
                    // The delegate is passed as the async state so the callback can get it back
                    // and call EndInvoke on the same instance.
                    del.BeginInvoke(e.Id, AddLocationInformationCallback, del);
                }
                else
                {
                    this.BeginInvoke(new MethodInvoker(delegate() { this._LoaderPictureBox.Visible = false; }));
                    this.SetWizardCursorToDefault();
                    TraceTopics.TrackerWizards.error("The location was added, but its location id was null.  This is a severe error and should never occur.  If it does, check the SM and TranServer logs.");

                    this.BeginInvoke(new MethodInvoker(delegate()
                        {
                            this.UpdateMessageLabelText(Resources.ErrorAddingLocation);
                        }));
                }
            }
		}
		
		/// <summary>
		/// Runs on a thread-pool thread; it sets the location id, then saves addresses, interaction
		/// addresses and attributes in three separate try blocks, so a failure in one stage still
		/// lets the later stages run.
		/// </summary>
		private void AddLocationInformation(string locationId)
		{
            using (TraceTopics.TrackerWizards.scope("AddLocationInformation"))
            {
                // Since this callback sets the location id, add addresses, interacton addresses and attributes,
                // The cursor will not necessarily be defaulted. 
                try
                {
                    // Assign the location id to the wizard's location
                    SetWizardLocationId(locationId);

                    // These BeginInvoke calls are queued in order, so the added message is set
                    // before the status text changes to the address stage.
                    this.BeginInvoke(new MethodInvoker(delegate() { this.UpdateMessageLabelText(Resources.LocationAdded); }));
                    this.BeginInvoke(new MethodInvoker(delegate() { this._StatusLabel.Text = Resources.AddingAddresses; }));

                    TraceTopics.TrackerWizards.status(@"Adding the addresses for location with Id: {}", new object[] { locationId });
                    // Each address gets the new id directly, so this loop doesn't depend on the
                    // queued SetWizardLocationId having run yet.
                    foreach (LocationAddress address in _Wizard.Addresses)
                    {
                        address.LocationId = locationId;
                        // Trimming off any leading or trailing WhiteSpace.
                        address.StreetAddress = address.StreetAddress.Trim();
                        address.City = address.City.Trim();
                        address.State = address.State.Trim();
                        address.Zip = address.Zip.Trim();
                        address.Country = address.Country.Trim();

                        // Addresses are added one at a time and synchronously on this worker
                        // thread; the first failure ends the loop.
                        TrackerPlugIn.TrackerUser.AddLocationAddress(address);
                    }
                }
                catch (IceLibException ieLibEx)
                {
                    // Restores the cursor and warns about the address stage only; execution then
                    // continues into the interaction-address stage.
                    this.SetWizardCursorToDefault();
                    TraceTopics.TrackerWizards.exception(ieLibEx, "An error occurred while adding addresses for Location {} with id {}", new object[] { this._Wizard.TheLocation.Name, locationId });
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocationAddress, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    this.SetWizardCursorToDefault();
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred while adding addresses for Location {} with id {}", new object[] { this._Wizard.TheLocation.Name, locationId });
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocationAddress, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }


                // Interaction-address stage: same pattern as addresses, each item tagged with the
                // id, trimmed, then added.
                this.BeginInvoke(new MethodInvoker(delegate() { this._StatusLabel.Text = Resources.AddingInteractionAddressses; }));
                TraceTopics.TrackerWizards.status(@"Adding the interaction addresses for location with Id: {}", new object[] {locationId});
                try
                {
                    foreach (LocationInteractionAddress interactionAddress in _Wizard.InteractionAddresses)
                    {
                        interactionAddress.LocationId = locationId;
                        // Trimming off any leading or trailing WhiteSpace.
                        interactionAddress.Value = interactionAddress.Value.Trim();

                        TrackerPlugIn.TrackerUser.AddLocationInteractionAddress(interactionAddress);
                    }
                }
                catch (IceLibException ieLibEx)
                {
                    this.SetWizardCursorToDefault();
                    TraceTopics.TrackerWizards.exception(ieLibEx, "An error occurred while adding interaction addresses for Location {} with id {}", new object[] { this._Wizard.TheLocation.Name, locationId });
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocationInteractionAddress, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    this.SetWizardCursorToDefault();
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred while adding interaction addresses for Location {} with id {}", new object[] { this._Wizard.TheLocation.Name, locationId });
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocationInteractionAddress, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }


                // Attribute stage: attributes carry the id in TrackerEntityId and are saved
                // through an add-or-update call, with no trimming.
                this.BeginInvoke(new MethodInvoker(delegate() { this._StatusLabel.Text = Resources.AddingAttributes; }));
                TraceTopics.TrackerWizards.status(@"Adding the attributes for location with Id: {}", new object[] { locationId });
                try
                {
                    foreach (TrackerAttribute attribute in _Wizard.Attributes)
                    {
                        attribute.TrackerEntityId = locationId;
                        TrackerPlugIn.TrackerUser.AddUpdateLocationTrackerAttribute(attribute);
                    }
                }
                catch (IceLibException ieLibEx)
                {
                    this.SetWizardCursorToDefault();
                    TraceTopics.TrackerWizards.exception(ieLibEx, "An error occurred while adding attributes for Location {} with id {}", new object[] { this._Wizard.TheLocation.Name, locationId });
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocationAttribute, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    this.SetWizardCursorToDefault();
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred while adding attributes for Location {} with id {}", new object[] { this._Wizard.TheLocation.Name, locationId });
                    LocalizedMessageBox.Show(this, Resources.ErrorAddingLocationAttribute, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // This is so if the user decides to click back or cancel, we can delete the location.
                this.BeginInvoke(new MethodInvoker(delegate()
                    {
                        _Wizard.LocationWasAdded = true;
                        this._StatusLabel.Visible = false;
                        this._LoaderPictureBox.Visible = false;
                        this._AddingLocation = true;
                    }));
                // Queued after the block above, so the completion text appears only after the
                // status label and loader have been hidden.
                this.BeginInvoke(new MethodInvoker(delegate()
                    { 
                        this.UpdateWelcomeLabelText(Resources.AddLocationComplete); 
                    }));
                // ShowMessageLabel marshals itself, so the message label appears with whatever
                // text the earlier queued updates left.
                this.ShowMessageLabel();
            }
		}

        /// <summary>
        /// Completion callback of the worker delegate; it runs on a thread-pool thread after
        /// AddLocationInformation returns or throws.
        /// </summary>
        private void AddLocationInformationCallback(IAsyncResult ar)
        {
            AddLocationInformationDelegate del = ar.AsyncState as AddLocationInformationDelegate;
            try
            {
                // Cursor reset comes before EndInvoke, so it happens even when EndInvoke rethrows
                // the worker's exception.
                this.SetWizardCursorToDefault();
                // EndInvoke rethrows any exception that escaped AddLocationInformation; only
                // IceLibException is caught here.
                del.EndInvoke(ar);
            }
            catch (IceLibException ieLibEx)    
            {                
                TraceTopics.TrackerWizards.exception(ieLibEx, "An error occurred in AddLocationInformationCallback while calling EndInvoke.");
                LocalizedMessageBox.Show(this, Resources.ErrorAddingLocationAdditionalInfo, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


		/// <summary>
		/// Sets the welcome label text, re-posting itself through BeginInvoke when called off the
		/// UI thread; errors are logged and not rethrown.
		/// </summary>
		private void UpdateWelcomeLabelText(string text)
		{
            using (TraceTopics.TrackerWizards.scope("UpdateWelcomeLabelText"))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerWizards.status(@"Invoke is required.  Invoking UpdateWelcomeLabelText on the UI thread.");
                        // BeginInvoke returns at once, so the label changes later on the UI
                        // thread, not before this method returns.
                        this.BeginInvoke(new UpdateTextDelegate(this.UpdateWelcomeLabelText), new object[] {text});
                    }
                    else
                    {
                        this._Welcomelabel.Text = text;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred in UpdateWelcomeLabelText.  The welcome label text may not be correct.");
                }
            }
		}

		/// <summary>
		/// Same marshalling pattern as UpdateWelcomeLabelText, but for the message label text.
		/// </summary>
		private void UpdateMessageLabelText(string text)
		{
            using (TraceTopics.TrackerWizards.scope("UpdateMessageLabelText"))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerWizards.status(@"Invoke is required.  Invoking UpdateMessageLabelText on the UI thread.");
                        this.BeginInvoke(new UpdateTextDelegate(this.UpdateMessageLabelText), new object[] {text});
                    }
                    else
                    {
                        this._MessageLabel.Text = text;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred in UpdateMessageLabelText.  The message label text may not be correct.");
                }
            }
		}

		/// <summary>
		/// Makes the message label visible, re-posting itself to the UI thread when needed.
		/// </summary>
		private void ShowMessageLabel()
		{
            using (TraceTopics.TrackerWizards.scope("ShowMessageLabel"))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerWizards.status(@"Invoke is required.  Invoking ShowMessageLabel on the UI thread.");
                        this.BeginInvoke(new MethodInvoker(this.ShowMessageLabel));
                    }
                    else
                    {
                        this._MessageLabel.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred in ShowMessageLabel.");
                }
            }
		}

		/// <summary>
		/// Hides the message label with the same self-marshalling pattern.
		/// </summary>
		private void HideMessageLabel()
		{
            using (TraceTopics.TrackerWizards.scope("HideMessageLabel."))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerWizards.status(@"Invoke is required.  Invoking HideMessageLabel on the UI thread.");
                        this.BeginInvoke(new MethodInvoker(this.HideMessageLabel));
                    }
                    else
                    {
                        this._MessageLabel.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred in HideMessageLabel.");
                }
            }
		}

		/// <summary>
		/// Hides the welcome label; on an add error the error text is shown in the message label
		/// instead.
		/// </summary>
		private void HideWelcomeLabel()
		{
            using (TraceTopics.TrackerWizards.scope("HideWelcomeLabel."))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerWizards.status(@"Invoke is required.  Invoking HideWelcomeLabel on the UI thread.");
                        this.BeginInvoke(new MethodInvoker(this.HideWelcomeLabel));
                    }
                    else
                    {
                        this._Welcomelabel.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred in HideWelcomeLabel.");
                }
            }
		}
		
		/// <summary>
		/// Restores the wizard's default cursor from any thread; used on every failure path and by
		/// the worker's completion callback.
		/// </summary>
		private void SetWizardCursorToDefault()
		{
            using (TraceTopics.TrackerWizards.scope("SetWizardCursorToDefault."))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerWizards.status(@"Invoke is required.  Invoking SetWizardCursorToDefault on the UI thread.");
                        this.BeginInvoke(new MethodInvoker(this.SetWizardCursorToDefault));
                    }
                    else
                    {
                        this._Wizard.Cursor = Cursors.Default;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred in SetWizardCursorToDefault.");
                }
            }
		}

		/// <summary>
		/// Writes the new id into the wizard's location; off the UI thread the write is queued, so
		/// callers on the worker thread can't assume it has happened when this returns.
		/// </summary>
		private void SetWizardLocationId(string locationId)
		{
            using (TraceTopics.TrackerWizards.scope("SetWizardLocationId"))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerWizards.status(@"Invoke is required.  Invoking SetWizardLocationId on the UI thread.");
                        this.BeginInvoke(new UpdateTextDelegate(this.SetWizardLocationId), new object[] {locationId});
                    }
                    else
                    {
                        this._Wizard.TheLocation.LocationId = locationId;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred in SetWizardLocationId.");
                }
            }
		}
		#endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLocationCompletePage));
            this._Welcomelabel = new System.Windows.Forms.Label();
            this._MessageLabel = new System.Windows.Forms.Label();
            this._AddAnotherButton = new System.Windows.Forms.Button();
            this._LoaderPictureBox = new System.Windows.Forms.PictureBox();
            this._StatusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // Sidebar
            // 
            resources.ApplyResources(this.Sidebar, "Sidebar");
            // 
            // _Welcomelabel
            // 
            resources.ApplyResources(this._Welcomelabel, "_Welcomelabel");
            this._Welcomelabel.Name = "_Welcomelabel";
            // 
            // _MessageLabel
            // 
            resources.ApplyResources(this._MessageLabel, "_MessageLabel");
            this._MessageLabel.Name = "_MessageLabel";
            // 
            // _AddAnotherButton
            // 
            resources.ApplyResources(this._AddAnotherButton, "_AddAnotherButton");
            this._AddAnotherButton.Name = "_AddAnotherButton";
            this._AddAnotherButton.UseVisualStyleBackColor = true;
            this._AddAnotherButton.Click += new System.EventHandler(this._AddAnotherButton_Click);
            // 
            // _LoaderPictureBox
            // 
            resources.ApplyResources(this._LoaderPictureBox, "_LoaderPictureBox");
            this._LoaderPictureBox.Name = "_LoaderPictureBox";
            this._LoaderPictureBox.TabStop = false;
            // 
            // _StatusLabel
            // 
            resources.ApplyResources(this._StatusLabel, "_StatusLabel");
            this._StatusLabel.Name = "_StatusLabel";
            // 
            // AddLocationCompletePage
            // 
            this.Controls.Add(this._StatusLabel);
            this.Controls.Add(this._LoaderPictureBox);
            this.Controls.Add(this._AddAnotherButton);
            this.Controls.Add(this._MessageLabel);
            this.Controls.Add(this._Welcomelabel);
            this.Name = "AddLocationCompletePage";
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.AddLocationCompletePage_SetActive);
            this.Controls.SetChildIndex(this.Sidebar, 0);
            this.Controls.SetChildIndex(this._Welcomelabel, 0);
            this.Controls.SetChildIndex(this._MessageLabel, 0);
            this.Controls.SetChildIndex(this._AddAnotherButton, 0);
            this.Controls.SetChildIndex(this._LoaderPictureBox, 0);
            this.Controls.SetChildIndex(this._StatusLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this._LoaderPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
        /// <summary>
        /// Designer container; it may be null, which is why Dispose checks it.
        /// </summary>
        private IContainer components;
        private Label _Welcomelabel;
        private Label _MessageLabel;
        private Button _AddAnotherButton;
        private PictureBox _LoaderPictureBox;
        private Label _StatusLabel;
    }
}
