/*
 * Builds a read-only text summary of the organization gathered by the Add Organization wizard and
 * shows it on the last data page before completion. The constructor places the page between
 * AddAttributePage and AddOrgCompletePage and hooks SetActive. On each activation, the page finds
 * the default postal address and the default interaction address in the wizard's state and caches
 * them in two fields. GenerateDisplayText then reads those fields together with the wizard's
 * organization, address, interaction-address and attribute collections. The two lookups must run
 * before the text is built, because GenerateDisplayText reads only the cached fields. A failure
 * during activation closes the wizard as cancelled, while a failure inside text building only
 * swaps the summary for an error message.
 */
using System;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using System.Windows.Forms;
using System.ComponentModel;
using PELMEDEX.Windows.Forms;
using System.Text;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Displays the summary page of the Add Organization wizard.
    /// </summary>
    public class AddOrgSummaryPage : InternalWizardPage
    {
        /// <summary>
        /// Used for identification in the wizard framework.
        /// </summary>
        public static readonly string PageId = "SummaryPage";

        #region Private Fields

        /// <summary>
        /// Result of GetDefaultAddress, refreshed on every activation; null when no address is
        /// flagged default or the lookup threw, in which case the summary shows the None resource.
        /// </summary>
        private OrganizationAddress _DefaultAddress;
        /// <summary>
        /// Result of GetDefaultInteractionAddress, refreshed on every activation; null when nothing
        /// is flagged default or the lookup threw.
        /// </summary>
        private OrganizationInteractionAddress _DefaultInteractionAddress;

        /// <summary>
        /// Owning wizard set once in the constructor; it supplies every value shown here and is
        /// closed from this page if activation fails.
        /// </summary>
        private AddOrganizationWizardForm _Wizard = null;

        /// <summary>
        /// Designer container released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Read-only box that receives the whole summary string, or the summary error text if
        /// building it fails.
        /// </summary>
        private System.Windows.Forms.TextBox _SummaryTextBox;

        #endregion

        #region Constructor and Set Active

        /// <summary>
        /// Constructor sets up wizard buttons and entry and exit pages 
        /// and initializes wizard by setting finish button to visible.
        /// </summary>
        /// <param name="wizard"></param>
        public AddOrgSummaryPage(AddOrganizationWizardForm wizard)
        {
            TraceTopics.TrackerWizards.status("Initializing the AddOrgSummaryPage page.");
            // Creates _SummaryTextBox, so it must run before any handler can write to that box.
            InitializeComponent();

            // Stored before the SetActive handler is attached, so the handler can always reach the
            // wizard's data.
            _Wizard = wizard;

            WizardPageID = PageId;

            // Back and Next IDs chain this page after the attribute page and before the completion
            // page.
            WizardBackPageID = AddAttributePage.PageId;
            WizardNextPageID = AddOrgCompletePage.PageId;

            // The summary is rebuilt on every activation, so going Back, editing and returning
            // shows the current wizard data rather than a stale copy.
            SetActive += new CancelEventHandler(AddOrgSummaryPage_SetActive);
        }

        /// <summary>
        /// Assembles the summary for the wizard, displaying all pertinent organization data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AddOrgSummaryPage_SetActive(object sender, CancelEventArgs e)
        {
            using (ScopeTrace scopeTrace = TraceTopics.TrackerWizards.scope("AddOrgSummaryPage_SetActive"))
            {
                // The lookups and GenerateDisplayText each catch their own exceptions, so this
                // catch mainly receives failures from button setup or from anything those handlers
                // let escape.
                try
                {
                    // Set the Wizard buttons to show [Back] and [Finish]
                    SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);

                    // Find the first "default" address available
                    TraceTopics.TrackerWizards.status("Attempting to find the default address.");
                    // Must be assigned before GenerateDisplayText, which reads the cached field
                    // rather than searching again.
                    _DefaultAddress = GetDefaultAddress();

                    // Find the first "default" interaction address available
                    TraceTopics.TrackerWizards.status("Attempting to find the default interaction address.");
                    _DefaultInteractionAddress = GetDefaultInteractionAddress();

                    // Construct the summary
                    GenerateDisplayText();
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while activating the AddOrgSummaryPage page.");

                    // The user sees the message before the window disappears.
                    LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);

                    // DialogResult is set before Close so that whoever opened the wizard sees it
                    // as cancelled rather than finished.
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        #endregion
        #region Generate Display Text

        /// <summary>
        /// Generates display text for the page
        /// </summary>
        private void GenerateDisplayText()
        {
            using (ScopeTrace scopeTrace = TraceTopics.TrackerWizards.scope("GenerateDisplayText"))
            {
                // Any exception not caught per entry lands here; the partly built text is thrown
                // away and the box gets only the error resource.
                try
                {
                    // Builds and sets summary text based on gathered wizard inputs.
                    StringBuilder summaryText = new StringBuilder();

                    #region Org Name and Type

                    // The {} placeholder in the trace message receives the organization name.
                    TraceTopics.TrackerWizards.status("Appending general organization information.  Name:  {}",
                        _Wizard.Organization.Name);
                    summaryText.Append(Resources.OrganizationName);
                    summaryText.Append(_Wizard.Organization.Name);
                    summaryText.Append(Environment.NewLine);

                    // The type label is always written; its value comes from the type lookup when
                    // the nullable ID has a value, and the Unknown resource otherwise.
                    summaryText.Append(Resources.OrganizationType);
                    if (_Wizard.Organization.OrganizationTypeId.HasValue)
                    {
                        summaryText.Append(TrackerPlugIn.OrganizationTypeAsString(_Wizard.Organization.OrganizationTypeId.Value));
                        summaryText.Append(Environment.NewLine);
                    }
                    else
                    {
                        summaryText.Append(Resources.Unknown);
                        summaryText.Append(Environment.NewLine);
                    }
                    #endregion
                    #region Default Address

                    TraceTopics.TrackerWizards.status("Appending the default address.");
                    summaryText.Append(Resources.DefaultAddress);
                    // Null here means either that no address is flagged default or that the lookup
                    // failed; both cases print None.
                    if (_DefaultAddress != null)
                    {
                        // Produces the parts joined by single spaces, for example street, city,
                        // state, zip and country as one line.
                        summaryText.Append(GetDefaultAddressFormatted());
                        summaryText.Append(Environment.NewLine);

                        // Append the default address' type to the summary line.
                        summaryText.Append(Resources.DefaultAddressType);
                        // AddressTypeId is read with .Value without a HasValue check; if it is
                        // empty, the exception goes to the outer catch and the whole summary
                        // becomes the error text.
                        summaryText.Append(TrackerPlugIn.AddressTypeAsString(
                            _DefaultAddress.AddressTypeId.Value));
                        summaryText.Append(Environment.NewLine);
                    }
                    else
                    {
                        summaryText.Append(Resources.None);
                        summaryText.Append(Environment.NewLine);
                    }
                    #endregion
                    #region Default Interaction Address

                    TraceTopics.TrackerWizards.status("Appending the default interaction address.");
                    summaryText.Append(Resources.DefaultInteractionAddress);
                    if (_DefaultInteractionAddress != null)
                    {
                        // The stored value, such as a number or e-mail text, is printed as it is.
                        summaryText.Append(_DefaultInteractionAddress.Value);
                        summaryText.Append(Environment.NewLine);

                        // Append type to the summary line
                        summaryText.Append(Resources.DefaultInteractionAddressType);
                        // Type and subtype IDs are both read with .Value, so a missing ID sends
                        // control to the outer catch and replaces the whole summary.
                        summaryText.Append(TrackerPlugIn.
                            InteractionAddressTypeAsString(_DefaultInteractionAddress.InteractionAddressTypeId.Value));
                        summaryText.Append(Environment.NewLine);

                        // Append subtype to the summary line
                        summaryText.Append(Resources.DefaultInteractionAddressSubtype);
                        summaryText.Append(TrackerPlugIn.InteractionAddressSubtypeAsString(
                            _DefaultInteractionAddress.InteractionAddressSubtypeId.Value));
                        summaryText.Append(Environment.NewLine);
                    }
                    else
                    {
                        summaryText.Append(Resources.None);
                        summaryText.Append(Environment.NewLine);
                    }
                    #endregion
                    #region Additional Addresses

                    summaryText.Append(Resources.AdditionalAddresses);
                    summaryText.Append(Environment.NewLine);
                    // A count of one or zero writes None without inspecting the entries. With two
                    // or more, the loop skips those flagged default: for example, three addresses
                    // with one default list two lines.
                    if (_Wizard.Addresses.Count <= 1)
                    {
                        summaryText.Append(Resources.None);
                        summaryText.Append(Environment.NewLine);
                    }
                    else
                    {
                        TraceTopics.TrackerWizards.status("Appending additional addresses.");
                        foreach (OrganizationAddress address in _Wizard.Addresses)
                        {
                            // Don't worry about the default addresses

                            if (address.IsDefault.HasValue)
                            {
                                // Only an explicit true skips an entry; a null or false IsDefault
                                // is listed, and every entry flagged true is skipped, not just the
                                // first.
                                if (address.IsDefault.Value)
                                {
                                    continue;
                                }
                            }
                            // Each entry gets its own try, so one bad address is logged and the
                            // rest are still listed. Text appended before the failure point, such
                            // as the street and city, stays in the summary.
                            try
                            {
                                summaryText.Append(address.StreetAddress);
                                summaryText.Append(" ");
                                summaryText.Append(address.City);
                                summaryText.Append(" ");
                                summaryText.Append(address.State);
                                summaryText.Append(" ");
                                summaryText.Append(address.Zip);
                                summaryText.Append(" ");
                                summaryText.Append(address.Country);
                                summaryText.Append(" ");
                                summaryText.Append("  [");
                                // The resulting line is the parts separated by spaces, then a
                                // trailing space and two more spaces, then the address type name
                                // in square brackets.
                                summaryText.Append(TrackerPlugIn.GetAddressType(address.AddressTypeId.Value).Name);
                                summaryText.Append("]");
                                summaryText.Append(Environment.NewLine);
                            }
                            catch (Exception ex)
                            {
                                // The failure is logged under the TrackerPlugin topic, while
                                // everything else on this page traces to TrackerWizards.
                                TraceTopics.TrackerPlugin.exception(ex);
                            }
                        }
                    }
                    #endregion
                    #region Additional Interaction Addresses

                    summaryText.Append(Resources.AdditionalInteractionAddresses);
                    summaryText.Append(Environment.NewLine);
                    // Same rule as for postal addresses: one or zero entries print None, and
                    // otherwise the entries flagged default are skipped.
                    if (_Wizard.InteractionAddresses.Count <= 1)
                    {
                        summaryText.Append(Resources.None);
                        summaryText.Append(Environment.NewLine);
                    }
                    else
                    {
                        TraceTopics.TrackerWizards.status("Appending additional interaction addresses.");
                        foreach (OrganizationInteractionAddress interactionAddress in _Wizard.InteractionAddresses)
                        {
                            // Don't worry about the default interaction addresses

                            if (interactionAddress.IsDefault.HasValue)
                            {
                                if (interactionAddress.IsDefault.Value)
                                {
                                    continue;
                                }
                            }
                            try
                            {
                                // The line is the value, two spaces, and then the subtype name and
                                // type name inside square brackets, separated by a space.
                                summaryText.Append(interactionAddress.Value);
                                summaryText.Append("  [");
                                summaryText.Append(
                                    TrackerPlugIn.GetInteractionAddressSubtype(interactionAddress.InteractionAddressSubtypeId.Value).Name);
                                summaryText.Append(" ");
                                summaryText.Append(
                                    TrackerPlugIn.GetInteractionAddressType(interactionAddress.InteractionAddressTypeId.Value).Name);
                                summaryText.Append("]");
                                summaryText.Append(Environment.NewLine);
                            }
                            catch (Exception ex)
                            {
                                // A failed entry is logged and skipped; any part already appended
                                // for it stays in the text.
                                TraceTopics.TrackerPlugin.exception(ex);
                            }
                        }
                    }
                    #endregion
                    #region Tracker Attributes

                    // If no attributes were picked, just say so, otherwise, show them summarized as well.
                    if (_Wizard.Attributes.Count <= 0)
                    {
                        // With no attributes, only None is written, without the TrackerAttributes
                        // heading, so it follows the interaction-address section directly.
                        summaryText.Append(Resources.None);
                        summaryText.Append(Environment.NewLine);
                    }
                    else
                    {
                        TraceTopics.TrackerWizards.status("Appending Tracker attributes.");

                        summaryText.Append(Resources.TrackerAttributes);
                        summaryText.Append(Environment.NewLine);

                        foreach (TrackerAttribute attribute in _Wizard.Attributes)
                        {
                            // Attributes without a type ID are skipped silently; if every
                            // attribute lacks one, the heading appears with nothing under it.
                            if (attribute.TrackerAttributeTypeId.HasValue)
                            {
                                string type = TrackerPlugIn.AttributeTypeNameFromId(attribute.TrackerAttributeTypeId.Value);
                                string value = attribute.Value;

                                // AttributeNameSummary is a format string that receives the type
                                // name as argument 0 and the attribute value as argument 1.
                                summaryText.Append(string.Format(Resources.AttributeNameSummary, type, value));
                                summaryText.Append(Environment.NewLine);
                            }
                        }
                    }
                    #endregion

                    string summaryTextString = summaryText.ToString();
                    TraceTopics.TrackerWizards.status("Setting text of Summary TextBox to: {}",
                        summaryTextString);
                    // The box is assigned once at the end, so it never shows partly built output.
                    this._SummaryTextBox.Text = summaryTextString;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "An exception was caught while generating the summary page output text.");
                    // The previous summary, if any, is replaced by the error text.
                    this._SummaryTextBox.Text = Resources.ErrorAddOrganizationWizardSummaryPage;
                }
            }
        }

        #endregion
        #region Helpers for setting wizard defaults

        /// <summary>
        /// Find the first default address and return it.
        /// </summary>
        /// <returns></returns>
        private OrganizationAddress GetDefaultAddress()
        {
            using (ScopeTrace scopeTrace = TraceTopics.TrackerWizards.scope("GetDefaultAddress"))
            {
                try
                {
                    // If the business address exists, check if it's default and return it if so.

                    if (null != _Wizard.BusinessAddress)
                    {
                        // The business address is checked before the list, so it wins even when an
                        // entry in Addresses is also flagged default.
                        if (_Wizard.BusinessAddress.IsDefault.HasValue)
                        {
                            if (_Wizard.BusinessAddress.IsDefault.Value)
                            {
                                return _Wizard.BusinessAddress;
                            }
                        }
                    }

                    // Otherwise, go through the list of other addresses and check there.

                    foreach (OrganizationAddress currentAddress in _Wizard.Addresses)
                    {
                        // Entries are checked in list order, and the first one whose IsDefault is
                        // true is returned; any later default entries are ignored.
                        if (currentAddress.IsDefault.HasValue)
                        {
                            if (currentAddress.IsDefault.Value)
                            {
                                return currentAddress;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Returning null lets the page continue, and the summary then shows None for
                    // the default address instead of closing the wizard.
                    TraceTopics.TrackerWizards.exception(ex, "An exception was caught while trying to determine the default address.  NOT closing wizard.");
                    return null;
                }

                // Reached when neither the business address nor any list entry is flagged default.
                return null;
            }
        }

        /// <summary>
        /// Find the first default interaction address and return it.
        /// </summary>
        /// <returns></returns>
        private OrganizationInteractionAddress GetDefaultInteractionAddress()
        {
            using (ScopeTrace scopeTrace = TraceTopics.TrackerWizards.scope("GetDefaultInteractionAddress"))
            {
                try
                {
                    // Check business information first.  If the address exists and is default, return it immediately.

                    #region Business Information

                    if (null != _Wizard.BusinessPhone)
                    {
                        // The order of precedence is business phone, then fax, then e-mail, then
                        // the InteractionAddresses list; the first one found with IsDefault true
                        // is returned.
                        if (_Wizard.BusinessPhone.IsDefault.HasValue)
                        {
                            if (_Wizard.BusinessPhone.IsDefault.Value)
                            {
                                return _Wizard.BusinessPhone;
                            }
                        }
                    }

                    if (null != _Wizard.BusinessFax)
                    {
                        if (_Wizard.BusinessFax.IsDefault.HasValue)
                        {
                            if ( _Wizard.BusinessFax.IsDefault.Value)
                            {
                                return _Wizard.BusinessFax;
                            }
                        }
                    }

                    if (null != _Wizard.BusinessEmail)
                    {
                        if (_Wizard.BusinessEmail.IsDefault.HasValue)
                        {
                            if (_Wizard.BusinessEmail.IsDefault.Value)
                            {
                                return _Wizard.BusinessEmail;
                            }
                        }
                    }
                    #endregion

                    // If nothing was found above, check the rest of the interaction addresses.

                    foreach (OrganizationInteractionAddress interactionAddress in _Wizard.InteractionAddresses)
                    {
                        // Same first-true-wins scan as for postal addresses, in list order.
                        if (interactionAddress.IsDefault.HasValue)
                        {
                            if (interactionAddress.IsDefault.Value)
                            {
                                return interactionAddress;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A null result makes the summary print None for the default interaction
                    // address, and the page stays open.
                    TraceTopics.TrackerWizards.exception(ex, "An exception was caught while trying to determine the default interaction address.  NOT closing wizard.");
                    return null;
                }

                // Reached when no business item and no list entry is flagged default.
                return null;
            }
        }

        /// <summary>
        /// Forms a single string with the parts of the default address
        /// separated by spaces.
        /// </summary>
        /// <returns></returns>
        private string GetDefaultAddressFormatted()
        {
            // The empty string returned when the field is null keeps callers from needing their
            // own check, although GenerateDisplayText already checks before calling.
            if ( _DefaultAddress != null)
            {
                StringBuilder sb = new StringBuilder();
                // Append street address
                sb.Append(_DefaultAddress.StreetAddress);
                // Parts are joined by single spaces with no trailing space, unlike the
                // additional-address lines in GenerateDisplayText.
                sb.Append(" ");
                sb.Append(_DefaultAddress.City);
                sb.Append(" ");
                sb.Append(_DefaultAddress.State);
                sb.Append(" ");
                sb.Append(_DefaultAddress.Zip);
                sb.Append(" ");
                sb.Append(_DefaultAddress.Country);

                return sb.ToString();
            }
            return string.Empty;
        }
        #endregion

        // Dispose Function ********************************

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when called through Dispose, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            // The base class always gets its chance to release the controls it owns, including the
            // banner and text box.
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOrgSummaryPage));
            this._SummaryTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            // 
            // _SummaryTextBox
            // 
            resources.ApplyResources(this._SummaryTextBox, "_SummaryTextBox");
            this._SummaryTextBox.Name = "_SummaryTextBox";
            this._SummaryTextBox.ReadOnly = true;
            // 
            // AddOrgSummaryPage
            // 
            this.Controls.Add(this._SummaryTextBox);
            this.Name = "AddOrgSummaryPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._SummaryTextBox, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
