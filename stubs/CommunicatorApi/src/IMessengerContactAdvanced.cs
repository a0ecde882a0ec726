// Stand-in for the IM client's COM API (CommunicatorAPI interop): a contact's presence.
namespace CommunicatorAPI
{
    public interface IMessengerContactAdvanced
    {
        bool IsTagged { get; set; }
        /// <summary>The presence array (indexes: computer state, availability, blocked, note, out of office, tool tip,
        /// custom status, device, calendar now, calendar next, next change); a set changes only the slots that are not null.</summary>
        object PresenceProperties { get; set; }
        string FriendlyName { get; }
    }
}
