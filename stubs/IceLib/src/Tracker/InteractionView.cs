// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a tracker interaction as listed by a search.
namespace PELMEDEX.IceLib.Tracker
{
    public class InteractionView
    {
        /// <summary>The tracker record's id (the server's interaction id key).</summary>
        public string Id { get; set; }
        public string InteractionIdKey { get; set; }
        public string IndividualId { get; set; }
    }
}
