using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
// using PELMEDEX.Diagnostics;  // binds nothing in the tree
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// A control that manages and maintains and resolves the current location of a 
    /// tracked object (person, role, function, station, etc.)
    /// </summary>
    public partial class LocationSelectorToolstrip : UserControl
    {
        private static Int32 MAX_NUM_RESULTS_SHOWN_DEFAULT = 50;
        private static Int32 MAIN_ITEM_RESULTS_SHOWN_DEFAULT = 10;

        #region Private Members

        private LocationView _SelectedLocation;
        private OrganizationView _OrganizationView;
        private Organization _Organization;
        private System.Drawing.Font _NormalFont;
        private System.Drawing.Font _BoldFont;
        private Int32 _MaxResultsShown = MAX_NUM_RESULTS_SHOWN_DEFAULT;
        private Boolean _IsResolved;

        #endregion

        #region Events

        /// <summary>
        /// This event is raised when the state of the LocationSelector changes.  
        /// Every time the location is resolved or unresolved, this event is raised.
        /// </summary>
        public event EventHandler<ResolutionStateChangedEventArgs> ResolutionStateChanged;

        /// <summary>
        /// The TextChanged event is raised every time the user changes the text in this 
        /// control.  If the control is already in a resolved state, the text being changed would
        /// mean the location is no longer resolved, so the ResolutionStateChanged event would
        /// also be raised.  If the text is changed when the location is in an unresolved state, the
        /// ResolutionStateChanged event would not be raised.
        /// </summary>
        public new event EventHandler<System.EventArgs> TextChanged;

        #endregion

        #region Constructors

        public LocationSelectorToolstrip()
        {
            InitializeComponent();

            // The menu is not a child control, so it does not inherit RightToLeft and has to be
            // kept in sync by hand, both here and whenever the setting changes.
            _ContextMenuStrip.RightToLeft = RightToLeft;
            RightToLeftChanged += LocationSelectorToolstrip_RightToLeftChanged;
            
            // The control must start off disabled, since it does not yet have the necessary
            // system information to run a search.  It will be enabled when the OrganizationView
            // property is set.
            Enabled = false;

            // The normal font copies the text box font and is applied to overflow items. The bold
            // font is derived from the "more matches" item.
            _NormalFont = new System.Drawing.Font(_SquiggleTextBox.Font.FontFamily, _SquiggleTextBox.Font.Size, _SquiggleTextBox.Font.Style, System.Drawing.GraphicsUnit.Point, 0);
            _BoldFont = new System.Drawing.Font(_MoreMatchesToolStripMenuItem.Font.FontFamily, _MoreMatchesToolStripMenuItem.Font.Size, _MoreMatchesToolStripMenuItem.Font.Style | System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _MoreMatchesToolStripMenuItem.Font = _BoldFont;
            _FindAllMatchesToolStripMenuItem.Font = _BoldFont;
            
            _AddNewLocationToolStripMenuItem.Image = Resources.AddLocationImage;
            _FindAllMatchesToolStripMenuItem.Image = Resources.SearchImage;

            _SquiggleTextBox.ShowSquiggle = true;
            _SquiggleTextBox.ShowLink = false;
            _SquiggleTextBox.LinkClicked += _SquiggleTextBox_LinkClicked;

            _ButtonToolStrip.Renderer = new EntitySelectorRenderer(new EntitySelectorColorTable());
            _MoreMatchesToolStripMenuItem.DropDownItemClicked += _ContextMenuStrip_DropDownItemClicked;
                 
        }

        #endregion

        #region Properties

        /// <summary>
        /// The OrganizationView property must be set in order for this control to be able to
        /// search for locations.
        /// </summary>
        public OrganizationView OrganizationView
        {
            get { return _OrganizationView; }
            set
            {
                _OrganizationView = value;

                // If the organization is null, disable the control.
                if (_OrganizationView == null)
                {
                    Enabled = false;
                    Reset();
                }
                else
                {
                    Enabled = true;
                }
            }
        }

        /// <summary>
        /// The LocationView that is currently selected.  This property will return null if there is
        /// no resolved location selected.
        /// </summary>
        public LocationView LocationView
        {
            get { return _SelectedLocation; }
        }

        /// <summary>
        /// Indicates whether the location is currently resolved.
        /// </summary>
        public Boolean IsResolved
        {
            get { return _IsResolved; }
            // Every assignment raises ResolutionStateChanged, even when the value is unchanged, so
            // Reset on an already-unresolved control still fires the event.
            private set
            {
                _IsResolved = value;

                // Clear the selected location when the location becomes unresolved.
                if (!_IsResolved)
                {
                    _SelectedLocation = null;
                }

                // Raise the ResolutionStateChanged event.
                OnResolutionStateChanged();
            }
        }

        /// <summary>
        /// Gets and sets the maximum number of results that 
        /// should be shown in the results dropdown.
        /// </summary>
        public Int32 MaxResultsShown
        {
            get { return _MaxResultsShown; }
            set { _MaxResultsShown = value; }
        }

        #endregion

        #region Overridden Properties

        /// <summary>
        /// The Text property reflects the text entered in the search bar (TextBox).
        /// </summary>
        public override string Text
        {
            get
            {
                return _SquiggleTextBox.Text;
            }
            set
            {
                // The getter reads the inner text box; setting Text writes both the base
                // control's text and the text box.
                base.Text = value;
                _SquiggleTextBox.Text = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Force the location to become resolved.  Calling this method raises the 
        /// ResolutionStateChanged event but does not raise a TextChanged event unless the 
        /// presence of a squiggly caused the text displayed in the control to change.
        /// </summary>
        /// <param name="location">The LocationView that the control is to display as it's resolved
        /// value.</param>
        public void Resolve(LocationView location)
        {
            // A null location is ignored, which leaves the state and text as they were. A clicked
            // menu item without a LocationView tag therefore does nothing.
            if (location != null)
            {
                // The state is cleared quietly first, so the text is set while the control is
                // unresolved. The resulting text-changed callback therefore raises TextChanged but
                // does not reset anything, and only afterwards is the state marked resolved.
                _IsResolved = false;
                _SquiggleTextBox.Text = location.Name;
                _SquiggleTextBox.ShowSquiggle = false;
                _SquiggleTextBox.ShowLink = true;
                _SelectedLocation = location;
                _AddNewLocationToolStripMenuItem.Text = Resources.LocationSelectorAddNewLocationDefaultMenuText;
                IsResolved = true;
            }
        }

        /// <summary>
        /// Clears the location and resets the state of the control to unresolved.  If calling this 
        /// method causes the text displayed in the control to change (by removing the squiggle 
        /// highlighting), the TextChanged event will also be raised.
        /// </summary>
        public void Reset()
        {
            // IsResolved is cleared before the text is emptied. The text change then re-enters
            // _SquiggleTextBox_TextChanged and finds the control unresolved, so Reset does not
            // recurse; only TextChanged is raised.
            IsResolved = false;
            _SelectedLocation = null;
            _SquiggleTextBox.ShowSquiggle = true;
            _SquiggleTextBox.ShowLink = false;
            _SquiggleTextBox.Text = String.Empty;
        }

        #endregion

        #region Protected Methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down messages are handled. Return is consumed, so the containing form never
            // sees it as an accept key, and every other key takes the normal path.
            if((msg.Msg == NativeMethods.WM_KEYDOWN) || (msg.Msg == NativeMethods.WM_SYSKEYDOWN))
            {
                Keys key = keyData;
                switch (key)
                {
                    case Keys.Return:
                        InitiateSearch();
                        return true;
                    default:
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This function raises the ResolutionStateChanged event.
        /// </summary>
        private void OnResolutionStateChanged()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                if (ResolutionStateChanged != null)
                {
                    ResolutionStateChanged(this, new ResolutionStateChangedEventArgs(_IsResolved));
                }
            }
        }

        /// <summary>
        /// Raises the TextChanged event.
        /// </summary>
        private void OnTextChanged()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                if (TextChanged != null)
                {
                    TextChanged(this, EventArgs.Empty);
                }
            }
        }

        #region Async Event Handlers

        private void GetOrganizationDetailsCompleted(object sender, GetOrganizationDetailsCompletedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                if (e.Error == null)
                {
                    // _Organization is set only by a successful search, so the add-new item does
                    // nothing until at least one search has completed.
                    _Organization = e.OrganizationDetails.Organization;
                    UpdateUI(e.OrganizationDetails.LocationViews);
                }
                else
                {
                    TraceTopics.TrackerPlugin.exception(e.Error);
                }
            }
        }

        #endregion

        /// <summary>
        /// Populates the dropdown with locations once they have been retrieved from the organization.
        /// </summary>
        /// <param name="locations">The locations property from the retrieved organization.</param>
        private delegate void UpdateUIDelegate(ReadOnlyCollection<LocationView> locations);

        private void UpdateUI(ReadOnlyCollection<LocationView> locations)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // GetOrganizationDetailsAsync may complete on a worker thread. The call is
                    // marshalled back to the UI thread before any menu item is touched, and this
                    // method returns straight away, without waiting for the update.
                    if (InvokeRequired)
                    {
                        TraceTopics.TrackerPlugin.status("Invoke is required in LocationSelectorToolstrip.UpdateUI.");

                        BeginInvoke(new UpdateUIDelegate(UpdateUI), new object[] {locations});
                        return;
                    }

                    if (locations != null)
                    {
                        // Clear the existing items from the dropdown.  Each time the UpdateUI
                        // function is called, the "top 10" items will be displayed, while the
                        // other items are displayed in a submenu.
                        _MoreMatchesToolStripMenuItem.DropDownItems.Clear();
                        _ContextMenuStrip.Items.Clear();
                        _AddNewLocationToolStripMenuItem.Text = Resources.LocationSelectorAddNewLocationDefaultMenuText;

                        Int32 mainItemCount = 0;
                        Int32 childItemCount = 0;

                        // The filter is a case-insensitive, invariant-culture prefix match on the
                        // trimmed text. An empty text box matches every location, so Enter with
                        // nothing typed lists the whole organization.
                        foreach (LocationView loc in locations)
                        {
                            // We must filter on StartsWith ourselves because the GetOrganization
                            // function of the tracker package does not allow performing searches.
                            if (loc.Name.StartsWith(_SquiggleTextBox.Text.Trim(), true, System.Globalization.CultureInfo.InvariantCulture))
                            {
                                var locationMenuItem = new ToolStripMenuItem();

                                locationMenuItem.Text = GetLocationItemTextFormatted(loc);
                                locationMenuItem.Tag = loc;

                                // The first MAIN_ITEM_RESULTS_SHOWN_DEFAULT (10) matches go
                                // straight into the context menu at positions 0..9, so they sit
                                // above the separator and the add-new item; every later match goes
                                // into the "more matches" submenu in normal weight, because that
                                // submenu's own font is bold.
                                if (mainItemCount < MAIN_ITEM_RESULTS_SHOWN_DEFAULT)
                                {
                                    _ContextMenuStrip.Items.Insert(mainItemCount++, locationMenuItem);
                                }
                                else
                                {
                                    locationMenuItem.Font = _NormalFont;
                                    _MoreMatchesToolStripMenuItem.DropDownItems.Insert(childItemCount++, locationMenuItem);

                                    // If we add any more items to this dropdown, we'll exceed our
                                    // maximum result set length, so stop inserting items.
                                    if (childItemCount == (MaxResultsShown - MAIN_ITEM_RESULTS_SHOWN_DEFAULT) && locations.Count >= MaxResultsShown)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // The submenu's Clear also removed the designer's "find all matches" item,
                        // so a non-empty submenu here holds only location items. The "more
                        // matches" item and the separator are added only when there is overflow.
                        // Otherwise the separator alone is added, and only when the organization
                        // has any locations at all, even if none of them matched the filter.
                        if (_MoreMatchesToolStripMenuItem.DropDownItems.Count > 0)
                        {
                            _ContextMenuStrip.Items.Insert(mainItemCount, _MoreMatchesToolStripMenuItem);
                            _ContextMenuStrip.Items.Insert((mainItemCount + 1), _SeparatorToolStripMenuItem);
                        }
                        else if (locations.Count > 0)
                        {
                            _ContextMenuStrip.Items.Insert(mainItemCount, _SeparatorToolStripMenuItem);
                        }

                        String formattedAddNewString = String.Format(Resources.LocationSelectorAddNewLocationModifiedMenuText, _SquiggleTextBox.Text.Trim());
                        
                        // Do not allow the user to add a new location if the user has specified
                        // the same name as an existing location.
                        if (!String.IsNullOrEmpty(_SquiggleTextBox.Text.Trim()) && !LocationNameInUse(locations, _SquiggleTextBox.Text.Trim()))
                        {
                            _AddNewLocationToolStripMenuItem.Text = formattedAddNewString;
                        }

                        _ContextMenuStrip.Items.Add(_AddNewLocationToolStripMenuItem);

                        // Since the BeginInvoke function above ensures that our execution occurs
                        // on the UI thread, we can show the drop down at this point.  If we were
                        // not certain of the current execution thread, we'd need to wrap this
                        // statement in an Invoke block.
                        if (Parent.Visible)
                        {
                            ShowDropDown();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing search results and populating dropdown.");
                }
            }
        }

        private Boolean LocationNameInUse(ReadOnlyCollection<LocationView> locations, String locationName)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                foreach (LocationView location in locations)
                {
                    if (String.Compare(location.Name, locationName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Formats the human-readable portion of the string returned by a LocationView (not the id).
        /// </summary>
        /// <param name="location">The LocationView to format.</param>
        private String GetLocationItemTextFormatted(LocationView location)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Each present combination of City, State and Country picks a resource format.
                    // Name is always the first argument, and the present parts follow in City,
                    // State, Country order. For example, with only State and Country present,
                    // State takes the slot City would otherwise fill.
                    if (String.IsNullOrEmpty(location.City) && String.IsNullOrEmpty(location.State) && String.IsNullOrEmpty(location.Country))
                    {
                        return location.Name;
                    }
                    else if (!String.IsNullOrEmpty(location.City) && !String.IsNullOrEmpty(location.State) && !String.IsNullOrEmpty(location.Country))
                    {
                        return String.Format(Resources.LocationViewFormatCityStateCountry, location.Name, location.City, location.State, location.Country);
                    }
                    else if (!String.IsNullOrEmpty(location.City) && !String.IsNullOrEmpty(location.State) && String.IsNullOrEmpty(location.Country))
                    {
                        return String.Format(Resources.LocationViewFormatCityState, location.Name, location.City, location.State);
                    }
                    else if (!String.IsNullOrEmpty(location.City) && String.IsNullOrEmpty(location.State) && !String.IsNullOrEmpty(location.Country))
                    {
                        return String.Format(Resources.LocationViewFormatCityCountryOrStateStateCountry, location.Name, location.City, location.Country);
                    }
                    else if (String.IsNullOrEmpty(location.City) && !String.IsNullOrEmpty(location.State) && !String.IsNullOrEmpty(location.Country))
                    {
                        return String.Format(Resources.LocationViewFormatCityCountryOrStateStateCountry, location.Name, location.State, location.Country);
                    }
                    else if (!String.IsNullOrEmpty(location.City) && String.IsNullOrEmpty(location.State) && String.IsNullOrEmpty(location.Country))
                    {
                        return String.Format(Resources.LocationViewFormatCityOrStateOrCountry, location.Name, location.City);
                    }
                    else if (String.IsNullOrEmpty(location.City) && !String.IsNullOrEmpty(location.State) && String.IsNullOrEmpty(location.Country))
                    {
                        return String.Format(Resources.LocationViewFormatCityOrStateOrCountry, location.Name, location.State);
                    }
                    else if (String.IsNullOrEmpty(location.City) && String.IsNullOrEmpty(location.State) && !String.IsNullOrEmpty(location.Country))
                    {
                        return String.Format(Resources.LocationViewFormatCityOrStateOrCountry, location.Name, location.Country);
                    }
               
                    return location.Name;
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to format the location item text.");
                    // A formatting failure produces an empty menu text rather than dropping the
                    // location; the item is still added and still resolvable.
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Handles TAB and SHIFT + TAB presses from the key event handling code
        /// </summary>
        /// <param name="forward"></param>
        private void HandleTabKey(bool forward)
        {
            Control nextControl;
            
            if (Parent != null)
            {
                if (forward)
                {
                    if (_SquiggleTextBox.Focused)
                    {
                        nextControl = Parent.GetNextControl(this, true);
                        
                        if (nextControl != null)
                        {
                            nextControl.Focus();
                        }
                    }
                    else
                    {
                        _SquiggleTextBox.Focus();
                    }

                }
                else
                {
                    nextControl = Parent.GetNextControl(this, false);
                    
                    if (nextControl != null)
                    {
                        nextControl.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Initiates a search for locations in response to the user clicking the search button
        /// (Return key).
        /// </summary>
        private void InitiateSearch()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Clear any existing items.
                _MoreMatchesToolStripMenuItem.DropDownItems.Clear();
                _ContextMenuStrip.Items.Clear();

                // If the control is resolved, don't do a search (unless the user resets
                // the location by changing the content of the text in the control).
                if (!IsResolved)
                {
                    // Call an Async version of the GetOrganization method
                    try
                    {
                        // OrganizationView is only guaranteed non-null while the control is
                        // enabled, since setting it to null disables the control. The results
                        // arrive in GetOrganizationDetailsCompleted, which also caches
                        // _Organization for the add-location wizard.
                        TrackerPlugIn.TrackerUser.GetOrganizationDetailsAsync(OrganizationView.Id, GetOrganizationDetailsCompleted, null);
                    }
                    catch (IceLibException ice)
                    {
                        TraceTopics.TrackerWizards.exception(ice);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerWizards.exception(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the properties for the Location with the id specified.
        /// </summary>
        /// <param name="locationId">The id of the Location for which to show properties.</param>
        private void ShowLocationProperties(String locationId)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    TraceTopics.TrackerPlugin.note("Setting cursor to wait cursor.");
                    // The cursor is reset only in the catch branches; the success path leaves the
                    // reset to the callback.
                    Cursor.Current = Cursors.WaitCursor;
                    TraceTopics.TrackerPlugin.status("Asynchronously retrieving location details for location with id {}.", locationId);
                    TrackerPlugIn.TrackerUser.GetLocationDetailsAsync(locationId, GetLocationDetailsCompleted, null);
                }
                catch (IceLibException ice)
                {
                    TraceTopics.TrackerPlugin.exception(ice);
                    Cursor.Current = Cursors.Default;
                    LocalizedMessageBox.Show(this, Resources.ErrorShowingLocationProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                    Cursor.Current = Cursors.Default;
                    LocalizedMessageBox.Show(this, Resources.ErrorShowingLocationProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// This is the callback passed to GetLocationDetailsAsync.  It is called when the 
        /// asynchronous retrieval of the location details has completed.
        /// </summary>
        /// <param name="obj">The object sending the event (called the sender elsewhere in  
        /// .Net code).</param>
        /// <param name="e">GetLocationDetailsCompletedEventArgs object containing the 
        /// details for the location and also information about whether any 
        /// errors occurred in the async operation.</param>
        private void GetLocationDetailsCompleted(object obj, GetLocationDetailsCompletedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    if (e.Error == null)
                    {
                        String id = String.Empty;
                        
                        if (e.LocationDetails != null && e.LocationDetails.Location != null && e.LocationDetails.Location.LocationId != null)
                        {
                            id = e.LocationDetails.Location.LocationId;
                            TraceTopics.TrackerPlugin.status("Successfully retrieved location details for location with id {}.", id);
                        }
                        
                        // Without a location id there is nothing to show, so no properties form is
                        // opened. Note that the wait cursor set in ShowLocationProperties is not
                        // reset on this path.
                        if (String.IsNullOrEmpty(id))
                        {
                            TraceTopics.TrackerPlugin.warning("The location id was null or empty, so the location properties form will not be shown");
                            return;
                        }
                        
                        TraceTopics.TrackerPlugin.status("Showing properties for Location \"{}\" with id {}", e.LocationDetails.Location.Name, id);

                        // If no errors occurred, display the properties form for this location.
                        new LocationPropertiesForm(e.LocationDetails) {StartPosition = FormStartPosition.CenterParent}.ShowDialog();
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception in GetLocationDetailsCompleted while trying to display the location properties.");
                    LocalizedMessageBox.Show(this, Resources.ErrorShowingLocationProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void ShowDropDown()
        {
            // The menu is anchored one pixel right of the control's left edge, just below the text
            // box. The point is in the parent's coordinates, so it is converted through Parent to
            // screen coordinates.
            System.Drawing.Point relativePoint = new System.Drawing.Point((Location.X + 1), (Location.Y + _SquiggleTextBox.Location.Y + _SquiggleTextBox.Height));
            System.Drawing.Point dropDownPoint = (Parent != null) ? Parent.PointToScreen(relativePoint) : relativePoint;
            _ContextMenuStrip.Show(dropDownPoint);  
        }

        #endregion

        #region Event Handlers

        #region Designer Code Event Handlers

        private void LocationSelectorToolstrip_RightToLeftChanged(object sender, System.EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    _ContextMenuStrip.RightToLeft = RightToLeft;
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while setting the Right To Left property of LocationSelectorToolstrip control.");
                }
            }
        }

        /// <summary>
        /// This handler is called when any of the choices in the dropdown is clicked.
        /// </summary>
        /// <param name="sender">The ContextMenuStrip.</param>
        /// <param name="e"></param>
        private void _ContextMenuStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // Any item other than the three fixed ones is a location item whose Tag holds
                    // a LocationView. The "more matches" submenu's clicks are routed here too, by
                    // the constructor.
                    if (e.ClickedItem != _MoreMatchesToolStripMenuItem && e.ClickedItem != _SeparatorToolStripMenuItem && e.ClickedItem != _AddNewLocationToolStripMenuItem)
                    {
                        Resolve(e.ClickedItem.Tag as LocationView);
                    }
                    else if (e.ClickedItem == _AddNewLocationToolStripMenuItem && _Organization != null)
                    {
                        // Show the AddLocationWizardForm
                        AddLocationWizardForm addLocWiz = new AddLocationWizardForm(_Organization, _SquiggleTextBox.Text);
                        addLocWiz.StartPosition = FormStartPosition.CenterParent;
                        addLocWiz.ShowDialog();
                        
                        // Resolve the Location selector if the AddLocationWizard has returned
                        // a location.
                        if (addLocWiz.LocationWasAdded)
                        {
                            // Setting the text first goes through the text-changed handler, which
                            // resets the control if it was resolved. Resolve then sets the same
                            // name again and marks it resolved. The LocationView built here
                            // carries only Name and Id, so City, State and Country are empty.
                            _SquiggleTextBox.Text = addLocWiz.TheLocation.Name;
                            var loc = new LocationView();
                            loc.Name = addLocWiz.TheLocation.Name;
                            loc.Id = addLocWiz.TheLocation.LocationId;
                            _SelectedLocation = loc;
                            Resolve(loc);
                            _AddNewLocationToolStripMenuItem.Text = Resources.LocationSelectorAddNewLocationDefaultMenuText;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing a click event on a dropdown item.");
                }
            }
        }

        /// <summary>
        /// This handler is called when the user clicks on the link label that displays the name of the 
        /// location if the location has been resolved (versus manually entered).
        /// </summary>
        /// <param name="sender">The control (actually a LinkLabel that is part of a SquiggleTextBox) 
        /// raising the LinkClicked event.</param>
        /// <param name="e">EventArgs that were passed by the control raising the event.
        /// This will always be an object of type LinkLabelLinkClickedEventArgs, but 
        /// since the event handler method has to conform to a certain signature, we 
        /// have to accept an EventArgs.</param>
        private void _SquiggleTextBox_LinkClicked(object sender, System.EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    if (LocationView != null)
                    {
                        TraceTopics.TrackerPlugin.status("Calling ShowLocationProperties from LocationSelector for location {} with id {}", LocationView.Name, LocationView.Id);
                        ShowLocationProperties(LocationView.Id);
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("LocationSelector link was clicked, but the LocationView property was null.  This really should not happen.");    
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to display the location properties form.");
                    LocalizedMessageBox.Show(this, Resources.ErrorShowingLocationProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// This handler is called every time the user types (or deletes) in the textbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SquiggleTextBox_TextChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Any edit to a resolved name makes it unresolved, and TextChanged is raised
                // either way.
                if (IsResolved)
                {
                    Reset();
                }

                OnTextChanged();
            }
        }

        private void _DropButton_Click(object sender, EventArgs e)
        {
            InitiateSearch();
        }

        #endregion

        #endregion
    }
}
