// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a status message as users see it.
namespace PELMEDEX.IceLib.People
{
    public class StatusMessageDetails
    {
        public string Id { get; set; }
        public string MessageText { get; set; }
        public string IconFileName { get; set; }
        public bool IsDoNotDisturbStatus { get; set; }
        public bool IsForwardStatus { get; set; }
        public bool IsAcdStatus { get; set; }
        public bool IsAfterCallWorkStatus { get; set; }
        public bool IsAllowFollowUpStatus { get; set; }
    }
}
