/*
 * Collects a new location's default business address, phone, fax and email on one wizard page and
 * passes them to the owning AddLocationWizardForm. The page keeps its own copies of the four
 * values in private fields: the Update methods let other code push values in, copying them into
 * those fields and repainting the text boxes, while Reset empties both fields and boxes. When the
 * user presses Next, OnWizardNext reads the boxes back, builds or updates the four objects, stamps
 * them with the wizard's location id and assigns each, or null when its box is blank, to the
 * wizard before advancing. Exceptions raised on activation or on Next are traced, shown as a
 * warning and end the wizard with a Cancel result.
 */
using System;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Page for DefaultInfo
    /// </summary>
    public partial class AddLocationDefaultInfoPage : InternalWizardPage
    {
        // wizard
        private AddLocationWizardForm _Wizard;

        // the address
        private LocationAddress _BusinessAddress;

        // the phone
        private LocationInteractionAddress _BusinessPhone;

        // the fax
        private LocationInteractionAddress _BusinessFax;

        // the email
        private LocationInteractionAddress _BusinessEmail;

        /// <summary>
        /// The ID of the wizard page.
        /// </summary>
        public static readonly string PageId = "DefaultInfoPage";

        /// <summary>
        /// Constructor.
        /// </summary>
        public AddLocationDefaultInfoPage(AddLocationWizardForm wizard)
        {
            // The wizard reference is kept because OnWizardNext later reads TheLocation from it
            // and writes the four business values back to it, and the error paths close it.
            TraceTopics.TrackerWizards.status("Initializing the DefaultInfo page");

            // initialize the component
            InitializeComponent();

            // set
            _Wizard = wizard;

            // set page ids
            this.WizardPageID = PageId;
            // Back leads to the general page and Next to the address page; InitializeForm assigns
            // the same three ids again.
            this.WizardBackPageID = AddLocationGeneralPage.PageId;
            this.WizardNextPageID = AddLocationAddressPage.PageId;

            // wire the events
            InitializeForm();

            // set the phone number parser
            _phoneNumberFormat.Session = PELMEDEX.ThinClient.Desktop.ConnManager.IceLibSession;
        }

        /// <summary>
        /// Updates the UI with updated address information.
        /// </summary>
        public void UpdateBusinessAddress(LocationAddress address)
        {
            // Each call runs inside a named trace scope, so its status lines and any caught
            // exception are grouped under this method in the trace output.
            using (TraceTopics.TrackerWizards.scope("UpdateBusinessAddress."))
            {
                // Any exception, including one from repainting the form, is only traced and never
                // reaches the caller, so the caller cannot tell whether the fields or the text
                // boxes were updated.
                try
                {
                    // A null argument means no address: the stored copy is dropped and, through
                    // UpdateBusinessAddressFormData, the five address boxes are cleared.
                    if (address == null)
                    {
                        // set business address to null
                        TraceTopics.TrackerWizards.status("Setting business address to null.");
                        _BusinessAddress = null;
                    }
                    else
                    {
                        // An existing stored object is reused and overwritten field by field, so
                        // the page never holds a reference to the caller's object and later
                        // changes to the argument do not reach it.
                        if (_BusinessAddress == null)
                        {
                            // instantiate a new LocationAddress
                            TraceTopics.TrackerWizards.status("Instantiating a new LocationAddress to hold the business address.");
                            _BusinessAddress = new LocationAddress();
                        }

                        // update address information
                        TraceTopics.TrackerWizards.status("Updating business LocationAddress with new address data.");
                        // LocationId is not copied here; OnWizardNext sets it from the wizard's
                        // location when the page is left.
                        _BusinessAddress.AddressTypeId = address.AddressTypeId;
                        _BusinessAddress.City = address.City;
                        _BusinessAddress.Country = address.Country;
                        _BusinessAddress.IsDefault = address.IsDefault;
                        _BusinessAddress.IsDefaultAddressForIndividual = address.IsDefaultAddressForIndividual;
                        _BusinessAddress.State = address.State;
                        _BusinessAddress.StreetAddress = address.StreetAddress;
                        _BusinessAddress.Zip = address.Zip;
                    }

                    // check the business address form
                    TraceTopics.TrackerWizards.status("Checking business address form data.");
                    // Repaints the street, city, zip, state and country boxes from the stored
                    // copy, or clears them when the copy is null.
                    UpdateBusinessAddressFormData();
                }
                catch (Exception error)
                {
                    TraceTopics.TrackerWizards.exception(error);
                }
            }
        }

        /// <summary>
        /// Updates the UI with updated phone information.
        /// </summary>
        public void UpdateBusinessPhone(LocationInteractionAddress interactionAddress)
        {
            // Same pattern as UpdateBusinessAddress, applied to the phone field.
            using (TraceTopics.TrackerWizards.scope("UpdateBusinessPhone"))
            {
                try
                {
                    if (interactionAddress == null)
                    {
                        // set business phone to null
                        TraceTopics.TrackerWizards.status("Setting business phone to null.");
                        _BusinessPhone = null;
                    }
                    else
                    {
                        // As with the address, a missing stored phone is created once and then
                        // overwritten, and LocationId is left for OnWizardNext to fill in.
                        if (_BusinessPhone == null)
                        {
                            // instantiate a new LocationInteractionAddress
                            TraceTopics.TrackerWizards.status("Instantiating a new LocationInteractionAddress to hold the business phone.");
                            _BusinessPhone = new LocationInteractionAddress();
                        }

                        // update phone information
                        TraceTopics.TrackerWizards.status("Updating business phone with new interaction address data.");
                        _BusinessPhone.InteractionAddressSubtypeId = interactionAddress.InteractionAddressSubtypeId;
                        _BusinessPhone.InteractionAddressTypeId = interactionAddress.InteractionAddressTypeId;
                        _BusinessPhone.IsDefault = interactionAddress.IsDefault;
                        _BusinessPhone.IsDefaultAddressForIndividual = interactionAddress.IsDefaultAddressForIndividual;
                        _BusinessPhone.Value = interactionAddress.Value;
                    }

                    // check the business phone
                    TraceTopics.TrackerWizards.status("Checking business phone form value.");
                    // This repaint refreshes the fax and email boxes as well as the phone control,
                    // so any text typed into those boxes is replaced by the stored fax and email
                    // values, or emptied when they are null.
                    UpdateBusinessInteractionAddressFormData();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Updates the UI with updated fax information.
        /// </summary>
        public void UpdateBusinessFax(LocationInteractionAddress interactionAddress)
        {
            // Same pattern as UpdateBusinessPhone, applied to the fax field.
            using (TraceTopics.TrackerWizards.scope("UpdateBusinessFax"))
            {
                try
                {
                    if (interactionAddress == null)
                    {
                        // set business fax to null
                        TraceTopics.TrackerWizards.status("Setting business fax to null.");
                        _BusinessFax = null;
                    }
                    else
                    {
                        if (_BusinessFax == null)
                        {
                            // instantiate a new LocationInteractionAddress
                            TraceTopics.TrackerWizards.status("Instantiating a new LocationInteractionAddress to hold the business fax.");
                            _BusinessFax = new LocationInteractionAddress();
                        }

                        // update fax information
                        TraceTopics.TrackerWizards.status("Updating business fax with new interaction address data.");
                        _BusinessFax.InteractionAddressSubtypeId = interactionAddress.InteractionAddressSubtypeId;
                        _BusinessFax.InteractionAddressTypeId = interactionAddress.InteractionAddressTypeId;
                        _BusinessFax.IsDefault = interactionAddress.IsDefault;
                        _BusinessFax.IsDefaultAddressForIndividual = interactionAddress.IsDefaultAddressForIndividual;
                        _BusinessFax.Value = interactionAddress.Value;
                    }

                    // check the business fax
                    TraceTopics.TrackerWizards.status("Checking business fax form value.");
                    // Repaints all three contact controls, not only the fax box.
                    UpdateBusinessInteractionAddressFormData();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Updates the UI with updated email information.
        /// </summary>
        public void UpdateBusinessEmail(LocationInteractionAddress interactionAddress)
        {
            // Same pattern as UpdateBusinessPhone, applied to the email field.
            using (TraceTopics.TrackerWizards.scope("UpdateBusinessEmail"))
            {
                try
                {
                    if (interactionAddress == null)
                    {
                        // set business email to null
                        TraceTopics.TrackerWizards.status("Setting business email to null.");
                        _BusinessEmail = null;
                    }
                    else
                    {
                        if (_BusinessEmail == null)
                        {
                            // instantiate a new LocationInteractionAddress
                            TraceTopics.TrackerWizards.status("Instantiating a new LocationInteractionAddress to hold the business email.");
                            _BusinessEmail = new LocationInteractionAddress();
                        }

                        // update email information
                        TraceTopics.TrackerWizards.status("Updating business email with new interaction address data.");
                        _BusinessEmail.InteractionAddressSubtypeId = interactionAddress.InteractionAddressSubtypeId;
                        _BusinessEmail.InteractionAddressTypeId = interactionAddress.InteractionAddressTypeId;
                        _BusinessEmail.IsDefault = interactionAddress.IsDefault;
                        _BusinessEmail.IsDefaultAddressForIndividual = interactionAddress.IsDefaultAddressForIndividual;
                        _BusinessEmail.Value = interactionAddress.Value;
                    }

                    // check the business email
                    TraceTopics.TrackerWizards.status("Checking business email form value.");
                    // Repaints all three contact controls, not only the email box.
                    UpdateBusinessInteractionAddressFormData();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Empties the four stored values and every input control on this page. The values already
        /// stored on the wizard by an earlier OnWizardNext are left untouched, and unlike the
        /// Update methods there is no try/catch here.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting form data on AddLocationDefaultInfoPage.");

                _BusinessAddress = null;
                _BusinessPhone = null;
                _BusinessFax = null;
                _BusinessEmail = null;

                // The extension is cleared here as well as the number, matching the null-phone
                // branch of UpdateBusinessInteractionAddressFormData.
                _phoneNumberFormat.PhoneNumberText = string.Empty;
                _phoneNumberFormat.ExtensionNumber = string.Empty;
                _FaxTextBox.Text = string.Empty;
                _EmailTextBox.Text = string.Empty;

                // Clears the five address boxes; the address, phone, fax and email fields above
                // are not consulted.
                ClearFormAddressData();
            }
        }

        #region Page Related Events

        /// <summary>
        /// Handler for the page's SetActive event, wired in InitializeForm; it runs each time this
        /// page becomes the current wizard page.
        /// </summary>
        private void AddLocationDefaultInfoPage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddLocationDefaultInfoPage_SetActive"))
            {
                // Only the Next and Cancel buttons are enabled on this page, even though a back
                // page id is assigned.
                try
                {
                    // set buttons
                    SetWizardButtons(WizardButtons.NextCancel);
                }
                catch (System.Exception ex)
                {
                    // A failure while activating the page is treated as fatal for the wizard: the
                    // user gets a warning and the whole wizard closes.
                    TraceTopics.TrackerWizards.exception(ex);

                    // show error
                    LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                    // close wizard
                    TraceTopics.TrackerWizards.error("Closing AddLocation wizard because an exception was caught while initializing the AddLocationDefaultInfoPage.");
                    // The result is set to Cancel before Close so the code that opened the wizard
                    // sees it as cancelled rather than completed.
                    _Wizard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        /// <summary>
        /// Called once from the constructor after InitializeComponent; subscribing again would make
        /// the SetActive handler run twice per activation.
        /// </summary>
        private void InitializeForm()
        {
            // set page ids
            this.WizardPageID = PageId;
            this.WizardBackPageID = AddLocationGeneralPage.PageId;
            this.WizardNextPageID = AddLocationAddressPage.PageId;

            // wire form events
            this.SetActive += new System.ComponentModel.CancelEventHandler(AddLocationDefaultInfoPage_SetActive);
        }

        /// <summary>
        /// Chooses between clearing and filling the address boxes based only on the stored
        /// _BusinessAddress, not on any argument.
        /// </summary>
        private void UpdateBusinessAddressFormData()
        {
            using (TraceTopics.TrackerWizards.scope("UpdateBusinessAddressFormData"))
            {
                if (_BusinessAddress == null)
                {
                    // clear form data
                    ClearFormAddressData();
                }
                else
                {
                    // update form data
                    SetFormAddressData(_BusinessAddress);
                }
            }
        }

        /// <summary>
        /// Refreshes the phone, fax and email controls together from their stored values; each
        /// control is emptied when its stored value is null.
        /// </summary>
        private void UpdateBusinessInteractionAddressFormData()
        {
            using (TraceTopics.TrackerWizards.scope("UpdateBusinessInteractionAddressFormData"))
            {
                // A null phone clears both the number and the extension; otherwise only the stored
                // Value string is handed to the phone control to format and display.
                if (_BusinessPhone == null)
                {
                    this._phoneNumberFormat.PhoneNumberText = string.Empty;
                    this._phoneNumberFormat.ExtensionNumber = string.Empty;
                }
                else
                {
                    // display formatted phone number
                    this._phoneNumberFormat.DisplayFormattedPhoneNumber(_BusinessPhone.Value);
                }

                // Fax and email are shown as their raw stored Value strings without any
                // formatting.
                if (_BusinessFax == null)
                {
                    this._FaxTextBox.Text = string.Empty;
                }
                else
                {
                    this._FaxTextBox.Text = _BusinessFax.Value;
                }

                if (_BusinessEmail == null)
                {
                    this._EmailTextBox.Text = string.Empty;
                }
                else
                {
                    this._EmailTextBox.Text = _BusinessEmail.Value;
                }
            }
        }

        /// <summary>
        /// Sets the interface with the address information from a location address.
        /// </summary>
        /// <param name="address">address to get the information from</param>
        private void SetFormAddressData(LocationAddress address)
        {
            // Fills the five address boxes; the type id and the two default flags are kept only on
            // the object and have no box on this page.
            using (TraceTopics.TrackerWizards.scope("SetFormAddressData"))
            {
                // Unlike the activation and Next handlers, a failure here shows a warning but
                // leaves the wizard open.
                try
                {
                    // A null address leaves the boxes as they are; clearing them is the job of
                    // ClearFormAddressData.
                    if (address != null)
                    {
                        // street address
                        _StreetAddressTextBox.Text = address.StreetAddress;

                        // city
                        _CityTextBox.Text = address.City;

                        // zip
                        _ZipTextBox.Text = address.Zip;

                        // country
                        _CountryTextBox.Text = address.Country;

                        // state
                        _StateTextBox.Text = address.State;
                    }
                }
                catch (System.Exception ex)
                {
                    // The trace text records that the wizard is deliberately kept open after this
                    // error.
                    TraceTopics.TrackerWizards.exception(ex, "An exception was caught while loading the address information onto the form.  NOT closing wizard.");
                    LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardLoadingAddressInfo, Resources.ErrorCaptionTrackerError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Empties the five address boxes, in the same set that SetFormAddressData fills.
        /// </summary>
        private void ClearFormAddressData()
        {
            using (TraceTopics.TrackerWizards.scope("ClearFormAddressData"))
            {
                this._StreetAddressTextBox.Text = string.Empty;
                this._CityTextBox.Text = string.Empty;
                this._ZipTextBox.Text = string.Empty;
                this._StateTextBox.Text = string.Empty;
                this._CountryTextBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Gets called when the next button is pressed.
        /// </summary>
        /// <param name="e">event information.</param>
        public override void OnWizardNext(WizardPageEventArgs e)
        {
            // Copies the form into the four business values on the wizard, then advances. Each
            // value is stored only when its input is non-blank after trimming; otherwise both the
            // page field and the wizard's value are set to null, so clearing a box and pressing
            // Next removes a value stored on an earlier visit.
            using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
            {
                // If anything in the storing steps throws, base.OnWizardNext is never reached, so
                // the page does not advance and the wizard is closed instead.
                try
                {
                    // check to see if the address is entered
                    if (!string.IsNullOrEmpty(_StreetAddressTextBox.Text.Trim()) ||
                        !string.IsNullOrEmpty(_CityTextBox.Text.Trim()) ||
                        !string.IsNullOrEmpty(_ZipTextBox.Text.Trim()))
                    {
                        // An address counts as entered when street, city or zip has text; state
                        // and country alone do not. For example, with only State "WA" filled in,
                        // the wizard's business address becomes null.
                        TraceTopics.TrackerWizards.status("Storing the business address information.");

                        // A new address object, typed as business and flagged as the default for
                        // the location and the individual, is made only when the wizard holds none
                        // yet; otherwise the page's existing _BusinessAddress object is updated in
                        // place.
                        if (_Wizard.BusinessAddress == null)
                        {
                            // instantiate new address
                            _BusinessAddress = new LocationAddress();

                            // set address type
                            _BusinessAddress.AddressTypeId = TrackerPlugIn.BusinessAddressTypeId;

                            // set default
                            _BusinessAddress.IsDefault = true;

                            // set default for individual
                            _BusinessAddress.IsDefaultAddressForIndividual = true;
                        }

                        // set address info
                        _BusinessAddress.City = _CityTextBox.Text.Trim();
                        // Every text value is trimmed before it is stored, so "  Main St " is
                        // saved as "Main St".
                        _BusinessAddress.Country = _CountryTextBox.Text.Trim();
                        // The location id always comes from the wizard's current location,
                        // overwriting any id already on the object.
                        _BusinessAddress.LocationId = _Wizard.TheLocation.LocationId;
                        _BusinessAddress.State = _StateTextBox.Text.Trim();
                        _BusinessAddress.StreetAddress = _StreetAddressTextBox.Text.Trim();
                        _BusinessAddress.Zip = _ZipTextBox.Text.Trim();

                        // store address
                        _Wizard.BusinessAddress = _BusinessAddress;
                    }
                    else
                    {
                        // address not set - don't store a business address
                        _BusinessAddress = null;
                        // Storing null on the wizard is what drops an address saved on an earlier
                        // pass through this page.
                        _Wizard.BusinessAddress = _BusinessAddress;
                    }

                    // check to see if the phone number is entered
                    if (!string.IsNullOrEmpty(_phoneNumberFormat.PhoneNumberText.Trim()))
                    {
                        // A phone is stored when the control's number text is non-blank after
                        // trimming; the extension is not checked and is not copied to the object.
                        TraceTopics.TrackerWizards.status("Storing the business phone.");

                        // A new phone is created only when the wizard holds none, and it is
                        // flagged as the default for both the location and the individual, unlike
                        // the fax and email below.
                        if (_Wizard.BusinessPhone == null)
                        {
                            // instantiate new address
                            _BusinessPhone = new LocationInteractionAddress();

                            // set business info
                            _BusinessPhone.InteractionAddressTypeId = TrackerPlugIn.PhoneInteractionAddressTypeId;
                            // Phone, fax and email all share the business subtype and differ only
                            // in their interaction address type id.
                            _BusinessPhone.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;

                            // set default
                            _BusinessPhone.IsDefault = true;

                            // set default for individual
                            _BusinessPhone.IsDefaultAddressForIndividual = true;
                        }

                        // set phone info
                        _BusinessPhone.LocationId = _Wizard.TheLocation.LocationId;

                        // get value from resolved number
                        if (_phoneNumberFormat.ResolvedPhoneNumber.Count > 0 && _phoneNumberFormat.ResolvedPhoneNumber[0] != null)
                        {
                            // set display text from formatted phone number
                            _BusinessPhone.Value = _phoneNumberFormat.ResolvedPhoneNumber[0].DisplayText;
                        }
                        
                        // store address
                        _Wizard.BusinessPhone = _BusinessPhone;
                    }
                    else
                    {
                        // phone not set - don't store a business phone
                        _BusinessPhone = null;
                        // Clearing the number box removes the phone from the wizard on the next
                        // press of Next.
                        _Wizard.BusinessPhone = _BusinessPhone;
                    }

                    // check to see if the fax is entered
                    if (!string.IsNullOrEmpty(_FaxTextBox.Text.Trim()))
                    {
                        // A fax is stored when its box is non-blank after trimming, using the
                        // trimmed text as the value with no formatting step.
                        TraceTopics.TrackerWizards.status("Storing the business fax.");

                        // A new fax is created only when the wizard holds none, and it is not
                        // flagged as a default for the location or the individual.
                        if (_Wizard.BusinessFax == null)
                        {
                            // instantiate new address
                            _BusinessFax = new LocationInteractionAddress();

                            // set business info
                            _BusinessFax.InteractionAddressTypeId = TrackerPlugIn.FaxInteractionAddressTypeId;
                            // Uses the same business subtype as the phone, but the fax interaction
                            // address type.
                            _BusinessFax.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;

                            // set default
                            _BusinessFax.IsDefault = false;

                            // set default for individual
                            _BusinessFax.IsDefaultAddressForIndividual = false;
                        }

                        // set fax info
                        _BusinessFax.LocationId = _Wizard.TheLocation.LocationId;
                        // The trimmed box text becomes the value, so "  555 0100 " is stored as
                        // "555 0100".
                        _BusinessFax.Value = _FaxTextBox.Text.Trim();

                        // store address
                        _Wizard.BusinessFax = _BusinessFax;
                    }
                    else
                    {
                        // fax not set - don't store a business fax
                        _BusinessFax = null;
                        // An empty fax box removes any fax the wizard held from an earlier pass.
                        _Wizard.BusinessFax = _BusinessFax;
                    }

                    // check to see if the email is entered
                    if (!string.IsNullOrEmpty(_EmailTextBox.Text.Trim()))
                    {
                        // An email is stored when its box is non-blank after trimming; the text is
                        // not validated here.
                        TraceTopics.TrackerWizards.status("Storing the business email.");

                        // A new email is created only when the wizard holds none, and like the fax
                        // it is not flagged as a default.
                        if (_Wizard.BusinessEmail == null)
                        {
                            // instantiate new address
                            _BusinessEmail = new LocationInteractionAddress();

                            // set business info
                            _BusinessEmail.InteractionAddressTypeId = TrackerPlugIn.EmailInteractionAddressTypeId;
                            // Uses the same business subtype as the phone and fax, but the email
                            // interaction address type.
                            _BusinessEmail.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;

                            // set default
                            _BusinessEmail.IsDefault = false;

                            // set default for individual
                            _BusinessEmail.IsDefaultAddressForIndividual = false;
                        }

                        // set email info
                        _BusinessEmail.LocationId = _Wizard.TheLocation.LocationId;
                        // The trimmed box text is stored as the value unchanged.
                        _BusinessEmail.Value = _EmailTextBox.Text.Trim();

                        // store address
                        _Wizard.BusinessEmail = _BusinessEmail;
                    }
                    else
                    {
                        // email not set - don't store a business email
                        _BusinessEmail = null;
                        // An empty email box removes any email the wizard held from an earlier
                        // pass.
                        _Wizard.BusinessEmail = _BusinessEmail;
                    }

                    // advance
                    base.OnWizardNext(e);
                }
                catch (System.Exception ex)
                {
                    // Any failure while storing the business values ends the wizard rather than
                    // leaving it half-filled: the error is traced, a warning is shown, and the
                    // wizard closes with a Cancel result.
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddLocation wizard because an exception was caught while storing the business information before advancing to the next page.");

                    // show error
                    LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                    // close wizard
                    _Wizard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    // The Cancel result set just before this lets the caller tell this close apart
                    // from a completed wizard.
                    _Wizard.Close();
                }
            }
        }

        #endregion
    }
}
