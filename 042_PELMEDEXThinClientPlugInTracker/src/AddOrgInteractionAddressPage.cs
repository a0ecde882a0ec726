using System;
using System.ComponentModel;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Represents the Add Organization Interaction Address page.
    /// </summary>
    public class AddOrgInteractionAddressPage : InternalWizardPage
    {
        // The identifier for this page.
        public static readonly string PageId = "InteractionAddressSummaryPage";

        // The wizard form.
        private AddOrganizationWizardForm _Wizard = null;

        // The container for the designer components.
        private IContainer components = null;

        // Organization interaction address list control.
        private InteractionAddressListControl _InteractionAddressListControl = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddOrgInteractionAddressPage"/> class.
        /// </summary>
        /// <param name="wizard">The wizard form.</param>
        public AddOrgInteractionAddressPage(AddOrganizationWizardForm wizard)
        {
            // The next page is fixed at the attribute page. The back page is set here and reset on
            // every activation.
            TraceTopics.TrackerWizards.status("Initializing the AddOrgInteractionAddressPage page.");
            
            // Required for Windows Form Designer support.
            InitializeComponent();

            // Save off a reference to the parent wizard.
            _Wizard = wizard;

            // Set the wizard page ID, back page ID, and next page ID.
            this.WizardPageID = PageId;
            this.WizardBackPageID = AddOrgAddressPage.PageId;
            this.WizardNextPageID = AddAttributePage.PageId;

            // Set the up event handlers.
            this.SetActive += new CancelEventHandler(AddOrgInteractionAddressPage_SetActive);
        }

        /// <summary>
        /// Gets the interaction address list control for this wizard.
        /// </summary>
        public InteractionAddressListControl InteractionAddressListControl
        {
            // This returns the designer-created control itself, so callers act on the same list
            // this page saves from.
            get { return _InteractionAddressListControl; }
        }

        /// <summary>
        /// Resets this wizard.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting the interaction address list control from AddOrgInteractionAddressPage.");

                // Only the list control is reset. The addresses already copied into the wizard are
                // left as they are until the next time Next is pressed.
                _InteractionAddressListControl.Reset();
            }
        }

        #region Event Handlers

        /// <summary>
        /// Handles the SetActive event of the AddOrgInteractionAddressPage control.
        /// </summary>
        /// <param name="obj">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        void AddOrgInteractionAddressPage_SetActive(object obj, CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddOrgInteractionAddressPage_SetActive"))
            {
                try
                {
                    // The back page is set again on every activation, so Back always returns to
                    // the address page even if another step changed this ID.
                    this.WizardBackPageID = AddOrgAddressPage.PageId;
                    this.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);

                    // Prefilling runs on every activation, not once in the constructor. The list
                    // therefore reflects whatever the address page holds at the time this page is
                    // shown.
                    InitializeListControl();
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    // Any error while activating is treated as fatal for the whole wizard. The
                    // user is told, and the wizard closes with a Cancel result.
                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    TraceTopics.TrackerWizards.error("Closing AddOrganization wizard because an exception was caught while activating the AddOrgInteractionAddressPage page.");
                    _Wizard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _Wizard.Close();
                }
            }            
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the list control using what the user entered while on the AddOrgAddressPage.
        /// </summary>
        private void InitializeListControl()
        {
            using (TraceTopics.TrackerWizards.scope("InitializeListControl."))
            {
                try
                {
                    // Business Phone.
                    if (_Wizard.BusinessPhone != null)
                    {
                        InteractionAddress phoneInteractionAddress = AddressHelpers.OrganizationInteractionAddressToInteractionAddress(_Wizard.BusinessPhone);
                        if (phoneInteractionAddress != null)
                            _InteractionAddressListControl.AddBusinessInteractionAddress(phoneInteractionAddress);                            
                    }
                    else
                        _InteractionAddressListControl.RemoveBusinessPhone();

                    // Business Fax.
                    if (_Wizard.BusinessFax != null)
                    {
                        InteractionAddress faxInteractionAddress = AddressHelpers.OrganizationInteractionAddressToInteractionAddress(_Wizard.BusinessFax);
                        if (faxInteractionAddress != null)
                            _InteractionAddressListControl.AddBusinessInteractionAddress(faxInteractionAddress);
                    }
                    else
                        _InteractionAddressListControl.RemoveBusinessFax();

                    // Business Email.
                    if (_Wizard.BusinessEmail != null)
                    {
                        InteractionAddress emailInteractionAddress = AddressHelpers.OrganizationInteractionAddressToInteractionAddress(_Wizard.BusinessEmail);
                        if (emailInteractionAddress != null)
                            _InteractionAddressListControl.AddBusinessInteractionAddress(emailInteractionAddress);
                    }
                    else
                        _InteractionAddressListControl.RemoveBusinessEmail();
                }
                catch (Exception ex)
                {
                    // A failure while prefilling is only traced, not rethrown, so the page still
                    // opens. The list may then lack some or all of the business addresses.
                    TraceTopics.TrackerWizards.exception(ex, "An error occurred while attempting to update the business interaction address information in the interaction address list control with the business interaction address information stored in the wizard form.");
                }
            }                                
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Called when clicking the Next button.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public override void OnWizardNext(WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
            {
                // Get the list of interaction addresses entered on the page and save
                // them in a new list for the AddOrganizationResult.
                _Wizard.InteractionAddresses.Clear();

                try
                {                                                           
                    // The wizard's list is cleared before this loop. Moving forward again
                    // therefore replaces the saved addresses instead of appending duplicates. If
                    // the loop throws part way, the list holds only the addresses copied so far,
                    // and the wizard is closed.
                    foreach (InteractionAddress interactionAddress in _InteractionAddressListControl.InteractionAddresses)
                    {
                        OrganizationInteractionAddress orgInteractionAddress = new OrganizationInteractionAddress();
                        // Only the type and subtype IDs are copied, not the objects themselves. An
                        // address with no type or subtype set throws here and closes the wizard.
                        orgInteractionAddress.InteractionAddressTypeId = interactionAddress.InteractionAddressType.Id;
                        orgInteractionAddress.InteractionAddressSubtypeId = interactionAddress.InteractionAddressSubtype.Id;
                        orgInteractionAddress.Value = interactionAddress.Value;
                        orgInteractionAddress.IsDefault = interactionAddress.IsDefault;
                        orgInteractionAddress.IsDefaultInteractionAddressForIndividual = interactionAddress.IsDefaultInteractionAddressForIndividual;
                        orgInteractionAddress.IsDefaultInteractionAddressForLocation = interactionAddress.IsDefaultInteractionAddressForLocation;

                        _Wizard.InteractionAddresses.Add(orgInteractionAddress);
                    }                        

                    // Call the base OnWizardNext.
                    base.OnWizardNext(e);
                }
                catch (Exception ex)
                {
                    // Because of this handler, a failure in the base OnWizardNext also cancels and
                    // closes the wizard.
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while storing the organization interaction address information before advancing to the next page."); 
                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    _Wizard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _Wizard.Close();                
                }   
            }         
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing managed resources and only
            // if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class is always given the chance to release its own resources.
            base.Dispose( disposing );
        }

        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// Required method for supporting the designer.
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOrgInteractionAddressPage));
            this._InteractionAddressListControl = new PELMEDEX.ThinClient.PlugIn.Tracker.InteractionAddressListControl();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            // 
            // _InteractionAddressListControl
            // 
            resources.ApplyResources(this._InteractionAddressListControl, "_InteractionAddressListControl");
            this._InteractionAddressListControl.Name = "_InteractionAddressListControl";
            // 
            // AddOrgInteractionAddressPage
            // 
            this.Controls.Add(this._InteractionAddressListControl);
            this.Name = "AddOrgInteractionAddressPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this._InteractionAddressListControl, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
