// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the notes and forward number a user last set with one status.
namespace PELMEDEX.IceLib.People
{
    public class UserStatusPreviousInfo
    {
        /// <summary>Server setting holding the previous info of a status (value: notes, newline, forward number).</summary>
        internal const string SettingPrefix = "PreviousStatusInfo.";

        public string StatusId { get; set; }
        public string Notes { get; set; }
        public string ForwardNumber { get; set; }

        public override string ToString() { return StatusId + " notes='" + Notes + "' forward='" + ForwardNumber + "'"; }
    }
}
