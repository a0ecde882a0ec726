// Stand-in for the vendor client SDK (PELMEDEX.IceLib): access to people (statuses, directory lookups) of one session (one manager per session).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class PeopleManager
    {
        private static readonly ConditionalWeakTable<Session, PeopleManager> s_Managers = new ConditionalWeakTable<Session, PeopleManager>();

        private PeopleManager(Session session) { Session = session; }

        public Session Session { get; private set; }

        public static PeopleManager GetInstance(Session session)
        {
            return s_Managers.GetValue(session, s => new PeopleManager(s));
        }

        /// <summary>Searches the server's users, workgroups and stations of the given types whose name, first or last name (from the
        /// company directory contact with the same extension), id or extension matches <paramref name="value"/>; at most
        /// <paramref name="maxEntries"/> entries (0: all), sorted by display name.</summary>
        public void GetLookupEntriesAsync(IEnumerable<LookupEntryType> types, LookupEntryProperty[] properties, LookupComparisonType comparison, string value,
            int maxEntries, EventHandler<GetLookupEntriesCompletedEventArgs> completed, object userState)
        {
            List<LookupEntryType> kinds = new List<LookupEntryType>(types);
            ThreadPool.QueueUserWorkItem(delegate
            {
                LookupEntriesDetails details = null;
                Exception error = null;
                try
                {
                    Session.CheckSession();
                    List<LookupEntry> found = Lookup(kinds, comparison, value ?? string.Empty).OrderBy(x => x.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
                    bool more = maxEntries > 0 && found.Count > maxEntries;
                    details = new LookupEntriesDetails(more ? found.GetRange(0, maxEntries) : found, more);
                }
                catch (Exception e) { error = e; }
                completed?.Invoke(this, new GetLookupEntriesCompletedEventArgs(details, error, userState));
            });
        }

        private static IEnumerable<LookupEntry> Lookup(List<LookupEntryType> kinds, LookupComparisonType comparison, string value)
        {
            Func<string, bool> match = s => !string.IsNullOrEmpty(s) && (comparison == LookupComparisonType.Exact ? string.Equals(s, value, StringComparison.CurrentCultureIgnoreCase)
                : comparison == LookupComparisonType.StartsWith ? s.StartsWith(value, StringComparison.CurrentCultureIgnoreCase)
                : s.IndexOf(value, StringComparison.CurrentCultureIgnoreCase) >= 0);
            StandInServer server = StandInServer.Instance;
            List<LookupEntry> found = new List<LookupEntry>();
            lock (server.SyncRoot)
            {
                if (kinds.Contains(LookupEntryType.User))
                    foreach (ServerUser u in server.Data.Users)
                    {
                        ServerContact c = server.Data.Directories.SelectMany(d => d.Contacts).FirstOrDefault(x => u.Extension.Length > 0 && x["Extension"] == u.Extension);
                        string[] names = u.DisplayName.Split(new[] { ' ' }, 2);
                        LookupEntry e = new LookupEntry(LookupEntryType.User, u.Id, u.DisplayName, u.Extension)
                        {
                            FirstName = c != null ? c["FirstName"] : names[0], LastName = c != null ? c["LastName"] : (names.Length > 1 ? names[1] : string.Empty),
                            Department = c != null ? c["Department"] : string.Empty, StatusUri = u.Id
                        };
                        if (match(e.DisplayName) || match(e.FirstName) || match(e.LastName) || match(u.Id) || match(e.Extension)) found.Add(e);
                    }
                if (kinds.Contains(LookupEntryType.Workgroup))
                    found.AddRange(server.Data.Workgroups.Where(w => match(w.Id) || match(w.Extension)).Select(w => new LookupEntry(LookupEntryType.Workgroup, w.Id, w.Id, w.Extension)));
                foreach (ServerStation s in server.Data.Stations)
                {
                    LookupEntryType type = string.Equals(s.Type, "StandAlonePhone", StringComparison.OrdinalIgnoreCase) ? LookupEntryType.StandAlonePhone : LookupEntryType.Station;
                    if (kinds.Contains(type) && (match(s.Id) || match(s.Extension))) found.Add(new LookupEntry(type, s.Id, s.Id, s.Extension));
                }
            }
            return found;
        }
    }
}
