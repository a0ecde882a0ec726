// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the fax server. "Sending" keeps each envelope in the
// sent-fax list (also written to <data file>.sentfaxes.xml, read back at start) and moves it Queued -> Connecting -> Transmitting (a page a
// step) -> Successful, or Failed when the number has no digit; Updated reports each step. Cover pages, account codes and
// fax settings come from the data file's <Fax> element.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.IceLib.Server
{
    public class ServerFaxes
    {
        private static readonly object s_Lock = new object();
        private static ServerFaxes s_Instance;
        private long m_NextEnvelope = 5000;
        private readonly Timer m_Timer;

        public ServerFaxes(StandInServer server)
        {
            Server = server;
            m_Timer = new Timer(delegate { Step(); });
            Load();
        }

        public static ServerFaxes Instance { get { lock (s_Lock) return s_Instance ?? (s_Instance = new ServerFaxes(StandInServer.Instance)); } }

        public StandInServer Server { get; private set; }
        public List<ServerSentFax> SentFaxes = new List<ServerSentFax>();
        /// <summary>Milliseconds between two steps of a sending fax.</summary>
        public int StepInterval = 1500;
        public event EventHandler<FaxMonitorUpdateEventArgs> Updated;

        public string SentFaxesFile { get { return Path.ChangeExtension(Server.DataFile, ".sentfaxes.xml"); } }

        private XElement FaxElement
        {
            get { return XDocument.Load(Server.DataFile).Root.Element("Fax") ?? new XElement("Fax"); }
        }

        public List<string> CoverPages() { return FaxElement.Elements("CoverPage").Select(e => (string)e.Attribute("name")).ToList(); }

        public List<KeyValuePair<string, string>> AccountCodes()
        {
            return FaxElement.Elements("AccountCode").Select(e => new KeyValuePair<string, string>((string)e.Attribute("id"), (string)e.Attribute("description") ?? "")).ToList();
        }

        /// <summary>The server's fax settings; a user's own "Fax.*" settings win.</summary>
        public Dictionary<string, string> Settings(string userId)
        {
            Dictionary<string, string> d = FaxElement.Elements("Setting").ToDictionary(e => (string)e.Attribute("name"), e => (string)e.Attribute("value"), StringComparer.OrdinalIgnoreCase);
            ServerUser u = Server.FindUser(userId);
            if (u != null) lock (Server.SyncRoot) foreach (KeyValuePair<string, string> s in u.Settings) if (s.Key.StartsWith("Fax.")) d[s.Key.Substring(4)] = s.Value;
            return d;
        }

        /// <summary>Takes every envelope of a fax file for sending; gives their envelope ids.</summary>
        public List<long> Send(string userId, FaxFile file)
        {
            if (file.PageCount == 0) throw new IceLibException("The fax has no pages.");
            if (file.Envelopes.Count == 0) throw new IceLibException("The fax has no recipients.");
            List<ServerSentFax> added = new List<ServerSentFax>();
            lock (SentFaxes)
                foreach (FaxEnvelope e in file.Envelopes)
                {
                    ServerSentFax f = new ServerSentFax { UserId = userId, Envelope = e, PageCount = file.PageCount };
                    f.Status = new FaxStatus { EnvelopeId = ++m_NextEnvelope, RecipientFax = e.Addressee.Fax, RecipientName = e.Addressee.Name, TimeSent = e.TimeSent };
                    bool hold = e.Schedule != null && e.Schedule.Type == FaxDeliveryType.HoldUntil && e.Schedule.Time > DateTime.Now;
                    f.Status.Code = hold ? FaxStatusCode.HoldingForTime : FaxStatusCode.Queued;
                    f.Status.HoldingUntilTime = hold ? e.Schedule.Time : DateTime.MinValue;
                    SentFaxes.Add(f);
                    added.Add(f);
                }
            foreach (ServerSentFax f in added) Raise(f);
            Save();
            m_Timer.Change(StepInterval, StepInterval);
            return added.Select(f => f.Status.EnvelopeId).ToList();
        }

        public ServerSentFax Find(long envelopeId) { lock (SentFaxes) return SentFaxes.Find(f => f.Status.EnvelopeId == envelopeId); }

        /// <summary>Stops a fax that is not finished: it fails as cancelled.</summary>
        public void Cancel(string userId, long envelopeId)
        {
            ServerSentFax f = Find(envelopeId);
            if (f == null || !string.Equals(f.UserId, userId, StringComparison.OrdinalIgnoreCase)) throw new IceLibException("Unknown fax envelope " + envelopeId + ".");
            lock (SentFaxes)
            {
                if (f.Status.Code == FaxStatusCode.Successful || f.Status.Code == FaxStatusCode.Failed) throw new IceLibException("The fax has already completed.");
                f.Status = Next(f.Status, FaxStatusCode.Failed, "Cancelled by " + userId);
            }
            Raise(f);
            Save();
        }

        private static FaxStatus Next(FaxStatus s, FaxStatusCode code, string details)
        {
            return new FaxStatus { EnvelopeId = s.EnvelopeId, RecipientFax = s.RecipientFax, RecipientName = s.RecipientName, TimeSent = s.TimeSent, PagesTransmitted = s.PagesTransmitted, Code = code, Details = details, HoldingUntilTime = s.HoldingUntilTime };
        }

        private void Step()
        {
            List<ServerSentFax> changed = new List<ServerSentFax>();
            lock (SentFaxes)
                foreach (ServerSentFax f in SentFaxes)
                {
                    FaxStatus s = f.Status;
                    switch (s.Code)
                    {
                        case FaxStatusCode.HoldingForTime: if (DateTime.Now >= s.HoldingUntilTime) f.Status = Next(s, FaxStatusCode.Queued, ""); break;
                        case FaxStatusCode.Queued: f.Status = Next(s, FaxStatusCode.ConnectToFaxMachine, "Dialing " + s.RecipientFax); break;
                        case FaxStatusCode.ConnectToFaxMachine:
                            f.Status = s.RecipientFax.Any(char.IsDigit) ? Next(s, FaxStatusCode.Transmitting, "") : Next(s, FaxStatusCode.Failed, "Invalid fax number '" + s.RecipientFax + "'");
                            break;
                        case FaxStatusCode.Transmitting:
                            f.Status = Next(s, FaxStatusCode.Transmitting, "");
                            if (++f.Status.PagesTransmitted >= f.PageCount) f.Status.Code = FaxStatusCode.Successful;
                            break;
                        default: continue;
                    }
                    if (f.Status != s) changed.Add(f);
                }
            foreach (ServerSentFax f in changed) Raise(f);
            if (changed.Count > 0) Save();
            lock (SentFaxes)
                if (!SentFaxes.Exists(f => f.Status.Code != FaxStatusCode.Successful && f.Status.Code != FaxStatusCode.Failed)) m_Timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void Raise(ServerSentFax f)
        {
            EventHandler<FaxMonitorUpdateEventArgs> h = Updated;
            if (h != null) h(f, new FaxMonitorUpdateEventArgs(f.Status));
        }

        /// <summary>Takes back what an earlier process sent (and goes on with the unfinished); ids go on from the last.</summary>
        private void Load()
        {
            if (!File.Exists(SentFaxesFile)) return;
            try
            {
                foreach (XElement e in XDocument.Load(SentFaxesFile).Root.Elements("Envelope"))
                {
                    FaxEnvelope env = FaxXml.ReadEnvelope(e);
                    ServerSentFax f = new ServerSentFax { UserId = (string)e.Attribute("user"), Envelope = env, PageCount = (int)e.Attribute("pages") };
                    f.Status = new FaxStatus { EnvelopeId = (long)e.Attribute("id"), RecipientFax = env.Addressee.Fax, RecipientName = env.Addressee.Name, TimeSent = env.TimeSent,
                        Code = (FaxStatusCode)Enum.Parse(typeof(FaxStatusCode), (string)e.Attribute("status")), PagesTransmitted = (int)e.Attribute("transmitted"), Details = (string)e.Attribute("details"),
                        HoldingUntilTime = env.Schedule.Type == FaxDeliveryType.HoldUntil ? env.Schedule.Time : DateTime.MinValue };
                    SentFaxes.Add(f);
                    m_NextEnvelope = Math.Max(m_NextEnvelope, f.Status.EnvelopeId);
                }
            }
            catch (IOException e) { Tracing.TraceException(e, "Reading " + SentFaxesFile); }
            if (SentFaxes.Count > 0) m_Timer.Change(StepInterval, StepInterval);
        }

        private void Save()
        {
            try
            {
                XElement root = new XElement("SentFaxes");
                lock (SentFaxes)
                    foreach (ServerSentFax f in SentFaxes)
                    {
                        XElement e = FaxXml.Write(f.Envelope);
                        e.Add(new XAttribute("id", f.Status.EnvelopeId), new XAttribute("user", f.UserId), new XAttribute("pages", f.PageCount),
                            new XAttribute("status", f.Status.Code), new XAttribute("transmitted", f.Status.PagesTransmitted), new XAttribute("details", f.Status.Details));
                        root.Add(e);
                    }
                root.Save(SentFaxesFile);
            }
            catch (IOException e) { Tracing.TraceException(e, "Writing " + SentFaxesFile); }
        }
    }
}
