// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what a search of tracker organizations looks for (empty fields: any;
// text fields match the start of the value, case-insensitive).
namespace PELMEDEX.IceLib.Tracker
{
    public class SearchOrganizationsFilter
    {
        public ActiveType Active { get; set; }
        public string ApplicationId { get; set; }
        public string Name { get; set; }
        public long? OrganizationTypeId { get; set; }
        public string InteractionAddress { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string TrackerAttributeName { get; set; }
        public string TrackerAttributeValue { get; set; }

        public override string ToString()
        {
            return string.Format("Name={0};InteractionAddress={1};City={2};Active={3}", Name, InteractionAddress, City, Active);
        }
    }
}
