// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an individual as listed by a search.
namespace PELMEDEX.IceLib.Tracker
{
    public class IndividualView
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string InteractionAddressValue { get; set; }
        public string OrganizationName { get; set; }
        public string LocationName { get; set; }
        public string Type { get; set; }
    }
}
