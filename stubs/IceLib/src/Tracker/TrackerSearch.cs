// Stand-in for the vendor client SDK (PELMEDEX.IceLib): tracker searches of one session; resolving an interaction to a contact
// is recorded by the stand-in server (later calls from the same number resolve to it).
using System;
using System.ComponentModel;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Tracker
{
    public class TrackerSearch
    {
        private readonly Session m_Session;

        public TrackerSearch(Session session)
        {
            if (session == null) throw new ArgumentNullException("session");
            m_Session = session;
        }

        public void ResolveInteractionAsync(InteractionId interactionId, ReverseWhitepagesInfo rwpInfo, bool definitive, AsyncCompletedEventHandler completed, object userState)
        {
            if (interactionId == null) throw new ArgumentNullException("interactionId");
            if (rwpInfo == null) throw new ArgumentNullException("rwpInfo");
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    m_Session.CheckSession();
                    StandInServer.Instance.ResolveInteraction(interactionId.Id, rwpInfo.IndividualInfo.IndividualId, definitive);
                }
                catch (Exception e) { error = e; }
                completed?.Invoke(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
