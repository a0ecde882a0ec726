/*
 * Edits the filter behind a Tracker filtered directory and, on OK, creates that directory through
 * ConnManager.Directories, or deletes and recreates it when editing. On load, the type dropdowns
 * are filled from TrackerPlugIn lists. The XML configuration in the PageDescription is then parsed
 * into a name-value collection and pushed into the controls, while organization and location are
 * resolved asynchronously through TrackerPlugIn.TrackerUser callbacks. On OK, SaveSettings reads
 * the controls back into that collection, serializes it into PageDescription.Configuration and
 * sets the dirty flags; only then does CreateFilteredDirectory turn the collection into the
 * filter-spec and attribute dictionaries sent to the server. The new directory ID becomes the
 * page's PageID and the dialog's DirectoryName, and failures end with an Abort dialog result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

using System.Threading;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// <para>Provides the ability to create IceLib Tracker Directories.</para>
    /// <para>If the PageDescription passed in has an empty PageID, this dialog will operate in create mode.
    /// That means that all settings will revert to their defaults and will
    /// be editable. If the user chooses to save these as new settings,
    /// this form will automatically create and save a new Tracker Directory filter 
    /// </para>
    /// <para>If the PageDescription passed in has a PageID, this dialog will operate is EDIT mode.
    /// In this mode, settings stored in the PageDescription will be read back into this
    /// control for the user to use.</para>
    /// </summary>
    public partial class TrackerDirectoryPropertiesDlg : Form
    {
        /// <summary>
        /// Number of filter entries with a non-empty value counted by the last SaveSettings call,
        /// reset to zero at its start; CreateFilteredDirectory traces it as the spec count.
        /// </summary>
        private int _DirtySpecCount;
        /// <summary>
        /// Set in OnLoad; UpdateUI returns at once while it is false, so calls made before the form
        /// loads fill nothing.
        /// </summary>
        private bool _bLoadCalled;
        /// <summary>
        /// Backing field for DirectoryName, which takes the ID returned by CreateFilteredDirectory
        /// on OK; it stays empty when OK creates no directory.
        /// </summary>
        private string _DirectoryName = "";

        /// <summary>
        /// Leaves _PageDescription null and IsCreateMode false. The location selector starts
        /// disabled and is enabled by the organization selector's ResolutionStateChanged handler
        /// once an organization resolves.
        /// </summary>
        public TrackerDirectoryPropertiesDlg()
        {
            InitializeComponent();
            _LocationSelectorToolstrip.Enabled = false;
        }

        /// <summary>
        /// Chooses the mode from the page description: an empty PageID means create mode, and any
        /// other value, null included, means edit mode. The description is held by reference, so OK
        /// writes Configuration, PageID, Label and CategoryEx straight into the caller's object.
        /// </summary>
        public TrackerDirectoryPropertiesDlg(PageDescription pageDescription)
        {
            if (pageDescription == null)
            {
                throw new ArgumentNullException("pageDescription", "The page description cannot be null.");
            }
            else if (pageDescription.PageID == "")
            {
                TraceTopics.TrackerPlugin.status("TrackerDirectoryPropertiesDlg created in CREATE mode");
                this.IsCreateMode = true;
            }
            else
            {
                TraceTopics.TrackerPlugin.status("TrackerDirectoryPropertiesDlg created in EDIT mode");
            }

            InitializeComponent();

            _PageDescription = pageDescription;
            // ComponentResourceManager picks the dialog's resources by the current UI culture, so
            // both culture names are traced to explain which texts appear.
            TraceTopics.TrackerPlugin.status("TrackerDirectoryPropertiesDlg.CurrentCulture: {}", System.Threading.Thread.CurrentThread.CurrentCulture.EnglishName);
            TraceTopics.TrackerPlugin.status("TrackerDirectoryPropertiesDlg.CurrentUICulture: {}", System.Threading.Thread.CurrentThread.CurrentUICulture.EnglishName);
        }

        /// <summary>
        /// Marks the form loaded and fills the controls once the Load event has run. Any exception
        /// is traced and swallowed, so the dialog still opens with whatever controls were filled
        /// before the failure.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("OnLoad"))
            {
                try
                {
                    // base.OnLoad raises the Load event for any subscribers before the controls
                    // are filled.
                    base.OnLoad(e);

                    _bLoadCalled = true;
                    // Disabling the address fields also clears their text. It runs before UpdateUI
                    // so that SelectAddressTypeById can re-enable them, after which LoadSettings
                    // puts the stored city, state, zip and country back.
                    EnableAddressFields(false);

                    UpdateUI();

                }   // try
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught in OnLoad processing.");
                }   // catch
            }   // using
        }

        #region Updating the UI
        /// <summary>
        /// Fills the dropdowns before LoadSettings because SelectIndividualTypeById and
        /// SelectAddressTypeById search the combo box items; with empty combos, a stored type ID
        /// selects nothing. It reads _PageDescription, which only the PageDescription constructor
        /// sets, and traces and swallows any error.
        /// </summary>
        private void UpdateUI()
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("UpdateUI"))
            {
                try
                {
                    //check if the form is loaded
                    if (!_bLoadCalled)
                    {
                        TraceTopics.TrackerPlugin.note("Form hasn't been loaded yet.  Nothing to do yet.");
                        return;
                    }   // if

                    // Update the IndividualTypeDropdown
                    UpdateIndividualTypesDropdown();

                    // Update the AddressTypeDropdown
                    UpdateAddressTypesDropdown();

                    // Set the directory name
                    _DirectoryNameTextBox.Text = _PageDescription.Label;

                    // Load up the rest of the settings
                    LoadSettings();

                }   // try
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught updating the UI for the dialog.");
                }   // catch
            }   // using
        }
        #endregion

        #region Settings I/O
        /// <summary>
        /// Copies the controls into _FilterSettings and serializes the whole collection into
        /// _PageDescription.Configuration. It must run before CreateFilteredDirectory, which reads
        /// only the collection and never the controls. An empty name shows a localized message,
        /// focuses the name box and sets DialogResult to None, which the OK handler checks so it
        /// can stop without saving.
        /// </summary>
        private void SaveSettings()
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("SaveSettings"))
            {
                try
                {
                    // Make sure the user has at least given this a name...
                    if (_DirectoryNameTextBox.Text == null || _DirectoryNameTextBox.Text == "")
                    {
                        TraceTopics.TrackerPlugin.error("User did not specify a name for the directory.  " +
                            "Settings will NOT be saved.");

                        LocalizedMessageBox.Show(Localization.LoadString("ERROR_DIRECTORY_NAME_EMPTY"));

                        _DirectoryNameTextBox.Focus();

                        // None replaces the OK result that the button set, so the form stays open
                        // after the click handler returns.
                        this.DialogResult = DialogResult.None;

                        return;
                    }   // if

                    //create a new filterSettings if one does not exist
                    if (_FilterSettings == null)
                    {
                        TraceTopics.TrackerPlugin.status("Creating new settings storage collection.");
                        // No collection exists yet in create mode, or when LoadSettings could not
                        // parse the stored configuration and left the field null.
                        _FilterSettings = new SerializableNameValueCollection();
                    }   // if

                    TraceTopics.TrackerPlugin.status("Storing filter settings");

                    //reset the dirty spec count
                    _DirtySpecCount = 0;

                    // Organization Selector
                    OrganizationView organization = this._OrganizationSelectorToolstrip.Organization;
                    // A resolved organization stores its Id, and no organization removes any
                    // stored ID. The count rises only when the stored ID is non-empty.
                    if (organization != null)
                    {
                        // Only the Id is kept; the organization's name is fetched again by ID the
                        // next time the dialog loads these settings.
                        _FilterSettings["ORGANIZATION_ID"] = organization.Id;
                        IsFilterSpecDirty = true;

                        if (_FilterSettings.GetValueAsString("ORGANIZATION_ID", "") != null && _FilterSettings.GetValueAsString("ORGANIZATION_ID", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec ORGANIZATION_ID = {}", _FilterSettings.GetValueAsString("ORGANIZATION_ID", ""));
                            _DirtySpecCount++;
                        }   // if
                    }   // if
                    else
                    {
                        // The empty default makes a missing key and an empty value look alike, so
                        // neither triggers the removal.
                        if (_FilterSettings.GetValueAsString("ORGANIZATION_ID", "") != "")
                        {
                            _FilterSettings.Remove("ORGANIZATION_ID");
                            IsFilterSpecDirty = true;
                        }   // if
                    }   // else

                    // Location Selector
                    LocationView location = this._LocationSelectorToolstrip.LocationView;
                    // Follows the organization pattern: the resolved location's Id is stored, or
                    // the key is dropped when the selector holds none.
                    if (location != null)
                    {
                        _FilterSettings["LOCATION_ID"] = location.Id;
                        IsFilterSpecDirty = true;

                        if (_FilterSettings.GetValueAsString("LOCATION_ID", "") != null && _FilterSettings.GetValueAsString("LOCATION_ID", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec LOCATION_ID = {}", _FilterSettings.GetValueAsString("LOCATION_ID", ""));
                            _DirtySpecCount++;
                        }   // if
                    }   // if
                    else
                    {
                        if (_FilterSettings.GetValueAsString("LOCATION_ID", "") != "")
                        {
                            _FilterSettings.Remove("LOCATION_ID");
                            IsFilterSpecDirty = true;
                        }   // if
                    }   // else

                    // Department 
                    _FilterSettings["DEPARTMENT"] = _DepartmentTextBox.Text;
                    IsFilterSpecDirty = true;

                    if (_FilterSettings.GetValueAsString("DEPARTMENT", "") != null && _FilterSettings.GetValueAsString("DEPARTMENT", "").Length > 0)
                    {
                        TraceTopics.TrackerPlugin.status("Storing filter spec DEPARTMENT = {}", _FilterSettings.GetValueAsString("DEPARTMENT", ""));
                        _DirtySpecCount++;
                    }   // if
                    else
                    {
                        // An empty department box leaves no DEPARTMENT key, so
                        // CreateFilteredDirectory sends no Department entry and the count is
                        // unchanged.
                        _FilterSettings.Remove("DEPARTMENT");
                    }   // else

                    // Individual Type 
                    IndividualType individualType = _IndividualTypeComboBox.SelectedItem as IndividualType;
                    // The combo can hold the localized cancel-selection string at index 0. The as
                    // cast turns that string, or no selection, into null, and any stored type ID
                    // is then dropped.
                    if (individualType != null)
                    {
                        // The numeric Id is stored as text; SelectIndividualTypeById parses it
                        // back with int.Parse.
                        _FilterSettings["INDIVIDUAL_TYPE_ID"] = individualType.Id.ToString();
                        IsFilterSpecDirty = true;

                        if (_FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", "") != null && _FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec INDIVIDUAL_TYPE_ID = {}", _FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", ""));
                            _DirtySpecCount++;
                        }   // if
                    }   // if
                    else
                    {
                        if (_FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", "") != "")
                        {
                            _FilterSettings.Remove("INDIVIDUAL_TYPE_ID");
                            IsFilterSpecDirty = true;
                        }   // if
                    }   // else

                    // Address Type, All Strings
                    AddressType addressType = _AddressTypeComboBox.SelectedItem as AddressType;
                    // The address type ID is rewritten only when it differs from the stored one,
                    // but the four address strings are written on every save, empty ones included.
                    // With no address type selected, the type and all four strings are removed
                    // together, and only if a type ID was stored.
                    if (addressType != null)
                    {
                        if (_FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "") != addressType.Id.ToString())
                        {
                            _FilterSettings["ADDRESS_TYPE_ID"] = addressType.Id.ToString();
                            IsFilterSpecDirty = true;

                            if (_FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "") != null && _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "").Length > 0)
                            {
                                TraceTopics.TrackerPlugin.status("ADDRESS_TYPE_ID = {} will be used in filter spec", _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", ""));
                            }   // if
                        }   // if

                        // Empty address strings stay in the collection as empty values;
                        // CreateFilteredDirectory skips any whose length is zero.
                        _FilterSettings["ADDRESS_CITY"] = _CityTextBox.Text;
                        IsFilterSpecDirty = true;

                        if (_FilterSettings.GetValueAsString("ADDRESS_CITY", "") != null && _FilterSettings.GetValueAsString("ADDRESS_CITY", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec ADDRESS_CITY = {}", _FilterSettings.GetValueAsString("ADDRESS_CITY", ""));
                            _DirtySpecCount++;
                        }   // if

                        _FilterSettings["ADDRESS_STATE"] = _StateTextBox.Text;
                        IsFilterSpecDirty = true;

                        if (_FilterSettings.GetValueAsString("ADDRESS_STATE", "") != null && _FilterSettings.GetValueAsString("ADDRESS_STATE", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec ADDRESS_STATE = {}", _FilterSettings.GetValueAsString("ADDRESS_STATE", ""));
                            _DirtySpecCount++;
                        }   // if

                        _FilterSettings["ADDRESS_ZIP"] = _ZipTextBox.Text;
                        IsFilterSpecDirty = true;

                        if (_FilterSettings.GetValueAsString("ADDRESS_ZIP", "") != null && _FilterSettings.GetValueAsString("ADDRESS_ZIP", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec ADDRESS_ZIP = {}", _FilterSettings.GetValueAsString("ADDRESS_ZIP", ""));
                            _DirtySpecCount++;
                        }   // if
                        
                        _FilterSettings["ADDRESS_COUNTRY"] = _CountryTextBox.Text;
                        IsFilterSpecDirty = true;

                        if (_FilterSettings.GetValueAsString("ADDRESS_COUNTRY", "") != null && _FilterSettings.GetValueAsString("ADDRESS_COUNTRY", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec ADDRESS_COUNTRY = {}", _FilterSettings.GetValueAsString("ADDRESS_COUNTRY", ""));
                            _DirtySpecCount++;
                        }   // if
                    }   // if
                    else
                    {
                        // Removing all five keys together keeps city, state, zip and country from
                        // outliving the type ID that CreateFilteredDirectory uses to build their
                        // request keys.
                        if (_FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "") != "")
                        {
                            _FilterSettings.Remove("ADDRESS_TYPE_ID");
                            _FilterSettings.Remove("ADDRESS_CITY");
                            _FilterSettings.Remove("ADDRESS_STATE");
                            _FilterSettings.Remove("ADDRESS_ZIP");
                            _FilterSettings.Remove("ADDRESS_COUNTRY");
                            IsFilterSpecDirty = true;
                        }   // if
                    }   // else

                    // Attributes
                    string attributeString = "";
                    // Each row adds three tab-terminated fields. For example, name Role, value RN
                    // and Id 7 give "ATTRIBUTE_NAME:Role\tATTRIBUTE_VALUE:RN\tATTRIBUTE_ID:7\t",
                    // and the next row is appended the same way. ParseAndLoadAttributes reads this
                    // layout back in groups of three.
                    foreach (ListViewItem attributeListViewItem in _AttributeListView.Items)
                    {
                        AttributeInfo attributeInfo = attributeListViewItem.Tag as AttributeInfo;
                        attributeString += "ATTRIBUTE_NAME:" + attributeListViewItem.SubItems[0].Text;
                        attributeString += "\t";
                        attributeString += "ATTRIBUTE_VALUE:" + attributeListViewItem.SubItems[1].Text;
                        attributeString += "\t";
                        if (attributeInfo != null)
                        {
                            attributeString += "ATTRIBUTE_ID:" + attributeInfo.Id;
                            attributeString += "\t";
                        }   // if
                        else
                        {
                            TraceTopics.TrackerPlugin.warning("AttributeInfo was null for attribute list view item {}", attributeListViewItem.Index);
                        }   // else
                    }   // foreach

                    // The attribute string is stored only when it differs from the saved one.
                    // _IsAttributeSpecDirty is set whenever the current string is non-empty, and
                    // CreateFilteredDirectory sends attributes only while that flag is true.
                    _IsAttributeSpecDirty = attributeString.Length > 0;
                    // The comparison uses the stored text, so an unchanged attribute list leaves
                    // IsFilterSpecDirty as the earlier steps set it.
                    if (_FilterSettings.GetValueAsString("ATTRIBUTES", "") != attributeString)
                    {
                        _FilterSettings["ATTRIBUTES"] = attributeString;
                        IsFilterSpecDirty = true;
                        if (_FilterSettings.GetValueAsString("ATTRIBUTES", "") != null && _FilterSettings.GetValueAsString("ATTRIBUTES", "").Length > 0)
                        {
                            TraceTopics.TrackerPlugin.status("Storing filter spec ATTRIBUTES = {}", _FilterSettings.GetValueAsString("ATTRIBUTES", ""));
                            _IsAttributeSpecDirty = true;
                        }   // if
                    }   // if


                    // Freeze our settings into a string, and store the string in the PD
                    string filterSettingsString = _FilterSettings.ToXmlString();
                    TraceTopics.TrackerPlugin.note("Saving settings string of '{}' to page description.", filterSettingsString);
                    // The serialized XML replaces the whole Configuration string; LoadSettings
                    // reads the same format back with FromXmlString.
                    _PageDescription.Configuration = filterSettingsString;

                }   // try
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught updating settings.");
                    // The exception is rethrown to the OK handler, which logs it. The dialog then
                    // closes with an Abort result, so the caller can tell that nothing was saved.
                    throw ex;
                }   // catch
            }   // using
        }   // SaveSettings()
        #endregion

        #region Load settings
        /// <summary>
        /// Parses Configuration into a fresh _FilterSettings and pushes each key into its control,
        /// using empty defaults for missing keys. A parse failure leaves _FilterSettings null, so
        /// SaveSettings starts a new collection. A failure while applying values, such as a type ID
        /// that int.Parse rejects, is traced, and controls set before the failing step keep their
        /// values.
        /// </summary>
        private void LoadSettings()
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("LoadSettings"))
            {
                bool bSettingsRead = false;   // Did we read the settings 

                if (_PageDescription != null && _PageDescription.Configuration != null && _PageDescription.Configuration.Length > 0)
                {
                    TraceTopics.TrackerPlugin.status(
                        "Filtered directory \"'{}'\" configuration is '{}'",
                        _DirectoryNameTextBox.Text,
                        _PageDescription.Configuration);

                    #region put config string into name-value collection
                    try
                    {
                        _FilterSettings = new SerializableNameValueCollection();
                        _FilterSettings.FromXmlString(_PageDescription.Configuration);
                    }   // try
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Unable to restore settings.  Using defaults.");

                        _FilterSettings = null;
                    }   // catch
                    #endregion

                    if (_FilterSettings != null)
                    {
                        try
                        {
                            #region set up the UI with the saved settings
                            // Organization and location are only requested here; their selectors
                            // are filled when GetOrganizationCompleted and
                            // GetLocationDetailsCompleted run.
                            SelectOrganizationById(_FilterSettings.GetValueAsString("ORGANIZATION_ID", ""));
                            SelectLocationById(_FilterSettings.GetValueAsString("LOCATION_ID", ""));
                            SelectIndividualTypeById(_FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", ""));
                            _DepartmentTextBox.Text = _FilterSettings.GetValueAsString("DEPARTMENT", "");
                            // SelectAddressTypeById enables the address boxes before the four
                            // stored address strings are written into them.
                            SelectAddressTypeById(_FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", ""));
                            _CityTextBox.Text = _FilterSettings.GetValueAsString("ADDRESS_CITY", "");
                            _StateTextBox.Text = _FilterSettings.GetValueAsString("ADDRESS_STATE", "");
                            _ZipTextBox.Text = _FilterSettings.GetValueAsString("ADDRESS_ZIP", "");
                            _CountryTextBox.Text = _FilterSettings.GetValueAsString("ADDRESS_COUNTRY", "");
                            ParseAndLoadAttributes(_FilterSettings.GetValueAsString("ATTRIBUTES", ""));

                            #endregion

                            TraceTopics.TrackerPlugin.verbose("Settings read in and processed successfully.");

                            bSettingsRead = true;

                        }   // try
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex, "Unable configure from the stored settings.  Reverting to defaults.");
                        }   // catch


                    }   // if

                }   // if
                else
                {
                    TraceTopics.TrackerPlugin.status("No settings stored for the filtered directory yet.");
                }   // else
            }   // using
        }   // LoadSettings()
        #endregion

        #region Make the AddressType fields read only when appropriate
        /// <summary>
        /// Enables or disables the city, state, country and zip boxes together. Disabling also
        /// blanks them, so turning off the address type discards any typed address before
        /// SaveSettings reads the boxes.
        /// </summary>
        private void EnableAddressFields(bool enable)
        {
            _CityTextBox.Enabled = enable;
            _StateTextBox.Enabled = enable;
            _CountryTextBox.Enabled = enable;
            _ZipTextBox.Enabled = enable;

            // If we're supposed to disable, clear all fields, too.
            if (enable == false)
            {
                _CityTextBox.Text = "";
                _StateTextBox.Text = "";
                _CountryTextBox.Text = "";
                _ZipTextBox.Text = "";
            }   // if
        }   // EnableAddressFields(bool enable)
        #endregion

        #region Click Handlers

        /// <summary>
        /// Runs before the form closes with the OK result the designer gave the button.
        /// SaveSettings must come first, because it fills _FilterSettings and the dirty flags that
        /// the create or recreate step reads. Any failure is mapped to DialogResult.Abort, so the
        /// caller can tell a saved result from a failed one.
        /// </summary>
        private void _OkButton_Click(object sender, EventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("_OkButton_Click"))
            {
                try
                {
                    if (_PageDescription != null)
                    {
                        #region Save settings to string and into PageDescription pbject
                        TraceTopics.TrackerPlugin.note("Saving settings from data in controls.");
                        SaveSettings();

                        // see if save settings rejected the input and kept the dialog open
                        if (this.DialogResult == DialogResult.None)
                        {
                            return;
                        }   // if
                        #endregion

                        // Create mode always creates a directory; edit mode creates one only when
                        // IsFilterSpecDirty is set.
                        if (IsCreateMode == true)   // If we're in create mode...
                        {
                            #region Create a new filtered directory
                            TraceTopics.TrackerPlugin.note("We are in create mode, so a new Tracker Filtered Directroy must be created.  " +
                                "Attempting that now");

                            string sDirectoryName = CreateFilteredDirectory();

                            // An empty ID means the server call produced no directory. The page
                            // keeps the empty PageID that CreateFilteredDirectory wrote, and the
                            // dialog closes with Abort.
                            if (sDirectoryName == "")
                            {
                                TraceTopics.TrackerPlugin.error("Could not create new filtered directory.  " +
                                    "CreateFilteredDirectory() returned an empty directory name");

                                this.DialogResult = DialogResult.Abort;
                                return;
                            }   // if

                            this.DirectoryName = sDirectoryName;

                            // Now set this page's ID to the directory ID so this page is only ever shown once and 
                            // for the right directory...
                            TraceTopics.TrackerPlugin.note("Setting PageID for this new page to the directory ID of: {}", sDirectoryName);
                            // Repeats the assignment CreateFilteredDirectory already made, tying
                            // the page to the directory it shows.
                            _PageDescription.PageID = sDirectoryName;

                            #endregion
                        }   // if
                        else   // if we're in edit mode...
                        {
                            // The page for this description is removed from the dock areas before
                            // its directory may be deleted, whether or not the filter changed.
                            ClientDockArea.DockAreas.RemovePageForPageDescription(_PageDescription);

                            #region Delete old filtered directory and recreate with new settings
                            TraceTopics.TrackerPlugin.note("We are in edit mode.  Checking to see if the filter spec changed.");

                            // Reads the flag as SaveSettings left it earlier in this same click.
                            if (IsFilterSpecDirty)
                            {
                                TraceTopics.TrackerPlugin.note("The filter spec has changed, so this filtered directory will be deleted and recreated with the new spec.");

                                TraceTopics.TrackerPlugin.note("Attempting to delete filtered directory.");

                                // A failed delete is only traced, and creation goes ahead with the
                                // new spec.
                                if (ConnManager.Directories.DeleteTrackerFilteredDirectory(_PageDescription.PageID) == true)
                                {
                                    TraceTopics.TrackerPlugin.note("Filtered directory was successfully deleted.  Attempting to create a new one with updated filter spec");
                                }   // if
                                else
                                {
                                    TraceTopics.TrackerPlugin.note("Filtered directory was NOT successfully deleted.  Will ttempt to create new one with updated filter spec anyway");
                                }   // else


                                // Now create a new filtered directory
                                string sDirectoryName = CreateFilteredDirectory();
                                // This follows the same abort rule as create mode, but by this
                                // point the delete request has already been sent and the page has
                                // been removed from its dock area.
                                if (sDirectoryName == "")
                                {
                                    TraceTopics.TrackerPlugin.error("The directory name returned from the CreateFilteredDiectory() call was empty.  " +
                                        "That means that the new directory was not created.  Deleting page from storage and exiting save routine.");

                                    this.DialogResult = DialogResult.Abort;
                                    return;
                                }   // if

                                this.DirectoryName = sDirectoryName;

                                _PageDescription.PageID = sDirectoryName;
                               
                                #endregion
                            }   // if
                            else   // if filter spec didn't change...
                            {
                                TraceTopics.TrackerPlugin.note("The filter spec did not change, so this filtered directory will not be deleted and recreated.");
                            }   // else
                        }   // else

                        #region Save the label of the directory in the page description
                        TraceTopics.TrackerPlugin.status("Saving the label of '{}' to the page description.", _DirectoryNameTextBox.Text);
                        // Label and category are written on every path that reaches here,
                        // including edit mode with an unchanged filter, so a rename alone needs no
                        // new directory.
                        _PageDescription.Label = _DirectoryNameTextBox.Text;
                        #endregion

                        #region Save the direcotry Category in the page description
                        // The category is stored as the enum member's name, produced by ToString.
                        _PageDescription.CategoryEx = DirectoryCategoryType.eDirectoryCategoryTracker.ToString();
                        #endregion

                    }   // if
                    else
                    {
                        TraceTopics.TrackerPlugin.error("The page description is blank.  Not able to save " +
                            "the user changes to the page description.");
                    }   // if
                }   // try
                catch (ApplicationException aEx)
                {
                    // CreateFilteredDirectory raises ApplicationException when the name is empty.
                    // Both catches trace the error and set Abort, and setting a non-None result
                    // closes the modal form with that result instead of OK.
                    TraceTopics.TrackerPlugin.exception(aEx, "Caught ApplicationException during OK procesing.  Message:  {}", aEx.Message);
                    this.DialogResult = DialogResult.Abort;
                }   // catch
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught in OK processing.");
                    this.DialogResult = DialogResult.Abort;
                }   // catch
            }   // using
        }   // _OkButton_Click()
        #endregion

        /// <summary>
        /// Turns the saved _FilterSettings into the server request: a filter-spec dictionary with
        /// renamed keys and an attribute dictionary keyed by attribute Id. It reads only the
        /// collection, so SaveSettings must have run first. It returns the ID that the create call
        /// hands back and also stores that ID in _PageDescription.PageID.
        /// </summary>
        private string CreateFilteredDirectory()
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("CreateFilteredDirectory"))
            {
                TraceTopics.TrackerPlugin.status("Building create filtered directory request.");

                // Build the filter spec
                string filteredDirectoryName = string.Empty;

                // Name for the filtered directory
                if (_DirectoryNameTextBox.Text == null || _DirectoryNameTextBox.Text == "")
                {
                    TraceTopics.TrackerPlugin.warning("The name for the Filtered Directory is null " +
                        "or empty.  Directory will NOT be created");

                    // The localized message becomes the ApplicationException caught by the OK
                    // handler.
                    throw new ApplicationException(Localization.LoadString("ERROR_DIRECTORY_NAME_EMPTY"));
                }   // if

                TraceTopics.TrackerPlugin.status("Adding Filtered Directory Name to request: {}", _DirectoryNameTextBox.Text);
                filteredDirectoryName = _DirectoryNameTextBox.Text;

                // Create a new filterSpec dictionary
                Dictionary<string, string> filterSpec = new Dictionary<string, string>();

                // Number of spec elements that will be sent
                TraceTopics.TrackerPlugin.status("Adding spec count to request: {}", _DirtySpecCount);

                // Organization Name
                if (_FilterSettings.GetValueAsString("ORGANIZATION_ID", "") != null && _FilterSettings.GetValueAsString("ORGANIZATION_ID", "").Length > 0)
                {
                    // Setting names map to request keys: ORGANIZATION_ID becomes OrganizationID,
                    // LOCATION_ID becomes LocationID, DEPARTMENT becomes Department and
                    // INDIVIDUAL_TYPE_ID becomes TypeID. Empty values are left out of the request.
                    TraceTopics.TrackerPlugin.note("Adding OrganizationID to request: {}", _FilterSettings.GetValueAsString("ORGANIZATION_ID", ""));
                    filterSpec["OrganizationID"] = _FilterSettings.GetValueAsString("ORGANIZATION_ID", "");    
                }   // if

                // Location
                if (_FilterSettings.GetValueAsString("LOCATION_ID", "") != null && _FilterSettings.GetValueAsString("LOCATION_ID", "").Length > 0)
                {
                    TraceTopics.TrackerPlugin.note("Adding LocationID to request: {}", _FilterSettings.GetValueAsString("LOCATION_ID", ""));
                    filterSpec["LocationID"] = _FilterSettings.GetValueAsString("LOCATION_ID", "");
                }   // if

                // Department
                if (_FilterSettings.GetValueAsString("DEPARTMENT", "") != null && _FilterSettings.GetValueAsString("DEPARTMENT", "").Length > 0)
                {
                    TraceTopics.TrackerPlugin.note("Adding Department to request: {}", _FilterSettings.GetValueAsString("DEPARTMENT", ""));
                    filterSpec["Department"] = _FilterSettings.GetValueAsString("DEPARTMENT", "");
                }   // if

                // IndividualType
                if (_FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", "") != null && _FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", "").Length > 0)
                {
                    TraceTopics.TrackerPlugin.note("Adding IndividualTypeID to request: {}", _FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", ""));
                    filterSpec["TypeID"] = _FilterSettings.GetValueAsString("INDIVIDUAL_TYPE_ID", "");
                }   // if

                // Address City
                if (_FilterSettings.GetValueAsString("ADDRESS_CITY", "") != null && _FilterSettings.GetValueAsString("ADDRESS_CITY", "").Length > 0)
                {
                    TraceTopics.TrackerPlugin.note("Adding Address {} City to request: {}", 
                        _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", ""),
                        _FilterSettings.GetValueAsString("ADDRESS_CITY", ""));

                    // Address keys put the address type ID between "Address" and the field name.
                    // For example, type ID 2 and city Springfield give the entry Address2City =
                    // Springfield; with no stored type ID the key is plain AddressCity.
                    filterSpec["Address" + _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "") + "City"] = _FilterSettings.GetValueAsString("ADDRESS_CITY", "");
                }   // if

                // Address State
                if (_FilterSettings.GetValueAsString("ADDRESS_STATE", "") != null && _FilterSettings.GetValueAsString("ADDRESS_STATE", "").Length > 0)
                {
                    TraceTopics.TrackerPlugin.note("Adding Address {} State to request: {}", 
                        _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", ""),
                        _FilterSettings.GetValueAsString("ADDRESS_STATE", ""));

                    filterSpec["Address" + _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "") + "State"] = _FilterSettings.GetValueAsString("ADDRESS_STATE", "");
                }   // if

                // Address Zip
                if (_FilterSettings.GetValueAsString("ADDRESS_ZIP", "") != null && _FilterSettings.GetValueAsString("ADDRESS_ZIP", "").Length > 0)
                {
                    TraceTopics.TrackerPlugin.note("Adding Address {} Zip to request: {}", 
                        _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", ""),
                        _FilterSettings.GetValueAsString("ADDRESS_ZIP", ""));

                    filterSpec["Address" + _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "") + "Zip"] = _FilterSettings.GetValueAsString("ADDRESS_ZIP", "");
                }   // if

                // Address Country
                if (_FilterSettings.GetValueAsString("ADDRESS_COUNTRY", "") != null && _FilterSettings.GetValueAsString("ADDRESS_COUNTRY", "").Length > 0)
                {
                    TraceTopics.TrackerPlugin.note("Adding Address {} Country to request: {}", 
                        _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", ""),
                        _FilterSettings.GetValueAsString("ADDRESS_COUNTRY", ""));
                    
                    filterSpec["Address" + _FilterSettings.GetValueAsString("ADDRESS_TYPE_ID", "") + "Country"] = _FilterSettings.GetValueAsString("ADDRESS_COUNTRY", "");
                }   // if

                // Attributes
                Dictionary<string, string> attributes = new Dictionary<string, string>();

                if (_IsAttributeSpecDirty == true)
                {
                    TraceTopics.TrackerPlugin.status("Adding attribute count to request: {}", _AttributeListView.Items.Count);
                    for (int i = 0; i < _AttributeListView.Items.Count; i++)
                    {
                        // Get the attribute info's ID out of the tag ..
                        AttributeInfo attributeInfo = _AttributeListView.Items[i].Tag as AttributeInfo;

                        // Get the attribute value..
                        string sAttributeValue = _AttributeListView.Items[i].SubItems[1].Text;

                        // Only rows with AttributeInfo in their Tag are sent, and a null value
                        // text is sent as an empty string.
                        if (attributeInfo != null)
                        {
                            // Stow the attr ID, attr value pair into the dictionary
                            string sAttrId = attributeInfo.Id;

                            if (sAttributeValue == null)
                            {
                                sAttributeValue = "";
                            }   // if

                            // The indexer assignment means a later row with the same Id replaces
                            // an earlier one instead of throwing.
                            attributes[sAttrId] = sAttributeValue;

                        }   // if

                    }   // for
                }   // if
                else
                {
                    TraceTopics.TrackerPlugin.status("No attributes are included in this filter.");
                }   // else



                // Now create the tracker filtered directory session...
                string filteredDirectoryId = "";
                // The out parameter carries the new directory ID. The boolean is only traced, so
                // callers judge success by whether the returned ID is empty.
                bool bResult = ConnManager.Directories.CreateTrackerFilteredDirectory(filteredDirectoryName, filterSpec, attributes, out filteredDirectoryId);

                if (bResult == true)
                {
                    TraceTopics.TrackerPlugin.status("Successfully created new filtered directory {}, with Id {}", filteredDirectoryName, filteredDirectoryId);
                }   // if
                else
                {
                    TraceTopics.TrackerPlugin.error("The request for SessionManager to create a new filtered directory did not succeed.");
                }   // else

                // PageID is overwritten even on failure, with whatever ID came back.
                _PageDescription.PageID = filteredDirectoryId;
                return filteredDirectoryId;
            }   // using
        }   // CreateFilteredDirectory()

        #region Get Values To Populate Dropdown

        #region Individual Types
        /// <summary>
        /// Parameterless delegate used to post the dropdown fillers back to the UI thread.
        /// </summary>
        private delegate void InvokeDelegate();
        /// <summary>
        /// Rebuilds the individual-type combo from TrackerPlugIn.IndividualTypes. Off the UI
        /// thread, it posts itself with BeginInvoke and returns at once, so the combo is filled
        /// later and a caller that goes straight on to select an item finds it still empty.
        /// </summary>
        private void UpdateIndividualTypesDropdown()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new InvokeDelegate(UpdateIndividualTypesDropdown));
                return;
            }   // if

            _IndividualTypeComboBox.Items.Clear();

            if (TrackerPlugIn.IndividualTypes.Count == 0)
            {
                // An empty type list leaves the combo cleared and disabled, so no type can be
                // chosen and SaveSettings drops any stored type ID.
                _IndividualTypeComboBox.Enabled = false;
                return;
            }   // if

            _IndividualTypeComboBox.Enabled = true;

            foreach (IndividualType individualType in TrackerPlugIn.IndividualTypes)
            {
                _IndividualTypeComboBox.Items.Add(individualType);
                // DisplayMember makes the combo show each item's Name property rather than its
                // ToString text.
                _IndividualTypeComboBox.DisplayMember = "Name";

                TraceTopics.TrackerPlugin.note("Individual Type:  {}", individualType.Name);
            }   // foreach
        }   // UpdateIndividualTypesDropdown()
        #endregion



        #region Address Types
        /// <summary>
        /// Works like the individual-type filler, for TrackerPlugIn.AddressTypes and the
        /// address-type combo, including the thread hop and the disabling on an empty list.
        /// </summary>
        private void UpdateAddressTypesDropdown()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new InvokeDelegate(UpdateAddressTypesDropdown));
                return;
            }   // if

            _AddressTypeComboBox.Items.Clear();

            if (TrackerPlugIn.AddressTypes.Count == 0)
            {
                _AddressTypeComboBox.Enabled = false;
                return;
            }   // if

            _AddressTypeComboBox.Enabled = true;

            foreach (AddressType addressType in TrackerPlugIn.AddressTypes)
            {
                _AddressTypeComboBox.Items.Add(addressType);
                _AddressTypeComboBox.DisplayMember = "Name";

                TraceTopics.TrackerPlugin.note("Address Type:  {}", addressType.Name);
            }   // foreach
        }   // UpdateAddressTypesDropdown()        
        #endregion
        #endregion

        #region Combo box event handlers

        #region addtype comboBox
        /// <summary>
        /// Index 0 has two meanings. When a type is already selected, DropDown has inserted the
        /// cancel string at 0, so picking it removes that string, clears the flag, and disables and
        /// blanks the address boxes. When nothing was selected, index 0 is a real address type and
        /// selects it. Example: with Home and Work listed, pick Work; on reopening, the cancel
        /// string is inserted and Home moves to 1; picking index 0 removes the string and clears
        /// the address boxes.
        /// </summary>
        private void _AddressTypeComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (_AddressTypeComboBox.SelectedIndex == 0)
            {
                if (AddressTypeSelected == true)
                {
                    _AddressTypeComboBox.Items.RemoveAt(0);
                    AddressTypeSelected = false;
                    EnableAddressFields(false);
                }   // if

                else
                {
                    AddressTypeSelected = true;
                    EnableAddressFields(true);
                }   // else
            }   // if
            else if (_AddressTypeComboBox.SelectedIndex > 0)
            {
                AddressTypeSelected = true;
                EnableAddressFields(true);
            }   // else
        }   // _AddressTypeComboBox_SelectionChangeCommitted()

        /// <summary>
        /// Adds the localized cancel-selection string as the first entry while a type is selected,
        /// giving the user a way back to no address type. The check against Items[0] stops a second
        /// insert each time the list opens.
        /// </summary>
        private void _AddressTypeComboBox_DropDown(object sender, EventArgs e)
        {
            if (AddressTypeSelected == true)
            {
                string cancelselection = Localization.LoadString("CANCEL_SELECTION");

                if (_AddressTypeComboBox.Items[0].ToString() != cancelselection)
                {
                    // This string entry sits among AddressType objects, so code reading
                    // SelectedItem must cast with as, as SaveSettings does.
                    _AddressTypeComboBox.Items.Insert(0, cancelselection);
                }   // if
            }   // if
        }   // _AddressTypeComboBox_DropDown()
        #endregion

        #region individual type comboBox
        /// <summary>
        /// Mirrors the address-type handler for individual types, with no address boxes to enable
        /// or clear.
        /// </summary>
        private void _IndividualTypeComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (_IndividualTypeComboBox.SelectedIndex == 0)
            {
                if (IndividualTypeSelected == true)
                {
                    _IndividualTypeComboBox.Items.RemoveAt(0);
                    IndividualTypeSelected = false;
                }   // if

                else
                {
                    IndividualTypeSelected = true;
                }   // else
            }   // if
            else if (_IndividualTypeComboBox.SelectedIndex > 0)
            {
                IndividualTypeSelected = true;
            }   // else
        }   // _IndividualTypeComboBox_SelectionChangeCommitted()

        /// <summary>
        /// Inserts the same cancel string at the top while an individual type is selected, again
        /// only once.
        /// </summary>
        private void _IndividualTypeComboBox_DropDown(object sender, EventArgs e)
        {
            if (IndividualTypeSelected == true)
            {
                string cancelselection = Localization.LoadString("CANCEL_SELECTION");

                if (_IndividualTypeComboBox.Items[0].ToString() != cancelselection)
                {
                    _IndividualTypeComboBox.Items.Insert(0, Localization.LoadString("CANCEL_SELECTION"));
                }   // if
            }   // if
        }   // _IndividualTypeComboBox_DropDown()
        #endregion
        #endregion

        #region Attribute Handlers

        /// <summary>
        /// Opens the attribute editor and appends a row for the returned AttributeInfo, with name
        /// and value as columns and the object itself in Tag, which SaveSettings and
        /// CreateFilteredDirectory read. Passing -1 to EntryExists compares against every row, and
        /// a name-and-value duplicate is dropped without a message.
        /// </summary>
        private void _NewButton_Click(object sender, EventArgs e)
        {
            AddOrEditAttributeDlg addOrEditAttributeDlg = new AddOrEditAttributeDlg();
            if (addOrEditAttributeDlg.ShowDialog() == DialogResult.OK)
            {
                AttributeInfo attributeInfo = new AttributeInfo();
                attributeInfo = addOrEditAttributeDlg.AttributeInfo;

                if (EntryExists(attributeInfo, -1)) return;
                
                ListViewItem listViewItem = new ListViewItem(new string[2] {attributeInfo.Name, attributeInfo.Value});

                ListViewItem newListViewItem = _AttributeListView.Items.Add(listViewItem);
                // The tag is set through the index that Add returned; the object stored is the one
                // the editor handed back.
                _AttributeListView.Items[newListViewItem.Index].Tag = attributeInfo;
            }//if
        }//_NewButton_Click

        /// <summary>
        /// Edits the selected row in place: the tagged AttributeInfo gets the editor's name and
        /// value, and the row's texts follow. If the new pair matches another row, the edited row
        /// is deleted instead, leaving one copy.
        /// </summary>
        private void _AttributeListView_DoubleClick(object sender, EventArgs e)
        {
            if (_AttributeListView.SelectedItems.Count == 1)
            {
                AttributeInfo attributeInfo = _AttributeListView.SelectedItems[0].Tag as AttributeInfo;
                AddOrEditAttributeDlg addOrEditAttributeDlg = new AddOrEditAttributeDlg(attributeInfo);
                if (addOrEditAttributeDlg.ShowDialog() == DialogResult.OK)
                {
                    attributeInfo.Name = addOrEditAttributeDlg.AttributeInfo.Name;
                    attributeInfo.Value = addOrEditAttributeDlg.AttributeInfo.Value;

                    if (EntryExists(attributeInfo, _AttributeListView.SelectedItems[0].Index))
                    {
                        _AttributeListView.Items.RemoveAt(_AttributeListView.SelectedItems[0].Index);
                        return;
                    }//if

                    _AttributeListView.SelectedItems[0].Text = addOrEditAttributeDlg.AttributeInfo.Name;
                    _AttributeListView.SelectedItems[0].SubItems[1].Text = addOrEditAttributeDlg.AttributeInfo.Value;
                    _AttributeListView.SelectedItems[0].Tag = attributeInfo;
                }//if
            }//if
        }//_AttributeListView_DoubleClick

        /// <summary>
        /// Keeps Delete and Edit enabled only while a row is selected; MultiSelect is off, so that
        /// means exactly one row.
        /// </summary>
        private void _AttributeListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_AttributeListView.SelectedItems.Count > 0)
            {
                _DeleteButton.Enabled = true;
                _EditButton.Enabled = true;
            }//if
            else
            {
                _DeleteButton.Enabled = false;
                _EditButton.Enabled = false;
            }//else
        }//_AttributeListView

        /// <summary>
        /// Relies on SelectedIndexChanged keeping this button disabled without a selection, since
        /// SelectedItems[0] is read without a count check.
        /// </summary>
        private void _DeleteButton_Click(object sender, EventArgs e)
        {
            if (_AttributeListView.SelectedItems[0] != null)
            {
                _AttributeListView.Items.RemoveAt(_AttributeListView.SelectedItems[0].Index);
            }//if
        }//_DeleteButton_Click

        /// <summary>
        /// Follows the same flow as the double-click handler and also copies the Id from the editor
        /// into the tagged AttributeInfo.
        /// </summary>
        private void _EditButton_Click(object sender, EventArgs e)
        {
            if (_AttributeListView.SelectedItems.Count == 1)
            {
                AttributeInfo attributeInfo = _AttributeListView.SelectedItems[0].Tag as AttributeInfo;
                AddOrEditAttributeDlg addOrEditAttributeDlg = new AddOrEditAttributeDlg(attributeInfo);
                if (addOrEditAttributeDlg.ShowDialog() == DialogResult.OK)
                {
                    attributeInfo.Name = addOrEditAttributeDlg.AttributeInfo.Name;
                    attributeInfo.Value = addOrEditAttributeDlg.AttributeInfo.Value;
                    attributeInfo.Id = addOrEditAttributeDlg.AttributeInfo.Id;

                    if (EntryExists(attributeInfo, _AttributeListView.SelectedItems[0].Index))
                    {
                        _AttributeListView.Items.RemoveAt(_AttributeListView.SelectedItems[0].Index);
                        return;
                    }//if

                    _AttributeListView.SelectedItems[0].Text = addOrEditAttributeDlg.AttributeInfo.Name;
                    _AttributeListView.SelectedItems[0].SubItems[1].Text = addOrEditAttributeDlg.AttributeInfo.Value;
                    _AttributeListView.SelectedItems[0].Tag = attributeInfo;
                }//if
            }//if
        }//_EditButton_Click

        /// <summary>
        /// Returns true when any row other than the one at index has a tagged AttributeInfo with
        /// the same name and value; Id is not compared. Pass -1 to check all rows, as for a new
        /// entry.
        /// </summary>
        private bool EntryExists(AttributeInfo attributeInfo, int index)
        {
            foreach (ListViewItem lvi in _AttributeListView.Items)
            {
                if (lvi.Index == index) continue;
                AttributeInfo attributeInfoCandidate = lvi.Tag as AttributeInfo;
                if (attributeInfoCandidate.Name == attributeInfo.Name && attributeInfoCandidate.Value == attributeInfo.Value)
                {
                    return true;
                }//if
            }//foreach
            return false;
        }//EntryExists
        #endregion

        #region GetValues() Functions

        #region Value Retrievers
        //-------------------------------------
        //  Retrieving Values
        //-------------------------------------

        private void SelectOrganizationById(string id)
        {
            // An empty ID resets the organization selector. Otherwise a lookup is started, and
            // GetOrganizationCompleted resolves the selector when the answer arrives.
            if (String.IsNullOrEmpty(id))
            {
                this._OrganizationSelectorToolstrip.Reset();
            }
            else
            {
                TrackerPlugIn.TrackerUser.GetOrganizationByIdAsync(id, GetOrganizationCompleted, null);
            }
        }   // SelectOrganizationById()

        /// <summary>
        /// Builds an OrganizationView from the returned Organization's name and ID and resolves the
        /// selector to it. A null argument or result is ignored, leaving the selector as it was,
        /// and errors from Resolve are traced.
        /// </summary>
        private void GetOrganizationCompleted(object sender, QueryResultCompletedEventArgs<Organization> e)
        {
            // Handle the result if it is what was requested
            if (e != null && e.Result != null)
            {
                try
                {
                    OrganizationView organization = new OrganizationView();
                    organization.Name = e.Result.Name;
                    organization.Id = e.Result.OrganizationId;
                    TraceTopics.TrackerPlugin.status("Resolving organization selector to {}", e.Result.Name);
                    this._OrganizationSelectorToolstrip.Resolve(organization);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while setting the organization view in the org selector.");
                }
            }
        }

        /// <summary>
        /// An empty ID resets the location selector; otherwise GetLocationDetailsCompleted resolves
        /// it once the details lookup answers.
        /// </summary>
        private void SelectLocationById(string id)
        {
            if (String.IsNullOrEmpty(id))
            {
                this._LocationSelectorToolstrip.Reset();
            }
            else
            {
                TrackerPlugIn.TrackerUser.GetLocationDetailsAsync(id, GetLocationDetailsCompleted, null);
            }
        }   // SelectLocationById

        /// <summary>
        /// Only a location with both a non-empty name and a non-empty ID is shown; anything else
        /// leaves the selector untouched.
        /// </summary>
        private void GetLocationDetailsCompleted(object sender, GetLocationDetailsCompletedEventArgs e)
        {
            // Handle the result if it is what was requested
            if (e != null && e.LocationDetails != null && e.LocationDetails.Location != null)
            {
                try
                {
                    //Translate the location details to a location view
                    if (!String.IsNullOrEmpty(e.LocationDetails.Location.Name) && !String.IsNullOrEmpty(e.LocationDetails.Location.LocationId))
                    {
                        LocationView locationView = new LocationView();
                        locationView.Name = e.LocationDetails.Location.Name;
                        locationView.Id = e.LocationDetails.Location.LocationId;
                        TraceTopics.TrackerPlugin.status("Resolving location selector to {}", e.LocationDetails.Location.Name);
                        this._LocationSelectorToolstrip.Resolve(locationView);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while setting the location view in the location selector.");
                }
            }
        }

        /// <summary>
        /// Selects the combo item whose numeric Id equals the parsed string and sets
        /// IndividualTypeSelected, so the DropDown handler will offer the cancel entry. An ID with
        /// no matching item selects nothing. A non-numeric ID makes int.Parse throw once items
        /// exist, and that exception reaches the catch in LoadSettings.
        /// </summary>
        private void SelectIndividualTypeById(string id)
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("SelectIndividualTypeById"))
            {
                if (id == "" || id == null)
                {
                    TraceTopics.TrackerPlugin.warning("IndividualTypeId was empty, or null.  No IndividualType will be selected.");
                    return;
                }   // if

                foreach (IndividualType individualType in _IndividualTypeComboBox.Items)
                {
                    if (individualType != null)
                    {
                        if (individualType.Id == int.Parse(id) && individualType.Id != null)
                        {
                            _IndividualTypeComboBox.SelectedItem = individualType;
                            IndividualTypeSelected = true;
                            return;
                        }   // if
                    }   // if
                }   // foreach
            }   // using
        }   // SelectIndividualTypeById()

        /// <summary>
        /// Works like SelectIndividualTypeById for address types and also enables the address
        /// boxes, so the stored address strings that LoadSettings writes next are editable.
        /// </summary>
        private void SelectAddressTypeById(string id)
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("SelectAddressTypeById"))
            {
                if (id == "" || id == null)
                {
                    TraceTopics.TrackerPlugin.warning("AddressTypeId was empty, or null.  No AddressType will be selected.");
                    return;
                }   // if

                foreach (AddressType addressType in _AddressTypeComboBox.Items)
                {
                    if (addressType != null)
                    {
                        if (addressType.Id == int.Parse(id) && addressType.Id != null)
                        {
                            _AddressTypeComboBox.SelectedItem = addressType;
                            AddressTypeSelected = true;
                            EnableAddressFields(true);
                            return;
                        }   // if
                    }   // if
                }   // foreach
            }   // using
        }   // SelectAddressTypeById()

        /// <summary>
        /// Rebuilds list rows from the string SaveSettings produced. Regex.Split on a tab plus any
        /// following whitespace yields name, value and ID fields, each still carrying its prefix,
        /// which Remove strips by length. Example:
        /// "ATTRIBUTE_NAME:Role\tATTRIBUTE_VALUE:RN\tATTRIBUTE_ID:7\t" splits into four parts, the
        /// last one empty; the loop takes parts 0 to 2 and stops because 3 + 2 is not below 4.
        /// </summary>
        private void ParseAndLoadAttributes(string attributes)
        {
            using (ScopeTrace scope = TraceTopics.TrackerPlugin.scope("ParseAndLoadAttributes"))
            {
                if (attributes == "" || attributes == null)
                {
                    TraceTopics.TrackerPlugin.status("TrackerAttributeString was empty, or null.  No attributes will be loaded in listview.");
                    return;
                }   // if

                TraceTopics.TrackerPlugin.status("Parsing attributes.");

                // Parse it on tab
                String[] parsedAttributes = Regex.Split(attributes, @"\t\s*");

                // Process triples of results...
                for (int i = 0; i + 2 < parsedAttributes.Length; i += 3)
                {

                    string attrName = parsedAttributes[i];
                    string attrValue = parsedAttributes[i + 1];
                    string attrId = parsedAttributes[i + 2];

                    

                    TraceTopics.TrackerPlugin.note("Adding Attribute to attribute list view: NAME: {}  VALUE: {}  ID: {}", attrName, attrValue, attrId);

                    AttributeInfo attributeInfo = new AttributeInfo();

                    // Remove expects the prefix to be present; a field shorter than the prefix
                    // makes it throw, and LoadSettings catches that.
                    attrName = attrName.Remove(0, "ATTRIBUTE_NAME:".Length);
                    attributeInfo.Name = attrName;

                    attrValue = attrValue.Remove(0, "ATTRIBUTE_VALUE:".Length);
                    attributeInfo.Value = attrValue;

                    attrId = attrId.Remove(0, "ATTRIBUTE_ID:".Length);
                    attributeInfo.Id = attrId;

                    ListViewItem listViewItem = new ListViewItem(new string[2] { attrName, attrValue });

                    ListViewItem newListViewItem = _AttributeListView.Items.Add(listViewItem);
                    _AttributeListView.Items[newListViewItem.Index].Tag = attributeInfo;

                }   // for
            }   // using
        }   // ParseAndLoadAttributes()
        #endregion
        #endregion

        /// <summary>
        /// Disables the Location Selector when the organization is not assigned
        /// </summary>
        private void _OrganizationSelectorToolstrip_ResolutionStateChanged(object sender, ResolutionStateChangedEventArgs e)
        {
            // The location choice depends on the organization. Once the organization selector is
            // resolved to a non-null organization, the location selector is enabled and given that
            // organization. Losing resolution disables and resets the location selector, so
            // SaveSettings finds no location left from the earlier organization.
            if (this._OrganizationSelectorToolstrip.IsResolved)
            {
                if(this._OrganizationSelectorToolstrip.Organization != null)
                {
                    this._LocationSelectorToolstrip.Enabled = true;
                    this._LocationSelectorToolstrip.OrganizationView = this._OrganizationSelectorToolstrip.Organization;
                }
            }
            else
            {
                this._LocationSelectorToolstrip.Enabled = false;
                this._LocationSelectorToolstrip.Reset();
            }
        }   // _OrganizationSelectorToolstrip_ResolutionStateChanged()
    }   // TrackerDirectoryPropertiesDlg
}   // PELMEDEX.ThinClient.PlugIn.Tracker
