/*
 * Collects the name and organization type for a new organization as the first page of the
 * add-organization wizard, and checks that the name is not already taken before letting the wizard
 * advance. Typing a name writes it into the wizard's Organization and turns Next on or off, and
 * choosing a type stores its Id there too. The first Next press keeps the user on this page and
 * starts a background name search through a delegate's BeginInvoke. The callback passes the result
 * to the UI thread, where an existing match prompts the user and a miss sets
 * _IsOkToProceedToNextPage and calls GotoNextPage. That call re-enters the WizardNext handler,
 * which now advances and clears both flags, so the two flags are the state that links these steps.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Provides a place for the user to enter a name and select an organization type for a new organization.
    /// </summary>
    public partial class AddOrgGeneralPage: PELMEDEX.Common.UI.CustomControls.WizardTemplate.InternalWizardPage
    {
        /// <summary>
        /// Owning wizard; its Organization receives the name and type, and it is the form closed on
        /// any fatal error.
        /// </summary>
        private AddOrganizationWizardForm _Wizard;
        /// <summary>
        /// Optional caller-supplied list of types; when null, LoadOrganizationTypes falls back to
        /// TrackerPlugIn.OrganizationTypes.
        /// </summary>
        private Collection<OrganizationType> _OrganizationTypes;

        /// <summary>
        /// Set only after a search finds no matching name, and cleared by the WizardNext pass that
        /// actually advances.
        /// </summary>
        private bool _IsOkToProceedToNextPage;
        /// <summary>
        /// True while a background name search is running, so repeated Next presses do not start a
        /// second search.
        /// </summary>
        private bool _IsCheckingOrgName;

        #region Constructor for the Add Organization General Page

        /// <summary>
        /// Leaves _OrganizationTypes null, so the combo box is filled from
        /// TrackerPlugIn.OrganizationTypes.
        /// </summary>
        public AddOrgGeneralPage(AddOrganizationWizardForm wizard)
        {
            TraceTopics.TrackerWizards.status("Initializing the GeneralInfo page");
            InitializeComponent();

            _Wizard = wizard;
            InitializeForm();
        }
        
        public AddOrgGeneralPage(AddOrganizationWizardForm wizard, Collection<OrganizationType> organizationTypes)
        {
            TraceTopics.TrackerWizards.status("Initializing the GeneralInfo page");
            InitializeComponent();

            // Both fields must be assigned before InitializeForm, because LoadOrganizationTypes
            // reads _OrganizationTypes.
            _Wizard = wizard;
            _OrganizationTypes = organizationTypes;
            InitializeForm();
        }
        #endregion
        
        #region Reset

        /// <summary>
        /// Used to reset the form state if the user is running editandclone wizard.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting form data on AddOrgGeneralPage.");
                // Clearing the text raises TextChanged, which switches the wizard buttons to None.
                _NameTextBox.Text = String.Empty;
            }
        }

        #endregion
        
        #region SetActive
        // Called before the page is set active (e.g.; pape displayed for first time).
        // Can set WizardButtons before page displayed to control behavior of navigation buttons.
        private void AddOrganizationGeneralPage_SetActive(object sender, CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddOrganizationGeneralPage_SetActive"))
            {
                try
                {
                    // If this is an edit and clone, this will have a value and we want to 
                    // display that instead of the default new org values.
                    if (!String.IsNullOrEmpty(_Wizard.Organization.Name))
                    {
                        // Setting the text raises TextChanged, which writes the same name back
                        // into the Organization and enables Next.
                        _NameTextBox.Text = _Wizard.Organization.Name;
                    }

                    // Next is offered only when a name is present; otherwise no navigation button
                    // is enabled until the user types one.
                    if (!String.IsNullOrEmpty(_NameTextBox.Text))
                    {
                        SetWizardButtons(PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.Next);
                    }
                    else
                    {
                        SetWizardButtons(PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.None);
                    }

                    _NameTextBox.Focus();
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    
                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorAddOrganizationWizardGeneral,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    TraceTopics.TrackerWizards.error("Closing AddOrganization wizard because an exception was caught while initializing the AddOrgGeneralPage.");

                    // Marking the result Cancel before closing tells the wizard's caller that no
                    // organization was added.
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        
        #endregion
        
        #region TextChanged
        // Called whenever the text in the TextBox changes.
        private void _NameTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty box does not clear Organization.Name, so the last non-empty name stays
                // there until new text replaces it. Whitespace-only text counts as a name here.
                if (!String.IsNullOrEmpty(_NameTextBox.Text))
                {
                    _Wizard.Organization.Name = _NameTextBox.Text;
                    SetWizardButtons(PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.Next); // can move on to next wizard page
                }
                else
                {
                    SetWizardButtons(PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.None); // cannot move to any other wizard pages
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged; the user can keep typing and the wizard stays open.
                TraceTopics.TrackerWizards.exception(ex, "An exception was caught while processing a text change event for the organization name TextBox.  NOT closing wizard.");
            }
        }
        
        #endregion
        
        #region OrganizationTypeComboBox Changed
        // Called every time the selected item changes in the ComboBox.
        private void _OrganizationTypesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A SelectedIndex of -1 makes the indexer throw, which the catch below reports
                // without closing the wizard.
                OrganizationType selectedOrganizationType = _OrganizationTypesComboBox.Items[_OrganizationTypesComboBox.SelectedIndex] as OrganizationType;

                if (selectedOrganizationType != null)
                {
                    _Wizard.Organization.OrganizationTypeId = selectedOrganizationType.Id;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex, "An exception was caught while processing a selected index change event for the organization types ComboBox.  NOT closing wizard.");
                
                LocalizedMessageBox.Show(
                    this,
                    Resources.ErrorAddOrganizationWizardOrganizationTypeChange,
                    Resources.ErrorCaptionTrackerError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }
        
        #endregion
        
        #region WizardNext
        // Called when the wizard is advanced to the next page.
        private void AddOrgGeneralPage_WizardNext(object sender, PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddOrgGeneralPage_WizardNext"))
            {
                try
                {
                    // First pass: the check has not approved the name yet, so the page holds and a
                    // search starts. After HandleCheckOrganizationNameResults approves it and
                    // calls GotoNextPage, this handler runs again and takes the else branch.
                    if (!_IsOkToProceedToNextPage)
                    {
                        TraceTopics.TrackerWizards.status("_IsOkToProceedToNextPage is false.");

                        // Pointing NewPage at this page cancels the move while the search runs.
                        e.NewPage = PageId;

                        // Change the cursor to the wait cursor
                        TraceTopics.TrackerWizards.status("Setting the cursor back to the wait cursor.");
                        _Wizard.Cursor = Cursors.WaitCursor;

                        // We must do a threaded search		
                        if (!_IsCheckingOrgName)
                        {
                            // Set before starting the search so a second Next press during the
                            // search only re-sets the cursor.
                            _IsCheckingOrgName = true;

                            TraceTopics.TrackerWizards.status("Invoking CheckOrganizationName()");

                            // Invoke the threaded call
                            CheckOrganizationNameDelegate checkDelegate = new CheckOrganizationNameDelegate(CheckOrganizationName);
                            // The delegate itself is passed as the async state so the callback can
                            // call EndInvoke on it to read the out values. The out arguments given
                            // here are ignored.
                            checkDelegate.BeginInvoke(out bool ignored, out string ignoredId, new AsyncCallback(CheckOrganizationNameCallback), checkDelegate);
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerWizards.status("_IsOkToProceedToNextPage is true.");

                        // The name was approved by the search, so the wizard moves to the
                        // default-info page.
                        e.NewPage = AddOrgDefaultInfoPage.PageId;

                        // Change the cursor back to the default cursor
                        TraceTopics.TrackerWizards.status("Setting the cursor back to the default cursor.");
                        _Wizard.Cursor = Cursors.Default;

                        // Both flags are cleared so that returning to this page and pressing Next
                        // again runs a new search.
                        _IsOkToProceedToNextPage = false;
                        _IsCheckingOrgName = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while processing the WizardNext event on the AddOrgGeneralPage.");
                    
                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorAddOrganizationWizardGeneral,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        
        #endregion
        
        #region InitializeForm

        private void InitializeForm()
        {
            using (TraceTopics.TrackerWizards.scope("InitializeForm"))
            {
                try
                {
                    LoadOrganizationTypes();

                    // The back ID is this page's own ID, so Back from here does not leave the
                    // page.
                    WizardPageID = PageId;
                    WizardBackPageID = PageId;
                    WizardNextPageID = AddOrgDefaultInfoPage.PageId;

                    // Handlers are attached only after the types load, so SetActive and WizardNext
                    // never run on a page whose setup failed.
                    SetActive += AddOrganizationGeneralPage_SetActive;
                    WizardNext += AddOrgGeneralPage_WizardNext;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while initializing the AddOrgGeneralPage.");

                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorAddOrganizationWizardInitializing,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        
        #endregion
        
        #region LoadOrganizationTypes

        private void LoadOrganizationTypes()
        {
            using (TraceTopics.TrackerWizards.scope("LoadOrganizationTypes"))
            {
                try
                {
                    Collection<OrganizationType> organizationList = null;

                    if (_OrganizationTypes == null)
                    {
                        // Falls back to the plug-in's shared type list when the constructor
                        // supplied none.
                        organizationList = TrackerPlugIn.OrganizationTypes;
                    }
                    else
                    {
                        organizationList = _OrganizationTypes;
                    }

                    // A null list leaves the combo box empty with no selection and raises no
                    // error.
                    if (organizationList != null)
                    {
                        TraceTopics.TrackerWizards.note("Loading organization types into the organization types ComboBox.");

                        foreach (OrganizationType organizationType in organizationList)
                        {
                            // The OrganizationType objects themselves are stored, so the selection
                            // handlers can cast items back and read Id.
                            _OrganizationTypesComboBox.Items.Add(organizationType);
                            _OrganizationTypesComboBox.DisplayMember = "Name";

                            TraceTopics.TrackerWizards.note("Loaded organization type {} into the organization types ComboBox.", organizationType.Name);
                        }

                        // Selecting index 0 raises SelectedIndexChanged, so OrganizationTypeId
                        // holds the first type before the user chooses one. An empty list makes
                        // this assignment throw, which lands in the catch below.
                        _OrganizationTypesComboBox.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while loading the organization types.");
                    
                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorCouldNotLoadOrganizationTypes,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        
        #endregion
        
        #region CheckOrganizationName

        /// <summary>
        /// Matches CheckOrganizationName's signature so that method can run through BeginInvoke;
        /// EndInvoke on the same delegate returns both out values.
        /// </summary>
        private delegate void CheckOrganizationNameDelegate(out bool organizationExists, out string organizationId);

        /// <summary>
        /// Checks to see if an organization already exists with the name the user has entered in the organization name
        /// text box.
        /// </summary>
        /// <param name="organizationExists">
        /// Returns whether or not the organization already exists.
        /// </param>
        /// <param name="organizationId">
        /// Returns the ID of the organization if it already exists.
        /// </param>
        private void CheckOrganizationName(out bool organizationExists, out string organizationId)
        {
            // Searches the tracker for organizations matching the trimmed name and reports an
            // exact match. For example, "Acme" matches an existing "ACME" but not "Acme Corp". It
            // runs through the delegate's BeginInvoke rather than being called directly.
            const string SEARCH_SECTION = "CheckOrganizationName";

            // Assume the organization won't exist
            organizationExists = false;
            // Because every failure below is caught, these defaults (false, null) are also what
            // the callback receives after an error.
            organizationId = null;

            using (TraceTopics.TrackerWizards.scope(SEARCH_SECTION))
            {
                try
                {
                    // A name that is blank after trimming skips the search and reports not-found.
                    if (!String.IsNullOrEmpty(_NameTextBox.Text.Trim()))
                    {
                        SearchOrganizationsFilter filter = new PELMEDEX.IceLib.Tracker.SearchOrganizationsFilter();
                        filter.Name = _NameTextBox.Text.Trim();

                        Collection<OrganizationView> organizations = TrackerPlugIn.TrackerSearch.SearchOrganizations(filter);

                        if (organizations.Count > 0)
                        {
                            string tempOrganizationId = null;

                            // Loop through the orgs to get the exact case-insensitive match.  The orgs returned may not
                            // be exact because Tracker does a wildcard partial DNS (e.g.; "abc" will return "abcde" as well). 
                            foreach (OrganizationView org in organizations)
                            {
                                // Case-insensitive comparison with the invariant culture; if
                                // several organizations match, the Id of the last one in the
                                // results is kept.
                                if (string.Compare(_NameTextBox.Text.Trim(), org.Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    tempOrganizationId = org.Id;
                                }
                            }

                            // Without an exact match, partial hits from the search still leave
                            // organizationExists false.
                            if (!String.IsNullOrEmpty(tempOrganizationId))
                            {
                                organizationExists = true;
                                organizationId = tempOrganizationId;
                            }
                        }
                    }
                }
                // Handles Ice exceptions. 
                catch (IceLib.IceLibException ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while checking the organization name.");
                    
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(
                        this,
                        String.Format(Resources.ErrorAddOrganizationWizardCheckingForExistingOrganization, _NameTextBox.Text.Trim()),
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
                // Handles all other exceptions.
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while checking the organization name.");
                    
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(
                        this,
                        String.Format(Resources.ErrorAddOrganizationWizardCheckingForExistingOrganization, _NameTextBox.Text.Trim()),
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        
        #endregion
        
        #region CheckOrganizationNameCallback
        /// <summary>
        /// Runs when the background search finishes and hands its result to
        /// HandleCheckOrganizationNameResults.
        /// </summary>
        private void CheckOrganizationNameCallback(IAsyncResult ar)
        {
            using (TraceTopics.TrackerWizards.scope("CheckOrganizationNameCallback"))
            {
                CheckOrganizationNameDelegate handler = ar.AsyncState as CheckOrganizationNameDelegate;
		
                // temporary variables
                bool orgExists = false;
                string orgId = null;

                try
                {
                    // EndInvoke fills the out values from the background call and rethrows any
                    // exception that escaped it.
                    handler.EndInvoke(out orgExists, out orgId, ar);

                    HandleCheckOrganizationNameResults(orgExists, orgId);
                }
                catch (Exception ex)
                {
                    // Cleared here because HandleCheckOrganizationNameResults, which normally
                    // clears it, is not reached on this path.
                    _IsCheckingOrgName = false;

                    TraceTopics.TrackerWizards.exception(ex, @"Closing AddOrganization wizard because an exception
                                                          was caught while processing the results of the background
                                                          organization name check.");
                    
                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorAddOrganizationWizardGeneral,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        
        #endregion
        
        #region HandleCheckOrganizationNameResults

        /// <summary>
        /// Lets HandleCheckOrganizationNameResults re-post itself to the UI thread with the same
        /// two arguments.
        /// </summary>
        private delegate void HandleCheckOrganizationNameResultsDelegate(bool orgExists, string orgId);
        
        private void HandleCheckOrganizationNameResults(bool orgExists, string orgId)
        {
            using (TraceTopics.TrackerWizards.scope("HandleCheckOrganizationNameResults"))
            {
                // Called from the async callback, this first pass off the UI thread queues the
                // same call on the control's thread and returns. The queued call then takes the
                // else branch.
                if (InvokeRequired)
                {
                    TraceTopics.TrackerWizards.status("Invoke is required.  Calling BeginInvoke to get me to the UI thread.");
                    BeginInvoke(new HandleCheckOrganizationNameResultsDelegate(HandleCheckOrganizationNameResults), new object[] { orgExists, orgId });
                }
                else
                {
                    TraceTopics.TrackerWizards.status("Invoke is NOT required.  Processing the results of the organization search.");

                    TraceTopics.TrackerWizards.note("Setting _IsCheckingOrgName to false");
                    _IsCheckingOrgName = false;

                    // The user may have closed the wizard during the search; if so, nothing is
                    // shown and no navigation happens.
                    if (!_Wizard.Visible)
                    {
                        TraceTopics.TrackerWizards.status("AddOrg Wizard is not visible.  The user must have closed the wizard while the org search was in progress.  Not doing anything else.");

                        return;
                    }

                    // We must not do a background thread to call the MessageBox.
                    if (orgExists)
                    {
                        TraceTopics.TrackerWizards.status("An organization with name '{}' already exists.  Alerting the user now.", _NameTextBox.Text.Trim());

                        // If the org already exists, display a message and ask if the user wants to open the
                        // org's properties panel.
                        DialogResult results = LocalizedMessageBox.Show(
                            this,
                            String.Format(Resources.ErrorOrganizationAlreadyExists, _NameTextBox.Text.Trim()),
                            Resources.ErrorCaptionTrackerAlert,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning);

                        // Yes gives up on adding and opens the existing organization's properties
                        // with the Id found by the search.
                        if (results == DialogResult.Yes)
                        {
                            TraceTopics.TrackerWizards.status("The user chose to edit the already existing organization '{}'.  Closing the AddOrg wizard form.", _NameTextBox.Text.Trim());

                            // The wizard is cancelled and closed before the properties panel is
                            // shown.
                            GetWizard().DialogResult = DialogResult.Cancel;
                            GetWizard().Close();

                            TraceTopics.TrackerWizards.status("Showing organization properties.");
                            TrackerPlugIn.ShowOrganizationProperties(orgId);
                        }
                        else
                        {
                            TraceTopics.TrackerWizards.status("The user chose to create a new organization with a different name.  Clearing the name TextBox and staying on the GeneralPage.");

                            // Clearing the name raises TextChanged, which turns Next off until a
                            // new name is typed.
                            _NameTextBox.Text = String.Empty;

                            _IsOkToProceedToNextPage = false;

                            // Change the cursor back to the default cursor
                            TraceTopics.TrackerWizards.status("Setting the cursor back to the default cursor.");
                            _Wizard.Cursor = Cursors.Default;
                        }
                    }
                    else // Organization does not exist
                    {
                        TraceTopics.TrackerWizards.status("No existing organization was found with name {}.  The wizard will be allowed to advance to the next page now.", _NameTextBox.Text.Trim());

                        // Setting the flag before GotoNextPage makes the re-entered WizardNext
                        // handler take its advancing branch.
                        _IsOkToProceedToNextPage = true;
                        GetWizard().GotoNextPage();
                    }
                }
            }
        }
        
        #endregion
        
        #region OnWizardNext
        public override void OnWizardNext(PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
            {
                try
                {
                    // Reads the current selection again before advancing; with no selection, the
                    // previously stored type Id is kept.
                    if (_OrganizationTypesComboBox.SelectedIndex >= 0)
                    {
                        OrganizationType organizationType = _OrganizationTypesComboBox.Items[_OrganizationTypesComboBox.SelectedIndex] as OrganizationType;
                        if (organizationType != null)
                        {
                            _Wizard.Organization.OrganizationTypeId = organizationType.Id;
                        }
                    }
                    // Called after the type Id is stored, so base navigation runs with the
                    // Organization already updated.
                    base.OnWizardNext(e);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Closing AddOrganization wizard because an exception was caught while storing the organization type before advancing to the next page.");
                    
                    LocalizedMessageBox.Show(
                        this,
                        Resources.ErrorAddOrganizationWizardGeneral,
                        Resources.ErrorCaptionTrackerError,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    
                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        #endregion
        
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
