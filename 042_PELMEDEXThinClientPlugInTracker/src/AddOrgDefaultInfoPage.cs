/*
 * Runs the business address, phone, fax and email step of the organization-adding wizard and moves
 * those values between its controls and the host wizard. Callers push existing values in through
 * the four Update methods, which copy them into page-held cached objects and then repaint the
 * matching controls. Reset empties both the cache and the controls. When the user presses Next,
 * OnWizardNext reads the control text back and builds or reuses the cached objects. It writes each
 * one onto the wizard, or null when its inputs are blank, and then calls the base Next handling.
 * An exception during Next or during page activation shows a warning and closes the wizard with a
 * Cancel result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Client.Common.UI;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// This class is the DefaultInfo page for the AddOrganization wizard.
    /// </summary>
    public class AddOrgDefaultInfoPage : InternalWizardPage
    {
        /// <summary>
        /// Host wizard. OnWizardNext writes the four business values onto it and takes the
        /// OrganizationId from its Organization; the error paths set its DialogResult and close it.
        /// </summary>
        private AddOrganizationWizardForm _Wizard;
        /// <summary>
        /// Page-side business address, where null means the organization has no address.
        /// UpdateBusinessAddress fills it, OnWizardNext rebuilds or reuses it, and after Next this
        /// same instance is assigned to the wizard.
        /// </summary>
        private OrganizationAddress _BusinessAddress;
        /// <summary>
        /// The cached phone, fax and email follow the same rule that null means none.
        /// UpdateBusinessInteractionAddressFormData repaints all three together, whichever one
        /// changed.
        /// </summary>
        private OrganizationInteractionAddress _BusinessPhone;
        private OrganizationInteractionAddress _BusinessFax;
        private OrganizationInteractionAddress _BusinessEmail;
        /// <summary>
        /// Identifier this page registers as its WizardPageID in InitializeForm.
        /// </summary>
        public static readonly string PageId = "DefaultInfoPage";

        private IContainer components;
        private TextBox _ZipTextBox;
        private TextBox _CityTextBox;
        private TextBox _StreetAddressTextBox;
        private Label _ZipLabel;
        private Label _CityLabel;
        private Label _StreetAddressLabel;
        private Label _PhoneLabel;
        private Label label2;
        private Label label3;
        private TextBox _EmailTextBox;
        private TextBox _FaxTextBox;
        /// <summary>
        /// Phone entry control. The constructor sets its Session. OnWizardNext reads its
        /// PhoneNumberText to decide whether a phone exists and reads its ResolvedPhoneNumber list
        /// for the stored value.
        /// </summary>
        private PhoneNumberFormat _phoneNumberFormat;
        private TextBox _StateTextBox;
        private TextBox _CountryTextBox;

        /// <summary>
        /// Instantiate an AddOrgDefaultInfoPage
        /// </summary>
        /// <param name="wizard">The AddOrganizationWizardForm that will host this WizardPage instance</param>
        public AddOrgDefaultInfoPage(AddOrganizationWizardForm wizard)
        {
            // InitializeComponent has to run before InitializeForm and the Session assignment,
            // because it is what creates _phoneNumberFormat and the text boxes those steps touch.
            TraceTopics.TrackerWizards.status("Initializing the DefaultInfo page");
            this.InitializeComponent();
            _Wizard = wizard;
            // Sets this page's ID, its Back and Next targets, and subscribes the SetActive
            // handler, once per page instance.
            this.InitializeForm();
            // The phone control is given the IceLib session held by ConnManager.
            _phoneNumberFormat.Session = ConnManager.IceLibSession;
        }

        /// <summary>
        /// Update the cached business address and display its information on the form (if required)
        /// </summary>
        /// <param name="address">The new version of the business address</param>
        public void UpdateBusinessAddress(OrganizationAddress address)
        {
            // A null argument clears the cache. Otherwise the listed fields are copied into the
            // cached instance, which is created first if needed, rather than keeping the caller's
            // reference. OrganizationId is not among the copied fields; OnWizardNext sets it.
            // Exceptions are only traced, so a failed update never reaches the caller and may
            // leave the controls unrefreshed.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("UpdateBusinessAddress."))
            {
                try
                {
                    if (address == null)
                    {
                        TraceTopics.TrackerWizards.status("Setting business address to null.");
                        _BusinessAddress = null;
                    }
                    else
                    {
                        // Only the first non-null update allocates an instance; later updates
                        // overwrite the fields of that same object.
                        if (_BusinessAddress == null)
                        {
                            TraceTopics.TrackerWizards.status("Instantiating a new OrganizationAddress to hold the business address.");
                            _BusinessAddress = new OrganizationAddress();
                        }
                        TraceTopics.TrackerWizards.status("Updating business OrganizationAddress with new address data.");
                        _BusinessAddress.AddressTypeId = address.AddressTypeId;
                        _BusinessAddress.City = address.City;
                        _BusinessAddress.Country = address.Country;
                        _BusinessAddress.IsDefault = address.IsDefault;
                        _BusinessAddress.IsDefaultAddressForIndividual = address.IsDefaultAddressForIndividual;
                        _BusinessAddress.IsDefaultAddressForLocation = address.IsDefaultAddressForLocation;
                        _BusinessAddress.State = address.State;
                        _BusinessAddress.StreetAddress = address.StreetAddress;
                        _BusinessAddress.Zip = address.Zip;
                    }
                    // This runs on both branches, so a null argument also blanks the five address
                    // boxes.
                    TraceTopics.TrackerWizards.status("Checking business address form data.");
                    this.UpdateBusinessAddressFormData();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc);
                }
            }
        }

        /// <summary>
        /// Update the cached business phone and display it on the form (if required)
        /// </summary>
        /// <param name="interactionAddress">The new version of the business phone</param>
        public void UpdateBusinessPhone(OrganizationInteractionAddress interactionAddress)
        {
            // Same pattern as the address update, applied to the phone's type, subtype, default
            // flags and Value. A null argument clears the cached phone. Exceptions are traced and
            // swallowed.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("UpdateBusinessPhone"))
            {

                try
                {
                    if (interactionAddress == null)
                    {
                        TraceTopics.TrackerWizards.status("Setting business phone to null.");
                        _BusinessPhone = null;
                    }
                    else
                    {
                        if (_BusinessPhone == null)
                        {
                            TraceTopics.TrackerWizards.status("Instantiating a new OrganizationInteractionAddress to hold the business phone.");
                            _BusinessPhone = new OrganizationInteractionAddress();
                        }
                        TraceTopics.TrackerWizards.status("Updating business phone with new interaction address data.");
                        _BusinessPhone.InteractionAddressSubtypeId = interactionAddress.InteractionAddressSubtypeId;
                        _BusinessPhone.InteractionAddressTypeId = interactionAddress.InteractionAddressTypeId;
                        _BusinessPhone.IsDefault = interactionAddress.IsDefault;
                        _BusinessPhone.IsDefaultInteractionAddressForIndividual = interactionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessPhone.IsDefaultInteractionAddressForLocation = interactionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessPhone.Value = interactionAddress.Value;
                    }
                    TraceTopics.TrackerWizards.status("Checking business phone form value.");
                    // The shared repaint rewrites the fax and email boxes from their caches as
                    // well as the phone. Any text typed into those boxes but not yet stored by
                    // Next is replaced.
                    this.UpdateBusinessInteractionAddressFormData();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc);
                }
            }
        }

        /// <summary>
        /// Update the cached business fax and display it on the form (if required)
        /// </summary>
        /// <param name="interactionAddress">The new version of the business fax</param>
        public void UpdateBusinessFax(OrganizationInteractionAddress interactionAddress)
        {
            // Same copy-or-clear pattern for the fax entry, followed by the shared repaint of
            // phone, fax and email.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("UpdateBusinessFax"))
            {
                try
                {
                    if (interactionAddress == null)
                    {
                        TraceTopics.TrackerWizards.status("Setting business fax to null.");
                        _BusinessFax = null;
                    }
                    else
                    {
                        if (_BusinessFax == null)
                        {
                            TraceTopics.TrackerWizards.status("Instantiating a new OrganizationInteractionAddress to hold the business fax.");
                            _BusinessFax = new OrganizationInteractionAddress();
                        }
                        TraceTopics.TrackerWizards.status("Updating business fax with new interaction address data.");
                        _BusinessFax.InteractionAddressSubtypeId = interactionAddress.InteractionAddressSubtypeId;
                        _BusinessFax.InteractionAddressTypeId = interactionAddress.InteractionAddressTypeId;
                        _BusinessFax.IsDefault = interactionAddress.IsDefault;
                        _BusinessFax.IsDefaultInteractionAddressForIndividual = interactionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessFax.IsDefaultInteractionAddressForLocation = interactionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessFax.Value = interactionAddress.Value;
                    }
                    TraceTopics.TrackerWizards.status("Checking business fax form value.");
                    this.UpdateBusinessInteractionAddressFormData();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc);
                }
            }
        }

        /// <summary>
        /// Update the cached business email and display it on the form (if required)
        /// </summary>
        /// <param name="interactionAddress">The new version of the business email</param>
        public void UpdateBusinessEmail(OrganizationInteractionAddress interactionAddress)
        {
            // Same copy-or-clear pattern for the email entry, followed by the shared repaint of
            // phone, fax and email.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("UpdateBusinessEmail"))
            {
                try
                {
                    if (interactionAddress == null)
                    {
                        TraceTopics.TrackerWizards.status("Setting business email to null.");
                        _BusinessEmail = null;
                    }
                    else
                    {
                        if (_BusinessEmail == null)
                        {
                            TraceTopics.TrackerWizards.status("Instantiating a new OrganizationInteractionAddress to hold the business email.");
                            _BusinessEmail = new OrganizationInteractionAddress();
                        }
                        TraceTopics.TrackerWizards.status("Updating business email with new interaction address data.");
                        _BusinessEmail.InteractionAddressSubtypeId = interactionAddress.InteractionAddressSubtypeId;
                        _BusinessEmail.InteractionAddressTypeId = interactionAddress.InteractionAddressTypeId;
                        _BusinessEmail.IsDefault = interactionAddress.IsDefault;
                        _BusinessEmail.IsDefaultInteractionAddressForIndividual = interactionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessEmail.IsDefaultInteractionAddressForLocation = interactionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessEmail.Value = interactionAddress.Value;
                    }
                    TraceTopics.TrackerWizards.status("Checking business email form value.");
                    this.UpdateBusinessInteractionAddressFormData();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc);
                }
            }
        }

        /// <summary>
        /// Reset the page to default values.
        /// </summary>
        public void Reset()
        {
            // Clears only the page's cached objects and controls. The wizard's BusinessAddress,
            // BusinessPhone, BusinessFax and BusinessEmail keep whatever the last Next stored
            // until Next runs again.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting form data on AddOrgDefaultInfoPage.");
                _BusinessAddress = null;
                _BusinessPhone = null;
                _BusinessFax = null;
                _BusinessEmail = null;
                // Reset fields
                _phoneNumberFormat.PhoneNumberText = string.Empty;
                _phoneNumberFormat.ExtensionNumber = string.Empty;
                _FaxTextBox.Text = string.Empty;
                _EmailTextBox.Text = string.Empty;
                // The five address boxes, including state and country, are blanked by the shared
                // helper.
                this.ClearFormAddressData();
            }
        }

        #region Event Handlers

        /// <summary>
        /// Event handler to update the wizard buttons, etc.
        /// </summary>
        /// <param name="sender">The control that fired this event</param>
        /// <param name="e">Event data about this event</param>
        private void AddOrganizationDefaultInfoPage_SetActive(object sender, CancelEventArgs e)
        {
            // Runs each time the page becomes active and enables only Back and Next. A failure
            // here is treated as fatal: it is traced, the user is warned, and the wizard closes
            // with DialogResult.Cancel.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("AddOrganizationDefaultInfoPage_SetActive"))
            {
                try
                {
                    this.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc);
                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TraceTopics.TrackerWizards.error("Closing AddOrganization wizard because an exception was caught while initializing the AddOrgDefaultInfoPage.");
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initializes the form.
        /// </summary>
        private void InitializeForm()
        {
            // Back leads to the general page and Next leads to the address page.
            this.WizardPageID = PageId;
            this.WizardBackPageID = AddOrgGeneralPage.PageId;
            this.WizardNextPageID = AddOrgAddressPage.PageId;

            // Subscribed once, here, so the handler fires on every activation without being added
            // again.
            SetActive += this.AddOrganizationDefaultInfoPage_SetActive;
        }

        /// <summary>
        /// Update the business address on the form
        /// </summary>
        private void UpdateBusinessAddressFormData()
        {
            // A null cache blanks all five address boxes. Otherwise SetFormAddressData copies the
            // cached values into them.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("UpdateBusinessAddressFormData"))
            {
                if (_BusinessAddress == null)
                {
                    this.ClearFormAddressData();
                }
                else
                {
                    this.SetFormAddressData(_BusinessAddress);
                }
            }
        }

        /// <summary>
        /// Update the business interaction address on the form
        /// </summary>
        private void UpdateBusinessInteractionAddressFormData()
        {
            // Phone, fax and email are handled independently, so each null cache blanks only its
            // own control. A cached phone is shown through DisplayFormattedPhoneNumber rather than
            // by setting the text directly, and that branch leaves ExtensionNumber as it was.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("UpdateBusinessInteractionAddressFormData"))
            {
                if (_BusinessPhone == null)
                {
                    _phoneNumberFormat.PhoneNumberText = string.Empty;
                    _phoneNumberFormat.ExtensionNumber = string.Empty;
                }
                else
                {
                    _phoneNumberFormat.DisplayFormattedPhoneNumber(_BusinessPhone.Value);
                }

                if (_BusinessFax == null)
                {
                    _FaxTextBox.Text = string.Empty;
                }
                else
                {
                    _FaxTextBox.Text = _BusinessFax.Value;
                }

                if (_BusinessEmail == null)
                {
                    _EmailTextBox.Text = string.Empty;
                }
                else
                {
                    _EmailTextBox.Text = _BusinessEmail.Value;
                }
            }
        }

        /// <summary>
        /// Store address data on the form
        /// </summary>
        /// <param name="address">The business address to display</param>
        private void SetFormAddressData(OrganizationAddress address)
        {
            // A null address changes nothing, so clearing the boxes is left to
            // ClearFormAddressData. A failure while filling the boxes warns the user but, unlike
            // the other handlers, keeps the wizard open.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("SetFormAddressData"))
            {
                try
                {
                    if (address != null)
                    {
                        _StreetAddressTextBox.Text = address.StreetAddress;
                        _CityTextBox.Text = address.City;
                        _ZipTextBox.Text = address.Zip;
                        _CountryTextBox.Text = address.Country;
                        _StateTextBox.Text = address.State;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "An exception was caught while loading the address information onto the form.  NOT closing wizard.");
                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardLoadingAddressInfo, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Clear address data on the form
        /// </summary>
        private void ClearFormAddressData()
        {
            // All five boxes are set to empty strings rather than null.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("ClearFormAddressData"))
            {
                _StreetAddressTextBox.Text = string.Empty;
                _CityTextBox.Text = string.Empty;
                _ZipTextBox.Text = string.Empty;
                _StateTextBox.Text = string.Empty;
                _CountryTextBox.Text = string.Empty;
            }
        }

        #endregion

        #region WizardPage overrides

        /// <summary>
        /// Method is called internal to the wizard when the Next button is clicked
        /// </summary>
        /// <param name="e">WizardPageEventArgs for the current page instance</param>
        public override void OnWizardNext(WizardPageEventArgs e)
        {
            // Writes the page's four business values onto the wizard in a fixed order: address,
            // phone, fax, email. It then hands control to the base class. A value whose inputs are
            // blank is stored as null on both the page and the wizard.
            using (ScopeTrace trace = TraceTopics.TrackerWizards.scope("OnWizardNext"))
            {
                try
                {
                    // An address is kept if at least one of street, city or zip is non-blank after
                    // Trim; state and country alone do not count. For example, with only the state
                    // box filled, the address becomes null and the state text is dropped.
                    if (!string.IsNullOrEmpty(_StreetAddressTextBox.Text.Trim())|| !string.IsNullOrEmpty(_CityTextBox.Text.Trim()) || 
                        !string.IsNullOrEmpty(_ZipTextBox.Text.Trim()))
                    {
                        TraceTopics.TrackerWizards.status("Storing the business address information.");
                        // A fresh address with the business type id and all three default flags
                        // set to true is built only when the wizard holds no address yet.
                        // Otherwise the cached _BusinessAddress is reused, keeping its type id and
                        // flags.
                        if (_Wizard.BusinessAddress == null)
                        {
                            _BusinessAddress = new OrganizationAddress();
                            _BusinessAddress.AddressTypeId = TrackerPlugIn.BusinessAddressTypeId;
                            _BusinessAddress.IsDefault = true;
                            _BusinessAddress.IsDefaultAddressForIndividual = true;
                            _BusinessAddress.IsDefaultAddressForLocation = true;
                        }
                        // Every text field is stored trimmed, so "  Main St " is saved as "Main
                        // St". OrganizationId is refreshed from the wizard's organization on every
                        // Next.
                        _BusinessAddress.City = _CityTextBox.Text.Trim();
                        _BusinessAddress.Country = _CountryTextBox.Text.Trim();
                        _BusinessAddress.OrganizationId = _Wizard.Organization.OrganizationId;
                        _BusinessAddress.State = _StateTextBox.Text.Trim();
                        _BusinessAddress.StreetAddress = _StreetAddressTextBox.Text.Trim();
                        _BusinessAddress.Zip = _ZipTextBox.Text.Trim();
                        _Wizard.BusinessAddress = _BusinessAddress;
                    }
                    else
                    {
                        // With street, city and zip all blank, both the page cache and the wizard
                        // are set to null.
                        _BusinessAddress = null;
                        _Wizard.BusinessAddress = _BusinessAddress;
                    }

                    // The phone is stored only when the number text is non-blank after
                    // trimming; otherwise the cached and wizard phone are both
                    // cleared to null.
                    if (!string.IsNullOrEmpty(_phoneNumberFormat.PhoneNumberText.Trim()))
                    {
                        TraceTopics.TrackerWizards.status("Storing the business phone.");
                        // A new phone entry gets the phone type, the business subtype, and all
                        // three default flags set to true.
                        if (_Wizard.BusinessPhone == null)
                        {
                            _BusinessPhone = new OrganizationInteractionAddress();
                            _BusinessPhone.InteractionAddressTypeId = TrackerPlugIn.PhoneInteractionAddressTypeId;
                            _BusinessPhone.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;
                            _BusinessPhone.IsDefault = true;
                            _BusinessPhone.IsDefaultInteractionAddressForIndividual = true;
                            _BusinessPhone.IsDefaultInteractionAddressForLocation = true;
                        }
                        _BusinessPhone.OrganizationId = _Wizard.Organization.OrganizationId;
                        // Value is taken only from the first resolved number's DisplayText. If the
                        // list is empty or its first entry is null, Value keeps what it had: the
                        // object's initial value for a new entry, or the earlier number for a
                        // reused one.
                        if (_phoneNumberFormat.ResolvedPhoneNumber.Count != 0 && _phoneNumberFormat.ResolvedPhoneNumber[0] != null)
                        {
                            _BusinessPhone.Value = _phoneNumberFormat.ResolvedPhoneNumber[0].DisplayText;
                        }
                        _Wizard.BusinessPhone = _BusinessPhone;
                    }
                    else
                    {
                        _BusinessPhone = null;
                        _Wizard.BusinessPhone = _BusinessPhone;
                    }

                    // Fax follows the same store-or-null rule as the phone, based on whether the
                    // box text is blank after trimming.
                    if (!string.IsNullOrEmpty(_FaxTextBox.Text.Trim()))
                    {
                        TraceTopics.TrackerWizards.status("Storing the business fax.");
                        if (_Wizard.BusinessFax == null)
                        {
                            // A new fax entry gets the fax type, the business subtype, and all
                            // three default flags set to false, unlike the phone.
                            _BusinessFax = new OrganizationInteractionAddress();
                            _BusinessFax.InteractionAddressTypeId = TrackerPlugIn.FaxInteractionAddressTypeId;
                            _BusinessFax.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;
                            _BusinessFax.IsDefault = false;
                            _BusinessFax.IsDefaultInteractionAddressForIndividual = false;
                            _BusinessFax.IsDefaultInteractionAddressForLocation = false;
                        }
                        // OrganizationId is refreshed from the wizard on every Next, as for the
                        // address and phone.
                        _BusinessFax.OrganizationId = _Wizard.Organization.OrganizationId;
                        _BusinessFax.Value = _FaxTextBox.Text;
                        _Wizard.BusinessFax = _BusinessFax;
                    }
                    else
                    {
                        _BusinessFax = null;
                        _Wizard.BusinessFax = _BusinessFax;
                    }

                    // Email uses the same store-or-null rule as the fax.
                    if (!string.IsNullOrEmpty(_EmailTextBox.Text.Trim()))
                    {
                        TraceTopics.TrackerWizards.status("Storing the business email.");
                        if (_Wizard.BusinessEmail == null)
                        {
                            // A new email entry gets the email type, the business subtype, and all
                            // three default flags set to false, as the fax does.
                            _BusinessEmail = new OrganizationInteractionAddress();
                            _BusinessEmail.InteractionAddressTypeId = TrackerPlugIn.EmailInteractionAddressTypeId;
                            _BusinessEmail.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;
                            _BusinessEmail.IsDefault = false;
                            _BusinessEmail.IsDefaultInteractionAddressForIndividual = false;
                            _BusinessEmail.IsDefaultInteractionAddressForLocation = false;
                        }
                        // OrganizationId is refreshed from the wizard's organization before the
                        // entry is handed over.
                        _BusinessEmail.OrganizationId = _Wizard.Organization.OrganizationId;
                        _BusinessEmail.Value = _EmailTextBox.Text;
                        _Wizard.BusinessEmail = _BusinessEmail;
                    }
                    else
                    {
                        _BusinessEmail = null;
                        _Wizard.BusinessEmail = _BusinessEmail;
                    }

                    // The base Next handling runs only after all four values are written. If any
                    // step throws, it is skipped, the user is warned, and the wizard closes with
                    // Cancel.
                    base.OnWizardNext(e);
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Closing AddOrganization wizard because an exception was caught while storing the business information before advancing to the next page.");
                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit Dispose and only
            // when it was created. The base class then releases the page itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddOrgDefaultInfoPage));
            this._ZipTextBox = new TextBox();
            this._CityTextBox = new TextBox();
            this._StreetAddressTextBox = new TextBox();
            this._ZipLabel = new Label();
            this._CityLabel = new Label();
            this._StreetAddressLabel = new Label();
            this._PhoneLabel = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this._EmailTextBox = new TextBox();
            this._FaxTextBox = new TextBox();
            this._phoneNumberFormat = new PhoneNumberFormat();
            this._StateTextBox = new TextBox();
            this._CountryTextBox = new TextBox();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            this.Banner.TabStop = false;
            // 
            // _ZipTextBox
            // 
            resources.ApplyResources(this._ZipTextBox, "_ZipTextBox");
            this._ZipTextBox.Name = "_ZipTextBox";
            // 
            // _CityTextBox
            // 
            resources.ApplyResources(this._CityTextBox, "_CityTextBox");
            this._CityTextBox.Name = "_CityTextBox";
            // 
            // _StreetAddressTextBox
            // 
            this._StreetAddressTextBox.AcceptsReturn = true;
            resources.ApplyResources(this._StreetAddressTextBox, "_StreetAddressTextBox");
            this._StreetAddressTextBox.Name = "_StreetAddressTextBox";
            // 
            // _ZipLabel
            // 
            resources.ApplyResources(this._ZipLabel, "_ZipLabel");
            this._ZipLabel.Name = "_ZipLabel";
            // 
            // _CityLabel
            // 
            resources.ApplyResources(this._CityLabel, "_CityLabel");
            this._CityLabel.Name = "_CityLabel";
            // 
            // _StreetAddressLabel
            // 
            resources.ApplyResources(this._StreetAddressLabel, "_StreetAddressLabel");
            this._StreetAddressLabel.Name = "_StreetAddressLabel";
            // 
            // _PhoneLabel
            // 
            resources.ApplyResources(this._PhoneLabel, "_PhoneLabel");
            this._PhoneLabel.Name = "_PhoneLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _EmailTextBox
            // 
            resources.ApplyResources(this._EmailTextBox, "_EmailTextBox");
            this._EmailTextBox.Name = "_EmailTextBox";
            // 
            // _FaxTextBox
            // 
            resources.ApplyResources(this._FaxTextBox, "_FaxTextBox");
            this._FaxTextBox.Name = "_FaxTextBox";
            // 
            // _phoneNumberFormat
            // 
            this._phoneNumberFormat.ExtensionNumber = "";
            this._phoneNumberFormat.IsErrorProviderVisible = true;
            resources.ApplyResources(this._phoneNumberFormat, "_phoneNumberFormat");
            this._phoneNumberFormat.Name = "_phoneNumberFormat";
            this._phoneNumberFormat.PhoneNumberText = "";
            // 
            // _StateTextBox
            // 
            resources.ApplyResources(this._StateTextBox, "_StateTextBox");
            this._StateTextBox.Name = "_StateTextBox";
            // 
            // _CountryTextBox
            // 
            resources.ApplyResources(this._CountryTextBox, "_CountryTextBox");
            this._CountryTextBox.Name = "_CountryTextBox";
            // 
            // AddOrgDefaultInfoPage
            // 
            this.Controls.Add(this._CountryTextBox);
            this.Controls.Add(this._StateTextBox);
            this.Controls.Add(this._FaxTextBox);
            this.Controls.Add(this._phoneNumberFormat);
            this.Controls.Add(this._EmailTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._PhoneLabel);
            this.Controls.Add(this._ZipTextBox);
            this.Controls.Add(this._CityTextBox);
            this.Controls.Add(this._StreetAddressTextBox);
            this.Controls.Add(this._ZipLabel);
            this.Controls.Add(this._StreetAddressLabel);
            this.Controls.Add(this._CityLabel);
            this.Name = "AddOrgDefaultInfoPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._CityLabel, 0);
            this.Controls.SetChildIndex(this._StreetAddressLabel, 0);
            this.Controls.SetChildIndex(this._ZipLabel, 0);
            this.Controls.SetChildIndex(this._StreetAddressTextBox, 0);
            this.Controls.SetChildIndex(this._CityTextBox, 0);
            this.Controls.SetChildIndex(this._ZipTextBox, 0);
            this.Controls.SetChildIndex(this._PhoneLabel, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this._EmailTextBox, 0);
            this.Controls.SetChildIndex(this._phoneNumberFormat, 0);
            this.Controls.SetChildIndex(this._FaxTextBox, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this._StateTextBox, 0);
            this.Controls.SetChildIndex(this._CountryTextBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }

}
