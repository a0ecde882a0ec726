// Stand-in for the Outlook interop assembly (Outlook9): Outlook's mail store, a tree of folders and items loaded
// from an XML data file (PELMEDEX_OUTLOOK_DATA, else OutlookData.xml beside this assembly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Outlook9
{
	internal class MailStore
	{
		internal readonly string StoreID;
		internal readonly string Version;
		/// <summary>Set by the application: an item's Display reports its new inspector here.</summary>
		internal System.Action<Inspector> InspectorOpened;
		/// <summary>Set by the application: a control of Outlook's own thread (the one that started it), where its windows open.</summary>
		internal System.Windows.Forms.Control UiThread;
		internal readonly List<MAPIFolder> TopFolders = new List<MAPIFolder>();
		internal readonly Dictionary<string, MAPIFolder> Defaults = new Dictionary<string, MAPIFolder>();
		private int m_nextId;

		internal MailStore(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			StoreID = doc.DocumentElement.GetAttribute("StoreID");
			Version = doc.DocumentElement.HasAttribute("OutlookVersion") ? doc.DocumentElement.GetAttribute("OutlookVersion") : "12.0.0.6211";
			foreach (XmlNode n in doc.DocumentElement.ChildNodes)
				if (n.Name == "Folder") TopFolders.Add(LoadFolder((XmlElement)n, this));
		}

		internal static string DefaultPath()
		{
			string p = Environment.GetEnvironmentVariable("PELMEDEX_OUTLOOK_DATA");
			return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetDirectoryName(typeof(MailStore).Assembly.Location), "OutlookData.xml") : p;
		}

		internal string NewEntryID() { return StoreID + "-" + (++m_nextId).ToString("D6"); }

		private MAPIFolder LoadFolder(XmlElement e, object parent)
		{
			OlItemType type = (OlItemType)Enum.Parse(typeof(OlItemType), e.GetAttribute("DefaultItemType"));
			MAPIFolder f = new MAPIFolder(this, e.GetAttribute("Name"), type, parent);
			if (e.HasAttribute("Default")) Defaults[e.GetAttribute("Default")] = f;
			foreach (XmlNode n in e.ChildNodes)
			{
				XmlElement c = n as XmlElement;
				if (c == null) continue;
				if (c.Name == "Folder") f.Folders.Append(LoadFolder(c, f));
				else if (c.Name == "Contact")
				{
					ContactItem ci = new ContactItem(this);
					foreach (XmlAttribute a in c.Attributes) ci.SetField(a.Name, a.Value);
					f.Items.Append(ci);
				}
				else if (c.Name == "Journal")
				{
					JournalItem ji = new JournalItem(this);
					ji.Subject = c.GetAttribute("Subject"); ji.Type = c.GetAttribute("Type");
					f.Items.Append(ji);
				}
			}
			return f;
		}

		internal MAPIFolder FindFolder(string entryID, IEnumerable<MAPIFolder> folders)
		{
			foreach (MAPIFolder f in folders)
			{
				if (f.EntryID == entryID) return f;
				MAPIFolder sub = FindFolder(entryID, f.Folders.List);
				if (sub != null) return sub;
			}
			return null;
		}
	}
}
