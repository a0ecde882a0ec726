using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// The AddOrgAddressPage enables the user to specify addresses for the organization whose
    /// creation is the aim of the currently executing Add Organization Wizard.
    /// </summary>
    public class AddOrgAddressPage : InternalWizardPage
    {
        /// <summary>
        /// Other pages refer to this id as their back or next target, so it must stay in step with
        /// them.
        /// </summary>
        public static readonly string PageId = "AddressPage";
        private AddOrganizationWizardForm _Wizard;

        private System.ComponentModel.IContainer components = null;
        private AddressListControl _AddressListControl;

        /// <summary>
        /// Create a new instance of the AddOrgAddressPage class.
        /// </summary>
        /// <param name="wizard">
        /// Specifies an instance of the AddOrganizationWizardForm that is presenting and receiving
        /// data from a user.
        /// </param>
        public AddOrgAddressPage(AddOrganizationWizardForm wizard)
        {
            TraceTopics.TrackerWizards.status("Initializing the AddOrgAddressPage page.");
            InitializeComponent();
            _Wizard = wizard;
            WizardPageID = PageId;
            WizardBackPageID = AddOrgDefaultInfoPage.PageId;
            WizardNextPageID = AddOrgInteractionAddressPage.PageId;

            // The business address is checked again every time the page becomes active, because
            // earlier pages may have set or cleared it.
            SetActive += AddOrgAddressPage_SetActive;
        }

        /// <summary>
        /// Gets the addressing control of this page.
        /// </summary>
        public AddressListControl AddressListControl
        {
            get { return _AddressListControl; }
        }

        /// <summary>
        /// This function resets the AddOrgAddressPage, so that old results are not displayed
        /// to the user again and so that the address list control will be updated when the page
        /// becomes active next.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting the address list control from AddOrgAddressPage.");

                _AddressListControl.Reset();
            }
        }

        /// <summary>
        /// This function updates the address list with a business address (if one exists).
        /// </summary>
        /// <param name="sender">
        /// Specifies the object that triggered this event handler.
        /// </param>
        /// <param name="e">
        /// Specifies the event parameters for this event.
        /// </param>
        private void AddOrgAddressPage_SetActive(object sender, CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddOrgAddressPage_SetActive"))
            {
                try
                {
                    //Check the business address.
                    CheckBusinessAddress();
                    // Runs only when the check does not throw. Because CheckBusinessAddress
                    // catches its own errors, the buttons are still enabled after a failed copy.
                    SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);

                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    TraceTopics.TrackerWizards.error("Closing AddOrganization wizard because an exception was caught while initializing the AddOrgAddressPage.");
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        /// <summary>
        /// This function updates the address list with a business address (if one exists).
        /// </summary>
        private void CheckBusinessAddress()
        {
            using (TraceTopics.TrackerWizards.scope("CheckBusinessAddress."))
            {
                try
                {
                    if (this._Wizard.BusinessAddress != null)
                    {
                        TraceTopics.TrackerWizards.status("The wizard's business address is not null.  Attempting to copy it.");

                        //If from the Add Organization wizard, the business address must be converted
                        //from OrganizationAddress to Address
                        Address ourNewAddress = AddressHelpers.OrganizationAddressToAddress(this._Wizard.BusinessAddress);
                        // If the conversion gives null, the list is left as it was.
                        if (ourNewAddress != null)
                        {
                            this._AddressListControl.AddBusinessAddress(ourNewAddress);
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerWizards.status("The wizard's business address is not null.  Attempting to remove it from the address list control.");
                        this._AddressListControl.RemoveBusinessAddress();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, @"An error occurred while attempting to update the business 
                                                               address in the address list control with the business
                                                               address information stored in the wizard form.");
                }
            }
        }

        /// <summary>
        /// This function is triggered when the user has clicked the Next wizard button.  
        /// It copies the addresses from the address list control into the wizard's
        /// list of organization addresses.
        /// </summary>
        /// <param name="e">
        /// Specifies the WizardPageEventArgs for this event.
        /// </param>
        public override void OnWizardNext(WizardPageEventArgs e)
        {
            // Replaces the wizard's address list with the current contents of the control, so
            // going back and forward again does not add the same addresses twice. An empty control
            // leaves the wizard with no addresses.
            using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
            {
                try
                {
                    this._Wizard.Addresses.Clear();

                    foreach (Address ad in this._AddressListControl.Addresses)
                    {
                        PELMEDEX.IceLib.Tracker.OrganizationAddress addresses = new IceLib.Tracker.OrganizationAddress();

                        addresses.AddressTypeId = ad.AddressType.Id;
                        addresses.City = ad.City;
                        addresses.Country = ad.Country;
                        addresses.IsDefault = ad.IsDefault;
                        addresses.IsDefaultAddressForIndividual = ad.IsDefaultForIndividual;
                        addresses.IsDefaultAddressForLocation = ad.IsDefaultForLocation;
                        // Every address is linked to the organization id the wizard holds at this
                        // moment.
                        addresses.OrganizationId = this._Wizard.Organization.OrganizationId;
                        addresses.State = ad.State;
                        addresses.StreetAddress = ad.StreetAddress;
                        addresses.Zip = ad.Zip;

                        this._Wizard.Addresses.Add(addresses);
                    }

                    // Advances only after every address has been copied; any failure cancels and
                    // closes the whole wizard.
                    base.OnWizardNext(e);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex,"Closing AddOrganization wizard because an exception was caught while storing the organization address information before advancing to the next page.");

                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOrgAddressPage));
            this._AddressListControl = new AddressListControl();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            this.Banner.TabStop = false;
            // 
            // _AddressListControl
            // 
            resources.ApplyResources(this._AddressListControl, "_AddressListControl");
            this._AddressListControl.Name = "_AddressListControl";
            // 
            // AddOrgAddressPage
            // 
            this.Controls.Add(this._AddressListControl);
            this.Name = "AddOrgAddressPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._AddressListControl, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.ResumeLayout(false);
        }
    }
}
