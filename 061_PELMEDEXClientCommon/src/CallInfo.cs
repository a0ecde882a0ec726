namespace PELMEDEX.Client.Common
{
    /// <summary>The soft phone's call: its id (caller id) and state.</summary>
    public class CallInfo
    {
        public CallInfo(string callId, CallState callState) { CallId = callId; CallState = callState; }
        public string CallId { get; private set; }
        public CallState CallState { get; private set; }
    }
}
