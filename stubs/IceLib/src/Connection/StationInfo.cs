// Stand-in for the vendor client SDK (PELMEDEX.IceLib): details of the station a session is logged on to.
namespace PELMEDEX.IceLib.Connection
{
    public class StationInfo
    {
        public string Id { get; set; }
        public string Extension { get; set; }
        public bool CanBeDialed { get; set; }
        public bool RingAlways { get; set; }
        public string SipAddress { get; set; }
        public string SipUser { get; set; }
        public string SipPassword { get; set; }
        public StationType Type { get; set; }
    }
}
