// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the response libraries of the server (<Responses> of the data file:
// <Document id name> with <Node> folders and <Item type="Message|Url|File" name value>, and the interaction's own
// <Message>/<Url>/<File> items) and the user's own library (kept as the user's server file Responses.xml).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class ResponseManager
    {
        private const string UserFile = "Responses.xml";
        private readonly PeopleManager m_People;
        private bool m_Watching;
        private List<ResponseDocument> m_ServerDocuments = new List<ResponseDocument>();
        private List<ResponseItem> m_Messages = new List<ResponseItem>(), m_Urls = new List<ResponseItem>(), m_Files = new List<ResponseItem>();

        public ResponseManager(PeopleManager peopleManager) { m_People = peopleManager; }

        public event EventHandler<ResponseChangedEventArgs> ResponseAdded;
        public event EventHandler<ResponseChangedEventArgs> ResponseChanged;
        public event EventHandler<ResponseChangedEventArgs> ResponseDeleted;

        public EditableResponseDocument UserDocument { get; private set; }
        public ReadOnlyCollection<ResponseDocument> ServerDocuments { get { return m_ServerDocuments.AsReadOnly(); } }
        public ReadOnlyCollection<ResponseItem> InteractionMessages { get { return m_Messages.AsReadOnly(); } }
        public ReadOnlyCollection<ResponseItem> InteractionUrls { get { return m_Urls.AsReadOnly(); } }
        public ReadOnlyCollection<ResponseItem> InteractionFiles { get { return m_Files.AsReadOnly(); } }
        /// <summary>Whether the libraries start collapsed (collapsed="true" on the server's Responses).</summary>
        public bool InitCollapsed { get; private set; }

        public bool IsWatching() { return m_Watching; }

        public void StartWatching()
        {
            m_People.Session.CheckSession();
            if (!m_Watching) StandInServer.Instance.Changed += OnServerChanged;
            m_Watching = true;
        }

        public void StopWatching()
        {
            StandInServer.Instance.Changed -= OnServerChanged;
            m_Watching = false;
        }

        public void GetAvailableResponses()
        {
            m_People.Session.CheckSession();
            LoadServer(StandInServer.Instance.Data.Responses);
            EditableResponseDocument user = new EditableResponseDocument();
            XElement saved = null;
            try { saved = XElement.Parse(Encoding.UTF8.GetString(StandInServer.Instance.GetFile(m_People.Session.UserId, UserFile))); }
            catch (IceLibException) { }
            user.Load(saved ?? new XElement("Document", new XAttribute("name", m_People.Session.UserId)), true);
            UserDocument = user;
        }

        public void GetAvailableResponsesAsync(AsyncCompletedEventHandler completed, object userState) { Async(GetAvailableResponses, completed, userState); }

        public void SaveUserDocumentAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Async(() =>
            {
                m_People.Session.CheckSession();
                StandInServer.Instance.PutFile(m_People.Session.UserId, UserFile, Encoding.UTF8.GetBytes(UserDocument.ToXml("Document").ToString()));
            }, completed, userState);
        }

        private void LoadServer(XElement responses)
        {
            lock (StandInServer.Instance.SyncRoot)
            {
                m_ServerDocuments = new List<ResponseDocument>();
                m_Messages = new List<ResponseItem>(); m_Urls = new List<ResponseItem>(); m_Files = new List<ResponseItem>();
                if (responses == null) return;
                InitCollapsed = (bool?)responses.Attribute("collapsed") ?? false;
                foreach (XElement e in responses.Elements("Document")) { ResponseDocument d = new ResponseDocument(); d.Load(e, false); m_ServerDocuments.Add(d); }
                foreach (XElement e in responses.Elements())
                    if (e.Name == "Message") m_Messages.Add(ResponseItem.From(e, false));
                    else if (e.Name == "Url") m_Urls.Add(ResponseItem.From(e, false));
                    else if (e.Name == "File") m_Files.Add(ResponseItem.From(e, false));
            }
        }

        /// <summary>The server's libraries changed: raises added, changed and deleted for documents (by id, else name) and interaction items.</summary>
        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            if (e.Change != ServerChange.ResponsesChanged) return;
            List<ResponseDocument> oldDocs = m_ServerDocuments;
            List<ResponseItem> oldItems = m_Messages.Concat(m_Urls).Concat(m_Files).ToList();
            LoadServer(e.Item as XElement);
            Func<ResponseDocument, ResponseDocument, bool> same = (a, b) => a.Id != Guid.Empty ? a.Id == b.Id : a.Name == b.Name;
            foreach (ResponseDocument d in m_ServerDocuments)
                Raise(oldDocs.Any(o => same(o, d)) ? ResponseChanged : ResponseAdded, new ResponseChangedEventArgs(ChangedResponseType.AllUserResponses, d, null, null));
            foreach (ResponseDocument d in oldDocs.Where(o => !m_ServerDocuments.Any(n => same(o, n))))
                Raise(ResponseDeleted, new ResponseChangedEventArgs(ChangedResponseType.AllUserResponses, d, null, null));
            Func<ResponseItem, ResponseItem, bool> sameItem = (a, b) => a.ResponseItemType == b.ResponseItemType && a.Name == b.Name && a.Value == b.Value;
            List<ResponseItem> items = m_Messages.Concat(m_Urls).Concat(m_Files).ToList();
            foreach (ResponseItem i in items.Where(n => !oldItems.Any(o => sameItem(o, n))))
                Raise(ResponseAdded, new ResponseChangedEventArgs(ChangedResponseType.SingleResponse, null, null, i));
            foreach (ResponseItem i in oldItems.Where(o => !items.Any(n => sameItem(o, n))))
                Raise(ResponseDeleted, new ResponseChangedEventArgs(ChangedResponseType.SingleResponse, null, null, i));
        }

        private void Raise(EventHandler<ResponseChangedEventArgs> handler, ResponseChangedEventArgs e)
        {
            if (handler != null) handler(this, e);
        }

        private void Async(Action work, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { work(); } catch (Exception x) { error = x; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
