// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a status message users can set.
namespace PELMEDEX.IceLib.Server
{
    public class ServerStatus
    {
        public string Id, Text, Icon;
        public bool IsDoNotDisturb, IsForward, IsAcd, IsAfterCallWork, IsAvailable;
        public override string ToString() { return Id; }
    }
}
