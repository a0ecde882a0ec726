// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the tracker individual of a server user, with its organization and location.
namespace PELMEDEX.IceLib.Tracker
{
    public class ICUserIndividualInformation
    {
        public string IndividualId { get; set; }
        public string OrganizationId { get; set; }
        public string LocationId { get; set; }
    }
}
