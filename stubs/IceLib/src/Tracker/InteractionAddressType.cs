// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a kind of interaction address (phone, e-mail, …).
namespace PELMEDEX.IceLib.Tracker
{
    public class InteractionAddressType
    {
        public long? Id { get; set; }
        public string Name { get; set; }
    }
}
