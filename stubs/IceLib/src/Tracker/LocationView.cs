// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a location as listed with its organization.
namespace PELMEDEX.IceLib.Tracker
{
    public class LocationView
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
    }
}
