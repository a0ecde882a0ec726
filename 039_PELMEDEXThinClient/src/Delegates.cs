namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Handler for agent activation events.
    /// </summary>
    public delegate void AgentActivationEventDelegate(object sender, AgentActivationEventArgs args);

    /// <summary>
    /// Handler for agent workgroup statistics events.
    /// </summary>
    public delegate void AgentWorkgroupStatsEventDelegate(string workgroup, AgentWorkgroupStatsEventArgs args);

    /// <summary>
    /// Handler for interactions that were auto answered.
    /// </summary>
    public delegate void AutoAnsweredInteractionDelegate(object sender, AutoAnswerEventArgs args);

    /// <summary>
    /// Handler raised before an action is performed.
    /// </summary>
    public delegate void BeforeActionEventHandler(object p_Sender, BeforeActionEventArgs p_Args);

    /// <summary>
    /// Handler for a new call history item.
    /// </summary>
    public delegate void CallHistoryItemAddedEvent(CallHistoryInfo p_HistoryItem);

    /// <summary>
    /// Handler raised when a call has been made.
    /// </summary>
    public delegate void CallMadeEventHandler(object p_Sender, CallMadeEventArgs p_Args);

    /// <summary>
    /// Handler for a deleted client memo.
    /// </summary>
    public delegate void ClientMemoDeletedEvent(string MsgName);

    /// <summary>
    /// Handler for a new client memo.
    /// </summary>
    public delegate void ClientMemoEvent(ClientMemoStruct memo);
}
