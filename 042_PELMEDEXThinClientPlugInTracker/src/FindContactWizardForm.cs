using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Directory;
// using PELMEDEX.ThinClient.Directory.FilterPages;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Directory.ResultPages;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Directory.ResultsControl;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Interactions.WizardSheets;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Common.Tools;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// This form will encapsulate the logic necessary to create, add, and
    /// show the directory content wizard form.  This form can open itself
    /// to a specific search text.
    /// </summary>
    public partial class FindContactWizardForm : PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardSheet
    {
        #region Private Member Variables

        private FindContactStartPage _StartPage;
        private FindContactResultsPage _ResultsPage;
        private string _OriginalTitle;
        private bool _ShouldCloseOnContactDoubleClick;
        private TrackerSearch _TrackerSearch;
        private ReadOnlyCollection<IndividualView> _Individuals;
        private IndividualView _Individual;

        #endregion
        
        #region Events

        public event EventHandler<EventArgs> SearchResultsAvailable;

        #endregion
        
        #region Constructors
        /// <summary>
        /// This is the default constructor for the FindContactWizardForm.
        /// It creates the start and result pages and initializes the tracker
        /// search using the ConnManager's current IceLib session.
        /// </summary>
        /// <param name="shouldCloseOnContactDoubleClick">
        /// True if the form should close when a contact is double clicked, 
        /// false otherwise.
        /// </param>
        public FindContactWizardForm(bool shouldCloseOnContactDoubleClick)
        {
            // Builds both wizard pages, then the search object; if the search object cannot be
            // created, the form warns and cancels itself before it is ever shown.
            using (TraceTopics.TrackerWizards.scope("FindContactWizardForm"))
            {
                TraceTopics.TrackerWizards.note("Initializing Tracker Search Contacts Form.");
                //Initialize window was designed using VS and stored in a .Designer.cs source file
                InitializeComponent();
                // Keeps the designer-loaded title before any page can change it.
                _OriginalTitle = Text;
                _ShouldCloseOnContactDoubleClick = shouldCloseOnContactDoubleClick;

                TraceTopics.TrackerWizards.status("Creating the StartPage.");
                _StartPage = new FindContactStartPage(this);
                TraceTopics.TrackerWizards.status("Creating the ResultsPage.");
                _ResultsPage = new FindContactResultsPage(this);

                //Attach events to event handlers.
                _StartPage.WizardNext += new PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardPageEventHandler(_StartPage_WizardNext);
                // Keeps the results page the same size as the start page so the wizard does not
                // jump when moving between pages.
                _StartPage.SizeChanged += new EventHandler(_StartPage_SizeChanged);

                //Add the referenced wizard pages to the wizard.
                TraceTopics.TrackerWizards.status("Adding the StartPage.");
                // Page order matters: the start page is added first so the wizard opens on it.
                Pages.Add(_StartPage);
                TraceTopics.TrackerWizards.status("Adding the Results.");
                Pages.Add(_ResultsPage);

                try
                {
                    TraceTopics.TrackerWizards.status("Initializing TrackerSearch object.");
                    // The search is bound to the session current at construction; a later
                    // reconnect is not picked up by this form.
                    _TrackerSearch = new TrackerSearch(Desktop.ConnManager.IceLibSession);
                }
                catch (IceLibException err)
                {
                    TraceTopics.TrackerWizards.exception(err);
                    Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_CONTACT_WIZ"),
                                                           Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK,
                                                           MessageBoxIcon.Warning);
                    // Closing once the form loads cancels the form before display, so
                    // callers should check DialogResult after ShowDialog rather than assume a
                    // search ran.
                    DialogResult = DialogResult.Cancel;
                    Load -= CancelWhenLoaded;
                    Load += CancelWhenLoaded;
                }
                catch (Exception err)
                {
                    TraceTopics.TrackerWizards.exception(err);
                    Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_CONTACT_WIZ"),
                                                           Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK,
                                                           MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Cancel;
                    Load -= CancelWhenLoaded;
                    Load += CancelWhenLoaded;
                }

                // Covers the case where construction returned no object without throwing; after a
                // caught exception this also runs and shows the warning a second time.
                if (_TrackerSearch == null)
                {
                    TraceTopics.TrackerWizards.error("_TrackerSearch is null.  Aborting Find Contact Wizard");
                    Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_COULD_NOT_INITIALIZE_FIND_CONTACT_WIZ"),
                                                       Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK,
                                                       MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Cancel;
                    Load -= CancelWhenLoaded;
                    Load += CancelWhenLoaded;
                }
            }
        }

        /// <summary>
        /// This constructor calls the FindContactWizardForm(shouldCloseOnContactDoubleClick) 
        /// because shouldCloseOnContactDoubleClick is assumed to be true.  Then it sets the
        /// Start Page's search text based on searchText.
        /// </summary>
        /// <param name="searchText">
        /// This is the searchText to prepopulate in the start page's search text box.
        /// </param>
        public FindContactWizardForm(string searchText)
            : this(true)
        {
            // The search text becomes the start page's last-name field, so the dialog opens
            // pre-filled but still waits for the user to press Next.
            TraceTopics.TrackerWizards.status("Initializing \"Last Name\" text on the Start Page to: {}", searchText);
            // Runs after the chained constructor, so the start page already exists even when
            // search setup failed.
            _StartPage.IndividualLastName = searchText;
        }

        #endregion

        #region Public Properties

        public bool ShouldCloseOnContactDoubleClick
        {
            get { return _ShouldCloseOnContactDoubleClick; }
            set { _ShouldCloseOnContactDoubleClick = value; }
        }

        public IndividualView Individual
        {
            get
            {
                return _Individual;
            }
            set
            {
                _Individual = value;
            }
        }

        public ReadOnlyCollection<IndividualView> Individuals
        {
            get
            {
                return _Individuals;
            }
            set
            {
                _Individuals = value;
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Starts the directory query without blocking the UI; a null filter skips the search and
        /// lets the wizard move on unchanged.
        /// </summary>
        private void _StartPage_WizardNext(object sender, PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardPageEventArgs e)
        {
            //if there is a search filter, search the directory asynchronously
            if (_StartPage.SearchFilter != null)
            {
                try
                {
                    // The wait cursor stays until the completion callback resets it, or until a
                    // synchronous failure below resets it.
                    Cursor = Cursors.WaitCursor;
                    TraceTopics.TrackerWizards.status("Starting async search for contacts.");
                    // The page-change arguments are passed as user state so the completion side
                    // receives the same navigation context.
                    _TrackerSearch.SearchIndividualsAsync(_StartPage.SearchFilter, SearchIndividualsComplete, e);
                }
                catch (IceLibException err)
                {
                    Cursor = Cursors.Default;
                    TraceTopics.TrackerWizards.error("An error occured while searching for contacts.");
                    TraceTopics.TrackerWizards.exception(err);
                    Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_CONTACTS"),
                                                           Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK,
                                                           MessageBoxIcon.Warning);
                    // Sends the wizard back to the start page instead of showing an empty results
                    // page after a failed start.
                    e.NewPage = FindContactStartPage.PageId; //Go Back To start page
                }
                catch (Exception err)
                {
                    Cursor = Cursors.Default;
                    TraceTopics.TrackerWizards.error("An error occured while searching for contacts.");
                    TraceTopics.TrackerWizards.exception(err);
                    Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_CONTACTS"),
                                                           Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK,
                                                           MessageBoxIcon.Warning);
                    e.NewPage = FindContactStartPage.PageId; //Go Back To start page
                }
            }
        }
        private void _StartPage_SizeChanged(object sender, EventArgs e)
        {
            //Match the size of the search results with the search filters
            _ResultsPage.Size = _StartPage.Size;
            ResizeToFit();
        }
        /// <summary>
        /// Completion callback for the async query: it publishes the results and raises
        /// SearchResultsAvailable only when a non-null result collection arrives.
        /// </summary>
        private void SearchIndividualsComplete(object sender, QueryCollectionResultCompletedEventArgs<IndividualView> e)
        {
            try
            {
                // A null result raises no event, so listeners get no signal and Individuals keeps
                // its previous value.
                if (e.Result != null)
                {
                    Collection<IndividualView> individuals = e.Result;
                    if (individuals != null)
                    {
                        // Wraps rather than copies the result list, so callers get a read-only
                        // view over it.
                        Individuals = new ReadOnlyCollection<IndividualView>(individuals);
                        if (Individuals != null)
                        {
                            OnSearchResultsAvailable();
                        }
                    }
                }
            }
            catch (IceLibException err)
            {
                TraceTopics.TrackerWizards.error("An error occured while searching for contacts.");
                TraceTopics.TrackerWizards.exception(err);
                Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_CONTACTS"),
                                                       Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK,
                                                       MessageBoxIcon.Warning);
            }
            catch (Exception err)
            {
                TraceTopics.TrackerWizards.error("An error occured while searching for contacts.");
                TraceTopics.TrackerWizards.exception(err);
                Windows.Forms.LocalizedMessageBox.Show(Localization.LoadString("ERROR_WHILE_SEARCHING_CONTACTS"),
                                                       Localization.LoadString("ERROR_CAPTION_TRACKER_ERROR"), MessageBoxButtons.OK,
                                                       MessageBoxIcon.Warning);
            }
            finally
            {
                // Always restores the cursor, including when no results arrived or a handler
                // threw.
                Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Private Methods

        private void OnSearchResultsAvailable()
        {
            // Copies the delegate first so an unsubscribe between the null check and the call
            // cannot cause a null reference.
            EventHandler<EventArgs> handler = SearchResultsAvailable;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void CancelWhenLoaded(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Escape cancels and closes the wizard from any page, even when a child control has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Reacts only to key-down messages, so the key-up of the same press does not close the
            // form twice.
            if (msg.Msg == NativeMethods.WM_KEYDOWN || msg.Msg == NativeMethods.WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        // Returning true marks the key as handled so no control processes the
                        // Escape as well.
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
