// Stand-in for the vendor client SDK (PELMEDEX.IceLib): which segments of an interaction a search takes.
namespace PELMEDEX.IceLib.Tracker
{
    public enum SegmentTypes { Any, First, Last }
}
