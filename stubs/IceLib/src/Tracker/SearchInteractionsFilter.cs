// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what a search of tracker interactions looks for.
namespace PELMEDEX.IceLib.Tracker
{
    public class SearchInteractionsFilter
    {
        public string InteractionIdKey { get; set; }
        public string IndividualId { get; set; }
        public SegmentTypes SegmentTypes { get; set; }
    }
}
