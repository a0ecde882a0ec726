// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a sub-kind of interaction address (business, mobile, …).
namespace PELMEDEX.IceLib.Tracker
{
    public class InteractionAddressSubtype
    {
        public long? Id { get; set; }
        public string Name { get; set; }
    }
}
