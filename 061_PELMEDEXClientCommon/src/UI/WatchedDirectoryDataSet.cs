using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// A DirectoryDataSet that watches one server directory: its Directory table holds the directory's contacts and follows
    /// the server's changes, and (with IncludeStatus) each contact's user status.
    /// </summary>
    public class WatchedDirectoryDataSet : DirectoryDataSet
    {
        private readonly object m_Sync = new object();
        private Session m_Session;
        private string m_DirectoryName;
        private UserStatusList m_Statuses;
        /// <summary>The thread that asked for the directory (a window's, when a grid shows it): the table changes there.</summary>
        private SynchronizationContext m_Context;

        public ContactDirectory ContactDirectory { get; private set; }
        public DirectoryMetadata DirectoryMetadata { get; private set; }
        /// <summary>Whether the rows carry their users' status (watched while set).</summary>
        public bool IncludeStatus { get; set; }
        public bool HasStatus { get { return IncludeStatus && m_Statuses != null; } }

        public void SetSession(Session session) { m_Session = session; }

        /// <summary>Finds the directory by id or display name and starts watching all its contacts.</summary>
        public void InitializeDirectory(string directoryName)
        {
            m_DirectoryName = directoryName;
            m_Context = SynchronizationContext.Current;
            if (m_Session == null) throw new InvalidOperationException("SetSession must come before InitializeDirectory.");
            DirectoryConfiguration config = new DirectoryConfiguration(DirectoriesManager.GetInstance(m_Session));
            config.StartWatchingAsync(OnConfigurationWatched, config);
        }

        private void OnConfigurationWatched(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null) return;
            DirectoryConfiguration config = (DirectoryConfiguration)e.UserState;
            DirectoryMetadata md = config.GetList().FirstOrDefault(m => m.Id == m_DirectoryName) ?? config.GetList().FirstOrDefault(m => m.DisplayName == m_DirectoryName);
            config.StopWatching();
            if (md == null) return;
            DirectoryMetadata = md;
            ContactDirectory = new ContactDirectory(config.Manager, md);
            ContactDirectory.ContactsChanged += delegate { Post(Fill); };
            ContactDirectory.StartWatchingAsync(new ContactDirectoryWatchSettings(0, int.MaxValue, null, null), delegate(object s, AsyncCompletedEventArgs a) { if (a.Error == null) Post(Fill); }, null);
        }

        private void Post(Action work)
        {
            if (m_Context == null) work(); else m_Context.Post(delegate { work(); }, null);
        }

        /// <summary>Brings the table in line with the watched contacts: new rows added, changed ones updated, gone ones deleted.</summary>
        private void Fill()
        {
            lock (m_Sync)
            {
                List<ContactEntry> entries = ContactDirectory.GetList().ToList();
                if (IncludeStatus) WatchStatuses(entries.Select(c => c.UserId).Where(u => !string.IsNullOrEmpty(u)).Distinct().ToArray());
                HashSet<string> ids = new HashSet<string>(entries.Select(c => c.EntryId));
                foreach (DirectoryRow r in Directory.Rows.Cast<DirectoryRow>().Where(r => !ids.Contains(r.EntryId)).ToList()) r.Delete();
                Directory.AcceptChanges();
                foreach (ContactEntry c in entries)
                {
                    DirectoryRow row = Directory.FindByEntryId(c.EntryId);
                    bool isNew = row == null;
                    if (isNew) { row = Directory.NewDirectoryRow(); row.EntryId = c.EntryId; }
                    UserStatus status = HasStatus && !string.IsNullOrEmpty(c.UserId) && m_Statuses.IsWatching(c.UserId) ? m_Statuses[c.UserId] : null;
                    row.BeginEdit();
                    UpdateDirectoryRow(row, c, status);
                    row.EndEdit();
                    if (isNew) Directory.Rows.Add(row);
                }
            }
        }

        private void WatchStatuses(string[] userIds)
        {
            if (m_Statuses == null)
            {
                m_Statuses = new UserStatusList(PeopleManager.GetInstance(m_Session));
                m_Statuses.WatchedObjectsChanged += OnStatusesChanged;
            }
            if (userIds.All(m_Statuses.IsWatching)) return;
            // The watch starts later: the rows get their statuses once it has (until then they have none).
            m_Statuses.ChangeWatchedUsersAsync(userIds, null, true, delegate(object s, AsyncCompletedEventArgs a) { if (a.Error == null) Post(Fill); }, null);
        }

        private void OnStatusesChanged(object sender, WatchedObjectsEventArgs<UserStatusProperty> e)
        {
            Post(delegate { UpdateStatuses(e); });
        }

        private void UpdateStatuses(WatchedObjectsEventArgs<UserStatusProperty> e)
        {
            if (m_Statuses == null) return;
            lock (m_Sync)
                foreach (DirectoryRow row in Directory.Rows.Cast<DirectoryRow>().Where(r => e.Changed.ContainsKey(r.UserId)).ToList())
                    UpdateDirectoryRow(row, row.ContactEntryObject as ContactEntry, m_Statuses[row.UserId]);
        }

        /// <summary>Writes a contact and its user's status into its row.</summary>
        protected virtual void UpdateDirectoryRow(DirectoryRow row, ContactEntry entry, UserStatus status)
        {
            if (row == null) return;
            row.ContactEntryObject = entry;
            row.DisplayName = entry != null ? entry.DisplayName : string.Empty;
            row.UserId = entry != null ? entry.UserId ?? string.Empty : string.Empty;
            row.UserStatusObject = status;
            row.StatusStatus = status != null && status.StatusMessageDetails != null ? new StatusMessageTextWithImageCellData(status.StatusMessageDetails) : null;
            foreach (string c in DirectoryDataTable.ContactColumns)
            {
                object v = entry == null ? null : typeof(ContactEntry).GetProperty(c).GetValue(entry, null);
                row[c] = v == null ? string.Empty : v.ToString();
            }
            row["StatusNotes"] = status != null ? status.Notes ?? string.Empty : string.Empty;
            row["StatusForwardNumber"] = status != null ? status.ForwardNumber ?? string.Empty : string.Empty;
            row["StatusLoggedIn"] = status != null && status.LoggedIn;
            row["StatusOnPhone"] = status != null && status.OnPhone;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ContactDirectory != null && ContactDirectory.IsWatching()) ContactDirectory.StopWatching();
                if (m_Statuses != null) { m_Statuses.WatchedObjectsChanged -= OnStatusesChanged; m_Statuses.StopWatching(); m_Statuses = null; }
            }
            base.Dispose(disposing);
        }
    }
}
