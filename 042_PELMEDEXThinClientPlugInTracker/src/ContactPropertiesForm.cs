/*
 * Shows one individual's record in a dialog, lets a user with update or administration rights edit
 * it, and writes the changes back through TrackerPlugIn.TrackerUser. The constructor snapshots the
 * incoming individual and its address and interaction address lists, fills the controls, and
 * starts an asynchronous organization lookup that may in turn start a location lookup. On OK, the
 * controls are validated and copied back into the same IndividualDetails object. The snapshot is
 * then compared with it, and a delegate runs the saves on another thread. Its completion callback
 * closes the form on the UI thread. Addresses and interaction addresses are reconciled by instance
 * id into add, update and delete sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// The <see cref="ContactPropertiesForm"/> allows an individual's profile to be viewed or updated.
    /// </summary>
    public class ContactPropertiesForm : Form
    {
        #region Declarations

        /// <summary>
        /// The individual being shown. The same object is read to fill the controls, overwritten
        /// from the controls on OK, and then sent to Tracker. After a save it therefore holds the
        /// edited values, which the IndividualView property reads.
        /// </summary>
        private IndividualDetails _IndividualDetails;
        /// <summary>
        /// A separate Individual instance filled field by field in the constructor. Because it is
        /// not the same object as _IndividualDetails.Individual, the edits that
        /// RetrieveIndividualDataFromUI writes leave it unchanged, and GetIsDirty can compare the
        /// two.
        /// </summary>
        private Individual _OriginalIndividual;
        /// <summary>
        /// A new collection whose entries are the same IndividualAddress objects held by
        /// _IndividualDetails.IndividualAddresses. StoreIndividualAddressData overwrites matching
        /// entries in place before sending them as updates, so those edits show through both
        /// references.
        /// </summary>
        private Collection<IndividualAddress> _OriginalAddresses;
        /// <summary>
        /// A new collection sharing its IndividualInteractionAddress objects with
        /// _IndividualDetails.IndividualInteractionAddresses. StoreIndividualInteractionAddressData
        /// reconciles the list control against it by instance id and edits matched entries in
        /// place.
        /// </summary>
        private Collection<IndividualInteractionAddress> _OriginalInteractionAddresses;
        #endregion

        /// <summary>
        /// The delegate definition for a method returning a boolean value.
        /// </summary>
        /// <returns>The boolean result.</returns>
        private delegate bool BoolReturnDelegate();

        /// <summary>
        /// The delegate definition for individual property form data storage.
        /// </summary>
        /// <param name="formDirty">A value indicating whether or not the form is dirty.</param>
        /// <param name="addressesDirty">A value indicating whether or not the individual addresses are dirty.</param>
        /// <param name="iAddressesDirty">A value indicating whether or not the individual interaction addresses are dirty.</param>
        /// <param name="attributesDirty">A value indicating whether or not the individual tracker attributes are dirty.</param>
        private delegate void StoreDataToTrackerDelegate(
            bool formDirty,
            bool addressesDirty,
            bool iAddressesDirty,
            bool attributesDirty);

        /// <summary>
        /// The public constructor.
        /// </summary>
        /// <param name="individualDetails">IndividualDetails for the individual to view or update.</param>
        public ContactPropertiesForm(IndividualDetails individualDetails)
        {
            // Must run first, because every later step reads or fills controls created here,
            // including _TabControl, which AddRelatedInteractionsTab extends.
            InitializeComponent();

            _IndividualDetails = individualDetails;
            // Dereferences _IndividualDetails.Individual directly. A null details object or null
            // Individual therefore throws here, before the null guards in InitOriginalValues and
            // InitOrigAddressAndInteractionAddressIds are reached.
            AddRelatedInteractionsTab();

            // Subscribed before UpdateUI starts the organization lookup. When
            // GetOrganizationDetailsCompleted later resolves the selector, this handler resets and
            // re-targets the location selector before GetLocation resolves it.
            _OrganizationSelector.ResolutionStateChanged += this._OrganizationSelector_ResolutionStateChanged;
            // Starts empty. If the loaded Individual is null, InitOriginalValues returns early and
            // leaves it with default values.
            _OriginalIndividual = new Individual();
            // The snapshot must be taken before RetrieveIndividualDataFromUI overwrites
            // _IndividualDetails.Individual on OK. If it is taken later, GetIsDirty would compare
            // the edited values with themselves and report clean.
            InitOriginalValues();
            InitOrigAddressAndInteractionAddressIds();
            // Both dropdowns are filled before UpdateUI, which selects the entry whose Id matches
            // the individual. With empty lists, UpdateUI would find nothing to select, and setting
            // the title index to 0 would throw inside its catch.
            LoadIndividualTypes();
            LoadTitles();
            UpdateUI();
        }

        /// <summary>
        /// Gets the IndividualView that we just created or updated.
        /// </summary>
        public IndividualView IndividualView
        {
            // Builds a fresh summary on every read. Names and id come from
            // _IndividualDetails.Individual, which holds the edited values after OK. Organization
            // and location names come from the selectors' current state, and the interaction
            // address comes from the list control. Returns null when there is no details object,
            // or when any read throws, for example on a null Individual.
            get
            {
                try
                {
                    if (_IndividualDetails != null)
                    {
                        IndividualView individualView = new IndividualView();
                        
                        individualView.FirstName = _IndividualDetails.Individual.FirstName;
                        individualView.LastName = _IndividualDetails.Individual.LastName;
                        individualView.Id = _IndividualDetails.Individual.IndividualId;

                        // An unresolved selector gives a null name rather than text left over from
                        // an earlier resolution; the same holds for location below.
                        if (_OrganizationSelector.IsResolved)
                        {
                            individualView.OrganizationName = _OrganizationSelector.Organization.Name;
                        }
                        else
                        {
                            individualView.OrganizationName = null;
                        }

                        if (_LocationSelector.IsResolved)
                        {
                            individualView.LocationName = _LocationSelector.LocationView.Name;
                        }
                        else
                        {
                            individualView.LocationName = null;
                        }

                        // The first interaction address in the control flagged IsDefault, or
                        // String.Empty when none is flagged.
                        individualView.InteractionAddressValue = GetDefaultInteractionAddress();

                        return individualView;
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught exception in IndividualView getter.");
                    return null;
                }
            }
        }

        /// <summary>
        /// Initializes member variables containing the original values of the individual and their interaction addresses and addresses.
        /// </summary>
        private void InitOriginalValues()
        {
            // Copies exactly the 23 fields that GetIsDirty compares. A field added to one list but
            // not the other would either never mark the form dirty or be compared against a
            // default value. Identity and audit fields such as IndividualId, ModifyDateTime and
            // Version are not copied, because they are not compared.
            using (TraceTopics.TrackerPlugin.scope("InitOriginalValues"))
            {
                TraceTopics.TrackerPlugin.status("Saving the initial values of the individual.");

                // Returns early with the snapshot left at defaults. UpdateUI, which also reads
                // Individual, would then throw and show its load error.
                if (_IndividualDetails.Individual == null)
                {
                    TraceTopics.TrackerPlugin.warning("NOT saving the initial values of the individual because _IndividualDetails.Individual was null.");
                    return;
                }

                TraceTopics.TrackerPlugin.status("Saving the initial values of the individual.");

                // Copied value by value rather than keeping a reference. A kept reference would
                // see every edit made on OK, so nothing could ever compare as changed.
                _OriginalIndividual.ApplicationIndividualId = _IndividualDetails.Individual.ApplicationIndividualId;
                _OriginalIndividual.AssistantName = _IndividualDetails.Individual.AssistantName;
                _OriginalIndividual.Company = _IndividualDetails.Individual.Company;
                _OriginalIndividual.Department = _IndividualDetails.Individual.Department;
                _OriginalIndividual.ExternalId = _IndividualDetails.Individual.ExternalId;
                _OriginalIndividual.ExternalSource = _IndividualDetails.Individual.ExternalSource;
                _OriginalIndividual.FirstName = _IndividualDetails.Individual.FirstName;
                _OriginalIndividual.MiddleName = _IndividualDetails.Individual.MiddleName;
                _OriginalIndividual.LastName = _IndividualDetails.Individual.LastName;
                _OriginalIndividual.ICUserId = _IndividualDetails.Individual.ICUserId;
                _OriginalIndividual.IndividualImage = _IndividualDetails.Individual.IndividualImage;
                _OriginalIndividual.IndividualTypeId = _IndividualDetails.Individual.IndividualTypeId;
                _OriginalIndividual.IndividualUrl = _IndividualDetails.Individual.IndividualUrl;
                _OriginalIndividual.IsActive = _IndividualDetails.Individual.IsActive;
                _OriginalIndividual.IsPrivate = _IndividualDetails.Individual.IsPrivate;
                _OriginalIndividual.JobTitle = _IndividualDetails.Individual.JobTitle;
                _OriginalIndividual.LocationId = _IndividualDetails.Individual.LocationId;
                _OriginalIndividual.OrganizationId = _IndividualDetails.Individual.OrganizationId;
                _OriginalIndividual.OwnerId = _IndividualDetails.Individual.OwnerId;
                _OriginalIndividual.SiteId = _IndividualDetails.Individual.SiteId;
                _OriginalIndividual.TitleId = _IndividualDetails.Individual.TitleId;
                _OriginalIndividual.WebLogin = _IndividualDetails.Individual.WebLogin;
                _OriginalIndividual.WebPassword = _IndividualDetails.Individual.WebPassword;
            }
        }

        /// <summary>
        /// Determines if the properties form is in a dirty state.
        /// </summary>
        /// <returns>True indicates that something has changed and data saves should take place - otherwise false is returned.</returns>
        private bool GetIsDirty()
        {
            // Returns true at the first field of _IndividualDetails.Individual that differs from
            // the snapshot, and false when all 23 match.
            using (TraceTopics.TrackerPlugin.scope("IsDirty"))
            {
                try
                {
                    // When called off the UI thread, it queues itself on the UI thread and blocks
                    // in EndInvoke until that run returns the bool. _OKButton_Click calls it on
                    // the UI thread as an argument expression, so this branch is not taken there.
                    if (this.InvokeRequired)
                    {
                        TraceTopics.TrackerPlugin.status("Invoke is required in IsDirty().  Invoking on UI thread.");
                        var boolReturnDelegate = new BoolReturnDelegate(this.GetIsDirty);
                        var result = this.BeginInvoke(boolReturnDelegate);
                        return (bool)this.EndInvoke(result);
                    }

                    // String.Compare with ignoreCase false treats a change in case as a change.
                    // Two nulls are equal, and null against any string, even "", is unequal. The
                    // nullable comparisons after the strings are lifted: null equals null, and
                    // null differs from any value. For example, IsActive null before and false
                    // after counts as dirty.
                    if (String.Compare(_OriginalIndividual.ApplicationIndividualId, _IndividualDetails.Individual.ApplicationIndividualId, false, CultureInfo.InvariantCulture) != 0 ||
                        String.Compare(_OriginalIndividual.AssistantName, _IndividualDetails.Individual.AssistantName, false, CultureInfo.InvariantCulture) != 0 ||
                        String.Compare(_OriginalIndividual.Company, _IndividualDetails.Individual.Company, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.Department, _IndividualDetails.Individual.Department, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.ExternalId, _IndividualDetails.Individual.ExternalId, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.ExternalSource, _IndividualDetails.Individual.ExternalSource, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.FirstName, _IndividualDetails.Individual.FirstName, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.MiddleName, _IndividualDetails.Individual.MiddleName, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.LastName, _IndividualDetails.Individual.LastName, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.ICUserId, _IndividualDetails.Individual.ICUserId, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.IndividualImage, _IndividualDetails.Individual.IndividualImage, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.IndividualUrl, _IndividualDetails.Individual.IndividualUrl, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.JobTitle, _IndividualDetails.Individual.JobTitle, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.LocationId, _IndividualDetails.Individual.LocationId, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.OrganizationId, _IndividualDetails.Individual.OrganizationId, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.OwnerId, _IndividualDetails.Individual.OwnerId, false, CultureInfo.InvariantCulture) != 0||
                        String.Compare(_OriginalIndividual.WebLogin, _IndividualDetails.Individual.WebLogin, false, CultureInfo.InvariantCulture) != 0 ||
                        String.Compare(_OriginalIndividual.WebPassword, _IndividualDetails.Individual.WebPassword, false, CultureInfo.InvariantCulture) != 0 ||
                        _OriginalIndividual.IndividualTypeId != _IndividualDetails.Individual.IndividualTypeId ||
                        _OriginalIndividual.IsActive != _IndividualDetails.Individual.IsActive ||
                        _OriginalIndividual.IsPrivate != _IndividualDetails.Individual.IsPrivate ||
                        _OriginalIndividual.SiteId != _IndividualDetails.Individual.SiteId ||
                        _OriginalIndividual.TitleId != _IndividualDetails.Individual.TitleId)
                    {
                        return true;
                    }

                    return false;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, @"Caught an exception while trying to determine the dirty state of the individual properties form.  " +
                        "Returning a value of true - which indicates a dirty state.");

                    // On failure it reports dirty, so the general save goes ahead rather than
                    // being silently skipped.
                    return true;
                }
            }
        }

        /// <summary>
        /// Retrieves data from the UI controls that corresponds to the individual.
        /// </summary>
        /// <returns>True indicates success - otherwise false.</returns>
        private bool RetrieveIndividualDataFromUI()
        {
            // Writes every editable control back into _IndividualDetails.Individual, in place.
            // Returns false only when something throws; any fields assigned before the failure
            // keep their new values. Must run before GetIsDirty is evaluated, since that
            // comparison reads the values written here.
            using (TraceTopics.TrackerPlugin.scope("RetrieveIndividualDataFromUI"))
            {
                try
                {
                    // Every text field follows the same rule: trimmed text is stored, and blank or
                    // whitespace-only text becomes null. For example, "  Sales " is stored as
                    // "Sales", and "   " is stored as null. The web password is trimmed the same
                    // way.
                    if (String.IsNullOrEmpty(_ApplicationIdTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.ApplicationIndividualId = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.ApplicationIndividualId = _ApplicationIdTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_AssistantNameTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.AssistantName = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.AssistantName = _AssistantNameTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_CompanyTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.Company = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.Company = _CompanyTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_DepartmentTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.Department = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.Department = _DepartmentTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_ExternalIdTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.ExternalId = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.ExternalId = _ExternalIdTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_ExternalSourceTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.ExternalSource = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.ExternalSource = _ExternalSourceTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_FirstNameTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.FirstName = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.FirstName = _FirstNameTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_MiddleNameTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.MiddleName = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.MiddleName = _MiddleNameTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_LastNameTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.LastName = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.LastName = _LastNameTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_ICUserNameTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.ICUserId = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.ICUserId = _ICUserNameTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_ImageFileLocationTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.IndividualImage = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.IndividualImage = _ImageFileLocationTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_IndividualURLTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.IndividualUrl = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.IndividualUrl = _IndividualURLTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_JobTitleTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.JobTitle = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.JobTitle = _JobTitleTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_OwnerTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.OwnerId = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.OwnerId = _OwnerTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_WebLoginTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.WebLogin = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.WebLogin = _WebLoginTextBox.Text.Trim();
                    }

                    if (String.IsNullOrEmpty(_WebPasswordTextBox.Text.Trim()))
                    {
                        _IndividualDetails.Individual.WebPassword = null;
                    }
                    else
                    {
                        _IndividualDetails.Individual.WebPassword = _WebPasswordTextBox.Text.Trim();
                    }

                    // Parses the trimmed text as Int64. "42" gives 42; empty or non-numeric text
                    // gives null, which also clears a previously stored site id.
                    Int64 siteId;
                    if (Int64.TryParse(_SiteIdTextBox.Text.Trim(), out siteId))
                    {
                        _IndividualDetails.Individual.SiteId = siteId;
                    }
                    else
                    {
                        _IndividualDetails.Individual.SiteId = null;
                    }

                    // Ids are taken only from resolved selectors. An unresolved selector clears
                    // the stored id to null, so emptying the organization selector on screen
                    // removes the organization when saved.
                    if (_LocationSelector.IsResolved)
                    {
                        _IndividualDetails.Individual.LocationId = _LocationSelector.LocationView.Id;
                    }
                    else
                    {
                        _IndividualDetails.Individual.LocationId = null;
                    }

                    if (_OrganizationSelector.IsResolved)
                    {
                        _IndividualDetails.Individual.OrganizationId = _OrganizationSelector.Organization.Id;
                    }
                    else
                    {
                        _IndividualDetails.Individual.OrganizationId = null;
                    }

                    // Assigns a plain bool, so after a save IsActive and IsPrivate are never null.
                    // Checked gives true; unchecked gives false.
                    _IndividualDetails.Individual.IsActive = _ActiveCheckBox.Checked ? true : false;

                    _IndividualDetails.Individual.IsPrivate = _PrivateCheckBox.Checked ? true : false;

                    // Only a selected IndividualType changes the type id. With no selection, or an
                    // item of another type, the previous IndividualTypeId is kept rather than
                    // cleared.
                    if (_IndividualTypeComboBox.SelectedIndex >= 0)
                    {
                        IndividualType individualType = _IndividualTypeComboBox.Items[_IndividualTypeComboBox.SelectedIndex] as IndividualType;

                        if (individualType != null)
                        {
                            _IndividualDetails.Individual.IndividualTypeId = individualType.Id;
                        }
                    }

                    // Index 0 is the blank Title that LoadTitles inserts first, so only indexes
                    // above 0 mean a real title. Index 0 or no selection (-1) clears TitleId to
                    // null.
                    if (_TitleComboBox.SelectedIndex > 0)
                    {
                        Title selectedTitle = _TitleComboBox.Items[_TitleComboBox.SelectedIndex] as Title;

                        if (selectedTitle != null)
                        {
                            _IndividualDetails.Individual.TitleId = selectedTitle.Id;
                        }
                    }
                    else
                    {
                        _IndividualDetails.Individual.TitleId = null;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while retrieving the individual data from the UI controls.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Stores the individual to Tracker.
        /// </summary>
        /// <param name="formDirty">A value indicating whether or not the form elements have changed.</param>
        /// <param name="addressesDirty">A value indicating whether or not the individual address elements have changed.</param>
        /// <param name="iAddressesDirty">A value indicating whether or not the individual interaction address elements have changed.</param>
        /// <param name="attributesDirty">A value indicating whether or not the individual Tracker attribute elements have changed.</param>
        private void StoreIndividualDataToTracker(bool formDirty, bool addressesDirty, bool iAddressesDirty, bool attributesDirty)
        {
            // Runs on the worker thread started by _OKButton_Click. Saves four groups in a fixed
            // order: general data, addresses, interaction addresses, then attributes. If a group's
            // call throws out, an error box is shown with the form as owner and the remaining
            // groups are skipped. Per-item failures inside the helper methods are caught there and
            // do not stop later groups.
            using (TraceTopics.TrackerPlugin.scope("StoreIndividualDataToTracker"))
            {
                if (formDirty)
                {
                    TraceTopics.TrackerPlugin.status("Individual general data has changed.  Saving individual general data changes.");
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Saving individual information to Tracker database.  Individual name: {} {}  Individual Id: {}",
                            _IndividualDetails.Individual.FirstName, _IndividualDetails.Individual.LastName, _IndividualDetails.Individual.IndividualId);

                        // Sends the whole Individual object, not just the fields that changed.
                        TrackerPlugIn.TrackerUser.UpdateIndividual(_IndividualDetails.Individual);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Individual general data has NOT changed.  NOT saving individual general data changes.");
                }

                // This flag comes from _AddressListControl.IsDirty, not from the snapshot
                // comparison, as do the interaction address and attribute flags.
                if (addressesDirty)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Individual address data has changed.  Saving individual address changes.");
                        StoreIndividualAddressData();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Individual address data has NOT changed.  NOT saving individual address changes.");
                }

                if (iAddressesDirty)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Individual interaction address data has changed.  Saving individual interaction address changes.");
                        StoreIndividualInteractionAddressData();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Individual interaction address data has NOT changed.  NOT saving individual interaction address changes.");
                }

                if (attributesDirty)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Individual Tracker attribute data has changed.  Saving individual interaction Tracker attribute changes.");
                        StoreIndividualTrackerAttributeData();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Individual Tracker attribute data has NOT changed.  NOT saving individual Tracker attribute changes.");
                }
            }
        }

        /// <summary>
        /// Stores Individual Interaction Addresses to the Tracker database.
        /// </summary>
        private void StoreIndividualInteractionAddressData()
        {
            // Reconciles the list control against the snapshot by instance id. Originals with no
            // current match are deleted, current entries with no original match are added, and
            // every matched pair is updated even if nothing changed. The nested loops compare each
            // original with each current entry, so the work grows with the product of the two list
            // sizes.
            using (TraceTopics.TrackerPlugin.scope("StoreIndividualInteractionAddressData"))
            {                
                // Iterate through our original list and look for any addresses + IA's that are no longer in the new list.  These will be deleted.
                List<IndividualInteractionAddress> interactionAddressesToDelete = new List<IndividualInteractionAddress>();
                List<IndividualInteractionAddress> interactionAddressesToAdd = new List<IndividualInteractionAddress>();
                List<IndividualInteractionAddress> interactionAddressesToUpdate = new List<IndividualInteractionAddress>();

                foreach (var origInteractionAddress in _OriginalInteractionAddresses)
                {
                    bool foundMatch = false;

                    // A null id is replaced by -1 before comparing. Such an original matches only
                    // a current entry whose id is -1; otherwise it is queued for deletion, and the
                    // delete loop then skips it for lack of an id.
                    long originalId = origInteractionAddress.InteractionAddressInstanceId.HasValue ? origInteractionAddress.InteractionAddressInstanceId.Value : -1;
                    
                    foreach (var currInteractionAddress in _InteractionAddressListControl.InteractionAddresses)
                    {
                        if (currInteractionAddress.InstanceId == originalId)
                        {
                            foundMatch = true;
                            break;
                        }
                    }

                    if (foundMatch == false)
                    {
                        interactionAddressesToDelete.Add(origInteractionAddress);
                    }
                }

                // Iterate through our new list and look for any addresses that are not in the original list.  These will be added.
                foreach (var currInteractionAddress in _InteractionAddressListControl.InteractionAddresses)
                {
                    // Kept as the entry converted by AddressHelpers when no original matches.
                    var currIA = currInteractionAddress;
                    bool foundMatch = false;

                    foreach (var origInteractionAddress in _OriginalInteractionAddresses)
                    {
                        // Add the found matches to a new collection - they'll be used in another loop to determine if the Address has been changed.
                        if (origInteractionAddress.InteractionAddressInstanceId == currInteractionAddress.InstanceId &&
                            origInteractionAddress.InteractionAddressInstanceId != null)
                        {
                            foundMatch = true;
                            
                            // The type and subtype ids are copied only when the current entry
                            // carries them. A missing type or subtype leaves the original id in
                            // place.
                            if (currInteractionAddress.InteractionAddressType != null)
                            {
                                if (currInteractionAddress.InteractionAddressType.Id != null)
                                {
                                    origInteractionAddress.InteractionAddressTypeId = currInteractionAddress.InteractionAddressType.Id;
                                }
                            }

                            if (currInteractionAddress.InteractionAddressSubtype != null)
                            {
                                if (currInteractionAddress.InteractionAddressSubtype.Id != null)
                                {
                                    origInteractionAddress.InteractionAddressSubtypeId = currInteractionAddress.InteractionAddressSubtype.Id;
                                }
                            }

                            // The matched original object is overwritten in place and queued for
                            // update. Because it is shared with _IndividualDetails, the details
                            // object reflects the edit as well.
                            origInteractionAddress.Value = currInteractionAddress.Value;
                            origInteractionAddress.IsDefault = currInteractionAddress.IsDefault;
                            interactionAddressesToUpdate.Add(origInteractionAddress);
                            break;
                        }
                    }

                    // Unmatched current entries are new ones, or ones whose id is null or not
                    // among the originals. They are converted to the stored type and queued for
                    // adding.
                    if (foundMatch == false)
                    {
                        interactionAddressesToAdd.Add(AddressHelpers.InteractionAddressToIndividualInteractionAddress(currIA));
                    }

                }

                // Create all the addresses that are new.
                foreach (var currAddress in interactionAddressesToAdd)
                {
                    // Adds run first, then updates, then deletes. Each call has its own try, so
                    // one failure shows an error box and the loop moves on to the next item.
                    try
                    {
                        // New entries built from the control carry no owner, so the individual's
                        // id is set before each add.
                        currAddress.IndividualId = _IndividualDetails.Individual.IndividualId;
                        TrackerPlugIn.TrackerUser.AddIndividualInteractionAddress(currAddress);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // Update the addresses that have changed.
                foreach (var currAddress in interactionAddressesToUpdate)
                {
                    try
                    {
                        TrackerPlugIn.TrackerUser.UpdateIndividualInteractionAddress(currAddress);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // Delete the addresses that need to be deleted.
                foreach (var currAddress in interactionAddressesToDelete)
                {
                    try
                    {
                        // An entry with no instance id has nothing to delete by and is skipped
                        // without a call.
                        if (currAddress.InteractionAddressInstanceId.HasValue)
                        {
                            TrackerPlugIn.TrackerUser.DeleteIndividualInteractionAddress(currAddress.InteractionAddressInstanceId.Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        /// <summary>
        /// Stores Individual Addresses to the Tracker database.
        /// </summary>
        private void StoreIndividualAddressData()
        {
            // Uses the same id-based reconciliation as the interaction address method: originals
            // missing from the control are deleted, new control entries are added, and every
            // matched pair is updated. The same nested-loop cost applies.
            using (TraceTopics.TrackerPlugin.scope("StoreIndividualAddressData"))
            {
                // Iterate through our original list and look for any addresses that are no longer in the new list.  These will be deleted.
                List<IndividualAddress> addressesToDelete = new List<IndividualAddress>();
                List<IndividualAddress> addressesToAdd = new List<IndividualAddress>();
                List<IndividualAddress> addressesToUpdate = new List<IndividualAddress>();

                foreach (var origAddress in _OriginalAddresses)
                {
                    bool foundMatch = false;

                    // A null AddressInstanceId becomes -1 before comparing. Unless a current
                    // address has id -1, such an original is queued for deletion and then skipped
                    // by the delete loop.
                    long originalId = origAddress.AddressInstanceId.HasValue ? origAddress.AddressInstanceId.Value : -1;

                    foreach (var currAddress in _AddressListControl.Addresses)
                    {
                        if (currAddress.InstanceId == originalId)
                        {                          
                            foundMatch = true;
                            break;
                        }
                    }

                    if (foundMatch == false)
                    {
                        addressesToDelete.Add(origAddress);
                    }
                }

                // Iterate through our new list and look for any addresses that are not in the original list.  These will be added.
                foreach (var currAddress in _AddressListControl.Addresses)
                {
                    var currAdd = currAddress;
                    bool foundMatch = false;

                    foreach (var origAddress in _OriginalAddresses)
                    {
                        // Add the found matches to a new collection - they'll be used in another loop to determine if the Address has been changed.
                        if (origAddress.AddressInstanceId == currAddress.InstanceId &&
                            origAddress.AddressInstanceId != null)
                        {
                            foundMatch = true;
                            origAddress.City = currAddress.City;
                            origAddress.Country = currAddress.Country;
                            // AddressType is dereferenced without a check. If it is null, the
                            // exception leaves this method before any add, update or delete runs.
                            // StoreIndividualDataToTracker then shows its error and skips the
                            // remaining groups.
                            origAddress.AddressTypeId = currAddress.AddressType.Id;
                            origAddress.IsDefault = currAddress.IsDefault;
                            origAddress.State = currAddress.State;
                            origAddress.StreetAddress = currAddress.StreetAddress;
                            origAddress.Zip = currAddress.Zip;
                            addressesToUpdate.Add(origAddress);
                            break;
                        }
                    }

                    if (foundMatch == false)
                    {
                        // New or unmatched control entries are converted to IndividualAddress and
                        // queued for adding. Their owner id is filled in just before each add
                        // call.
                        addressesToAdd.Add(AddressHelpers.AddressToIndividualAddress(currAdd));
                    }

                }

                // Create all the addresses that are new.
                foreach (var currAddress in addressesToAdd)
                {
                    // Each add, update and delete has its own try. A failing item shows an error
                    // box and the rest continue, in the order add, update, delete.
                    try
                    {
                        currAddress.IndividualId = _IndividualDetails.Individual.IndividualId;
                        TrackerPlugIn.TrackerUser.AddIndividualAddress(currAddress);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // Update the addresses that have changed.
                foreach (var currAddress in addressesToUpdate)
                {
                    try
                    {
                        TrackerPlugIn.TrackerUser.UpdateIndividualAddress(currAddress);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // Delete the addresses that need to be deleted.
                foreach (var currAddress in addressesToDelete)
                {
                    try
                    {
                        // Originals without an instance id are not sent for deletion.
                        if (currAddress.AddressInstanceId.HasValue)
                        {
                            TrackerPlugIn.TrackerUser.DeleteIndividualAddress(currAddress.AddressInstanceId.Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the Individual Tracker Attributes.
        /// </summary>
        private void StoreIndividualTrackerAttributeData()
        {
            // Every attribute now in the control is sent as an add-or-update, changed or not.
            // Originals whose TrackerAttributeTypeId matches none of the control's attributes are
            // deleted by the pair of individual id and type id. Attributes are therefore matched
            // by type, not by any instance id.
            using (TraceTopics.TrackerPlugin.scope(@"StoreIndividualTrackerAttributeData"))
            {
                List<TrackerAttribute> addOrUpdateAttributes = new List<TrackerAttribute>();
                List<TrackerAttributeView> deleteAttributes = new List<TrackerAttributeView>();

                addOrUpdateAttributes.AddRange(_AttributeListControl.Attributes);

                foreach (var origAttribute in _IndividualDetails.IndividualTrackerAttributeViews)
                {
                    bool foundMatch = false;

                    // The inner loop does not stop at the first match; it only needs to learn
                    // whether any current attribute has the same type id.
                    foreach (var currentAttribute in _AttributeListControl.Attributes)
                    {
                        if (origAttribute.TrackerAttributeTypeId == currentAttribute.TrackerAttributeTypeId)
                        {
                            foundMatch = true;
                        }
                    }

                    if (foundMatch == false)
                    {
                        deleteAttributes.Add(origAttribute);
                    }
                }

                foreach (TrackerAttribute ta in addOrUpdateAttributes)
                {
                    try
                    {
                        // The owner is set on each attribute before saving, so attributes created
                        // in the control need no id of their own.
                        ta.TrackerEntityId = _IndividualDetails.Individual.IndividualId;
                        TrackerPlugIn.TrackerUser.AddUpdateIndividualTrackerAttribute(ta);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                foreach (TrackerAttributeView tav in deleteAttributes)
                {
                    try
                    {
                        // A null type id becomes -1 and fails the check below, so it is never sent
                        // for deletion. A type id of 0 passes and is deleted.
                        long attributeTypeId = tav.TrackerAttributeTypeId.HasValue ? tav.TrackerAttributeTypeId.Value : -1;

                        if (attributeTypeId >= 0)
                        {
                            TrackerPlugIn.TrackerUser.DeleteIndividualTrackerAttribute(_IndividualDetails.Individual.IndividualId, attributeTypeId);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the individual data.");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the original address and interaction address id member collections with values from the individual.
        /// </summary>
        private void InitOrigAddressAndInteractionAddressIds()
        {
            // Both collections are created before the null check. The store methods therefore
            // always find a collection, which is empty when Individual was null.
            using (TraceTopics.TrackerPlugin.scope(@"InitOrigAddressAndInteractionAddressIds"))
            {
                _OriginalAddresses = new Collection<IndividualAddress>();
                _OriginalInteractionAddresses = new Collection<IndividualInteractionAddress>();

                if (_IndividualDetails.Individual == null)
                {
                    TraceTopics.TrackerPlugin.warning("NOT saving the initial InteractionAddresses and Addresses because _IndividualDetails.Individual was null.");
                    return;
                }

                // Copies the entry references only. The originals used for reconciliation are the
                // same objects the details object holds, which is why in-place edits during a save
                // affect both.
                foreach (var address in _IndividualDetails.IndividualAddresses)
                {
                    _OriginalAddresses.Add(address);
                }
                
                foreach (var address in _IndividualDetails.IndividualInteractionAddresses)
                {
                    _OriginalInteractionAddresses.Add(address);
                }
            }
        }

        /// <summary>
        /// Locates the default address in the addresses list.
        /// </summary>
        /// <returns>The default address - otherwise null.</returns>
        private Address GetDefaultAddress()
        {
            // Returns the first address in the control flagged IsDefault, or null when none is
            // flagged. GetDefaultInteractionAddress returns String.Empty in the matching case.
            using (TraceTopics.TrackerPlugin.scope("GetDefaultAddress"))
            {
                foreach (Address address in _AddressListControl.Addresses)
                {
                    if (address.IsDefault)
                    {
                        return address;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Updates the user interface for the IndividualDetails member.
        /// </summary>
        private void UpdateUI()
        {
            // Fills every control from _IndividualDetails in one pass; it is called once, from the
            // constructor. An exception stops the filling at that step, leaves later controls
            // empty, and shows a load error.
            using (TraceTopics.TrackerPlugin.scope("UpdateUI"))
            {
                try
                {
                    TraceTopics.TrackerPlugin.status("Invoke is NOT required in ContactPropertiesForm.UpdateUI().  Updating UI now.");
                    
                    // The window caption is built from a localized format with the first and last
                    // name as arguments.
                    Text = String.Format(CultureInfo.CurrentCulture, Resources.IndividualPropertiesTitleText, _IndividualDetails.Individual.FirstName, _IndividualDetails.Individual.LastName);

                    _ApplicationIdTextBox.Text = _IndividualDetails.Individual.ApplicationIndividualId;
                    _AssistantNameTextBox.Text = _IndividualDetails.Individual.AssistantName;
                    _CompanyTextBox.Text = _IndividualDetails.Individual.Company;
                    _DepartmentTextBox.Text = _IndividualDetails.Individual.Department;
                    _ExternalIdTextBox.Text = _IndividualDetails.Individual.ExternalId;
                    _ExternalSourceTextBox.Text = _IndividualDetails.Individual.ExternalSource;
                    _FirstNameTextBox.Text = _IndividualDetails.Individual.FirstName;
                    _MiddleNameTextBox.Text = _IndividualDetails.Individual.MiddleName;
                    _LastNameTextBox.Text = _IndividualDetails.Individual.LastName;
                    _ICUserNameTextBox.Text = _IndividualDetails.Individual.ICUserId;
                    _ImageFileLocationTextBox.Text = _IndividualDetails.Individual.IndividualImage;
                    _IndividualURLTextBox.Text = _IndividualDetails.Individual.IndividualUrl;
                    _JobTitleTextBox.Text = _IndividualDetails.Individual.JobTitle;
                    _OwnerTextBox.Text = _IndividualDetails.Individual.OwnerId;
                    _WebLoginTextBox.Text = _IndividualDetails.Individual.WebLogin;
                    _WebPasswordTextBox.Text = _IndividualDetails.Individual.WebPassword;
                    // The confirm box gets the same stored password, so a form whose passwords
                    // were never touched passes the match check in _OKButton_Click.
                    _ConfirmPasswordTextBox.Text = _IndividualDetails.Individual.WebPassword;
                    
                    // A null SiteId shows as empty text, which RetrieveIndividualDataFromUI parses
                    // back to null. Saving therefore leaves it unchanged.
                    _SiteIdTextBox.Text = _IndividualDetails.Individual.SiteId.HasValue ? _IndividualDetails.Individual.SiteId.Value.ToString() : String.Empty;

                    // Starts the asynchronous organization lookup only when an organization id is
                    // stored. Its callback resolves the selector and, if a location id exists,
                    // starts the location lookup.
                    if (!String.IsNullOrEmpty(_IndividualDetails.Individual.OrganizationId))
                    {
                        GetOrganization(_IndividualDetails.Individual.OrganizationId);
                    }

                    // A null flag shows as unchecked. Saving then writes false, so a stored null
                    // becomes false and GetIsDirty reports the form dirty.
                    _ActiveCheckBox.Checked = _IndividualDetails.Individual.IsActive.HasValue ? _IndividualDetails.Individual.IsActive.Value : false;
                    _PrivateCheckBox.Checked = _IndividualDetails.Individual.IsPrivate.HasValue ? _IndividualDetails.Individual.IsPrivate.Value : false;

                    // Loop through the Individual Types and set the selected one to the existing Individual's type.
                    foreach (IndividualType it in _IndividualTypeComboBox.Items)
                    {
                        if (it.Id == _IndividualDetails.Individual.IndividualTypeId)
                        {
                            _IndividualTypeComboBox.SelectedItem = it;
                            break;
                        }
                    }

                    // Loop through the Titles and set the selected one to the existing Individual's title.
                    bool foundTitle = false;
                    // A TitleId that matches no title ends on index 0, the blank entry. Saving
                    // from that state writes a null TitleId.
                    foreach (Title t in _TitleComboBox.Items)
                    {
                        if (t.Id == _IndividualDetails.Individual.TitleId)
                        {
                            _TitleComboBox.SelectedItem = t;
                            foundTitle = true;
                            break;
                        }
                    }

                    if (!foundTitle)
                    {
                        _TitleComboBox.SelectedIndex = 0;
                    }

                    // Load the Individual's Address objects into the control.
                    Collection<Address> addresses = new Collection<Address>();

                    // Stored records are converted to the control's Address type.
                    // StoreIndividualAddressData later matches control entries to originals by
                    // InstanceId against AddressInstanceId, so that id must survive this
                    // conversion; the same holds for interaction addresses below.
                    foreach (IndividualAddress iAddress in _IndividualDetails.IndividualAddresses)
                    {
                        Address a = AddressHelpers.IndividualAddressToAddress(iAddress);
                        addresses.Add(a);
                    }

                    _AddressListControl.AddAddresses(addresses);

                    // Load the Individual's InteractionAddress objects into the control.
                    Collection<InteractionAddress> iAddresses = new Collection<InteractionAddress>();

                    foreach (IndividualInteractionAddress iIAddress in _IndividualDetails.IndividualInteractionAddresses)
                    {
                        InteractionAddress ia = AddressHelpers.IndividualInteractionAddressToInteractionAddress(iIAddress);
                        iAddresses.Add(ia);
                    }

                    _InteractionAddressListControl.AddInteractionAddresses(iAddresses);

                    // Load the Tracker Attributes.
                    _AttributeListControl.AddAttributes(_IndividualDetails.IndividualTrackerAttributeViews);

                    // Set the version and modified date.
                    if (_IndividualDetails.Individual.ModifyDateTime.HasValue)
                    {
                        // Shown in the current culture's "g" pattern, the general short date and
                        // short time, or as the localized unknown text when missing.
                        _DateModifiedStatusLabel.Text = _IndividualDetails.Individual.ModifyDateTime.Value.ToString(@"g", CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        _DateModifiedStatusLabel.Text = Resources.Unknown;
                    }

                    if (_IndividualDetails.Individual.Version.HasValue)
                    {
                        _VersionStatusLabel.Text = _IndividualDetails.Individual.Version.Value.ToString();
                    }
                    else
                    {
                        _VersionStatusLabel.Text = Resources.Unknown;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to update the individual properties form UI.");
                    LocalizedMessageBox.Show(this, Resources.ErrorLoadingIndividualFormData, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Called when the async data store call has completed.
        /// </summary>
        /// <param name="result">The task result.</param>
        private void StoreDataCompleted(IAsyncResult result)
        {
            // Runs on whatever thread finished the delegate. Because StoreIndividualDataToTracker
            // catches its own errors and returns normally, this callback closes the form with OK
            // even after a group reported a failure.
            using (TraceTopics.TrackerPlugin.scope("StoreDataCompleted"))
            {
                // The async state is the delegate instance that _OKButton_Click passed as the last
                // BeginInvoke argument. Calling EndInvoke on it completes the delegate's
                // asynchronous call.
                var storeDataDelegate = result.AsyncState as StoreDataToTrackerDelegate;
                if (storeDataDelegate != null)
                {
                    TraceTopics.TrackerPlugin.status("Calling EndInvoke on StoreDataToTrackerDelegate.");
                    storeDataDelegate.EndInvoke(result);
                }

                TraceTopics.TrackerPlugin.status("Storage of individual data to Tracker completed successfully.  Closing the individual properties form.");
                // This callback runs on the thread that executed the stored delegate, not
                // necessarily the UI thread, so the form is closed on the UI thread.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        DialogResult = DialogResult.OK;
                        this.Close();
                    }));
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Determines whether or not the two required text boxes are valid.
        /// </summary>
        /// <returns>True indicates valid - otherwise false is returned.</returns>
        private bool IsTextBoxDataValid()
        {
            // Requires a first and a last name that are not blank after trimming. Focus goes to
            // the first blank field. For example, first "Ann" with last "  " shows the message,
            // focuses the last name box and returns false.
            using (TraceTopics.TrackerPlugin.scope("IsTextBoxDataValid"))
            {
                if (String.IsNullOrEmpty(_FirstNameTextBox.Text.Trim())
                    || String.IsNullOrEmpty(_LastNameTextBox.Text.Trim()))
                {
                    TraceTopics.TrackerPlugin.status("FirstName, LastName or both is null or empty.  TextBox data is not valid.");
                    LocalizedMessageBox.Show(this, Resources.WarningContactPropertiesMinimumDataNotSet, 
                        Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    if (String.IsNullOrEmpty(_FirstNameTextBox.Text.Trim()))
                    {
                        _FirstNameTextBox.Focus();
                    }
                    else
                    {
                        _LastNameTextBox.Focus();
                    }

                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Retrieves an organization based on it's id.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        private void GetOrganization(string organizationId)
        {
            // Shows both loader images, because the location can only be fetched after the
            // organization returns. The callbacks hide them. If the call cannot even be started,
            // both are hidden here and an error box is shown.
            using (TraceTopics.TrackerPlugin.scope("GetOrganization"))
            {
                try
                {
                    _OrgLoaderPictureBox.Image = Resources.QuickSmall_Loader;
                    _LocationLoader_PictureBox.Image = Resources.QuickSmall_Loader;
                    _OrgLoaderPictureBox.Visible = true;
                    _LocationLoader_PictureBox.Visible = true;
                    // GetOrganizationDetailsCompleted is passed as the completion callback with
                    // null user state.
                    TrackerPlugIn.TrackerUser.GetOrganizationDetailsAsync(organizationId,this.GetOrganizationDetailsCompleted, null);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                    _OrgLoaderPictureBox.Visible = false;
                    _LocationLoader_PictureBox.Visible = false;
                    Cursor.Current = Cursors.Default;
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to retrieve the organization details so the organization selector could be updated.");
                    LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// The asynchronous callback method for GetOrganizationDetails.
        /// </summary>
        /// <param name="sender">The object that sent this async event.</param>
        /// <param name="e">The event args for this event.</param>
        private void GetOrganizationDetailsCompleted(object sender, GetOrganizationDetailsCompletedEventArgs e)
        {
            // May run off the UI thread, so the organization loader is hidden through BeginInvoke
            // when needed. Cursor.Current is reset to the default cursor first.
            using (TraceTopics.TrackerPlugin.scope("GetOrganizationDetailsCompleted"))
            {
                // back to the default cursor we go.
                Cursor.Current = Cursors.Default;

                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        _OrgLoaderPictureBox.Visible = false;
                    }));
                }
                else
                {
                    _OrgLoaderPictureBox.Visible = false;
                }
                
                // On success it resolves the organization selector with the returned name and id.
                // That raises ResolutionStateChanged, which resets the location selector before
                // the location lookup below can fill it.
                if (e.Error == null)
                {
                    OrganizationView organizationView = new OrganizationView();
                    organizationView.Name = e.OrganizationDetails.Organization.Name;
                    organizationView.Id = e.OrganizationDetails.Organization.OrganizationId;
                    _OrganizationSelector.Resolve(organizationView);
                    
                    // With a stored location id, the location loader stays visible until
                    // GetLocationDetailsCompleted hides it. Without one, it is hidden here on the
                    // UI thread.
                    if (!String.IsNullOrEmpty(_IndividualDetails.Individual.LocationId))
                    {
                        GetLocation(_IndividualDetails.Individual.LocationId);
                    }
                    else
						if (this.InvokeRequired)
						{
							this.BeginInvoke(new MethodInvoker(() =>
							{
								_LocationLoader_PictureBox.Visible = false;
							}));
                        }
						else
						{
							_LocationLoader_PictureBox.Visible = false;
						}
                }
                else
                {
                    // On error the selector stays unresolved, so RetrieveIndividualDataFromUI
                    // would save a null OrganizationId, and an error box is shown.
                    TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while trying to display the organization properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Retrieves a location based on it's location id.
        /// </summary>
        /// <param name="locationId">The location id.</param>
        private void GetLocation(string locationId)
        {
            // A failure to start the lookup is only traced. No message is shown and the location
            // selector stays as it was.
            using (TraceTopics.TrackerPlugin.scope("GetLocation"))
            {
                try
                {
                    TraceTopics.TrackerPlugin.status("Asynchronously retrieving location details for location with id {}.", locationId);
                    TrackerPlugIn.TrackerUser.GetLocationDetailsAsync(locationId,this.GetLocationDetailsCompleted, null);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }
        }

        /// <summary>
        /// The asynchronous callback method for GetLocationDetails.
        /// </summary>
        /// <param name="sender">The object that sent this async event.</param>
        /// <param name="e">The event args for this event.</param>
        private void GetLocationDetailsCompleted(object sender, GetLocationDetailsCompletedEventArgs e)
        {
            // Hides the location loader first, marshalling to the UI thread when needed. It then
            // resolves the location selector only when the result carries a non-empty location id.
            // Any exception shows an error box.
            using (TraceTopics.TrackerPlugin.scope("GetLocationDetailsCompleted"))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            _LocationLoader_PictureBox.Visible = false;
                        }));
                    }
                    else
                    {
                        _LocationLoader_PictureBox.Visible = false;
                    }
                    
                    if (e.Error == null)
                    {
                        string locationId = String.Empty;
                        if (e.LocationDetails != null && e.LocationDetails.Location != null && e.LocationDetails.Location.LocationId != null)
                        {
                            locationId = e.LocationDetails.Location.LocationId;
                            TraceTopics.TrackerPlugin.status("Successfully retrieved location details for location with id {}.", locationId);
                        }

                        // A successful result with no location id returns without resolving.
                        // RetrieveIndividualDataFromUI would then save a null LocationId.
                        if (String.IsNullOrEmpty(locationId))
                        {
                            TraceTopics.TrackerPlugin.warning("The location id was null or empty, so the location properties form will not be shown");
                            return;
                        }

                        TraceTopics.TrackerPlugin.status("Resolving the location selector to Location \"{}\" with id {}", locationId);

                        LocationView selectedLocation = new LocationView();
                        selectedLocation.Name = e.LocationDetails.Location.Name;
                        selectedLocation.Id = e.LocationDetails.Location.LocationId;
                        
                        _LocationSelector.Resolve(selectedLocation);
                        // After resolving, enablement is set again from the update and
                        // administration rights, so read-only users still see the location but
                        // cannot change it.
                        _LocationSelector.Enabled = TrackerPlugIn.TrackerRights.CanUpdateIndividuals || TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception in GetLocationDetailsCompleted while trying to display the location properties.");
                    LocalizedMessageBox.Show(this, Resources.ErrorShowingLocationProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Gets the default interaction address.
        /// </summary>
        /// <returns>A string containing the InteractionAddresss's value - otherwise string.Empty.</returns>
        private string GetDefaultInteractionAddress()
        {
            // Returns the Value of the first interaction address in the control flagged IsDefault,
            // or String.Empty when none is flagged.
            using (TraceTopics.TrackerPlugin.scope("GetDefaultInteractionAddress"))
            {
                foreach (InteractionAddress i in _InteractionAddressListControl.InteractionAddresses)
                {
                    if (i.IsDefault)
                    {
                        return i.Value;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Loads and enumerates the supported individual types into a dropdown list.
        /// </summary>
        private void LoadIndividualTypes()
        {
            // Fills the type dropdown from TrackerPlugIn.IndividualTypes and preselects the first
            // entry. Any individual saved without a recognised type then gets that first type. A
            // DisplayMember of "Name" makes each item show its Name property.
            using (TraceTopics.TrackerPlugin.scope("LoadIndividualTypes"))
            {
                try
                {
                    var individualTypes = TrackerPlugIn.IndividualTypes;
                    
                    foreach (IndividualType it in individualTypes)
                    {
                        _IndividualTypeComboBox.Items.Add(it);
                        _IndividualTypeComboBox.DisplayMember = "Name";
                    }

                    if (_IndividualTypeComboBox.Items.Count > 0)
                    {
                        _IndividualTypeComboBox.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    // A failure closes the form with Cancel, after the message box, while the
                    // constructor is still running.
                    TraceTopics.TrackerPlugin.exception(ex, "Closing contact properties form because an exception was caught while loading the IndividualTypes into the dropdown.");
                    LocalizedMessageBox.Show(this, Resources.ErrorCouldNotLoadIndividualTypesNonWizard,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Loads and enumerates the titles into a dropdown list.
        /// </summary>
        private void LoadTitles()
        {
            using (TraceTopics.TrackerPlugin.scope("LoadTitles"))
            {
                try
                {
                    // The blank Title with a null Id is always inserted at index 0.
                    // RetrieveIndividualDataFromUI treats that index as no title, and UpdateUI
                    // falls back to it when no title matches.
                    Title t = new Title();
                    t.Id = null;
                    t.Name = string.Empty;
                    _TitleComboBox.Items.Add(t);

                    var titles = TrackerPlugIn.Titles;

                    foreach (Title title in titles)
                    {
                        _TitleComboBox.Items.Add(title);
                        _TitleComboBox.DisplayMember = "Name";
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Closing contact properties form because an exception was caught while loading the titles into the dropdown.");
                    LocalizedMessageBox.Show(this, Resources.ErrorCouldNotLoadTitlesNonWizard,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Called when the OK Button has been clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void _OKButton_Click(object sender, EventArgs e)
        {
            // The designer sets _OKButton.DialogResult to OK, so the click closes the dialog
            // unless a path sets DialogResult to None. The save path sets None and lets
            // StoreDataCompleted close the form. The rights-check return leaves it at OK, so a
            // read-only user's click closes the form without saving.
            using (TraceTopics.TrackerPlugin.scope("_OKButton_Click"))
            {
                if (!TrackerPlugIn.TrackerRights.CanUpdateIndividuals && !TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration)
                {
                    TraceTopics.TrackerPlugin.status("User does not have access right to modify an individual.  Skipping data storage.");
                    return;
                }

                // Only do the thing if the two sync up.
                if (String.Compare(_WebPasswordTextBox.Text, _ConfirmPasswordTextBox.Text, false, CultureInfo.InvariantCulture) != 0)
                {
                    LocalizedMessageBox.Show(this, Resources.ContactWebPasswordDoesNotMatch,
                        Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.DialogResult = DialogResult.None;
                    return;
                }

                _AddressListControl.VerifyDefaultAddress();
                _InteractionAddressListControl.VerifyDefaultInteractionAddress();

                // Checked only after the password match, so a mismatched password is reported
                // before missing names are.
                if (!IsTextBoxDataValid())
                {
                    TraceTopics.TrackerPlugin.warning("Canceling save individual operation because IsTextBoxDataValid() returned false.");
                    DialogResult = DialogResult.None;
                    return;
                }

                // Retrieve the data from the UI.
                if (!RetrieveIndividualDataFromUI())
                {
                    LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    TraceTopics.TrackerPlugin.error("Not storing Individual data to Tracker because RetrieveIndividualDataFromUI() returned false.");
                    return;
                }

                // Store it to Tracker.
                if (_IndividualDetails != null && _IndividualDetails.Individual != null)
                {
                    // Kept open while the save runs on another thread. StoreDataCompleted sets OK
                    // and closes the form when the save finishes.
                    this.DialogResult = DialogResult.None;

                    try
                    {
                        // The wait cursor and the disabled OK button keep a second click from
                        // starting a second concurrent save.
                        this.Cursor = Cursors.WaitCursor;
                        _OKButton.Enabled = false;
                        StoreDataToTrackerDelegate storeDataDelegate = new StoreDataToTrackerDelegate(this.StoreIndividualDataToTracker);
                        // All four dirty flags are evaluated here, on the UI thread, before the
                        // delegate is dispatched. The delegate instance is passed as the async
                        // state for StoreDataCompleted.
                        storeDataDelegate.BeginInvoke(this.GetIsDirty(), _AddressListControl.IsDirty, _InteractionAddressListControl.IsDirty, _AttributeListControl.IsDirty, this.StoreDataCompleted, storeDataDelegate);
                    }
                    catch (Exception ex)
                    {
                        // Only a failure to start the background call reaches this catch; errors
                        // raised inside the save are handled in StoreIndividualDataToTracker.
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception during the background execution of StoreIndividualDataToTracker().");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        DialogResult = DialogResult.Abort;
                        this.Close();
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.warning("Not saving individual data because the individual details object was null.");
                    LocalizedMessageBox.Show(this, Resources.ErrorSavingIndividual, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    DialogResult = DialogResult.Abort;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// When focus leaves the confirm box, warns if the two passwords differ, ignoring case. It
        /// only warns: focus is not returned and saving is not blocked here.
        /// </summary>
        private void _ConfirmPasswordTextBox_Leave(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_ConfirmPasswordTextBox_Leave"))
            {
                if (!String.Equals(_WebPasswordTextBox.Text, _ConfirmPasswordTextBox.Text, StringComparison.OrdinalIgnoreCase))
                {
                    LocalizedMessageBox.Show(this, Resources.ContactWebPasswordDoesNotMatch,
                        Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Runs whenever the organization selector becomes resolved or unresolved. The location
        /// selector is reset each time, then given the resolved organization or null. Its enabled
        /// state is set from the update and administration rights in both cases, not from whether
        /// an organization is resolved.
        /// </summary>
        private void _OrganizationSelector_ResolutionStateChanged(object sender, ResolutionStateChangedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_OrganizationSelector_ResolutionStateChanged"))
            {
                _LocationSelector.Reset();

                if (_OrganizationSelector.IsResolved)
                {
                    TraceTopics.TrackerPlugin.status("Organization selected is now in a resolved state.  Enabling and updating location selector.");
                    _LocationSelector.OrganizationView = _OrganizationSelector.Organization;
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Organization selected is no longer in a resolved state.  Disabling the location selector.");
                    _LocationSelector.OrganizationView = null;
                }

                _LocationSelector.Enabled = TrackerPlugIn.TrackerRights.CanUpdateIndividuals || TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration;
            }
        }

        /// <summary>
        /// Runs on the form's Load event, after the constructor has filled the controls. It applies
        /// read-only mode: every editable control is enabled only for users with the update or
        /// administration right, and the read-only label is shown otherwise.
        /// </summary>
        private void ContactPropertiesForm_Load(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("ContactPropertiesForm_Load"))
            {
                try
                {
                    // Alright.  Basically if the user is able to do either of the administrative operations, read-only is effectively disabled.
                    bool enabled = TrackerPlugIn.TrackerRights.CanUpdateIndividuals || TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration;

                    TraceTopics.TrackerPlugin.status("The Enabled property of the controls on the contact properties form will be set to {}.", enabled);

                    _ApplicationIdTextBox.Enabled = enabled;
                    _AssistantNameTextBox.Enabled = enabled;
                    _CompanyTextBox.Enabled = enabled;
                    _DepartmentTextBox.Enabled = enabled;
                    _ExternalIdTextBox.Enabled = enabled;
                    _ExternalSourceTextBox.Enabled = enabled;
                    _FirstNameTextBox.Enabled = enabled;
                    _MiddleNameTextBox.Enabled = enabled;
                    _LastNameTextBox.Enabled = enabled;
                    _ICUserNameTextBox.Enabled = enabled;
                    _ImageFileLocationTextBox.Enabled = enabled;
                    _IndividualURLTextBox.Enabled = enabled;
                    _JobTitleTextBox.Enabled = enabled;
                    _OwnerTextBox.Enabled = enabled;
                    _WebLoginTextBox.Enabled = enabled;
                    _WebPasswordTextBox.Enabled = enabled;
                    _ConfirmPasswordTextBox.Enabled = enabled; 
                    _SiteIdTextBox.Enabled = enabled;
                    _OrganizationSelector.Enabled = enabled;
                    _ActiveCheckBox.Enabled = enabled;

                    // _PrivateCheckBox is visible when user "Can Perform Tracker Administration" or when Contact Owner is User and user also have "Can Add Private Contacts" rights							
                    if (TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration)
                    {
                        _PrivateCheckBox.Visible = true;
                    }
                    else
                    {
                        if (String.Compare(ConnManager.User, _IndividualDetails.Individual.OwnerId, true, CultureInfo.InvariantCulture) == 0
                            && TrackerPlugIn.TrackerRights.CanAddPrivateIndividuals)
                        {
                            _PrivateCheckBox.Visible = true;
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.status("The _PrivateCheckbox is hidden because either the user is not the Owner of the contact or is not an Administrator or " +
                                "does not have rights to have Private Contacts.");
                            _PrivateCheckBox.Visible = false;
                        }
                    }

                    _IndividualTypeComboBox.Enabled = enabled;
                    _TitleComboBox.Enabled = enabled;
                    _AddressListControl.Enabled = enabled;
                    _InteractionAddressListControl.Enabled = enabled;
                    _AttributeListControl.Enabled = enabled;

                    // The read-only label names the connected user and is shown only when editing
                    // is disabled.
                    _ReadOnlyStatusLabel.Text = String.Format(Resources.ContactPropertiesReadOnly, ConnManager.User);
                    _ReadOnlyStatusLabel.Visible = !enabled;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while setting the read-only state of the ContactPropertiesForm.");
                    LocalizedMessageBox.Show(this, Resources.ErrorLoadingIndividualFormData, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // If applying the read-only state fails, OK is disabled so nothing can be
                    // saved from a form in an unknown state.
                    _OKButton.Enabled = false;
                }

            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposed together with the form in Dispose when it is not null.
        /// </summary>
        private IContainer components = null;

        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox _OwnerTextBox;
        /// <summary>
        /// A NumericTextBox in PositiveInteger mode. RetrieveIndividualDataFromUI parses its text
        /// as Int64, and empty text becomes a null SiteId.
        /// </summary>
        private NumericTextBox _SiteIdTextBox;
        private TextBox _ExternalIdTextBox;
        private TextBox _ExternalSourceTextBox;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel _DateModifiedStatusLabel;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel _VersionStatusLabel;
        private TabControl _TabControl;
        private TabPage _AddressesTabPage;
        private TabPage _InteractionAddressesTabPage;
        private TabPage _AttributesTabPage;
        /// <summary>
        /// These three list controls hold the current addresses, interaction addresses and
        /// attributes. Their IsDirty flags decide which groups StoreIndividualDataToTracker saves.
        /// </summary>
        private AddressListControl _AddressListControl;
        private InteractionAddressListControl _InteractionAddressListControl;
        private AttributeListControl _AttributeListControl;
        private Button _OKButton;
        private Button _CancelButton;
        private Label label20;
        private Label label19;
        private TextBox _LastNameTextBox;
        private TextBox _MiddleNameTextBox;
        private Label _NameLabel;
        private Label _TypeLabel;
        private TextBox _ApplicationIdTextBox;
        private TextBox _FirstNameTextBox;
        private Label label9;
        private ComboBox _IndividualTypeComboBox;
        private TextBox _ICUserNameTextBox;
        private TextBox _DepartmentTextBox;
        private Label label17;
        private Label label14;
        private Label _TitleLabel;
        private ComboBox _TitleComboBox;
        /// <summary>
        /// Resolving this selector raises ResolutionStateChanged, which resets and re-targets
        /// _LocationSelector.
        /// </summary>
        private OrganizationSelectorToolstrip _OrganizationSelector;
        private Label _OrganizationLabel;
        private Label _LocationLabel;
        private LocationSelectorToolstrip _LocationSelector;
        private TabPage _ExternalDataBaseTabPage;
        private CheckBox _ActiveCheckBox;
        private CheckBox _PrivateCheckBox;
        private Label _AssistantNameLabel;
        private Label _JobTitleLabel;
        private TextBox _AssistantNameTextBox;
        private TextBox _JobTitleTextBox;
        private TextBox _CompanyTextBox;
        private Label label1;
        private TabPage _GeneralTabPage;
        private TabPage _ImageAndWebTabPage;
        private GroupBox groupBox4;
        private TextBox _WebPasswordTextBox;
        private TextBox _WebLoginTextBox;
        private TextBox _IndividualURLTextBox;
        private Label label8;
        private Label label7;
        private Label label6;
        private GroupBox _ImageGroupBox;
        private PictureBox pictureBox1;
        private TextBox _ImageFileLocationTextBox;
        private Label _FileLocationLabel;
        private TabPage _InteractionCenterTabPage;
        private TextBox _ConfirmPasswordTextBox;
        private Label label10;
        /// <summary>
        /// Loader images shown while the asynchronous organization and location lookups run, and
        /// hidden by their callbacks.
        /// </summary>
        private PictureBox _OrgLoaderPictureBox;
        private PictureBox _LocationLoader_PictureBox;
        private ToolStripStatusLabel _ReadOnlyStatusLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only for an explicit dispose, then lets the base
            // Form dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the Interactions tab: the contact's related interactions.
        /// </summary>
        private void AddRelatedInteractionsTab()
        {
            // TrackerPlugIn may return no control. When one is returned, it is initialized with
            // this individual's id and false. Must run after InitializeComponent has created
            // _TabControl.
            var control = TrackerPlugIn.AddRelatedInteractionsTab(_TabControl);
            if (control != null)
                control.InitilizeWithContact(_IndividualDetails.Individual.IndividualId, false);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContactPropertiesForm));
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this._OwnerTextBox = new TextBox();
            this._SiteIdTextBox = new NumericTextBox();
            this._ExternalIdTextBox = new TextBox();
            this._ExternalSourceTextBox = new TextBox();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this._DateModifiedStatusLabel = new ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new ToolStripStatusLabel();
            this._VersionStatusLabel = new ToolStripStatusLabel();
            this._ReadOnlyStatusLabel = new ToolStripStatusLabel();
            this._TabControl = new TabControl();
            this._GeneralTabPage = new TabPage();
            this._LocationLoader_PictureBox = new PictureBox();
            this._OrgLoaderPictureBox = new PictureBox();
            this._AssistantNameLabel = new Label();
            this._TitleComboBox = new ComboBox();
            this._LocationSelector = new LocationSelectorToolstrip();
            this._JobTitleLabel = new Label();
            this._FirstNameTextBox = new TextBox();
            this._IndividualTypeComboBox = new ComboBox();
            this._AssistantNameTextBox = new TextBox();
            this._CompanyTextBox = new TextBox();
            this._DepartmentTextBox = new TextBox();
            this._JobTitleTextBox = new TextBox();
            this._OrganizationLabel = new Label();
            this.label1 = new Label();
            this._LocationLabel = new Label();
            this.label14 = new Label();
            this._MiddleNameTextBox = new TextBox();
            this._TitleLabel = new Label();
            this._NameLabel = new Label();
            this._ActiveCheckBox = new CheckBox();
            this._OrganizationSelector = new OrganizationSelectorToolstrip();
            this._LastNameTextBox = new TextBox();
            this._PrivateCheckBox = new CheckBox();
            this.label20 = new Label();
            this.label19 = new Label();
            this._TypeLabel = new Label();
            this._InteractionCenterTabPage = new TabPage();
            this._ICUserNameTextBox = new TextBox();
            this.label17 = new Label();
            this._ExternalDataBaseTabPage = new TabPage();
            this._ApplicationIdTextBox = new TextBox();
            this.label9 = new Label();
            this._ImageAndWebTabPage = new TabPage();
            this.groupBox4 = new GroupBox();
            this._ConfirmPasswordTextBox = new TextBox();
            this.label10 = new Label();
            this._WebPasswordTextBox = new TextBox();
            this._WebLoginTextBox = new TextBox();
            this._IndividualURLTextBox = new TextBox();
            this.label8 = new Label();
            this.label7 = new Label();
            this.label6 = new Label();
            this._ImageGroupBox = new GroupBox();
            this.pictureBox1 = new PictureBox();
            this._ImageFileLocationTextBox = new TextBox();
            this._FileLocationLabel = new Label();
            this._AddressesTabPage = new TabPage();
            this._AddressListControl = new AddressListControl();
            this._InteractionAddressesTabPage = new TabPage();
            this._InteractionAddressListControl = new InteractionAddressListControl();
            this._AttributesTabPage = new TabPage();
            this._AttributeListControl = new AttributeListControl();
            this._OKButton = new Button();
            this._CancelButton = new Button();
            this.statusStrip1.SuspendLayout();
            this._TabControl.SuspendLayout();
            this._GeneralTabPage.SuspendLayout();
            ((ISupportInitialize)(this._LocationLoader_PictureBox)).BeginInit();
            ((ISupportInitialize)(this._OrgLoaderPictureBox)).BeginInit();
            this._InteractionCenterTabPage.SuspendLayout();
            this._ExternalDataBaseTabPage.SuspendLayout();
            this._ImageAndWebTabPage.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this._ImageGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this._AddressesTabPage.SuspendLayout();
            this._InteractionAddressesTabPage.SuspendLayout();
            this._AttributesTabPage.SuspendLayout();
            this.SuspendLayout();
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _OwnerTextBox
            // 
            resources.ApplyResources(this._OwnerTextBox, "_OwnerTextBox");
            this._OwnerTextBox.Name = "_OwnerTextBox";
            // 
            // _SiteIdTextBox
            // 
            resources.ApplyResources(this._SiteIdTextBox, "_SiteIdTextBox");
            this._SiteIdTextBox.AutoShowErrorString = true;
            this._SiteIdTextBox.ErrorMessageDisplayDuration = 3000;
            this._SiteIdTextBox.ErrorString = "Enter a value between 0 and 2147483647.";
            this._SiteIdTextBox.Mode = NumericTextBoxMode.PositiveInteger;
            this._SiteIdTextBox.Name = "_SiteIdTextBox";
            // 
            // _ExternalIdTextBox
            // 
            resources.ApplyResources(this._ExternalIdTextBox, "_ExternalIdTextBox");
            this._ExternalIdTextBox.Name = "_ExternalIdTextBox";
            // 
            // _ExternalSourceTextBox
            // 
            resources.ApplyResources(this._ExternalSourceTextBox, "_ExternalSourceTextBox");
            this._ExternalSourceTextBox.Name = "_ExternalSourceTextBox";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1,
            this._DateModifiedStatusLabel,
            this.toolStripStatusLabel2,
            this._VersionStatusLabel,
            this._ReadOnlyStatusLabel});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            // 
            // _DateModifiedStatusLabel
            // 
            this._DateModifiedStatusLabel.Name = "_DateModifiedStatusLabel";
            resources.ApplyResources(this._DateModifiedStatusLabel, "_DateModifiedStatusLabel");
            // 
            // toolStripStatusLabel2
            // 
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Padding = new Padding(20, 0, 0, 0);
            // 
            // _VersionStatusLabel
            // 
            this._VersionStatusLabel.Name = "_VersionStatusLabel";
            resources.ApplyResources(this._VersionStatusLabel, "_VersionStatusLabel");
            // 
            // _ReadOnlyStatusLabel
            // 
            this._ReadOnlyStatusLabel.Name = "_ReadOnlyStatusLabel";
            this._ReadOnlyStatusLabel.Padding = new Padding(30, 0, 0, 0);
            resources.ApplyResources(this._ReadOnlyStatusLabel, "_ReadOnlyStatusLabel");
            // 
            // _TabControl
            // 
            resources.ApplyResources(this._TabControl, "_TabControl");
            this._TabControl.Controls.Add(this._GeneralTabPage);
            this._TabControl.Controls.Add(this._InteractionCenterTabPage);
            this._TabControl.Controls.Add(this._ExternalDataBaseTabPage);
            this._TabControl.Controls.Add(this._ImageAndWebTabPage);
            this._TabControl.Controls.Add(this._AddressesTabPage);
            this._TabControl.Controls.Add(this._InteractionAddressesTabPage);
            this._TabControl.Controls.Add(this._AttributesTabPage);
            this._TabControl.Name = "_TabControl";
            this._TabControl.SelectedIndex = 0;
            // 
            // _GeneralTabPage
            // 
            this._GeneralTabPage.Controls.Add(this._LocationLoader_PictureBox);
            this._GeneralTabPage.Controls.Add(this._OrgLoaderPictureBox);
            this._GeneralTabPage.Controls.Add(this._AssistantNameLabel);
            this._GeneralTabPage.Controls.Add(this._TitleComboBox);
            this._GeneralTabPage.Controls.Add(this._LocationSelector);
            this._GeneralTabPage.Controls.Add(this.label2);
            this._GeneralTabPage.Controls.Add(this._JobTitleLabel);
            this._GeneralTabPage.Controls.Add(this._FirstNameTextBox);
            this._GeneralTabPage.Controls.Add(this._OwnerTextBox);
            this._GeneralTabPage.Controls.Add(this._IndividualTypeComboBox);
            this._GeneralTabPage.Controls.Add(this._AssistantNameTextBox);
            this._GeneralTabPage.Controls.Add(this._CompanyTextBox);
            this._GeneralTabPage.Controls.Add(this._DepartmentTextBox);
            this._GeneralTabPage.Controls.Add(this._JobTitleTextBox);
            this._GeneralTabPage.Controls.Add(this._OrganizationLabel);
            this._GeneralTabPage.Controls.Add(this.label1);
            this._GeneralTabPage.Controls.Add(this._LocationLabel);
            this._GeneralTabPage.Controls.Add(this.label14);
            this._GeneralTabPage.Controls.Add(this._MiddleNameTextBox);
            this._GeneralTabPage.Controls.Add(this._TitleLabel);
            this._GeneralTabPage.Controls.Add(this._NameLabel);
            this._GeneralTabPage.Controls.Add(this._ActiveCheckBox);
            this._GeneralTabPage.Controls.Add(this._OrganizationSelector);
            this._GeneralTabPage.Controls.Add(this._LastNameTextBox);
            this._GeneralTabPage.Controls.Add(this._PrivateCheckBox);
            this._GeneralTabPage.Controls.Add(this.label20);
            this._GeneralTabPage.Controls.Add(this.label19);
            this._GeneralTabPage.Controls.Add(this._TypeLabel);
            resources.ApplyResources(this._GeneralTabPage, "_GeneralTabPage");
            this._GeneralTabPage.Name = "_GeneralTabPage";
            this._GeneralTabPage.UseVisualStyleBackColor = true;
            // 
            // _LocationLoader_PictureBox
            // 
            resources.ApplyResources(this._LocationLoader_PictureBox, "_LocationLoader_PictureBox");
            this._LocationLoader_PictureBox.Name = "_LocationLoader_PictureBox";
            this._LocationLoader_PictureBox.TabStop = false;
            // 
            // _OrgLoaderPictureBox
            // 
            resources.ApplyResources(this._OrgLoaderPictureBox, "_OrgLoaderPictureBox");
            this._OrgLoaderPictureBox.Name = "_OrgLoaderPictureBox";
            this._OrgLoaderPictureBox.TabStop = false;
            // 
            // _AssistantNameLabel
            // 
            resources.ApplyResources(this._AssistantNameLabel, "_AssistantNameLabel");
            this._AssistantNameLabel.Name = "_AssistantNameLabel";
            // 
            // _TitleComboBox
            // 
            resources.ApplyResources(this._TitleComboBox, "_TitleComboBox");
            this._TitleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._TitleComboBox.FormattingEnabled = true;
            this._TitleComboBox.Name = "_TitleComboBox";
            // 
            // _LocationSelector
            // 
            resources.ApplyResources(this._LocationSelector, "_LocationSelector");
            this._LocationSelector.MaxResultsShown = 50;
            this._LocationSelector.Name = "_LocationSelector";
            this._LocationSelector.OrganizationView = null;
            // 
            // _JobTitleLabel
            // 
            resources.ApplyResources(this._JobTitleLabel, "_JobTitleLabel");
            this._JobTitleLabel.Name = "_JobTitleLabel";
            // 
            // _FirstNameTextBox
            // 
            resources.ApplyResources(this._FirstNameTextBox, "_FirstNameTextBox");
            this._FirstNameTextBox.Name = "_FirstNameTextBox";
            // 
            // _IndividualTypeComboBox
            // 
            resources.ApplyResources(this._IndividualTypeComboBox, "_IndividualTypeComboBox");
            this._IndividualTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._IndividualTypeComboBox.FormattingEnabled = true;
            this._IndividualTypeComboBox.Name = "_IndividualTypeComboBox";
            // 
            // _AssistantNameTextBox
            // 
            resources.ApplyResources(this._AssistantNameTextBox, "_AssistantNameTextBox");
            this._AssistantNameTextBox.Name = "_AssistantNameTextBox";
            // 
            // _CompanyTextBox
            // 
            resources.ApplyResources(this._CompanyTextBox, "_CompanyTextBox");
            this._CompanyTextBox.Name = "_CompanyTextBox";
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _LocationLabel
            // 
            resources.ApplyResources(this._LocationLabel, "_LocationLabel");
            this._LocationLabel.Name = "_LocationLabel";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // _MiddleNameTextBox
            // 
            resources.ApplyResources(this._MiddleNameTextBox, "_MiddleNameTextBox");
            this._MiddleNameTextBox.Name = "_MiddleNameTextBox";
            // 
            // _TitleLabel
            // 
            resources.ApplyResources(this._TitleLabel, "_TitleLabel");
            this._TitleLabel.Name = "_TitleLabel";
            // 
            // _NameLabel
            // 
            resources.ApplyResources(this._NameLabel, "_NameLabel");
            this._NameLabel.Name = "_NameLabel";
            // 
            // _ActiveCheckBox
            // 
            resources.ApplyResources(this._ActiveCheckBox, "_ActiveCheckBox");
            this._ActiveCheckBox.Name = "_ActiveCheckBox";
            this._ActiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // _OrganizationSelector
            // 
            resources.ApplyResources(this._OrganizationSelector, "_OrganizationSelector");
            this._OrganizationSelector.Name = "_OrganizationSelector";
            // 
            // _LastNameTextBox
            // 
            resources.ApplyResources(this._LastNameTextBox, "_LastNameTextBox");
            this._LastNameTextBox.Name = "_LastNameTextBox";
            // 
            // _PrivateCheckBox
            // 
            resources.ApplyResources(this._PrivateCheckBox, "_PrivateCheckBox");
            this._PrivateCheckBox.Name = "_PrivateCheckBox";
            this._PrivateCheckBox.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // _TypeLabel
            // 
            resources.ApplyResources(this._TypeLabel, "_TypeLabel");
            this._TypeLabel.Name = "_TypeLabel";
            // 
            // _InteractionCenterTabPage
            // 
            this._InteractionCenterTabPage.Controls.Add(this._ICUserNameTextBox);
            this._InteractionCenterTabPage.Controls.Add(this.label17);
            this._InteractionCenterTabPage.Controls.Add(this._SiteIdTextBox);
            this._InteractionCenterTabPage.Controls.Add(this.label3);
            resources.ApplyResources(this._InteractionCenterTabPage, "_InteractionCenterTabPage");
            this._InteractionCenterTabPage.Name = "_InteractionCenterTabPage";
            this._InteractionCenterTabPage.UseVisualStyleBackColor = true;
            // 
            // _ICUserNameTextBox
            // 
            resources.ApplyResources(this._ICUserNameTextBox, "_ICUserNameTextBox");
            this._ICUserNameTextBox.Name = "_ICUserNameTextBox";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // _ExternalDataBaseTabPage
            // 
            this._ExternalDataBaseTabPage.Controls.Add(this._ExternalIdTextBox);
            this._ExternalDataBaseTabPage.Controls.Add(this._ApplicationIdTextBox);
            this._ExternalDataBaseTabPage.Controls.Add(this.label9);
            this._ExternalDataBaseTabPage.Controls.Add(this.label4);
            this._ExternalDataBaseTabPage.Controls.Add(this._ExternalSourceTextBox);
            this._ExternalDataBaseTabPage.Controls.Add(this.label5);
            resources.ApplyResources(this._ExternalDataBaseTabPage, "_ExternalDataBaseTabPage");
            this._ExternalDataBaseTabPage.Name = "_ExternalDataBaseTabPage";
            this._ExternalDataBaseTabPage.UseVisualStyleBackColor = true;
            // 
            // _ApplicationIdTextBox
            // 
            resources.ApplyResources(this._ApplicationIdTextBox, "_ApplicationIdTextBox");
            this._ApplicationIdTextBox.Name = "_ApplicationIdTextBox";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // _ImageAndWebTabPage
            // 
            this._ImageAndWebTabPage.Controls.Add(this.groupBox4);
            this._ImageAndWebTabPage.Controls.Add(this._ImageGroupBox);
            resources.ApplyResources(this._ImageAndWebTabPage, "_ImageAndWebTabPage");
            this._ImageAndWebTabPage.Name = "_ImageAndWebTabPage";
            this._ImageAndWebTabPage.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this._ConfirmPasswordTextBox);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this._WebPasswordTextBox);
            this.groupBox4.Controls.Add(this._WebLoginTextBox);
            this.groupBox4.Controls.Add(this._IndividualURLTextBox);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // _ConfirmPasswordTextBox
            // 
            resources.ApplyResources(this._ConfirmPasswordTextBox, "_ConfirmPasswordTextBox");
            this._ConfirmPasswordTextBox.Name = "_ConfirmPasswordTextBox";
            this._ConfirmPasswordTextBox.Leave += new EventHandler(this._ConfirmPasswordTextBox_Leave);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // _WebPasswordTextBox
            // 
            resources.ApplyResources(this._WebPasswordTextBox, "_WebPasswordTextBox");
            this._WebPasswordTextBox.Name = "_WebPasswordTextBox";
            // 
            // _WebLoginTextBox
            // 
            resources.ApplyResources(this._WebLoginTextBox, "_WebLoginTextBox");
            this._WebLoginTextBox.Name = "_WebLoginTextBox";
            // 
            // _IndividualURLTextBox
            // 
            resources.ApplyResources(this._IndividualURLTextBox, "_IndividualURLTextBox");
            this._IndividualURLTextBox.Name = "_IndividualURLTextBox";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // _ImageGroupBox
            // 
            this._ImageGroupBox.Controls.Add(this.pictureBox1);
            this._ImageGroupBox.Controls.Add(this._ImageFileLocationTextBox);
            this._ImageGroupBox.Controls.Add(this._FileLocationLabel);
            resources.ApplyResources(this._ImageGroupBox, "_ImageGroupBox");
            this._ImageGroupBox.Name = "_ImageGroupBox";
            this._ImageGroupBox.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // _ImageFileLocationTextBox
            // 
            resources.ApplyResources(this._ImageFileLocationTextBox, "_ImageFileLocationTextBox");
            this._ImageFileLocationTextBox.Name = "_ImageFileLocationTextBox";
            // 
            // _FileLocationLabel
            // 
            resources.ApplyResources(this._FileLocationLabel, "_FileLocationLabel");
            this._FileLocationLabel.Name = "_FileLocationLabel";
            // 
            // _AddressesTabPage
            // 
            this._AddressesTabPage.Controls.Add(this._AddressListControl);
            resources.ApplyResources(this._AddressesTabPage, "_AddressesTabPage");
            this._AddressesTabPage.Name = "_AddressesTabPage";
            this._AddressesTabPage.UseVisualStyleBackColor = true;
            // 
            // _AddressListControl
            // 
            resources.ApplyResources(this._AddressListControl, "_AddressListControl");
            this._AddressListControl.Name = "_AddressListControl";
            // 
            // _InteractionAddressesTabPage
            // 
            this._InteractionAddressesTabPage.Controls.Add(this._InteractionAddressListControl);
            resources.ApplyResources(this._InteractionAddressesTabPage, "_InteractionAddressesTabPage");
            this._InteractionAddressesTabPage.Name = "_InteractionAddressesTabPage";
            this._InteractionAddressesTabPage.UseVisualStyleBackColor = true;
            // 
            // _InteractionAddressListControl
            // 
            resources.ApplyResources(this._InteractionAddressListControl, "_InteractionAddressListControl");
            this._InteractionAddressListControl.Name = "_InteractionAddressListControl";
            // 
            // _AttributesTabPage
            // 
            this._AttributesTabPage.Controls.Add(this._AttributeListControl);
            resources.ApplyResources(this._AttributesTabPage, "_AttributesTabPage");
            this._AttributesTabPage.Name = "_AttributesTabPage";
            this._AttributesTabPage.UseVisualStyleBackColor = true;
            // 
            // _AttributeListControl
            // 
            this._AttributeListControl.AppliesToMode = AppliesToTypes.Individual;
            resources.ApplyResources(this._AttributeListControl, "_AttributeListControl");
            this._AttributeListControl.Name = "_AttributeListControl";
            // 
            // _OKButton
            // 
            resources.ApplyResources(this._OKButton, "_OKButton");
            this._OKButton.DialogResult = DialogResult.OK;
            this._OKButton.Name = "_OKButton";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new EventHandler(this._OKButton_Click);
            // 
            // _CancelButton
            // 
            resources.ApplyResources(this._CancelButton, "_CancelButton");
            this._CancelButton.DialogResult = DialogResult.Cancel;
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.UseVisualStyleBackColor = true;
            // 
            // ContactPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this._TabControl);
            this.Controls.Add(this.statusStrip1);
            this.Name = "ContactPropertiesForm";
            this.Load += new EventHandler(this.ContactPropertiesForm_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this._TabControl.ResumeLayout(false);
            this._GeneralTabPage.ResumeLayout(false);
            this._GeneralTabPage.PerformLayout();
            ((ISupportInitialize)(this._LocationLoader_PictureBox)).EndInit();
            ((ISupportInitialize)(this._OrgLoaderPictureBox)).EndInit();
            this._InteractionCenterTabPage.ResumeLayout(false);
            this._InteractionCenterTabPage.PerformLayout();
            this._ExternalDataBaseTabPage.ResumeLayout(false);
            this._ExternalDataBaseTabPage.PerformLayout();
            this._ImageAndWebTabPage.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this._ImageGroupBox.ResumeLayout(false);
            this._ImageGroupBox.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this._AddressesTabPage.ResumeLayout(false);
            this._InteractionAddressesTabPage.ResumeLayout(false);
            this._AttributesTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
