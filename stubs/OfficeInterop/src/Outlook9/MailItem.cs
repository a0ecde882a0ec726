// Stand-in for the Outlook interop assembly (Outlook9): a mail item.
namespace Outlook9
{
	public class MailItem : OutlookItem
	{
		internal MailItem(MailStore store) : base(store) { }
		public string Subject { get { return GetField("Subject"); } set { SetField("Subject", value); } }
	}
}
