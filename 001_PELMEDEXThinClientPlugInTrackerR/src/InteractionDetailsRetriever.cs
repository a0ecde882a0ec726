using System;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// Marker class for trace messages.
    /// </summary>
    public class TraceRelatedInteractionsTopic : TopicTracer
    {
        /// <summary>
        /// Returns the handle to be used when tracing messages of this topic.
        /// </summary>
        public override int get_handle()
        {
            return hdl;
        }
        
        /// <summary>
        /// To create instances of this attribute explicitly use the syntax 
        /// <code>Topic = typeof(TraceRelatedInteractionsTopic)</code>.
        /// </summary>
        public TraceRelatedInteractionsTopic()
        {
        }

        /// <summary>
        /// Trace handle for messages of this topic.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("RelatedInteractions");
    }

    /// <summary>
    /// Predefined accessor for tracing topics.
    /// </summary>
    public static class TraceTopics
    {
        /// <summary>
        /// Static constructor calls Init.
        /// </summary>
        static TraceTopics()
        {
            // The static constructor runs once per application domain before any member of this
            // class is used, so default sinks are set up before the first trace through
            // RelatedInteractions.
            _Init = false;
            _RelatedInteractions = new TraceRelatedInteractionsTopic();
            Init();
        }

        /// <summary>
        /// Initializes the default ICE tracing.
        /// </summary>
        public static void Init()
        {
            // The flag keeps repeated explicit calls from initializing the default sinks more than
            // once; it is not locked, so concurrent callers may both pass the check.
            if (_Init == false)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        /// <summary>
        /// Traces messages of the RelatedInteractions topic.
        /// </summary>
        public static TraceRelatedInteractionsTopic RelatedInteractions
        {
            get { return _RelatedInteractions; }
        }

        private static bool _Init;
        private static TraceRelatedInteractionsTopic _RelatedInteractions;
    }

    internal class GetInteractionDetailsResults
    {


        public GetInteractionDetailsResults(string interactionId, GetInteractionDetailsDelegate del)
        {
            // The id is required because it is returned to listeners with the details so they can
            // match the result to their request.
            PELMEDEX.Guard.ArgumentNotNullOrEmptyString(interactionId, "interactionId");
            PELMEDEX.Guard.ArgumentNotNull(del, "del");
            _InteractionId = interactionId;
            _Delegate = del;
        }


        public GetInteractionDetailsDelegate Delegate
        {
            get { return _Delegate; }
        }

        public string InteractionId
        {
            get { return _InteractionId; }
        }

        private GetInteractionDetailsDelegate _Delegate;
        private string _InteractionId;
    }

    internal class GetInteractionsResults
    {
        /// <summary>
        /// Returned when getting a list of interactions for an interaction id
        /// </summary>
        public GetInteractionsResults(long interactionId, GetEntityInteractionsDelegate del)
        {
            PELMEDEX.Guard.ArgumentNotNull(del, "del");
            _InteractionId = interactionId;
            _Delegate = del;
        }

        /// <summary>
        /// Defaults the interaction id to 1.  Used when the user requests interactions for an individual
        /// and acd/wrapup codes
        /// </summary>
        public GetInteractionsResults(GetEntityInteractionsDelegate del)
        {
            PELMEDEX.Guard.ArgumentNotNull(del, "del");
            // Used when no single interaction is the subject, for example lookups for an
            // individual or by ACD and wrap-up codes.
            _InteractionId = INTERACTION_ID_DEFAULT;
            _Delegate = del;
        }

        public GetEntityInteractionsDelegate Delegate
        {
            get { return _Delegate; }
        }

        public long InteractionId
        {
            get { return _InteractionId; }
        }

        private GetEntityInteractionsDelegate _Delegate;
        private long _InteractionId;
        public static readonly int INTERACTION_ID_DEFAULT = 1;
    }

    /// <summary>
    /// Defines a class that can be used to asynchronously retrieve details about interactions.
    /// </summary>
    /// <remarks>
    /// <para>RetrieveCompleted is raised after a call to RetrieveAsync. This object makes a BeginInvoke on a TrackerUser and raises RetrieveCompleted using the EndInvoke results.</para>
    /// </remarks>
    public class InteractionDetailsRetriever : IInteractionDetailsRetriever
    {
        /// <summary>
        /// Constructor for InteractionDetailsRetriever
        /// </summary>
        /// <param name="session">IceLib Session object</param>
        public InteractionDetailsRetriever(Session session, string individualId)
        {
            PELMEDEX.Guard.ArgumentNotNull(session, "session");
            PELMEDEX.Guard.ArgumentNotNullOrEmptyString(individualId, "individualId");
            // One TrackerUser is shared by every request made through this retriever; requests may
            // run on it concurrently.
            _Tracker = new TrackerUser(session);
            _IndividualId = individualId;
        }

        private void OnRetrieveCompleted(InteractionDetails interactionDetails, string interactionId, Exception e, bool cancel, Object o)
        {
            using (ScopeTrace s = TraceTopics.RelatedInteractions.scope())
            {
                // Copying the delegate to a local keeps a handler removed on another thread
                // between the null check and the call from turning into a null reference.
                EventHandler<RetrieveInteractionDetailsEventArgs> ev = _RetrieveCompleted;
                if (ev != null)
                {
                    TraceTopics.RelatedInteractions.status("Invoking RetrieveCompleted event handlers.");
                    // This runs on a thread-pool thread, not the UI thread, so Windows Forms
                    // handlers must marshal to their own thread. Exceptions from handlers are
                    // traced and swallowed so they cannot escape the async callback.
                    try { ev(this, new RetrieveInteractionDetailsEventArgs(interactionDetails, interactionId, e, cancel, o)); }
                    catch (Exception x) { TraceTopics.RelatedInteractions.exception(x, "Caught an exception while invoking the RetrieveCompleted event handlers."); }
                }
            }
        }

        private void GetInteractionDetailsCompleted(IAsyncResult result)
        {
            using (ScopeTrace s = TraceTopics.RelatedInteractions.scope())
            {
                // Only the state object passed to BeginInvoke in RetrieveAsync is expected here;
                // any other type yields null and is reported as a failure rather than thrown.
                GetInteractionDetailsResults stateData = (result.AsyncState as GetInteractionDetailsResults);
                if (stateData != null && stateData.Delegate != null)
                {
                    InteractionDetails details = null;
                    bool exceptionOccurred = false;
                    // EndInvoke rethrows any exception raised by TrackerUser.GetInteractionDetails
                    // on the worker thread, so a failed lookup surfaces here and is passed to
                    // listeners as the event's exception.
                    try { details = stateData.Delegate.EndInvoke(result); }
                    catch (Exception x) { TraceTopics.RelatedInteractions.exception(x, "Caught an exception while calling EndInvoke on the state data delegate."); exceptionOccurred = true; OnRetrieveCompleted(null, stateData.InteractionId, x, false, result.AsyncState); }
                    // The flag keeps listeners from being raised twice: once from the catch with
                    // the error and again with null details.
                    if (exceptionOccurred == false) { OnRetrieveCompleted(details, stateData.InteractionId, null, false, result.AsyncState); }
                }
                else
                {
                    if (stateData == null)
                    {
                        TraceTopics.RelatedInteractions.warning("The state data was null");
                        // Listeners are still raised on this path so that every RetrieveAsync call
                        // that reaches the callback produces exactly one RetrieveCompleted.
                        OnRetrieveCompleted(null, null, new Exception("The state data was null.  Could not call EndInvoke."), false, result.AsyncState);
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.warning("The delegate in the state data was null");
                        OnRetrieveCompleted(null, null, new Exception("The state data delegate was null.  Could not call EndInvoke."), false, result.AsyncState);
                    }
                }
            }
        }

        #region IInteractionDetailsRetriever Members
        /// <summary>
        /// Raised when a call to RetrieveAsync completes either successfully or not.
        /// </summary>
        public event EventHandler<RetrieveInteractionDetailsEventArgs> RetrieveCompleted
        {
            // Synchronized locks on this instance, so adding and removing handlers from several
            // threads does not lose subscriptions.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _RetrieveCompleted += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _RetrieveCompleted -= value; }
        }


        /// <summary>
        /// Asynchronously retrieves the details of interactions.
        /// </summary>
        public void RetrieveAsync(string interactionId)
        {
            using (ScopeTrace s = TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    GetInteractionDetailsDelegate del = new GetInteractionDetailsDelegate(_Tracker.GetInteractionDetails);
                    // The guard in this constructor rejects a null or empty interactionId; that
                    // exception is caught below, so no event is raised for it either.
                    GetInteractionDetailsResults stateData = new GetInteractionDetailsResults(interactionId, del);
                    TraceTopics.RelatedInteractions.note("Calling BeginInvoke on TrackerUser.GetInteractionDetails)");
                    // Callers learn nothing if BeginInvoke itself fails: the exception is traced
                    // only and RetrieveCompleted is not raised for this call.
                    del.BeginInvoke(interactionId, _IndividualId, new AsyncCallback(GetInteractionDetailsCompleted), stateData);
                }
                catch (Exception x)
                {
                    TraceTopics.RelatedInteractions.exception(x, "Caught an exception in RetrieveAsync.");
                }
            }
        }

        #endregion

        private TrackerUser _Tracker;
        private string _IndividualId;
        private EventHandler<RetrieveInteractionDetailsEventArgs> _RetrieveCompleted;
    }

}
