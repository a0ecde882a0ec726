// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an attachment (page image file) of a received fax.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class FaxAttachment
    {
        public FaxAttachment(string id, string name) { Id = id; Name = name; }
        public string Id { get; private set; }
        /// <summary>File name with extension (.tif, .i3f).</summary>
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }
}
