// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a tracker organization with its addresses, attributes and locations.
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class OrganizationDetails
    {
        public Organization Organization { get; set; }
        public ReadOnlyCollection<OrganizationAddress> OrganizationAddresses { get; set; }
        public ReadOnlyCollection<OrganizationInteractionAddress> OrganizationInteractionAddresses { get; set; }
        public ReadOnlyCollection<TrackerAttributeView> OrganizationTrackerAttributeViews { get; set; }
        public ReadOnlyCollection<LocationView> LocationViews { get; set; }
    }
}
