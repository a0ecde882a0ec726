// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the organization part of a reverse-whitepages match.
namespace PELMEDEX.IceLib.Tracker
{
    public class ReverseWhitepagesOrganizationInfo
    {
        public string OrganizationId { get; set; }
    }
}
