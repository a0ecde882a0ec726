// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the value of a custom attribute of a tracker entity.
namespace PELMEDEX.IceLib.Tracker
{
    public class TrackerAttribute
    {
        public string TrackerEntityId { get; set; }
        public long? TrackerAttributeTypeId { get; set; }
        public string Value { get; set; }
    }
}
