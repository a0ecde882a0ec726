// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a tracker interaction with the notes the user may see.
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class InteractionDetails
    {
        public InteractionSegment InteractionSegment { get; set; }
        public ReadOnlyCollection<AnnotationView> AnnotationViews { get; set; }
    }
}
