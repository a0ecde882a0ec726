// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a station (phone) defined on the server.
namespace PELMEDEX.IceLib.Server
{
    public class ServerStation
    {
        public string Id, Extension, Type;
        public override string ToString() { return Id + " x" + Extension; }
    }
}
