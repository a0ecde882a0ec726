// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a phone number, e-mail address or the like of a tracker location.
namespace PELMEDEX.IceLib.Tracker
{
    public class LocationInteractionAddress
    {
        public long? InteractionAddressInstanceId { get; set; }
        public string LocationId { get; set; }
        public long? InteractionAddressTypeId { get; set; }
        public long? InteractionAddressSubtypeId { get; set; }
        public string Value { get; set; }
        public bool? IsDefault { get; set; }
        public bool? IsDefaultAddressForIndividual { get; set; }
    }
}
