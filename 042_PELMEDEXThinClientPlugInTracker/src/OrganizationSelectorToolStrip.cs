using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Resolution State Changed event args
    /// </summary>
    public class ResolutionStateChangedEventArgs : EventArgs
    {
        private bool _IsResolved;

        private ResolutionStateChangedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="isResolved"></param>
        public ResolutionStateChangedEventArgs(bool isResolved)
            : base()
        {
            _IsResolved = isResolved;
        }

        /// <summary>
        /// Indicates whether OrganizationSelectorToolstrip is resolved or not.
        /// </summary>
        public bool IsResolved
        {
            get { return _IsResolved; }
        }
    }

    /// <summary>
    /// This control implements an Organization picker.
    /// </summary>
    public class OrganizationSelectorToolstrip : UserControl
    {
        #region Private Fields

        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;

        private PELMEDEX.IceLib.Tracker.OrganizationView _SelectedOrganization;
        private Font _NormalFont;
        private Font _BoldFont;
        private bool _IsResolved;

        #endregion // Private Fields

        #region Public Events

        /// <summary>
        /// Fires when Resolved state changes
        /// </summary>
        public event EventHandler<ResolutionStateChangedEventArgs> ResolutionStateChanged;

        /// <summary>
        /// Fires when Text Changes.
        /// </summary>
        public new event EventHandler<EventArgs> TextChanged;

        #endregion // Public Events

        #region Constructor and destructor

        /// <summary>
        /// Creates a new instance of OrganizationSelector
        /// </summary>
        public OrganizationSelectorToolstrip()
            : base()
        {
            InitializeComponent();

            // Setting right-to-left property
            _ContextMenuStrip.RightToLeft = RightToLeft;
            RightToLeftChanged += new EventHandler(OrganizationSelectorToolstrip_RightToLeftChanged);

            // Create normal font
            _NormalFont = new Font(_SquiggleTextBox.Font.FontFamily,
                _SquiggleTextBox.Font.Size,
                _SquiggleTextBox.Font.Style,
                GraphicsUnit.Point,
                0);

            // Create bold font
            _BoldFont = new Font(_MoreMatchesToolStripMenuItem.Font.FontFamily,
                _MoreMatchesToolStripMenuItem.Font.Size,
                _MoreMatchesToolStripMenuItem.Font.Style | FontStyle.Bold,
                GraphicsUnit.Point,
                0);

            // Setting up MoreMatches and find all matches font
            _MoreMatchesToolStripMenuItem.Font = _BoldFont;
            _FindAllMatchesToolStripMenuItem.Font = _BoldFont;

            // Set image for FindAllMatches
            _FindAllMatchesToolStripMenuItem.Image = ((System.Drawing.Image)(Resources.SearchImage));

            // Initial state of the squiggle textbox
            _SquiggleTextBox.ShowSquiggle = true;
            _SquiggleTextBox.ShowLink = false;
            _SquiggleTextBox.LinkClicked += new EventHandler<EventArgs>(_SquiggleTextBox_LinkClicked);

            // Adding custom renderer for the button toolstrip
            _ButtonToolStrip.Renderer = new EntitySelectorRenderer(new EntitySelectorColorTable());

            // Handle clicks on the items of the more matches submenu
            _MoreMatchesToolStripMenuItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(_ContextMenuStrip_DropDownItemClicked);
        }

        #endregion // Constructor and destructor

        #region Public properties

        /// <summary>
        /// Gets the organization. Note: Organization only has Id, Name and Type filled in.
        /// To get other details you need to use the organization Id with IceLib APIs.
        /// </summary>
        public OrganizationView Organization
        {
            get { return _SelectedOrganization; }
        }

        /// <summary>
        /// Gets or sets the state of the control.
        /// </summary>
        public bool IsResolved
        {
            get { return _IsResolved; }
            // Clearing the resolved flag also drops the selected organization, so Organization is
            // non-null only while resolved. The event fires on every assignment, even when the
            // value is unchanged.
            private set
            {
                _IsResolved = value;

                if (!_IsResolved)
                {
                    _SelectedOrganization = null;
                }

                OnResolutionStateChanged();
            }
        }

        #endregion // Public properties

        #region Public methods

        /// <summary>
        /// Resolves the control for a given organization.
        /// </summary>
        /// <param name="organization"></param>
        public void Resolve(PELMEDEX.IceLib.Tracker.OrganizationView organization)
        {
            if (organization != null)
            {
                // The state is cleared quietly before the text is set, because the text change
                // runs Reset on a control that is already resolved.
                _IsResolved = false;
                _SquiggleTextBox.Text = organization.Name;
                _SquiggleTextBox.ShowSquiggle = false;
                _SquiggleTextBox.ShowLink = true;
                _SelectedOrganization = organization;

                // Reset the add new org menu item to its original text.
                _AddNewOrganizationToolStripMenuItem.Text = Resources.OrgSelectorAddNewOrgDefaultMenuText;

                IsResolved = true;
            }
        }

        /// <summary>
        /// Resets the OrganizationSelectorToolstrip object.
        /// </summary>
        public void Reset()
        {
            // The state event fires before the text is cleared. Clearing the text then raises
            // TextChanged while the control is already unresolved, so Reset does not run a second
            // time.
            IsResolved = false;
            _SelectedOrganization = null;
            _SquiggleTextBox.ShowSquiggle = true;
            _SquiggleTextBox.ShowLink = false;
            _SquiggleTextBox.Text = String.Empty;
        }

        #endregion // Public methods

        #region Protected Fields

        /// <summary>
        /// The maximum number of results to display when searching, but it's actually only set once.
        /// </summary>
        static int MAX_NUM_RESULTS_SHOWN_DEFAULT = 30;

        /// <summary>
        /// The maximum number of results to display on the default organization search result (resultType 0).
        /// </summary>
        static int MAIN_ITEM_RESULTS_SHOWN_DEFAULT = 10;

        #endregion // Protected Fields

        #region Protected Methods

        /// <summary>
        /// Called when resolution state changes.
        /// </summary>
        private void OnResolutionStateChanged()
        {
            using (TraceTopics.TrackerPlugin.scope("OnResolutionStateChanged"))
            {
                EventHandler<ResolutionStateChangedEventArgs> handler = ResolutionStateChanged;
                if (handler != null)
                {
                    handler(this, new ResolutionStateChangedEventArgs(_IsResolved));
                }
            }
        }

        /// <summary>
        /// Called when the Text property changes.
        /// </summary>
        private void OnTextChanged()
        {
            using (TraceTopics.TrackerPlugin.scope("OnTextChanged"))
            {
                EventHandler<EventArgs> handler = TextChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        #endregion // Protected Methods

        #region Private Methods

        #region Organization Search methods

        /// <summary>
        /// Called when the search organizations is complete.  Checks for errors and updates the UI if there were none.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PELMEDEX.IceLib.Tracker.QueryCollectionResultCompletedEventArgs&lt;PELMEDEX.IceLib.Tracker.OrganizationView&gt;"/> instance containing the event data.</param>
        private void SearchOrganizationsCompleted(object sender, QueryCollectionResultCompletedEventArgs<OrganizationView> e)
        {
            using (TraceTopics.TrackerPlugin.scope("SearchOrganizationsCompleted"))
            {
                if (e.Error == null)
                    UpdateUI(e.Result);
            }
        }

        /// <summary>
        /// Delegate to be used by UpdateUI (used for crossthread calls).
        /// </summary>
        /// <param name="organizations">The organizations.</param>
        private delegate void UpdateUIDelegate(Collection<OrganizationView> organizations);

        /// <summary>
        /// Updates the UI with any found organizations after a search has completed.
        /// </summary>
        /// <param name="organizations">The organizations.</param>
        private void UpdateUI(Collection<OrganizationView> organizations)
        {
            using (TraceTopics.TrackerPlugin.scope("UpdateUI"))
            {
                try
                {
                    // Search completion can be raised off the UI thread; the call is reposted
                    // through BeginInvoke, and the list is rebuilt on the second pass.
                    if (InvokeRequired)
                    {
                        TraceTopics.TrackerPlugin.status("Invoke is required in OrganizationSelectorToolstrip.UpdateUI.");
                        BeginInvoke(new UpdateUIDelegate(UpdateUI), new object[] { organizations });
                    }
                    else
                    {
                        if (organizations != null)
                        {
                            // Clears the dropdown
                            _MoreMatchesToolStripMenuItem.DropDownItems.Clear();
                            _ContextMenuStrip.Items.Clear();

                            int moreMatchesInserted = 0;
                            int additionalItemsInserted = 0;

                            // Iterate over the found organizations
                            foreach (OrganizationView organization in organizations)
                            {
                                // Create menu item
                                ToolStripMenuItem itemMenu = new ToolStripMenuItem();
                                itemMenu.Text = organization.Name;
                                itemMenu.Tag = organization;

                                // Add to dropdown
                                if (moreMatchesInserted < MAIN_ITEM_RESULTS_SHOWN_DEFAULT)
                                {
                                    _ContextMenuStrip.Items.Insert(moreMatchesInserted++, itemMenu);
                                }
                                else
                                {
                                    itemMenu.Font = _NormalFont;
                                    _MoreMatchesToolStripMenuItem.DropDownItems.Insert(additionalItemsInserted++, itemMenu);

                                    // The overflow submenu holds at most 30 - 10 = 20 matches. The
                                    // "find all" item is appended only when the search returned at
                                    // least 30 rows, meaning more may exist, and the loop stops
                                    // there.
                                    if ((additionalItemsInserted == MAX_NUM_RESULTS_SHOWN_DEFAULT - MAIN_ITEM_RESULTS_SHOWN_DEFAULT)
                                        && organizations.Count >= MAX_NUM_RESULTS_SHOWN_DEFAULT)
                                    {
                                        // The "find all" item is shared and reinserted after every
                                        // Clear, so it never needs rebuilding.
                                        this._MoreMatchesToolStripMenuItem.DropDownItems.Insert(additionalItemsInserted++, this._FindAllMatchesToolStripMenuItem);
                                        break;
                                    }
                                }
                            }

                            // Layout when the submenu has entries: up to 10 matches, then "more
                            // matches", then the separator, then the fixed actions. With 1 to 10
                            // matches only the separator follows them; with none, only the fixed
                            // actions appear.
                            if (this._MoreMatchesToolStripMenuItem.DropDownItems.Count > 0)
                            {
                                this._ContextMenuStrip.Items.Insert(moreMatchesInserted, this._MoreMatchesToolStripMenuItem);
                                this._ContextMenuStrip.Items.Insert(moreMatchesInserted + 1, this._SeparatorToolStripMenuItem);
                            }
                            else if (organizations.Count > 0)
                            {
                                this._ContextMenuStrip.Items.Insert(moreMatchesInserted, this._SeparatorToolStripMenuItem);
                            }

                            // The add-new item text is formatted with the typed text; Resolve and
                            // the add-new path restore its default text.
                            string menuItemText = string.Format(Resources.OrgSelectorAddNewOrgModifiedMenuText, this._SquiggleTextBox.Text);
                            if (!string.IsNullOrEmpty(menuItemText))
                            {
                                _AddNewOrganizationToolStripMenuItem.Text = menuItemText;
                            }

                            _ContextMenuStrip.Items.Add(_AdvancedSearchToolStripMenuItem);
                            _ContextMenuStrip.Items.Add(_AddNewOrganizationToolStripMenuItem);

                            // Shows the context menu if a the parent control is visible
                            if (Parent.Visible)
                            {
                                ShowDropDown();
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while processing search results and populating dropdown.");
                }
            }
        }

        #endregion

        #region Moving focus forward and backward

        /// <summary>
        /// Handles the Tab Key because we don't want a Tab to enter the ToolStrip.
        /// Focus on the next available control in the desired direction.
        /// </summary>
        /// <param name="forward">if set to <c>true</c> to find a control going forward; otherwise, <c>false</c> to find a control backwards.</param>
        private void HandleTabKey(bool forward)
        {
            try
            {
                if (this.Parent != null)
                {
                    if (forward)
                    {
                        if (this._SquiggleTextBox.Focused)
                        {
                            // From the text box, Tab forward leaves the whole control. From
                            // anywhere else inside, it lands on the text box, so Tab never stops
                            // on the button strip.
                            Control nextControl = Parent.GetNextControl(this, true);
                            if (nextControl != null)
                            {
                                nextControl.Focus();
                            }
                        }
                        else
                        {
                            this._SquiggleTextBox.Focus();
                        }
                    }
                    else
                    {
                        Control nextControl = Parent.GetNextControl(this, false);
                        if (nextControl != null)
                        {
                            nextControl.Focus();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while processing a TAB key press.");
            }
        }

        #endregion

        #region Initiate Search and Helper Methods

        /// <summary>
        /// Initiates the search functionality provided there's text to search for.
        /// </summary>
        private void InitiateSearch()
        {
            using (TraceTopics.TrackerPlugin.scope("InitiateSearch"))
            {
                _MoreMatchesToolStripMenuItem.DropDownItems.Clear();
                _ContextMenuStrip.Items.Clear();

                // Checks if the textbox is empty
                if (string.IsNullOrEmpty(_SquiggleTextBox.Text.Trim()))
                {
                    // Show the menu, since the user may want to pick "Create New Organization".
                    _ContextMenuStrip.Items.Add(_AdvancedSearchToolStripMenuItem);
                    _ContextMenuStrip.Items.Add(_AddNewOrganizationToolStripMenuItem);

                    _AddNewOrganizationToolStripMenuItem.Text = Resources.OrgSelectorAddNewOrgDefaultMenuText;

                    // Shows the context menu
                    ShowDropDown();

                    return;
                }

                // A resolved control keeps its selection; only unresolved text starts a directory
                // search. Completion arrives on another thread and is marshalled back in UpdateUI.
                if (!IsResolved)
                {
                    // Performs a search for organizations
                    SearchOrganizationsFilter searchOrganizationsFilter = new SearchOrganizationsFilter();
                    searchOrganizationsFilter.Name = _SquiggleTextBox.Text;
                    try
                    {
                        // One row beyond the display limit is requested (30 + 1), so the result
                        // count can show whether more matches exist than the menu displays.
                        TrackerPlugIn.TrackerSearch.TransactionClient.TransactionSettingsGlobalScope.RowLimit = MAX_NUM_RESULTS_SHOWN_DEFAULT + 1;
                        TrackerPlugIn.TrackerSearch.SearchOrganizationsAsync(searchOrganizationsFilter, SearchOrganizationsCompleted, null);
                    }
                    catch (IceLib.IceLibException exception)
                    {
                        TraceTopics.TrackerPlugin.exception(exception);
                    }
                    catch (Exception exception)
                    {
                        TraceTopics.TrackerPlugin.exception(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Displays the organization properties form for given organization ID.
        /// </summary>
        /// <param name="organizationId"></param>
        private void ShowOrganizationProperties(string organizationId)
        {
            try
            {
                // The wait cursor is reset in the completion callback, or here when the async call
                // throws.
                Cursor.Current = Cursors.WaitCursor;

                TrackerPlugIn.TrackerUser.GetOrganizationDetailsAsync(organizationId, GetOrganizationDetailsCompleted, null);
            }
            catch (IceLib.IceLibException exception)
            {
                TraceTopics.TrackerPlugin.exception(exception);
                Cursor.Current = Cursors.Default;
                TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while trying to display the organization properties form.");
                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception exception)
            {
                TraceTopics.TrackerPlugin.exception(exception);
                Cursor.Current = Cursors.Default;

                TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while trying to display the organization properties form.");
                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Called when the get organization details task completes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PELMEDEX.IceLib.Tracker.GetOrganizationDetailsCompletedEventArgs"/> instance containing the event data.</param>
        private void GetOrganizationDetailsCompleted(object sender, GetOrganizationDetailsCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { GetOrganizationDetailsCompleted(sender, e); });
                return;
            }

            // The cursor is restored first, so it resets on both the success and error paths.
            Cursor.Current = Cursors.Default;

            if (e.Error == null)
            {
                OrganizationPropertiesForm propertiesForm = new OrganizationPropertiesForm(e.OrganizationDetails);
                propertiesForm.StartPosition = FormStartPosition.CenterParent;
                propertiesForm.ShowDialog();
            }
            else
            {
                TraceTopics.TrackerPlugin.exception(e.Error);
                TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while trying to display the organization properties form.");
                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion // Initiate Search and Helper Methods

        #region Form Controls and Color Table Operations
        /// <summary>
        /// Displays the context menu
        /// </summary>
        private void ShowDropDown()
        {
            // Anchors the menu just below the text box, one pixel in from the control's left edge,
            // in the parent's coordinates, then converts to screen coordinates. Without a parent,
            // client coordinates are used as they are.
            Point organizationPoint = new Point(this.Location.X + 1, this.Location.Y + _SquiggleTextBox.Location.Y + _SquiggleTextBox.Height);
            Point mainFormPoint = (Parent != null ? Parent.PointToScreen(organizationPoint) : organizationPoint);

            // Shows the context menu
            _ContextMenuStrip.Show(mainFormPoint);
        }

        /// <summary>
        /// Called when RightToLeft property changes. This just sets property
        /// on the context menu strip, so child controls don't have to worry about.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OrganizationSelectorToolstrip_RightToLeftChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("OrganizationSelectorToolstrip_RightToLeftChanged"))
            {
                try
                {
                    // The menu is not a child control, so the RightToLeft setting has to be copied
                    // to it by hand.
                    _ContextMenuStrip.RightToLeft = RightToLeft;
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while setting the Right To Left property of OrganizationSelectorToolstrip control.");
                }
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Called when a user selects an item from the context menu. The way that we add them
        /// ensures the correct organization will be attached to the ClickedItem's Tag property.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
        private void _ContextMenuStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_ContextMenuStrip_DropDownItemClicked"))
            {
                try
                {
                    // Any item that is not one of the fixed menu items is a match row, and its Tag
                    // holds the OrganizationView set in UpdateUI.
                    if (e.ClickedItem != this._MoreMatchesToolStripMenuItem &&
                        e.ClickedItem != this._AdvancedSearchToolStripMenuItem &&
                        e.ClickedItem != this._SeparatorToolStripMenuItem &&
                        e.ClickedItem != this._AddNewOrganizationToolStripMenuItem &&
                        e.ClickedItem != this._FindAllMatchesToolStripMenuItem)
                    {
                        // Resolve ignores null, so an item without an OrganizationView Tag leaves
                        // the state unchanged.
                        Resolve(e.ClickedItem.Tag as OrganizationView);
                    }
                    else if (e.ClickedItem == this._AdvancedSearchToolStripMenuItem)
                    {
                        FindOrganizationWizardForm findOrganizationForm = new FindOrganizationWizardForm(this._SquiggleTextBox.Text);
                        findOrganizationForm.StartPosition = FormStartPosition.CenterParent;

                        if (findOrganizationForm.ShowDialog() == DialogResult.OK)
                        {
                            Resolve(findOrganizationForm.Organization);
                        }
                    }
                    else if (e.ClickedItem == this._AddNewOrganizationToolStripMenuItem)
                    {
                        AddOrganizationWizardForm addOrganizationWizardForm = new AddOrganizationWizardForm(_SquiggleTextBox.Text, false, TrackerPlugIn.SalesForceOrganizationTypes);
                        addOrganizationWizardForm.StartPosition = FormStartPosition.CenterParent;
                        addOrganizationWizardForm.ShowDialog();

                        // Check if the organization was successfully added
                        if (addOrganizationWizardForm.OrganizationAdded)
                        {
                            // Setting the text raises TextChanged, which calls Reset if the
                            // control was resolved; Resolve below then sets the resolved state
                            // again.
                            this._SquiggleTextBox.Text = addOrganizationWizardForm.Organization.Name;
                            OrganizationView newOrganization = new OrganizationView();
                            newOrganization.Name = addOrganizationWizardForm.Organization.Name;
                            newOrganization.Id = addOrganizationWizardForm.Organization.OrganizationId;
                            // OrganizationTypeId is read through Value, which throws when it has
                            // no value; the catch below logs that.
                            newOrganization.Type = TrackerPlugIn.OrganizationTypeAsString(addOrganizationWizardForm.Organization.OrganizationTypeId.Value);
                            _SelectedOrganization = newOrganization;

                            // Resolve the control with the new organization
                            Resolve(newOrganization);

                            // Reset the add new org menu item to its original text.
                            this._AddNewOrganizationToolStripMenuItem.Text = Resources.OrgSelectorAddNewOrgDefaultMenuText;
                        }
                    }
                    else if (e.ClickedItem == this._FindAllMatchesToolStripMenuItem)
                    {
                        FindOrganizationWizardForm findOrganizationForm = new FindOrganizationWizardForm(this._SquiggleTextBox.Text);
                        findOrganizationForm.StartPosition = FormStartPosition.CenterParent;

                        if (findOrganizationForm.ShowDialog() == DialogResult.OK)
                        {
                            Resolve(findOrganizationForm.Organization);
                        }
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while processing a click event on a dropdown item.");
                }
            }
        }

        /// <summary>
        /// Handles the LinkClicked event of the _SquiggleTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _SquiggleTextBox_LinkClicked(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_SquiggleTextBox_LinkClicked"))
            {
                try
                {
                    if (Organization != null)
                    {
                        TraceTopics.TrackerPlugin.status("Calling ShowOrganizationProperties from OrganizationSelector for org {} with id {}", Organization.Name, Organization.Id);

                        ShowOrganizationProperties(Organization.Id);
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("OrganizationSelector link was clicked, but the Organization property was null.  This really should not happen.");
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception(exception, "Caught an exception while trying to display the organization properties form.");
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorOrganizationSearchShowingProperties, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the _SquiggleTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _SquiggleTextBox_TextChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_SquiggleTextBox_TextChanged"))
            {
                TraceTopics.TrackerPlugin.status("Resetting the resolve state of the OrganizationSelector because the text changed while it was in the resolved state.");

                // Any edit to resolved text drops the selection, so Organization never disagrees
                // with the visible text.
                if (IsResolved)
                {
                    Reset();
                }

                OnTextChanged();
            }
        }

        /// <summary>
        /// Handles the Click event of the _DropButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _DropButton_Click(object sender, EventArgs e)
        {
            InitiateSearch();
        }

        #endregion

        #region Command key processing

        /// <summary>
        /// Called when command key is processed.
        /// The Return key starts a search. Because we want the event
        /// when the control doesn't have focus this
        /// override is used instead of PreProcessMessage.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return is caught in ProcessCmdKey so it starts a search while the focus is in the
            // child text box. Returning true stops the key going on to the form's accept button.
            if (msg.Msg == WM_KEYDOWN ||
                msg.Msg == WM_SYSKEYDOWN)
            {
                Keys keyCode = keyData;

                switch (keyCode)
                {
                    case Keys.Return:
                        // Stop event propagation
                        InitiateSearch();
                        return true;
                }
            }

            // Propagate event
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        /// <summary>
        /// Gets the text associated with this control.
        /// </summary>
        /// <value></value>
        /// <returns>The text associated with this control.</returns>
        public override string Text
        {
            // Reads come from the inner text box, and writes go to both the base UserControl text
            // and the text box.
            get { return _SquiggleTextBox.Text; }
            set { base.Text = value; _SquiggleTextBox.Text = value; }
        }

        #endregion // Private Methods

        #region Misc Property Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Misc Property Overrides

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PELMEDEX.Windows.Forms.SquiggleTextBox _SquiggleTextBox;
        private System.Windows.Forms.ToolStrip _ButtonToolStrip;
        private System.Windows.Forms.ToolStripButton _DropButton;
        private System.Windows.Forms.ToolTip _MainToolTip;
        private System.Windows.Forms.ContextMenuStrip _ContextMenuStrip;
        private System.Windows.Forms.ToolStripSeparator _SeparatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _MoreMatchesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _AdvancedSearchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _FindAllMatchesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _AddNewOrganizationToolStripMenuItem;


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrganizationSelectorToolstrip));
            this._ButtonToolStrip = new System.Windows.Forms.ToolStrip();
            this._DropButton = new System.Windows.Forms.ToolStripButton();
            this._SquiggleTextBox = new PELMEDEX.Windows.Forms.SquiggleTextBox();
            this._MainToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._SeparatorToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this._MoreMatchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FindAllMatchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._AdvancedSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._AddNewOrganizationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ButtonToolStrip.SuspendLayout();
            this._ContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ButtonToolStrip
            // 
            resources.ApplyResources(this._ButtonToolStrip, "_ButtonToolStrip");
            this._ButtonToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._ButtonToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._DropButton});
            this._ButtonToolStrip.Name = "_ButtonToolStrip";
            this._ButtonToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._ButtonToolStrip.TabStop = true;
            // 
            // _DropButton
            // 
            resources.ApplyResources(this._DropButton, "_DropButton");
            this._DropButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._DropButton.Name = "_DropButton";
            this._DropButton.Click += new System.EventHandler(this._DropButton_Click);
            // 
            // _SquiggleTextBox
            // 
            resources.ApplyResources(this._SquiggleTextBox, "_SquiggleTextBox");
            this._SquiggleTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this._SquiggleTextBox.LinkColor = System.Drawing.Color.Blue;
            this._SquiggleTextBox.Name = "_SquiggleTextBox";
            this._SquiggleTextBox.ShowLink = false;
            this._SquiggleTextBox.ShowSquiggle = false;
            this._SquiggleTextBox.SquiggleColor = System.Drawing.Color.Red;
            this._MainToolTip.SetToolTip(this._SquiggleTextBox, resources.GetString("_SquiggleTextBox.ToolTip"));
            this._SquiggleTextBox.TextChanged += new System.EventHandler(this._SquiggleTextBox_TextChanged);
            // 
            // _ContextMenuStrip
            // 
            this._ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._SeparatorToolStripMenuItem,
			this._MoreMatchesToolStripMenuItem,
			this._AdvancedSearchToolStripMenuItem,
			this._AddNewOrganizationToolStripMenuItem});
            this._ContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this._ContextMenuStrip, "_ContextMenuStrip");
            this._ContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._ContextMenuStrip_DropDownItemClicked);
            // 
            // _SeparatorToolStripMenuItem
            // 
            this._SeparatorToolStripMenuItem.Name = "_SeparatorToolStripMenuItem";
            resources.ApplyResources(this._SeparatorToolStripMenuItem, "_SeparatorToolStripMenuItem");
            // 
            // _MoreMatchesToolStripMenuItem
            // 
            this._MoreMatchesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._FindAllMatchesToolStripMenuItem});
            this._MoreMatchesToolStripMenuItem.Name = "_MoreMatchesToolStripMenuItem";
            resources.ApplyResources(this._MoreMatchesToolStripMenuItem, "_MoreMatchesToolStripMenuItem");
            // 
            // _FindAllMatchesToolStripMenuItem
            // 
            this._FindAllMatchesToolStripMenuItem.Name = "_FindAllMatchesToolStripMenuItem";
            resources.ApplyResources(this._FindAllMatchesToolStripMenuItem, "_FindAllMatchesToolStripMenuItem");
            // 
            // _AdvancedSearchToolStripMenuItem
            // 
            resources.ApplyResources(this._AdvancedSearchToolStripMenuItem, "_AdvancedSearchToolStripMenuItem");
            this._AdvancedSearchToolStripMenuItem.Name = "_AdvancedSearchToolStripMenuItem";
            // 
            // _AddNewOrganizationToolStripMenuItem
            // 
            resources.ApplyResources(this._AddNewOrganizationToolStripMenuItem, "_AddNewOrganizationToolStripMenuItem");
            this._AddNewOrganizationToolStripMenuItem.Name = "_AddNewOrganizationToolStripMenuItem";
            // 
            // OrganizationSelectorToolstrip
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._ButtonToolStrip);
            this.Controls.Add(this._SquiggleTextBox);
            this.Name = "OrganizationSelectorToolstrip";
            this._ButtonToolStrip.ResumeLayout(false);
            this._ButtonToolStrip.PerformLayout();
            this._ContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Component Designer generated code
    }
}
