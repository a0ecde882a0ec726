namespace PELMEDEX.ThinClient 
{
    /// <summary>
    /// Interface defining an object that provides various general events.
    /// </summary>
    public interface IGeneralEvents
    {

        #region Client Memos
        /// <summary>
        /// Fires when a new client memo from a supervisor has been set.
        /// </summary>
        event ClientMemoEvent NewClientMemo;

        /// <summary>
        /// Fires when a client memo is deleted.
        /// </summary>
        event ClientMemoDeletedEvent ClientMemoDeleted;
        #endregion

        #region Voicemail waiting events
        /// <summary>
        /// Watch for changes in the voicemail waiting flag.
        /// </summary>
        /// <param name="p_On">True to start watching, else false.</param>
        /// <returns>True if successful, else false.</returns>
        bool WatchVoicemailWaitingEvents(bool p_On);

        /// <summary>
        /// Fires when the flag indicating the status of voice mail changes.
        /// </summary>
        event VoicemailWaitingChangedEvent VoicemailWaitingChanged;
        #endregion VoicemailWaitingEvents

        #region Call History Update
        /// <summary>
        /// Watch for call history events
        /// </summary>
        /// <param name="p_On">True to start watching, else false</param>
        /// <returns>True if succesful, else false</returns>
        bool WatchCallHistoryEvents(bool p_On);

        /// <summary>
        /// A new history item was received.
        /// </summary>
        event CallHistoryItemAddedEvent CallHistoryItemAdded;
        #endregion Call History Update


        #region Screen Pop From Server
        /// <summary>
        /// Watch for screen pop events
        /// </summary>
        /// <param name="p_On">True to start watching, else false.</param>
        /// <returns>True if successful, else false</returns>
        bool WatchScreenPopEvents(bool p_On);

        /// <summary>
        /// A Screen Pop was received.
        /// </summary>
        event ScreenPopReceivedEvent ScreenPopReceived;
        #endregion
    }
}
