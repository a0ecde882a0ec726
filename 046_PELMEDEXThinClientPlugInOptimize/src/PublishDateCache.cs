/*
 * Tracks time-off requests by ID and reports their state to subscribers of TORStatusChanged.
 * Requests are added one at a time with InsertTORcache. The two check methods then compare a batch
 * of requests against the cache and raise the event with a table mapping ID to state for the
 * matches. After every insert and every check, the current set of cached IDs is written through
 * ProfileManager, so the IDs still being watched can be read back later and passed to
 * ChecktorPersistentInfo.
 */
using System;
using System.Resources;
using System.Collections;
using PELMEDEX.ThinClient.PlugIn.Optimizer.Properties;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// A cache of time-off request states that reports state changes.
	/// </summary>
	public class PublishDateCache
	{
        public delegate void TimeOffRequestStatusChanged(Hashtable TORstatuschanged);
        public event TimeOffRequestStatusChanged TORStatusChanged;
        private bool earliestSet = false;
		private bool latestSet = false;
		private Hashtable cache = new Hashtable();
        private Hashtable cacheTOR = new Hashtable();
        private Hashtable Request_state = new Hashtable();
		private DateTime earliest;
		private DateTime latest;
        private readonly String TORGridpending = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_PENDING");
        private readonly String TORGridsubmitted = Localization.LoadString("OPTIMIZER_TOR_GRID_REQUEST_SUBMITTED");

        public PublishDateCache()
		{
            Request_state.Add(TORGridpending, 3);
            Request_state.Add(TORGridsubmitted, 11);
		}
        /// <summary>
        /// Copies the cached IDs into a new string array on each read. The order follows the
        /// Hashtable's enumeration and is not defined.
        /// </summary>
        public String[] TORstate
        {
            get
            {
                ArrayList keysA = new ArrayList(cacheTOR.Keys);
                String[] keys = new String[keysA.Count];
                for(int i = 0; i < keysA.Count; i++)
                {
                    keys[i] = keysA[i].ToString();
                }
                return keys;
            }
        }
        public void InsertTORcache(CTimeOffRequest CTOR)
        {
            String id = CTOR.strTimeOffRequestID;
            int State = (int)CTOR.nRequestState;
            // Hashtable.Add throws ArgumentException if this ID is already cached, and in that
            // case nothing is persisted.
            cacheTOR.Add(id, State);

            String[] key = TORstate;

            PELMEDEX.ThinClient.Desktop.ProfileManager.SetValues(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_TOR_PendingSubmitted, key);
        }
        public void ClearTORcache()
        {
            cacheTOR.Clear();
        }
        /// <summary>
        /// Reconciles a list of persisted IDs with requests just read. IDs found in torInfo are
        /// reported with their state and dropped from the cache, while IDs not found stay cached
        /// with a "none" marker. For example, with TORlist {A, B} and torInfo holding only A in
        /// state 3, the event receives {A: 3}, B is cached as "none", and B remains among the
        /// persisted IDs.
        /// </summary>
        public void ChecktorPersistentInfo(CTimeOffRequestArray torInfo, String[] TORlist) 
        {
            if ((torInfo == null) || (TORlist == null))
            {
                return;
            }
            ArrayList torTemp = new ArrayList(TORlist);
            Hashtable StateChanged = new Hashtable();

            // Both check methods lock on this instance, so they do not interleave with each other.
            lock (this)
            {               
                foreach (CTimeOffRequest CTOR in torInfo)
                {
                    String torID = CTOR.strTimeOffRequestID;
                    long DBrequestState = CTOR.nRequestState;
                    if (torTemp.Contains(torID))
                    {
                        StateChanged.Add(torID, DBrequestState);
                        torTemp.Remove(torID);
                        if (cacheTOR.Contains(torID))
                        {
                            cacheTOR.Remove(torID);
                        }
                    }
                }
                for (int i = 0; i < torTemp.Count; i++)
                {
                    //we did not find this ID in database. 
                    if (!cacheTOR.Contains(torTemp[i]))
                    {
                        cacheTOR.Add(torTemp[i], "none");
                    }
                }
                try
                {
                    if ((TORStatusChanged != null) && (StateChanged.Count > 0))
                        TORStatusChanged(StateChanged);
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "PublishDataCache.ChecktorPersistentInfo exception.");
                }
                string[] key = TORstate;

                PELMEDEX.ThinClient.Desktop.ProfileManager.SetValues(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_TOR_PendingSubmitted, key);
            }           
        }
        public void ChecktorInfo(CTimeOffRequestArray torInfo)
        {
            if (torInfo == null)
            {
                return;
            }
            Hashtable StateChanged = new Hashtable();

            lock (this) 
            {
                foreach (CTimeOffRequest CTOR in torInfo)
                {
                    String torID = CTOR.strTimeOffRequestID;
                    int DBrequestState = (int)CTOR.nRequestState;
                    if (cacheTOR.Contains(torID))
                    {
                        // The state is boxed as long so that handlers get the same value type from
                        // both check methods.
                        StateChanged.Add(torID, (long)DBrequestState);
                        cacheTOR[torID] = DBrequestState;
                    }
                }               
                try
                {
                    // Reported IDs are removed only after the handler returns. With no subscriber,
                    // or if the handler throws, the entries stay cached with their updated state
                    // and are checked again next time.
                    if ((TORStatusChanged != null) && (StateChanged.Count > 0))
                    {
                        TORStatusChanged(StateChanged);
                        ArrayList changedTorIDs = new ArrayList(StateChanged.Keys);
                        for (int i = 0; i < changedTorIDs.Count; i++)
                        {
                            cacheTOR.Remove(changedTorIDs[i]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "PublishDataCache.ChecktorInfo exception.");
                }
                string[] key = TORstate;

                PELMEDEX.ThinClient.Desktop.ProfileManager.SetValues(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_TOR_PendingSubmitted, key);
            }            
        }
	}
}
