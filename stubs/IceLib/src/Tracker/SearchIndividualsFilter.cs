// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what a search of tracker individuals looks for (empty fields: any;
// text fields match the start of the value, case-insensitive).
namespace PELMEDEX.IceLib.Tracker
{
    public class SearchIndividualsFilter
    {
        public ActiveType Active { get; set; }
        public PrivateType Private { get; set; }
        public string ApplicationId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Department { get; set; }
        public string ICUser { get; set; }
        public long? IndividualTypeId { get; set; }
        public string InteractionAddress { get; set; }
        public string OrganizationName { get; set; }
        public string LocationName { get; set; }
        public string OwnerId { get; set; }
        public long? SiteId { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string TrackerAttributeName { get; set; }
        public string TrackerAttributeValue { get; set; }

        public override string ToString()
        {
            return string.Format("FirstName={0};LastName={1};InteractionAddress={2};OrganizationName={3};Active={4};Private={5}", FirstName, LastName, InteractionAddress, OrganizationName, Active, Private);
        }
    }
}
