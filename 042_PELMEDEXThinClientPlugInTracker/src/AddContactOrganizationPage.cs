/*
 * Collects the organization part of a new contact in a wizard: an organization, an optional
 * location under it, and department, job title and assistant name. When the selectors resolve or
 * unresolve, their handlers copy the chosen ids into the Individual and Organization objects held
 * by the owning wizard, or clear them, and start a background lookup of a default business
 * address. UpdateWizardButtons enables Next only when the selector state is complete or both
 * selectors are blank. OnWizardNext stores the three text fields on the wizard before the base
 * class moves on.
 */
#region using declarations

using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

#endregion

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// The second page of the new contact wizard.
	/// </summary>
	public class AddContactOrganizationPage: InternalWizardPage
	{
		#region Private properties

		/// <summary>
		/// Delegate type used only so FindBestDefaultAddressForNewContact can be started on a
		/// thread-pool thread through its BeginInvoke, keeping the server lookups off the UI
		/// thread.
		/// </summary>
		private delegate void FindBestDefaultAddressForNewContactDelegate();

		/// <summary>
		/// Owning wizard; holds the shared Individual, Organization and BusinessAddress that this
		/// page writes, and is the form closed with Cancel when an error handler gives up.
		/// </summary>
		private AddContactWizardForm _Wizard;

		#endregion

		#region Public properties
		/// <summary>
		/// This page's identifier.
		/// </summary>
		public static readonly String PageId = "OrganizationPage";

		#endregion

		#region Constructor

        

		/// <summary>
		/// Initializes a new instance of the <see cref="AddContactOrganizationPage"/> class.
		/// </summary>
		/// <param name="wizard">The owning wizard.</param>
		public AddContactOrganizationPage(AddContactWizardForm wizard)
		{
			// Controls must exist before the handlers below are attached, so InitializeComponent
			// runs first.
			TraceTopics.TrackerWizards.status(@"Initializing the AddContactOrganizationPage page.");

			// Init the designed components
			InitializeComponent();

			// save the wizard ref
			_Wizard = wizard;

			// Assign properties
			WizardPageID = PageId;
			// Links this page into the wizard chain, between the general page and the default-info
			// page.
			WizardBackPageID = AddContactGeneralPage.PageId;
			WizardNextPageID = AddContactDefaultInfoPage.PageId;

			// Register for the wizard SetActive event
			SetActive += new CancelEventHandler(AddContactOrganizationPage_SetActive);

            // Hook up the events
            _OrgSelector.ResolutionStateChanged += new EventHandler<ResolutionStateChangedEventArgs>(_OrgSelector_ResolutionStateChanged);
		    // Text changes re-check the buttons as well, because typed text that has not resolved
		    // yet must disable Next before any resolution event arrives.
		    _OrgSelector.TextChanged += new EventHandler<EventArgs>(_OrgSelector_TextChanged);

            // Location events mirror the organization ones: resolution updates the wizard data,
            // text changes only re-check the buttons.
            _LocationSelector.ResolutionStateChanged += new EventHandler<ResolutionStateChangedEventArgs>(_LocationSelector_ResolutionStateChanged);
            _LocationSelector.TextChanged += new EventHandler<EventArgs>(_LocationSelector_TextChanged);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Clears the three text boxes and both selectors so the page can be reused; the wizard's
		/// own Individual and Organization objects are not touched here.
		/// </summary>
		public void Reset()
		{
			using (TraceTopics.TrackerWizards.scope())
			{
				TraceTopics.TrackerWizards.status(@"Resetting form data on AddContactOrganizationPage.");

				// Clear the controls
				_AssistantTextBox.Text = String.Empty;
				_DepartmentTextBox.Text = String.Empty;
				_JobTitleTextBox.Text = String.Empty;
				_OrgSelector.Reset();
				_LocationSelector.Reset();
			}
		}

        /// <summary>
        /// Updates the location selector control.
        /// </summary>
        private void UpdateLocationSelector()
        {
            // Restricts the location list to the resolved organization; with no resolved
            // organization the selector gets null and offers no locations. Errors are only logged
            // and the wizard stays open.
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    // if the org has been resolved, then let the location selector know about it. Otherwise, don't show any locations
                    if (_OrgSelector.IsResolved)
                    {
                        _LocationSelector.OrganizationView = _OrgSelector.Organization;
                    }
                    else
                    {
                        _LocationSelector.OrganizationView = null;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, @"Caught an exception while updating the location selector.  NOT shutting down wizard.");
                }
            }
        }

		/// <summary>
		/// Updates the state of the wizard buttons.
		/// </summary>
		private void UpdateWizardButtons()
		{
			// Next is allowed when the organization is resolved and the location is either empty
			// or resolved, or when both selectors are empty so the contact has no organization.
			// Example: organization resolved, location text typed but unresolved gives Back only;
			// organization text typed but unresolved gives Back only; both empty gives Back and
			// Next.
			using (TraceTopics.TrackerWizards.scope())
			{
				try
				{
				    var enableNextButton = false;

				    if (_OrgSelector.IsResolved)
				    {
				        if (String.IsNullOrEmpty(_LocationSelector.Text))
				        {
				            enableNextButton = true;
				        }
				        else
				        {
				            if (_LocationSelector.IsResolved)
				            {
				                enableNextButton = true;
				            }
				            else
				            {
				                enableNextButton = false;
				            }
				        }
				    }
				    else
				    {
				        if (String.IsNullOrEmpty(_OrgSelector.Text) && String.IsNullOrEmpty(_LocationSelector.Text))
				        {
				            enableNextButton = true;
				        }
				        else
				        {
				            enableNextButton = false;
				        }
				    }

				    if (enableNextButton)
					{
						SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
					}
					else
					{
						SetWizardButtons(WizardButtons.Back);
					}
				}
				catch (Exception ex)
				{
					// A failure while setting buttons is treated as fatal: the user is told, the
					// wizard's result is set to Cancel and it is closed.
					TraceTopics.TrackerWizards.exception(ex, @"Closing AddContact wizard because an exception was caught while initializing the AddContactOrganizationPage.");
					LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

	    /// <summary>
	    /// Finds the best default address for new contact.
	    /// </summary>
		private void FindBestDefaultAddressForNewContact()
		{
            // Picks a business address for the new contact: a chosen location is used first,
            // otherwise the organization. The first address flagged IsDefault is copied field by
            // field into a new IndividualAddress and stored on the wizard; if none is flagged,
            // BusinessAddress is left as it was. It is started on a worker thread by the
            // resolution handlers, so errors are logged here rather than shown.
            using (TraceTopics.TrackerWizards.scope())
            {
                try
			    {
                    if (_LocationSelector.LocationView != null)
                    {
                        // Server lookup by the selected location's id; a null result skips the
                        // address step.
                        LocationDetails locDetails = TrackerPlugIn.TrackerUser.GetLocationDetails(_LocationSelector.LocationView.Id);
                        if (locDetails != null)
                        {
                            foreach (LocationAddress ledetail in locDetails.LocationAddresses)
                            {

                                // IsDefault is nullable, so a null flag counts as not default.
                                if (ledetail.IsDefault != null && ledetail.IsDefault.Value == true)
                                {
                                    IndividualAddress iadetail = new IndividualAddress();
                                    iadetail.AddressTypeId = ledetail.AddressTypeId;
                                    iadetail.IsDefault = true;
                                    iadetail.StreetAddress = ledetail.StreetAddress;
                                    iadetail.City = ledetail.City;
                                    iadetail.State = ledetail.State;
                                    iadetail.Country = ledetail.Country;
                                    iadetail.Zip = ledetail.Zip;

                                    // The wizard property is set inside a delegate so the write
                                    // happens on the UI thread: when called from the worker thread
                                    // InvokeRequired is true and BeginInvoke posts it without
                                    // waiting, otherwise it runs directly.
                                    MethodInvoker covertthread = delegate
                                    {
                                        _Wizard.BusinessAddress = iadetail;
                                    };

                                    if (InvokeRequired)
                                    {
                                        BeginInvoke(covertthread);
                                    }
                                    else
                                    {
                                        covertthread();
                                    }
                                    // Only the first default address is used; later ones are
                                    // ignored.
                                    break;
                                }
                            }
                        }
                    }
                    else if (_OrgSelector.Organization != null)
                    {
                        // Fallback when no location is chosen: the same copy is done from the
                        // organization's addresses.
                        OrganizationDetails locDetails = TrackerPlugIn.TrackerUser.GetOrganizationDetails(_OrgSelector.Organization.Id);
                        if (locDetails != null)
                        {
                            foreach (OrganizationAddress ledetail in locDetails.OrganizationAddresses)
                            {
                                if (ledetail.IsDefault != null && ledetail.IsDefault.Value == true)
                                {
                                    IndividualAddress iadetail = new IndividualAddress();
                                    iadetail.AddressTypeId = ledetail.AddressTypeId;
                                    iadetail.IsDefault = true;
                                    iadetail.StreetAddress = ledetail.StreetAddress;
                                    iadetail.City = ledetail.City;
                                    iadetail.State = ledetail.State;
                                    iadetail.Country = ledetail.Country;
                                    iadetail.Zip = ledetail.Zip;

                                    MethodInvoker covertthread = delegate
                                    {
                                        _Wizard.BusinessAddress = iadetail;
                                    };

                                    if (InvokeRequired)
                                    {
                                        BeginInvoke(covertthread);
                                    }
                                    else
                                    {
                                        covertthread();
                                    }
                                    break;
                                }
                            }
                        }
                    }
			    }
			    catch (Exception ex)
			    {
                    // Lookup failures leave BusinessAddress unchanged and the wizard open.
                    TraceTopics.TrackerWizards.exception(ex, @"Caught an exception while searching for the best default address for the new contact.  NOT shutting down wizard.");
			    }
            }
		}

		#endregion

		#region Wizard event handlers

		/// <summary>
		/// Handles the SetActive event of the AddContactOrganizationPage control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		void AddContactOrganizationPage_SetActive(object sender, CancelEventArgs e)
		{
			// Buttons are re-evaluated each time the page becomes active, since the selectors may
			// have changed while another page was showing.
			try
			{
				// Update the wizard buttons
				UpdateWizardButtons();
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex, @"Closing AddContact wizard because an exception was caught while initializing the AddContactOrganizationPage.");
				LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				_Wizard.DialogResult = DialogResult.Cancel;
				_Wizard.Close();
			}
		}

		#endregion

	    #region Control event handlers

        /// <summary>
        /// Handles the ResolutionStateChanged event of the OrganizationSelector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.ResolutionStateChangedEventArgs"/> instance containing the event data.</param>
        private void _OrgSelector_ResolutionStateChanged(object sender, ResolutionStateChangedEventArgs e)
        {
            // On resolution the organization's name and id go into the wizard's Organization and
            // the Individual's OrganizationId, and the address lookup starts; on unresolution
            // these and BusinessAddress are cleared. Then the location list and the buttons are
            // refreshed.
            using (TraceTopics.TrackerPlugin.scope())
            {
                // check to see if the org is resolved
                if (_OrgSelector.IsResolved)
                {
                    TraceTopics.TrackerWizards.status(@"Invoking FindBestDefaultAddressForNewContact() because the org is resolved.");
                    var d = new FindBestDefaultAddressForNewContactDelegate(FindBestDefaultAddressForNewContact);
                    // Fire-and-forget: no callback and no EndInvoke, which relies on the lookup
                    // catching its own exceptions.
                    d.BeginInvoke(null, null);

                    TraceTopics.TrackerWizards.status(@"Organization resolution state changed to resolved.");

                    TraceTopics.TrackerWizards.status(@"Setting Organization name and Id in the wizard to {} and {} respectively.", _OrgSelector.Organization.Name, _OrgSelector.Organization.Id);
                    _Wizard.Organization.Name = _OrgSelector.Organization.Name;
                    _Wizard.Organization.OrganizationId = _OrgSelector.Organization.Id;

                    TraceTopics.TrackerWizards.status(@"Setting Organization Id for the Individual in the wizard to {}.", _OrgSelector.Organization.Id);
                    _Wizard.Individual.OrganizationId = _OrgSelector.Organization.Id;
                }
                else
                {
                    TraceTopics.TrackerWizards.status(@"Organization resolution state changed to unresolved");

                    TraceTopics.TrackerWizards.status(@"Setting Organization name and Id in the wizard to null.");
                    _Wizard.Organization.Name = null;
                    _Wizard.Organization.OrganizationId = null;

                    TraceTopics.TrackerWizards.status(@"Setting Organization Id for the Individual in the wizard to null.");
                    _Wizard.Individual.OrganizationId = null;
                    // Clearing the address here stops an address taken from the previous
                    // organization from staying on the contact.
                    _Wizard.BusinessAddress = null;
                }

                // The location selector is pointed at the new organization before the buttons are
                // recomputed.
                UpdateLocationSelector();
                UpdateWizardButtons();
            }
        }

        /// <summary>
        /// Handles the ResolutionStateChanged event of the _LocationSelector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PELMEDEX.Client.Common.UI.ResolutionStateChangedEventArgs"/> instance containing the event data.</param>
        private void _LocationSelector_ResolutionStateChanged(object sender, ResolutionStateChangedEventArgs e)
        {
            // Copies or clears the Individual's LocationId, then always restarts the address
            // lookup, so clearing a location falls back to the organization's default address.
            using (TraceTopics.TrackerPlugin.scope())
            {
                // check to see if the location is resolved
                if (_LocationSelector.IsResolved)
                {
                    TraceTopics.TrackerWizards.status(@"Location resolution state changed to resolved.");

                    TraceTopics.TrackerWizards.status(@"Setting _Location Id for the Individual in the wizard to {}.", _LocationSelector.LocationView.Id);
                    _Wizard.Individual.LocationId = _LocationSelector.LocationView.Id;
                }
                else
                {
                    TraceTopics.TrackerWizards.status(@"Location resolution state changed to unresolved");

                    TraceTopics.TrackerWizards.status(@"Setting Location Id for the Individual in the wizard to null.");
                    _Wizard.Individual.LocationId = null;
                    // Cleared before the lookup below, which may fill it again from the
                    // organization.
                    _Wizard.BusinessAddress = null;
                }

                TraceTopics.TrackerWizards.status(@"Invoking FindBestDefaultAddressForNewContact() because the resolution state of the location selector changed.");
                var d = new FindBestDefaultAddressForNewContactDelegate(FindBestDefaultAddressForNewContact);
                // Same background start as for the organization; the lookup reads the selectors
                // itself, so it sees the state set above.
                d.BeginInvoke(null, null);

                UpdateWizardButtons();
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the _OrgSelector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _OrgSelector_TextChanged(object sender, EventArgs e)
        {
            // Typing alone can make the selector state incomplete, so only the buttons are
            // re-checked here.
            UpdateWizardButtons();
        }

        /// <summary>
        /// Handles the TextChanged event of the _LocationSelector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _LocationSelector_TextChanged(object sender, EventArgs e)
        {
            // Same re-check for typed location text.
            UpdateWizardButtons();
        }

	    #endregion

	    #region Overriden methods

		/// <summary>
		/// Called when then wizard Next button is clicked.
		/// </summary>
		/// <param name="e">The <see cref="PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardPageEventArgs"/> instance containing the event data.</param>
		public override void OnWizardNext(WizardPageEventArgs e)
		{
			// Each text box is trimmed and blank input becomes null. Example: "  Sales " is saved
			// as "Sales", "   " is saved as null. The base call comes last so the next page sees
			// the saved values.
			using (TraceTopics.TrackerWizards.scope())
			{
				try
				{
					// Save the wizard data
					_Wizard.Individual.Department = String.IsNullOrEmpty(_DepartmentTextBox.Text.Trim()) ? null : _DepartmentTextBox.Text.Trim();
					_Wizard.Individual.JobTitle = String.IsNullOrEmpty(_JobTitleTextBox.Text.Trim()) ? null : _JobTitleTextBox.Text.Trim();
					_Wizard.Individual.AssistantName = String.IsNullOrEmpty(_AssistantTextBox.Text.Trim()) ? null : _AssistantTextBox.Text.Trim();

					// Call the base after the wizard data has been saved
					base.OnWizardNext(e);
				}
				catch (Exception ex)
				{
					// A save failure is fatal: message, Cancel result and close, as in the other
					// handlers.
					TraceTopics.TrackerWizards.exception(ex, @"Closing AddContact wizard because an exception was caught while saving the Department, JobTitle, and AssistantName data before advancing to the next page.");
					LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer-created controls; only the two selectors and the three text boxes are used by
		/// the page logic, the labels are layout only.
		/// </summary>
		private Label _LocationLabel;
		private Label _TypeLabel;
		private Label _MiddleNameLabel;
		private Label _LastNameLabel;
		private TextBox _DepartmentTextBox;
		private TextBox _JobTitleTextBox;
		private Label _OrganizationLabel;
		private TextBox _AssistantTextBox;
		private OrganizationSelectorToolstrip _OrgSelector;
		private LocationSelectorToolstrip _LocationSelector;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer container cleanup; the base class then disposes the page and its child
			// controls.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddContactOrganizationPage));
			this._LocationLabel = new System.Windows.Forms.Label();
			this._TypeLabel = new System.Windows.Forms.Label();
			this._MiddleNameLabel = new System.Windows.Forms.Label();
			this._LastNameLabel = new System.Windows.Forms.Label();
			this._DepartmentTextBox = new System.Windows.Forms.TextBox();
			this._JobTitleTextBox = new System.Windows.Forms.TextBox();
			this._OrganizationLabel = new System.Windows.Forms.Label();
			this._AssistantTextBox = new System.Windows.Forms.TextBox();
			this._LocationSelector = new LocationSelectorToolstrip();
			this._OrgSelector = new OrganizationSelectorToolstrip();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			this.Banner.TabStop = false;
			// 
			// _LocationLabel
			// 
			resources.ApplyResources(this._LocationLabel, "_LocationLabel");
			this._LocationLabel.Name = "_LocationLabel";
			// 
			// _TypeLabel
			// 
			resources.ApplyResources(this._TypeLabel, "_TypeLabel");
			this._TypeLabel.Name = "_TypeLabel";
			// 
			// _MiddleNameLabel
			// 
			resources.ApplyResources(this._MiddleNameLabel, "_MiddleNameLabel");
			this._MiddleNameLabel.Name = "_MiddleNameLabel";
			// 
			// _LastNameLabel
			// 
			resources.ApplyResources(this._LastNameLabel, "_LastNameLabel");
			this._LastNameLabel.Name = "_LastNameLabel";
			// 
			// _DepartmentTextBox
			// 
			resources.ApplyResources(this._DepartmentTextBox, "_DepartmentTextBox");
			this._DepartmentTextBox.Name = "_DepartmentTextBox";
			// 
			// _JobTitleTextBox
			// 
			resources.ApplyResources(this._JobTitleTextBox, "_JobTitleTextBox");
			this._JobTitleTextBox.Name = "_JobTitleTextBox";
			// 
			// _OrganizationLabel
			// 
			resources.ApplyResources(this._OrganizationLabel, "_OrganizationLabel");
			this._OrganizationLabel.Name = "_OrganizationLabel";
			// 
			// _AssistantTextBox
			// 
			resources.ApplyResources(this._AssistantTextBox, "_AssistantTextBox");
			this._AssistantTextBox.Name = "_AssistantTextBox";
			// 
			// _LocationSelector
			// 
			resources.ApplyResources(this._LocationSelector, "_LocationSelector");
			this._LocationSelector.MaxResultsShown = 50;
			this._LocationSelector.Name = "_LocationSelector";
			this._LocationSelector.OrganizationView = null;
			// 
			// _OrgSelector
			// 
			resources.ApplyResources(this._OrgSelector, "_OrgSelector");
			this._OrgSelector.Name = "_OrgSelector";
			// 
			// AddContactOrganizationPage
			// 
			this.Controls.Add(this._LocationSelector);
			this.Controls.Add(this._OrgSelector);
			this.Controls.Add(this._AssistantTextBox);
			this.Controls.Add(this._JobTitleTextBox);
			this.Controls.Add(this._DepartmentTextBox);
			this.Controls.Add(this._OrganizationLabel);
			this.Controls.Add(this._LastNameLabel);
			this.Controls.Add(this._MiddleNameLabel);
			this.Controls.Add(this._LocationLabel);
			this.Controls.Add(this._TypeLabel);
			this.Name = "AddContactOrganizationPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this._TypeLabel, 0);
			this.Controls.SetChildIndex(this._LocationLabel, 0);
			this.Controls.SetChildIndex(this._MiddleNameLabel, 0);
			this.Controls.SetChildIndex(this._LastNameLabel, 0);
			this.Controls.SetChildIndex(this._OrganizationLabel, 0);
			this.Controls.SetChildIndex(this._DepartmentTextBox, 0);
			this.Controls.SetChildIndex(this._JobTitleTextBox, 0);
			this.Controls.SetChildIndex(this._AssistantTextBox, 0);
			this.Controls.SetChildIndex(this._OrgSelector, 0);
			this.Controls.SetChildIndex(this._LocationSelector, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
