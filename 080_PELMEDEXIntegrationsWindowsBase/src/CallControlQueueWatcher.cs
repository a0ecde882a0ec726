/*
 * Forwards the client's queue callbacks to CallControlBase. Additions, modifications and every
 * conference-item change become InteractionChanged with the details the client sent. Removals
 * become InteractionRemoved, and lost rights and button-visibility changes go to their own
 * handlers. The scoped queue name, the attribute names and the conference arguments are ignored,
 * since the base watches a single queue.
 */
using System;

using PELMEDEX.ThinClient;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// The callback that CallControlBase hands to the client's IRemoteSession.QueueStartWatch: the client
    /// calls it across processes for each change on the user's queue.
    /// </summary>
    internal class CallControlQueueWatcher : MarshalByRefObject, IRemoteQueueWatchEvents
    {
        /// <summary>
        /// The base whose handlers run for each event. These calls arrive on remoting threads, not
        /// on the UI thread.
        /// </summary>
        private CallControlBase m_Base;

        public CallControlQueueWatcher(CallControlBase p_Base)
        {
            m_Base = p_Base;
        }

        /// <summary>
        /// Returning null gives this remoting object an unlimited lease, so the client can keep
        /// calling back for as long as the process runs and the object is not lost when a default
        /// lease expires.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void OnInteractionAdded(Interaction p_Interaction, string p_ScopedQueueName, string[] p_AttributeNames, InteractionDetails p_Details)
        {
            m_Base.InteractionChanged(p_Interaction, p_Details);
        }

        public void OnInteractionModified(Interaction p_Interaction, string p_ScopedQueueName, string[] p_ChangedAttributeNames, InteractionDetails p_Details)
        {
            m_Base.InteractionChanged(p_Interaction, p_Details);
        }

        public void OnInteractionRemoved(Interaction p_Interaction, string p_ScopedQueueName)
        {
            m_Base.InteractionRemoved(p_Interaction);
        }

        public void OnConferenceItemAdded(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, InteractionDetails p_Details)
        {
            m_Base.InteractionChanged(p_Interaction, p_Details);
        }

        public void OnConferenceItemModified(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, string[] p_ChangedAttributeNames, InteractionDetails p_Details)
        {
            m_Base.InteractionChanged(p_Interaction, p_Details);
        }

        public void OnConferenceItemRemoved(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, InteractionDetails p_Details)
        {
            m_Base.InteractionChanged(p_Interaction, p_Details);
        }

        public void OnQueueLostRights(string p_ScopedQueueName)
        {
            m_Base.QueueLostRights();
        }

        public void OnQueueVisibilityChange(int p_EnabledButtons)
        {
            m_Base.VisibilityChanged(p_EnabledButtons);
        }
    }
}
