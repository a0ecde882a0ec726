/*
 * Shows an organization's locations in a read-only grid whose rows each carry their LocationView
 * in the row Tag, and lets the user add, edit and delete them. The Locations setter and the merge
 * helpers replace the backing list and rebuild the grid, while edits patch matching rows in place
 * by Id. Viewing or editing goes through an asynchronous details request whose callback opens the
 * properties form, and adding goes through a modal wizard that merges the new location twice, once
 * from the wizard's own data and once from a details request. Grid updates that may arrive off the
 * UI thread are marshalled back with BeginInvoke or Invoke first.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public partial class LocationListControl : UserControl
    {
        /// <summary>
        /// Organization whose locations are listed; DoInsert needs it set, and UpdateDataGridView
        /// reads its Name while tracing.
        /// </summary>
        private PELMEDEX.IceLib.Tracker.Organization _Organization;
        /// <summary>
        /// Backing list for the grid; the grid rows are rebuilt from it, and each row's Tag refers
        /// to one of its items.
        /// </summary>
        private Collection<LocationView> _Locations;

        /// <summary>
        /// Matches UpdateLocationInGrid so that method can re-post itself to the UI thread with its
        /// argument through BeginInvoke.
        /// </summary>
        private delegate void UpdateLocationInGridDelegate(LocationView locationView);

        /// <summary>
        /// Builds the designer-made buttons, tooltip and two-column grid, and wires their event
        /// handlers.
        /// </summary>
        public LocationListControl()
        {
            InitializeComponent();
        }

        #region Public Properties

        /// <summary>
        /// Hidden from the designer so the list is neither shown in the property grid nor
        /// serialized into form code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<LocationView> Locations
        {
            // Hands out a fresh read-only wrapper on each call, so callers cannot change the list,
            // and gives an empty one when nothing has been set yet.
            get
            {
                if (_Locations == null)
                {
                    return new ReadOnlyCollection<LocationView>(new Collection<LocationView>());
                }

                return new ReadOnlyCollection<LocationView>(_Locations);
            }
            // A non-null value is wrapped in a new Collection and the grid is rebuilt from it;
            // null only resets the list to empty and leaves the grid rows as they are.
            set
            {
                if (value != null)
                {
                    _Locations = new Collection<LocationView>(value);
                    UpdateDataGridView();
                }
                else
                {
                    _Locations = new Collection<LocationView>();
                }
            }
        }

        /// <summary>
        /// Plain pass-through; setting it does not refresh the grid.
        /// </summary>
        public Organization Organization
        {
            get { return _Organization; }
            set { _Organization = value; }
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Clears grid rows first, then the list; any exception, such as when no list was ever set,
        /// is traced and not rethrown.
        /// </summary>
        internal void Reset()
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    _LocationsDataGridView.Rows.Clear();
                    _Locations.Clear(); 
                }
                catch (Exception e)
                {
                    TraceTopics.TrackerWizards.exception(e, "Caught an exception while resetting the LocationListControl.");
                }
            }
        }

        #endregion
        #region private Methods

        /// <summary>
        /// Only clicks on a link cell in a data row open the location's properties; header clicks
        /// and clicks in the address column do nothing.
        /// </summary>
        private void _LocationsDataGridView_CellContentClick(
            object sender, 
            DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    if (IsANonHeaderLinkCell(e))
                    {
                        HandleLinkClick(e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Keeps the name link readable on the highlighted row: white link text when the cell is
        /// selected, otherwise the same blue the designer sets on the column.
        /// </summary>
        void _LocationsDataGridView_CellFormatting(
            object sender, 
            DataGridViewCellFormattingEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    if (e.ColumnIndex == _NameColumn.Index)
                    {
                        DataGridViewLinkCell linkCell = _LocationsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewLinkCell;
                        if (linkCell != null)
                        {
                            if (linkCell.Selected)
                            {
                                linkCell.LinkColor = Color.White;
                                linkCell.VisitedLinkColor = Color.White;
                            }
                            else
                            {
                                linkCell.LinkColor = Color.Blue;
                                linkCell.VisitedLinkColor = Color.Blue;
                            }
                        }
                    } 
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds every grid row from the list, in list order; callers replace the list first and
        /// then call this.
        /// </summary>
        private void UpdateDataGridView()
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                // BeginInvoke queues the rebuild on the UI thread and returns at once, so the grid
                // may not be updated yet when the caller continues.
                if (InvokeRequired)
                {
                    TraceTopics.TrackerWizards.status("Invoke is required, invoking UpdateDataGridView.");
                    BeginInvoke(new MethodInvoker(UpdateDataGridView));
                    return;
                }

                try
                {
                    TraceTopics.TrackerWizards.status("Invoke is NOT required.");

                    // Clearing first keeps a rebuild from duplicating rows that were already
                    // shown.
                    _LocationsDataGridView.Rows.Clear();

                    // Organization must be set by now, because its Name is read here; otherwise
                    // the exception is traced and the grid stays empty.
                    TraceTopics.TrackerWizards.status("Loading {} locations for {} into the DataGridView.",
                        _Locations.Count, _Organization.Name);

                    // Reads the list through the Locations getter, which wraps the same backing
                    // list.
                    foreach (LocationView oLocation in Locations)
                    {
                        int rowIndex = _LocationsDataGridView.Rows.Add(
                            new object[] { oLocation.Name, GetDisplayAddress(oLocation) });

                        TraceTopics.TrackerWizards.verbose("Added new row to DataGridView.  Index: {}, Location Name: {}",
                            rowIndex, oLocation.Name);

                        // Fixed row height for every row.
                        _LocationsDataGridView.Rows[rowIndex].Height = 20;
                        // The Tag is how the click, edit, delete and update paths find the
                        // LocationView behind a row.
                        _LocationsDataGridView.Rows[rowIndex].Tag = oLocation;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Joins City, State and Country with single spaces and skips the empty parts, e.g.
        /// "Paris", "" and "France" gives "Paris France", and all three empty gives an empty
        /// string.
        /// </summary>
        private string GetDisplayAddress(LocationView location)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    StringBuilder sb = new StringBuilder();

                    if (!string.IsNullOrEmpty(location.City))
                    {
                        sb.Append(location.City);
                    }
                    if (!string.IsNullOrEmpty(location.State))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        sb.Append(location.State);
                    }
                    if (!string.IsNullOrEmpty(location.Country))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        sb.Append(location.Country);
                    }

                    return sb.ToString();

                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, 
                        "Caught exception while trying to create a display address for a location.");
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Row index -1 is the column-header row; an invalid column index throws inside the try and
        /// yields false.
        /// </summary>
        private bool IsANonHeaderLinkCell(DataGridViewCellEventArgs cellEvent)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    if (cellEvent.RowIndex != -1 &&
                        _LocationsDataGridView.Columns[cellEvent.ColumnIndex] is DataGridViewLinkColumn)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Looks up the clicked row's LocationView from its Tag and starts the details request for
        /// its Id.
        /// </summary>
        private void HandleLinkClick(DataGridViewCellEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    LocationView location = _LocationsDataGridView.Rows[e.RowIndex].Tag as LocationView;
                    object value = _LocationsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    // A DBNull cell value ends the click without opening anything.
                    if (value is DBNull)
                    {
                        return;
                    }
                    string strValue = value.ToString();
                    if (location != null)
                    {
                        ShowLocationProperties(location.Id);
                    } 
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                }
            }
        }

        /// <summary>
        /// Opens the properties of the selected row, the same way a link click does, but reads the
        /// name from the first column.
        /// </summary>
        private void DoEdit()
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    // With no row selected, this index throws and the general catch shows the edit
                    // error box; SelectionChanged disables the Edit button in that state.
                    int selectedIndex = _LocationsDataGridView.SelectedRows[0].Index;
                    LocationView location = _LocationsDataGridView.Rows[selectedIndex].Tag as LocationView;
                    object value = _LocationsDataGridView.Rows[selectedIndex].Cells[0].Value;
                    if (value is DBNull)
                    {
                        return;
                    }

                    string strValue = value.ToString();
                    if (location != null)
                    {
                        ShowLocationProperties(location.Id);
                    }
                }
                catch (Win32Exception e)
                {
                    TraceTopics.TrackerPlugin.exception(e);
                }
                catch (Exception e)
                {
                    TraceTopics.TrackerPlugin.exception(e);
                    LocalizedMessageBox.Show(
                        this, 
                        Resources.ErrorOrganizationPropertiesEditLocation, 
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Removes the selected location from the list and grid at once, then asks the server to
        /// delete it without waiting for a result.
        /// </summary>
        private void DoDelete()
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                try
                {
                    // Nothing is selected, so there is nothing to remove.
                    if (_LocationsDataGridView.SelectedRows.Count <= 0)
                    {
                        TraceTopics.TrackerWizards.status("No location was selected.  There is nothing to delete.");
                        return;
                    }

                    LocationView location = _LocationsDataGridView.SelectedRows[0].Tag as LocationView;

                    // Builds a new list without every entry whose Id matches the selected one, so
                    // duplicates of that Id all go away.
                    if (location != null && _Locations != null)
                    {
                        Collection<LocationView> newLocations = new Collection<LocationView>();

                        foreach (LocationView view in _Locations)
                        {
                            if (view.Id != location.Id)
                            {
                                newLocations.Add(view);
                            }
                        }

                        // Going through the setter replaces the list and rebuilds the grid.
                        Locations = new ReadOnlyCollection<LocationView>(newLocations);

                        // The two null arguments pass no completion callback, so a server failure
                        // here does not put the row back.
                        TrackerPlugIn.TrackerUser.DeleteLocationAsync(location.Id, false, true, null, null);
                    } 
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                    LocalizedMessageBox.Show(
                        this, 
                        Resources.ErrorOrganizationPropertiesDeleteLocation, 
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs the add-location wizard modally for the current organization and merges the added
        /// location into the list.
        /// </summary>
        private void DoInsert()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    if (_Organization != null)
                    {
                        TraceTopics.TrackerWizards.status(
                            "Starting the AddLocation so the user can add a location for organization {} with Id {}.",
                            _Organization.Name, _Organization.OrganizationId);

                        // The wizard's LocationAdded event starts a separate details request whose
                        // callback, GetLocationDetailsComplete, also merges the location; both
                        // merges replace by Id, so the list keeps one entry.
                        AddLocationWizardForm dlg = new AddLocationWizardForm(_Organization);
                        dlg.LocationAdded += new EventHandler<LocationAddedEventArgs>(dlg_LocationAdded);
                        dlg.StartPosition = FormStartPosition.Manual;
                        dlg.TopMost = false;
                        // Places the wizard 100 pixels right of and below the top-left corner of
                        // the main form rather than centring it.
                        Point location = new Point(PrimeForm.Form.Location.X + 100, PrimeForm.Form.Location.Y + 100);
                        dlg.Location = location;
                        // Blocks until the wizard closes; the code below runs only after that.
                        dlg.ShowDialog();

                        // Builds the list entry from the wizard's own data, without waiting for
                        // the server details.
                        if (dlg.LocationWasAdded)
                        {
                            LocationView location2 = new LocationView();
                            location2.Id = dlg.TheLocation.LocationId;

                            location2.Name = dlg.TheLocation.Name;

                            // Takes City, State and Country from the addresses marked as default;
                            // if several are marked, the last one wins.
                            foreach (LocationAddress address in dlg.Addresses)
                            {
                                if (address.IsDefault.HasValue && address.IsDefault.Value)
                                {
                                    location2.City = address.City;
                                    location2.State = address.State;
                                    location2.Country = address.Country;
                                }
                            }
 
                            // Add a row for the new location.
                            AddLocationToGrid(location2);
                        }
                    }
                    else
                    {
                        // Without an organization the wizard cannot start; the general catch below
                        // traces this and warns the user.
                        throw new ApplicationException("Organization was null.  Cannot start add location wizard.");
                    }

                }
                catch (Win32Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "An exception was caught while the AddLocation Wizard was running.");
                    // Showing the warning is wrapped on its own so that a failure to show it is
                    // traced instead of escaping the handler.
                    try
                    {
                        LocalizedMessageBox.Show(
                           Resources.ErrorAddLocationWizardGeneral, 
                           Resources.ErrorCaptionTrackerError,
                           MessageBoxButtons.OK, 
                           MessageBoxIcon.Warning);
                    }
                    catch (Exception exZ)
                    {
                        TraceTopics.TrackerPlugin.exception(exZ, 
                            "An exception was caught while trying to alert the user about the *last* exception while the AddLocation Wizard was running.");
                    }
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous details fetch for the given Id; GetLocationDetailsCompleted shows
        /// the properties form when it returns.
        /// </summary>
        private void ShowLocationProperties(string locationId)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    TraceTopics.TrackerPlugin.note("Setting cursor to wait cursor.");
                    // Wait cursor marks the pending request; the handlers below set it back to the
                    // default only when starting the request fails.
                    Cursor = Cursors.WaitCursor; 

                    TraceTopics.TrackerPlugin.status(
                        "Asynchronously retrieving location details for location with id {}.",
                        locationId);
                    TrackerPlugIn.TrackerUser.GetLocationDetailsAsync(
                        locationId, GetLocationDetailsCompleted, null);
                }
                catch (IceLibException ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                    Cursor = Cursors.Default; 
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                    Cursor = Cursors.Default; 
                }
            }
        }

        /// <summary>
        /// Completion callback for the details fetch started by ShowLocationProperties.
        /// </summary>
        private void GetLocationDetailsCompleted(object sender, GetLocationDetailsCompletedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // A returned error is rethrown so that the catch below traces it along with
                    // any other failure in this callback.
                    if (e.Error == null)
                    {
                        string locationId = string.Empty;
                        if (e.LocationDetails != null &&
                            e.LocationDetails.Location != null &&
                            e.LocationDetails.Location.LocationId != null)
                        {
                            locationId = e.LocationDetails.Location.LocationId;
                            TraceTopics.TrackerPlugin.status(
                                "Successfully retrieved location details for location with id {}.",
                                locationId);
                        }
                        // Missing details or a missing Id leave locationId empty, and no form is
                        // shown.
                        if (string.IsNullOrEmpty(locationId))
                        {
                            TraceTopics.TrackerPlugin.warning(
                                "The location id was null or empty, so the location properties form will not be shown");
                            return;
                        }

                        TraceTopics.TrackerPlugin.status(
                            "Showing properties for Location \"{}\" with id {}",
                            locationId);
                        LocationPropertiesForm dlg = new LocationPropertiesForm(e.LocationDetails);
                        dlg.StartPosition = FormStartPosition.CenterParent;
                        // The form runs modally; only an OK result copies its LocationView back
                        // into the grid.
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            UpdateLocationInGrid(dlg.LocationView);
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.error(
                            "e.error was not null in callback method GetLocationDetailsCompleted.");

                        throw e.Error;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex,
                        "Caught an exception in the callback method GetLocationDetailsCompleted.");
                }
            }
        }

        /// <summary>
        /// Copies name and address from the given view into every row with the same Id, then
        /// re-sorts by name.
        /// </summary>
        private void UpdateLocationInGrid(LocationView locationView)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Re-posts itself to the UI thread through the delegate so that grid cells are
                    // only touched on the thread that owns them.
                    if (InvokeRequired)
                    {
                        TraceTopics.TrackerPlugin.status("Invoke was required in LocationListControl.UpdateLocationInGrid");
                        BeginInvoke(new UpdateLocationInGridDelegate(UpdateLocationInGrid), locationView);
                        return;
                    }

                    foreach (DataGridViewRow row in _LocationsDataGridView.Rows)
                    {
                        LocationView rowView = row.Tag as LocationView;
                        // Ids are matched with String.Compare, so a difference in case counts as a
                        // different location.
                        if (rowView != null && locationView != null &&
                            String.Compare(locationView.Id, rowView.Id) == 0)
                        {
                            // The row's own LocationView is changed in place, and it is the same
                            // object held in the backing list, so the list reflects the edit too.
                            rowView.Name = locationView.Name;
                            rowView.City = locationView.City;
                            rowView.State = locationView.State;
                            rowView.Country = locationView.Country;

                            // Cells are addressed by position, matching the designer's column
                            // order of name then address.
                            row.Cells[0].Value = locationView.Name;
                            row.Cells[1].Value = GetDisplayAddress(rowView);
                        }
                    }
                    // Sorts ascending on the name column even when no row matched.
                    _LocationsDataGridView.Sort(_LocationsDataGridView.Columns[0], ListSortDirection.Ascending);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex,
                        "Caught an exception while trying to update a locatoin in the DataGridView.");
                }
            }
        }

        /// <summary>
        /// Replaces any entry with the same Id, or else appends, e.g. [A, B] plus a new B gives [A,
        /// new B], and [A] plus C gives [A, C].
        /// </summary>
        private void AddLocationToGrid(LocationView location)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Add a new row to the DataGridview locations list.
                    Collection<LocationView> newLocations = new Collection<LocationView>();
                    foreach (LocationView loc in _Locations)
                    {
                        if (loc.Id != location.Id)
                        {
                            newLocations.Add(loc);
                        }
                    }
                    // The added location always goes last, and after the merge it is the only
                    // entry with its Id.
                    newLocations.Add(location);
                    // Going through the setter rebuilds the grid from the merged list.
                    Locations = new ReadOnlyCollection<LocationView>(newLocations);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex,
                        "Caught an exception while trying to add a location to the grid.");
                }
            }
        }

        /// <summary>
        /// Completion callback for the request started when the wizard reports a new location;
        /// merges it by Id, like AddLocationToGrid.
        /// </summary>
        private void GetLocationDetailsComplete(object sender, GetLocationDetailsCompletedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    LocationView locView = new LocationView();
                    locView.Id = e.LocationDetails.Location.LocationId;
                    locView.Name = e.LocationDetails.Location.Name;
                    // Missing default address leaves City, State and Country unset, which shows as
                    // an empty address column.
                    Address address = GetDefaultAdress(e.LocationDetails.LocationAddresses);
                    if (address != null)
                    {
                        locView.City = address.City;
                        locView.State = address.State;
                        locView.Country = address.Country;
                    }
                    if (_Locations != null)
                    {
                        // Invoke runs the merge on the UI thread and waits for it, so the list is
                        // replaced before the grid rebuild is requested.
                        if (InvokeRequired)
                        {
                            MethodInvoker invoker = delegate
                            {
                                Collection<LocationView> locViews = new Collection<LocationView>();
                                foreach (LocationView v in _Locations)
                                {
                                    if (v.Id != locView.Id)
                                    {
                                        locViews.Add(v);
                                    }
                                }
                                locViews.Add(locView);
                                // Assigns the field directly and skips the setter; the explicit
                                // UpdateDataGridView call below redraws the grid.
                                _Locations = locViews;
                            };
                            this.Invoke(invoker);
                        }
                        else
                        {
                            Collection<LocationView> locViews = new Collection<LocationView>();
                            foreach (LocationView v in _Locations)
                            {
                                if (v.Id != locView.Id)
                                {
                                    locViews.Add(v);
                                }
                            }
                            locViews.Add(locView);
                            _Locations = locViews;
                        }
                        // Marshals itself to the UI thread if needed.
                        UpdateDataGridView();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception in GetLocationDetailsComplete.");
                }
            }
        }

        /// <summary>
        /// Returns the first address marked as default, converted by AddressHelpers; null when none
        /// is marked or when reading the list fails.
        /// </summary>
        private Address GetDefaultAdress(ReadOnlyCollection<LocationAddress> locationAddresses)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    foreach (LocationAddress locAddress in locationAddresses)
                    {
                        if (locAddress.IsDefault.HasValue && locAddress.IsDefault.Value == true)
                        {
                            return AddressHelpers.LocationAddressToAddress(locAddress);
                        }
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, 
                        "Caught an exception while trying to determine and format the default address.");
                    return null;
                }
            }
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Keyboard shortcuts: Delete removes, Insert adds and Return edits, through the same paths
        /// as the buttons.
        /// </summary>
        private void _LocationListView_KeyDown(object sender, KeyEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope())
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        DoDelete();
                        break;

                    case Keys.Insert:
                        DoInsert();
                        break;

                    case Keys.Return:
                        DoEdit();
                        break;
                }
            }
        }

        private void _AddButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                DoInsert(); 
            }
        }

        private void _EditButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                DoEdit(); 
            }
        }

        private void _DeleteButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                DoDelete(); 
            }
        }

        /// <summary>
        /// The wizard raises this when it has created a location; the details are fetched
        /// asynchronously and merged in GetLocationDetailsComplete.
        /// </summary>
        private void dlg_LocationAdded(object sender, LocationAddedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    TrackerPlugIn.TrackerUser.GetLocationDetailsAsync(
                        e.LocationId, GetLocationDetailsComplete, null);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex,
                        "Caught an exception while trying to retrieve the location details.");
                }
            }
        }
        /// <summary>
        /// Edit and Delete are enabled only while a row is selected; multi-select is off, so that
        /// is at most one row.
        /// </summary>
        private void _LocationsDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                if (_LocationsDataGridView.SelectedRows.Count > 0)
                {
                    _EditButton.Enabled = true;
                    _DeleteButton.Enabled = true;
                }
                else
                {
                    _EditButton.Enabled = false;
                    _DeleteButton.Enabled = false;
                }
            }
        }
        #endregion
    }
}
