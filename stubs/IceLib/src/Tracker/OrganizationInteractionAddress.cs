// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a phone number, e-mail address or the like of a tracker organization.
namespace PELMEDEX.IceLib.Tracker
{
    public class OrganizationInteractionAddress
    {
        public long? InteractionAddressInstanceId { get; set; }
        public string OrganizationId { get; set; }
        public long? InteractionAddressTypeId { get; set; }
        public long? InteractionAddressSubtypeId { get; set; }
        public string Value { get; set; }
        public bool? IsDefault { get; set; }
        public bool? IsDefaultInteractionAddressForIndividual { get; set; }
        public bool? IsDefaultInteractionAddressForLocation { get; set; }
    }
}
