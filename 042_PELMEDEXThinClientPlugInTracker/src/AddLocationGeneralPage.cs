using System;
using System.Windows.Forms;
using System.ComponentModel;

using IC = PELMEDEX.IceLib.Connection;
using IT = PELMEDEX.IceLib.Tracker;

using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// This page is used to collect information about the Organization
    /// in which the Location is to be added as well as the Name of the
    /// Location.
    /// </summary>
    public partial class AddLocationGeneralPage : InternalWizardPage
    {
        public static readonly string PageId = "GeneralPage";


        AddLocationWizardForm _Wizard = null;

        public AddLocationGeneralPage(AddLocationWizardForm wizard)
        {
            TraceTopics.TrackerWizards.status("Initializing the AddLocationGeneralPage page.");
            InitializeComponent();
            _Wizard = wizard;
            this.WizardPageID = PageId;
            // Back points to this same page, so the wizard has no earlier page to return to from
            // here.
            this.WizardBackPageID = PageId;

            // The next page is the Phone/Machine
            this.WizardNextPageID = AddLocationDefaultInfoPage.PageId;

            // The selector event is wired in code, while the text box event is wired in the
            // designer file. Both end in UpdateWizardButtons.
            this.SetActive += new CancelEventHandler(AddLocationGeneralPage_SetActive);

            _OrgSelector.ResolutionStateChanged += new EventHandler<ResolutionStateChangedEventArgs>(_OrgSelector_ResolutionStateChanged);
        }

        /// <summary>
        /// Clears/Resets the values of the TestBoxes and Selector in
        /// this wizard page.
        /// </summary>
        public void Reset()
        {
            using(TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting form data on AddLocationGeneralPage.");
                this._NameTextBox.Text = string.Empty;
                // Resetting the selector may raise ResolutionStateChanged, which clears the
                // wizard's Organization and disables Next.
                this._OrgSelector.Reset();
            }
        }

        /// <summary>
        /// Updates the Wizard Buttons when conditions have been met that dictate
        /// enabling or disabling them.
        /// </summary>
        private void UpdateWizardButtons()
        {
            using (ScopeTrace ts = TraceTopics.TrackerPlugin.scope("UpdateWizardButtons"))
            {
                
                try
                {
                    // Name and organization are both required. Whitespace-only text counts as a
                    // name here, because only null or empty is checked.
                    if (!String.IsNullOrEmpty(this._NameTextBox.Text) && this._OrgSelector.IsResolved)
                    {
                        // The location is written only while both inputs are valid. When a field
                        // is cleared the buttons go to None, but the values written on an earlier
                        // pass stay on TheLocation.
                        this._Wizard.TheLocation.Name = this._NameTextBox.Text;

                        this._Wizard.TheLocation.OrganizationId = this._OrgSelector.Organization.Id;

                        // Set these to the default values.
                        this._Wizard.TheLocation.OwnerId = ConnManager.IceLibSession.UserId;
                        this._Wizard.TheLocation.IsActive = true;
                        this._Wizard.TheLocation.IsPrivate = false;

                        // Name has been set and an Organization has been resolved
                        // so let them click the next button.
                        this.SetWizardButtons(WizardButtons.Next);
                    }
                    else
                    {
                        this.SetWizardButtons(WizardButtons.None);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorAddLocationWizardGeneral,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);

                    TraceTopics.TrackerWizards.error("Closing AddLocation wizard because an exception was caught in UpdateWizardButtons().");
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        /// <summary>
        /// Event handler is called when this page (AddLocationGeneralPage)
        /// is set to be the active page displayed in the wizard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AddLocationGeneralPage_SetActive(object sender, CancelEventArgs e)
        {
            using (ScopeTrace ts = TraceTopics.TrackerWizards.scope("AddLocationGeneralPage_SetActive"))
            {
                try
                {
                    // Let's ensure the values that exist in the TheLocation are passed
                    // to the xetting controls IF desired.
                    if (this._Wizard.Organization != null)
                    {
                        // Create OrgView so Selector can resolve it
                        IT.OrganizationView org = new IT.OrganizationView();
                        org.Id = this._Wizard.Organization.OrganizationId;
                        org.Name = this._Wizard.Organization.Name;

                        // Type is filled in only when the organization has a type id. Otherwise it
                        // keeps whatever value a new OrganizationView starts with.
                        if (_Wizard.Organization.OrganizationTypeId.HasValue)
                        {
                            org.Type = TrackerPlugIn.OrganizationTypeAsString(_Wizard.Organization.OrganizationTypeId.Value);
                        }

                        // Resolving can raise ResolutionStateChanged, which writes
                        // _Wizard.Organization back from the selector and updates the buttons
                        // before the name is restored below.
                        this._OrgSelector.Resolve(org);
                    }

                    // Only a non-empty saved name is copied back, so coming back to this page
                    // after Next keeps the name typed earlier; setting Text here raises
                    // TextChanged, which updates the buttons again.
                    if (this._Wizard.TheLocation != null && !String.IsNullOrEmpty(this._Wizard.TheLocation.Name))
                    {
                        this._NameTextBox.Text = this._Wizard.TheLocation.Name;
                    }

                    // Ensure the wizard buttons are properly enabled.
                    this.UpdateWizardButtons();
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorAddLocationWizardGeneral,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);

                    TraceTopics.TrackerWizards.error("Closing AddLocation wizard because an exception was caught while initializing the AddLocationGeneralPage.");
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        /// <summary>
        /// Hit from the OrganizationSelector when the user either error corrects
        /// or selects an Organization to assign this Location to.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _OrgSelector_ResolutionStateChanged(object sender, ResolutionStateChangedEventArgs e)
        {
            using (ScopeTrace ts = TraceTopics.TrackerPlugin.scope("_OrgSelector_OnResolutionStateChanged"))
            {
                if (this._OrgSelector.IsResolved)
                {
                    // Only the name and id are copied from the selector. The type is not kept on
                    // the wizard's Organization.
                    IT.Organization org = new IT.Organization();

                    if (this._OrgSelector.Organization != null)
                    {
                        org.Name = this._OrgSelector.Organization.Name;
                        org.OrganizationId = this._OrgSelector.Organization.Id;
                        this._Wizard.Organization = org;
                    }
                    else
                    {
                        // Should never happen but if for some reason the TrackerOrganization from
                        // an IT.OrganizationView is null then we let the user know and reset it
                        // so they can try again.
                        TraceTopics.TrackerWizards.error("Could not set the organization information from the organization selector.  _OrgSelector.Organization was null.");
                        LocalizedMessageBox.Show(this,
                            Resources.ErrorAddLocationWizardOrgNotResolved,
                            Resources.ErrorCaptionTrackerError,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        // Resetting lets the user pick again. It may raise another state change
                        // that sets the wizard's organization to null.
                        this._OrgSelector.Reset();
                    }
                }
                else
                {
                    // Clearing this keeps SetActive from putting back an organization the user has
                    // since removed.
                    _Wizard.Organization = null;
                }

                // Update the wizard buttons based on whether or not 
                // the data input in this page is complete.
                this.UpdateWizardButtons();
            }
        }

        /// <summary>
        /// Event used to keep track of whether or not the textbox has any
        /// text within it.  Controls the wizard buttons as a result.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _NameTextBox_TextChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_NameTextBox_TextChanged"))
            {
                this.UpdateWizardButtons();
            }
        }
    

    }
}
