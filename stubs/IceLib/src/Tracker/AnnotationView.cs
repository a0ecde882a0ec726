// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a note on a tracker interaction as listed, with the user who wrote it.
namespace PELMEDEX.IceLib.Tracker
{
    public class AnnotationView
    {
        public long? AnnotationId { get; set; }
        public string ICUserId { get; set; }
        public string IndividualId { get; set; }
        public bool? IsPrivate { get; set; }
        public string Text { get; set; }
        public int Version { get; set; }
    }
}
