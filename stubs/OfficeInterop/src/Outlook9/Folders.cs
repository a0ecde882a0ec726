// Stand-in for the Outlook interop assembly (Outlook9): the sub-folders of a folder (1-based, as in Outlook).
using System.Collections;
using System.Collections.Generic;

namespace Outlook9
{
	public class Folders : IEnumerable
	{
		internal readonly List<MAPIFolder> List = new List<MAPIFolder>();
		internal MailStore Store;
		internal object Owner;
		internal void Append(MAPIFolder f) { List.Add(f); }
		public int Count { get { return List.Count; } }
		/// <summary>By 1-based index or by folder name.</summary>
		public MAPIFolder Item(object Index)
		{
			if (Index is string)
			{
				foreach (MAPIFolder f in List) if (f.Name == (string)Index) return f;
				return null;
			}
			return List[System.Convert.ToInt32(Index) - 1];
		}
		/// <summary>Creates a sub-folder (its items of the type that the default-folder kind holds).</summary>
		public MAPIFolder Add(string Name, object Type = null)
		{
			OlItemType t = OlItemType.olMailItem;
			if (Type is OlDefaultFolders && (OlDefaultFolders)Type == OlDefaultFolders.olFolderContacts) t = OlItemType.olContactItem;
			if (Type is OlDefaultFolders && (OlDefaultFolders)Type == OlDefaultFolders.olFolderJournal) t = OlItemType.olJournalItem;
			MAPIFolder f = new MAPIFolder(Store, Name, t, Owner);
			List.Add(f);
			return f;
		}
		/// <summary>Removes the sub-folder at the 1-based index.</summary>
		public void Remove(int Index) { List.RemoveAt(Index - 1); }
		public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
	}
}
