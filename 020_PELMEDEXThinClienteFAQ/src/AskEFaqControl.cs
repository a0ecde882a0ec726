/*
 * Hosts a search panel: the user types a question, ticks which FAQ topics to search in a checked
 * drop-down, starts a query through eFAQActions, and browses the question/answer entries that come
 * back. A chosen entry is either raised to subscribers through eFAQEntrySelected or copied to the
 * clipboard. The topic list is filled on Load from eFAQActions.FAQTopics and kept current by that
 * class's add and remove events. The set of ticked topics is read from a user profile item before
 * filling and written back each time the drop-down closes. Query completions arrive once per
 * server and may come on other threads, so handlers re-post themselves to the UI thread with
 * BeginInvoke, and sorting waits until every queried server has answered.
 */
namespace PELMEDEX.ThinClient.eFAQ
{
    using PELMEDEX.IceLib.Connection.Extensions;
    using PELMEDEX.IceLib.EFaq;
    using PELMEDEX.ThinClient.Resources;
    using PELMEDEX.Client.Common.UI;
    using PELMEDEX.IceLib.Interactions;
    using PELMEDEX.ThinClient.Common;
    using PELMEDEX.ThinClient.Desktop;
    using PELMEDEX.Windows.Forms;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Built through CreateAskEFaqControl, which sets InteractionType before the control is loaded.
    /// The constructor subscribes to static eFAQActions events, so completions and topic changes
    /// reach every live instance; the UserState filter in _efaqActions_QueryCompleted keeps each
    /// instance to its own queries.
    /// </summary>
    public class AskEFaqControl : System.Windows.Forms.UserControl
    {
        #region Members
        /// <summary>
        /// Profile key under _profileNamespace that holds the display names of the ticked topics as
        /// a List&lt;string&gt;.
        /// </summary>
        private const string _selectedFaqTopicsKey = @"SelectedEFaqFaqTopics";
        /// <summary>
        /// Set to "eFAQ.Faqs" in the constructor; together with _selectedFaqTopicsKey it addresses
        /// the saved selection.
        /// </summary>
        private string _profileNamespace = String.Empty;
        /// <summary>
        /// Decides whether the insert button is shown and which interaction name the insert texts
        /// use; Properties and Callback hide insert.
        /// </summary>
        private eFAQInteractionFormType _interactionType = eFAQInteractionFormType.Generic;
        /// <summary>
        /// Toggled by ExpandResults and passed to every result as it is added, so results that
        /// arrive later match the current expand or collapse state.
        /// </summary>
        private bool                    _expandAllResults = false;
        /// <summary>
        /// Bound to the session in the constructor; used both to read the saved selection on load
        /// and to write it when the drop-down closes.
        /// </summary>
        private CustomProfile           _profile;
        /// <summary>
        /// Null means no saved selection, so every topic starts ticked; otherwise a topic starts
        /// ticked only when its display name is in the list. Example: saved ["Sales"] with topics
        /// Sales and Billing leaves only Sales ticked.
        /// </summary>
        private List<string>            _listSelectedFaqTopics = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _btOptions;
        private System.Windows.Forms.Button _btInsert;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStripResult;
        private System.Windows.Forms.Label labelSearchFor;
        private FAQsDropDownControl _faqsDropDownControl;
        private System.Windows.Forms.Label _labelExpandResults;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private QueryResultsControl _queryResultsControl;
        private eFAQSearchForTextBox _eFAQSearchForTextBox;
        private System.Windows.Forms.ToolStripMenuItem _insertAnswerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _insertQuestionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _insertBothMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _copyAnswerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _copyQuestionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _copyBothMenuItem;
        private System.Windows.Forms.ImageList _imageListSearch;
        private System.Windows.Forms.Button _btAskEFAq;
        private System.Windows.Forms.ErrorProvider _errorProviderFAQs;
        private System.Windows.Forms.ImageList _imageListExpandResults;
        private System.Windows.Forms.ImageList _imageListConfig;
        private PELMEDEX.Client.Common.UI.LoadingVeil _loadingVeilResults;
        private System.Windows.Forms.ToolTip _toolTipEFaq;
        private System.Windows.Forms.Label _labelProcesingQueryResults;
        #endregion

        #region Events

        private delegate void AskEFaqControlDel(InteractionsManager manager);
		/// <summary>
		/// Raised by OnEFAQEntrySelected with the chosen entry and which part (question, answer or
		/// both) is wanted.
		/// </summary>
		public delegate void EFAQEntrySelectedEventHandler(object sender, eFAQSelectedEventArgs args);
        public event EFAQEntrySelectedEventHandler eFAQEntrySelected;
        /// <summary>
        /// Matches the completion handler's signature so the handler can hand itself to BeginInvoke
        /// with the same arguments.
        /// </summary>
        private delegate void _efaqActions_QueryCompletedDel(object sender, EFaqQueryCompletedEventArgs args);
        /// <summary>
        /// Shared by the add and remove topic handlers to re-post themselves to the UI thread.
        /// </summary>
        private delegate void eFAQActions_FAQTopicDel(object sender, FAQTopic topic);
        #endregion

        #region Properties
        /// <summary>
        /// The setter also pushes the value into the results control so both agree. It has to be
        /// set before Load, because Load reads _interactionType to configure the insert button and
        /// the context menu.
        /// </summary>
        public eFAQInteractionFormType InteractionType
        {
            get { return _interactionType; }
            set
            {
                _interactionType = value;
                _queryResultsControl.InteractionType = _interactionType;
            }
        }

        #endregion
        /// <summary>
        /// Any failure in the body is traced and swallowed, so the constructor does not throw; the
        /// control may then be only partly wired.
        /// </summary>
        public AskEFaqControl()
        {
            InitializeComponent();

            try
            {
                // Raised once per server that answers; the handler below sorts results only after
                // the last one.
                eFAQActions.QueryCompleted += new eFAQActions.QueryCompletedEventHandler(_efaqActions_QueryCompleted);
                eFAQActions.AddFAQTopic += new eFAQActions.AddFAQTopicEventHandler(eFAQActions_AddFAQTopic);
                eFAQActions.RemoveFAQTopic += new eFAQActions.RemoveFAQTopicEventHandler(eFAQActions_RemoveFAQTopic);
                _eFAQSearchForTextBox.SearchFor += new EventHandler(_eFAQSearchForTextBox_SearchFor);
                _errorProviderFAQs.SetIconAlignment(_faqsDropDownControl, ErrorIconAlignment.MiddleLeft);
                _errorProviderFAQs.SetIconPadding(_faqsDropDownControl, 2);
                // Closing the drop-down is the point where the Ask button state is checked and the
                // selection is persisted.
                _faqsDropDownControl.DropDownButton.DropDownClosed += new EventHandler(DropDownButton_DropDownClosed);
                // The settings icon is added at run time, so index 0 exists when it is read on the
                // next line.
                _imageListConfig.Images.Add(ClientConfigurationIcons.SettingsMain);
                _btOptions.Image = _imageListConfig.Images[0];
                // Stays hidden until a query completes with at least one result.
                _labelExpandResults.Visible = false;
                _labelExpandResults.Text = eFAQStrings.QUERY_RESULTS_EXPANDALL;
                // Index 1 is the image keyed expand_all, matching the collapsed start state
                // (_expandAllResults false) that ExpandResults toggles.
                _labelExpandResults.ImageIndex = 1;
                _profile = new CustomProfile(ConnManager.IceLibSession);
                _profileNamespace = "eFAQ.Faqs";
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl() ctor");
            }
        }

        /// <summary>
        /// Off the UI thread it re-posts itself with the same sender and topic and returns; on the
        /// UI thread it drops the topic's entry from the drop-down. A null topic is ignored.
        /// </summary>
        void eFAQActions_RemoveFAQTopic(object sender, FAQTopic topic)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(
                        new eFAQActions_FAQTopicDel(this.eFAQActions_RemoveFAQTopic),
                        sender,
                        topic
                        );
                    return;
                }
                else
                {
                    if (topic != null)
                    {
                        // Same rule as in loading and adding: more than one key in FAQTopics means
                        // names carry the server part, and the entry is looked up with the same
                        // flag.
                        bool bNeedServerName = eFAQActions.FAQTopics.Keys.Count > 1;
                        string topicName = topic.GetDisplayName(true);
                        TraceTopics.eFAQ.note("eFAQActions_RemoveFAQTopic - Removing FAQ (topic={}, needservername={}", topic.Faq.Name, bNeedServerName);
                        // Removal and size recalculation run inside one ControlRedrawLock scope,
                        // which the using block disposes even if RemoveFAQ throws.
                        using (var redrawLock = new ControlRedrawLock(this))
                        {
                            _faqsDropDownControl.RemoveFAQ(topic, bNeedServerName);
                            _faqsDropDownControl.RecalcDropDownSize();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, @"AskEFaqControl.eFAQActions_RemoveFAQTopic threw an exception");
            }
        }

        /// <summary>
        /// Topic added after the control was loaded. Off the UI thread it re-posts itself; on the
        /// UI thread it adds the entry ticked or unticked by the same saved-selection rule that
        /// loading uses.
        /// </summary>
        void eFAQActions_AddFAQTopic(object sender, FAQTopic topic)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(
                        new eFAQActions_FAQTopicDel(this.eFAQActions_AddFAQTopic),
                        sender,
                        topic
                        );
                    return;
                }
                else
                {
                    if (topic != null)
                    {
                        bool bNeedServerName = eFAQActions.FAQTopics.Keys.Count > 1;
                        string topicName = topic.GetDisplayName(true);
                        bool bItemChecked = false;
                        // Ticked when nothing was saved, or when the saved list contains this
                        // name; a saved empty list therefore leaves new topics unticked.
                        if (_listSelectedFaqTopics == null ||
                            (_listSelectedFaqTopics != null && _listSelectedFaqTopics.Contains(topicName)) == true)
                        {
                            bItemChecked = true;
                        }
                        TraceTopics.eFAQ.note("eFAQActions_AddFAQTopic - Adding FAQ (topic={}, needservername={}, itemChecked={}", topic.Faq.Name, bNeedServerName, bItemChecked);
                        using (var redrawLock = new ControlRedrawLock(this))
                        {
                            _faqsDropDownControl.AddFAQ(topic, bNeedServerName, bItemChecked);
                            _faqsDropDownControl.RecalcDropDownSize();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, @"AskEFaqControl.eFAQActions_AddFAQTopic threw an exception");
            }
        }

        /// <summary>
        /// At least one ticked topic clears the error icon and enables Ask; none shows the
        /// select-FAQ error and disables Ask. The selection is saved in both cases.
        /// </summary>
        void DropDownButton_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                if (_faqsDropDownControl.GetNumCheckedFAQs() < 1)
                {
                    _errorProviderFAQs.SetError(_faqsDropDownControl, eFAQStrings.FAQ_SELECT);
                    _btAskEFAq.Enabled = false;
                }
                else
                {
                    _errorProviderFAQs.SetError(_faqsDropDownControl, String.Empty);
                    _btAskEFAq.Enabled = true;
                }

                SaveSelectedFaqTopics();
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, @"AskEFaqControl.DropDownButton_DropDownClosed threw an exception");
            }
        }

        /// <summary>
        /// Returns null when eFAQActions has no topics, so callers must check the result. If
        /// anything throws, a partly built control is disposed and null is returned as well.
        /// </summary>
        public static AskEFaqControl CreateAskEFaqControl(eFAQInteractionFormType type)
        {
            AskEFaqControl efaqControl = null;

            try
            {
                if (eFAQActions.HaveFaqTopics() == true)
                {
                    efaqControl = new AskEFaqControl();
                    // Set before the control is parented or loaded, so AskEFaqControl_Load sees
                    // the right type.
                    efaqControl.InteractionType = type;
                    efaqControl.Dock = DockStyle.Fill;
                }
                else
                {
                    TraceTopics.eFAQ.always("AskEFaqControl.CreateAskEFaqControl()- eFAQActions.HaveFaqTopics() return false; FAQs are available for this user;");
                    return null;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl().CreateAskEFaqControl() threw an exception");
                if (efaqControl != null)
                {
                    efaqControl.Dispose();
                    efaqControl = null;
                }
            }

            return efaqControl;
        }

        /// <summary>
        /// Called from Load. It re-posts itself when off the UI thread, returns early when there
        /// are no topics, and otherwise adds every topic of every FAQTopics key to the drop-down.
        /// </summary>
        private void LoadEFaqFaqTopics()
        {
            //Load the EFaq FAQ list boxes
            if (this.InvokeRequired == true)
            {
                // Call on the main thread.
                TraceTopics.eFAQ.always("InvokeRequired - invoking AskEFaqControl.LoadEFaqFaqTopics");
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    LoadEFaqFaqTopics();
                });
                return;
            }

            using (ScopeTrace trace = TraceTopics.eFAQ.scope())
            {
                try
                {
                    if (eFAQActions.HaveFaqTopics() == false)
                    {
                        TraceTopics.eFAQ.note("no FAQ topics were found");
                        return;
                    }

                    bool bNeedServerName = eFAQActions.FAQTopics.Keys.Count > 1;
                    // Must run before the loop because the ticked state of each topic is decided
                    // from _listSelectedFaqTopics. Its return value is ignored; if it fails after
                    // clearing, the list stays empty and no topic starts ticked.
                    LoadFaqTopicsProfileItem();

                    foreach (System.Collections.Generic.KeyValuePair<string, List<FAQTopic>> item in eFAQActions.FAQTopics)
                    {
                        foreach (FAQTopic topic in item.Value)
                        {
                            // With a single key the name omits the server part, so a selection
                            // saved while several keys existed may not match here.
                            string topicName = topic.GetDisplayName(bNeedServerName);
                            bool bItemChecked = false;
                            if (_listSelectedFaqTopics == null ||
                                (_listSelectedFaqTopics != null && _listSelectedFaqTopics.Contains(topicName)) == true)
                            {
                                bItemChecked = true;
                            }
                            TraceTopics.eFAQ.note("Adding topic (topic={}, needservername={}, itemChecked={}", topic.Faq.Name, bNeedServerName, bItemChecked);
                            _faqsDropDownControl.AddFAQ(topic, bNeedServerName, bItemChecked);
                        }
                    }
                    // Size is recalculated once, after all entries are in.
                    _faqsDropDownControl.RecalcDropDownSize();
                }
                catch (Exception ex)
                {
                    TraceTopics.eFAQ.exception(ex, "AskEFaqControl.LoadEFaqFaqTopics() threw an exception");
                }
            }
        }

        /// <summary>
        /// Clears the current list in place, then, only while the session connection is Up, reads
        /// the stored item: present means the list becomes the stored value, absent means null
        /// (everything ticked). When the connection is not Up, an existing list stays empty.
        /// Returns false only when an exception was caught.
        /// </summary>
        private bool LoadFaqTopicsProfileItem()
        {
            try
            {
                if (_listSelectedFaqTopics != null)
                {
                    _listSelectedFaqTopics.Clear();
                }

                if (ConnManager.IceLibSession.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up)
                {
                    PELMEDEX.IceLib.Connection.Extensions.ProfileItem profileItem = _profile.GetProfileItem(_profileNamespace, _selectedFaqTopicsKey);
                    if (profileItem != null)
                    {
                        if (_listSelectedFaqTopics == null)
                        {
                            _listSelectedFaqTopics = new List<string>();
                        }
                        // The stored value must be a List<string>; any other type throws
                        // InvalidCastException, which is traced and reported as false.
                        _listSelectedFaqTopics = (List<string>)profileItem.Value;
                    }
                    else
                    {
                        _listSelectedFaqTopics = null;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.LoadFaqTopicsProfileItem thew an exception");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only runs while the connection is Up. It refills the list from the ticked drop-down
        /// items, stores it under the profile key and starts an asynchronous flush with no
        /// completion callback. Afterwards the list is non-null, so later added topics are ticked
        /// only if their names are in it.
        /// </summary>
        private void SaveSelectedFaqTopics()
        {
            try
            {
                if (ConnManager.IceLibSession.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up)
                {
                    TraceTopics.eFAQ.note("AskEFaqControl - SaveSelectedFaqTopics to profile");

                    if (_listSelectedFaqTopics == null)
                    {
                        _listSelectedFaqTopics = new List<string>();
                    }

                    // Clears and refills the same list instance and also sets each topic's
                    // Selected flag to its ticked state.
                    UpdateSelectedFAQs(_listSelectedFaqTopics);

                    _profile.SetProfileItem(_profileNamespace, _selectedFaqTopicsKey, _listSelectedFaqTopics);
                    _profile.FlushChangesAsync(null, null);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskeFaqControl SaveSelectedFaqTopics not saved!");
            }
        }

        /// <summary>
        /// Runs once per server response. It shows an error message for a failed response, adds
        /// entries for a successful one, and when the last response is in sorts the results and
        /// updates the labels.
        /// </summary>
        void _efaqActions_QueryCompleted(object sender, EFaqQueryCompletedEventArgs args)
        {
            using (ScopeTrace trace = TraceTopics.eFAQ.scope())
            {
                try
                {
                    if (this.InvokeRequired == true)
                    {
                        // Call on the main thread.
                        TraceTopics.eFAQ.always("InvokeRequired - invoking AskeFaqControl._efaqActions_QueryCompleted()");
                        // The re-posted call repeats all the work on the UI thread, including the
                        // filtering below.
                        this.BeginInvoke(new _efaqActions_QueryCompletedDel(this._efaqActions_QueryCompleted), sender, args);
                        return;
                    }


                    // UserState carries the control that started the query (QueryEFaq passes
                    // this). A response without a UserState is not filtered out.
                    if (args != null && args.UserState != null)
                    {
                        AskEFaqControl state = args.UserState as AskEFaqControl;
                        if (state != this)
                        {
                            //this is an old call active when one was started in a different tab, ignore this
                            //this only needs to check for local calls - do not need to bother to check for if this
                            //is for a remote interaction
                            return;
                        }
                    }

                    //first check for error on the query
                    if (args != null && args.Error != null)
                    {
                        // The server name is used when the failed response names its server; a
                        // formatting failure falls back to the generic text.
                        string queryFailedMessage = String.Empty;
                        try
                        {
                            if (args.EFaqQueryResults != null && args.EFaqQueryResults.EFaqServer != null)
                            {
                                queryFailedMessage = String.Format(eFAQStrings.QUERY_FAILED_SERVER, args.EFaqQueryResults.EFaqServer.Name);
                            }
                            else
                            {
                                queryFailedMessage = String.Format(eFAQStrings.QUERY_FAILED);
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.eFAQ.exception(ex, "exception - will use generic QUERY_FAILED error message");
                            queryFailedMessage = String.Format(eFAQStrings.QUERY_FAILED);
                        }
                        finally
                        {
                            // Logging and the message box sit in finally so the user is told of
                            // the failure even when building the message threw.
                            TraceTopics.eFAQ.always(@"_efaqActions_QueryCompleted - Error on query results; display message to the user args.Error={}, message={}", args.Error, queryFailedMessage);
                            LocalizedMessageBox.Show(queryFailedMessage, eFAQStrings.QUERY_FAILED_TITLE);
                        }
                    }

                    EFaqQueryResults results;
                    // A response with an error adds no entries, so a failed server only counts
                    // toward completion.
                    if (args != null && args.Error == null && args.EFaqQueryResults != null)
                    {
                        results = args.EFaqQueryResults;
                        if (results != null && results.Entries != null && results.Entries.Count > 0)
                        {                            
                            // Each entry is wrapped with its server so inserting and marking as
                            // used know where it came from; entries are added unsorted and ordered
                            // later by ProcessResults.
                            TraceTopics.eFAQ.note("Adding query results from e-FAQ server:{}", results.EFaqServer.Name);
                            foreach (EFaqEntry entry in results.Entries)
                            {
                                eFAQObject faqObject = new eFAQObject();
                                faqObject.Entry = entry;
                                faqObject.Server = results.EFaqServer;
                                _queryResultsControl.AddQAResult(faqObject, _expandAllResults);
                            }
                        }
                    }

                    //if this was the last query reponse, then process the queries that were added in the result control (sort and insert to the correct position)
                    if (eFAQActions.QueryInfo.QueriesCompleted == eFAQActions.QueryInfo.ServersQueried)
                    {
                        TraceTopics.eFAQ.note("All Queries have completed; processing (sorting) query results in the QueryResultsControl");
                        _queryResultsControl.ProcessResults();
                        _labelProcesingQueryResults.Visible = false;
                        if (_queryResultsControl.NumberQAResults == 0)
                        {
                            _labelExpandResults.Visible = false;
                            _queryResultsControl.AddNoneQAResult();
                        }
                        else
                        {
                            _labelExpandResults.Visible = true;
                        }
                    }

                    if (_interactionType != eFAQInteractionFormType.Properties || _interactionType != eFAQInteractionFormType.Callback)
                    {
                        if (_queryResultsControl.NumberQAResults > 0)
                        {
                            _btInsert.Enabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.eFAQ.exception(ex, "AskEFaqControl()._efaqActions_QueryCompleted");
                }
                finally
                {
                    //remove wait control once all queries have completed
                    if (eFAQActions.QueryInfo.QueriesCompleted == eFAQActions.QueryInfo.ServersQueried)
                    {
                        // Runs in finally so the loading veil is removed after the last response
                        // even if processing it threw.
                        _loadingVeilResults.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// The text box's own search event starts the same query path as the Ask button.
        /// </summary>
        void _eFAQSearchForTextBox_SearchFor(object sender, EventArgs e)
        {
            QueryEFaq();
        }

        /// <summary>
        /// Walks every drop-down item, sets the Tag topic's Selected flag to the item's ticked
        /// state, and returns how many are ticked. A null list only counts; a non-null list is
        /// cleared and refilled with the ticked items' Text. Example: three items with two ticked
        /// returns 2 and leaves two names in the list. Any exception returns 0, which callers treat
        /// as nothing ticked.
        /// </summary>
        private int UpdateSelectedFAQs(List<string> listFaqs)
        {
            int iNumFAQ = 0;
            try
            {
                if (listFaqs != null)
                {
                    listFaqs.Clear();
                }

                for (int i = 0; i < _faqsDropDownControl.FAQs.Items.Count; i++)
                {
                    FAQTopic topic = _faqsDropDownControl.FAQs.Items[i].Tag as FAQTopic;
                    if (_faqsDropDownControl.FAQs.Items[i].Checked == true)
                    {
                        topic.Selected = true;
                        iNumFAQ++;

                        if (listFaqs != null)
                        {
                            listFaqs.Add(_faqsDropDownControl.FAQs.Items[i].Text);
                        }
                    }
                    else
                    {
                        topic.Selected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                iNumFAQ = 0;
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.UpdateSelectedFAQs()");
            }

            return iNumFAQ;
        }

        /// <summary>
        /// Opens the settings dialog with fixed identifiers; the topic list is not reloaded here.
        /// </summary>
        private void btOptions_Click(object sender, EventArgs e)
        {
            PELMEDEX.ThinClient.Desktop.ConfigManager.ShowSettingsDialog(null, "I3", "EFAQCONFIG", null);
        }

        private void btAskEFAQ_Click(object sender, EventArgs e)
        {
            QueryEFaq();
        }

        /// <summary>
        /// Starts a new query on the UI thread. Order matters: the Selected flags are refreshed
        /// first, old results are cleared, the veil and processing label are shown, insert is
        /// disabled, and only then is eFAQActions asked to query with this control as the user
        /// state.
        /// </summary>
        private void QueryEFaq()
        {
            if (this.InvokeRequired == true)
            {
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.QueryEFaq();
                });
                return;
            }

            try
            {
                // Besides counting, this writes each topic's Selected flag from the tick boxes.
                // With none ticked the user is told and nothing is reset or sent, which also
                // covers the case where typed text enabled Ask while no topic was ticked.
                if (UpdateSelectedFAQs(null) < 1)
                {
                    TraceTopics.eFAQ.note(@"eFAQActions.QueryEFaq() - No Selected FAQs");
                    LocalizedMessageBox.Show(eFAQStrings.FAQ_SELECT, eFAQStrings.FAQ_SELECT_TITLE);
                    return;
                }

                //reset query results control for a new query request (remove all answers)
                _queryResultsControl.ResetQAResult();
                _loadingVeilResults.Visible = true;
                _loadingVeilResults.ShowForControl(_queryResultsControl);

                _labelProcesingQueryResults.Visible = true;


                // Insert is hidden for Properties and Callback, so its enabled state is only
                // touched when it is shown.
                if (_btInsert.Visible == true)
                {
                    _btInsert.Enabled = false;
                }

                // Passing this makes completions carry this control as UserState, which the
                // completion handler compares against.
                QueryEFaqErrors iError = eFAQActions.QueryEFaq(_eFAQSearchForTextBox.Text, this);
                switch (iError)
                {
                    case QueryEFaqErrors.NoQuestion:
                        LocalizedMessageBox.Show(eFAQStrings.QUESTION_STRINGEMPTY, eFAQStrings.QUESTION_STRINGEMPTY_TITLE);
                        break;
                    case QueryEFaqErrors.NoSelectedFAQs:
                        LocalizedMessageBox.Show(eFAQStrings.FAQ_SELECT, eFAQStrings.FAQ_SELECT_TITLE);
                        break;
                    case QueryEFaqErrors.Exception:
                        LocalizedMessageBox.Show(eFAQStrings.QUERY_FAILED_SERVER, eFAQStrings.QUERY_FAILED_TITLE);
                        break;
                    case QueryEFaqErrors.None:
                        break;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.QueryEFaq()");
            }
        }

        /// <summary>
        /// The insert button uses EFaqInsertType.All, while the context menu items pick question,
        /// answer or both.
        /// </summary>
        private void btInsert_Click(object sender, EventArgs e)
        {
            InsertQAResult(EFaqInsertType.All);
        }

        /// <summary>
        /// Subscriber exceptions are traced and swallowed so a failing handler does not break the
        /// control.
        /// </summary>
        protected virtual void OnEFAQEntrySelected(eFAQObject entry, EFaqInsertType type)
        {
            try
            {
                if (this.eFAQEntrySelected != null)
                {
                    this.eFAQEntrySelected(this, new eFAQSelectedEventArgs(entry, type));
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.OnEFAQEntrySelected()");
            }
        }

        /// <summary>
        /// Runs after InteractionType was set, so the insert button and menu texts match the
        /// interaction. Ask starts disabled unless the box already has text, and topics are loaded
        /// before the search box takes focus.
        /// </summary>
        private void AskEFaqControl_Load(object sender, EventArgs e)
        {
            //if not enough room in the control - move some controls around based on interaction type

            if (_interactionType == eFAQInteractionFormType.Properties || _interactionType == eFAQInteractionFormType.Callback)
            {
                _btInsert.Visible = false; // make not visible
            }
            else
            {
                _btInsert.Enabled = false;
            }

            EnableAskEFaq();
            InitContextMenuItems();
            LoadEFaqFaqTopics();
            _eFAQSearchForTextBox.Focus();
        }

        /// <summary>
        /// Does nothing when there are no results or no active result; otherwise it puts the active
        /// entry's insert text for the requested part on the clipboard.
        /// </summary>
        private void CopyQAResultToClipboard(EFaqInsertType type)
        {
            if (_queryResultsControl.NumberQAResults <= 0)
            {
                return;
            }

            try
            {
                if (_queryResultsControl.ActiveQAResult != null)
                {
                    string strTest = _queryResultsControl.ActiveQAResult.FAQEntry.GetInsertText(type);
                    System.Windows.Forms.Clipboard.SetDataObject(strTest);
                    TraceTopics.eFAQ.note("AskeFAQCOntrol CopyAQResult Copy to Clipboard {}", strTest);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.CopyQAResultToClipboard");
            }
        }

        /// <summary>
        /// Marking the entry as used has its own try block, so a failure there is only traced and
        /// the entry is still raised through OnEFAQEntrySelected.
        /// </summary>
        private void InsertQAResult(EFaqInsertType type)
        {
            if (_queryResultsControl.NumberQAResults <= 0)
            {
                return;
            }

            try
            {
                if (_queryResultsControl.ActiveQAResult != null)
                {
                    //simply mark as used - don't care if this fails
                    try
                    {
                        _queryResultsControl.ActiveQAResult.FAQEntry.Entry.MarkAsUsed();
                    }
                    catch (Exception exMarkAsUsed)
                    {
                        TraceTopics.eFAQ.exception(exMarkAsUsed, "AskEFaqControl.InsertQAResult - MarkAsUsed threw exception (Entry: {} Server: {}", _queryResultsControl.ActiveQAResult.FAQEntry.Entry.Id, _queryResultsControl.ActiveQAResult.FAQEntry.Server.Name);
                    }
                    OnEFAQEntrySelected(_queryResultsControl.ActiveQAResult.FAQEntry, type);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.InsertQAResult");
            }
        }

        /// <summary>
        /// Chooses the interaction name for the insert texts from _interactionType. Generic and any
        /// other type return at once, leaving the resource defaults; Properties hides the three
        /// insert items. Only the insert-both item and the insert button get the formatted text.
        /// </summary>
        private void InitContextMenuItems()
        {
            try
            {
                bool bInitMenu = true;
                string strInsertMenu = "";

                switch (_interactionType)
                {
                    case eFAQInteractionFormType.Callback:
                        strInsertMenu = eFAQStrings.EFAQ_INTERACTION_CALLBACK;
                        break;
                    case eFAQInteractionFormType.Chat:
                        strInsertMenu = eFAQStrings.EFAQ_INTERACTION_CHAT;
                        break;
                    case eFAQInteractionFormType.Email:
                        strInsertMenu = eFAQStrings.EFAQ_INTERACTION_EMAIL;
                        break;
                    case eFAQInteractionFormType.Properties:
                        bInitMenu = false;
                        strInsertMenu = ""; // not required
                        break;
                    default:
                        return;
                }

                _insertBothMenuItem.Visible = bInitMenu;
                _insertAnswerMenuItem.Visible = bInitMenu;
                _insertQuestionMenuItem.Visible = bInitMenu;

                if (bInitMenu == true)
                {
                    _insertBothMenuItem.Text = String.Format(eFAQStrings.CONTEXT_MENU_INSERTINTO_INTERACTION, strInsertMenu);
                    _btInsert.Text = String.Format(eFAQStrings.INSERT_INTO, strInsertMenu);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.InitContextMenuItems");
            }
        }

        /// <summary>
        /// Cancels the menu when there are no results or when the click landed on the results
        /// control itself rather than a result label. For types other than Properties, only the
        /// insert item for the clicked part (question or answer) is shown, and the copy items
        /// follow the same rule. The clicked label's result then becomes the active, selected
        /// result.
        /// </summary>
        private void contextMenuResult_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (_queryResultsControl.NumberQAResults <= 0 ||
                    _contextMenuStripResult.SourceControl is QueryResultsControl)
                {
                    e.Cancel = true;
                    return;
                }

                if (_interactionType != eFAQInteractionFormType.Properties)
                {
                    //current logic
                    if (_contextMenuStripResult.SourceControl is eFAQGrowLabel)
                    {
                        eFAQGrowLabel label = (eFAQGrowLabel)_contextMenuStripResult.SourceControl;
                        if (label.IsQuestion == true)
                        {
                            _insertQuestionMenuItem.Visible = true;
                            _insertAnswerMenuItem.Visible = false;
                        }
                        else
                        {
                            _insertQuestionMenuItem.Visible = false;
                            _insertAnswerMenuItem.Visible = true;
                        }
                    }
                    else
                    {
                        //does not handle other controls
                        e.Cancel = true;
                        return;
                    }
                }

                //current logic
                if (_contextMenuStripResult.SourceControl is eFAQGrowLabel)
                {
                    eFAQGrowLabel label = (eFAQGrowLabel)_contextMenuStripResult.SourceControl;
                    if (label.IsQuestion == true)
                    {
                        _copyQuestionMenuItem.Visible = true;
                        _copyAnswerMenuItem.Visible = false;
                    }
                    else
                    {
                        _copyQuestionMenuItem.Visible = false;
                        _copyAnswerMenuItem.Visible = true;
                    }

                    if (_queryResultsControl.ActiveQAResult != null)
                    {
                        _queryResultsControl.ActiveQAResult.IsSelected = false;
                    }
                    // The active result is switched before any menu item is clicked, so Copy and
                    // Insert act on the entry that was right-clicked rather than the one
                    // previously active.
                    _queryResultsControl.ActiveQAResult = label.QAResult;
                    _queryResultsControl.ActiveQAResult.IsSelected = true;
                }
                else
                {
                    //does not handle other controls
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskEFaqControl.contextMenuResult_Opening()");
            }
        }

        private void copyBothMenuItem_Click(object sender, EventArgs e)
        {
            CopyQAResultToClipboard(EFaqInsertType.QuestionAndAnswer);
        }

        private void copyQuestionMenuItem_Click(object sender, EventArgs e)
        {
            CopyQAResultToClipboard(EFaqInsertType.Question);
        }

        private void copyAnswerMenuItem_Click(object sender, EventArgs e)
        {
            CopyQAResultToClipboard(EFaqInsertType.Answer);
        }

        private void insertBothMenuItem_Click(object sender, EventArgs e)
        {
            InsertQAResult(EFaqInsertType.QuestionAndAnswer);
        }

        private void insertQuestionMenuItem_Click(object sender, EventArgs e)
        {
            InsertQAResult(EFaqInsertType.Question);
        }

        private void insertAnswerMenuItem_Click(object sender, EventArgs e)
        {
            InsertQAResult(EFaqInsertType.Answer);
        }

        private void LabelResults_Click(object sender, EventArgs e)
        {
            ExpandResults();
        }

        /// <summary>
        /// Toggles _expandAllResults, swaps the label text and image (0 collapse_all, 1
        /// expand_all), and applies the new state to the results already shown; results added later
        /// read the flag when added.
        /// </summary>
        private void ExpandResults()
        {
            try
            {
                if (this.InvokeRequired == true)
                {
                    TraceTopics.eFAQ.always("InvokeRequired - Invoking AskeFaqControl.ExpandResults()...");
                    MethodInvoker mi = new MethodInvoker(this.ExpandResults);
                    this.BeginInvoke(mi);
                    return;
                }

                _expandAllResults = !_expandAllResults;
                if (_expandAllResults == true)
                {
                    _labelExpandResults.Text = eFAQStrings.QUERY_RESULTS_COLLAPSEALL;
                    _labelExpandResults.ImageIndex = 0;
                }
                else
                {
                    _labelExpandResults.Text = eFAQStrings.QUERY_RESULTS_EXPANDALL;
                    _labelExpandResults.ImageIndex = 1;
                }

                _queryResultsControl.ExpandResults(_expandAllResults);
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "AskeFAQControl.ExpandResults()");
            }
        }

        private void _eFAQSearchForTextBox_TextChanged(object sender, EventArgs e)
        {
            EnableAskEFaq();
        }

        /// <summary>
        /// Enables Ask only when the text has something other than whitespace; e.g. "   " trims to
        /// empty and disables it. Ticked topics are not considered here.
        /// </summary>
        private void EnableAskEFaq()
        {
            string strTrim = _eFAQSearchForTextBox.Text.Trim();
            if (null == strTrim || strTrim.Length == 0)
            {
                _btAskEFAq.Enabled = false;
            }
            else
            {
                _btAskEFAq.Enabled = true;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates the child controls, binds the context menu to the results control and wires the
        /// click, opening, text-changed and load handlers; layout, texts and images come from the
        /// resources for AskEFaqControl. It must run first in the constructor because the rest of
        /// the constructor uses these fields.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskEFaqControl));
            this._btOptions = new System.Windows.Forms.Button();
            this._btInsert = new System.Windows.Forms.Button();
            this._contextMenuStripResult = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._insertAnswerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._insertQuestionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._insertBothMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._copyAnswerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._copyQuestionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._copyBothMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelSearchFor = new System.Windows.Forms.Label();
            this._labelExpandResults = new System.Windows.Forms.Label();
            this._imageListExpandResults = new System.Windows.Forms.ImageList(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._imageListSearch = new System.Windows.Forms.ImageList(this.components);
            this._btAskEFAq = new System.Windows.Forms.Button();
            this._errorProviderFAQs = new System.Windows.Forms.ErrorProvider(this.components);
            this._imageListConfig = new System.Windows.Forms.ImageList(this.components);
            this._loadingVeilResults = new PELMEDEX.Client.Common.UI.LoadingVeil();
            this._toolTipEFaq = new System.Windows.Forms.ToolTip(this.components);
            this._labelProcesingQueryResults = new System.Windows.Forms.Label();
            this._queryResultsControl = new QueryResultsControl();
            this._eFAQSearchForTextBox = new eFAQSearchForTextBox();
            this._faqsDropDownControl = new FAQsDropDownControl();
            this._contextMenuStripResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProviderFAQs)).BeginInit();
            this.SuspendLayout();
            // 
            // _btOptions
            // 
            resources.ApplyResources(this._btOptions, "_btOptions");
            this._btOptions.Name = "_btOptions";
            this._toolTipEFaq.SetToolTip(this._btOptions, resources.GetString("_btOptions.ToolTip"));
            this._btOptions.UseVisualStyleBackColor = true;
            this._btOptions.Click += new System.EventHandler(this.btOptions_Click);
            // 
            // _btInsert
            // 
            resources.ApplyResources(this._btInsert, "_btInsert");
            this._btInsert.Name = "_btInsert";
            this._btInsert.UseVisualStyleBackColor = true;
            this._btInsert.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // _contextMenuStripResult
            // 
            this._contextMenuStripResult.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._insertAnswerMenuItem,
            this._insertQuestionMenuItem,
            this._insertBothMenuItem,
            this.toolStripSeparator2,
            this._copyAnswerMenuItem,
            this._copyQuestionMenuItem,
            this._copyBothMenuItem});
            this._contextMenuStripResult.Name = "_contextMenuStripResult";
            resources.ApplyResources(this._contextMenuStripResult, "_contextMenuStripResult");
            this._contextMenuStripResult.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuResult_Opening);
            // 
            // _insertAnswerMenuItem
            // 
            this._insertAnswerMenuItem.Name = "_insertAnswerMenuItem";
            resources.ApplyResources(this._insertAnswerMenuItem, "_insertAnswerMenuItem");
            this._insertAnswerMenuItem.Click += new System.EventHandler(this.insertAnswerMenuItem_Click);
            // 
            // _insertQuestionMenuItem
            // 
            this._insertQuestionMenuItem.Name = "_insertQuestionMenuItem";
            resources.ApplyResources(this._insertQuestionMenuItem, "_insertQuestionMenuItem");
            this._insertQuestionMenuItem.Click += new System.EventHandler(this.insertQuestionMenuItem_Click);
            // 
            // _insertBothMenuItem
            // 
            this._insertBothMenuItem.Name = "_insertBothMenuItem";
            resources.ApplyResources(this._insertBothMenuItem, "_insertBothMenuItem");
            this._insertBothMenuItem.Click += new System.EventHandler(this.insertBothMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // _copyAnswerMenuItem
            // 
            this._copyAnswerMenuItem.Name = "_copyAnswerMenuItem";
            resources.ApplyResources(this._copyAnswerMenuItem, "_copyAnswerMenuItem");
            this._copyAnswerMenuItem.Click += new System.EventHandler(this.copyAnswerMenuItem_Click);
            // 
            // _copyQuestionMenuItem
            // 
            this._copyQuestionMenuItem.Name = "_copyQuestionMenuItem";
            resources.ApplyResources(this._copyQuestionMenuItem, "_copyQuestionMenuItem");
            this._copyQuestionMenuItem.Click += new System.EventHandler(this.copyQuestionMenuItem_Click);
            // 
            // _copyBothMenuItem
            // 
            this._copyBothMenuItem.Name = "_copyBothMenuItem";
            resources.ApplyResources(this._copyBothMenuItem, "_copyBothMenuItem");
            this._copyBothMenuItem.Click += new System.EventHandler(this.copyBothMenuItem_Click);
            // 
            // labelSearchFor
            // 
            resources.ApplyResources(this.labelSearchFor, "labelSearchFor");
            this.labelSearchFor.Name = "labelSearchFor";
            // 
            // _labelExpandResults
            // 
            resources.ApplyResources(this._labelExpandResults, "_labelExpandResults");
            this._labelExpandResults.ImageList = this._imageListExpandResults;
            this._labelExpandResults.Name = "_labelExpandResults";
            this._labelExpandResults.Click += new System.EventHandler(this.LabelResults_Click);
            // 
            // _imageListExpandResults
            // 
            this._imageListExpandResults.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageListExpandResults.ImageStream")));
            this._imageListExpandResults.TransparentColor = System.Drawing.Color.Magenta;
            this._imageListExpandResults.Images.SetKeyName(0, "collapse_all.bmp");
            this._imageListExpandResults.Images.SetKeyName(1, "expand_all.bmp");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // _imageListSearch
            // 
            this._imageListSearch.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageListSearch.ImageStream")));
            this._imageListSearch.TransparentColor = System.Drawing.Color.Transparent;
            this._imageListSearch.Images.SetKeyName(0, "search16.gif");
            // 
            // _btAskEFAq
            // 
            resources.ApplyResources(this._btAskEFAq, "_btAskEFAq");
            this._btAskEFAq.ImageList = this._imageListSearch;
            this._btAskEFAq.Name = "_btAskEFAq";
            this._btAskEFAq.UseVisualStyleBackColor = true;
            this._btAskEFAq.Click += new System.EventHandler(this.btAskEFAQ_Click);
            // 
            // _errorProviderFAQs
            // 
            this._errorProviderFAQs.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this._errorProviderFAQs.ContainerControl = this;
            // 
            // _imageListConfig
            // 
            this._imageListConfig.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            resources.ApplyResources(this._imageListConfig, "_imageListConfig");
            this._imageListConfig.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _loadingVeilResults
            // 
            resources.ApplyResources(this._loadingVeilResults, "_loadingVeilResults");
            this._loadingVeilResults.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._loadingVeilResults.Name = "_loadingVeilResults";
            this._loadingVeilResults.ProgressImage = ((System.Drawing.Image)(resources.GetObject("_loadingVeilResults.ProgressImage")));
            this._loadingVeilResults.ProgressText = "Loading...";
            // 
            // _toolTipEFaq
            // 
            this._toolTipEFaq.AutoPopDelay = 5000;
            this._toolTipEFaq.InitialDelay = 300;
            this._toolTipEFaq.ReshowDelay = 100;
            // 
            // _labelProcesingQueryResults
            // 
            resources.ApplyResources(this._labelProcesingQueryResults, "_labelProcesingQueryResults");
            this._labelProcesingQueryResults.Name = "_labelProcesingQueryResults";
            this._toolTipEFaq.SetToolTip(this._labelProcesingQueryResults, resources.GetString("_labelProcesingQueryResults.ToolTip"));
            // 
            // _queryResultsControl
            // 
            this._queryResultsControl.ActiveQAResult = null;
            resources.ApplyResources(this._queryResultsControl, "_queryResultsControl");
            this._queryResultsControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._queryResultsControl.ContextMenuStrip = this._contextMenuStripResult;
            this._queryResultsControl.InteractionType = eFAQInteractionFormType.Generic;
            this._queryResultsControl.Name = "_queryResultsControl";
            // 
            // _eFAQSearchForTextBox
            // 
            resources.ApplyResources(this._eFAQSearchForTextBox, "_eFAQSearchForTextBox");
            this._eFAQSearchForTextBox.Name = "_eFAQSearchForTextBox";
            this._eFAQSearchForTextBox.TextChanged += new System.EventHandler(this._eFAQSearchForTextBox_TextChanged);
            // 
            // _faqsDropDownControl
            // 
            this._faqsDropDownControl.AllowDrop = true;
            resources.ApplyResources(this._faqsDropDownControl, "_faqsDropDownControl");
            this._faqsDropDownControl.Name = "_faqsDropDownControl";
            // 
            // AskEFaqControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._btAskEFAq);
            this.Controls.Add(this._loadingVeilResults);
            this.Controls.Add(this._eFAQSearchForTextBox);
            this.Controls.Add(this._btInsert);
            this.Controls.Add(this._labelExpandResults);
            this.Controls.Add(this.labelSearchFor);
            this.Controls.Add(this._faqsDropDownControl);
            this.Controls.Add(this._btOptions);
            this.Controls.Add(this._queryResultsControl);
            this.Controls.Add(this._labelProcesingQueryResults);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "AskEFaqControl";
            this.Load += new System.EventHandler(this.AskEFaqControl_Load);
            this._contextMenuStripResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._errorProviderFAQs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
