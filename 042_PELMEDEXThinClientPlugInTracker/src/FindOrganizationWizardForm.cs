/*
 * Runs a two-page wizard dialog that searches Tracker organizations and publishes the matches. The
 * constructor builds a start page and a results page and hooks the start page's Next step. It also
 * binds a TrackerSearch to the current IceLib session. Pressing Next hands the start page's filter
 * to an asynchronous search with a wait cursor showing. The completion callback wraps the hits in
 * a read-only collection, stores them in Organizations and raises SearchResultsAvailable for
 * subscribers to read. Escape cancels the dialog at any point.
 */
using System;
using System.Collections.ObjectModel;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class FindOrganizationWizardForm:WizardSheet
    {
        #region Member Vars

        /// <summary>
        /// Win32 message ids for an ordinary key press and a system key press. A system key press
        /// arrives when Alt is held, so Escape is caught in both cases.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        private FindOrganizationStartPage _StartPage;
        private FindOrganizationResultsPage _ResultsPage;
        /// <summary>
        /// Captured right after InitializeComponent, so it holds the title as applied from the
        /// form's resources.
        /// </summary>
        private string _OriginalTitle;

        /// <summary>
        /// Set by the constructor and exposed through ShouldCloseOnOrganizationDoubleClick; the
        /// search-text constructor always sets it to true.
        /// </summary>
        private bool _ShouldCloseOnOrganizationDoubleClick;
        private TrackerSearch _TrackerSearch;

        /// <summary>
        /// Holds the hits of the latest completed search whose result was non-null. It stays null
        /// until such a search finishes.
        /// </summary>
        private ReadOnlyCollection<OrganizationView> _Organizations;
        private OrganizationView _Organization;

        /// <summary>
        /// Designer component container, disposed in Dispose only when it has been created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// Raised once per completed search that returned a non-null collection, after
        /// Organizations has been replaced.
        /// </summary>
        public event EventHandler<EventArgs> SearchResultsAvailable;
        

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first so Text already carries the resource title when it is
        /// cached. The Next handler is wired and both pages are added before the search object
        /// exists, so the wizard is fully built even if the search object cannot be created. If
        /// creation fails, a warning is shown and DialogResult is set to Cancel, and the
        /// constructor still returns normally.
        /// </summary>
        public FindOrganizationWizardForm(bool shouldCloseOnOrganizationDoubleClick)
        {
            using (ScopeTrace theTrace = TraceTopics.TrackerWizards.scope("FindOrganizationWizardForm"))
            {
                TraceTopics.TrackerWizards.note("Initializing Tracker Search Organization Form.");
                InitializeComponent();

                _OriginalTitle = Text;
                _ShouldCloseOnOrganizationDoubleClick = shouldCloseOnOrganizationDoubleClick;

                TraceTopics.TrackerWizards.status("Creating the StartPage.");
                _StartPage = new FindOrganizationStartPage(this);
                TraceTopics.TrackerWizards.status("Creating the ResultsPage.");
                _ResultsPage = new FindOrganizationResultsPage(this);

                _StartPage.WizardNext += new WizardPageEventHandler(_StartPage_WizardNext);

                TraceTopics.TrackerWizards.status("Adding the StartPage.");
                Pages.Add(_StartPage);
                TraceTopics.TrackerWizards.status("Adding the Results.");
                Pages.Add(_ResultsPage);

                try
                {
                    TraceTopics.TrackerWizards.status("Initializing TrackerSearch object.");
                    _TrackerSearch = new TrackerSearch(ConnManager.IceLibSession);
                }
                catch (IceLibException ile)
                {
                    TraceTopics.TrackerWizards.exception(ile);
                    LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_ORG_WIZ"), 
                        Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_ORG_WIZ"),
                        Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }

                if (_TrackerSearch == null)
                {
                    TraceTopics.TrackerWizards.error("_TrackerSearch is null.  Aborting Find Organization Wizard");

                    LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_ORG_WIZ"),
                        Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }            
        }

        /// <summary>
        /// Chains to the flag constructor with true, so the start page already exists when its name
        /// field is prefilled with searchText.
        /// </summary>
        public FindOrganizationWizardForm(string searchText)
            : this (true)
        {
            TraceTopics.TrackerWizards.status("Initializing \"Name\" text on the Start Page to: {}", searchText);
            _StartPage.OrganizationName = searchText;         
        }

        #endregion

        #region Public Properties

        public bool ShouldCloseOnOrganizationDoubleClick
        {
            get { return _ShouldCloseOnOrganizationDoubleClick; }
            set { _ShouldCloseOnOrganizationDoubleClick = value; }
        }

        public OrganizationView Organization
        {
            get { return _Organization; }
            set { _Organization = value; }
        }

        public ReadOnlyCollection<OrganizationView> Organizations
        {
            get { return _Organizations; }
            set { _Organizations = value; }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Starts a search only when the start page yields a non-null filter; otherwise e is left
        /// unchanged. The wizard event args travel as the async call's state object. If starting
        /// the search throws, the cursor is restored and e.NewPage is pointed at the start page, so
        /// the wizard stays there.
        /// </summary>
        private void _StartPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            if (_StartPage.SearchFilter != null)
            {

                try
                {
                    // The wait cursor is reset in the completion callback's finally block, or in
                    // the catch blocks below if the search never starts.
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    TraceTopics.TrackerWizards.status("Starting async search for organizations.");
                    _TrackerSearch.SearchOrganizationsAsync(_StartPage.SearchFilter, 
                        SearchOrganizationsComplete, e);
                }
                catch (IceLibException ile)
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                    TraceTopics.TrackerWizards.error("An error occured while searching for organizations.");
                    TraceTopics.TrackerWizards.exception(ile);
                    LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_ORGANIZATIONS"), 
                        Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    e.NewPage = FindOrganizationStartPage.PageId;
                }
                catch (Exception ex)
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                    TraceTopics.TrackerWizards.error("An error occured while searching for organizations.");
                    TraceTopics.TrackerWizards.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_ORGANIZATIONS"),
                        Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    e.NewPage = FindOrganizationStartPage.PageId;
                }
            }
        }

        /// <summary>
        /// Callback from SearchOrganizationsAsync. If it returns three organizations, Organizations
        /// then holds three and SearchResultsAvailable fires once. An empty but non-null collection
        /// still replaces Organizations and fires the event. A null result keeps the previous
        /// Organizations and fires nothing.
        /// </summary>
        private void SearchOrganizationsComplete(object sender, QueryCollectionResultCompletedEventArgs<OrganizationView> e)
        {
            try
            {
                TraceTopics.TrackerWizards.status("Async search for organizations has completed.");

                if (e.Result != null)
                {
                    Collection<OrganizationView> results = e.Result;
                    if (results != null)
                    {
                        Organizations = new ReadOnlyCollection<OrganizationView>(results);
                        if (Organizations != null)
                        {
                            OnSearchResultsAvailable();
                        }
                    }
                }
            }
            catch (IceLibException ile)
            {
                TraceTopics.TrackerWizards.error("An error occured while searching for organizations.");
                TraceTopics.TrackerWizards.exception(ile);
                LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_ORGANIZATIONS"),
                    Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.error("An error occured while searching for organizations.");
                TraceTopics.TrackerWizards.exception(ex);
                LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_ORGANIZATIONS"),
                    Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs on every path, including both error paths, so the wait cursor set when the
                // search started is always cleared.
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
       
        #endregion

        #region Private Methods

        /// <summary>
        /// The handler list is copied into a local first, so an unsubscribe between the null check
        /// and the call cannot leave a null delegate to invoke.
        /// </summary>
        private void OnSearchResultsAvailable()
        {
            EventHandler<EventArgs> searchResultsAvailable = SearchResultsAvailable;
            if (searchResultsAvailable != null)
            {
                searchResultsAvailable(this, EventArgs.Empty);
            }
        }

        

        #endregion

        #region Overrides

        /// <summary>
        /// Escape on either key-down message sets DialogResult to Cancel. Returning true marks the
        /// key handled, so the base form and the pages never see it. All other keys go to the base
        /// implementation unchanged.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if ((msg.Msg == WM_KEYDOWN || 
                msg.Msg == WM_SYSKEYDOWN) &&
                keyData == System.Windows.Forms.Keys.Escape)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-generated code that applies the form's resources, the title included, which the
        /// constructor then caches.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindOrganizationWizardForm));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "FindOrganizationWizardForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
