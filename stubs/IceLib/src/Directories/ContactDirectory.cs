// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactDirectory.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Directories
{
    /// <summary>The watched page of a server directory's contacts.</summary>
    public class ContactDirectory
    {
        private ContactDirectoryWatchSettings m_Settings;
        private ReadOnlyCollection<ContactEntry> m_Page;

        public ContactDirectory(DirectoriesManager manager, DirectoryMetadata metadata) { Manager = manager; Metadata = metadata; }
        public DirectoriesManager Manager { get; private set; }
        public DirectoryMetadata Metadata { get; private set; }
        /// <summary>How many contacts pass the filter.</summary>
        public int FilteredCount { get; private set; }

        public bool IsWatching() { return m_Settings != null; }

        public void StartWatchingAsync(ContactDirectoryWatchSettings settings, AsyncCompletedEventHandler completed, object userState) { Async(() => Load(settings), completed, userState); }
        public void ChangeWatchedAsync(ContactDirectoryWatchSettings settings, AsyncCompletedEventHandler completed, object userState) { Async(() => Load(settings), completed, userState); }
        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState) { Async(StopWatching, completed, userState); }
        public void StopWatching() { m_Settings = null; m_Page = null; }

        public ReadOnlyCollection<ContactEntry> GetList()
        {
            if (m_Page == null) throw new IceLibException("The directory is not watched.");
            return m_Page;
        }

        private void Load(ContactDirectoryWatchSettings settings)
        {
            Manager.Session.CheckSession();
            ServerDirectory d = StandInServer.Instance.FindDirectory(Metadata.Id);
            if (d == null) throw new IceLibException("Unknown directory '" + Metadata.Id + "'.");
            List<ContactEntry> all;
            lock (StandInServer.Instance.SyncRoot) all = d.Contacts.Select(c => new ContactEntry(c)).Where(e => settings.Filters.All(f => f.Matches(e))).ToList();
            IEnumerable<ContactEntry> sorted = all;
            foreach (ContactSortItem s in Enumerable.Reverse(settings.Sorts))
                sorted = s.Direction == ListSortDirection.Ascending ? sorted.OrderBy(e => e.Get(s.Property), StringComparer.OrdinalIgnoreCase) : sorted.OrderByDescending(e => e.Get(s.Property), StringComparer.OrdinalIgnoreCase);
            FilteredCount = all.Count;
            m_Page = sorted.Skip(settings.Index).Take(settings.Count).ToList().AsReadOnly();
            m_Settings = settings;
        }

        private void Async(Action work, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { work(); } catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
