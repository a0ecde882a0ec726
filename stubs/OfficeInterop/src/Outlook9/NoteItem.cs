// Stand-in for the Outlook interop assembly (Outlook9): a note (a sticky note item).
namespace Outlook9
{
	public class NoteItem : OutlookItem
	{
		internal NoteItem(MailStore store) : base(store) { }
	}
}
