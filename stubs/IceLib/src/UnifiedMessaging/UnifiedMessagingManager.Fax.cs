// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the fax side of UnifiedMessagingManager, over the stand-in fax server.
using System;
using System.ComponentModel;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public partial class UnifiedMessagingManager
    {
        private bool m_FaxMonitoring;

        /// <summary>Status changes of this user's sent faxes, while monitoring is on (from the current status of each when it is enabled).</summary>
        public event EventHandler<FaxMonitorUpdateEventArgs> FaxMonitorUpdate;

        /// <summary>Sends the fax file (I3AF with its envelopes) as this session's user.</summary>
        public void SendFax(string storageFile)
        {
            Session.CheckSession();
            using (FaxFile f = new FaxFile())
            {
                f.LoadFrom(storageFile, StorageFormat.I3AF);
                ServerFaxes.Instance.Send(Session.UserId, f);
            }
        }

        public void EnableFaxMonitoringAsync(bool enable, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() =>
            {
                Session.CheckSession();
                ServerFaxes.Instance.Updated -= OnFaxUpdated;
                if (enable) ServerFaxes.Instance.Updated += OnFaxUpdated;
                m_FaxMonitoring = enable;
                ServerSentFax[] sent;
                lock (ServerFaxes.Instance.SentFaxes) sent = ServerFaxes.Instance.SentFaxes.ToArray();
                if (enable) foreach (ServerSentFax f in sent) OnFaxUpdated(f, new FaxMonitorUpdateEventArgs(f.Status));
            }, completed, userState);
        }

        public void CancelFaxAsync(long envelopeId, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => { Session.CheckSession(); ServerFaxes.Instance.Cancel(Session.UserId, envelopeId); }, completed, userState);
        }

        public void GetFaxPropertiesAsync(long envelopeId, EventHandler<AsyncGetFaxPropertiesEventArgs> completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                FaxEnvelopeProperties p = null; Exception error = null;
                try
                {
                    Session.CheckSession();
                    ServerSentFax f = ServerFaxes.Instance.Find(envelopeId);
                    if (f == null || !string.Equals(f.UserId, Session.UserId, StringComparison.OrdinalIgnoreCase)) throw new IceLibException("Unknown fax envelope " + envelopeId + ".");
                    p = new FaxEnvelopeProperties { EnvelopeId = envelopeId, SenderId = f.Envelope.SenderId, Addressee = f.Envelope.Addressee, CoverPage = f.Envelope.CoverPage,
                        TransmitOptions = f.Envelope.TransmitOptions, Notification = f.Envelope.Notification, Schedule = f.Envelope.Schedule, PageCount = f.PageCount, TimeSent = f.Envelope.TimeSent, Status = f.Status };
                }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncGetFaxPropertiesEventArgs(p, error, userState));
            });
        }

        private void OnFaxUpdated(object sender, FaxMonitorUpdateEventArgs e)
        {
            ServerSentFax f = (ServerSentFax)sender;
            if (!m_FaxMonitoring || !string.Equals(f.UserId, Session.UserId, StringComparison.OrdinalIgnoreCase)) return;
            EventHandler<FaxMonitorUpdateEventArgs> h = FaxMonitorUpdate;
            if (h != null) h(this, e);
        }

        private void Run(Action work, AsyncCompletedEventHandler completed, object userState)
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
