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

        /// <summary>Whether the session's user may add contacts: not to the company (Shared) directory, and to an owned directory only its owner.</summary>
        public bool CanCreateEntry() { return Metadata.Category != DirectoryMetadataCategory.Shared && (string.IsNullOrEmpty(Metadata.Owner) || Metadata.IsOwner(Manager.Session.UserId)); }
        /// <summary>Whether the user may change the contact: where it may add contacts, as the contact's owner, or when the owner allows updates.</summary>
        public bool CanUpdateEntry(ContactEntry entry) { return entry != null && (CanCreateEntry() || entry.IsOwner(Manager.Session.UserId) || (entry.AccessRights & ContactAccessRights.Update) != 0); }
        public bool CanDeleteEntry(ContactEntry entry) { return entry != null && (CanCreateEntry() || entry.IsOwner(Manager.Session.UserId) || (entry.AccessRights & ContactAccessRights.Delete) != 0); }
        public bool CanUpdatePrimaryNumberDesignation(ContactEntry entry) { return CanUpdateEntry(entry); }

        /// <summary>Adds the contact to the server's directory (the session's user becomes its owner), then reloads the watched page.</summary>
        public void CreateContactEntryAsync(EditableContactEntry entry, AsyncCompletedEventHandler completed, object userState)
        {
            ServerContact c = entry.ToServerContact();
            if (!c.Fields.ContainsKey("Owner")) c.Fields["Owner"] = Manager.Session.UserId;
            Async(() => { Check(CanCreateEntry()); c.Id = string.Empty; StandInServer.Instance.UpdateContacts(Metadata.Id, new[] { c }); Reload(); }, completed, userState);
        }

        public void UpdateContactEntryAsync(EditableContactEntry entry, AsyncCompletedEventHandler completed, object userState)
        {
            Async(() => { Check(CanUpdateEntry(Find(entry.EntryId))); StandInServer.Instance.UpdateContacts(Metadata.Id, new[] { entry.ToServerContact() }); Reload(); }, completed, userState);
        }

        public void DeleteContactEntryAsync(string entryId, AsyncCompletedEventHandler completed, object userState)
        {
            Async(() => { Check(CanDeleteEntry(Find(entryId))); StandInServer.Instance.DeleteContacts(Metadata.Id, new[] { entryId }); Reload(); }, completed, userState);
        }

        /// <summary>Adds to another directory (a speed-dial page) a link to one of this directory's contacts: a copy that remembers its source and dials the given number.</summary>
        public void CreateSpeedDialLinkAsync(DirectoryMetadata target, ContactEntry source, ContactPrimaryNumberDesignation number, AsyncCompletedEventHandler completed, object userState)
        {
            ServerContact c = new EditableContactEntry(source).ToServerContact();
            c.Id = string.Empty; c.Fields["PrimaryNumberDesignation"] = number.ToString();
            c.Fields["LinkDirectory"] = Metadata.Id; c.Fields["LinkEntryId"] = source.EntryId; c.Fields["Owner"] = Manager.Session.UserId;
            Async(() => { Check(new ContactDirectory(Manager, target).CanCreateEntry()); StandInServer.Instance.UpdateContacts(target.Id, new[] { c }); Reload(); }, completed, userState);
        }

        /// <summary>Sets which of a speed-dial link's numbers is its default.</summary>
        public void UpdateSpeedDialLinkAsync(ContactEntry entry, ContactPrimaryNumberDesignation number, AsyncCompletedEventHandler completed, object userState)
        {
            Async(() =>
            {
                Check(CanUpdatePrimaryNumberDesignation(Find(entry.EntryId)));
                ServerContact c = new EditableContactEntry(Find(entry.EntryId)).ToServerContact();
                c.Fields["PrimaryNumberDesignation"] = number.ToString();
                StandInServer.Instance.UpdateContacts(Metadata.Id, new[] { c }); Reload();
            }, completed, userState);
        }

        /// <summary>Reads the watched page again from the server.</summary>
        public void RefreshContactsAsync(AsyncCompletedEventHandler completed, object userState) { Async(Reload, completed, userState); }

        /// <summary>Raised (on a worker thread) after the watched page was read again.</summary>
        public event EventHandler ContactsChanged;

        private void Reload()
        {
            ContactDirectoryWatchSettings settings = m_Settings;
            if (settings == null) return;
            Load(settings);
            EventHandler h = ContactsChanged;
            if (h != null) h(this, EventArgs.Empty);
        }

        private ContactEntry Find(string entryId)
        {
            Manager.Session.CheckSession();
            ServerDirectory d = StandInServer.Instance.FindDirectory(Metadata.Id);
            ServerContact c;
            lock (StandInServer.Instance.SyncRoot) c = d == null ? null : d.Contacts.Find(x => x.Id == entryId);
            if (c == null) throw new IceLibException("Unknown contact '" + entryId + "' in " + Metadata.Id + ".");
            return new ContactEntry(c);
        }

        private static void Check(bool allowed) { if (!allowed) throw new IceLibException("The user may not change this directory's contacts."); }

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
