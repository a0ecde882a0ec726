// Stand-in for the vendor client SDK (PELMEDEX.IceLib): voicemail and fax access of one session (one manager per session).
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using PELMEDEX.IceLib.Server;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public partial class UnifiedMessagingManager
    {
        private static readonly ConditionalWeakTable<Session, UnifiedMessagingManager> s_Managers = new ConditionalWeakTable<Session, UnifiedMessagingManager>();

        private UnifiedMessagingManager(Session session) { Session = session; }

        public Session Session { get; private set; }

        public static UnifiedMessagingManager GetInstance(Session session)
        {
            return s_Managers.GetValue(session, s => new UnifiedMessagingManager(s));
        }

        /// <summary>Sets the user's message-waiting indicator to the count; -1 means the number of voicemails not yet played.</summary>
        public void UpdateMessageWaitingIndicatorAsync(int messageCount, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    Session.CheckSession();
                    StandInServer server = StandInServer.Instance;
                    int count = messageCount >= 0 ? messageCount : server.VoicemailsOf(Session.UserId).Count(v => !v.Played);
                    server.FindUser(Session.UserId).MessageWaitingCount = count;
                    Tracing.TraceStatus("Message-waiting indicator of " + Session.UserId + ": " + count);
                }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
