// Stand-in for the Outlook interop assembly (Outlook9): a journal entry (type, subject, start, linked contacts).
using System;

namespace Outlook9
{
	public class JournalItem : OutlookItem
	{
		internal JournalItem(MailStore store) : base(store) { Links = new Links(); }
		public string Type { get { return GetField("Type"); } set { SetField("Type", value); } }
		public string Subject { get { return GetField("Subject"); } set { SetField("Subject", value); } }
		public DateTime Start { get; set; }
		public Links Links { get; private set; }
	}
}
