using PELMEDEX.ThinClient;

namespace PELMEDEX.Integrations
{
	/// <summary>
	/// Implemented by a remote caller (a MarshalByRefObject of its own process) that watches a queue
	/// through <see cref="IRemoteSession.QueueStartWatch"/>: the client calls it back for each change of
	/// the queue and of the user's call-control permissions.
	/// </summary>
	public interface IRemoteQueueWatchEvents
	{
		void OnInteractionAdded(Interaction p_Interaction, string p_ScopedQueueName, string[] p_AttributeNames, InteractionDetails p_Details);
		void OnInteractionModified(Interaction p_Interaction, string p_ScopedQueueName, string[] p_ChangedAttributeNames, InteractionDetails p_Details);
		void OnInteractionRemoved(Interaction p_Interaction, string p_ScopedQueueName);
		void OnConferenceItemAdded(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, InteractionDetails p_Details);
		void OnConferenceItemModified(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, string[] p_ChangedAttributeNames, InteractionDetails p_Details);
		void OnConferenceItemRemoved(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, InteractionDetails p_Details);
		void OnQueueLostRights(string p_ScopedQueueName);

		/// <summary>
		/// The call-control buttons the user may use, as capability bits (disconnect 2, hold 4, …).
		/// </summary>
		void OnQueueVisibilityChange(int p_EnabledButtons);
	}
}
