namespace PELMEDEX.Client.Common
{
    /// <summary>State of the soft phone's call.</summary>
    public enum CallState { Idle, Ringing, Connected, Held, Disconnected }
}
