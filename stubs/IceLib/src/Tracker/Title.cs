// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a form of address (Mr., Dr., …).
namespace PELMEDEX.IceLib.Tracker
{
    public class Title
    {
        public long? Id { get; set; }
        public string Name { get; set; }
    }
}
