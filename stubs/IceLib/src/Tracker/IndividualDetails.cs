// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a tracker individual with its addresses and attributes.
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class IndividualDetails
    {
        public Individual Individual { get; set; }
        public ReadOnlyCollection<IndividualAddress> IndividualAddresses { get; set; }
        public ReadOnlyCollection<IndividualInteractionAddress> IndividualInteractionAddresses { get; set; }
        public ReadOnlyCollection<TrackerAttributeView> IndividualTrackerAttributeViews { get; set; }
    }
}
