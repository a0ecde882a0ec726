// Stand-in for the vendor client SDK (PELMEDEX.IceLib): kinds of interaction queue.
namespace PELMEDEX.IceLib.Interactions
{
    public enum QueueType { None, User, Workgroup, Station, System }
}
