/*
 * Shows one organization in an editable dialog and writes back only the parts the user changed.
 * The constructor snapshots the organization's plain fields and its address and
 * interaction-address collections, loads the type list, then copies everything into the controls.
 * On OK the control values are written into the same Organization object and four dirty flags are
 * computed on the UI thread. A delegate is then started with BeginInvoke; its body marshals itself
 * back onto the UI thread, saves the dirty sections in a fixed order and records any failure in
 * _StoreFailed. The completion callback sets the dialog result from that flag and closes the form
 * on its own thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
// using PELMEDEX.ThinClient.PlugIn.Tracker.Properties;  // the plug-in's Resources class is in PELMEDEX.ThinClient.PlugIn.Tracker


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// Dialog for viewing and editing one organization. It records the initial values, fills the
	/// controls, and on OK stores only the dirty parts through an asynchronous delegate call, then
	/// closes itself from the completion callback.
	/// </summary>
	public class OrganizationPropertiesForm : Form
	{
        /// <summary>
		/// Initializes a new instance of the OrganizationPropertiesForm class.
		/// </summary>
		/// <param name="organizationDetails">The organization details.</param>
		public OrganizationPropertiesForm(OrganizationDetails organizationDetails)
		{
            // Runs first because every later step in the constructor reads or fills the controls
            // it creates.
            InitializeComponent();

			// Must be stored before AddRelatedInteractionsTab, which reads the organization id
			// from it.
			_OrganizationDetails = organizationDetails;
            AddRelatedInteractionsTab();
    		// The snapshot object has to exist before InitOriginalValues fills it; if the
    		// organization is null it simply keeps the defaults of a fresh Organization.
    		_OriginalOrganization = new Organization();
            InitOriginalValues();
            // Captures the address and interaction-address collections before the user can edit
            // anything, so the store methods can later tell which saved items were removed.
            InitOrigAddressAndInteractionAddressIds();

            // Types are loaded before UpdateUI because UpdateUI selects the combo item whose Id
            // equals the organization's type id; with an empty combo nothing could be selected.
            LoadOrganizationTypes();

            // Fills the controls, including the address list control that GetDefaultAddress and
            // the store methods read later.
            UpdateUI();
		}

        /// <summary>
        /// Gets the <see cref="OrganizationView"/> based on the <see cref="OrganizationDetails"/> data.
        /// </summary>
        /// <value>The <see cref="OrganizationView"/>.</value>
        public OrganizationView OrganizationView
        {
            // Builds a flat summary row (id, name, type text, city, state, country) for callers
            // that list organizations.
            get
            {
                try
                {
                    // Without details there is nothing to describe, so null is returned; a null
                    // Organization inside the details throws on the first read below and also ends
                    // as null through the catch.
                    if (_OrganizationDetails != null)
                    {
                        OrganizationView orgView = new OrganizationView();

                        // id
                        orgView.Id = _OrganizationDetails.Organization.OrganizationId;
                        // name
                        orgView.Name = _OrganizationDetails.Organization.Name;
                        // type
                        if (_OrganizationDetails.Organization.OrganizationTypeId.HasValue)
                        {
                            // Only a set type id is turned into display text; a missing one gives
                            // an empty string rather than null.
                            orgView.Type =
                                TrackerPlugIn.OrganizationTypeAsString(_OrganizationDetails.Organization.OrganizationTypeId.Value);
                        }
                        else
                        {
                            orgView.Type = string.Empty;
                        }

                        // get the default address
                        Address defaultAddress = GetDefaultAddress();

                        // city

                        // state

                        // country
                        if (defaultAddress != null)
                        {
                            // The place fields come from the address list control's current
                            // default entry, not from the loaded collection, so they follow
                            // whatever the list holds when the getter is read.
                            orgView.City = defaultAddress.City;
                            orgView.State = defaultAddress.State;
                            orgView.Country = defaultAddress.Country;
                        }
                        else
                        {
                            // With no default address the three place fields are empty strings, so
                            // a consumer never gets null for them.
                            orgView.City = string.Empty;
                            orgView.State = string.Empty;
                            orgView.Country = string.Empty;
                        }

                        return orgView;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch(Exception ex)
                {
                    // Any failure is logged and reported as null, the same value as the
                    // missing-details case, so callers cannot tell the two apart.
                    TraceTopics.TrackerPlugin.exception(ex, "Caught exception in OrgnizationView getter.");
                    return null;
                }
            }
        } // OrganizationView


        #region private methods


        /// <summary>
        /// Describes the InitOriginalValues method.
        /// </summary>
        private void InitOriginalValues()
        {
            // Copies the organization's plain fields into _OriginalOrganization; GetIsDirty later
            // compares these against the values written back from the controls.
            using (TraceTopics.TrackerPlugin.scope("InitOriginalValues"))
            {
                TraceTopics.TrackerPlugin.status("Saving the initial values of the organization.");

                // Note that we don't initialize as much stuff that doesn't relate to the "Organization" -
                // since we do way whole-sale replacements for that stuff we don't worry about it.
                if (_OrganizationDetails.Organization == null)
                {
                    // Returns without touching the snapshot, which then keeps the defaults of the
                    // Organization created in the constructor.
                    TraceTopics.TrackerPlugin.warning("NOT saving the initial values of the organization because _OrganizationDetails.Organization was null.");
                    return;
                }

                // Null and empty strings are both stored as string.Empty because
                // RetrieveOrganizationDataFromUI writes trimmed text box values, which are never
                // null. Example: a stored Name of null and an empty box give "" against "", so no
                // change is reported.
                _OriginalOrganization.ApplicationOrganizationId =
                    string.IsNullOrEmpty(_OrganizationDetails.Organization.ApplicationOrganizationId) ? string.Empty : _OrganizationDetails.Organization.ApplicationOrganizationId;
                _OriginalOrganization.ExternalId =
                    string.IsNullOrEmpty(_OrganizationDetails.Organization.ExternalId) ? string.Empty : _OrganizationDetails.Organization.ExternalId;
                _OriginalOrganization.ExternalSource =
                    string.IsNullOrEmpty(_OrganizationDetails.Organization.ExternalSource) ? string.Empty : _OrganizationDetails.Organization.ExternalSource;
                // Value fields are copied as they are; the nullable ones compare equal in
                // GetIsDirty when both sides are null.
                _OriginalOrganization.IsActive = _OrganizationDetails.Organization.IsActive;
                _OriginalOrganization.IsPrivate = _OrganizationDetails.Organization.IsPrivate;
                _OriginalOrganization.Name = string.IsNullOrEmpty(_OrganizationDetails.Organization.Name) ? string.Empty : _OrganizationDetails.Organization.Name;
                _OriginalOrganization.OrganizationTypeId = _OrganizationDetails.Organization.OrganizationTypeId;
                _OriginalOrganization.OwnerId = string.IsNullOrEmpty(_OrganizationDetails.Organization.OwnerId) ? string.Empty : _OrganizationDetails.Organization.OwnerId;
                _OriginalOrganization.SiteId = _OrganizationDetails.Organization.SiteId;
            }
        } // InitOriginalValues


        /// <summary>
        /// Describes the GetIsDirty method.
        /// </summary>
        private bool GetIsDirty()
        {
            // Reports whether any plain field differs from the snapshot. It must run after
            // RetrieveOrganizationDataFromUI, because it compares the organization object after
            // the control values have been written into it.
            using (TraceTopics.TrackerPlugin.scope("IsDirty"))
            {
                try
                {
                    // string checks
                    if (string.Compare(_OriginalOrganization.ApplicationOrganizationId,
                            _OrganizationDetails.Organization.ApplicationOrganizationId, false, CultureInfo.InvariantCulture) != 0
                        || string.Compare(_OriginalOrganization.ExternalId, _OrganizationDetails.Organization.ExternalId, false,
                            CultureInfo.InvariantCulture) != 0
                        || string.Compare(_OriginalOrganization.ExternalSource, _OrganizationDetails.Organization.ExternalSource, false,
                            CultureInfo.InvariantCulture) != 0 ||
                        string.Compare(_OriginalOrganization.Name, _OrganizationDetails.Organization.Name, false,
                            CultureInfo.InvariantCulture) != 0
                        || string.Compare(_OriginalOrganization.OwnerId, _OrganizationDetails.Organization.OwnerId, false,
                            CultureInfo.InvariantCulture) != 0)
                    {
                        // The comparisons are case-sensitive, so changing "acme" to "Acme" counts
                        // as a change and triggers a save.
                        return true;
                    }

                    // value type checks
                    if (_OriginalOrganization.OrganizationTypeId != _OrganizationDetails.Organization.OrganizationTypeId
                        || _OriginalOrganization.IsActive != _OrganizationDetails.Organization.IsActive
                        || _OriginalOrganization.IsPrivate != _OrganizationDetails.Organization.IsPrivate
                        || _OriginalOrganization.SiteId != _OrganizationDetails.Organization.SiteId)
                    {
                        // ModifyDateTime and Version are not compared, so they never make the form
                        // dirty.
                        return true;
                    }

                    return false;
                }
                catch (Exception ex)
                {
                    // Assuming dirty on failure means the general data is sent to Tracker rather
                    // than silently skipped.
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to determine the dirty state of the organization properties form.  Returning a value of true - which indicates a dirty state.");
                    return true;
                }
            }
        } // GetIsDirty


        /// <summary>
        /// Describes the RetrieveOrganizationDataFromUI method.
        /// </summary>
        private bool RetrieveOrganizationDataFromUI()
        {
            // Writes the control values straight into _OrganizationDetails.Organization, the same
            // object later passed to UpdateOrganization; only _OriginalOrganization keeps the old
            // values.
            using (TraceTopics.TrackerPlugin.scope("RetrieveOrganizationDataFromUI"))
            {
                try
                {
                    // Every text value is trimmed, so "  Acme " is stored as "Acme" and a box
                    // holding only spaces becomes an empty string.
                    _OrganizationDetails.Organization.ApplicationOrganizationId = _AppOrgIdTextBox.Text.Trim();
                    _OrganizationDetails.Organization.ExternalId = _ExternalIdTextBox.Text.Trim();
                    _OrganizationDetails.Organization.ExternalSource = _ExternalSourceTextBox.Text.Trim();
                    _OrganizationDetails.Organization.Name = _NameTextBox.Text.Trim();
                    _OrganizationDetails.Organization.OwnerId = _OwnerTextBox.Text.Trim();
                    // The check box has only two states, so a stored IsActive of null is written
                    // back as true or false here.
                    _OrganizationDetails.Organization.IsActive = _ActiveCheckBox.Checked;

                    // org type
                    if (_OrganizationTypeComboBox.SelectedIndex >= 0)
                    {
                        // The combo is a drop-down list filled by LoadOrganizationTypes, so the
                        // selected item is normally an OrganizationType.
                        OrganizationType selectedType = _OrganizationTypeComboBox.Items[_OrganizationTypeComboBox.SelectedIndex] as OrganizationType;

                        // With no selection, or an item of another type, the organization keeps
                        // its previous type id.
                        if (selectedType != null)
                        {
                            _OrganizationDetails.Organization.OrganizationTypeId = selectedType.Id;
                        }
                    }

                    // site id - allowed values are 0 to 2^31
                    long siteId;
                    // "42" sets the site id to 42; empty or non-numeric text sets it to null, so
                    // clearing the box clears the site id.
                    if (long.TryParse(_SiteIdTextBox.Text.Trim(), out siteId))
                    {
                        _OrganizationDetails.Organization.SiteId = siteId;
                    }
                    else
                    {
                        _OrganizationDetails.Organization.SiteId = null;
                    }

                    // A false result makes the OK handler show an error and stop before anything
                    // is sent to Tracker.
                    return true;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while retrieving the organization data from the UI controls.");
                    return false;
                }
            }
        } // RetrieveOrganizationDataFromUI


        /// <summary>
        /// Describes the StoreOrganizationDataToTracker method.
        /// </summary>
        private void StoreOrganizationDataToTracker(bool formDirty, bool addressesDirty, bool iAddressesDirty, bool attributesDirty)
        {
            // Started on a thread-pool thread through BeginInvoke in _OKButton_Click, with the
            // four flags already computed on the UI thread; each flag gates one section.
            using (TraceTopics.TrackerPlugin.scope("StoreOrganizationDataToTracker"))
            {
                // The save reads the list controls and shows message boxes owned by the form,
                // so it runs on the thread that created the form.
                if (InvokeRequired)
                {
                    // Invoke is synchronous: the pool thread waits here until the UI-thread run of
                    // this method finishes, so when the asynchronous call completes, _StoreFailed
                    // already holds the final outcome for StoreDataCompleted. While the save runs
                    // the UI thread is busy doing it.
                    Invoke(new StoreDataToTrackerDelegate(StoreOrganizationDataToTracker), formDirty, addressesDirty, iAddressesDirty, attributesDirty);
                    return;
                }

                // if one of the fields on the form are dirty, call the protocol method
                if (formDirty)
                {
                    // Sections run in a fixed order: general data, addresses, interaction
                    // addresses, attributes.
                    TraceTopics.TrackerPlugin.status("Organization general data has changed.  Saving organization general data changes.");
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Saving organization information to Tracker database.  Organization name: {} Organization Id: {}",
                                                 _OrganizationDetails.Organization.Name,
                                                 _OrganizationDetails.Organization.OrganizationId);

                        // The object passed here already holds the edited values written by
                        // RetrieveOrganizationDataFromUI.
                        TrackerPlugIn.TrackerUser.UpdateOrganization(_OrganizationDetails.Organization);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization general data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // The return stops the later sections. Sections already saved stay saved,
                        // and the callback closes the form with Abort.
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Organization general data has NOT changed.  NOT saving organization general data changes.");
                }

                // Addresses, interaction addresses and attributes are each gated by their own list
                // control's IsDirty flag, read when OK was clicked.
                if (addressesDirty)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Organization address data has changed.  Saving organization address changes.");
                        // StoreOrganizationAddressData catches failures of each single Tracker
                        // call itself, sets _StoreFailed and goes on; only exceptions raised while
                        // it builds its lists reach this catch, and those stop the remaining
                        // sections.
                        StoreOrganizationAddressData();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization address data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // As in the first section, returning skips every later section; earlier
                        // sections stay saved.
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Organization address data has NOT changed.  NOT saving organization address changes.");
                }

                if (iAddressesDirty)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Organization interaction address data has changed.  Saving organization interaction address changes.");
                        // Same split as for addresses: per-item call failures are handled inside,
                        // anything else lands here and stops the attribute section.
                        StoreOrganizationInteractionAddressData();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization interaction address data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Organization interaction address data has NOT changed.  NOT saving organization interaction address changes.");
                }

                if (attributesDirty)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Organization Tracker attribute data has changed.  Saving organization interaction Tracker attribute changes.");
                        // Attribute call failures are also handled per item inside, so this catch
                        // mainly sees errors raised while the method compares its lists.
                        StoreOrganizationTrackerAttributeData();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization attribute data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Organization Tracker attribute data has NOT changed.  NOT saving organization Tracker attribute changes.");
                }
            }
        } // StoreOrganizationDataToTracker


        /// <summary>
        /// Describes the StoreOrganizationAddressData method.
        /// </summary>
        private void StoreOrganizationAddressData()
        {
            // Compares the address list control with _OriginalAddresses by instance id and sends
            // adds, updates and deletes to Tracker. Example: originals with ids 5 and 7 and a list
            // holding 7 plus a new entry without a saved id give one add, an update of 7 and a
            // delete of 5.
            using (TraceTopics.TrackerPlugin.scope("StoreOrganizationAddressData"))
            {
                List<OrganizationAddress> addressesToDelete = new List<OrganizationAddress>();
                List<OrganizationAddress> addressesToAdd = new List<OrganizationAddress>();
                List<OrganizationAddress> addressesToUpdate = new List<OrganizationAddress> ();

                // check for deleted addresses
                foreach (OrganizationAddress origAddress in _OriginalAddresses)
                {
                    bool deleted = false;
                    long? origAddressInstanceId = origAddress.AddressInstanceId;
                    // An original without an instance id is compared as -1, so it only counts as
                    // still present if a listed address has InstanceId -1.
                    long addressInstanceId = origAddressInstanceId.HasValue ? origAddress.AddressInstanceId.Value : -1;

                    foreach (Address address in _AddressListControl.Addresses)
                    {
                        // The flag is set true when the original's id is still in the list; an
                        // original whose flag stays false is queued for deletion.
                        if (address.InstanceId == addressInstanceId)
                        {
                            // if we find it in the list it means it was not deleted -
                            // now we need to determine if it was changed, but we'll
                            // do that later
                            deleted = true;
                            break;
                        }
                    }

                    if (!deleted)
                    {
                        addressesToDelete.Add(origAddress);
                    }
                }

                // check for new or changed addresses
                foreach (Address address in _AddressListControl.Addresses)
                {
                    bool isNew = false;

                    foreach (OrganizationAddress orgAddress in _OriginalAddresses)
                    {
                        long? origOrgAddressInstanceId = orgAddress.AddressInstanceId;
                        // Null original ids never match here, so a listed address is paired only
                        // with a saved original; isNew becomes true on a match, and a listed
                        // address with no match is converted and queued as an add.
                        if (origOrgAddressInstanceId == address.InstanceId && origOrgAddressInstanceId != null)
                        {
                            isNew = true;

                            // update all the organization address properties with data from the dialog
                            orgAddress.City = address.City;
                            orgAddress.Country = address.Country;
                            orgAddress.AddressTypeId = address.AddressType.Id;
                            orgAddress.IsDefault = address.IsDefault;
                            orgAddress.IsDefaultAddressForIndividual = address.IsDefaultForIndividual;
                            orgAddress.IsDefaultAddressForLocation = address.IsDefaultForLocation;
                            orgAddress.State = address.State;
                            orgAddress.StreetAddress = address.StreetAddress;
                            orgAddress.Zip = address.Zip;

                            addressesToUpdate.Add(orgAddress);
                            break;
                        }
                    }

                    if (!isNew)
                    {
                        // AddressHelpers converts the dialog address into the Tracker form; the
                        // organization id is set on it just before the add call.
                        addressesToAdd.Add(AddressHelpers.AddressToOrganizationAddress(address));
                    }
                }

                // now process each individual collection
                // do the "add" operations first just in case?
                foreach (OrganizationAddress newAddress in addressesToAdd)
                {
                    // Each call has its own try, so one failed add sets _StoreFailed, shows a
                    // message and lets the loop continue; several failures give several message
                    // boxes.
                    try
                    {
                        // Ties the new address to this organization right before it is sent.
                        newAddress.OrganizationId = _OrganizationDetails.Organization.OrganizationId;
                        TrackerPlugIn.TrackerUser.AddOrganizationAddress(newAddress);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // now do updates
                foreach (OrganizationAddress updatedAddress in addressesToUpdate)
                {
                    try
                    {
                        // Updates go out after all adds and before any delete, with the same
                        // per-item failure handling.
                        TrackerPlugIn.TrackerUser.UpdateOrganizationAddress(updatedAddress);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // now do deletes
                foreach (OrganizationAddress deletedAddress in addressesToDelete)
                {
                    try
                    {
                        // An original without an instance id cannot be deleted by id and is
                        // skipped without a message.
                        if (deletedAddress.AddressInstanceId != null)
                        {
                            TrackerPlugIn.TrackerUser.DeleteOrganizationAddress(deletedAddress.AddressInstanceId.Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        } // StoreOrganizationAddressData


        /// <summary>
        /// Describes the StoreOrganizationInteractionAddressData method.
        /// </summary>
        private void StoreOrganizationInteractionAddressData()
        {
            // Same add, update and delete scheme as StoreOrganizationAddressData, applied to
            // interaction addresses matched by InteractionAddressInstanceId.
            using (TraceTopics.TrackerPlugin.scope("StoreOrganizationInteractionAddressData"))
            {
                List<OrganizationInteractionAddress> addressesToDelete = new List<OrganizationInteractionAddress>();
                List<OrganizationInteractionAddress> addressesToAdd = new List<OrganizationInteractionAddress>();
                List<OrganizationInteractionAddress> addressesToUpdate = new List<OrganizationInteractionAddress>();

                // check for deleted addresses
                foreach (OrganizationInteractionAddress origAddress in _OriginalInteractionAddresses)
                {
                    bool deleted = false;
                    long? origAddressInstanceId = origAddress.InteractionAddressInstanceId;
                    // A missing original id is compared as -1, exactly as for addresses.
                    long addressInstanceId = origAddressInstanceId.HasValue ? origAddress.InteractionAddressInstanceId.Value : -1;

                    foreach (InteractionAddress iAddress in _InteractionAddressListControl.InteractionAddresses)
                    {
                        // The flag becomes true when the original is still listed; originals left
                        // false are queued for deletion.
                        if (iAddress.InstanceId == addressInstanceId)
                        {
                            // if we find it in the list it means it was not deleted -
                            // now we need to determine if it was changed, but we'll
                            // do that later
                            deleted = true;
                            break;
                        }
                    }

                    if (!deleted)
                    {
                        addressesToDelete.Add(origAddress);
                    }
                }

                // check for new or changed addresses
                foreach (InteractionAddress iAddress in _InteractionAddressListControl.InteractionAddresses)
                {
                    bool isNew = false;

                    foreach (OrganizationInteractionAddress orgIAddress in _OriginalInteractionAddresses)
                    {
                        long? origOrgAddressInstanceId = orgIAddress.InteractionAddressInstanceId;
                        // A listed interaction address with no saved original match is converted
                        // and queued as an add.
                        if (origOrgAddressInstanceId == iAddress.InstanceId && origOrgAddressInstanceId != null)
                        {
                            isNew = true;

                            // update all the address properties with data from the dialog
                            if (iAddress.InteractionAddressType != null && iAddress.InteractionAddressType.Id != null)
                            {
                                orgIAddress.InteractionAddressTypeId = iAddress.InteractionAddressType.Id;
                            }
                            if (iAddress.InteractionAddressSubtype != null && iAddress.InteractionAddressSubtype.Id != null)
                            {
                                orgIAddress.InteractionAddressSubtypeId = iAddress.InteractionAddressSubtype.Id;
                            }
                            // The value and the three default flags are always copied, so each
                            // matched item is sent as an update even if unchanged.
                            orgIAddress.Value = iAddress.Value;
                            orgIAddress.IsDefault = iAddress.IsDefault;
                            orgIAddress.IsDefaultInteractionAddressForIndividual = iAddress.IsDefaultInteractionAddressForIndividual;
                            orgIAddress.IsDefaultInteractionAddressForLocation = iAddress.IsDefaultInteractionAddressForLocation;

                            addressesToUpdate.Add(orgIAddress);
                            break;
                        }
                    }

                    if (!isNew)
                    {
                        addressesToAdd.Add(AddressHelpers.InteractionAddressToOrganizationInteractionAddress(iAddress));
                    }
                }

                // now process each individual collection
                // do the "add" operations first just in case?
                foreach (OrganizationInteractionAddress newAddress in addressesToAdd)
                {
                    try
                    {
                        // Links the new interaction address to this organization right before the
                        // add call.
                        newAddress.OrganizationId = _OrganizationDetails.Organization.OrganizationId;
                        TrackerPlugIn.TrackerUser.AddOrganizationInteractionAddress(newAddress);
                    }
                    catch(Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // now do updates
                foreach (OrganizationInteractionAddress updatedAddress in addressesToUpdate)
                {
                    try
                    {
                        TrackerPlugIn.TrackerUser.UpdateOrganizationInteractionAddress(updatedAddress);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                // now do deletes
                foreach (OrganizationInteractionAddress deletedAddress in addressesToDelete)
                {
                    try
                    {
                        // An original without an interaction address instance id is skipped, since
                        // the delete call needs that id.
                        if (deletedAddress.InteractionAddressInstanceId != null)
                        {
                            TrackerPlugIn.TrackerUser.
                                DeleteOrganizationInteractionAddress(deletedAddress.InteractionAddressInstanceId.Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        } // StoreOrganizationInteractionAddressData


        /// <summary>
        /// Describes the StoreOrganizationTrackerAttributeData method.
        /// </summary>
        private void StoreOrganizationTrackerAttributeData()
        {
            // Attributes have no instance ids; they are matched by TrackerAttributeTypeId, and
            // every attribute in the control is sent through a single add-or-update call.
            using (TraceTopics.TrackerPlugin.scope("StoreOrganizationTrackerAttributeData"))
            {
                // All current attributes go into this list, so unchanged ones are written again as
                // well.
                List<TrackerAttribute> attrsToAddOrUpdate = new List<TrackerAttribute>();
                List<TrackerAttributeView> attrsToDelete = new List<TrackerAttributeView>();

                // get default ones
                attrsToAddOrUpdate.AddRange(_AttributeListControl.Attributes);

                // look for ones that have been deleted
                foreach (TrackerAttributeView origAttr in _OrganizationDetails.OrganizationTrackerAttributeViews)
                {
                    // The inner loop does not stop at a match; the flag becomes true if any listed
                    // attribute has the same type id. Example: originals of types 3 and 8 and a
                    // list holding 8 delete type 3 and add or update type 8.
                    bool deleted = false;

                    foreach (TrackerAttribute attr in _AttributeListControl.Attributes)
                    {
                        if (origAttr.TrackerAttributeTypeId == attr.TrackerAttributeTypeId)
                        {
                            deleted = true;
                        }
                    }

                    if (!deleted)
                    {
                        attrsToDelete.Add(origAttr);
                    }
                }

                // now store them
                foreach (TrackerAttribute attrToAddOrUpdate in attrsToAddOrUpdate)
                {
                    try
                    {
                        // Points each attribute at this organization before it is sent.
                        attrToAddOrUpdate.TrackerEntityId = _OrganizationDetails.Organization.OrganizationId;
                        TrackerPlugIn.TrackerUser.AddUpdateOrganizationTrackerAttribute(attrToAddOrUpdate);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }

                foreach (TrackerAttributeView attrToDelete in attrsToDelete)
                {
                    try
                    {
                        // A view without a type id becomes -1 and the check below skips it;
                        // deletion is by organization id and type id.
                        long typeId = attrToDelete.TrackerAttributeTypeId.HasValue ? attrToDelete.TrackerAttributeTypeId.Value : -1;
                        if (typeId >= 0)
                        {
                            TrackerPlugIn.TrackerUser.DeleteOrganizationTrackerAttribute(
                                _OrganizationDetails.Organization.OrganizationId, typeId);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to save the organization data.");
                        _StoreFailed = true;
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        } // StoreOrganizationTrackerAttributeData


        /// <summary>
        /// Describes the UpdateUI method.
        /// </summary>
        private void UpdateUI()
        {
            // Copies the organization, its addresses, interaction addresses, attributes and
            // locations into the controls.
            using (TraceTopics.TrackerPlugin.scope("UpdateUI"))
            {
                try
                {
                    // if calling thread is not the one in which this Control was created,
                    //  invoke UpdateUI
                    if (InvokeRequired)
                    {
                        TraceTopics.TrackerPlugin.status("Invoke is required in OrganizationPropertiesForm.UpdateUI().  Invoking now.");
                        // BeginInvoke queues the call and returns at once, so when called off the
                        // UI thread the controls are filled later, after this call has returned.
                        BeginInvoke((MethodInvoker)UpdateUI);
                        return;
                    }

                    // Null strings assigned to the text boxes show as empty boxes, and a null site
                    // id gives an empty box, which RetrieveOrganizationDataFromUI turns back into
                    // null.
                    TraceTopics.TrackerPlugin.status("Invoke is NOT required in OrganizationPropertiesForm.UpdateUI().  Updating UI now.");

                    // update the forms title
                    Text = string.Format(CultureInfo.CurrentCulture, Resources.OrganizationPropertiesTitleText,
                                         _OrganizationDetails.Organization.Name);

                    // name
                    _NameTextBox.Text = _OrganizationDetails.Organization.Name;

                    // work group
                    _OwnerTextBox.Text = _OrganizationDetails.Organization.OwnerId;

                    // site id
                    _SiteIdTextBox.Text = _OrganizationDetails.Organization.SiteId != null
                                 ? _OrganizationDetails.Organization.SiteId.Value.ToString()
                                 : string.Empty;

                    // application org id
                    _AppOrgIdTextBox.Text = _OrganizationDetails.Organization.ApplicationOrganizationId;

                    // external id
                    _ExternalIdTextBox.Text = _OrganizationDetails.Organization.ExternalId;

                    // external source
                    _ExternalSourceTextBox.Text = _OrganizationDetails.Organization.ExternalSource;

                    // is active
                    _ActiveCheckBox.Checked = _OrganizationDetails.Organization.IsActive ?? false;

                    // organization type
                    foreach (OrganizationType type in _OrganizationTypeComboBox.Items)
                    {
                        // When no item's Id equals the stored type id, the first item selected by
                        // LoadOrganizationTypes stays selected.
                        if (type.Id == _OrganizationDetails.Organization.OrganizationTypeId)
                        {
                            _OrganizationTypeComboBox.SelectedItem = type;
                            break;
                        }
                    }

                    // date modified
                    // the details have the most recent values, so use that
                    if (_OrganizationDetails.Organization.ModifyDateTime != null)
                    {
                        // "g" is the general short date and short time pattern of the current
                        // culture.
                        _DateModifiedStatusLabel.Text =
                            _OrganizationDetails.Organization.ModifyDateTime.Value.ToString("g", CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        // A missing modify time or version shows the localized Unknown text
                        // instead.
                        _DateModifiedStatusLabel.Text = Resources.Unknown;
                    }

                    // version
                    if (_OrganizationDetails.Organization.Version != null)
                    {
                        _VersionStatusLabel.Text = _OrganizationDetails.Organization.Version.Value.ToString();
                    }
                    else
                    {
                        _VersionStatusLabel.Text = Resources.Unknown;
                    }

                    // locations
                    _LocationListControl.Organization = _OrganizationDetails.Organization;
                    // Locations are only handed to their list control; none of the save sections
                    // in this form writes them.
                    _LocationListControl.Locations = _OrganizationDetails.LocationViews;

                    // addresses
                    Collection<Address> addresses = new Collection<Address>();
                    // Each saved address is converted for the list control; the store methods
                    // later match the control's InstanceId against the original AddressInstanceId.
                    foreach (OrganizationAddress orgAddress in _OrganizationDetails.OrganizationAddresses)
                    {
                        Address address = AddressHelpers.OrganizationAddressToAddress(orgAddress);
                        addresses.Add(address);
                    }
                    _AddressListControl.AddAddresses(addresses);

                    // interaction addresses
                    Collection<InteractionAddress> iAddresses = new Collection<InteractionAddress>();
                    foreach (OrganizationInteractionAddress orgIAddress in _OrganizationDetails.OrganizationInteractionAddresses)
                    {
                        InteractionAddress iAddress = AddressHelpers.OrganizationInteractionAddressToInteractionAddress(orgIAddress);
                        iAddresses.Add(iAddress);
                    }
                    // Interaction addresses are converted the same way; attributes are passed to
                    // their control as views without conversion.
                    _InteractionAddressListControl.AddInteractionAddresses(iAddresses);

                    // attributes
                    _AttributeListControl.AddAttributes(_OrganizationDetails.OrganizationTrackerAttributeViews);
                }
                catch (Exception ex)
                {
                    // A fill failure is reported, but the form stays open with whatever had been
                    // filled so far.
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to update the organization properties form UI.");
                    LocalizedMessageBox.Show(this, Resources.ErrorLoadingOrganizationFormData,
                        Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        } // UpdateUI


        /// <summary>
        /// Describes the InitOrigAddressAndInteractionAddressIds method.
        /// </summary>
        private void InitOrigAddressAndInteractionAddressIds()
        {
            // Keeps the saved addresses and interaction addresses so the store methods can find
            // entries the user removed.
            using (TraceTopics.TrackerPlugin.scope("InitOrigAddressAndInteractionAddressIds"))
            {
                // Note that we don't initialize as much stuff that doesn't relate to the "Organization" -
                // since we do way whole-sale replacements for that stuff we don't worry about it.  However,
                // we do keep around the orignal values for addresses and interaction addresses so that we
                // can know if items were deleted
                _OriginalAddresses = new Collection<OrganizationAddress>();
                // Both collections are created before the null check, so the store methods iterate
                // empty collections rather than null ones.
                _OriginalInteractionAddresses = new Collection<OrganizationInteractionAddress>();

                if (_OrganizationDetails.Organization == null)
                {
                    TraceTopics.TrackerPlugin.warning("NOT saving the initial InteractionAddresses and Addresses because _OrganizationDetails.Organization was null.");
                    return;
                }

                // Each entry is added to the snapshot; matching later is by instance id.
                foreach (OrganizationAddress address in _OrganizationDetails.OrganizationAddresses)
                {
                    _OriginalAddresses.Add(address);
                }
                foreach (OrganizationInteractionAddress iAddress in _OrganizationDetails.OrganizationInteractionAddresses)
                {
                    _OriginalInteractionAddresses.Add(iAddress);
                }
            }
        } // InitOrigAddressAndInteractionAddressIds


        /// <summary>
        /// Returns the first address in the list control's current order whose IsDefault is set, or
        /// null when none is.
        /// </summary>
        private Address GetDefaultAddress()
        { 
            using (TraceTopics.TrackerPlugin.scope("GetDefaultAddress"))
            {
	    		foreach (Address address in _AddressListControl.Addresses)
	    		{
	    		    if (address.IsDefault)
	    		    {
	    		        return address;
	    		    }
	    		}
            }

            return null;
        }


        /// <summary>
        /// Describes the IsDataValid method.
        /// </summary>
        private bool IsDataValid()
        {
            // check for minimum information
            using (TraceTopics.TrackerPlugin.scope("IsDataValid"))
            {
                // name is required
                if (string.IsNullOrEmpty(_NameTextBox.Text.Trim()))
                {
                    // The name is the only required field; a name of only spaces trims to empty
                    // and fails.
                    TraceTopics.TrackerPlugin.status("Organization Name is null or empty.  Data is not valid and will not be stored to Tracker.");
                    LocalizedMessageBox.Show(this, Resources.WarningOrganizationPropertiesMinimumDataNotSet,
                                    Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Moves focus to the name box so the user can type it at once.
                    _NameTextBox.Focus();
                    // The OK handler reacts to false by setting DialogResult to None, which keeps
                    // the dialog open.
                    return false;
                }

                return true;
            }
        } // IsDataValid


        /// <summary>
        /// Describes the StoreDataCompleted method.
        /// </summary>
        private void StoreDataCompleted(IAsyncResult result)
        {
            // Runs as the AsyncCallback of the BeginInvoke in _OKButton_Click, on a thread-pool
            // thread.
            using (TraceTopics.TrackerPlugin.scope("StoreDataCompleted"))
            {
                // AsyncState is the delegate passed as the last BeginInvoke argument, so the same
                // delegate can end its own call.
                StoreDataToTrackerDelegate aDelegate = result.AsyncState as StoreDataToTrackerDelegate;
                if (aDelegate != null)
                {
                    TraceTopics.TrackerPlugin.status("Calling EndInvoke on StoreDataToTrackerDelegate.");
                    // EndInvoke completes the asynchronous call and rethrows an exception that
                    // escaped the delegate body.
                    aDelegate.EndInvoke(result);
                }

                // _StoreFailed is only ever set to true in this class, so a failure in any section
                // leads to Abort.
                if (_StoreFailed)
                {
                    TraceTopics.TrackerPlugin.warning("Storage of organization data to Tracker did not complete successfully.  Closing the organization properties form.");
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Storage of organization data to Tracker completed successfully.  Closing the organization properties form.");
                }

                // The callback runs on a thread-pool thread, so the form is closed on its own thread.
                BeginInvoke((MethodInvoker)delegate
                {
                    // Abort signals a failed or partial save to the caller; OK signals that every
                    // dirty section was stored.
                    DialogResult = _StoreFailed ? DialogResult.Abort : DialogResult.OK;
                    Close();
                });
            }
        } // StoreDataCompleted


        /// <summary>
        /// Describes the LoadOrganizationTypes method.
        /// </summary>
        private void LoadOrganizationTypes()
        {
            // Fills the type combo from TrackerPlugIn.OrganizationTypes; it must run before
            // UpdateUI selects the organization's type.
            using(TraceTopics.TrackerPlugin.scope("LoadOrganizationTypes"))
            {
                try
                {
                    Collection<OrganizationType> orgTypes = TrackerPlugIn.OrganizationTypes;

                    // add org types to combo box, and set display member
                    foreach (OrganizationType orgType in orgTypes)
                    {
                        _OrganizationTypeComboBox.Items.Add(orgType);
                        // DisplayMember makes the combo show each type's Name property; it is set
                        // on each pass, always to the same value.
                        _OrganizationTypeComboBox.DisplayMember = "Name";
                    }

                    // select in first item in combo box on load
                    if (_OrganizationTypeComboBox.Items.Count > 0)
                    {
                       // Picks the first type as the default; UpdateUI replaces it when the
                       // organization's type id matches an item.
                       _OrganizationTypeComboBox.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Closing organization properties form because an exception was caught while loading the OrganizationTypes into the dropdown.");
                    LocalizedMessageBox.Show(this, Resources.ErrorCouldNotLoadOrganizationTypesNonWizard, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Runs from the constructor, so a failure here ends the dialog with Cancel
                    // before it is used.
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            } // using
        } // LoadOrganizationTypes


        #region EventHandlers


        /// <summary>
        /// Order: check rights, settle default addresses, validate the name, write controls into
        /// the organization, then start the background save with the dirty flags.
        /// </summary>
        private void _OKButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_OKButton_Click"))
            {
                // if the current user doesn't have the required rights
                // to perform this operation - take no action
                if (!TrackerPlugIn.TrackerRights.CanUpdateOrganizations && !TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration)
                {
                    // Returns before any control is read or anything is sent to Tracker.
                    TraceTopics.TrackerPlugin.status("User does not have access right to modify an organization.  Skipping data storage.");
                    return;
                }

                // fixup default addresses if needed
                _AddressListControl.VerifyDefaultAddress();
                // Runs before the save reads the address lists, so their default flags are settled
                // first.
                _InteractionAddressListControl.VerifyDefaultInteractionAddress();

                // verify minimum information has been filled out on the form
                if (!IsDataValid())
                {
                    TraceTopics.TrackerPlugin.warning("Canceling save organization operation because IsTextBoxDataValid() returned false.");
                    // The button's OK result is replaced with None so the dialog stays open for
                    // the user to enter a name.
                    DialogResult = DialogResult.None;
                    return;
                }

                // save the data from the form
                if (RetrieveOrganizationDataFromUI() == false)
                {
                    // Nothing has been sent to Tracker at this point, since the dirty check and
                    // save come after this step.
                    LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TraceTopics.TrackerPlugin.error("Not storing organization data to Tracker because RetrieveOrganizationDataFromUI() returned false.");
                    return;
                }

                // store data to Tracker - but only if the data has changed
                // explicit null checks to prevent warnings in following code
                if (_OrganizationDetails != null  && _OrganizationDetails.Organization != null)
                {
                    // _OKButton has DialogResult.OK, so clicking it would close the dialog as soon
                    // as this handler returns. Resetting it to None keeps the form open while the
                    // background save runs; StoreDataCompleted sets the result and closes it afterwards.
                    DialogResult = DialogResult.None;

                    try
                    {
                        // The wait cursor stays up until the completion callback closes the form.
                        Cursor = Cursors.WaitCursor;

                        // store the organization object in Tracker - through an asynchronous call whose work is marshalled to the UI thread
                        StoreDataToTrackerDelegate aDelegate = StoreOrganizationDataToTracker;
                        // The arguments are evaluated here on the UI thread, in order, after
                        // RetrieveOrganizationDataFromUI has written the controls into the
                        // organization; the last argument is returned as AsyncState. Example: only
                        // the name changed gives (true, false, false, false), so only
                        // UpdateOrganization is called.
                        aDelegate.BeginInvoke(GetIsDirty(), _AddressListControl.IsDirty, _InteractionAddressListControl.IsDirty, _AttributeListControl.IsDirty,
                                              StoreDataCompleted, aDelegate);
                    }
                    catch (Exception ex)
                    {
                        // This catch only sees failures to start the call; errors during the save
                        // are recorded in _StoreFailed or rethrown at EndInvoke.
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception during the background execution of StoreOrganizationDataToTracker().");
                        LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        DialogResult = DialogResult.Abort;
                        Close();
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.warning("Not saving organization data because _OrganizationDetails or _OrganizationDetails.Organization was null.");
                    LocalizedMessageBox.Show(this, Resources.ErrorSavingOrganization,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Abort tells the caller that nothing was saved because the details were
                    // missing.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
        } // _OKButton_Click


        private void OrganizationPropertiesForm_Load(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("OrganizationPropertiesForm_Load"))
            {
                try
                {
                    // Either right makes the form editable, the same test the OK handler uses
                    // before saving.
                    bool canModify = TrackerPlugIn.TrackerRights.CanUpdateOrganizations || TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration;
                    TraceTopics.TrackerPlugin.status("The Enabled property of the controls on the organization properties form will be set to {}.", canModify);
                    _NameTextBox.Enabled = canModify;
                    _OwnerTextBox.Enabled = canModify;
                    _SiteIdTextBox.Enabled = canModify;
                    _AppOrgIdTextBox.Enabled = canModify;
                    _ExternalIdTextBox.Enabled = canModify;
                    _ExternalSourceTextBox.Enabled = canModify;
                    _ActiveCheckBox.Enabled = canModify;
                    _OrganizationTypeComboBox.Enabled = canModify;
                    _AddressListControl.Enabled = canModify;
                    _InteractionAddressListControl.Enabled = canModify;
                    _AttributeListControl.Enabled = canModify;
                    _LocationListControl.Enabled = canModify;
                    // The read-only text names the current user and is visible only when editing
                    // is not allowed.
                    _ReadOnlyStatusLabel.Text = (string.Format(Resources.OrganizationPropertiesReadOnly, ConnManager.User));
                    _ReadOnlyStatusLabel.Visible = !canModify;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while setting the read-only state of the OrganizationPropertiesForm.");
                    LocalizedMessageBox.Show(this, Resources.ErrorLoadingOrganizationFormData,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // With the OK button disabled the form can only be left through Cancel, which
                    // saves nothing.
                    _OKButton.Enabled = false;
                }
            }
        } // OrganizationPropertiesForm_Load


        #endregion


        #endregion private methods


        #region controls

        /// <summary>
        /// Disposes the components container when disposing and when it exists, then lets the base
        /// Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the Interactions tab: the organization's related interactions.
        /// </summary>
        private void AddRelatedInteractionsTab()
        {
            // Adds the related-interactions tab to the tab control; it reads
            // _OrganizationDetails.Organization, so both must be set before this runs.
            var control = TrackerPlugIn.AddRelatedInteractionsTab(_TabControl);
            // A null result leaves nothing to set up, and the organization id is not passed on.
            if (control != null)
                control.InitilizeWithOrganization(_OrganizationDetails.Organization.OrganizationId);
        }

        /// <summary>
        /// Creates the controls and applies their localized layout from the form's resources. The
        /// site id box accepts only unsigned integers and shows its error text for 3000
        /// milliseconds. OK carries DialogResult OK and the click handler; Cancel carries
        /// DialogResult Cancel and has no handler, so it closes without saving. The type combo is a
        /// drop-down list, the attribute list works in organization mode, and the Load handler sets
        /// the read-only state.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OrganizationPropertiesForm));
            label1 = new Label();
            _NameTextBox = new TextBox();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            label6 = new Label();
            _OwnerTextBox = new TextBox();
            _SiteIdTextBox = new NumericTextBox();
            _ExternalIdTextBox = new TextBox();
            _ExternalSourceTextBox = new TextBox();
            _AppOrgIdTextBox = new TextBox();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            _DateModifiedStatusLabel = new ToolStripStatusLabel();
            toolstripStatusLabel2 = new ToolStripStatusLabel();
            _VersionStatusLabel = new ToolStripStatusLabel();
            _ReadOnlyStatusLabel = new ToolStripStatusLabel();
            _TabControl = new TabControl();
            _LocationsTabPage = new TabPage();
            _AddressesTabPage = new TabPage();
            _InteractionAddressesTabPage = new TabPage();
            _AttributesTabPage = new TabPage();
            _OKButton = new Button();
            _CancelButton = new Button();
            _OrganizationTypeComboBox = new ComboBox();
            label7 = new Label();
            _ActiveCheckBox = new CheckBox();
            _LocationListControl = new LocationListControl();
            _AddressListControl = new AddressListControl();
            _InteractionAddressListControl = new InteractionAddressListControl();
            _AttributeListControl = new AttributeListControl();
            statusStrip1.SuspendLayout();
            _TabControl.SuspendLayout();
            _LocationsTabPage.SuspendLayout();
            _AddressesTabPage.SuspendLayout();
            _InteractionAddressesTabPage.SuspendLayout();
            _AttributesTabPage.SuspendLayout();
            SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // _NameTextBox
            //
            resources.ApplyResources(_NameTextBox, "_NameTextBox");
            _NameTextBox.Name = "_NameTextBox";
            //
            // label2
            //
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //
            // label3
            //
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            //
            // label4
            //
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            //
            // label5
            //
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            //
            // label6
            //
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            //
            // _OwnerTextBox
            //
            resources.ApplyResources(_OwnerTextBox, "_OwnerTextBox");
            _OwnerTextBox.Name = "_OwnerTextBox";
            //
            // _SiteIdTextBox
            //
            _SiteIdTextBox.AutoShowErrorString = true;
            _SiteIdTextBox.ErrorMessageDisplayDuration = 3000;
            _SiteIdTextBox.ErrorString = "Enter a value between 0 and 2147483647.";
            resources.ApplyResources(_SiteIdTextBox, "_SiteIdTextBox");
            _SiteIdTextBox.Mode = NumericTextBoxMode.UnsignedIntegerGreaterThanZero;
            _SiteIdTextBox.Name = "_SiteIdTextBox";
            //
            // _ExternalIdTextBox
            //
            resources.ApplyResources(_ExternalIdTextBox, "_ExternalIdTextBox");
            _ExternalIdTextBox.Name = "_ExternalIdTextBox";
            //
            // _ExternalSourceTextBox
            //
            resources.ApplyResources(_ExternalSourceTextBox, "_ExternalSourceTextBox");
            _ExternalSourceTextBox.Name = "_ExternalSourceTextBox";
            //
            // _AppOrgIdTextBox
            //
            resources.ApplyResources(_AppOrgIdTextBox, "_AppOrgIdTextBox");
            _AppOrgIdTextBox.Name = "_AppOrgIdTextBox";
            //
            // statusStrip1
            //
            statusStrip1.Items.AddRange(new ToolStripItem[] {
            toolStripStatusLabel1,
            _DateModifiedStatusLabel,
            toolstripStatusLabel2,
            _VersionStatusLabel,
            _ReadOnlyStatusLabel});
            resources.ApplyResources(statusStrip1, "statusStrip1");
            statusStrip1.Name = "statusStrip1";
            //
            // toolStripStatusLabel1
            //
            resources.ApplyResources(toolStripStatusLabel1, "toolStripStatusLabel1");
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            //
            // _DateModifiedStatusLabel
            //
            _DateModifiedStatusLabel.Name = "_DateModifiedStatusLabel";
            resources.ApplyResources(_DateModifiedStatusLabel, "_DateModifiedStatusLabel");
            //
            // toolstripStatusLabel2
            //
            resources.ApplyResources(toolstripStatusLabel2, "toolstripStatusLabel2");
            toolstripStatusLabel2.Name = "toolstripStatusLabel2";
            toolstripStatusLabel2.Padding = new Padding(20, 0, 0, 0);
            //
            // _VersionStatusLabel
            //
            _VersionStatusLabel.Name = "_VersionStatusLabel";
            resources.ApplyResources(_VersionStatusLabel, "_VersionStatusLabel");
            //
            // _ReadOnlyStatusLabel
            //
            _ReadOnlyStatusLabel.Name = "_ReadOnlyStatusLabel";
            _ReadOnlyStatusLabel.Padding = new Padding(30, 0, 0, 0);
            resources.ApplyResources(_ReadOnlyStatusLabel, "_ReadOnlyStatusLabel");
            //
            // _TabControl
            //
            resources.ApplyResources(_TabControl, "_TabControl");
            _TabControl.Controls.Add(_LocationsTabPage);
            _TabControl.Controls.Add(_AddressesTabPage);
            _TabControl.Controls.Add(_InteractionAddressesTabPage);
            _TabControl.Controls.Add(_AttributesTabPage);
            _TabControl.Name = "_TabControl";
            _TabControl.SelectedIndex = 0;
            //
            // _LocationsTabPage
            //
            _LocationsTabPage.Controls.Add(_LocationListControl);
            resources.ApplyResources(_LocationsTabPage, "_LocationsTabPage");
            _LocationsTabPage.Name = "_LocationsTabPage";
            _LocationsTabPage.UseVisualStyleBackColor = true;
            //
            // _AddressesTabPage
            //
            _AddressesTabPage.Controls.Add(_AddressListControl);
            resources.ApplyResources(_AddressesTabPage, "_AddressesTabPage");
            _AddressesTabPage.Name = "_AddressesTabPage";
            _AddressesTabPage.UseVisualStyleBackColor = true;
            //
            // _InteractionAddressesTabPage
            //
            _InteractionAddressesTabPage.Controls.Add(_InteractionAddressListControl);
            resources.ApplyResources(_InteractionAddressesTabPage, "_InteractionAddressesTabPage");
            _InteractionAddressesTabPage.Name = "_InteractionAddressesTabPage";
            _InteractionAddressesTabPage.UseVisualStyleBackColor = true;
            //
            // _AttributesTabPage
            //
            _AttributesTabPage.Controls.Add(_AttributeListControl);
            resources.ApplyResources(_AttributesTabPage, "_AttributesTabPage");
            _AttributesTabPage.Name = "_AttributesTabPage";
            _AttributesTabPage.UseVisualStyleBackColor = true;
            //
            // _OKButton
            //
            resources.ApplyResources(_OKButton, "_OKButton");
            _OKButton.DialogResult = DialogResult.OK;
            _OKButton.Name = "_OKButton";
            _OKButton.UseVisualStyleBackColor = true;
            _OKButton.Click += _OKButton_Click;
            //
            // _CancelButton
            //
            resources.ApplyResources(_CancelButton, "_CancelButton");
            _CancelButton.DialogResult = DialogResult.Cancel;
            _CancelButton.Name = "_CancelButton";
            _CancelButton.UseVisualStyleBackColor = true;
            //
            // _OrganizationTypeComboBox
            //
            resources.ApplyResources(_OrganizationTypeComboBox, "_OrganizationTypeComboBox");
            _OrganizationTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _OrganizationTypeComboBox.FormattingEnabled = true;
            _OrganizationTypeComboBox.Name = "_OrganizationTypeComboBox";
            //
            // label7
            //
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            //
            // _ActiveCheckBox
            //
            resources.ApplyResources(_ActiveCheckBox, "_ActiveCheckBox");
            _ActiveCheckBox.Name = "_ActiveCheckBox";
            _ActiveCheckBox.UseVisualStyleBackColor = true;
            //
            // _LocationListControl
            //
            resources.ApplyResources(_LocationListControl, "_LocationListControl");
            _LocationListControl.Name = "_LocationListControl";
            _LocationListControl.Organization = null;
            //
            // _AddressListControl
            //
            resources.ApplyResources(_AddressListControl, "_AddressListControl");
            _AddressListControl.Name = "_AddressListControl";
            //
            // _InteractionAddressListControl
            //
            resources.ApplyResources(_InteractionAddressListControl, "_InteractionAddressListControl");
            _InteractionAddressListControl.Name = "_InteractionAddressListControl";
            //
            // _AttributeListControl
            //
            _AttributeListControl.AppliesToMode = AppliesToTypes.Organization;
            resources.ApplyResources(_AttributeListControl, "_AttributeListControl");
            _AttributeListControl.Name = "_AttributeListControl";
            //
            // OrganizationPropertiesForm
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_ActiveCheckBox);
            Controls.Add(label7);
            Controls.Add(_OrganizationTypeComboBox);
            Controls.Add(_CancelButton);
            Controls.Add(_OKButton);
            Controls.Add(_TabControl);
            Controls.Add(statusStrip1);
            Controls.Add(_AppOrgIdTextBox);
            Controls.Add(_ExternalSourceTextBox);
            Controls.Add(_ExternalIdTextBox);
            Controls.Add(_SiteIdTextBox);
            Controls.Add(_OwnerTextBox);
            Controls.Add(label6);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(_NameTextBox);
            Controls.Add(label1);
            Name = "OrganizationPropertiesForm";
            Load += OrganizationPropertiesForm_Load;
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            _TabControl.ResumeLayout(false);
            _LocationsTabPage.ResumeLayout(false);
            _AddressesTabPage.ResumeLayout(false);
            _InteractionAddressesTabPage.ResumeLayout(false);
            _AttributesTabPage.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Container disposed by Dispose when present.
        /// </summary>
        private IContainer components;
        private Label label1;
        private TextBox _NameTextBox;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox _OwnerTextBox;
        /// <summary>
        /// Numeric box for the site id; RetrieveOrganizationDataFromUI still parses its text and
        /// treats unparsable or empty text as no site id.
        /// </summary>
        private NumericTextBox _SiteIdTextBox;
        private TextBox _ExternalIdTextBox;
        private TextBox _ExternalSourceTextBox;
        private TextBox _AppOrgIdTextBox;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolstripStatusLabel2;
        private ToolStripStatusLabel _VersionStatusLabel;
        private TabControl _TabControl;
        private TabPage _LocationsTabPage;
        private TabPage _AddressesTabPage;
        private TabPage _InteractionAddressesTabPage;
        private TabPage _AttributesTabPage;
        /// <summary>
        /// Holds the edited addresses; read for the default address, the dirty flag and the add,
        /// update and delete diff.
        /// </summary>
        private AddressListControl _AddressListControl;
        private InteractionAddressListControl _InteractionAddressListControl;
        /// <summary>
        /// Holds the edited attributes; every entry in it is sent through add-or-update when
        /// attributes are dirty.
        /// </summary>
        private AttributeListControl _AttributeListControl;
        private LocationListControl _LocationListControl;
        /// <summary>
        /// Carries DialogResult OK, which _OKButton_Click resets to None whenever the form must
        /// stay open.
        /// </summary>
        private Button _OKButton;
        /// <summary>
        /// Closes the dialog with Cancel without saving anything.
        /// </summary>
        private Button _CancelButton;
        private ToolStripStatusLabel _DateModifiedStatusLabel;
        /// <summary>
        /// Filled with OrganizationType items; the selected item's Id becomes the organization's
        /// type id on OK.
        /// </summary>
        private ComboBox _OrganizationTypeComboBox;
        private Label label7;
        private CheckBox _ActiveCheckBox;
        /// <summary>
        /// Shown only when the user may not change organizations.
        /// </summary>
        private ToolStripStatusLabel _ReadOnlyStatusLabel;

        #endregion

        private delegate bool BoolReturnDelegate();
    	/// <summary>
    	/// Matches StoreOrganizationDataToTracker; used both to start the save with BeginInvoke and
    	/// to marshal it back with Invoke.
    	/// </summary>
    	private delegate void StoreDataToTrackerDelegate(bool formDirty, bool addressesDirty, bool iAddressesDirty, bool attributesDirty);

        #region private members

	    /// <summary>
	    /// The organization being edited; its Organization object is overwritten from the controls
	    /// on OK and then sent to Tracker.
	    /// </summary>
	    private OrganizationDetails _OrganizationDetails;
	    /// <summary>
	    /// Snapshot of the plain fields taken at construction, with null strings stored as empty
	    /// strings.
	    /// </summary>
	    private Organization _OriginalOrganization;
        /// <summary>
        /// Addresses as loaded, used to find removed ones; matched originals are also overwritten
        /// and sent as updates.
        /// </summary>
        private Collection<OrganizationAddress> _OriginalAddresses;
	    /// <summary>
	    /// Interaction addresses as loaded, used the same way as the address snapshot.
	    /// </summary>
	    private Collection<OrganizationInteractionAddress> _OriginalInteractionAddresses;
	    /// <summary>
	    /// Starts false, is set true by any failed Tracker call, is never reset, and decides
	    /// between Abort and OK in StoreDataCompleted.
	    /// </summary>
	    private bool _StoreFailed;

        #endregion private members
	}
}
