// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the location part of a reverse-whitepages match.
namespace PELMEDEX.IceLib.Tracker
{
    public class ReverseWhitepagesLocationInfo
    {
        public string LocationId { get; set; }
    }
}
