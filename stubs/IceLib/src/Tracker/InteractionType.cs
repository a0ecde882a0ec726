// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the kind of a tracker interaction, as numbered in its records.
namespace PELMEDEX.IceLib.Tracker
{
    public enum InteractionType
    {
        Call = 0,
        Chat = 1,
        Email = 2,
        Fax = 3,
        Generic = 4
    }
}
