/*
 * Declares queue watching and reading, per-queue alerting, and calls for workgroup statistics and
 * activation. A client registers an IQueueWatchCallback for a scoped queue name with
 * QueueStartWatch and later unregisters that same callback and name with QueueStopWatch. While
 * registered, the callback receives additions, removals and modifications of interactions and
 * conference items. Workgroup operations use Begin/End pairs, where each End takes the
 * IAsyncResult from its Begin.
 */
using System;

namespace PELMEDEX.ThinClient
{
    // Delegates
    public delegate void QueueLostRightsEvent(string p_ScopedQueueName);
    /// <summary>
    /// This is the handler type taken by both BeginWorkgroupStatsStartWatch and
    /// BeginWorkgroupStatsStopWatch, with a workgroup name and WorkgroupStatsEventArgs as its
    /// parameters.
    /// </summary>
    public delegate void WorkgroupStatsEventDelegate(string workgrop, WorkgroupStatsEventArgs args);

    public interface IQueue
    {
        /// <summary>
        /// The params array lets callers name the attributes to track inline, or name none.
        /// </summary>
        bool QueueStartWatch(
            IQueueWatchCallback p_Callback,
            string p_ScopedQueueName,
            params string[] p_AttributeNames);
        bool QueueStopWatch(
            IQueueWatchCallback p_Callback,
            string p_ScopedQueueName);
        bool QueueGetContents(
            string       p_ScopedQueueName,
            out Interaction[] p_Interactions);

        event QueueLostRightsEvent QueueLostRights;

        // Workgroup statistics
        IAsyncResult BeginWorkgroupStatsStartWatch(string workgroup, WorkgroupStatsEventDelegate method, AsyncCallback asyncallback, object state);
        bool EndWorkgroupStatsStartWatch(IAsyncResult result);
        IAsyncResult BeginWorkgroupStatsStopWatch(string workgroup, WorkgroupStatsEventDelegate method, AsyncCallback asyncallback, object state);
        bool EndWorkgroupStatsStopWatch(IAsyncResult result);

        // Agent workgroup statistics
        IAsyncResult BeginGetAgentWorkgroupStats(string workgroup, AsyncCallback asyncallback, object state);
        bool EndGetAgentWorkgroupStats(out AgentWorkgroupStats agentWorkgroupStats, IAsyncResult result);

        /// <summary>
        /// The method is marked Obsolete, so calls to it compile with a warning that points callers
        /// to MemberWorkgroupWatcher.
        /// </summary>
        [Obsolete("Use MemberWorkgroupWatcher instead.")]
        IAsyncResult BeginWatchAgentWorkgroupActivation(string user, bool on, AgentActivationEventDelegate method, AsyncCallback asyncallback, object state);
        bool EndWatchAgentWorkgroupActivation(IAsyncResult result);

        IAsyncResult BeginWorkgroupActivateSelf(string[] workgroups, bool[] active, AsyncCallback asyncallback, object state);
        bool EndWorkgroupActivateSelf(IAsyncResult result);
        bool QueueSetAlerting(string p_ScopedQueueName, bool on, bool silentAlerting);
    }

    public interface IQueueWatchCallback
    {
        /// <summary>
        /// Additions receive attribute names, while modifications receive only the changed ones.
        /// </summary>
        void InteractionAdded(
            Interaction p_Interaction,
            string p_ScopedQueueName,
            string[] p_AttributeNames);
        void InteractionRemoved(
            Interaction p_Interaction,
            string p_ScopedQueueName);
        void InteractionModified(
            Interaction   p_Interaction,
            string        p_ScopedQueueName,
            string[]      p_ChangedAttributeNames);
        /// <summary>
        /// Each conference item callback identifies the queued interaction, the conference
        /// interaction and the numeric conference ID.
        /// </summary>
        void ConferenceItemAdded(
            Interaction   p_Interaction,
            string        p_ScopedQueueName,
            Interaction   p_ConferenceInteraction,
            int           p_ConferenceID);
        void ConferenceItemRemoved(
            Interaction   p_Interaction,
            string        p_ScopedQueueName,
            Interaction   p_ConferenceInteraction,
            int           p_ConferenceID);
        void ConferenceItemModified(
            Interaction   p_Interaction,
            string        p_ScopedQueueName,
            Interaction   p_ConferenceInteraction,
            int           p_ConferenceID,
            string[]      p_ChangedAttributeNames);
        /// <summary>
        /// Lost rights on a queue reach watchers here and also through the IQueue QueueLostRights
        /// event, and both carry only the scoped queue name.
        /// </summary>
        void QueueLostRights(
            string p_ScopedQueueName);
    }
}
