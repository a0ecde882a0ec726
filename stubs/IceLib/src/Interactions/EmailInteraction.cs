// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an e-mail interaction on the stand-in server: its response is read and
// saved as attributes of the interaction record, attachments are server files, sending goes through StandInServer.SendEmail.
// Requests ending in Async run on a worker thread and complete on the caller's synchronization context.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailInteraction : Interaction
    {
        private static readonly string[] s_ResponseAttributes = { StandInServer.ResponseSaved, StandInServer.ResponseSender, StandInServer.ResponseSubject,
            StandInServer.ResponseTo, StandInServer.ResponseCc, StandInServer.ResponseBcc, StandInServer.ResponseBody, StandInServer.ResponseHtmlBody, StandInServer.ResponseAttachments };
        private static readonly string[] s_Watched = { InteractionAttributeName.State, InteractionAttributeName.StateDescription, InteractionAttributeName.MonitorsCombinedCount,
            InteractionAttributeName.RecordersCombinedCount, InteractionAttributeName.Capabilities, InteractionAttributeName.RemoteName, InteractionAttributeName.RemoteAddress };
        private string m_LastResponse;

        public EmailInteraction(InteractionsManager manager, InteractionId id) : base(manager, id)
        {
            AttributesChanged += delegate
            {
                string now = ResponseText();
                EventHandler h = ResponseUpdated;
                if (Interlocked.Exchange(ref m_LastResponse, now) != now && h != null) h(this, EventArgs.Empty);
            };
        }

        /// <summary>The response changed on the server (raised while watching).</summary>
        public event EventHandler ResponseUpdated;

        public EmailResponse GetResponse()
        {
            InteractionsManager.Session.CheckSession();
            return new EmailResponse(StandInServer.Instance.Find(InteractionId.Id) ?? Fail<ServerInteraction>());
        }

        public void EmailStartWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            m_LastResponse = ResponseText();
            Async(() => StartWatching(s_Watched.Concat(s_ResponseAttributes).ToArray()), completed, userState);
        }

        public void EmailStopWatchingAsync(AsyncCompletedEventHandler completed, object userState) { Async(StopWatching, completed, userState); }

        /// <summary>Saves the response (not its attachments, which are saved as they are uploaded or removed).</summary>
        public void SetResponseAsync(EmailResponse response, AsyncCompletedEventHandler completed, object userState)
        {
            if (response == null) throw new ArgumentNullException("response");
            Async(() => { Live(); StandInServer.Instance.SetAttributes(InteractionId.Id, response.ToAttributes()); }, completed, userState);
        }

        /// <summary>Sends the saved response: a reply goes out as a new e-mail and this one ends.</summary>
        public void SendEmailAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Async(() => StandInServer.Instance.SendEmail(InteractionId.Id, InteractionsManager.Session.UserId), completed, userState);
        }

        public void DownloadAttachment(EmailAttachment attachment, string fileName)
        {
            InteractionsManager.Session.CheckSession();
            string path = RemoteFileHelper.ServerPath(attachment.ServerFile);
            if (!File.Exists(path)) throw new IceLibException("The server has no file for attachment '" + attachment.Name + "'.");
            File.Copy(path, fileName, true);
        }

        public void DownloadAttachmentAsync(EmailAttachment attachment, string fileName, AsyncCompletedEventHandler completed, object userState)
        {
            Async(() => DownloadAttachment(attachment, fileName), completed, userState);
        }

        public void UploadAttachmentAsync(string fileName, AsyncCompletedEventHandler completed, object userState) { UploadAttachmentAsync(fileName, string.Empty, completed, userState); }

        /// <param name="contentId">The Content-ID an HTML body refers to the file by (an inline image).</param>
        public void UploadAttachmentAsync(string fileName, string contentId, AsyncCompletedEventHandler completed, object userState)
        {
            Async(() =>
            {
                Live();
                string name = Path.GetFileName(fileName), serverFile = "Email/" + InteractionId.Id + "/" + Guid.NewGuid().ToString("N") + "/" + name;
                string path = RemoteFileHelper.ServerPath(serverFile);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.Copy(fileName, path);
                EmailAttachment added = new EmailAttachment(name, contentId, serverFile);
                StandInServer.Instance.EditAttribute(InteractionId.Id, StandInServer.ResponseAttachments,
                    list => EmailAttachment.FormatList(EmailAttachment.ParseList(list).Concat(new[] { added })));
            }, completed, userState);
        }

        public void RemoveAttachmentAsync(EmailAttachment attachment, AsyncCompletedEventHandler completed, object userState)
        {
            Async(() =>
            {
                Live();
                StandInServer.Instance.EditAttribute(InteractionId.Id, StandInServer.ResponseAttachments,
                    list => EmailAttachment.FormatList(EmailAttachment.ParseList(list).Where(a => a.ServerFile != attachment.ServerFile)));
            }, completed, userState);
        }

        private string ResponseText()
        {
            ServerInteraction i = StandInServer.Instance.Find(InteractionId.Id);
            return i == null ? string.Empty : string.Join("\u0001", s_ResponseAttributes.Select(n => i[n]).ToArray());
        }

        private void Live() { if (IsDisconnected) throw new IceLibException("E-mail " + InteractionId + " is disconnected."); }

        private T Fail<T>() { throw new IceLibException("Unknown interaction " + InteractionId + "."); }

        private void Async(Action request, AsyncCompletedEventHandler completed, object userState)
        {
            AsyncOperation op = AsyncOperationManager.CreateOperation(userState);
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { InteractionsManager.Session.CheckSession(); request(); }
                catch (Exception e) { error = e; }
                op.PostOperationCompleted(delegate { if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState)); }, null);
            });
        }
    }
}
