using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Control to allow operator search and selection within a toolstrip
    /// </summary>
    public partial class IndividualSelectorToolstrip : UserControl
    {
        /// <summary>
        /// Indicates the resolution state of the control has changed.
        /// </summary>
        public event EventHandler<ResolutionStateChangedEventArgs> ResolutionStateChanged;

        /// <summary>
        /// Indicates the text in the control has changed.
        /// </summary>
        public new event EventHandler<EventArgs> TextChanged;


        private IndividualView _SelectedIndividual;
        private Font _NormalFont;
        private Font _BoldFont;

        private bool _IsResolved;
        private bool _displayICUsersOnly = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualSelectorToolstrip"/> class.
        /// </summary>                
        public IndividualSelectorToolstrip()
        {
            InitializeComponent();

            //Handle the control's right to left flag
            this.RightToLeftChanged += IndividualSelectorToolstrip_RightToLeftChanged;

            _NormalFont = new Font(_SquiggleTextBox.Font.FontFamily, _SquiggleTextBox.Font.Size, _SquiggleTextBox.Font.Style, GraphicsUnit.Point, 0);
            _BoldFont = new Font(_MoreMatchesToolStripMenuItem.Font.FontFamily, _MoreMatchesToolStripMenuItem.Font.Size, _MoreMatchesToolStripMenuItem.Font.Style | FontStyle.Bold, GraphicsUnit.Point, 0);

            _MoreMatchesToolStripMenuItem.Font = _BoldFont;
            _FindAllMatchesToolStripMenuItem.Font = _BoldFont;

            _FindAllMatchesToolStripMenuItem.Image = Resources.SearchImage;

            _SquiggleTextBox.ShowSquiggle = true;
            _SquiggleTextBox.ShowLink = false;

            _SquiggleTextBox.LinkClicked += _SquiggleTextBox_LinkClicked;

            _ButtonToolStrip.Renderer = new EntitySelectorRenderer(new EntitySelectorColorTable());

            _MoreMatchesToolStripMenuItem.DropDownItemClicked += _ContextMenuStrip_DropDownItemClicked;
        }

        /// <summary>
        /// The <see cref="IndividualView"/> that is associated with this control.
        /// </summary>        
        public IndividualView Individual
        {
            get
            {
                return _SelectedIndividual;
            }
        }

        /// <summary>
        /// The current resolution state of the control.
        /// </summary>
        public bool IsResolved
        {
            get
            {
                return _IsResolved;
            }
            // Setting this to false also clears the selected contact, so Individual is null
            // whenever the control is unresolved. Every set raises ResolutionStateChanged, even
            // when the value is unchanged.
            private set
            {
                _IsResolved = value;

                if (!_IsResolved)
                {
                    _SelectedIndividual = null;                    
                }

                OnResolutionStateChanged();
            }
        }

        /// <summary>
        /// Controls whether Contacts that are not IC users will be displed as choices in the drop down.
        /// If false, then only IC users will be displayed.
        /// If true, both IC users and Contacts that are not IC users will be displayed.
        /// </summary>
        public bool DisplayICUsersOnly
        {
            get { return _displayICUsersOnly; }
            set { _displayICUsersOnly = value; }
        }        

        /// <summary>
        /// Resolves the entity selector with the specified individual.
        /// </summary>
        /// <param name="individual">The individual to resolve with.</param>        
        public void Resolve(IndividualView individual)
        {                     
            // A null contact is ignored. The control keeps its current state instead of resetting.
            if (individual != null)
            {
                _IsResolved = false;
                //Update the squiggle textbox and store the individual
                _SquiggleTextBox.Text = DisplayHelpers.GenerateIndividualDisplayName(individual, true);
                _SquiggleTextBox.ShowSquiggle = false;
                _SquiggleTextBox.ShowLink = true;
                _SelectedIndividual = individual;

                _AddNewIndividualToolStripMenuItem.Text = Resources.IndivSelectorAddNewIndivDefaultMenuText;

                // This is set last so that ResolutionStateChanged listeners see the new text and
                // Individual.
                IsResolved = true;
            }
        }

        /// <summary>
        /// Resets the entity selector's resolution state.
        /// </summary>
        public void Reset()
        {
            // This raises ResolutionStateChanged before the text is cleared. Clearing the text
            // then fires TextChanged while the control is already unresolved, so no second reset
            // happens.
            IsResolved = false;
            _SelectedIndividual = null;
            _SquiggleTextBox.ShowSquiggle = true;
            _SquiggleTextBox.ShowLink = false;
            _SquiggleTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Called when the resolution state has changed.
        /// </summary>
        private void OnResolutionStateChanged()
        {
            using (TraceTopics.TrackerPlugin.scope("OnResolutionStateChanged"))
            {
                //Raise the resolution event
                var resolutionStateChanged = ResolutionStateChanged;                
                if (resolutionStateChanged != null)
                {
                    resolutionStateChanged(this, new ResolutionStateChangedEventArgs(_IsResolved));
                }
            }
        }

        /// <summary>
        /// Called when the text has changed.
        /// </summary>
        private void OnTextChanged()
        {
            using (TraceTopics.TrackerPlugin.scope("OnTextChanged"))
            {
                //Raise the text changed event
                var textChanged = TextChanged;
                if (textChanged != null)
                {
                    textChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Event handler for user queried search
        /// </summary>
        private void SearchIndividualsCompleted(object sender, QueryCollectionResultCompletedEventArgs<IndividualView> e)
        {
            using (TraceTopics.TrackerPlugin.scope("SearchIndividualsCompleted"))
            {
                // Failed searches are dropped without any trace or message, and the dropdown is
                // not shown.
                if (e.Error == null)
                {
                    UpdateUI(e.Result);
                }
            }
        }

        /// <summary>
        /// Delegate used for updating the UI
        /// </summary>
        private delegate void UpdateUIDelegate(Collection<IndividualView> individuals);

        /// <summary>
        /// The maximum number of search results to show in the dropdown.
        /// </summary>
        private static int MAX_NUM_RESULTS_SHOWN_DEFAULT = 30;

        /// <summary>
        /// The number of search results to initially show before the remainder are placed into more matches.
        /// </summary>
        private static int MAIN_ITEM_RESULTS_SHOWN_DEFAULT = 10;
        
        /// <summary>
        /// Handles updating the UI
        /// </summary>
        private void UpdateUI(Collection<IndividualView> individuals)
        {
            using (TraceTopics.TrackerPlugin.scope("UpdateUI"))
            {
                try
                {
                    // Search results complete on a non-UI thread. The call is marshalled back with
                    // BeginInvoke, and the UI-thread pass then fills the menus.
                    if (InvokeRequired)
                    {
                        TraceTopics.TrackerPlugin.status("Invoke is required in IndividualSelectorToolstrip.UpdateUI.");
                        BeginInvoke(new UpdateUIDelegate(UpdateUI), new object[] { individuals });
                    }
                    else
                    {
                        //Only update if there is a collection
                        if (individuals != null)
                        {
                            //Start fresh
                            _MoreMatchesToolStripMenuItem.DropDownItems.Clear();
                            _ContextMenuStrip.Items.Clear();

                            //Loop through and add the individuals
                            int iFirstDropdownCount = 0, iSecondDropdownCount = 0;
                            foreach (IndividualView individual in individuals)
                            {
                                ToolStripMenuItem item = new ToolStripMenuItem();
                                item.Text = DisplayHelpers.GenerateIndividualDisplayName(individual, true);
                                item.Tag = individual;

                                //Need to make sure the first 10 items are shown in the main dropdown
                                if (iFirstDropdownCount < MAIN_ITEM_RESULTS_SHOWN_DEFAULT)
                                {
                                    if (_displayICUsersOnly)
                                    {
                                        // Only add it if this is an IC user                    
                                        if(String.Compare(individual.Type, Resources.ICUserID, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        {
                                            _ContextMenuStrip.Items.Insert(iFirstDropdownCount++, item);
                                        }
                                    }
                                    else
                                    {
                                        // Show all contacts
                                        _ContextMenuStrip.Items.Insert(iFirstDropdownCount++, item);                                        
                                    }                                    
                                }
                                else
                                {
                                    item.Font = _NormalFont;

                                    if (_displayICUsersOnly)
                                    {
                                        // Only show IC users
                                        if (String.Compare(individual.Type, Resources.ICUserID, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        {
                                            _MoreMatchesToolStripMenuItem.DropDownItems.Insert(iSecondDropdownCount++, item);

                                            //Last item, so add in the more matches
                                            if (iSecondDropdownCount == (MAX_NUM_RESULTS_SHOWN_DEFAULT - MAIN_ITEM_RESULTS_SHOWN_DEFAULT) && individuals.Count >= MAX_NUM_RESULTS_SHOWN_DEFAULT)
                                            {
                                                _MoreMatchesToolStripMenuItem.DropDownItems.Insert(iSecondDropdownCount++, _FindAllMatchesToolStripMenuItem);
                                                break;
                                            }
                                        }                                       
                                    }
                                    else
                                    {
                                        _MoreMatchesToolStripMenuItem.DropDownItems.Insert(iSecondDropdownCount++, item);

                                        //Last item, so add in the more matches
                                        if (iSecondDropdownCount == (MAX_NUM_RESULTS_SHOWN_DEFAULT - MAIN_ITEM_RESULTS_SHOWN_DEFAULT) && individuals.Count >= MAX_NUM_RESULTS_SHOWN_DEFAULT)
                                        {
                                            _MoreMatchesToolStripMenuItem.DropDownItems.Insert(iSecondDropdownCount++, _FindAllMatchesToolStripMenuItem);
                                            break;
                                        }
                                    }                                    
                                }                                                               
                            }

                            //If more matches has search items in it, add that in
                            if (_MoreMatchesToolStripMenuItem.DropDownItems.Count > 0)
                            {
                                _ContextMenuStrip.Items.Insert(iFirstDropdownCount, _MoreMatchesToolStripMenuItem);
                                _ContextMenuStrip.Items.Insert(iFirstDropdownCount + 1, _SeparatorToolStripMenuItem);
                            }
                            else if (individuals.Count > 0)
                            {
                                _ContextMenuStrip.Items.Insert(iFirstDropdownCount, _SeparatorToolStripMenuItem);
                            }

                            //The default add individual menu text has [] in it, need to modify it to show the input
                            var modifiedNewIndivMenuText = String.Format(Resources.IndivSelectorAddNewIndivModifiedMenuText, _SquiggleTextBox.Text);

                            if (!String.IsNullOrEmpty(modifiedNewIndivMenuText))
                            {
                                _AddNewIndividualToolStripMenuItem.Text = modifiedNewIndivMenuText;
                            }

                            _ContextMenuStrip.Items.Add(_AdvancedSearchToolStripMenuItem);
                            _ContextMenuStrip.Items.Add(_AddNewIndividualToolStripMenuItem);

                            //Show the dropdown
                            if (Parent.Visible)
                            {
                                ShowDropDown();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {                    
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing search results and populating dropdown.");                    
                }
            }
        }

        /// <summary>
        /// Handles tab key presses that come from process dialog key.
        /// </summary>
        /// <param name="forward">Whether depends on shift key press.</param>                
        private void HandleTabKey(bool forward)
        {
            try
            {
                if (Parent != null)
                {
                    // With Tab forward, focus leaves the control if the text box has it; otherwise
                    // focus goes into the text box. Shift+Tab always moves to the previous
                    // control.
                    if (forward)
                    {
                        // Set the focus depending on whether it's coming or going.
                        if (_SquiggleTextBox.Focused)
                        {
                            // Going
                            Control nextControl = Parent.GetNextControl(this, forward);

                            if (nextControl != null)
                            {
                                nextControl.Focus();
                            }
                        }
                        else
                        {
                            // Coming
                            _SquiggleTextBox.Focus();
                        }
                    }
                    else
                    {
                        // Shift tab
                        Control nextControl = Parent.GetNextControl(this, forward);

                        if (nextControl != null)
                        {
                            nextControl.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {             
                TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing a TAB key press.");
            }
        }

        /// <summary>
        /// <para>Performs queried search for individuals.</para>
        /// <para>Inputing a space will let you search for up to 3 names. </para>
        /// <para>1st name: first name</para>
        /// <para>2nd name: last name</para>
        /// <para>3rd name: organization name</para>
        /// </summary>                
        private void InitiateSearch()
        {
            using (TraceTopics.TrackerPlugin.scope("InitiateSearch"))
            {
                _MoreMatchesToolStripMenuItem.DropDownItems.Clear();
                _ContextMenuStrip.Items.Clear();

                //If empty default to new search
                if (String.IsNullOrEmpty(_SquiggleTextBox.Text.Trim()))
                {
                    _ContextMenuStrip.Items.Add(_AdvancedSearchToolStripMenuItem);
                    _ContextMenuStrip.Items.Add(_AddNewIndividualToolStripMenuItem);

                    _AddNewIndividualToolStripMenuItem.Text = Resources.IndivSelectorAddNewIndivDefaultMenuText;

                    ShowDropDown();
                }
                else
                {
                    // A resolved control does not search again. The menus were cleared above, so
                    // nothing is shown.
                    if (!IsResolved)
                    {
                        var filter = new SearchIndividualsFilter();

                        // Do a splitting of text        
                        string[] delimitedText = Regex.Split(this._SquiggleTextBox.Text, " ");

                        if (delimitedText.GetLength(0) < 1)
                        {
                            //Nothing to do here
                            return;
                        }

                        if (delimitedText.GetLength(0) == 1)
                        {
                            filter.FirstName = delimitedText[0];
                        }
                        else if (delimitedText.GetLength(0) == 2)
                        {
                            filter.FirstName = delimitedText[0];
                            filter.LastName = delimitedText[1];
                        }
                        else if (delimitedText.GetLength(0) >= 3)
                        {
                            filter.FirstName = delimitedText[0];
                            filter.LastName = delimitedText[1];
                            filter.OrganizationName = delimitedText[2];
                        }

                        // Do a quick search 
                        try
                        {
                            // place a limit on the number of rows returned, as specified by MAX_NUM_RESULTS_SHOWN_DEFAULT
                            // (but + 1, so that we know when to add the option to show more results)
                            TrackerPlugIn.TrackerSearch.TransactionClient.TransactionSettingsGlobalScope.RowLimit = MAX_NUM_RESULTS_SHOWN_DEFAULT + 1;
                            TrackerPlugIn.TrackerSearch.SearchIndividualsAsync(filter, SearchIndividualsCompleted, null);
                        }
                        catch (PELMEDEX.IceLib.IceLibException iceEx)
                        {
                            TraceTopics.TrackerPlugin.exception(iceEx);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Shows an individual properties dialog.
        /// </summary>
        /// <param name="individualId"></param>
        private void ShowIndividualProperties(string individualId)
        {
            try
            {
                // Inform the user we're waiting
                Cursor.Current = Cursors.WaitCursor;

                TrackerPlugIn.TrackerUser.GetIndividualDetailsAsync(individualId, GetIndividualDetailsCompleted, null);
            }
            catch (PELMEDEX.IceLib.IceLibException iceEx)
            {
                TraceTopics.TrackerPlugin.exception(iceEx);
                Cursor.Current = Cursors.Default;                       

                TraceTopics.TrackerPlugin.exception(iceEx, "Caught an exception while trying to display the contact properties form.");
                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorIndividualSearchShowingProperties,
                    Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerPlugin.exception(ex);
                Cursor.Current = Cursors.Default;

                TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to display the contact properties form.");
                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorIndividualSearchShowingProperties,
                    Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Handles the completed callback for getting individual details.
        /// </summary>
        /// <param name="sender">Object invoking this event.</param>
        /// <param name="e">Event args that provide information dealing with an actual individual details request.</param>
        private void GetIndividualDetailsCompleted(object sender, GetIndividualDetailsCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, GetIndividualDetailsCompletedEventArgs>(GetIndividualDetailsCompleted), new object[] { sender, e });
                return;
            }

            // Return the cursor
            Cursor.Current = Cursors.Default;

            if (e.Error == null)
            {
                // Use the individual details to build the properties form
                ContactPropertiesForm individualPropertiesForm = new ContactPropertiesForm(e.IndividualDetails);

                individualPropertiesForm.StartPosition = FormStartPosition.CenterParent;

                // The details form opens as a modal dialog from the completion callback. That
                // callback is marshalled to the UI thread above.
                individualPropertiesForm.ShowDialog();
            }
            else
            {                
                TraceTopics.TrackerPlugin.exception(e.Error);

                TraceTopics.TrackerPlugin.exception(e.Error, "Caught an exception while trying to display the contact properties form.");
                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorIndividualSearchShowingProperties,
                    Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Handles showing the dropdown.
        /// </summary>                
        private void ShowDropDown()
        {                            
            // The menu is placed one pixel in from the control's left edge, just under the text
            // box. The point is in the parent's coordinates, so it is converted through the parent
            // when there is one.
            var dropDownCoords = new Point(Location.X + 1, Location.Y + _SquiggleTextBox.Location.Y + _SquiggleTextBox.Height);
            var screenCoords = Parent != null ? Parent.PointToScreen(dropDownCoords) : dropDownCoords;

            _ContextMenuStrip.Show(screenCoords);
        }
                       
        /// <summary>
        /// Handles a click event for the drop down menu.
        /// </summary>        
        private void _ContextMenuStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_ContextMenuStrip_DropDownItemClicked"))
            {
                try
                {
                    // Any item that is not one of the fixed menu entries is a search result, with
                    // its IndividualView in Tag.
                    if (e.ClickedItem != _MoreMatchesToolStripMenuItem && 
                        e.ClickedItem != _AdvancedSearchToolStripMenuItem && 
                        e.ClickedItem != _SeparatorToolStripMenuItem && 
                        e.ClickedItem != _AddNewIndividualToolStripMenuItem && 
                        e.ClickedItem != _FindAllMatchesToolStripMenuItem)
                    {
                        //Resolve it
                        Resolve(e.ClickedItem.Tag as IndividualView);
                    }
                    else if (e.ClickedItem == _AdvancedSearchToolStripMenuItem)
                    {
                        //Advanced search -- pass in search string
                        var form = new FindContactWizardForm(this._SquiggleTextBox.Text);
                        form.StartPosition = FormStartPosition.CenterParent;

                        //Resolve the Individual if the search returns one
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            Resolve(form.Individual);
                        }
                    }
                    else if (e.ClickedItem == _AddNewIndividualToolStripMenuItem)
                    {
                        //Create a new contact
                        var form = new AddContactWizardForm();
                        form.StartPosition = FormStartPosition.CenterParent;
                        form.ShowDialog();

                        // The wizard result is copied into an IndividualView, so the control works
                        // with the same type that search returns. IndividualTypeId must have a
                        // value here, or .Value throws and the outer catch logs the error.
                        if (form.Individual != null)
                        {
                            //The individual has been created, need to resolve it and update the textbox

                            //Flatten the individual
                            IndividualView individual = new IndividualView();
                            individual.FirstName = form.Individual.FirstName;
                            individual.LastName = form.Individual.LastName;
                            individual.Id = form.Individual.IndividualId;
                            individual.Type = TrackerPlugIn.IndividualTypeAsString(form.Individual.IndividualTypeId.Value); //set to local type

                            // The display name here leaves out the organization. Resolve then
                            // rewrites the text with the organization included.
                            _SquiggleTextBox.Text = DisplayHelpers.GenerateIndividualDisplayName(individual, false);
                            _SelectedIndividual = individual;
                            Resolve(individual);

                            _AddNewIndividualToolStripMenuItem.Text = Resources.IndivSelectorAddNewIndivDefaultMenuText;
                        }
                    }
                    else if (e.ClickedItem == _FindAllMatchesToolStripMenuItem)
                    {
                        //Advanced search -- pass in search string
                        var form = new FindContactWizardForm(this._SquiggleTextBox.Text);
                        form.StartPosition = FormStartPosition.CenterParent;

                        //Resolve the Individual if the search returns one
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            Resolve(form.Individual);
                        }
                    }
                }
                catch (Exception ex)
                {                    
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing a click event on a dropdown item.");
                }
            }
        }

        /// <summary>
        /// Handles the right to left changed event.
        /// </summary>        
        private void IndividualSelectorToolstrip_RightToLeftChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("IndividualSelectorToolstrip_RightToLeftChanged"))
            {
                try
                {
                    //Pass the right to left state on to the context menu
                    _ContextMenuStrip.RightToLeft = RightToLeft;
                }
                catch (Exception ex)
                {                    
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while setting the Right To Left property of IndividualSelectorToolstrip control.");
                }
            }
        }

        /// <summary>
        /// Handles a link click event.
        /// </summary>        
        private void _SquiggleTextBox_LinkClicked(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_SquiggleTextBox_LinkClicked"))
            {
                try
                {
                    if (_SelectedIndividual != null)
                    {
                        TraceTopics.TrackerPlugin.status("Calling ShowContactProperties from IndividualSelector for indiv {} {} with id {}", _SelectedIndividual.FirstName, _SelectedIndividual.LastName, _SelectedIndividual.Id);

                        ShowIndividualProperties(_SelectedIndividual.Id);
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("IndividualSelector link was clicked, but _SelectedIndividual was null.  This really should not happen.");
                    }
                }
                catch (Exception ex)
                {                    
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while trying to display the individual properties form.");
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Resources.ErrorIndividualSearchShowingProperties,
                    Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Handles a text changed event.
        /// </summary>        
        private void _SquiggleTextBox_TextChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope("_SquiggleTextBox_TextChanged"))
            {
                TraceTopics.TrackerPlugin.status("Resetting the resolve state of the IndividualSelector because the text changed while it was in the resolved state.");
                // Any edit to a resolved name drops the selection, so a stale contact is never
                // kept with changed text.
                if (IsResolved)
                {
                    Reset();
                }

                OnTextChanged();
            }
        }

        /// <summary>
        /// Handles a drop down button click event.
        /// </summary>        
        private void _DropButton_Click(object sender, EventArgs e)
        {
            InitiateSearch();
        }

        /// <summary>
        /// <para>Processes commands from within the control.</para>
        /// <para>Enter will initiate search or drop down menu.</para>
        /// </summary>        
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter is taken on key-down only and starts a search. It is not passed on, so it does
            // not trigger the form's default button.
            if ((msg.Msg == NativeMethods.WM_KEYDOWN) || (msg.Msg == NativeMethods.WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        InitiateSearch();
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The text associated with the control.
        /// </summary>        
        public override string Text
        {
            get
            {
                // The getter reads the inner text box, and the setter writes both the base
                // UserControl text and the inner text box.
                return _SquiggleTextBox.Text;
            }
            set
            {
                base.Text = value;
                _SquiggleTextBox.Text = value;
            }
        }

        /// <summary>
        /// Disposes the control's resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
