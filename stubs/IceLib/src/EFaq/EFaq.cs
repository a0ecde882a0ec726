// Stand-in for the vendor client SDK (PELMEDEX.IceLib.EFaq): e-FAQ (knowledge base) servers, their FAQ topics and question queries,
// answered by the stand-in server from the <EFaq> element of its data file (see Server/ServerEFaq.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.EFaq
{
    public enum EFaqServerProperty { Name, FaqTopics }

    public class EFaqTopic
    {
        internal EFaqTopic(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class EFaqQueryOptions
    {
        /// <summary>Least grade (0-5: share of the question's words an entry holds) of a result.</summary>
        public double MinimumGrade { get; set; }
        /// <summary>Least score (number of the question's words an entry holds) of a result.</summary>
        public double ScoreThreshold { get; set; }
    }

    public class EFaqEntry
    {
        private readonly ServerEFaqEntry m_Entry;
        internal EFaqEntry(ServerEFaqEntry e, double grade, double score) { m_Entry = e; Grade = grade; Score = score; }
        public string Id { get { return m_Entry.Id; } }
        public string QuestionAsPlainText { get { return m_Entry.Question; } }
        public string AnswerAsPlainText { get { return m_Entry.Answer; } }
        public double Grade { get; private set; }
        public double Score { get; private set; }
        /// <summary>Tells the server the answer was used (it counts uses per entry).</summary>
        public void MarkAsUsed() { lock (m_Entry) m_Entry.Uses++; }
    }

    public class EFaqQueryResults
    {
        internal EFaqQueryResults(EFaqServer server, IList<EFaqEntry> entries) { EFaqServer = server; Entries = new ReadOnlyCollection<EFaqEntry>(entries); }
        public EFaqServer EFaqServer { get; private set; }
        public ReadOnlyCollection<EFaqEntry> Entries { get; private set; }
    }

    public class EFaqQueryCompletedEventArgs : AsyncCompletedEventArgs
    {
        public EFaqQueryCompletedEventArgs(EFaqQueryResults results, Exception error, object userState) : base(error, false, userState) { EFaqQueryResults = results; }
        public EFaqQueryResults EFaqQueryResults { get; private set; }
    }

    public class EFaqServer
    {
        internal ServerEFaqServer Data;
        internal EFaqServer(ServerEFaqServer data) { Data = data; FaqTopics = new ReadOnlyCollection<EFaqTopic>(data.Topics.Select(t => new EFaqTopic(t.Name)).ToList()); }
        public string Name { get { return Data.Name; } }
        public ReadOnlyCollection<EFaqTopic> FaqTopics { get; private set; }

        /// <summary>Asks the question in the given topics; the callback gets the entries that meet the options (best first). Completes at once.</summary>
        public void QueryAsync(string question, IEnumerable<EFaqTopic> topics, EFaqQueryOptions options, EventHandler<EFaqQueryCompletedEventArgs> completedCallback, object userState)
        {
            EFaqQueryResults r = null; Exception error = null;
            try
            {
                List<string> names = topics.Select(t => t.Name).ToList();
                r = new EFaqQueryResults(this, ServerEFaq.Query(Data, question, names, options.MinimumGrade, options.ScoreThreshold)
                    .Select(m => new EFaqEntry(m.Item1, m.Item2, m.Item3)).ToList());
            }
            catch (Exception e) { error = e; }
            if (completedCallback != null) completedCallback(this, new EFaqQueryCompletedEventArgs(r, error, userState));
        }
    }

    /// <summary>The e-FAQ servers the session's user sees; watching reports servers added, changed (topics) and removed as the server's data changes.</summary>
    public class EFaqServerList
    {
        private readonly InteractionsManager m_Manager;
        private readonly Dictionary<string, EFaqServer> m_Servers = new Dictionary<string, EFaqServer>(StringComparer.OrdinalIgnoreCase);
        private FileSystemWatcher m_Watcher;

        public EFaqServerList(InteractionsManager manager) { m_Manager = manager; }

        public event EventHandler<ObjectsChangedEventArgs<EFaqServerProperty>> ServersChanged;

        public EFaqServer this[string name] { get { lock (m_Servers) { EFaqServer s; return m_Servers.TryGetValue(name, out s) ? s : null; } } }

        public void StartWatchingAsync(AsyncCompletedEventHandler completedCallback, object userState)
        {
            Exception error = null;
            try
            {
                m_Manager.Session.CheckSession();
                string file = StandInServer.Instance.DataFile;
                m_Watcher = new FileSystemWatcher(Path.GetDirectoryName(file), Path.GetFileName(file));
                m_Watcher.Changed += delegate { try { Refresh(); } catch (IOException) { } catch (System.Xml.XmlException) { } }; // a half-written file: its save raises Changed again
                m_Watcher.EnableRaisingEvents = true;
                Refresh();
            }
            catch (Exception e) { error = e; }
            if (completedCallback != null) completedCallback(this, new AsyncCompletedEventArgs(error, false, userState));
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completedCallback, object userState)
        {
            if (m_Watcher != null) { m_Watcher.Dispose(); m_Watcher = null; }
            if (completedCallback != null) completedCallback(this, new AsyncCompletedEventArgs(null, false, userState));
        }

        /// <summary>Reads the servers again and reports what differs from the last read.</summary>
        internal void Refresh()
        {
            List<ServerEFaqServer> now = ServerEFaq.Load(StandInServer.Instance.DataFile);
            List<string> added = new List<string>(), removed = new List<string>();
            Dictionary<string, ReadOnlyCollection<EFaqServerProperty>> changed = new Dictionary<string, ReadOnlyCollection<EFaqServerProperty>>();
            lock (m_Servers)
            {
                foreach (ServerEFaqServer s in now)
                {
                    EFaqServer old;
                    if (!m_Servers.TryGetValue(s.Name, out old)) added.Add(s.Name);
                    else if (old.Data.TopicKey != s.TopicKey) changed[s.Name] = new ReadOnlyCollection<EFaqServerProperty>(new[] { EFaqServerProperty.FaqTopics });
                    m_Servers[s.Name] = new EFaqServer(s);
                }
                foreach (string n in m_Servers.Keys.Where(k => !now.Exists(s => string.Equals(s.Name, k, StringComparison.OrdinalIgnoreCase))).ToList()) { removed.Add(n); m_Servers.Remove(n); }
            }
            if ((added.Count > 0 || changed.Count > 0 || removed.Count > 0) && ServersChanged != null)
                ServersChanged(this, new ObjectsChangedEventArgs<EFaqServerProperty>(added, changed, removed));
        }
    }
}
