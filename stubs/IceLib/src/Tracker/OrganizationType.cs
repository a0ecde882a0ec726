// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a kind of organization.
namespace PELMEDEX.IceLib.Tracker
{
    public class OrganizationType
    {
        public long? Id { get; set; }
        public string Name { get; set; }
    }
}
