// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a kind of postal address (business, home, …).
namespace PELMEDEX.IceLib.Tracker
{
    public class AddressType
    {
        public long? Id { get; set; }
        public string Name { get; set; }
    }
}
