// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a kind of tracker individual, with the values its records may take.
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class IndividualType
    {
        public long? Id { get; set; }
        public string Name { get; set; }
        public ReadOnlyCollection<string> LegalValues { get; set; }
    }
}
