// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the interactions on one queue of the stand-in server.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class InteractionQueue
    {
        private readonly InteractionsManager m_Manager;
        private string[] m_Attributes;

        public InteractionQueue(InteractionsManager interactionsManager, QueueId queueId)
        {
            m_Manager = interactionsManager;
            QueueId = queueId;
        }

        public QueueId QueueId { get; private set; }

        public void StartWatchingAsync(string[] attributeNames, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    m_Manager.Session.CheckSession();
                    if (StandInServer.Instance.ResolveQueue(QueueId.ToString()) == null) throw new IceLibException("Unknown queue '" + QueueId + "'.");
                    m_Attributes = attributeNames;
                }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        /// <exception cref="IceLibException">The queue is not watched.</exception>
        public ReadOnlyCollection<Interaction> GetContents()
        {
            if (m_Attributes == null) throw new IceLibException("The queue '" + QueueId + "' is not watched.");
            return new ReadOnlyCollection<Interaction>(StandInServer.Instance.QueueContents(QueueId.ToString()).Select(i => m_Manager.Get(i.Id)).ToList());
        }
    }
}
