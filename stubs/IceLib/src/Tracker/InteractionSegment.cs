// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the tracker record of one interaction.
namespace PELMEDEX.IceLib.Tracker
{
    public class InteractionSegment
    {
        public string Id { get; set; }
    }
}
