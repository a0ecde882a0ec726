// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a custom attribute that tracker entities may carry, with its allowed values (none: free text).
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class TrackerAttributeType
    {
        public long? Id { get; set; }
        public string Name { get; set; }
        public bool? ShowIfEmpty { get; set; }
        public AppliesToTypes AppliesTo { get; set; }
        public ReadOnlyCollection<string> LegalValues { get; set; }
    }
}
