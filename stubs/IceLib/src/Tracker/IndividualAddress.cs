// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a postal address of a tracker individual.
namespace PELMEDEX.IceLib.Tracker
{
    public class IndividualAddress
    {
        public long? AddressInstanceId { get; set; }
        public string IndividualId { get; set; }
        public long? AddressTypeId { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public bool? IsDefault { get; set; }
    }
}
