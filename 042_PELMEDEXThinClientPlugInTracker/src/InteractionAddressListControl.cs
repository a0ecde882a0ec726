/*
 * Shows and edits interaction addresses in a checkbox list view where the one checked row marks
 * the default, and raises events when the business phone, fax or email address is added, changed
 * or removed. Callers load rows with AddInteractionAddresses or AddBusinessInteractionAddress;
 * users add, edit and delete through buttons or keys that open InteractionAddressPropertiesForm.
 * Each row's Tag holds the same InteractionAddress object stored in _InteractionAddresses, so
 * every add and remove must touch both. Placing a check mark raises ItemChecked, which moves
 * _LastCheckedItem, unchecks the old default and fires business change events, guarded by
 * _LoadingData and _ChangingItemCheckState.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
// using PELMEDEX.ThinClient.Common.Diagnostics;  // binds nothing in the tree
using PELMEDEX.ThinClient.MainForm;
// using PELMEDEX.ThinClient.PlugIn.ThinClientPlugInSocket;  // binds nothing in the tree
using PELMEDEX.ThinClient.Interactions;
// using PELMEDEX.ThinClient.Directory.Individual;  // binds nothing in the tree
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Tracker;
// using PELMEDEX.ThinClient.PlugIn.Tracker.UI.Forms;  // binds nothing in the tree
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// This class provides the user interface for allowing and editing a list of interaction addresss.
    /// </summary>
    public partial class InteractionAddressListControl : UserControl
    {
        #region - Events -

        #region - OnBusinessPhoneChanged -

        /// <summary>
        /// Fires when the business phone is changed.
        /// </summary>
        public event EventHandler<InteractionAddressChangedEventArgs> OnBusinessPhoneChanged;

        #endregion - OnBusinessPhoneChanged -

        #region - OnBusinessPhoneAdded -

        /// <summary>
        /// Fires when the business phone is added.
        /// </summary>
        public event EventHandler<InteractionAddressChangedEventArgs> OnBusinessPhoneAdded;

        #endregion - OnBusinessPhoneAdded -

        #region - OnBusinessPhoneRemoved -

        /// <summary>
        /// Fires when the business phone is removed.
        /// </summary>
        public event EventHandler<EventArgs> OnBusinessPhoneRemoved;

        #endregion - OnBusinessPhoneRemoved -

        #region - OnBusinessFaxChanged -

        /// <summary>
        /// Fires when the business fax is changed.
        /// </summary>
        public event EventHandler<InteractionAddressChangedEventArgs> OnBusinessFaxChanged;

        #endregion - OnBusinessFaxChanged -

        #region - OnBusinessFaxAdded -

        /// <summary>
        /// Fires when the business fax is added.
        /// </summary>
        public event EventHandler<InteractionAddressChangedEventArgs> OnBusinessFaxAdded;

        #endregion - OnBusinessFaxAdded -

        #region - OnBusinessFaxRemoved -

        /// <summary>
        /// Fires when the business fax is removed.
        /// </summary>
        public event EventHandler<EventArgs> OnBusinessFaxRemoved;

        #endregion - OnBusinessFaxRemoved -

        #region - OnBusinessEmailChanged -

        /// <summary>
        /// Fires when the business email is changed.
        /// </summary>
        public event EventHandler<InteractionAddressChangedEventArgs> OnBusinessEmailChanged;

        #endregion - OnBusinessEmailChanged -

        #region - OnBusinessEmailAdded -

        /// <summary>
        /// Fires when the business email is added.
        /// </summary>
        public event EventHandler<InteractionAddressChangedEventArgs> OnBusinessEmailAdded;

        #endregion - OnBusinessEmailAdded -

        #region - OnBusinessEmailRemoved -

        /// <summary>
        /// Fires when the business email is removed.
        /// </summary>
        public event EventHandler<EventArgs> OnBusinessEmailRemoved;

        #endregion - OnBusinessEmailRemoved -

        #endregion - Events -

        #region - Member Data -

        /// <summary>
        /// Address behind the most recently selected row, written only by the SelectedIndexChanged
        /// handler and read by DoEdit; it keeps its old value when the selection becomes empty.
        /// </summary>
        private InteractionAddress _SelectedAddress;
        /// <summary>
        /// Holds the same address objects that sit in the row Tags, in the order they were added,
        /// so removal code has to take an address out of both this collection and the list view.
        /// </summary>
        private Collection<InteractionAddress> _InteractionAddresses;
        /// <summary>
        /// Configured address types taken from the plug-in at construction; passed to the
        /// properties form and walked by GetInUseTypePairs.
        /// </summary>
        private Collection<InteractionAddressType> _InteractionAddressTypes;
        /// <summary>
        /// Configured address subtypes taken from the plug-in at construction; used alongside the
        /// types when building the in-use pairs.
        /// </summary>
        private Collection<InteractionAddressSubtype> _InteractionAddressSubtypes;
        /// <summary>
        /// Row whose check mark currently stands for the default address; set only by the
        /// ItemChecked handler and cleared by Reset, and IsDirty compares its address against the
        /// default loaded at start.
        /// </summary>
        private ListViewItem _LastCheckedItem;
        /// <summary>
        /// Set while the ItemChecked handler itself changes check marks, so the ItemChecked event
        /// those changes raise returns at once instead of recursing.
        /// </summary>
        private bool _ChangingItemCheckState;
        /// <summary>
        /// While true, ItemChecked events are ignored, so rows being built or loaded do not move
        /// the default or fire change events.
        /// </summary>
        private bool _LoadingData;
        /// <summary>
        /// Set by user-driven insert, edit and delete; the public add and remove methods leave it
        /// unchanged.
        /// </summary>
        private bool _IsDirty;
        /// <summary>
        /// InstanceId of the address marked default when data was loaded through
        /// AddInteractionAddresses; IsDirty reports a change when the checked row's address has a
        /// different InstanceId. It stays 0 until a default address is loaded.
        /// </summary>
        private long _OrigDefIntxAddrInstanceId;

        #endregion - Member Data -

        #region - Constructor -

        /// <summary>
        /// Creates the control and loads the configured interaction address types and subtypes.
        /// </summary>
        public InteractionAddressListControl()
        {
            // Builds the designer controls first, since the fields used below and the KeyDown
            // hookup need the list view to exist.
            InitializeComponent();

            // Types and subtypes come from TrackerPlugIn once, so later changes to the plug-in's
            // collections are seen only if it hands back the same collection objects.
            _InteractionAddressTypes = TrackerPlugIn.InteractionAddressTypes;
            _InteractionAddressSubtypes = TrackerPlugIn.InteractionAddressSubtypes;
            // Starts empty; it fills as rows are added and Reset clears it again.
            _InteractionAddresses = new Collection<InteractionAddress>();

            // Keyboard handling is hooked up here rather than in InitializeComponent; Delete,
            // Insert and Enter map to the same actions as the three buttons.
            _InteractionAddressesListView.KeyDown += new KeyEventHandler(_InteractionAddressesListView_KeyDown);
        }

        #endregion - Constructor -

        #region - Properties -

        /// <summary>
        /// Gets a read only collection of the configured interaction addresses.
        /// </summary>
        public ReadOnlyCollection<InteractionAddress> InteractionAddresses
        {
            get
            {
                // Wraps the live collection rather than copying it, so later adds and removes on
                // this control show through the returned wrapper.
                return new ReadOnlyCollection<InteractionAddress>(_InteractionAddresses);
            }
        }

        /// <summary>
        /// Gets whether or not the data on this control is dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // With no checked row yet, only the explicit dirty flag counts.
                if (_LastCheckedItem != null)
                {
                    InteractionAddress defaultAddress = _LastCheckedItem.Tag as InteractionAddress;

                    // A changed default counts as dirty even when nothing else was edited: if the
                    // default loaded with InstanceId 7 and the user checks the row whose address
                    // has InstanceId 9, this returns true although _IsDirty is still false.
                    if (defaultAddress != null && _OrigDefIntxAddrInstanceId != defaultAddress.InstanceId)
                    {
                        return true;
                    }
                    else
                    {
                        // The checked row still holds the loaded default, or its Tag is not an
                        // address, so the answer falls back to the explicit flag.
                        return _IsDirty;
                    }
                }
                else
                {
                    return _IsDirty;
                }
            }
        }

        #endregion - Properties -

        #region - Public Methods -

        #region - AddBusinessInteractionAddress -

        /// <summary>
        /// Called to add a business interaction address.  If the business interaction address is currently configured,
        /// we'll just update the value.  Otherwise, we'll add to the list of configured interaction addresses.
        /// </summary>
        /// <param name="businessInteractionAddress">The business interaction address to add.</param>
        public void AddBusinessInteractionAddress(InteractionAddress businessInteractionAddress)
        {
            // The using block opens a trace scope for this call and disposes it however the method
            // leaves, including through the catch below.
            using (TraceTopics.TrackerWizards.scope("AddBusinessInteractionAddress"))
            {
                try
                {
                    // Becomes true once a row with the same type and subtype is found, which turns
                    // this call into an update instead of an add.
                    bool addressAlreadyConfigured = false;

                    // Matching is by type Id and subtype Id, so at most one row per type and
                    // subtype pair is updated; the loop stops at the first match.
                    foreach (ListViewItem item in _InteractionAddressesListView.Items)
                    {
                        InteractionAddress currentAddress = item.Tag as InteractionAddress;
                       
                        if (currentAddress == null)
                        {
                            continue;
                        }

                        // For example, an incoming business phone matches an existing row whose
                        // type Id and subtype Id are the business phone Ids, even when the values
                        // differ.
                        if (IsSameInteractionAddressType(currentAddress, businessInteractionAddress))
                        {
                            addressAlreadyConfigured = true;

                            // The existing address object is changed in place, so the same object
                            // in _InteractionAddresses and any holder of it see the new value and
                            // default flags.
                            currentAddress.Value = businessInteractionAddress.Value;
                            currentAddress.IsDefault = businessInteractionAddress.IsDefault;
                            currentAddress.IsDefaultInteractionAddressForIndividual =
                                businessInteractionAddress.IsDefaultInteractionAddressForIndividual;
                            currentAddress.IsDefaultInteractionAddressForLocation =
                                businessInteractionAddress.IsDefaultInteractionAddressForLocation;
                            // Only the row text is refreshed here; the type and subtype columns
                            // already match because that is what made the row match.
                            item.Text = currentAddress.Value;

                            break;
                        }
                    }

                    // No existing row had this type and subtype, so a new address is built from
                    // the incoming one instead of storing the caller's object.
                    if (!addressAlreadyConfigured)
                    {
                        InteractionAddress businessAddress = new InteractionAddress();

                        // Type and subtype are resolved through the plug-in lookups by Id, so the
                        // stored address refers to the plug-in's own instances; reading Id.Value
                        // with no Id throws and lands in the catch, which shows the warning.
                        businessAddress.InteractionAddressSubtype =
                            TrackerPlugIn.GetInteractionAddressSubtype(businessInteractionAddress.InteractionAddressSubtype.Id.Value);

                        // The type is resolved the same way; GetInUseTypePairs compares these
                        // instances with ==, so using the plug-in's own objects matters there.
                        businessAddress.InteractionAddressType =
                            TrackerPlugIn.GetInteractionAddressType(businessInteractionAddress.InteractionAddressType.Id.Value);

                        businessAddress.IsDefaultInteractionAddressForIndividual =
                            businessInteractionAddress.IsDefaultInteractionAddressForIndividual;

                        businessAddress.IsDefaultInteractionAddressForLocation =
                            businessInteractionAddress.IsDefaultInteractionAddressForLocation;

                        // The value is copied as is; an empty or null value still produces a row
                        // below.
                        businessAddress.Value = businessInteractionAddress.Value;

                        // If another address is already the default, the new address is not marked as the default.
                        if (_LastCheckedItem != null)
                        {
                            // A checked row already exists; when its Tag is an address, that
                            // address stays the default and the new one is added as not default.
                            InteractionAddress theOldDefaultAddress = _LastCheckedItem.Tag as InteractionAddress;

                            if (theOldDefaultAddress != null)
                            {
                                // All three default flags are cleared together so they agree with
                                // the row not being checked.
                                businessAddress.IsDefault = false;
                                businessAddress.IsDefaultInteractionAddressForIndividual = false;
                                businessAddress.IsDefaultInteractionAddressForLocation = false;

                                // Fire the change event for the new address.
                                if (IsBusinessPhone(businessInteractionAddress))
                                {
                                    // The change event fires for the new address before its row is
                                    // added to the list view, with its default flags already
                                    // cleared; the kind is judged from the incoming address, whose
                                    // type and subtype Ids match the new one.
                                    BusinessPhoneChanged(businessAddress);
                                }
                                else if (IsBusinessFax(businessInteractionAddress))
                                {
                                    BusinessFaxChanged(businessAddress);
                                }
                                else if (IsBusinessEmail(businessInteractionAddress))
                                {
                                    BusinessEmailChanged(businessAddress);
                                }
                            }
                            else
                            {
                                // The checked row carries no address in its Tag, so the new
                                // address takes over as the default on all three flags.
                                businessAddress.IsDefault = true;
                                businessAddress.IsDefaultInteractionAddressForIndividual = true;
                                businessAddress.IsDefaultInteractionAddressForLocation = true;
                            }
                        }

                        // The builder leaves the text empty for a null or empty value instead of
                        // failing, so a blank address still gets a row.
                        StringBuilder addressBuilder = new StringBuilder();

                        // If the value is blank, we still need to add it to the control, otherwise the associated controls won't be enabled.
                        if (!string.IsNullOrEmpty(businessAddress.Value))
                        {
                            addressBuilder.Append(businessAddress.Value);
                        }

                        // Column 0 shows the value; the type and subtype names follow as sub-items
                        // only when their Ids are set, so such a row can have fewer than three
                        // columns.
                        ListViewItem item = new ListViewItem(addressBuilder.ToString());
                        item.Tag = businessAddress;

                        // A type without an Id adds no type column, and a subtype column added
                        // after it then appears in the type column position.
                        if (businessAddress.InteractionAddressType.Id.HasValue)
                        {
                            ListViewItem.ListViewSubItem addressType;

                            addressType = new ListViewItem.ListViewSubItem(item, businessAddress.InteractionAddressType.Name);
                            item.SubItems.Add(addressType);
                        }

                        // The subtype name is added as the next sub-item when its Id is set.
                        if (businessAddress.InteractionAddressSubtype.Id.HasValue)
                        {
                            ListViewItem.ListViewSubItem addressSubtype;

                            addressSubtype = new ListViewItem.ListViewSubItem(item, businessAddress.InteractionAddressSubtype.Name);
                            item.SubItems.Add(addressSubtype);
                        }

                        // The row and the collection receive the same object, which keeps Tag
                        // lookups and collection lookups pointing at one address.
                        _InteractionAddressesListView.Items.Add(item);
                        _InteractionAddresses.Add(businessAddress);

                        // Clearing the loading flag lets the check mark placed by
                        // CheckDefaultInteractionAddress below run through the ItemChecked
                        // handler, which records _LastCheckedItem and fires the business change
                        // events.
                        _LoadingData = false;

                        // The first and only address becomes the default whatever flags it came
                        // with, so an otherwise empty list always ends up with one checked row.
                        if (_InteractionAddresses.Count == 1)
                        {
                            businessAddress.IsDefault = true;
                        }

                        // Checks the first row whose address is marked default; if that is the new
                        // row, the ItemChecked handler unchecks the previous default.
                        CheckDefaultInteractionAddress();
                    }
                }
                catch (Exception exc)
                {
                    // Any failure, such as a missing type or subtype Id, is logged and reported to
                    // the user instead of reaching the caller.
                    TraceTopics.TrackerWizards.exception(exc, "Caught exception while adding or updating a business interaction address.");

                    LocalizedMessageBox.Show(
                        Resources.ErrorAddingBusinessInteractionAddress,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        #endregion - AddBusinessInteractionAddress -

        #region - RemoveBusinessPhone -

        /// <summary>
        /// Called to remove the business phone. We know when we are removing a business phone
        /// for the tracker page.
        /// </summary>
        public void RemoveBusinessPhone()
        {
            // The same trace-scope pattern as the other public methods; everything below runs
            // inside the try so a failure ends in a warning box.
            using (TraceTopics.TrackerWizards.scope("RemoveBusinessPhone"))
            {
                try
                {
                    // Records whether a business phone row was found in the list view; the
                    // collection is searched on its own further down.
                    bool businessPhoneRemoved = false;
                    bool removedIsDefault = false;
                    ListViewItem removeItem = null;

                    // Only the first business phone row is taken; rows whose Tag is not an address
                    // are skipped.
                    foreach (ListViewItem item in _InteractionAddressesListView.Items)
                    {
                        InteractionAddress currentAddress = item.Tag as InteractionAddress;

                        if (currentAddress == null)
                        {
                            continue;
                        }

                        if (IsBusinessPhone(currentAddress))
                        {
                            businessPhoneRemoved = true;
                            removeItem = item;

                            // Only when other rows remain is a replacement default needed;
                            // removing a lone default row leaves an empty list with no default to
                            // move.
                            if (currentAddress.IsDefault && _InteractionAddressesListView.Items.Count > 1)
                            {
                                removedIsDefault = true;
                            }

                            break;
                        }
                    }

                    // The row comes out of the list view after the loop, since a collection cannot
                    // be changed while it is being enumerated.
                    if (businessPhoneRemoved)
                    {
                        _InteractionAddressesListView.Items.Remove(removeItem);
                    }

                    // Index of the first business phone in the collection, counted by walking it
                    // in order; if none is found it ends equal to the count and is not used.
                    int countToRemove = 0;
                    bool found = false;

                    // The collection is searched separately from the list view, so both places
                    // lose their business phone even if the two orders differ.
                    foreach (InteractionAddress anAddress in _InteractionAddresses)
                    {
                        if (IsBusinessPhone(anAddress))
                        {
                            found = true;
                            break;
                        }

                        countToRemove++;
                    }

                    // Removes by position, for example index 2 in [email, fax, phone, other].
                    if (found)
                    {
                        _InteractionAddresses.RemoveAt(countToRemove);
                    }

                    // The removed phone was the default and other rows remain, so the first
                    // remaining address becomes the default, as in [phone (default), email]
                    // becoming [email (default)].
                    if (removedIsDefault)
                    {
                        // Marks the first address in the collection as default.
                        if (_InteractionAddresses[0] != null)
                        {
                            _InteractionAddresses[0].IsDefault = true;
                        }

                        // Also marks the address behind the first remaining row, in case the first
                        // row and the first collection entry hold different objects.
                        if (_InteractionAddressesListView.Items.Count > 0)
                        {
                            InteractionAddress currentAddress = (InteractionAddress)_InteractionAddressesListView.Items[0].Tag;

                            if (currentAddress != null)
                            {
                                currentAddress.IsDefault = true;
                            }
                        }
                    }

                    // Places the check mark on the first row now marked default, which through
                    // ItemChecked also moves _LastCheckedItem off the removed row.
                    CheckDefaultInteractionAddress();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught exception while removing the business phone.");

                    LocalizedMessageBox.Show(
                        Resources.ErrorRemovingBusinessPhone,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        #endregion - RemoveBusinessPhone -

        #region - RemoveBusinessFax -

        /// <summary>
        /// Called to remove the business fax. We know when we are removing a business fax
        /// for the tracker page.
        /// </summary>
        public void RemoveBusinessFax()
        {
            // Mirrors RemoveBusinessPhone for the business fax: removes the first fax row and the
            // first fax entry in the collection, and promotes the first remaining address to
            // default when the removed one was the default.
            using (TraceTopics.TrackerWizards.scope("RemoveBusinessPhone"))
            {
                try
                {
                    bool businessFaxRemoved = false;
                    bool removedIsDefault = false;
                    // Holds the fax row found in the loop so it can be removed after enumeration
                    // ends.
                    ListViewItem removeItem = null;

                    foreach (ListViewItem item in _InteractionAddressesListView.Items)
                    {
                        InteractionAddress currentAddress = item.Tag as InteractionAddress;

                        if (currentAddress == null)
                        {
                            continue;
                        }

                        if (IsBusinessFax(currentAddress))
                        {
                            businessFaxRemoved = true;
                            removeItem = item;

                            // A replacement default is needed only when the removed fax was the
                            // default and other rows remain.
                            if (currentAddress.IsDefault && _InteractionAddressesListView.Items.Count > 1)
                            {
                                removedIsDefault = true;
                            }

                            break;
                        }
                    }

                    if (businessFaxRemoved)
                    {
                        _InteractionAddressesListView.Items.Remove(removeItem);
                    }

                    // Position of the first business fax in the collection, counted the same way
                    // as for the phone.
                    int countToRemove = 0;
                    bool found = false;

                    foreach (InteractionAddress anAddress in _InteractionAddresses)
                    {
                        if (IsBusinessFax(anAddress))
                        {
                            found = true;
                            break;
                        }

                        countToRemove++;
                    }

                    if (found)
                    {
                        _InteractionAddresses.RemoveAt(countToRemove);
                    }

                    // The first remaining collection entry and the first remaining row are both
                    // marked default, then CheckDefaultInteractionAddress below checks the first
                    // default row.
                    if (removedIsDefault)
                    {
                        if (_InteractionAddresses[0] != null)
                        {
                            _InteractionAddresses[0].IsDefault = true;
                        }

                        if (_InteractionAddressesListView.Items.Count > 0)
                        {
                            InteractionAddress currentAddress = (InteractionAddress)_InteractionAddressesListView.Items[0].Tag;

                            if (currentAddress != null)
                            {
                                currentAddress.IsDefault = true;
                            }
                        }
                    }

                    // Places the check mark on the first default row, which moves _LastCheckedItem
                    // through the ItemChecked handler.
                    CheckDefaultInteractionAddress();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught exception while removing the business fax.");

                    LocalizedMessageBox.Show(
                        Resources.ErrorRemovingBusinessFax,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        #endregion - RemoveBusinessFax -

        #region - RemoveBusinessEmail -

        /// <summary>
        /// Called to remove the business email. We know when we are removing a business email
        /// for the tracker page.
        /// </summary>
        public void RemoveBusinessEmail()
        {
            // Mirrors RemoveBusinessPhone for the business email: removes it from the list view
            // and from the collection, then re-establishes the default the same way.
            using (TraceTopics.TrackerWizards.scope("RemoveBusinessEmail"))
            {
                try
                {
                    bool businessEmailRemoved = false;
                    bool removedIsDefault = false;
                    ListViewItem removeItem = null;

                    foreach (ListViewItem item in _InteractionAddressesListView.Items)
                    {
                        InteractionAddress currentAddress = item.Tag as InteractionAddress;

                        if (currentAddress == null)
                        {
                            continue;
                        }

                        if (IsBusinessEmail(currentAddress))
                        {
                            businessEmailRemoved = true;
                            removeItem = item;

                            // A replacement default is needed only when the removed email was the
                            // default and other rows remain.
                            if (currentAddress.IsDefault && _InteractionAddressesListView.Items.Count > 1)
                            {
                                removedIsDefault = true;
                            }

                            break;
                        }
                    }

                    if (businessEmailRemoved)
                    {
                        _InteractionAddressesListView.Items.Remove(removeItem);
                    }

                    // Position of the first business email in the collection; the row and the
                    // entry are found independently.
                    int countToRemove = 0;
                    bool found = false;

                    foreach (InteractionAddress anAddress in _InteractionAddresses)
                    {
                        if (IsBusinessEmail(anAddress))
                        {
                            found = true;
                            break;
                        }

                        countToRemove++;
                    }

                    if (found)
                    {
                        _InteractionAddresses.RemoveAt(countToRemove);
                    }

                    // Marks the first remaining address in both places as default so a checked row
                    // is restored below.
                    if (removedIsDefault)
                    {
                        if (_InteractionAddresses[0] != null)
                        {
                            _InteractionAddresses[0].IsDefault = true;
                        }

                        if (_InteractionAddressesListView.Items.Count > 0)
                        {
                            InteractionAddress currentAddress = (InteractionAddress)_InteractionAddressesListView.Items[0].Tag;

                            if (currentAddress != null)
                            {
                                currentAddress.IsDefault = true;
                            }
                        }
                    }

                    // Places the check mark on the first default row, which moves _LastCheckedItem
                    // through the ItemChecked handler.
                    CheckDefaultInteractionAddress();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught exception while removing the business email.");

                    LocalizedMessageBox.Show(
                        Resources.ErrorRemovingBusinessEmail,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        #endregion - RemoveBusinessEmail -

        #region - AddInteractionAddresses -

        /// <summary>
        /// Called to add interaction addresses to the list control.
        /// </summary>
        /// <param name="interactionaddresses">A collection of interaction addresses to add.</param>
        public void AddInteractionAddresses(Collection<InteractionAddress> interactionaddresses)
        {
            // Each address is added as given, with no check for an existing row of the same type
            // and subtype, so loading the same pair twice yields two rows; a null collection
            // throws on enumeration and ends in the warning box.
            using (TraceTopics.TrackerWizards.scope("AddInteractionAddresses"))
            {
                try
                {
                    // Processing each interaction address in the collection.
                    foreach (InteractionAddress anInteractionAddress in interactionaddresses)
                    {
                        // Notes each value as it is added, before any row is built for it.
                        TraceTopics.TrackerPlugin.note("Adding interaction address {} to InteractionAddressListControl", anInteractionAddress.Value);
                        // Set per address so rows and events produced while building it are not
                        // treated as the user changing the default.
                        _LoadingData = true;

                        // Remembers the loaded default for IsDirty; if several addresses are
                        // marked default, the last one in the collection wins.
                        if (anInteractionAddress.IsDefault) // Store the instance ID of the Default one
                        {
                            _OrigDefIntxAddrInstanceId = anInteractionAddress.InstanceId;
                        }

                        // Creating the value string for the list view item.
                        StringBuilder addressBuilder = new StringBuilder();

                        // If the value is blank, we still need to add it to the control, otherwise the associated controls won't be enabled.
                        if (!string.IsNullOrEmpty(anInteractionAddress.Value))
                        {
                            addressBuilder.Append(anInteractionAddress.Value);
                        }

                        // Creating the basic list view item.
                        ListViewItem item = new ListViewItem(addressBuilder.ToString());

                        // Attaching the interaction address to the tag of the list view item.
                        item.Tag = anInteractionAddress;

                        // if there is an interaction address type and interaction address subtype, add the names of those.
                        if (anInteractionAddress.InteractionAddressType.Id.HasValue)
                        {
                            // The type name becomes the second column only when the type has an
                            // Id.
                            ListViewItem.ListViewSubItem addressType;
                            addressType = new ListViewItem.ListViewSubItem(item, anInteractionAddress.InteractionAddressType.Name);
                            item.SubItems.Add(addressType);
                        }

                        if (anInteractionAddress.InteractionAddressSubtype.Id.HasValue)
                        {
                            // The subtype name becomes the next column only when the subtype has
                            // an Id.
                            ListViewItem.ListViewSubItem addressSubtype;
                            addressSubtype = new ListViewItem.ListViewSubItem(item, anInteractionAddress.InteractionAddressSubtype.Name);
                            item.SubItems.Add(addressSubtype);
                        }

                        // Adding the list view item to our list view.
                        _InteractionAddressesListView.Items.Add(item);

                        // Adding the interaction address to our collection of interaction addresses.
                        _InteractionAddresses.Add(anInteractionAddress);

                        // Added events fire per matching address; the three checks are
                        // independent, and an address matches at most one because each needs a
                        // different type Id.
                        if (IsBusinessPhone(anInteractionAddress))
                        {
                            BusinessPhoneAdded(anInteractionAddress);
                        }

                        if (IsBusinessFax(anInteractionAddress))
                        {
                            BusinessFaxAdded(anInteractionAddress);
                        }

                        if (IsBusinessEmail(anInteractionAddress))
                        {
                            BusinessEmailAdded(anInteractionAddress);
                        }

                        // Loading ends for this address before the check mark is placed, so
                        // ItemChecked handles it and records _LastCheckedItem.
                        _LoadingData = false;
                        // Called once per address, so the check mark can appear as soon as the
                        // first default address has been added; later calls find the same first
                        // default row.
                        CheckDefaultInteractionAddress();
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while adding interaction addresses to the interaction address list control.");

                    LocalizedMessageBox.Show(
                        Resources.ErrorLoadingInteractionAddressData,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        #endregion - AddInteractionAddresses -

        #region - VerifyDefaultInteractionAddress -

        /// <summary>
        /// Called to verify that the interaction address that is checked, default, is
        /// the address that is marked as the default interaction address.
        /// </summary>
        public void VerifyDefaultInteractionAddress()
        {
            // The checked address is marked as default, every other address is marked as not default.
            InteractionAddress anInteractionAddress;

            // Makes the default flags follow the check marks: checked rows get all three flags set
            // and unchecked rows get all three cleared, overwriting whatever the flags held
            // before.
            foreach (ListViewItem item in _InteractionAddressesListView.Items)
            {
                anInteractionAddress = item.Tag as InteractionAddress;

                if (anInteractionAddress == null)
                {
                    continue;
                }

                // More than one checked row would leave more than one address marked default; this
                // loop keeps whatever check marks the list shows.
                if (item.Checked)
                {
                    anInteractionAddress.IsDefault = true;
                    anInteractionAddress.IsDefaultInteractionAddressForIndividual = true;
                    anInteractionAddress.IsDefaultInteractionAddressForLocation = true;
                }
                else
                {
                    // Clears all three flags on each unchecked row, including an address that had
                    // been marked default without a check mark.
                    anInteractionAddress.IsDefault = false;
                    anInteractionAddress.IsDefaultInteractionAddressForIndividual = false;
                    anInteractionAddress.IsDefaultInteractionAddressForLocation = false;
                }
            }
        }

        #endregion - VerifyDefaultInteractionAddress -

        #endregion - Public Methods -

        #region - Private Methods -

        #region - DoInsert -

        /// <summary>
        /// Lets the user add an address through the properties form; on OK the new address is added
        /// to the list view and collection, business Added events fire, and the first address added
        /// to an empty list becomes the default.
        /// </summary>
        private void DoInsert()
        {
            // Cancelling the dialog leaves the control unchanged, including the dirty flag.
            using (TraceTopics.TrackerWizards.scope("DoInsert"))
            {
                try
                {
                    // Creating the interaction address properties form for allowing the addition of a new interaction address.
                    InteractionAddressPropertiesForm interactionAddressPropertiesForm =
                        new InteractionAddressPropertiesForm(_InteractionAddressTypes, _InteractionAddressSubtypes, GetInUseTypePairs());

                    // The form gets the configured types and subtypes plus the pairs already
                    // present in the list, computed before the dialog opens.
                    TraceTopics.TrackerWizards.note("Showing the InteractionAddressPropertiesForm so the user can enter the information for the address.");

                    // We're dealing with an add, so just adding an empty new interaction address to the form.
                    interactionAddressPropertiesForm.InteractionAddress = new InteractionAddress();

                    // If the user selects OK after filling out the add form.
                    if (interactionAddressPropertiesForm.ShowDialog() == DialogResult.OK)
                    {
                        // Dirty is set only after the user confirms the dialog.
                        _IsDirty = true;
                        // Suppresses ItemChecked while the new row is added and events fire; it is
                        // cleared before the default check mark is placed.
                        _LoadingData = true;
                        InteractionAddress anInteractionAddress = interactionAddressPropertiesForm.InteractionAddress;

                        // Creating the string builder to construct the list view item's text.
                        StringBuilder addressBuilder = new StringBuilder();

                        // If the value is blank, we still need to add it to the control, otherwise the associated controls won't be enabled.
                        if (!string.IsNullOrEmpty(anInteractionAddress.Value))
                        {
                            addressBuilder.Append(anInteractionAddress.Value);
                        }

                        // Creating the basic list view item.
                        ListViewItem item = new ListViewItem(addressBuilder.ToString());

                        // Attaching the interaction address to the tag of the list view item.
                        item.Tag = anInteractionAddress;

                        // if there is an interaction address type and interaction address subtype, add the names of those as sub items in the list view item.
                        if (anInteractionAddress.InteractionAddressType.Id.HasValue)
                        {
                            // The type name is shown only when the chosen type has an Id.
                            ListViewItem.ListViewSubItem addressType;
                            addressType = new ListViewItem.ListViewSubItem(item, anInteractionAddress.InteractionAddressType.Name);
                            item.SubItems.Add(addressType);
                        }

                        if (anInteractionAddress.InteractionAddressSubtype.Id.HasValue)
                        {
                            // The subtype name is shown only when the chosen subtype has an Id.
                            ListViewItem.ListViewSubItem addressSubtype;
                            addressSubtype = new ListViewItem.ListViewSubItem(item, anInteractionAddress.InteractionAddressSubtype.Name);
                            item.SubItems.Add(addressSubtype);
                        }

                        // Adding the new list view item to the control.
                        _InteractionAddressesListView.Items.Add(item);

                        // Adding the interaction address to the collection.
                        _InteractionAddresses.Add(anInteractionAddress);

                        // Listeners learn about a new business phone, fax or email as soon as its
                        // row exists.
                        if (IsBusinessPhone(anInteractionAddress))
                        {
                            BusinessPhoneAdded(anInteractionAddress);
                        }

                        if (IsBusinessFax(anInteractionAddress))
                        {
                            BusinessFaxAdded(anInteractionAddress);
                        }

                        if (IsBusinessEmail(anInteractionAddress))
                        {
                            BusinessEmailAdded(anInteractionAddress);
                        }

                        // Loading ends before the default check so the ItemChecked handler runs
                        // for it.
                        _LoadingData = false;

                        // Checking if this is the only one in the list.  If yes, we're checking it as the default.
                        if (_InteractionAddresses.Count == 1)
                        {
                            // Counting after the add, a count of 1 means the list was empty, so
                            // the new address becomes the default.
                            anInteractionAddress.IsDefault = true;
                        }

                        // Otherwise an existing default keeps its check mark, because only the
                        // first default row gets checked.
                        CheckDefaultInteractionAddress();
                    }
                }
                catch (Win32Exception ex)
                {
                    // Win32 errors from the dialog are only logged; no message box is shown for
                    // them.
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerPlugin.exception(exc);

                    // Other failures are logged and reported with a localized error box.
                    LocalizedMessageBox.Show(
                        Localization.LoadString("ERROR_ADDING_INTERACTIONADDRESS"),
                        Localization.LoadString("ERROR"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        #endregion - DoInsert -

        #region - DoEdit -

        /// <summary>
        /// Edits the selected address through the properties form and, on OK, refreshes its row,
        /// marks the control dirty and fires business phone, fax and email events from the
        /// address's kind before and after the edit.
        /// </summary>
        private void DoEdit()
        {
            using (TraceTopics.TrackerWizards.scope("DoEdit"))
            {
                try
                {
                    // With no address ever selected there is nothing to edit and the call does
                    // nothing.
                    if (_SelectedAddress != null)
                    {
                        // The kind is captured before the dialog because the edit may change the
                        // address's type or subtype.
                        bool wasBusinessPhone = IsBusinessPhone(_SelectedAddress);
                        bool isBusinessPhone = false;
                        bool wasBusinessFax = IsBusinessFax(_SelectedAddress);
                        bool isBusinessFax = false;
                        bool wasBusinessEmail = IsBusinessEmail(_SelectedAddress);
                        bool isBusinessEmail = false;

                        // The in-use pairs leave out the selected address's own pair, and the form
                        // receives that address itself.
                        InteractionAddressPropertiesForm interactionAddressPropertiesForm;
                        interactionAddressPropertiesForm =
                            new InteractionAddressPropertiesForm(
                                _InteractionAddressTypes,
                                _InteractionAddressSubtypes,
                                GetInUseTypePairs(_SelectedAddress),
                                _SelectedAddress);

                        TraceTopics.TrackerWizards.note("Showing the InteractionAddressPropertiesForm so the user can update the information for the interaction address.");

                        // Cancelling leaves the row, the dirty flag and listeners untouched.
                        if (interactionAddressPropertiesForm.ShowDialog() == DialogResult.OK)
                        {
                            // The row is rebuilt from the address held by _SelectedAddress, so the
                            // dialog's changes appear only if they were written to that same
                            // object.
                            UpdateSelectedInteractionAddressInListView();

                            // The kind is read again after the edit to compare with the kind
                            // before it.
                            isBusinessPhone = IsBusinessPhone(_SelectedAddress);
                            isBusinessFax = IsBusinessFax(_SelectedAddress);
                            isBusinessEmail = IsBusinessEmail(_SelectedAddress);

                            // Any confirmed edit marks the control dirty, even if no value
                            // differs.
                            _IsDirty = true;

                            // We either changed the address, or we changed from something else to the business phone.
                            if ((wasBusinessPhone && isBusinessPhone) || isBusinessPhone)
                            {
                                // This condition reduces to the address now being the business
                                // phone: it fires when a phone stays a phone and when another kind
                                // became the phone; no Added event is raised for the second case.
                                BusinessPhoneChanged(_SelectedAddress);
                            }

                            // We changed the business phone to something else, so the business phone no longer exists.
                            if (wasBusinessPhone && !isBusinessPhone)
                            {
                                // Fires when a business phone was turned into another kind, so
                                // listeners drop it.
                                BusinessPhoneRemoved();
                            }

                            // We either changed the address or we changed from something else to the business fax.
                            if ((wasBusinessFax && isBusinessFax) || isBusinessFax)
                            {
                                // Fires whenever the address is now the business fax, whether it
                                // was before or not.
                                BusinessFaxChanged(_SelectedAddress);
                            }

                            // We changed the business fax to something else, so the business fax no longer exists.
                            if (wasBusinessFax && !isBusinessFax)
                            {
                                // Fires when the business fax was turned into another kind.
                                BusinessFaxRemoved();
                            }

                            // We either changed the address, or we changed from something else to the business email.
                            if ((wasBusinessEmail && isBusinessEmail) || isBusinessEmail)
                            {
                                // Fires whenever the address is now the business email, whether it
                                // was before or not.
                                BusinessEmailChanged(_SelectedAddress);
                            }

                            // We changed the business email to something else, so the business email no longer exists.
                            if (wasBusinessEmail && !isBusinessEmail)
                            {
                                // Fires when the business email was turned into another kind.
                                BusinessEmailRemoved();
                            }
                        }
                    }
                }
                catch (Win32Exception ex)
                {
                    // Win32 errors from the dialog are only logged.
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerPlugin.exception(exc);

                    LocalizedMessageBox.Show(
                        Localization.LoadString("ERROR_EDITING_INTERACTIONADDRESS"),
                        Localization.LoadString("ERROR"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        #endregion - DoEdit -

        #region - DoDelete -

        /// <summary>
        /// Deletes the selected row and its address, asking first when it is the last one, moves
        /// the default to another row when needed, fires the matching business Removed event and
        /// re-selects the default row.
        /// </summary>
        private void DoDelete()
        {
            using (TraceTopics.TrackerWizards.scope("DoDelete"))
            {
                try
                {
                    // Nothing is selected, so nothing is deleted and no confirmation is asked.
                    if (_InteractionAddressesListView.SelectedItems.Count <= 0)
                    {
                        TraceTopics.TrackerWizards.status("No interaction address was selected.  There is nothing to delete.");
                        return;
                    }

                    // Make sure they really want to delete the last interaction address
                    if (_InteractionAddressesListView.Items.Count == 1)
                    {
                        // Confirmation is asked only when the list has exactly one row; only Yes
                        // goes on, while No and Cancel leave the list as it is.
                        DialogResult res = LocalizedMessageBox.Show(Localization.LoadString("INTERACTIONADDRESS_CONFIRM_DELETE_MESSAGE"),
                                                                    Localization.LoadString("ADDRESS_CONFIRM_DELETE_CAPTION"),
                                                                    MessageBoxButtons.YesNoCancel);
                        if (res == DialogResult.Cancel || res == DialogResult.No)
                        {
                            return;
                        }
                    }

                    // MultiSelect is off in the designer, so the first selected row is the only
                    // one.
                    InteractionAddress anInteractionAddress = (InteractionAddress)_InteractionAddressesListView.SelectedItems[0].Tag;

                    if (anInteractionAddress != null)
                    {
                        // Need to verify whether the removed address is marked as default or not.  If it is, we need to mark another address as default.
                        if (anInteractionAddress.IsDefault && _InteractionAddressesListView.Items.Count > 1)
                        {
                            // Taking advantage that we're selecting the second one if the first one is currently selected.
                            InteractionAddress nextInteractionAddress;

                            // Example: with rows [A (default), B] and A selected, B becomes the
                            // default; with [A (default), B, C] and B selected, A is already the
                            // first row and is marked again.
                            if (_InteractionAddressesListView.SelectedItems[0].Index == 0)
                            {
                                nextInteractionAddress = (InteractionAddress)_InteractionAddressesListView.Items[1].Tag;
                            }
                            else
                            {
                                nextInteractionAddress = (InteractionAddress)_InteractionAddressesListView.Items[0].Tag;
                            }

                            if (nextInteractionAddress != null)
                            {
                                nextInteractionAddress.IsDefault = true;
                            }
                        }

                        // Marks dirty before removal so the flag is set even if the removal below
                        // fails.
                        _IsDirty = true;

                        // Removing the interaction address from the collection.
                        _InteractionAddresses.Remove(anInteractionAddress);

                        // Removing the list view item from the control.
                        _InteractionAddressesListView.Items.Remove(_InteractionAddressesListView.SelectedItems[0]);

                        // At most one Removed event fires, chosen from the deleted address's kind.
                        if (IsBusinessPhone(anInteractionAddress))
                        {
                            BusinessPhoneRemoved();
                        }
                        else if (IsBusinessFax(anInteractionAddress))
                        {
                            BusinessFaxRemoved();
                        }
                        else if (IsBusinessEmail(anInteractionAddress))
                        {
                            BusinessEmailRemoved();
                        }
                    }

                    // if only one address is configured, mark it as default.
                    if (_InteractionAddressesListView.Items.Count == 1)
                    {
                        // A lone remaining address always becomes the default, even if the deleted
                        // one was not the default.
                        InteractionAddress iAddress = (InteractionAddress)_InteractionAddressesListView.Items[0].Tag;

                        if (iAddress != null)
                        {
                            iAddress.IsDefault = true;
                        }
                    }

                    // Selecting a row raises SelectedIndexChanged, which refreshes
                    // _SelectedAddress and keeps the Edit and Delete buttons enabled.
                    if (_InteractionAddressesListView.Items.Count > 0)
                    {
                        _InteractionAddressesListView.Items[0].Selected = true;
                    }

                    // Checks the first default row, which moves _LastCheckedItem through the
                    // ItemChecked handler.
                    CheckDefaultInteractionAddress();

                    // Selects the first default row, so after a delete the selection usually lands
                    // on the default address.
                    foreach (ListViewItem item in _InteractionAddressesListView.Items)
                    {
                        InteractionAddress iAddress = (InteractionAddress)item.Tag;

                        if (iAddress != null && iAddress.IsDefault)
                        {
                            item.Selected = true;
                            break;
                        }
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerPlugin.exception(exc);

                    LocalizedMessageBox.Show(
                        Localization.LoadString("ERROR_DELETING_INTERACTIONADDRESS"),
                        Localization.LoadString("ERROR"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        #endregion - DoDelete -

        #region - GetInUseTypePairs -

        /// <summary>
        /// Builds, for each configured type, the subtypes already used by rows in the list; types
        /// with no used subtype get no entry. On failure an empty dictionary is returned.
        /// </summary>
        private Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>> GetInUseTypePairs()
        {
            using (TraceTopics.TrackerWizards.scope("GetInUseTypePairs"))
            {
                try
                {
                    Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>> inUseTypePairs =
                        new Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>>();

                    // Walks every configured type and subtype against every row, so the work grows
                    // with types × subtypes × rows.
                    foreach (InteractionAddressType type in _InteractionAddressTypes)
                    {
                        Collection<InteractionAddressSubtype> subtypes = new Collection<InteractionAddressSubtype>();

                        // Rows holding the same type and subtype add that subtype once per row, so
                        // two business phone rows put the business subtype twice under the phone
                        // type.
                        foreach (InteractionAddressSubtype subtype in _InteractionAddressSubtypes)
                        {
                            foreach (ListViewItem item in _InteractionAddressesListView.Items)
                            {
                                InteractionAddress iAddress = item.Tag as InteractionAddress;

                                if (iAddress == null)
                                {
                                    continue;
                                }

                                // Compares with ==, so the row must refer to the same type and
                                // subtype objects that are in the configured collections for a
                                // match.
                                if (iAddress.InteractionAddressType == type && iAddress.InteractionAddressSubtype == subtype)
                                {
                                    subtypes.Add(subtype);
                                }
                            }
                        }

                        // Only types with at least one used subtype are added, so the dictionary
                        // never holds empty collections.
                        if (subtypes.Count > 0)
                        {
                            inUseTypePairs.Add(type, subtypes);
                        }
                    }

                    return inUseTypePairs;
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while trying to determine the in use type pairs.  Returning an empty dictionary.");

                    // An empty dictionary is returned on failure, which reports no pair as in use.
                    return new Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>>();
                }
            }
        }

        #endregion - GetInUseTypePairs -

        #region - GetInUseTypePairs -

        /// <summary>
        /// Same as the overload without arguments, except that every row whose type and subtype
        /// pair equals that of allowableInteractionAddress is left out, so the edited address's own
        /// pair is not listed as taken.
        /// </summary>
        private Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>> GetInUseTypePairs(
            InteractionAddress allowableInteractionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("GetInUseTypePairs"))
            {

                try
                {
                    Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>> inUseTypePairs =
                        new Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>>();

                    foreach (InteractionAddressType type in _InteractionAddressTypes)
                    {
                        Collection<InteractionAddressSubtype> subtypes = new Collection<InteractionAddressSubtype>();

                        foreach (InteractionAddressSubtype subtype in _InteractionAddressSubtypes)
                        {
                            foreach (ListViewItem item in _InteractionAddressesListView.Items)
                            {
                                InteractionAddress iAddress = item.Tag as InteractionAddress;

                                if (iAddress == null)
                                {
                                    continue;
                                }

                                if (iAddress.InteractionAddressType == type && iAddress.InteractionAddressSubtype == subtype)
                                {
                                    // Leaves out every row with the edited address's pair, not
                                    // only the edited row: with two business phone rows, editing
                                    // one lists neither of them.
                                    if (iAddress.InteractionAddressType != allowableInteractionAddress.InteractionAddressType ||
                                        iAddress.InteractionAddressSubtype != allowableInteractionAddress.InteractionAddressSubtype)
                                    {
                                        subtypes.Add(subtype);
                                    }
                                }
                            }
                        }

                        if (subtypes.Count > 0)
                        {
                            inUseTypePairs.Add(type, subtypes);
                        }
                    }

                    return inUseTypePairs;
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while trying to determine the in use type pairs.  Returning an empty dictionary.");

                    return new Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>>();
                }
            }
        }

        #endregion - GetInUseTypePairs -

        #region - UpdateSelectedInteractionAddressInListView -

        /// <summary>
        /// Copies the selected row's address back into its cells: value into column 0, type name
        /// into column 1, subtype name into column 2.
        /// </summary>
        private void UpdateSelectedInteractionAddressInListView()
        {
            using (TraceTopics.TrackerWizards.scope("UpdateSelectedInteractionAddressInListView"))
            {
                try
                {
                    // Does nothing when no row is selected.
                    if (_InteractionAddressesListView.SelectedItems.Count > 0)
                    {
                        ListViewItem item = _InteractionAddressesListView.SelectedItems[0];

                        if (item != null)
                        {
                            InteractionAddress anInteractionAddress = item.Tag as InteractionAddress;

                            if (anInteractionAddress != null)
                            {
                                // A null value is written as the row text here.
                                item.Text = anInteractionAddress.Value;
                                ListViewItem.ListViewSubItem addressType = item.SubItems[1];
                                ListViewItem.ListViewSubItem addressSubtype = item.SubItems[2];

                                if (addressType != null)
                                {
                                    addressType.Text = anInteractionAddress.InteractionAddressType.Name;
                                }

                                if (addressSubtype != null)
                                {
                                    addressSubtype.Text = anInteractionAddress.InteractionAddressSubtype.Name;
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while updating the selected interaction address.");
                }
            }
        }

        #endregion - UpdateSelectedInteractionAddressInListView -

        #region - CheckDefaultInteractionAddress -

        /// <summary>
        /// Puts a check mark on the first row whose address is marked default and stops there; it
        /// never unchecks other rows, which is left to the ItemChecked handler that setting Checked
        /// raises.
        /// </summary>
        private void CheckDefaultInteractionAddress()
        {
            using (TraceTopics.TrackerWizards.scope("CheckDefaultInteractionAddress"))
            {
                try
                {
                    // Stops at the first match, so with two addresses marked default only the
                    // earlier row gets checked.
                    foreach (ListViewItem item in _InteractionAddressesListView.Items)
                    {
                        InteractionAddress iAddress = (InteractionAddress)item.Tag;

                        if (iAddress != null && iAddress.IsDefault)
                        {
                            // Checking an already checked row raises no ItemChecked event in
                            // WinForms, so calling this repeatedly with the same default changes
                            // nothing.
                            item.Checked = true;
                            break;
                        }
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while trying to place a checkmark next to the default interaction address.");
                }
            }
        }

        #endregion - CheckDefaultInteractionAddress -

        #region - IsSameInteractionAddressType -

        /// <summary>
        /// Two addresses match when both their type Ids and subtype Ids are equal; either address
        /// being null gives false, and a failure while reading them is logged and also gives false.
        /// </summary>
        private bool IsSameInteractionAddressType(InteractionAddress iAddress1, InteractionAddress iAddress2)
        {
            using (TraceTopics.TrackerWizards.scope("IsSameInteractionAddressType"))
            {
                if (iAddress1 == null)
                {
                    return false;
                }

                if (iAddress2 == null)
                {
                    return false;
                }

                try
                {
                    // Compares Ids rather than object references, so an incoming address built
                    // with separate type and subtype objects still matches an existing row.
                    return iAddress1.InteractionAddressType.Id == iAddress2.InteractionAddressType.Id &&
                        iAddress1.InteractionAddressSubtype.Id == iAddress2.InteractionAddressSubtype.Id;
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while checking to see if two interaction addresses have the same type and subtype.");

                    return false;
                }
            }
        }

        #endregion - IsSameInteractionAddressType -

        #region - IsBusinessPhone -

        /// <summary>
        /// An address is the business phone when its subtype Id equals the plug-in's business
        /// subtype Id and its type Id equals the phone type Id; null input or a failure reading
        /// them gives false.
        /// </summary>
        private bool IsBusinessPhone(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("IsBusinessPhone"))
            {
                if (interactionAddress == null)
                {
                    return false;
                }

                try
                {
                    // This is a generalized implementation of IsBusinessPhone, unless you someone has directly modified this address table
                    // or deleted it from the database, this will work just fine.
                    return interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId &&
                        interactionAddress.InteractionAddressType.Id == TrackerPlugIn.PhoneInteractionAddressTypeId;
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while checking to see if the interaction address is the business phone.");

                    return false;
                }
            }
        }

        #endregion - IsBusinessPhone

        #region - IsBusinessFax -

        /// <summary>
        /// An address is the business fax when its subtype Id equals the business subtype Id and
        /// its type Id equals the fax type Id; null input or a failure gives false.
        /// </summary>
        private bool IsBusinessFax(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("IsBusinessFax"))
            {
                if (interactionAddress == null)
                {
                    return false;
                }

                try
                {
                    // This is a generalized implementation of IsBusiness, unless you someone has directly modified this address table
                    // or deleted it from the database, this will work just fine.
                    return interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId &&
                        interactionAddress.InteractionAddressType.Id == TrackerPlugIn.FaxInteractionAddressTypeId;
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while checking to see if the interaction address is the business fax.");

                    return false;
                }
            }
        }

        #endregion - IsBusinessFax

        #region - IsBusinessEmail -

        /// <summary>
        /// An address is the business email when its subtype Id equals the business subtype Id and
        /// its type Id equals the email type Id; null input or a failure gives false.
        /// </summary>
        private bool IsBusinessEmail(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("IsBusinessEmail"))
            {
                if (interactionAddress == null)
                {
                    return false;
                }

                try
                {
                    // This is a generalized implementation of IsBusiness, unless you someone has directly modified this address table
                    // or deleted it from the database, this will work just fine.
                    return interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId &&
                        interactionAddress.InteractionAddressType.Id == TrackerPlugIn.EmailInteractionAddressTypeId;
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while checking to see if the interaction address is the business email.");

                    return false;
                }
            }
        }

        #endregion - IsBusinessEmail

        #region - BusinessPhoneChanged -

        /// <summary>
        /// Raises OnBusinessPhoneChanged with the address; a handler that throws is logged, so the
        /// caller carries on.
        /// </summary>
        private void BusinessPhoneChanged(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("BusinessPhoneChanged"))
            {
                try
                {
                    // Copying the delegate first keeps the null check and the call on the same
                    // list of handlers, even if one unsubscribes in between.
                    EventHandler<InteractionAddressChangedEventArgs> businessPhoneChanged = OnBusinessPhoneChanged;

                    if (businessPhoneChanged != null)
                    {
                        businessPhoneChanged(this, new InteractionAddressChangedEventArgs(interactionAddress));
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessPhoneChanged event.");
                }
            }
        }

        #endregion - BusinessPhoneChanged

        #region - BusinessPhoneAdded -

        /// <summary>
        /// Raises OnBusinessPhoneAdded with the address; handler exceptions are logged and not
        /// passed on.
        /// </summary>
        private void BusinessPhoneAdded(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("BusinessPhoneAdded"))
            {
                try
                {
                    EventHandler<InteractionAddressChangedEventArgs> businessPhoneAdded = OnBusinessPhoneAdded;

                    if (businessPhoneAdded != null)
                    {
                        businessPhoneAdded(this, new InteractionAddressChangedEventArgs(interactionAddress));
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessPhoneAdded event.");
                }
            }
        }

        #endregion - BusinessPhoneAdded

        #region - BusinessPhoneRemoved -

        /// <summary>
        /// Raises OnBusinessPhoneRemoved with empty arguments; listeners get no address, only the
        /// fact of removal.
        /// </summary>
        private void BusinessPhoneRemoved()
        {
            using (TraceTopics.TrackerWizards.scope("BusinessPhoneRemoved"))
            {
                try
                {
                    EventHandler<EventArgs> businessPhoneRemoved = OnBusinessPhoneRemoved;

                    if (businessPhoneRemoved != null)
                    {
                        businessPhoneRemoved(this, EventArgs.Empty);
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessPhoneRemoved event.");
                }
            }
        }

        #endregion - BusinessPhoneRemoved

        #region - BusinessFaxChanged -

        /// <summary>
        /// Raises OnBusinessFaxChanged with the address, logging any handler exception.
        /// </summary>
        private void BusinessFaxChanged(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("BusinessFaxChanged"))
            {
                try
                {
                    EventHandler<InteractionAddressChangedEventArgs> businessFaxChanged = OnBusinessFaxChanged;

                    if (businessFaxChanged != null)
                    {
                        businessFaxChanged(this, new InteractionAddressChangedEventArgs(interactionAddress));
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessFaxChanged event.");
                }
            }
        }

        #endregion - BusinessFaxChanged

        #region - BusinessFaxAdded -

        /// <summary>
        /// Raises OnBusinessFaxAdded with the address, logging any handler exception.
        /// </summary>
        private void BusinessFaxAdded(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("BusinessFaxAdded"))
            {
                try
                {
                    EventHandler<InteractionAddressChangedEventArgs> businessFaxAdded = OnBusinessFaxAdded;

                    if (businessFaxAdded != null)
                    {
                        businessFaxAdded(this, new InteractionAddressChangedEventArgs(interactionAddress));
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessFaxAdded event.");
                }
            }
        }

        #endregion - BusinessFaxAdded

        #region - BusinessFaxRemoved -

        /// <summary>
        /// Raises OnBusinessFaxRemoved with empty arguments, logging any handler exception.
        /// </summary>
        private void BusinessFaxRemoved()
        {
            using (TraceTopics.TrackerWizards.scope("BusinessFaxRemoved"))
            {
                try
                {
                    EventHandler<EventArgs> businessFaxRemoved = OnBusinessFaxRemoved;

                    if (businessFaxRemoved != null)
                    {
                        businessFaxRemoved(this, EventArgs.Empty);
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessFaxRemoved event.");
                }
            }
        }

        #endregion - BusinessFaxRemoved

        #region - BusinessEmailChanged -

        /// <summary>
        /// Raises OnBusinessEmailChanged with the address, logging any handler exception.
        /// </summary>
        private void BusinessEmailChanged(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("BusinessEmailChanged"))
            {
                try
                {
                    EventHandler<InteractionAddressChangedEventArgs> businessEmailChanged = OnBusinessEmailChanged;

                    if (businessEmailChanged != null)
                    {
                        businessEmailChanged(this, new InteractionAddressChangedEventArgs(interactionAddress));
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessEmailChanged event.");
                }
            }
        }

        #endregion - BusinessEmailChanged

        #region - BusinessEmailAdded -

        /// <summary>
        /// Raises OnBusinessEmailAdded with the address, logging any handler exception.
        /// </summary>
        private void BusinessEmailAdded(InteractionAddress interactionAddress)
        {
            using (TraceTopics.TrackerWizards.scope("BusinessEmailAdded"))
            {
                try
                {
                    EventHandler<InteractionAddressChangedEventArgs> businessEmailAdded = OnBusinessEmailAdded;

                    if (businessEmailAdded != null)
                    {
                        businessEmailAdded(this, new InteractionAddressChangedEventArgs(interactionAddress));
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessEmailAdded event.");
                }
            }
        }

        #endregion - BusinessEmailAdded

        #region - BusinessEmailRemoved -

        /// <summary>
        /// Raises OnBusinessEmailRemoved with empty arguments, logging any handler exception.
        /// </summary>
        private void BusinessEmailRemoved()
        {
            using (TraceTopics.TrackerWizards.scope("BusinessEmailRemoved"))
            {
                try
                {
                    EventHandler<EventArgs> businessEmailRemoved = OnBusinessEmailRemoved;

                    if (businessEmailRemoved != null)
                    {
                        businessEmailRemoved(this, EventArgs.Empty);
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while firing the OnBusinessEmailRemoved event.");
                }
            }
        }

        #endregion - BusinessEmailRemoved

        #endregion - Private Methods -

        #region - Public Internal Methods -

        #region - Reset -

        /// <summary>
        /// Called to reset the control to its default state.
        /// </summary>
        internal void Reset()
        {
            // Empties the list view and the collection without raising any Removed events.
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                try
                {
                    // Rows go first, then the collection, so both are empty afterwards unless one
                    // of the clears throws.
                    _InteractionAddressesListView.Items.Clear();
                    _InteractionAddresses.Clear();
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while resetting the InteractionAddressListControl.");
                }
                finally
                {
                    // The flags and references are cleared in finally, so they reset even when
                    // clearing the lists fails; _IsDirty and _OrigDefIntxAddrInstanceId keep their
                    // values.
                    _LastCheckedItem = null;
                    _ChangingItemCheckState = false;
                    _LoadingData = false;
                    _SelectedAddress = null;
                }
            }
        }

        #endregion - Reset -

        #endregion - Public Internal Methods -

        #region - Event Handlers -

        /// <summary>
        /// Delete removes the selected row, Insert opens the add dialog and Enter edits the address
        /// in _SelectedAddress; other keys do nothing.
        /// </summary>
        private void _InteractionAddressesListView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    DoDelete();
                    break;

                case Keys.Insert:
                    DoInsert();
                    break;

                case Keys.Enter:
                    DoEdit();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Same action as the Insert key.
        /// </summary>
        private void _AddButton_Click(object sender, EventArgs e)
        {
            DoInsert();
        }

        /// <summary>
        /// Same action as the Enter key.
        /// </summary>
        private void _EditButton_Click(object sender, EventArgs e)
        {
            DoEdit();
        }

        /// <summary>
        /// Same action as the Delete key.
        /// </summary>
        private void _DeleteButton_Click(object sender, EventArgs e)
        {
            DoDelete();
        }

        /// <summary>
        /// Turns a newly checked row into the default: marks its address default, unmarks and
        /// unchecks the previous default row, records the new row in _LastCheckedItem and fires
        /// change events for the business addresses involved.
        /// </summary>
        private void _InteractionAddressesListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_InteractionAddressesListView_ItemChecked"))
            {
                // Returns when the event comes from this handler's own uncheck of the old row, or
                // from rows being added while loading.
                if (_ChangingItemCheckState || _LoadingData)
                {
                    return;
                }

                try
                {
                    // Unchecking is not handled here, so no default flag changes when a check mark
                    // is removed.
                    if (!e.Item.Checked)
                    {
                        return;
                    }

                    // From here the handler changes check marks itself, and the events those
                    // changes raise must return at the guard above.
                    _ChangingItemCheckState = true;

                    // If we're clicking the same item that is already checked, toss it back to a checked state.
                    if (_LastCheckedItem == e.Item)
                    {
                        // The row is already the recorded default, so it keeps its check and its
                        // address stays marked default; no change event fires.
                        e.Item.Checked = true;
                        InteractionAddress interactionAddress = (InteractionAddress)e.Item.Tag;

                        if (interactionAddress != null)
                        {
                            interactionAddress.IsDefault = true;
                        }

                        _ChangingItemCheckState = false;
                    }
                    else
                    {
                        // The Tag is cast directly, so a row whose Tag is not an address throws
                        // here and the catch logs it.
                        InteractionAddress changedInteractionAddress = (InteractionAddress)e.Item.Tag;
                        InteractionAddress unCheckedInteractionAddress = null;

                        if (changedInteractionAddress != null)
                        {
                            changedInteractionAddress.IsDefault = e.Item.Checked;
                        }

                        // Resetting the last checked item's check state and marking it as not default.
                        if (_LastCheckedItem != null && _LastCheckedItem.ListView != null)
                        {
                            // The ListView check above skips a previous row that has already been
                            // removed from the list, since such a row's ListView is null.
                            unCheckedInteractionAddress = (InteractionAddress)_LastCheckedItem.Tag;

                            if (unCheckedInteractionAddress != null)
                            {
                                unCheckedInteractionAddress.IsDefault = false;
                            }

                            // Unchecking the old row raises ItemChecked again, which returns at
                            // once because _ChangingItemCheckState is set.
                            _LastCheckedItem.Checked = false;
                        }


                        // If the interaction address that was just checked is the business phone, fire the event. This also handles
                        // the fact that something else may have been unchecked that is also the business phone.  This way the Tracker
                        // code can fire the event saying the business phone was changed.
                        if (IsBusinessPhone(changedInteractionAddress))
                        {
                            // The newly checked address takes precedence: when it is the business
                            // phone, the event carries it; otherwise the unchecked address is
                            // reported if that is the business phone.
                            BusinessPhoneChanged(changedInteractionAddress);
                        }
                        else if (IsBusinessPhone(unCheckedInteractionAddress))
                        {
                            BusinessPhoneChanged(unCheckedInteractionAddress);
                        }

                        // If the interaction address that was just checked is the business fax, fire the event.
                        // This also handles the fact that something else may have been unchecked that is also the business fax.
                        // This way the Tracker code can fire the event saying the business fax was changed.
                        if (IsBusinessFax(changedInteractionAddress))
                        {
                            // The same choice for the business fax: newly checked first, else the
                            // unchecked one.
                            BusinessFaxChanged(changedInteractionAddress);
                        }
                        else if (IsBusinessFax(unCheckedInteractionAddress))
                        {
                            BusinessFaxChanged(unCheckedInteractionAddress);
                        }

                        // If the interaction address that was just checked is the business email, fire the event. This also
                        // handles the fact that something else may have been unchecked that is also the business e-mail.
                        // This way the Tracker code can fire the event saying the business e-mail was changed.
                        if (IsBusinessEmail(changedInteractionAddress))
                        {
                            // The same choice for the business email: newly checked first, else
                            // the unchecked one.
                            BusinessEmailChanged(changedInteractionAddress);
                        }
                        else if (IsBusinessEmail(unCheckedInteractionAddress))
                        {
                            BusinessEmailChanged(unCheckedInteractionAddress);
                        }

                        // Recorded only after the old default is unchecked, so the next check
                        // finds this row as the one to uncheck.
                        _LastCheckedItem = e.Item;
                        // Cleared at the end of the normal path; an exception above skips this
                        // line.
                        _ChangingItemCheckState = false;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while updating the checked item (default interaction address).");
                }
            }
        }

        /// <summary>
        /// Keeps _SelectedAddress in step with the selected row and enables Edit and Delete only
        /// while a row is selected.
        /// </summary>
        private void _InteractionAddressesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_InteractionAddressesListView_SelectedIndexChanged"))
            {
                try
                {
                    if (_InteractionAddressesListView.SelectedItems.Count > 0)
                    {
                        ListViewItem selected = _InteractionAddressesListView.SelectedItems[0];
                        // The Tag is cast directly, so a row whose Tag is not an address throws
                        // and the catch logs it.
                        _SelectedAddress = (InteractionAddress)selected.Tag;
                        _EditButton.Enabled = true;
                        _DeleteButton.Enabled = true;
                    }
                    else
                    {
                        // With nothing selected the buttons are disabled, but _SelectedAddress
                        // keeps the last selected address.
                        _EditButton.Enabled = false;
                        _DeleteButton.Enabled = false;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc, "Caught an exception while processing a selected index change event.");
                }
            }
        }

        #endregion - Event Handlers -
    }
}
