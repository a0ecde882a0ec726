using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.EFaq;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.eFAQ
{
    /// <summary>
    /// Class that encapsulates iceLib eFAQ classes and provides some additional capabilities.
    /// </summary>
    public class eFAQActions
    {
        #region Fields - constructor, static private readonly, private static

        /// <summary>
        /// Built during static initialisation, so the constructor subscribes to connection state
        /// changes as soon as the class is first touched.
        /// </summary>
        private static readonly eFAQActions _instance = new eFAQActions();
        private static readonly string _eFAQTabText = eFAQStrings.EFAQ_TAB_TEXT;

        // ITS e-FAQ Grading Constants
        private static double GRADING_NONE = 0.0;
        private static double GRADING_GENEROUS = 1.5;
        private static double GRADING_NORMAL = 2.5;
        private static double GRADING_STRICT = 3.5;

        // ITS e-FAQ ABSOLUTE_THRESHOLD constants
        private static double ABSOLUTETHRESHOLD_NOELIMINATE = 0.0;
        private static double ABSOLUTETHRESHOLD_GENEROUS = 0.6;
        private static double ABSOLUTETHRESHOLD_NORMAL = 1.0;
        private static double ABSOLUTETHRESHOLD_STRICT = 2.0;

        /// <summary>
        /// User setting key read in SetEFaqServerOption; the option values below are matched
        /// case-sensitively.
        /// </summary>
        private static readonly string EFAQ_SERVER_OPTION = "e-FAQ Search Option";
        private static readonly string EFAQ_SERVER_OPTION_ALL = "All";
        private static readonly string EFAQ_SERVER_OPTION_BEST = "Best";
        private static readonly string EFAQ_SERVER_OPTION_GENEROUS = "Generous";
        private static readonly string EFAQ_SERVER_OPTION_STRICT = "Strict";

        private static EFaqServerList _eFAQSearch = null;
        /// <summary>
        /// Server name to that server's topic list. Every add or remove here is paired with an
        /// AddFAQTopic or RemoveFAQTopic event so views stay in step.
        /// </summary>
        private static Dictionary<string, List<FAQTopic>> _sortedFAQTopics = new Dictionary<string, List<FAQTopic>>();

        private static QueryCompletedInfo _queryInfo = new QueryCompletedInfo();

        #endregion

        #region Private stuff

        // private ctor for singleton access; initialize property values and event handlers
        private eFAQActions()
        {
            // Paired with the unsubscription in Dispose; without it the static handler keeps
            // running after teardown.
            PELMEDEX.ThinClient.Desktop.ConnManager.IceLibSession.ConnectionStateChanged +=
                       new EventHandler<IceLib.Connection.ConnectionStateChangedEventArgs>(OnConnectionStateChanged);
        }

        private static void CleanUpEFaq()
        {
            try
            {
                // RemoveFAQTopic is fired for every stored topic before the list is cleared, so
                // views drop the topics on disconnect.
                if (_sortedFAQTopics != null)
                {
                    foreach (List<FAQTopic> topics in _sortedFAQTopics.Values)
                    {
                        if (topics != null)
                        {
                            foreach (FAQTopic topic in topics)
                                OnRemoveFAQTopic(_eFAQSearch, topic);
                        }
                    }
                    _sortedFAQTopics.Clear();
                }

                if (_eFAQSearch != null)
                {
                    _eFAQSearch.StopWatchingAsync(new AsyncCompletedEventHandler(StopWatchingAsyncCompleted), null);
                    // Cleared at once so the next InitEFaq builds a new server list; it does not
                    // wait for the stop to finish.
                    _eFAQSearch = null;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.Cleanup()");
            }
        }

        private static void OnConnectionStateChanged(object sender, IceLib.Connection.ConnectionStateChangedEventArgs e)
        {
            // Only Up and Down act; other connection states leave the current watch in place.
            if (e.State == IceLib.Connection.ConnectionState.Up)
            {
                InitEFaq();
            }
            else if (e.State == IceLib.Connection.ConnectionState.Down)
            {
                CleanUpEFaq();
            }
        }

        /// <summary>
        /// Called after an asynchronous call to StopWatching(...) method of a EFaqServerList object
        /// </summary>
        private static void StopWatchingAsyncCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                TraceTopics.eFAQ.error("eFAQActions.StopWatchingAsyncCompleted - error stopping watching eFAQ {}", e.Error.ToString());
            }
            else
            {
                TraceTopics.eFAQ.note("eFAQActions.StopWatchingAsyncCompleted - stopped watching eFAQ");
            }
        }

        #endregion


        #region Singleton access to instance objects

        /// <summary>
        /// Gets the single instance of the eFAQActions class.
        /// </summary>
        public static eFAQActions Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets the tab name corresponding to the Ask e-FAQ control
        /// </summary>
        public static string EFAQTabText
        {
            get { return _eFAQTabText; }
        }

        /// <summary>
        /// Gets/Sets the QueryInfo object that keeps track of the number of servers queried and the number of
        /// queries that have been completed.
        /// </summary>
        public static QueryCompletedInfo QueryInfo
        {
            get { return _queryInfo; }
            set { _queryInfo = value; }
        }

        /// <summary>
        /// Gets the collection of FAQTopics read from interactions properties
        /// </summary>
        public static Dictionary<string, List<FAQTopic>> FAQTopics
        {
            get { return _sortedFAQTopics; }
            internal set { _sortedFAQTopics = value; }
        }
        #endregion


        #region Static methods

        /// <summary>
        /// Called to dispose this object
        /// </summary>
        public static void Dispose()
        {
            PELMEDEX.ThinClient.Desktop.ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<IceLib.Connection.ConnectionStateChangedEventArgs>(OnConnectionStateChanged);
        }

        /// <summary>
        /// Calls InitEFaq first, so the first call may start watching and return false until the
        /// asynchronous server list fills in.
        /// </summary>
        public static bool HaveFaqTopics()
        {
            InitEFaq();

            bool hasFaqs = false;

            if (_sortedFAQTopics != null && _sortedFAQTopics.Count > 0)
            {
                hasFaqs = true;
            }

            return hasFaqs;
        }

        /*
          *  Query Event related code
          * 1) QueryEFaq which results in callbacks given to each server an FAQ's were found for and whose minimum server query/search
          *    options are met.
          * 2) ServerQueryCompleted is registered as callback during call to each server that was found for selected FAQTopics that needs to be queried; if an
          *    error occurs notification of that error is traced and OnQueryCompleted is called.
          * 3) OnQueryCompleted - increments number of queries completed on successful completion and broadcasts event to any/all controls
          *    that registered a callback for the QueryCompleted event     
          * 
          * 
          * */

        #region Event consumers/handlers
        #region Query Event logic

        public delegate void QueryCompletedEventHandler(object sender, EFaqQueryCompletedEventArgs args);

        public static event QueryCompletedEventHandler QueryCompleted;


        /// <summary>
        /// Counts the completion before notifying, so handlers can compare QueriesCompleted with
        /// ServersQueried to tell when every server has answered.
        /// </summary>
        protected static void OnQueryCompleted(object sender, EFaqQueryCompletedEventArgs args)
        {
            try
            {
                _queryInfo.IncrementQueriesCompleted();

                // Listener exceptions are caught and traced so one failing view does not break the
                // callback that raised the event.
                if (QueryCompleted != null)
                    QueryCompleted(sender, args);
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.OnQueryCompleted()");
            }
        }
        #endregion

        #region AddFAQTopic event logic

        /// <summary>
        /// eFAQActions.AddFAQTopicEventHandler delegate is used to notify consumers of this event that FAQTopics for a server have been added.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="topic"></param>
        public delegate void AddFAQTopicEventHandler(object sender, FAQTopic topic);

        /// <summary>
        /// Is fired when topics are found for a server after iceLib sessions startes. Firing this event causes controls to add a topic to their corresponding
        /// view of this information.
        /// </summary>
        public static event AddFAQTopicEventHandler AddFAQTopic;

        /// <summary>
        /// Called to issue callbacks to AddFAQTopic event consumers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="topic"></param>
        protected static void OnAddFAQTopic(object sender, FAQTopic topic)
        {
            try
            {
                if (AddFAQTopic != null)
                    AddFAQTopic(sender, topic);
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.OnAddFAQTopic()");
            }

        }
        #endregion

        #region RemoveFAQTopic event logic

        /// <summary>
        /// eFAQActions.RemoveFAQTopicEventHandler delegate is used to notify consumers of this event that FAQTopics for a server have been removed.
        /// </summary>
        /// <param name="topic"></param>
        public delegate void RemoveFAQTopicEventHandler(object sender, FAQTopic topic);

        /// <summary>
        /// Is fired when a topic for a previously discovered server has been removed. Firing this event causes controls to remove a topic from their corresponding
        /// view of this information.
        /// </summary>
        public static event RemoveFAQTopicEventHandler RemoveFAQTopic;

        /// <summary>
        /// Called to issue callbacks to RemoveFAQTopic event consumers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="topic"></param>
        protected static void OnRemoveFAQTopic(object sender, FAQTopic topic)
        {
            try
            {
                if (RemoveFAQTopic != null)
                    RemoveFAQTopic(sender, topic);
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.OnRemoveFAQTopic()");
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Called by Ask eFAQ view to ensure eFAQActions class is initialized for eFAQ searches
        /// </summary>
        public static void Initialize()
        {
            InitEFaq();
        }

        #region InitializeEfaq
        /// <summary>
        /// Idempotent: the server list is only built while _eFAQSearch is null, so repeated calls
        /// from views and reconnects start one watch.
        /// </summary>
        private static void InitEFaq()
        {
            try
            {

                if (_eFAQSearch == null)
                {
                    _eFAQSearch = new EFaqServerList(InteractionsManager.GetInstance(PELMEDEX.ThinClient.Desktop.ConnManager.IceLibSession));
                    // The handler is attached before StartWatchingAsync so no initial
                    // ServersChanged event is missed.
                    _eFAQSearch.ServersChanged += new EventHandler<ObjectsChangedEventArgs<EFaqServerProperty>>(_eFAQSearch_ServersChanged);
                    _eFAQSearch.StartWatchingAsync(new AsyncCompletedEventHandler(StartWatchingAsyncCompleted), null);
                }
            }
            catch (Exception ex)
            {
                // Reset on failure so a later call tries the whole setup again.
                _eFAQSearch = null;
                TraceTopics.eFAQ.exception(ex, "eFAQActions.InitializeEFAQ()");
            }
        }

        private static void StartWatchingAsyncCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    TraceTopics.eFAQ.always("eFAQActions.StartWatchingAsyncCompleted - error start watching eFAQ {}", e.Error.ToString());
                }
                else
                {
                    TraceTopics.eFAQ.note("eFAQActions.StartWatchingAsyncCompleted - started watching eFAQ");
                }

            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.StartWatchingAsyncCompleted()");
            }
        }

        #endregion

        /// <summary>
        /// Event consumer/handler for ServersChanged event - responsible for managing FAQ's below via
        /// private methods
        /// </summary>
        private static void _eFAQSearch_ServersChanged(object sender, ObjectsChangedEventArgs<EFaqServerProperty> e)
        {
            using (ScopeTrace scopetrc = TraceTopics.eFAQ.scope())
            {
                try
                {
                    if (e != null)
                    {
                        // An event with nothing added, changed or removed is traced and ignored.
                        if (
                            (e.Added == null || e.Added.Count == 0) &&
                            (e.Changed == null || e.Changed.Count == 0) &&
                            (e.Removed == null || e.Removed.Count == 0)
                            )
                        {
                            TraceTopics.eFAQ.always(
                                "e (ObjectsChangedEventArgs was valid) but no events (Added, Changed, Removed all null or empty lists)");
                            return;
                        }

                        if (e.Added != null && e.Added.Count > 0)
                        {
                            TraceTopics.eFAQ.status("Servers Added={}", e.Added.Count.ToString());

                            foreach (string serverName in e.Added)
                            {
                                // Looked up by name; a server already gone from the list yields
                                // null and is skipped.
                                EFaqServer eFAQServer = _eFAQSearch[serverName];

                                if (eFAQServer != null)
                                {
                                    TraceTopics.eFAQ.status("found ServerAdded - {}", eFAQServer.Name);
                                    AddFaqTopics(sender, eFAQServer);
                                }
                            }
                        }

                        if (e.Changed != null && e.Changed.Count > 0)
                        {
                            TraceTopics.eFAQ.status("ServersChanged={}", e.Changed.Count.ToString());
                            foreach (KeyValuePair<string, System.Collections.ObjectModel.ReadOnlyCollection<EFaqServerProperty>> pair in e.Changed)
                            {
                                EFaqServer eFAQServer = _eFAQSearch[pair.Key];

                                if (eFAQServer != null)
                                {
                                    foreach (EFaqServerProperty property in pair.Value)
                                    {
                                        // Only FaqTopics changes matter here; other property
                                        // changes are ignored.
                                        switch (property)
                                        {
                                            case EFaqServerProperty.FaqTopics:
                                                TraceTopics.eFAQ.status("FaqTopics changed for server {}; refreshing FAQTopic list", eFAQServer.Name);
                                                RefreshFaqTopics(sender, eFAQServer);
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        if (e.Removed != null && e.Removed.Count > 0)
                        {
                            TraceTopics.eFAQ.status("Servers removed={}", e.Removed.Count.ToString());
                            foreach (string serverName in e.Removed)
                            {
                                TraceTopics.eFAQ.status("found ServerRemoved - {}; calling RemoveServer", serverName);
                                RemoveServer(sender, serverName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.eFAQ.exception(ex, "eFAQSearch_ServersChanged exception");
                }
            }
        }

        /// <summary>
        /// Refresh list of FAQTopics for the specified server; does this by calling RemoveServer and AddFAQTopics methods
        /// </summary>
        /// <param name="server"></param>
        private static void RefreshFaqTopics(object sender, EFaqServer server)
        {
            try
            {
                if (server == null)
                {
                    TraceTopics.eFAQ.always("eFAQActions.RefreshFaqTopics - server param is null");
                    return;
                }

                // Removal first so views drop every old topic before the current set is added;
                // otherwise topics deleted on the server would stay shown.
                RemoveServer(sender, server.Name);
                AddFaqTopics(sender, server);
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.RefreshFaqTopics() exception");
            }
        }


        /// <summary>
        /// Called to add FAQTopics for the specified server
        /// </summary>
        /// <param name="server"></param>
        private static void AddFaqTopics(object sender, EFaqServer server)
        {
            try
            {
                // A server with no topics is not stored at all, so it is never queried.
                if (server != null && server.FaqTopics != null && server.FaqTopics.Count > 0)
                {
                    List<FAQTopic> sortedTopics;

                    if (!_sortedFAQTopics.TryGetValue(server.Name, out sortedTopics) || sortedTopics == null)
                    {
                        sortedTopics = new List<FAQTopic>(server.FaqTopics.Count);
                    }

                    foreach (EFaqTopic topic in server.FaqTopics)
                    {
                        FAQTopic faqTopic = new FAQTopic(server, topic);

                        // Skips topics already in the list, so repeated adds do not raise
                        // duplicate AddFAQTopic events.
                        if (!sortedTopics.Contains(faqTopic))
                        {
                            sortedTopics.Add(faqTopic);
                            OnAddFAQTopic(sender, faqTopic);
                        }
                    }

                    TraceTopics.eFAQ.note("eFAQActions.AddFaqTopics - adding {} topics for server - {}", sortedTopics.Count, server.Name);
                    // Stored after the loop; a list that is being created only enters the
                    // dictionary here.
                    _sortedFAQTopics[server.Name] = sortedTopics;
                }
                else
                {
                    TraceTopics.eFAQ.note("eFAQActions.AddFaqTopics - server was not or there not any FaqTopics to added");
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.AddFaqTopics() exception");
            }
        }

        /// <summary>
        /// Remove FAQTopics for the specified server
        /// </summary>
        /// <param name="serverName"></param>
        private static void RemoveServer(object sender, string serverName)
        {
            try
            {
                using (ScopeTrace scopetrc = TraceTopics.eFAQ.scope())
                {
                    if (string.IsNullOrEmpty(serverName))
                    {
                        TraceTopics.eFAQ.always("serverName is null or empty; return and take no further action");
                        return;
                    }

                    List<FAQTopic> topics;
                    // Unknown server names are ignored without raising any event.
                    if (_sortedFAQTopics.TryGetValue(serverName, out topics))
                    {
                        if (topics != null)
                        {
                            TraceTopics.eFAQ.status("found {} FAQTopics for serverName={}; calling OnRemoveFAQTopic to remove them", topics.Count.ToString(), serverName);
                            foreach (FAQTopic topic in topics)
                            {
                                OnRemoveFAQTopic(sender, topic);
                            }
                        }
                        // Removed even when the stored list is null so the key does not linger.
                        _sortedFAQTopics.Remove(serverName);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.RemoveServer() exception");
            }
        }

        private static void RemoveFaqTopic(EFaqServer server, EFaqTopic topic)
        {
            using (ScopeTrace scopetrc = TraceTopics.eFAQ.scope())
            {
                try
                {
                    if (server != null && topic != null)
                    {
                        TraceTopics.eFAQ.note("server={}", server.Name);

                        List<FAQTopic> topics = new List<FAQTopic>();
                        if (_sortedFAQTopics.TryGetValue(server.Name, out topics))
                        {
                            foreach (FAQTopic t in topics)
                            {
                                // Matches by hash code, so two distinct topics with equal hashes
                                // would be treated as the same.
                                if (t.Faq != null && t.Faq.GetHashCode() == topic.GetHashCode())
                                {
                                    TraceTopics.eFAQ.note("FAQTopic - {} removed", t.Faq.Name);
                                    topics.Remove(t);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.eFAQ.always("Invalid params; taking no action");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.eFAQ.exception(ex, "eFAQActions.RemoveFaqTopic() exception");
                }
            }
        }

        /// <summary>
        /// Called to query all servers that have selected FAQs with the question passed in
        /// </summary>
        /// <param name="question"></param>
        /// <param name="ctrl"></param>
        /// <returns>
        /// QueryEFaqErrors.None is returned on success
        /// QueryEFaqErrors.NoQuestion is returned if question string is null or otherwise invalid
        /// QueryEFaqErrors.NoSelectedFAQs is returned when there are not any selected FAQs
        /// QueryEFaqErrors.Exception is returned if an exception occurs anywhere
        /// </returns>
        public static QueryEFaqErrors QueryEFaq(string question, AskEFaqControl ctrl)
        {
            using (ScopeTrace scopetrc = TraceTopics.eFAQ.scope())
            {
                try
                {
                    if (question == null)
                    {
                        TraceTopics.eFAQ.verbose("eFAQActions.QueryEFaq - question string was null");
                        return QueryEFaqErrors.NoQuestion;
                    }

                    // Whitespace-only questions trim to empty and give NoQuestion just like null.
                    string query = question.Trim();

                    if (string.IsNullOrEmpty(query))
                    {
                        TraceTopics.eFAQ.verbose("eFAQActions.QueryEFaq - trimmed question string was null or empty");
                        return QueryEFaqErrors.NoQuestion;
                    }

                    // Counters restart for each question; every server queried below raises
                    // ServersQueried by one and its completion raises QueriesCompleted.
                    _queryInfo.Reset();

                    int numSelectedFAQs = 0;

                    EFaqQueryOptions queryOptions = new EFaqQueryOptions();
                    if (!SetEFaqServerOption(queryOptions))
                    {
                        TraceTopics.eFAQ.verbose("eFAQActions.SetEFaqServerOption returned false - set options to GRADING_NORMAL and ABSOLUTETHRESHOLD_NORMAL");
                        // Don't think this would ever happen, but just in case
                        queryOptions.MinimumGrade = GRADING_NORMAL;
                        queryOptions.ScoreThreshold = ABSOLUTETHRESHOLD_NORMAL;
                    }

                    // For each server that has an FAQ that is selected
                    foreach (KeyValuePair<string, List<FAQTopic>> sortedFAQTopic in _sortedFAQTopics)
                    {
                        EFaqServer eFAQServer = null;
                        List<EFaqTopic> selectedTopics = new List<EFaqTopic>();

                        foreach (FAQTopic topic in sortedFAQTopic.Value)
                        {
                            // Any topic in a server's list carries that server, so the first one
                            // supplies it.
                            if (eFAQServer == null)
                                eFAQServer = topic.Server;

                            if (topic.Selected)
                            {
                                // Counted even when Faq is null, so NoSelectedFAQs means no topics
                                // were selected, not that nothing was sent.
                                numSelectedFAQs++;
                                if (topic.Faq != null)
                                    selectedTopics.Add(topic.Faq);
                            }
                        }

                        if (eFAQServer != null && selectedTopics.Count > 0)
                        {
                            // Incremented before QueryAsync so the total is in place before that
                            // server's completion can arrive.
                            _queryInfo.IncrementServersQueried();

                            TraceTopics.eFAQ.note("calling QueryAsync for Server - {}, question - {}, numFAQs - {}",
                                                    eFAQServer.Name, query, selectedTopics.Count);

                            // Query the selected FAQTopics on this server and pass in the query options
                            eFAQServer.QueryAsync(query, selectedTopics, queryOptions, new EventHandler<EFaqQueryCompletedEventArgs>(ServerQueryCompleted), ctrl);
                        }
                    }

                    // If user didn't select FAQ's of any servers
                    if (numSelectedFAQs == 0)
                    {
                        TraceTopics.eFAQ.note("No selected FAQs for any servers");
                        // Checked after the loop; if nothing was selected no server was queried.
                        return QueryEFaqErrors.NoSelectedFAQs;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.eFAQ.exception(ex, "eFAQActions.QueryEFaq() exception");
                    return QueryEFaqErrors.Exception;
                }
            }
            return QueryEFaqErrors.None;
        }

        private static bool SetEFaqServerOption(EFaqQueryOptions options)
        {
            if (options == null)
            {
                TraceTopics.eFAQ.note("eFAQActions.SetEFaqServerOption - options inull; return false");
                return false;
            }

            try
            {
                using (ScopeTrace scopetrc = TraceTopics.eFAQ.scope())
                {
                    // When the connection is down the options are left unchanged and true is still
                    // returned.
                    if (ConnManager.Up)
                    {
                        string[] keys = new string[1];
                        keys[0] = EFAQ_SERVER_OPTION;

                        string[][] fetchedValues = null;

                        if (!ConnManager.UserSettings.UserSettingsGetValues(keys, out fetchedValues))
                        {
                            TraceTopics.eFAQ.always("call to UserSettingsGetValues failed; return false");
                            return false;
                        }
                        else
                        {
                            TraceTopics.eFAQ.note("FetchedValues.Length = {}", fetchedValues.Length);
                            if (fetchedValues.Length == 1)
                            {
                                // Assumes the single key yields at least one value; an empty inner
                                // array throws and is caught, giving false.
                                string fetchedValue = fetchedValues[0][0];
                                TraceTopics.eFAQ.note("FetchedValue = {}", fetchedValue);

                                // An unrecognised value leaves the options at their defaults and
                                // still returns true.
                                if (string.Compare(fetchedValue, EFAQ_SERVER_OPTION_ALL) == 0)
                                {
                                    options.MinimumGrade = GRADING_NONE;
                                    options.ScoreThreshold = ABSOLUTETHRESHOLD_NOELIMINATE;
                                }
                                else if (string.Compare(fetchedValue, EFAQ_SERVER_OPTION_BEST) == 0)
                                {
                                    options.MinimumGrade = GRADING_NORMAL;
                                    options.ScoreThreshold = ABSOLUTETHRESHOLD_NORMAL;
                                }
                                else if (string.Compare(fetchedValue, EFAQ_SERVER_OPTION_GENEROUS) == 0)
                                {
                                    options.MinimumGrade = GRADING_GENEROUS;
                                    options.ScoreThreshold = ABSOLUTETHRESHOLD_GENEROUS;
                                }
                                else if (string.Compare(fetchedValue, EFAQ_SERVER_OPTION_STRICT) == 0)
                                {
                                    options.MinimumGrade = GRADING_STRICT;
                                    options.ScoreThreshold = ABSOLUTETHRESHOLD_STRICT;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.GetEFaqServerSetting() exception");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Query completed event callback; queries are invoked against each server via method QueryEFaq
        /// </summary>
        private static void ServerQueryCompleted(object sender, EFaqQueryCompletedEventArgs args)
        {
            try
            {
                // OnQueryCompleted runs on every path, so the completion count still rises for
                // failed queries and counts can reach ServersQueried.
                if (args != null && args.Error != null)
                {
                    TraceTopics.eFAQ.always("eFAQActions.ServerQueryCompleted - query failed args.error={}",
                                                args != null ? args.Error.Message : "args is null");
                }
                else if (args.EFaqQueryResults == null)
                {
                    TraceTopics.eFAQ.always("eFAQActions.ServerQueryCompleted - args.EFaqQueryResults is null");
                }

                OnQueryCompleted(sender, args);
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQActions.ServerQueryCompleted() exception");
            }
        }
        #endregion
    }
}
