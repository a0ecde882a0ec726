// Stand-in for the vendor client SDK (PELMEDEX.IceLib): DirectoryConfiguration.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Directories
{
    /// <summary>The directories the server offers; a data-file Directory's category attribute (Shared, Custom…) gives its kind, Custom when absent.</summary>
    public class DirectoryConfiguration
    {
        private ReadOnlyCollection<DirectoryMetadata> m_List;

        public DirectoryConfiguration(DirectoriesManager manager) { Manager = manager; }
        public DirectoriesManager Manager { get; private set; }

        public bool IsWatching() { return m_List != null; }

        public void StartWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    Manager.Session.CheckSession();
                    StandInServer s = StandInServer.Instance;
                    XElement dirs = XDocument.Load(s.DataFile).Root.Element("Directories");
                    lock (s.SyncRoot)
                        m_List = s.Data.Directories.Select(d =>
                        {
                            XElement e = dirs == null ? null : dirs.Elements("Directory").FirstOrDefault(x => (string)x.Attribute("name") == d.Name);
                            string cat = e == null ? null : (string)e.Attribute("category"); // a speed-dial list (a user's links to contacts) is a ContactDirectory
                            return new DirectoryMetadata(d.Name, d.DisplayName, cat == null ? (d.Owner != null ? DirectoryMetadataCategory.ContactDirectory : DirectoryMetadataCategory.Custom) : (DirectoryMetadataCategory)Enum.Parse(typeof(DirectoryMetadataCategory), cat, true)) { Owner = e == null ? null : (string)e.Attribute("owner"),
                                DisplayType = e != null && (string)e.Attribute("displayType") == "Tracker" ? DirectoryMetadataDisplayType.Tracker : DirectoryMetadataDisplayType.Standard };
                        }).ToList().AsReadOnly();
                }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        public void StopWatching() { m_List = null; }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            StopWatching();
            if (completed != null) ThreadPool.QueueUserWorkItem(delegate { completed(this, new AsyncCompletedEventArgs(null, false, userState)); });
        }

        public ReadOnlyCollection<DirectoryMetadata> GetList()
        {
            if (m_List == null) throw new IceLibException("The directory configuration is not watched.");
            return m_List;
        }
    }
}
