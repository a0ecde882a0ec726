/*
 * Keeps a local cache of the interactions in one queue, keyed case-insensitively by interaction
 * id, and turns queue-watch callbacks into InteractionAdded, InteractionRemoved and
 * InteractionChanged events. The constructor normalizes the name, merges the watched and
 * supporting attribute names, and then starts a watch. After that, the session's connection-state
 * events restart the watch on Up and stop it on Down. Each start asks the service locator for a
 * fresh ThinClient queue, reloads the cache from that queue's contents and registers this object
 * as the callback. Add and remove callbacks update the cache before raising their events, while
 * modify callbacks raise an event only when a watched attribute changed.
 */
using System;
using System.Collections.Generic;

using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Interactions.AddIn
{
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;
    /// <summary>
    /// Implements both the add-in queue interface that callers use and the ThinClient callback
    /// interface; the callback members are implemented explicitly, so they are reachable only
    /// through IQueueWatchCallback.
    /// </summary>
    public class Queue : Disposable, PELMEDEX.InteractionClient.AddIn.IQueue, PELMEDEX.ThinClient.IQueueWatchCallback
    {
        /// <summary>
        /// Not readonly, because for My Interactions the name is replaced by the prefix plus the
        /// session's user id on every watch start.
        /// </summary>
        private string _name;
        private readonly bool _isMyInteractions;
        /// <summary>
        /// Stays null until the first watch start with the connection up; StopQueueWatch tests for
        /// that.
        /// </summary>
        private PELMEDEX.ThinClient.IQueue _queue;
        private readonly PELMEDEX.IceLib.Connection.Session _session;

        /// <summary>
        /// Only these names decide whether a modify callback raises InteractionChanged; supporting
        /// attributes are watched but never trigger the event on their own.
        /// </summary>
        private readonly List<string> _attributes;

        private readonly Dictionary<string, IInteraction> _interactions;

        private readonly List<string> _supportingAttributes;
        /// <summary>
        /// Union of _attributes and _supportingAttributes, in that order; this is the list handed
        /// to QueueStartWatch.
        /// </summary>
        private readonly List<string> _aggregatedAttributeList;

        public Queue(string name, IEnumerable<string> attributes, IEnumerable<string> supportingAttributes, PELMEDEX.IceLib.Connection.Session session)
        {
            using (TraceTopics.Interactions.scope("name={}", name))
            {
                Guard.ArgumentNotNull(session, "session");

                // A null name is treated as empty, and an empty name or one starting with the My
                // Interactions prefix (in any case) marks this queue as My Interactions, whose
                // real name is fixed only once a watch starts.
                name = name ?? "";
                _name = name.Trim();
                _isMyInteractions = string.IsNullOrEmpty(_name) || _name.StartsWith(QueueService.MyInteractionsPrefix, StringComparison.OrdinalIgnoreCase);
                _session = session;

                _attributes = new List<string>(attributes ?? new string[0]);
                _supportingAttributes = new List<string>(supportingAttributes ?? new string[0]);
                // Example: attributes ["A","B"] and supporting ["B","C"] give ["A","B","C"]; the
                // match is case-sensitive, so a supporting "b" would be added as its own entry.
                _aggregatedAttributeList = CreateUniqueList(_attributes, _supportingAttributes);

                // Ids that differ only in case map to the same cache entry.
                _interactions = new Dictionary<string, IInteraction>(StringComparer.OrdinalIgnoreCase);

                // The watch is started before subscribing to state changes; if the connection is
                // not up now, nothing is watched until an Up event arrives.
                StartQueueWatch();
                _session.ConnectionStateChanged += OnConnectionStateChanged;
            }
        }

        /// <summary>
        /// Gets the name of the queue.
        /// </summary>
        /// <value>The name of the queue.</value>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        private void OnConnectionStateChanged(Object sender, ConnectionStateChangedEventArgs e)
        {
            // States other than Up and Down are ignored.
            switch (e.State)
            {
                case ConnectionState.Up:
                    {
                        TraceTopics.Interactions.note("Connection state is UP, starting the queue watch");
                        StartQueueWatch();

                        break;
                    }
                case ConnectionState.Down:
                    {
                        TraceTopics.Interactions.note("Connection state is DOWN, stopping the queue watch");
                        StopQueueWatch();

                        break;
                    }
            }
        }

        private void PopulateFromQueue()
        {
            using (TraceTopics.Interactions.scope())
            {
                // The cache is cleared first so a reload drops entries from the previous watch; if
                // the contents request fails, the method returns with the cache left empty.
                ClearInteractions();
                
                PELMEDEX.ThinClient.Interaction[] queuedInteractions;
                
                if (!_queue.QueueGetContents(_name, out queuedInteractions))
                {
                    return;
                }

                foreach (var interaction in queuedInteractions)
                {
                    // Null wrappers are skipped rather than cached.
                    var tmp = CreateInteraction(interaction);

                    if (tmp != null)
                    {
                        TraceTopics.Interactions.verbose("Interaction with ID {} added to queue cache", tmp.InteractionId);
                        
                        _interactions.Add(tmp.InteractionId, tmp);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached wrapper when there is one, so event receivers get the same object the
        /// Interactions collection holds; an uncached interaction gets a new wrapper that is not
        /// stored here.
        /// </summary>
        private IInteraction GetInteraction(PELMEDEX.ThinClient.Interaction interaction)
        {
            var id = interaction.ToString();

            if (_interactions.ContainsKey(id))
            {
                return _interactions[id];
            }

            return CreateInteraction(interaction);
        }

        /// <summary>
        /// The ThinClient interaction is passed to the service locator under the key "interaction";
        /// every caller tests the result for null.
        /// </summary>
        private static IInteraction CreateInteraction(PELMEDEX.ThinClient.Interaction interaction)
        {
            var overriddenParameters = new Dictionary<string, object>();
            overriddenParameters.Add("interaction", interaction);
            return ServiceLocator.Current.GetInstance<IInteraction>(overriddenParameters);
        }

        private void StartQueueWatch()
        {
            using (TraceTopics.Interactions.scope())
            {
                // The whole start, including the name update, is skipped while the connection is
                // not up.
                if (_session.ConnectionState == ConnectionState.Up)
                {
                    // Update the queue's name 
                    if (_isMyInteractions)
                    {
                        // Example: with user id "agent1" the name becomes "System Queue:agent1",
                        // so the name tracks the user of the current session.
                        _name = QueueService.MyInteractionsPrefix + _session.UserId;
                        TraceTopics.Interactions.status("Starting a queue watch for My Interactions, queue name set to {}", _name);
                    }

                    // A new ThinClient queue object is fetched on every start, and it must be
                    // assigned before PopulateFromQueue reads _queue.
                    InitializeQueue();

                    // The cache is loaded before the watch is registered, so callbacks arrive
                    // against an already filled cache.
                    PopulateFromQueue();
                    _queue.QueueStartWatch(this, _name, _aggregatedAttributeList.ToArray());
                }
            }
        }

        /// <summary>
        /// Keeps firstList's order and any duplicates in it, and appends each item of secondList
        /// not already present; List.Contains uses default string equality, so the match is
        /// case-sensitive.
        /// </summary>
        private static List<string> CreateUniqueList(IEnumerable<string> firstList, IEnumerable<string> secondList)
        {
            var allAttributes = new List<string>(firstList);

            foreach (var supportingAttribute in secondList)
            {
                if (!allAttributes.Contains(supportingAttribute))
                {
                    allAttributes.Add(supportingAttribute);
                }
            }

            return allAttributes;
        }

        private void InitializeQueue()
        {
            _queue = ServiceLocator.Current.GetInstance<PELMEDEX.ThinClient.IQueue>();
        }

        private void StopQueueWatch()
        {
            using (TraceTopics.Interactions.scope())
            {
                // Does nothing if no watch was ever started, or if the session is not up at the
                // moment of the call.
                if (_queue != null && _session.ConnectionState == ConnectionState.Up)
                {
                    _queue.QueueStopWatch(this, _name);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The handler is removed before stopping so a later Up event cannot restart
                    // the watch on a disposed object; a ClientLibException from the stop is only
                    // traced, so base.Dispose still runs.
                    _session.ConnectionStateChanged -= OnConnectionStateChanged;
                    StopQueueWatch();
                }
                catch (ClientLibException exception)
                {
                    TraceTopics.Interactions.exception(exception);
                }
            }

            base.Dispose(disposing);
        }

        private void ClearInteractions()
        {
            // Empties the cache without raising InteractionRemoved for the entries it drops.
            _interactions.Clear();
        }

        public event EventHandler<InteractionEventArgs> InteractionAdded;
        /// <summary>
        /// Matches the protected overloads that take InteractionEventArgs, which lets InvokeEvent
        /// select them from each overload pair.
        /// </summary>
        private delegate void EventDel(InteractionEventArgs e);

        /// <summary>
        /// The method group converts to EventDel, so it binds to the protected overload taking
        /// InteractionEventArgs and not back to this method.
        /// </summary>
        private void OnInteractionAdded(IInteraction interaction)
        {
            InvokeEvent(OnInteractionAdded, interaction);
        }

        protected virtual void OnInteractionAdded(InteractionEventArgs e)
        {
            EventsHelper.Raise(InteractionAdded, this, e);
        }

        private void AddInteraction(PELMEDEX.ThinClient.Interaction interaction)
        {
            var iinteraction = GetInteraction(interaction);

            if (iinteraction != null)
            {
                // The event is raised even when the id was already cached, for example when a
                // conference callback reports an interaction that is already in the queue.
                if (!_interactions.ContainsKey(iinteraction.InteractionId))
                {
                    _interactions.Add(iinteraction.InteractionId, iinteraction);
                }

                OnInteractionAdded(iinteraction);
            }
        }

        /// <summary>
        /// Triggered when an interaction is removed from the queue
        /// </summary>
        public event EventHandler<InteractionEventArgs> InteractionRemoved;

        private void OnInteractionRemoved(IInteraction interaction)
        {
            InvokeEvent(OnInteractionRemoved, interaction);
        }

        protected virtual void OnInteractionRemoved(InteractionEventArgs e)
        {
            EventsHelper.Raise(InteractionRemoved, this, e);
        }

        private void RemoveInteraction(PELMEDEX.ThinClient.Interaction interaction)
        {
            // For an id that is not in the cache, a new wrapper is built only to report the
            // removal.
            var iinteraction = GetInteraction(interaction);

            if (iinteraction != null)
            {
                if (_interactions.ContainsKey(iinteraction.InteractionId))
                {
                    _interactions.Remove(iinteraction.InteractionId);
                }

                // Raised whether or not a cache entry was actually removed.
                OnInteractionRemoved(iinteraction);
            }
        }

        /// <summary>
        /// Occurs when an embedded attribute value on an Interaction changes
        /// </summary>
        public event EventHandler<InteractionEventArgs> InteractionChanged;

        /// <summary>
        /// Performs the actual event raising for the <see cref="InteractionChanged"/> event.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        private void OnInteractionChanged(IInteraction interaction)
        {
            InvokeEvent(OnInteractionChanged, interaction);
        }

        /// <summary>
        /// Raises the <see cref="InteractionChanged"/> event.
        /// </summary>
        /// <param name="e">Arguments sent into the event.</param>
        protected virtual void OnInteractionChanged(InteractionEventArgs e)
        {
            EventsHelper.Raise(InteractionChanged, this, e);
        }

        /// <summary>
        /// Wraps the interaction in event arguments and hands them to the overload selected by the
        /// caller.
        /// </summary>
        private static void InvokeEvent(EventDel eventDel, IInteraction interaction)
        {
            eventDel(new InteractionEventArgs(interaction));
        }

        public ICollection<IInteraction> Interactions
        {
            get
            {
                // After disposal, reading the cache throws ObjectDisposedException instead of
                // returning stale contents.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException("Queue");
                }

                // Returns the dictionary's live value collection, which reflects later adds and
                // removes rather than a snapshot.
                return _interactions.Values;
            }
        }

        #region IQueueWatchCallback Members

        /// <summary>
        /// Conference items are handled exactly like plain interactions; the scoped queue name,
        /// conference interaction and conference id are ignored.
        /// </summary>
        void PELMEDEX.ThinClient.IQueueWatchCallback.ConferenceItemAdded(PELMEDEX.ThinClient.Interaction p_Interaction, string p_ScopedQueueName, PELMEDEX.ThinClient.Interaction p_ConferenceInteraction, int p_ConferenceID)
        {
            AddInteraction(p_Interaction);
        }

        void PELMEDEX.ThinClient.IQueueWatchCallback.ConferenceItemModified(PELMEDEX.ThinClient.Interaction p_Interaction, string p_ScopedQueueName, PELMEDEX.ThinClient.Interaction p_ConferenceInteraction, int p_ConferenceID, string[] p_ChangedAttributeNames)
        {
            // Example: attributes ["A"], supporting ["B"], changed ["B"] returns early with no
            // event; a null or empty change list returns early too.
            if (InteractionsAddInUtilities.OurAttributesDidNotChange(p_ChangedAttributeNames, _attributes))
            {
                return;
            }

            // Modify callbacks never add to the cache; an uncached interaction is reported through
            // a new wrapper.
            var interaction = GetInteraction(p_Interaction);

            if (interaction != null)
            {
                OnInteractionChanged(interaction);
            }
        }

        void PELMEDEX.ThinClient.IQueueWatchCallback.ConferenceItemRemoved(PELMEDEX.ThinClient.Interaction p_Interaction, string p_ScopedQueueName, PELMEDEX.ThinClient.Interaction p_ConferenceInteraction, int p_ConferenceID)
        {
            RemoveInteraction(p_Interaction);
        }

        void PELMEDEX.ThinClient.IQueueWatchCallback.InteractionAdded(PELMEDEX.ThinClient.Interaction p_Interaction, string p_ScopedQueueName, string[] p_AttributeNames)
        {
            AddInteraction(p_Interaction);
        }

        void PELMEDEX.ThinClient.IQueueWatchCallback.InteractionModified(PELMEDEX.ThinClient.Interaction p_Interaction, string p_ScopedQueueName, string[] p_ChangedAttributeNames)
        {
            if (InteractionsAddInUtilities.OurAttributesDidNotChange(p_ChangedAttributeNames, _attributes))
            {
                return;
            }

            var interaction = GetInteraction(p_Interaction);

            if (interaction != null)
            {
                OnInteractionChanged(interaction);
            }
        }

        void PELMEDEX.ThinClient.IQueueWatchCallback.InteractionRemoved(PELMEDEX.ThinClient.Interaction p_Interaction, string p_ScopedQueueName)
        {
            RemoveInteraction(p_Interaction);
        }

        /// <summary>
        /// Losing rights empties the cache without raising removal events; the watch itself is not
        /// stopped here.
        /// </summary>
        void PELMEDEX.ThinClient.IQueueWatchCallback.QueueLostRights(string p_ScopedQueueName)
        {
            ClearInteractions();
        }

        #endregion
    }
}
