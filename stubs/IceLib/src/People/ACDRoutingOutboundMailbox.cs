// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a mailbox a workgroup sends outbound e-mail from ("Name <address>" or an address).
namespace PELMEDEX.IceLib.People
{
    public class ACDRoutingOutboundMailbox
    {
        public ACDRoutingOutboundMailbox(string text)
        {
            int lt = text.IndexOf('<');
            Address = lt < 0 ? text.Trim() : text.Substring(lt + 1).TrimEnd('>', ' ');
            DisplayName = lt <= 0 ? Address : text.Substring(0, lt).Trim();
        }
        /// <param name="name">The mailbox's name (its display name unless the mailbox has one of its own).</param>
        public ACDRoutingOutboundMailbox(string name, string displayName, string address)
        {
            Address = address;
            DisplayName = string.IsNullOrEmpty(displayName) ? name : displayName;
        }
        public string Address { get; private set; }
        public string DisplayName { get; private set; }
    }
}
