/*
 * Edits one tracker location in a dialog. The constructor keeps the original general field values
 * and the location's postal and interaction addresses, then fills the controls from the
 * LocationDetails. On OK, the handler copies the text boxes into the Location, validates the name,
 * and works out which parts changed. It then runs StoreLocationDataToTracker on a thread-pool
 * thread through an async delegate, and StoreDataCompleted closes the dialog on the UI thread.
 * Address lists are saved by matching the kept originals against the list controls by instance id:
 * unmatched originals are deleted, matched ones are updated in place, and the rest are added. The
 * LocationView property gives the caller a summary row built from the edited state.
 */
#region Using

using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

#endregion Using

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
   public partial class LocationPropertiesForm : Form
   {
       private delegate bool IsDirtyDelegate();
       /// <summary>
       /// Its signature matches StoreLocationDataToTracker, so that method can be started with
       /// BeginInvoke and ended with EndInvoke in StoreDataCompleted. The four flags say which
       /// parts to save.
       /// </summary>
       private delegate void StoreDataToTrackerDelegate(bool formDirty, bool addressesDirty, bool iAddressesDirty, bool attributesDirty);

       /// <summary>
       /// Stands for a missing site id, both in the kept original and in the value parsed from the
       /// text box. A null SiteId and an empty or unparsable text box both become -1, so GetIsDirty
       /// sees them as equal.
       /// </summary>
       private const int NO_SITE_ID = -1;

       /// <summary>
       /// Holds the location being edited. SaveTextBoxData writes the edited general fields into
       /// its Location before the save, and LocationView reads it back.
       /// </summary>
       private LocationDetails _LocationDetails;
       
       /// <summary>
       /// These are the address lists as they were when the form opened, filled by
       /// InitOrigAddressAndInteractionAddressIds. The store methods compare them with the list
       /// controls to decide what to add, update or delete.
       /// </summary>
       private Collection<LocationAddress> _OriginalAddresses;
       private Collection<LocationInteractionAddress> _OriginalInteractionAddresses;

       /// <summary>
       /// These are the general field values at construction, with null strings stored as empty, a
       /// null SiteId as NO_SITE_ID and a null IsActive as false. GetIsDirty compares the current
       /// controls against these values, and nothing updates them after construction.
       /// </summary>
       private string _OriginalName;
       private string _OriginalOwnerId;
       private string _OriginalAppLocId;
       private string _OriginalExternalId;
       private string _OriginalExternalSource;
       private long _OriginalSiteId;
       private bool _OriginalActive;

       /// <summary>
       /// The order matters here. The controls must exist before UpdateUI fills them, and the
       /// originals are taken from the LocationDetails before any edit can change it.
       /// </summary>
       public LocationPropertiesForm(LocationDetails locationDetails)
       {
           InitializeComponent();

           _LocationDetails = locationDetails;
           
           // Null is stored as empty because GetIsDirty compares these values with trimmed text
           // box text. An unset name then matches an empty box and does not count as a change.
           _OriginalName = string.IsNullOrEmpty(_LocationDetails.Location.Name) ? string.Empty : _LocationDetails.Location.Name;
           _OriginalOwnerId = string.IsNullOrEmpty(_LocationDetails.Location.OwnerId) ? string.Empty : _LocationDetails.Location.OwnerId;
           _OriginalAppLocId = string.IsNullOrEmpty(_LocationDetails.Location.ApplicationLocationId) ? string.Empty : _LocationDetails.Location.ApplicationLocationId;
           _OriginalExternalId = string.IsNullOrEmpty(_LocationDetails.Location.ExternalId) ? string.Empty : _LocationDetails.Location.ExternalId;
           _OriginalExternalSource = string.IsNullOrEmpty(_LocationDetails.Location.ExternalSource) ? string.Empty : _LocationDetails.Location.ExternalSource;
           // NO_SITE_ID is used here because GetIsDirty maps an empty or unparsable site id box to
           // NO_SITE_ID.
           _OriginalSiteId = _LocationDetails.Location.SiteId.HasValue ? _LocationDetails.Location.SiteId.Value : LocationPropertiesForm.NO_SITE_ID;
           // A null IsActive is taken as false, which matches how UpdateUI sets the check box, so
           // an untouched box does not count as a change.
           _OriginalActive = _LocationDetails.Location.IsActive.HasValue ? _LocationDetails.Location.IsActive.Value : false;

           // This must run before any save, because the store methods compare against these
           // collections and throw if they are null.
           InitOrigAddressAndInteractionAddressIds();

           // Fills the text boxes, the three list controls and the status strip from
           // _LocationDetails.
           UpdateUI();
       }

       #region Public Properties

       /// <summary>
       /// Builds a summary row for the caller from the Location's name and id and the default
       /// address now shown in the address list control. After a save, the name is the trimmed
       /// value written by SaveTextBoxData. It returns null when there are no details or when
       /// anything throws, so callers must handle null.
       /// </summary>
       public LocationView LocationView
       {
           get
           {
               try
               {
                   if (_LocationDetails != null)
                   {
                       LocationView item = new LocationView();

                       item.Name = _LocationDetails.Location.Name;
                       item.Id = _LocationDetails.Location.LocationId;
                       // This comes from the address list control, not from the saved
                       // LocationAddresses, so it reflects the user's edits whether or not they
                       // were saved.
                       Address defaultAddress = GetDefaultAddress();

                       if (defaultAddress != null)
                       {
                           item.City = defaultAddress.City;
                           item.State = defaultAddress.State;
                           item.Country = defaultAddress.Country;
                       }
                       else
                       {
                           // With no default address the three fields are empty strings, not null.
                           item.City = string.Empty;
                           item.State = string.Empty;
                           item.Country = string.Empty;
                       }

                       return item;
                   }
                   else return null;
               }
               catch (Exception e)
               {
                   TraceTopics.TrackerPlugin.exception(e, "Caught exception in LocationView getter.");
                   return null;
               }
           }
       }

       #endregion //Public Properties

       #region Private Methods

       /// <summary>
       /// Compares each general field control with its kept original. It returns true as soon as
       /// any differs, so only a real change in name, owner, site id, the application location,
       /// external id or source, or the active flag triggers UpdateLocation. Address and attribute
       /// changes are not covered here; the list controls report those through IsDirty.
       /// </summary>
       private bool GetIsDirty()
       {
           using (TraceTopics.TrackerPlugin.scope("GetIsDirty"))
           {
               try
               {
                   long siteId;

                   // An empty box or text that does not parse as a long becomes NO_SITE_ID. For
                   // example, "abc" and "" both give -1, which equals the original -1 for a
                   // location with no SiteId, so that is not a change.
                   if (string.IsNullOrEmpty(_SiteIdTextBox.Text.Trim()) || !long.TryParse(_SiteIdTextBox.Text.Trim(), out siteId))
                   {
                       siteId = LocationPropertiesForm.NO_SITE_ID;
                   }

                   // The comparisons are case-sensitive and use the invariant culture. Each text
                   // value is trimmed first, so only leading or trailing spaces added by the user
                   // are not counted as a change.
                   if (string.Compare(_OriginalName, _NameTextBox.Text.Trim(), false, CultureInfo.InvariantCulture) != 0 ||
                   string.Compare(_OriginalOwnerId, _OwnerTextBox.Text.Trim(), false, CultureInfo.InvariantCulture) != 0 ||
                   string.Compare(_OriginalAppLocId, _AppLocIdTextBox.Text.Trim(), false, CultureInfo.InvariantCulture) != 0 ||
                   string.Compare(_OriginalExternalId, _ExternalIdTextBox.Text.Trim(), false, CultureInfo.InvariantCulture) != 0 ||
                   string.Compare(_OriginalExternalSource, _ExternalSourceTextBox.Text.Trim(), false, CultureInfo.InvariantCulture) != 0 ||
                   _OriginalSiteId != siteId ||
                   _OriginalActive != _ActiveCheckBox.Checked)
                   {
                       return true;
                   }
                   else
                   {
                       return false;
                   }
               }
               catch (Exception e)
               {
                   // If the check fails it reports dirty, so the general data is saved anyway
                   // rather than an edit being skipped.
                   TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to determine the dirty state of the location properties form.  Returning a value of true - which indicates a dirty state.");

                   return true;
               }
           }
       }

       /// <summary>
       /// This is the body of the background save. It saves the general fields, postal addresses,
       /// interaction addresses and attributes, in that order, and only the parts flagged dirty.
       /// The first section that throws shows a warning and returns, so later sections are not
       /// saved. Its warnings are shown on the UI thread, with this form as owner.
       /// </summary>
       private void StoreLocationDataToTracker(bool formDirty, bool addressesDirty, bool iAddressesDirty, bool attributesDirty)
       {
           using (TraceTopics.TrackerPlugin.scope("StoreLocationDataToTracker"))
           {
               TraceTopics.TrackerPlugin.status("Invoke is NOT required in StoreLocationDataToTracker().");

               // The flags were computed on the UI thread at the moment OK was clicked, before
               // this method started on the worker thread.
               if (formDirty)
               {
                   TraceTopics.TrackerPlugin.status("Location general data has changed.  Saving location general data changes.");

                   try
                   {
                       TraceTopics.TrackerPlugin.status("Saving location information to Tracker database.  Location name: {}  Location Id: {}", _LocationDetails.Location.Name, _LocationDetails.Location.LocationId);

                       // The Location passed here already holds the trimmed values that
                       // SaveTextBoxData copied in before the save began.
                       TrackerPlugIn.TrackerUser.UpdateLocation(_LocationDetails.Location);
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location general data.");

                       // Invoke is synchronous, so the worker thread waits until the user
                       // dismisses the warning. After the return, StoreDataCompleted still runs
                       // and closes the dialog with OK.
                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });

                       return;
                   }
               }
               else
               {
                   TraceTopics.TrackerPlugin.status("Location general data has NOT changed.  NOT saving location general data changes.");
               }

               // StoreLocationAddressData catches and reports each failing add, update or delete
               // itself. This catch only sees exceptions raised while it builds its lists.
               if (addressesDirty)
               {
                   try
                   {
                       TraceTopics.TrackerPlugin.status("Location address data has changed.  Saving location address changes.");

                       StoreLocationAddressData();
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location address data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });

                       return;
                   }
               }
               else
               {
                   TraceTopics.TrackerPlugin.status("Location address data has NOT changed.  NOT saving location address changes.");
               }

               // Same pattern as the postal addresses: failures on single items are reported
               // inside the method and do not stop this sequence.
               if (iAddressesDirty)
               {
                   try
                   {
                       TraceTopics.TrackerPlugin.status("Location interaction address data has changed.  Saving location interaction address changes.");

                       StoreLocationInteractionAddressData();
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location interaction address data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });

                       return;
                   }
               }
               else
               {
                   TraceTopics.TrackerPlugin.status("Location interaction address data has NOT changed.  NOT saving location interaction address changes.");
               }

               // Attributes are saved last. An early return from any earlier section means they
               // are not saved.
               if (attributesDirty)
               {
                   try
                   {
                       TraceTopics.TrackerPlugin.status("Location Tracker attribute data has changed.  Saving location interaction Tracker attribute changes.");

                       StoreLocationTrackerAttributeData();
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location attribute data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });

                       return;
                   }
               }
               else
               {
                   TraceTopics.TrackerPlugin.status("Location Tracker attribute data has NOT changed.  NOT saving location Tracker attribute changes.");
               }
           }
       }

       /// <summary>
       /// Compares _OriginalInteractionAddresses with the entries in _InteractionAddressListControl
       /// by instance id, then sends the adds, the updates and the deletes, in that order. Example:
       /// originals with ids 10 and 11, and list entries with ids 11 and 99. Id 10 is deleted,
       /// original 11 gets the list values and is updated, and the entry with id 99 is converted
       /// and added. A failing call shows a warning and the loop goes on with the next item.
       /// </summary>
       private void StoreLocationInteractionAddressData()
       {
           using (TraceTopics.TrackerPlugin.scope("StoreLocationInteractionAddressData"))
           {
               List<LocationInteractionAddress> addressesToDelete = new List<LocationInteractionAddress>();
               List<LocationInteractionAddress> addressesToAdd = new List<LocationInteractionAddress>();
               List<LocationInteractionAddress> addressesToUpdate = new List<LocationInteractionAddress>();

               // This first pass collects the originals that no list entry refers to any more.
               foreach (PELMEDEX.IceLib.Tracker.LocationInteractionAddress origAddress in _OriginalInteractionAddresses)
               {
                   bool needsToBeDeleted = false;

                   // A null instance id becomes -1, so that original can match only a list entry
                   // whose InstanceId is -1.
                   long addressId = origAddress.InteractionAddressInstanceId.HasValue ? origAddress.InteractionAddressInstanceId.Value : -1;

                   foreach (PELMEDEX.ThinClient.PlugIn.Tracker.InteractionAddress newAddress in _InteractionAddressListControl.InteractionAddresses)
                   {
                       // Despite its name, the flag is set when a matching entry exists. Only
                       // originals left unmatched are added to addressesToDelete.
                       if (newAddress.InstanceId == addressId)
                       {
                           needsToBeDeleted = true;
                           break;
                       }
                   }

                   if (!needsToBeDeleted)
                   {
                       addressesToDelete.Add(origAddress);
                   }
               }

               // This second pass sorts each list entry into an update of a matching original or
               // an add of a new record.
               foreach (PELMEDEX.ThinClient.PlugIn.Tracker.InteractionAddress newAddress in _InteractionAddressListControl.InteractionAddresses)
               {
                   PELMEDEX.ThinClient.PlugIn.Tracker.InteractionAddress addy = newAddress;

                   bool isAddress = false;

                   foreach (PELMEDEX.IceLib.Tracker.LocationInteractionAddress origAddress in _OriginalInteractionAddresses)
                   {
                       // Only originals with a non-null instance id can be matched for update, so
                       // a list entry never pairs with an unsaved original.
                       if (origAddress.InteractionAddressInstanceId == newAddress.InstanceId && origAddress.InteractionAddressInstanceId != null)
                       {
                           isAddress = true;

                           // The type and subtype ids are overwritten only when the list entry has
                           // a non-null type with a non-null Id. Otherwise the original's ids are
                           // kept.
                           if (newAddress.InteractionAddressType != null)
                           {
                               if (newAddress.InteractionAddressType.Id != null)
                               {
                                   origAddress.InteractionAddressTypeId = newAddress.InteractionAddressType.Id;
                               }
                           }

                           if (newAddress.InteractionAddressSubtype != null)
                           {
                               if (newAddress.InteractionAddressSubtype.Id != null)
                               {
                                   origAddress.InteractionAddressSubtypeId = newAddress.InteractionAddressSubtype.Id;
                               }
                           }

                           // The value and both default flags are always copied from the list
                           // entry.
                           origAddress.Value = newAddress.Value;
                           origAddress.IsDefault = newAddress.IsDefault;
                           origAddress.IsDefaultAddressForIndividual = newAddress.IsDefaultInteractionAddressForIndividual;

                           // Each matched original is updated, whether or not any copied field
                           // actually differs.
                           addressesToUpdate.Add(origAddress);

                           break;
                       }
                   }

                   // Entries with no matching original are converted to the IceLib type by
                   // AddressHelpers before they are added.
                   if (!isAddress)
                   {
                       addressesToAdd.Add(AddressHelpers.InteractionAddressToLocationInteractionAddress(addy));
                   }
               }

               foreach (LocationInteractionAddress addy in addressesToAdd)
               {
                   try
                   {
                       // New records get the location's id here, just before they are sent,
                       // because the conversion does not set it.
                       addy.LocationId = _LocationDetails.Location.LocationId;

                       TrackerPlugIn.TrackerUser.AddLocationInteractionAddress(addy);

                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       // Each item has its own try, so one failed add shows a warning and the
                       // remaining adds, updates and deletes still run.
                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }

               foreach (LocationInteractionAddress addy in addressesToUpdate)
               {
                   try
                   {
                       TrackerPlugIn.TrackerUser.UpdateLocationInteractionAddress(addy);
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }

               // Originals in the delete list that have no instance id are skipped, because there
               // is no id to delete them by.
               foreach (LocationInteractionAddress addy in addressesToDelete)
               {
                   try
                   {
                       if (addy.InteractionAddressInstanceId.HasValue)
                       {
                           TrackerPlugIn.TrackerUser.DeleteLocationInteractionAddress(addy.InteractionAddressInstanceId.Value);
                       }
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }
           }
       }

       /// <summary>
       /// Works like StoreLocationInteractionAddressData, using _OriginalAddresses and
       /// _AddressListControl.Addresses: the delete list is built first, then the update and add
       /// lists, then the calls are sent as adds, updates, deletes.
       /// </summary>
       private void StoreLocationAddressData()
       {
           using (TraceTopics.TrackerPlugin.scope("StoreLocationAddressData"))
           {
               List<LocationAddress> addressesToDelete = new List<LocationAddress>();
               List<LocationAddress> addressesToAdd = new List<LocationAddress>();
               List<LocationAddress> addressesToUpdate = new List<LocationAddress>();

               // The flag below is set when a list entry still has this original's instance id.
               // Originals left unmatched, including those with a null id unless an entry has id
               // -1, go to addressesToDelete.
               foreach (PELMEDEX.IceLib.Tracker.LocationAddress origAddress in _OriginalAddresses)
               {
                   bool needsToBeDeleted = false;

                   long addressId = origAddress.AddressInstanceId.HasValue ? origAddress.AddressInstanceId.Value : -1;

                   foreach (Address newAddress in _AddressListControl.Addresses)
                   {
                       if (newAddress.InstanceId == addressId)
                       {
                           needsToBeDeleted = true;
                           break;
                       }
                   }

                   if (!needsToBeDeleted)
                   {
                       addressesToDelete.Add(origAddress);
                   }
               }

               foreach (Address newAddress in _AddressListControl.Addresses)
               {
                   Address addy = newAddress;
                   bool isAddress = false;

                   foreach (PELMEDEX.IceLib.Tracker.LocationAddress origAddress in _OriginalAddresses)
                   {
                       // A match needs equal, non-null instance ids. When it is found, the edited
                       // fields are written onto the original object, which is then sent as an
                       // update.
                       if (origAddress.AddressInstanceId == newAddress.InstanceId && origAddress.AddressInstanceId != null)
                       {
                           isAddress = true;

                           // Unlike the interaction-address version, every field is copied,
                           // including the address type id, with no null checks on the list entry.
                           origAddress.City = newAddress.City;
                           origAddress.Country = newAddress.Country;
                           origAddress.AddressTypeId = newAddress.AddressType.Id;
                           origAddress.IsDefault = newAddress.IsDefault;
                           origAddress.IsDefaultAddressForIndividual = newAddress.IsDefaultForIndividual;
                           origAddress.State = newAddress.State;
                           origAddress.StreetAddress = newAddress.StreetAddress;
                           origAddress.Zip = newAddress.Zip;

                           addressesToUpdate.Add(origAddress);

                           break;
                       }
                   }

                   if (!isAddress)
                   {
                       addressesToAdd.Add(AddressHelpers.AddressToLocationAddress(addy));
                   }
               }

               // Each new address is tied to this location by LocationId before
               // AddLocationAddress. A failure on one item is reported and the loop continues.
               foreach (LocationAddress addy in addressesToAdd)
               {
                   try
                   {
                       addy.LocationId = _LocationDetails.Location.LocationId;

                       TrackerPlugIn.TrackerUser.AddLocationAddress(addy);
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }

               foreach (LocationAddress addy in addressesToUpdate)
               {
                   try
                   {
                       TrackerPlugIn.TrackerUser.UpdateLocationAddress(addy);
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }

               // Deletion is by AddressInstanceId only. Entries without one are silently skipped.
               foreach (LocationAddress addy in addressesToDelete)
               {
                   try
                   {
                       if (addy.AddressInstanceId.HasValue)
                       {
                           TrackerPlugIn.TrackerUser.DeleteLocationAddress(addy.AddressInstanceId.Value);
                       }
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }
           }
       }

       /// <summary>
       /// Every attribute now in the list control is sent through
       /// AddUpdateLocationTrackerAttribute, changed or not. Attributes are matched to the
       /// originals in LocationTrackerAttributeViews by TrackerAttributeTypeId, not by instance.
       /// Example: originals with type ids 1 and 2, and the list holding type ids 2 and 3. Types 2
       /// and 3 are sent for add or update, and type 1 is deleted.
       /// </summary>
       private void StoreLocationTrackerAttributeData()
       {
           using (TraceTopics.TrackerPlugin.scope("StoreLocationTrackerAttributeData"))
           {
               List<TrackerAttribute> attributesToAddUpdate = new List<TrackerAttribute>();
               List<TrackerAttributeView> attributesToRemove = new List<TrackerAttributeView>();

               // There is no comparison with the originals here. Deciding between add and update
               // is left to AddUpdateLocationTrackerAttribute.
               attributesToAddUpdate.AddRange(_AttributeListControl.Attributes);

               // Removals are found by checking each original view against all attributes in the
               // control.
               foreach (TrackerAttributeView attrView in _LocationDetails.LocationTrackerAttributeViews)
               {
                   bool needsToBeDeleted = false;

                   foreach (TrackerAttribute attribute in _AttributeListControl.Attributes)
                   {
                       // The loop has no break, so it scans every attribute. The flag, which is
                       // true when the type is still present, can only go from false to true.
                       if (attrView.TrackerAttributeTypeId == attribute.TrackerAttributeTypeId)
                       {
                           needsToBeDeleted = true;
                       }
                   }

                   if (!needsToBeDeleted)
                   {
                       attributesToRemove.Add(attrView);
                   }
               }

               // The location id is set as TrackerEntityId on each attribute before it is sent, so
               // the attribute is bound to this location.
               foreach (PELMEDEX.IceLib.Tracker.TrackerAttribute attribute in attributesToAddUpdate)
               {
                   try
                   {
                       attribute.TrackerEntityId = _LocationDetails.Location.LocationId;

                       TrackerPlugIn.TrackerUser.AddUpdateLocationTrackerAttribute(attribute);
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }

               foreach (PELMEDEX.IceLib.Tracker.TrackerAttributeView attribute in attributesToRemove)
               {
                   try
                   {

                       // A view with no type id becomes -1, and the check below skips it, so no
                       // delete call is made for it.
                       long attrId = attribute.TrackerAttributeTypeId.HasValue ? attribute.TrackerAttributeTypeId.Value : -1;

                       if (attrId >= 0)
                       {
                           // Deletion is keyed by the location id and the attribute type id
                           // together.
                           TrackerPlugIn.TrackerUser.DeleteLocationTrackerAttribute(_LocationDetails.Location.LocationId, attrId);
                       }
                   }
                   catch (Exception e)
                   {
                       TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the location data.");

                       this.Invoke((MethodInvoker)delegate { PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning); });
                   }
               }
           }
       }

       /// <summary>
       /// Copies the LocationDetails address lists into new collections, which then serve as the
       /// comparison base for both address store methods. The constructor calls it once, before the
       /// user can edit anything.
       /// </summary>
       private void InitOrigAddressAndInteractionAddressIds()
       {
           using (TraceTopics.TrackerPlugin.scope("InitOrigAddressAndInteractionAddressIds"))
           {
               _OriginalAddresses = new Collection<LocationAddress>();
               _OriginalInteractionAddresses = new Collection<LocationInteractionAddress>();

               foreach (LocationAddress locationAddress in _LocationDetails.LocationAddresses)
               {
                   _OriginalAddresses.Add(locationAddress);
               }

               foreach (LocationInteractionAddress locationInteractionAddress in _LocationDetails.LocationInteractionAddresses)
               {
                   _OriginalInteractionAddresses.Add(locationInteractionAddress);
               }
           }
       }

       /// <summary>
       /// Returns the first entry in the address list control whose IsDefault is set, or null if
       /// none is. LocationView uses it to fill in city, state and country.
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

               return null;
           }
       }

       #endregion //Private Methods

       #region UI Event Handlers / Methods

       /// <summary>
       /// Loads the Location's fields into the controls, converts each LocationAddress and
       /// LocationInteractionAddress into the list controls' own types, and shows the modification
       /// time and version. If anything throws, a warning is shown and the form stays open with
       /// whatever was filled before the failure.
       /// </summary>
       private void UpdateUI()
       {
           using (TraceTopics.TrackerPlugin.scope("UpdateUI"))
           {
               try
               {
                   // The window title is built from the resource format string and the location's
                   // name as it was loaded.
                   this.Text = string.Format(CultureInfo.CurrentCulture, Resources.LocationPropertiesTitleText, _LocationDetails.Location.Name);
                   _NameTextBox.Text = _LocationDetails.Location.Name;
                   _OwnerTextBox.Text = _LocationDetails.Location.OwnerId;
                   // A null SiteId leaves the box empty. GetIsDirty and SaveTextBoxData both treat
                   // an empty box as no site id.
                   _SiteIdTextBox.Text = _LocationDetails.Location.SiteId.HasValue ? _LocationDetails.Location.SiteId.Value.ToString() : string.Empty;
                   _AppLocIdTextBox.Text = _LocationDetails.Location.ApplicationLocationId;
                   _ExternalIdTextBox.Text = _LocationDetails.Location.ExternalId;
                   _ExternalSourceTextBox.Text = _LocationDetails.Location.ExternalSource;
                   // A null IsActive shows as unchecked, matching _OriginalActive, so the form
                   // opens clean.
                   _ActiveCheckBox.Checked = _LocationDetails.Location.IsActive.HasValue ? _LocationDetails.Location.IsActive.Value : false;

                   // The list control takes its own Address type, so each LocationAddress is
                   // converted by AddressHelpers before AddAddresses.
                   Collection<Address> addresses = new Collection<Address>();

                   foreach (LocationAddress addy in _LocationDetails.LocationAddresses)
                   {
                       Address item = AddressHelpers.LocationAddressToAddress(addy);
                       addresses.Add(item);
                   }

                   _AddressListControl.AddAddresses(addresses);

                   Collection<InteractionAddress> iAddresses = new Collection<InteractionAddress>();

                   foreach (LocationInteractionAddress addy in _LocationDetails.LocationInteractionAddresses)
                   {
                       InteractionAddress item = AddressHelpers.LocationInteractionAddressToInteractionAddress(addy);
                       iAddresses.Add(item);
                   }

                   _InteractionAddressListControl.AddInteractionAddresses(iAddresses);

                   // Attribute views are passed as they are. StoreLocationTrackerAttributeData
                   // later compares with this same LocationTrackerAttributeViews collection.
                   _AttributeListControl.AddAttributes(_LocationDetails.LocationTrackerAttributeViews);

                   if (_LocationDetails.Location.ModifyDateTime.HasValue)
                   {
                       // The "g" format gives the current culture's short date plus short time.
                       _DateModifiedStatusLabel.Text = _LocationDetails.Location.ModifyDateTime.Value.ToString("g", CultureInfo.CurrentCulture);
                   }
                   else
                   {
                       _DateModifiedStatusLabel.Text = Resources.Unknown;
                   }

                   // A missing version or modification time shows the localized Unknown text
                   // instead of an empty label.
                   if (_LocationDetails.Location.Version.HasValue)
                   {
                       _VersionStatusLabel.Text = _LocationDetails.Location.Version.Value.ToString();
                   }
                   else
                   {
                       _VersionStatusLabel.Text = Resources.Unknown;
                   }
               }
               catch (Exception e)
               {
                   TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to update the location properties form UI.");

                   // The caption is the alert caption, not the error caption used for save
                   // failures.
                   PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorLoadingLocationFormData, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
               }
           }
       }

       /// <summary>
       /// This runs on the thread-pool thread that did the save, not the UI thread. It sets
       /// DialogResult and closes the form on the UI thread.
       /// </summary>
       private void StoreDataCompleted(IAsyncResult result)
       {
           using (TraceTopics.TrackerPlugin.scope("StoreDataCompleted"))
           {
               // The delegate was passed as the async state in _OKButton_Click, so it can be
               // recovered here to call EndInvoke.
               LocationPropertiesForm.StoreDataToTrackerDelegate delegater = result.AsyncState as LocationPropertiesForm.StoreDataToTrackerDelegate;

               if (delegater != null)
               {
                   TraceTopics.TrackerPlugin.status("Calling EndInvoke on StoreDataToTrackerDelegate.");

                   // EndInvoke rethrows any exception that escaped StoreLocationDataToTracker.
                   // That method catches failures in each of its sections and returns normally, so
                   // this normally completes.
                   delegater.EndInvoke(result);
               }

               TraceTopics.TrackerPlugin.status("Storage of location data to Tracker completed successfully.  Closing the location properties form.");

               // BeginInvoke queues the close onto the UI thread without blocking this thread. The
               // result is OK even when a section of the save failed and returned early.
               this.BeginInvoke((MethodInvoker)delegate
               {
                   this.DialogResult = DialogResult.OK;
                   this.Close();
               });
           }
       }

       /// <summary>
       /// The only check is that the trimmed name is not empty. Other fields, including the site
       /// id, are not validated here.
       /// </summary>
       private bool IsTextBoxDataValid()
       {
           using (TraceTopics.TrackerPlugin.scope("IsTextBoxDataValid"))
           {
               if (string.IsNullOrEmpty(_NameTextBox.Text.Trim()))
               {
                   TraceTopics.TrackerPlugin.status("Location Name is null or empty.  TextBox data is not valid.");

                   PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.WarningLocationNameEmpty, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                   // Focus goes back to the name box so the user can correct it while the dialog
                   // stays open.
                   _NameTextBox.Focus();

                   return false;
               }
               return true;
           }
       }

       /// <summary>
       /// Writes the trimmed text box values and the active flag into _LocationDetails.Location and
       /// returns true. It returns false when the details or their Location are null, or when
       /// anything throws. The caller treats false as a save error.
       /// </summary>
       private bool SaveTextBoxData()
       {
           using (TraceTopics.TrackerPlugin.scope("SaveTextBoxData"))
           {
               try
               {
                   if (_LocationDetails != null && _LocationDetails.Location != null)
                   {
                       // Trimmed values are stored, matching the trimmed comparison in GetIsDirty.
                       _LocationDetails.Location.ApplicationLocationId = _AppLocIdTextBox.Text.Trim();
                       _LocationDetails.Location.ExternalId = _ExternalIdTextBox.Text.Trim();
                       _LocationDetails.Location.ExternalSource = _ExternalSourceTextBox.Text.Trim();
                       _LocationDetails.Location.Name = _NameTextBox.Text.Trim();
                       _LocationDetails.Location.OwnerId = _OwnerTextBox.Text.Trim();

                       // The site id text is not trimmed before parsing. Empty text and text that
                       // does not parse both give a null SiteId. For example, "42" gives 42, and
                       // "" or "x" gives null.
                       if (string.IsNullOrEmpty(_SiteIdTextBox.Text))
                       {
                           _LocationDetails.Location.SiteId = null;
                       }
                       else
                       {
                           long siteId;

                           if(long.TryParse(_SiteIdTextBox.Text, out siteId))
                           {
                               _LocationDetails.Location.SiteId = siteId;
                           }
                           else
                           {
                               _LocationDetails.Location.SiteId = null;
                           }
                       }

                       // The Location's nullable IsActive always ends up true or false here, never
                       // null.
                       _LocationDetails.Location.IsActive = _ActiveCheckBox.Checked ? true : false;

                       return true;
                   }
                   else
                   {
                       // No message box is shown here. _OKButton_Click shows the save error when
                       // this returns false.
                       TraceTopics.TrackerPlugin.error("Could not save the text box data because one or both of _LocationDetails and _LocationDetails.Location was null.");

                       return false;
                   }
               }
               catch (Exception e)
               {
                   TraceTopics.TrackerPlugin.exception(e, "Caught an exception while trying to save the TextBox data.");

                   return false;
               }
           }
       }

       /// <summary>
       /// The button's DialogResult is OK, so the form's DialogResult is already OK when this runs.
       /// Each path sets DialogResult to decide whether the dialog closes: None keeps it open, and
       /// Abort or a later OK closes it.
       /// </summary>
       private void _OKButton_Click(object sender, EventArgs e)
       {
           using (TraceTopics.TrackerPlugin.scope("_OKButton_Click"))
           {
               _AddressListControl.VerifyDefaultAddress();
               _InteractionAddressListControl.VerifyDefaultInteractionAddress();

               // SaveTextBoxData runs before the name check, so the Location already holds the
               // edited values even when validation then keeps the dialog open.
               if (!SaveTextBoxData())
               {
                   TraceTopics.TrackerPlugin.warning("Aborting save location operation because SaveTextBoxData() returned false.");
                  
                   PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                   // Setting None undoes the OK from the button, so the dialog stays open after
                   // the warning.
                   this.DialogResult = DialogResult.None;
                   return;
               }

               if (!IsTextBoxDataValid())
               {
                   TraceTopics.TrackerPlugin.warning("Canceling save location operation because IsTextBoxDataValid() returned false.");
                   this.DialogResult = DialogResult.None;
                   return;
               }

               if (_LocationDetails != null && _LocationDetails.Location != null)
               {
                   // LocationId is checked here because every save call below relies on it. A
                   // missing id or name closes the dialog with Abort.
                   if (string.IsNullOrEmpty(_LocationDetails.Location.Name) || string.IsNullOrEmpty(_LocationDetails.Location.LocationId))
                   {
                       TraceTopics.TrackerPlugin.error("Aborting save location operation.  Either the location id or the location name was null or empty");

                       PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                       this.DialogResult = DialogResult.Abort;
                       return;
                   }
                   else
                   {
                       // The dialog is kept open while the background save runs.
                       // StoreDataCompleted later sets OK and closes it.
                       this.DialogResult = DialogResult.None;

                       try
                       {
                           // The wait cursor stays until the form closes. Nothing here resets it.
                           this.Cursor = Cursors.WaitCursor;

                           LocationPropertiesForm.StoreDataToTrackerDelegate locationDelegate = new LocationPropertiesForm.StoreDataToTrackerDelegate(this.StoreLocationDataToTracker);
                           // All four dirty flags are evaluated here, on the UI thread, before the
                           // background call starts. The delegate itself is passed as async state
                           // so StoreDataCompleted can call EndInvoke on it.
                           IAsyncResult ar = locationDelegate.BeginInvoke(GetIsDirty(), _AddressListControl.IsDirty, _InteractionAddressListControl.IsDirty, _AttributeListControl.IsDirty, new AsyncCallback(this.StoreDataCompleted), locationDelegate);
                       }
                       catch (Exception ex)
                       {
                           // This catch only sees failures while starting the call. Errors during
                           // the save are reported by StoreLocationDataToTracker or come out of
                           // EndInvoke in StoreDataCompleted.
                           TraceTopics.TrackerPlugin.exception(ex, "Caught an exception during the background execution of StoreLocationDataToTracker().");

                           PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                           this.DialogResult = DialogResult.Abort;
                           this.Close();
                       }
                   }
               }
               else
               {
                   TraceTopics.TrackerPlugin.warning("Not saving Location data because the location details object was null.");

                   PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorSavingLocation, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                   // Without location details nothing can be saved, so the dialog closes with
                   // Abort after the warning.
                   this.DialogResult = DialogResult.Abort;
                   this.Close();
               }
           }
       }

       #endregion //UI Event Handlers / Methods
   }
}
