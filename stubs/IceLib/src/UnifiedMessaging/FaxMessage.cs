// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a fax received for the session's user, over the stand-in server's received faxes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class FaxMessage
    {
        private readonly Session m_Session;
        private readonly HashSet<string> m_Cancelled = new HashSet<string>();

        internal FaxMessage(Session session, ServerReceivedFax fax)
        {
            m_Session = session;
            Id = fax.Id;
            string name = string.IsNullOrEmpty(fax.File) ? fax.Id + ".tif" : Path.GetFileName(fax.File);
            Attachments = new ReadOnlyCollection<FaxAttachment>(new[] { new FaxAttachment("1", name) });
            Update(fax);
        }

        internal void Update(ServerReceivedFax fax)
        {
            DateReceived = fax.Received;
            From = new FaxAddressee { Name = fax.From, Fax = fax.FromFax };
            Subject = fax.Subject;
            HasBeenRead = fax.Read;
        }

        public string Id { get; private set; }
        public DateTime DateReceived { get; private set; }
        public FaxAddressee From { get; private set; }
        public string Subject { get; private set; }
        public bool HasBeenRead { get; private set; }
        public ReadOnlyCollection<FaxAttachment> Attachments { get; private set; }

        /// <summary>Progress of <see cref="SaveAsFile"/>; the user state is the attachment.</summary>
        public event EventHandler<TransferProgressChangedEventArgs> DownloadProgressChanged;

        /// <summary>Downloads the attachment to the file (which marks the fax read); false if cancelled or failed.</summary>
        public bool SaveAsFile(FaxAttachment attachment, string fileName, bool overwrite)
        {
            lock (m_Cancelled) m_Cancelled.Remove(attachment.Id);
            try
            {
                m_Session.CheckSession();
                if (!Attachments.Contains(attachment)) throw new IceLibException("The attachment is not one of fax " + Id + ".");
                string source = StandInServer.Instance.ReadReceivedFax(m_Session.UserId, Id);
                HasBeenRead = true;
                using (FileStream from = File.OpenRead(source))
                using (FileStream to = new FileStream(fileName, overwrite ? FileMode.Create : FileMode.CreateNew))
                {
                    byte[] buffer = new byte[16384];
                    long done = 0;
                    for (int n; (n = from.Read(buffer, 0, buffer.Length)) > 0; )
                    {
                        lock (m_Cancelled) if (m_Cancelled.Remove(attachment.Id)) return false;
                        to.Write(buffer, 0, n);
                        done += n;
                        EventHandler<TransferProgressChangedEventArgs> h = DownloadProgressChanged;
                        if (h != null) h(this, new TransferProgressChangedEventArgs(done, from.Length, attachment));
                    }
                }
                return true;
            }
            catch (Exception e) when (e is IceLibException || e is IOException || e is UnauthorizedAccessException)
            {
                Tracing.TraceException(e, "Saving fax " + Id + " to " + fileName);
                return false;
            }
        }

        /// <summary>Stops a running <see cref="SaveAsFile"/> of the attachment.</summary>
        public void CancelSaveAsFile(FaxAttachment attachment)
        {
            lock (m_Cancelled) m_Cancelled.Add(attachment.Id);
        }

        /// <summary>Deletes the fax on the server.</summary>
        public void DeleteAsync(AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { m_Session.CheckSession(); StandInServer.Instance.DeleteReceivedFax(m_Session.UserId, Id); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
