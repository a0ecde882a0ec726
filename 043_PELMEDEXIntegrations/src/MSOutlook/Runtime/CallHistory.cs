/*
 * Keeps the most recent answered, missed and outbound calls for the current session and tells
 * listeners whenever those lists change. A single shared instance, created by Instance, subscribes
 * to ConnManager. NewConn turns on call-history events, hooks CallHistItemAdded and starts an
 * asynchronous query whose results arrive in ItemsLoaded. ConnUp reloads the lists, and ConnKilled
 * unhooks the handler and empties them. Items are routed by a direction-and-connected key to one
 * of three bounded, time-ordered OutlookCallHistoryInfoArray lists. Each change raises
 * CallHistoryUpdated with the three list objects themselves.
 */
using System;
using System.Collections.Specialized;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
    internal class CallHistory : IConnManagerCallback, IDisposable
    {
        /// <summary>
        /// GetDictKey returns this when an item has no call direction attribute. No list is stored
        /// under it, so such items are dropped.
        /// </summary>
        private const string UNKNOWN_KEY = "?|?";

        /// <summary>
        /// Only Instance sets this. The static refresh methods only trace while it is still null.
        /// </summary>
        private static CallHistory s_history = null;


        /// <summary>
        /// Capacity of each of the three lists. FetchInitialCallHistory also passes it to the
        /// server as the outbound limit.
        /// </summary>
        public const int MAX_CALLS_PER_HISTORY_TYPE = 15;
        public const int NUM_HISTORY_TYPES = 3;
        public delegate void CallHistoryUpdatedDelegate(OutlookCallHistoryInfoArray AnsweredCalls, OutlookCallHistoryInfoArray MissedCalls, OutlookCallHistoryInfoArray OutboundCalls);
        public delegate void CallHistItemAddedDelegate(CallHistoryInfo HistoryItem);
        public event CallHistoryUpdatedDelegate CallHistoryUpdated;

        /// <summary>
        /// The first call creates the shared instance, which also subscribes it to connection
        /// events. Later calls return the same object.
        /// </summary>
        public static CallHistory Instance()
        {
            if (s_history == null)
            {
                s_history = new CallHistory();
            }
            return s_history;
        }


        public static void RefreshHistory()
        {
            using (TraceTopics.CallHistory.scope("CallHistory.RefreshHistory"))
            {
                if (s_history != null)
                {
                    s_history.FireUpdate();
                }
                else
                {
                    TraceTopics.CallHistory.status("The static CallHistory instance has not been created yet.");
                }
            }
        }

        /// <summary>
        /// Sends the current lists to this one delegate, so a caller can get the state without
        /// registering for CallHistoryUpdated. A null delegate or a missing instance is only
        /// traced.
        /// </summary>
        public static void RefreshHistoryForDelegate(CallHistoryUpdatedDelegate del)
        {
            using (TraceTopics.CallHistory.scope("CallHistory.RefreshHistoryForDelegate"))
            {
                if (del != null)
                {
                    if (s_history != null)
                    {
                        s_history.FireUpdateForDelegate(del);
                    }
                    else
                    {
                        TraceTopics.CallHistory.status("The static CallHistory instance has not been created yet.");
                    }
                }
                else
                {
                    TraceTopics.CallHistory.status("The delegate passed in was null.  Nothing to do.");
                }
            }
        }


        /// <summary>
        /// Field initializers run before this body, so the dictionary and lists declared below
        /// already exist. The map is filled before Subscribe so that it is complete before any
        /// callback on this object can use it.
        /// </summary>
        public CallHistory()
        {
            m_dict.Add(GetDictKey(true, true), m_answeredCalls);
            m_dict.Add(GetDictKey(true, false), m_missedCalls);
            m_dict.Add(GetDictKey(false, true), m_outboundCalls);
            // Outbound calls go to the outbound list whether or not they connected, so both
            // outbound keys point to the same list.
            m_dict.Add(GetDictKey(false, false), m_outboundCalls);

            ConnManager.Subscribe(this);
        }


        /// <summary>
        /// Builds the key from the text of the Eic_CallDirection attribute and the numeric value of
        /// the BeenConnected flag bit, which is 0 when that bit is clear. An item reaches a list
        /// only when this text equals one of the keys the constructor built with the bool overload.
        /// </summary>
        public static string GetDictKey(CallHistoryInfo Item)
        {
            if (Item == null)
            {
                throw new ArgumentNullException("Item");
            }

            if (Item.Attributes["Eic_CallDirection"] == null)
            {
                return UNKNOWN_KEY;
            }

            return string.Format("{0}|{1}", Item.Attributes["Eic_CallDirection"].ToString(), ((int)(Item.Flags & CallHistoryInfo.CallHistItemFlags.eCallHistItem_BeenConnected)));
        }

        /// <summary>
        /// Writes "I" or "O", a bar, then 1 if connected or 0 if not. For example, Inbound true
        /// with Connected false gives "I|0", the missed-calls key.
        /// </summary>
        public static string GetDictKey(bool Inbound, bool Connected)
        {
            int connected = 0;
            if (Connected == true)
            {
                connected = 1;
            }
            if (Inbound == true)
            {
                return string.Format("{0}|{1}", "I", connected);
            }
            else
            {
                return string.Format("{0}|{1}", "O", connected);
            }
        }

        /// <summary>
        /// Maps routing keys to the three lists below. Looking up an absent key returns null, and
        /// callers skip the item in that case.
        /// </summary>
        private HybridDictionary m_dict = new HybridDictionary(NUM_HISTORY_TYPES);
        private OutlookCallHistoryInfoArray m_answeredCalls = new OutlookCallHistoryInfoArray(MAX_CALLS_PER_HISTORY_TYPE);
        private OutlookCallHistoryInfoArray m_missedCalls = new OutlookCallHistoryInfoArray(MAX_CALLS_PER_HISTORY_TYPE);
        private OutlookCallHistoryInfoArray m_outboundCalls = new OutlookCallHistoryInfoArray(MAX_CALLS_PER_HISTORY_TYPE);
        /// <summary>
        /// Set true only when a query returns a non-null item array. Neither clearing nor a new
        /// fetch resets it.
        /// </summary>
        private bool m_InitialLoadComplete = false;

        /// <summary>
        /// Empties all three lists and then notifies listeners, so they show empty lists until
        /// reloaded items arrive.
        /// </summary>
        private void ClearHistory()
        {
            m_missedCalls.ClearItems();
            m_answeredCalls.ClearItems();
            m_outboundCalls.ClearItems();
            FireUpdate();
        }

        /// <summary>
        /// Handles each new item the session pushes. Items without a direction are skipped.
        /// Listeners are notified only when the target list accepts the item; a full list refuses
        /// an item older than everything it holds. Exceptions are traced and are not passed back to
        /// the event source.
        /// </summary>
        protected void CallHistItemAdded(CallHistoryInfo HistoryItem)
        {
            using (TraceTopics.CallHistory.scope("CallHistItemAdded"))
            {
                try
                {
                    if (HistoryItem != null)
                    {
                        string key = GetDictKey(HistoryItem);
                        if (key != UNKNOWN_KEY)
                        {
                            OutlookCallHistoryInfoArray oArr = (OutlookCallHistoryInfoArray)m_dict[GetDictKey(HistoryItem)];
                            if (oArr != null)
                            {
                                if (oArr.AddItem(HistoryItem) == true)
                                {
                                    FireUpdate();
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.CallHistory.error("HistoryItem passed back on CallHistoryItemAdded event callback was null.  Nothing to add.");
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in CallHistItemAdded");
                }
            }
        }

        /// <summary>
        /// Clears the lists first so that items from before do not mix with reloaded ones, then
        /// starts the query. The results are handled later in ItemsLoaded.
        /// </summary>
        private void FetchInitialCallHistory()
        {
            using (TraceTopics.CallHistory.scope("FetchInitialCallHistory"))
            {
                try
                {
                    TraceTopics.CallHistory.note("Clearing rows from history buffers.");
                    // Clear the current history
                    ClearHistory();
                    TraceTopics.CallHistory.note("Calling BeginQueryCallHistory...");
                    CallHistoryFilterCriteria crit = new CallHistoryFilterCriteria();
                    // The request limits only the outbound count. Each list still trims itself to
                    // MAX_CALLS_PER_HISTORY_TYPE as items are added.
                    crit.MaxOutboundCount = MAX_CALLS_PER_HISTORY_TYPE;
                    ConnManager.Session.BeginQueryCallHistory(crit, new AsyncCallback(this.ItemsLoaded), null);
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in UpdateData");
                }
            }
        }

        /// <summary>
        /// Completion callback for BeginQueryCallHistory. If EndQueryCallHistory reports failure,
        /// nothing is added and InitialLoadComplete keeps its value. Otherwise each item goes to
        /// the list for its key, and items whose key has no list are dropped by the null check.
        /// </summary>
        protected void ItemsLoaded(IAsyncResult Result)
        {

            using (TraceTopics.CallHistory.scope("ItemsLoaded"))
            {
                try
                {
                    TraceTopics.CallHistory.status("Obtaining call history items.");
                    // Get the items

                    CallHistoryInfo[] items = null;
                    if (ConnManager.Session.EndQueryCallHistory(out items, Result) == true)
                    {
                        TraceTopics.CallHistory.status("EndQueryCallHistory call succeeded.");
                        if (items != null)
                        {
                            TraceTopics.CallHistory.status("There were {} item(s) returned.", items.Length);

                            bool bUpdate = false;
                            foreach (CallHistoryInfo info in items)
                            {
                                // Add the calls to each list
                                OutlookCallHistoryInfoArray oArr = (OutlookCallHistoryInfoArray)m_dict[GetDictKey(info)];
                                if (oArr != null)
                                {
                                    if (oArr.AddItem(info) == true)
                                    {
                                        // Set that there may be an update
                                        bUpdate = true;
                                    }
                                }
                            }
                            TraceTopics.CallHistory.status("Setting InitialLoadComplete to true.");
                            // Set that the initial load is complete.
                            m_InitialLoadComplete = true;

                            // One notification covers the whole batch. None is sent if no list
                            // accepted an item.
                            if (bUpdate == true)
                            {
                                // Fire an update for all delegates.
                                FireUpdate();
                            }
                        }
                        else
                        {
                            TraceTopics.CallHistory.status("There were no history items returned.");
                        }
                    }
                    TraceTopics.CallHistory.note("Done processing history items.");
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in ItemsLoaded.");
                }
            }
        }

        public bool InitialLoadComplete
        {
            get
            {
                return m_InitialLoadComplete;
            }
        }

        /// <summary>
        /// Passes the list objects themselves, so the receiver holds the same instances that later
        /// updates change.
        /// </summary>
        private void FireUpdateForDelegate(CallHistoryUpdatedDelegate del)
        {
            using (TraceTopics.CallHistory.scope("FireUpdateForDelegate"))
            {
                try
                {
                    if (del != null)
                    {
                        TraceTopics.CallHistory.status("Firing update for specific delegate.");
                        // Fire the event
                        del(m_answeredCalls, m_missedCalls, m_outboundCalls);
                    }
                    else
                    {
                        TraceTopics.CallHistory.warning("null delegate passed in to FireUpdateForDelegate");
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught firing directed delegate history update.");
                }
            }
        }

        /// <summary>
        /// If one handler throws, the exception is caught here, and the handlers after it in the
        /// invocation list do not run for this update.
        /// </summary>
        private void FireUpdate()
        {
            using (TraceTopics.CallHistory.scope("FireUpdate"))
            {
                try
                {
                    if (CallHistoryUpdated != null)
                    {
                        TraceTopics.CallHistory.status("Firing the CallHistoryUpdated event.  There are people interested in this event.");
                        // Fire the event
                        CallHistoryUpdated(m_answeredCalls, m_missedCalls, m_outboundCalls);
                    }
                    else
                    {
                        TraceTopics.CallHistory.status("There are no parties interesed in the CallHistoryUpdated event at this time.");
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in FireUpdate");
                }
            }
        }

        /// <summary>
        /// Turns on history events for the session and hooks CallHistItemAdded, then clears and
        /// reloads the lists through FetchInitialCallHistory.
        /// </summary>
        public void NewConn()
        {
            using (TraceTopics.CallHistory.scope("CallHistory.NewConn"))
            {
                try
                {
                    // Call history
                    ConnManager.Session.WatchCallHistoryEvents(true);
                    ConnManager.GeneralEvents.CallHistoryItemAdded += new CallHistoryItemAddedEvent(CallHistItemAdded);
                    // Fetch the initial history.
                    FetchInitialCallHistory();
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in CallHistory.NewConn");
                }
            }
        }

        /// <summary>
        /// The handler is removed with a new delegate instance. This works because delegates to the
        /// same method and target compare equal. The cleared lists are then sent to listeners.
        /// </summary>
        public void ConnKilled()
        {
            using (TraceTopics.CallHistory.scope("CallHistory.ConnKilled"))
            {
                try
                {
                    // Call history
                    ConnManager.GeneralEvents.CallHistoryItemAdded -= new CallHistoryItemAddedEvent(CallHistItemAdded);
                    ClearHistory();
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in CallHistory.ConnKilled");
                }
            }
        }

        /// <summary>
        /// Nothing happens when the connection drops. The lists keep their items until ConnUp
        /// reloads them or ConnKilled clears them.
        /// </summary>
        public void ConnDown()
        {
        }

        /// <summary>
        /// Reloads from scratch after reconnecting. The handler hooked in NewConn stays in place.
        /// </summary>
        public void ConnUp()
        {
            using (TraceTopics.CallHistory.scope("CallHistory.ConnUp"))
            {
                try
                {
                    FetchInitialCallHistory();
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in CallHistory.ConnUp");
                }
            }
        }

        /// <summary>
        /// Removes only the item-added handler. The lists and the event's subscribers are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            using (TraceTopics.CallHistory.scope("Dispose"))
            {
                try
                {
                    ConnManager.GeneralEvents.CallHistoryItemAdded -= new CallHistoryItemAddedEvent(CallHistItemAdded);
                }
                catch (Exception e)
                {
                    TraceTopics.CallHistory.exception(e, "Exception caught in Dispose");
                }
            }
        }
    }
}
