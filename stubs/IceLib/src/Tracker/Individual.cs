// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a person known to the tracker.
namespace PELMEDEX.IceLib.Tracker
{
    public class Individual
    {
        public string IndividualId { get; set; }
        public long? IndividualTypeId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public bool? IsPrivate { get; set; }
    }
}
