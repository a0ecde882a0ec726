// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a note on a tracker interaction, as sent to the server.
namespace PELMEDEX.IceLib.Tracker
{
    public class Annotation
    {
        public long? Id { get; set; }
        public string InteractionId { get; set; }
        public string IndividualId { get; set; }
        public bool? IsPrivate { get; set; }
        public string Text { get; set; }
        public int Version { get; set; }
    }
}
