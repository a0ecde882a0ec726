// Stand-in for the Outlook interop assembly (Outlook9): the MAPI namespace over the mail store.
namespace Outlook9
{
	public class NameSpace
	{
		private readonly MailStore m_store;
		internal NameSpace(MailStore store)
		{
			m_store = store;
			Folders = new Folders();
			foreach (MAPIFolder f in store.TopFolders) { f.Parent = this; Folders.Append(f); }
		}
		public Folders Folders { get; private set; }
		public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore)
		{
			if (EntryIDStore != null && (string)EntryIDStore != m_store.StoreID) return null;
			return m_store.FindFolder(EntryIDFolder, m_store.TopFolders);
		}
		/// <summary>"Inbox", "Contacts" or "Journal": the store's default folder of that kind.</summary>
		public MAPIFolder GetDefaultFolder(string Kind)
		{
			MAPIFolder f;
			return m_store.Defaults.TryGetValue(Kind, out f) ? f : null;
		}
		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
		{
			return GetDefaultFolder(FolderType.ToString().Substring("olFolder".Length));
		}
	}
}
