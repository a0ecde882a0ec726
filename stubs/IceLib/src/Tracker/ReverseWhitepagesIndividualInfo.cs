// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the person part of a reverse-whitepages match.
namespace PELMEDEX.IceLib.Tracker
{
    public class ReverseWhitepagesIndividualInfo
    {
        public string IndividualId { get; set; }
        public long IndividualTypeId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
    }
}
