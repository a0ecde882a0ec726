// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a tracker location with its addresses and attributes.
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class LocationDetails
    {
        public Location Location { get; set; }
        public ReadOnlyCollection<LocationAddress> LocationAddresses { get; set; }
        public ReadOnlyCollection<LocationInteractionAddress> LocationInteractionAddresses { get; set; }
        public ReadOnlyCollection<TrackerAttributeView> LocationTrackerAttributeViews { get; set; }
    }
}
