// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a voicemail left for the session's user, over the stand-in server's voicemails.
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
    public class VoicemailMessage
    {
        private readonly Session m_Session;
        private readonly HashSet<string> m_Cancelled = new HashSet<string>();

        internal VoicemailMessage(Session session, ServerVoicemail voicemail)
        {
            m_Session = session;
            Id = voicemail.Id;
            string name = string.IsNullOrEmpty(voicemail.File) ? voicemail.Id + ".wav" : Path.GetFileName(voicemail.File);
            Attachments = new ReadOnlyCollection<VoicemailAttachment>(new[] { new VoicemailAttachment("1", name) });
            Update(voicemail);
        }

        internal void Update(ServerVoicemail voicemail)
        {
            DateReceived = voicemail.Received;
            From = new VoicemailSender(voicemail.From);
            Subject = voicemail.Subject;
            HasBeenRead = voicemail.Played;
        }

        public string Id { get; private set; }
        public DateTime DateReceived { get; private set; }
        public VoicemailSender From { get; private set; }
        public string Subject { get; private set; }
        /// <summary>Whether the voicemail has been played.</summary>
        public bool HasBeenRead { get; private set; }
        public ReadOnlyCollection<VoicemailAttachment> Attachments { get; private set; }

        /// <summary>Progress of <see cref="SaveAsFile"/>; the user state is the attachment.</summary>
        public event EventHandler<TransferProgressChangedEventArgs> DownloadProgressChanged;

        /// <summary>Downloads the attachment's recording to the file; false if cancelled or failed.</summary>
        public bool SaveAsFile(VoicemailAttachment attachment, string fileName, bool overwrite)
        {
            lock (m_Cancelled) m_Cancelled.Remove(attachment.Id);
            try
            {
                m_Session.CheckSession();
                if (!Attachments.Contains(attachment)) throw new IceLibException("The attachment is not one of voicemail " + Id + ".");
                string source = StandInServer.Instance.VoicemailRecording(m_Session.UserId, Id);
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
                Tracing.TraceException(e, "Saving voicemail " + Id + " to " + fileName);
                return false;
            }
        }

        /// <summary>Stops a running <see cref="SaveAsFile"/> of the attachment.</summary>
        public void CancelSaveAsFile(VoicemailAttachment attachment)
        {
            lock (m_Cancelled) m_Cancelled.Add(attachment.Id);
        }

        /// <summary>Has the server play the recording on a phone: one of the user's stations, or a telephone number.</summary>
        public void PlayToPhoneAsync(VoicemailAttachment attachment, string target, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() =>
            {
                if (string.IsNullOrEmpty(target)) throw new IceLibException("No station or number to play voicemail " + Id + " on.");
                StandInServer.Instance.PlayVoicemailTo(m_Session.UserId, Id, target);
            }, completed, userState);
        }

        /// <summary>Records at the server that the user played the recording (on the PC).</summary>
        public void MarkAsPlayedAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => StandInServer.Instance.PlayVoicemailTo(m_Session.UserId, Id, null), completed, userState);
        }

        /// <summary>Deletes the voicemail on the server.</summary>
        public void DeleteAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => StandInServer.Instance.DeleteVoicemail(m_Session.UserId, Id), completed, userState);
        }

        private void Run(Action work, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { m_Session.CheckSession(); work(); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
