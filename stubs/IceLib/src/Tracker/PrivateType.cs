// Stand-in for the vendor client SDK (PELMEDEX.IceLib): which tracker records a search takes by their private flag.
namespace PELMEDEX.IceLib.Tracker
{
    public enum PrivateType { Public, Private, Both }
}
