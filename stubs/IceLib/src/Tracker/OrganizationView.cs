// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an organization as listed by a search.
namespace PELMEDEX.IceLib.Tracker
{
    public class OrganizationView
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
    }
}
