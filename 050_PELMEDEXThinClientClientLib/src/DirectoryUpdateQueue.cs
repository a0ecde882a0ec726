/*
 * Serializes directory cache updates. Callers queue AUpdateAction objects, and a single drain runs
 * them in arrival order against the shared table dictionary m_Tables. m_Updating, guarded by a
 * lock on m_Updates, records whether a drain is active: AddUpdate starts one only when none is
 * running, and GetNextAction clears the flag under the same lock once the queue is empty. How a
 * drain runs is left to m_Updater; ResetUpdateHandler installs one that runs it at once on the
 * calling thread.
 */
using System;
using System.Collections;
using System.Collections.Specialized;


namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// DirectoryUpdateQueue contains a Queue of updates to perfom on a DirectoryCache.
	/// </summary>
	internal class DirectoryUpdateQueue
	{
		public Queue m_Updates;
		public bool m_Updating;
		/// <summary>
		/// While this is null, queued updates wait and AddUpdate starts nothing.
		/// </summary>
		public DirectoryCache.UpdateHandler m_Updater;
		public HybridDictionary m_Tables;
        private DirectoryCache _cache;

		public DirectoryUpdateQueue(DirectoryCache cache)
		{
			m_Updates = new Queue();
            _cache = cache;
		}

        private void Start(EventHandler handler)
        {
            TraceTopics.ClientLibDirectory.note("DirectoryUpdateQueue.Start");
            bool startUpdate = false;
            lock (m_Updates)
            {
                // The flag is tested and set inside one lock, so two concurrent AddUpdate calls
                // start at most one drain.
                if (!m_Updating && m_Updater != null)
                {
                    m_Updating = true;
                    startUpdate = true;
                }
            }

            //Must call this outside the lock!
            if (startUpdate && m_Updater != null)
            {
                // With DirectUpdate, this runs the full drain, including the newly queued item, on
                // the caller's thread before AddUpdate returns.
                m_Updater(handler);
            }
        }

		public void AddUpdate(object p_Update)
		{
			TraceTopics.ClientLibDirectory.status("DirectoryUpdateQueue.AddUpdate ({} items in queue)", m_Updates.Count.ToString());
			lock(m_Updates)
			{
				m_Updates.Enqueue(p_Update);
			}

			StartUpdateEventHandler();
		}

        private void StartUpdateEventHandler()
        {
           Start(new EventHandler(UpdateEventHandler));
        }

		public void UpdateEventHandler(object sender, EventArgs e)
		{
			PerformUpdates(m_Tables);
		}

		public object GetNextAction()
		{
			TraceTopics.ClientLibDirectory.status("DirectoryUpdateQueue.GetNextAction ({} items in queue)", m_Updates.Count.ToString());

			object nextAction = null;
			lock(m_Updates)
			{
				if (m_Updates.Count>0)
				{
					nextAction = m_Updates.Dequeue();
				}
				else
				{
					// The flag is cleared under the same lock that Enqueue uses, so any item
					// enqueued after this point finds m_Updating false and starts a new drain.
					m_Updating = false;
				}
			}
			return nextAction;
		}

        public void PerformUpdates(HybridDictionary tables)
        {
            using (TraceTopics.ClientLibDirectory.scope("DirectoryUpdateQueue.PerformUpdates"))
            {
                bool bDone = false;
                while (!bDone)
                {
                    object nextAction = GetNextAction();

                    // If no there are no queued updates and 
                    // no updates in the loop, stop the looking;
                    // at this point want to DateUpdateQueue to start the thread
                    // again if anything comes in.
                    if (nextAction == null)
                    {
                        bDone = true;
                    }

                    if (nextAction != null)
                    {
                        Type actionType = nextAction.GetType();
                        // Items that are not AUpdateAction subclasses are dequeued and dropped.
                        if (actionType.IsSubclassOf(typeof(AUpdateAction)))
                        {
                            AUpdateAction updateAction = nextAction as AUpdateAction;
                            updateAction.Perform(tables, _cache);
                        }
                    }
                }
            }
        }

        private void DirectUpdate(EventHandler p_handler)
        {
            p_handler(this, EventArgs.Empty);
        }

        public void ResetUpdateHandler()
        {
            m_Updater = new DirectoryCache.UpdateHandler(DirectUpdate);
        }

	}
}
