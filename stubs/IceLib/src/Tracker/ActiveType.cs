// Stand-in for the vendor client SDK (PELMEDEX.IceLib): which tracker records a search takes by their active flag.
namespace PELMEDEX.IceLib.Tracker
{
    public enum ActiveType { Active, Inactive, Both }
}
