// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a postal address of a tracker location.
namespace PELMEDEX.IceLib.Tracker
{
    public class LocationAddress
    {
        public long? AddressInstanceId { get; set; }
        public string LocationId { get; set; }
        public long? AddressTypeId { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public bool? IsDefault { get; set; }
        public bool? IsDefaultAddressForIndividual { get; set; }
    }
}
