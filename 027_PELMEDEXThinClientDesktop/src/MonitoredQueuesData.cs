using System;
using System.Collections;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Configuration;
using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Directories;


namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Synchronization between settings and Desktop
	/// </summary>
	public sealed class MonitoredQueuesData : IUserSettingsCallback, IConnManagerCallback	
	{

		/// <summary>
		/// Names of the server-side user settings this class reads and writes.
		/// UserSettingsValuesChanged also switches on these exact strings.
		/// </summary>
		internal const string MODIFY_STATION_QUEUE_LIST = "Modify Station Queue List";
		internal const string MODIFY_USER_QUEUE_LIST = "Modify User Queue List";
		internal const string MODIFY_WORKGROUP_QUEUE_LIST = "Modify Workgroup Queue List";
		internal const string MONITORED_QUEUES = "Monitored Queues";

        private MonitoredQueuesArrayList m_MonitoredQueues = new MonitoredQueuesArrayList();
		private MyInteractionsMonitoredQueue m_MyInteractionsMonitoredQueue;
		
		/// <summary>
		/// Case-insensitive keys, so lookups such as Contains ignore case. The same name in a
		/// different case counts as one entry.
		/// </summary>
		private SortedList m_StationQueues = new SortedList(new CaseInsensitiveComparer());
		private SortedList m_UserQueues = new SortedList(new CaseInsensitiveComparer());
		private SortedList m_WorkgroupQueues = new SortedList(new CaseInsensitiveComparer());

		//Store the encoded version.
		private string[] m_MonitoredQueuesEncoded;




		/// <summary>
		/// Created lazily by Instance. CreateInstance takes no lock, so the first access should
		/// happen from a single thread.
		/// </summary>
		private static MonitoredQueuesData _instance;

		private MonitoredQueuesData()
		{
            TraceTopics.Desktop.verbose("new MonitoredQueuesData");
		}
		private static void CreateInstance()
		{
			if(_instance == null)
			{
                using (TraceTopics.Desktop.scope("MonitoredQueuesData.CreateInstance"))
                {
                    _instance = new MonitoredQueuesData();
                    if (_instance != null)
                    {
                        TraceTopics.Desktop.verbose("Subscribing for ConnManager callbacks.");
                        // Subscribing here makes NewConn, ConnUp and ConnKilled arrive on the one
                        // shared instance.
                        ConnManager.Subscribe(_instance);
                    }
                    else
                    {
                        TraceTopics.Desktop.error("Unable to create static instance.");
                    }
                }
			}
		}
		public static MonitoredQueuesData Instance
		{
			get
			{
				CreateInstance();
				return _instance;
			}
		}
		
		
		public MonitoredQueue MyInteractions
		{
			get
			{
				return m_MyInteractionsMonitoredQueue;
			}
		}

		public event EventHandler ArrayChanged;

		/// <summary>
		/// The server lists must be loaded before DecodeMonitoredQueues, because decoding decides
		/// visibility by looking names up in them. Returns false when disconnected or when any
		/// setting cannot be read.
		/// </summary>
		private bool Load()
		{
			if(!ConnManager.Up)
				return false;

			lock(this)
			{
				//Have to update all the data from the server.
				//These all return false for not up or memory out.
				if(!UpdateStationQueues(false))
					return false;
				if(!UpdateUserQueues(false))
					return false;
				if(!UpdateWorkgroupQueues(false))
					return false;
				if(!UpdateMyInteractionsMonitoredQueue(false))
					return false;
				if(!UpdateMonitoredQueuesEncoded(false))
					return false;
				
				//Now decode the whole array, checking against
				//server info.
				DecodeMonitoredQueues(ref m_MonitoredQueues);
			}

			return true;
		}
		/// <summary>
		/// Rebuilds the list from m_MonitoredQueuesEncoded. The my-interactions queue always comes
		/// first, then every saved queue in ascending Order. Disconnected leaves the list empty.
		/// </summary>
		private void DecodeMonitoredQueues(ref MonitoredQueuesArrayList monitoredQueues)
		{
			//Decode the queues into the specified array.
			//We know that we're entirely responsible for the order here.
			monitoredQueues.Clear();

			//Are we really up?
			if(!ConnManager.Up)
				return;

			// With VisibleMode off, Add, Insert and Count act on every stored item, hidden ones
			// included. VisibleCount is then kept by hand below.
			monitoredQueues.VisibleMode = false;

			lock(this)
			{
				//We need to add the my interactions queue and check
				//To be sure we catch everything
				monitoredQueues.Add(m_MyInteractionsMonitoredQueue);
				// Add does not bump VisibleCount while VisibleMode is off, so the my-interactions
				// entry is counted here.
				monitoredQueues.VisibleCount++;
				

				// A null m_MonitoredQueuesEncoded, for example after a failed settings read, makes
				// this foreach throw.
				foreach(string monitoredQueueEncoded in m_MonitoredQueuesEncoded)
				{
					int nIndex = 1;
					// Saved orders start at 0, as SaveInternal numbers them. Adding 1 places them
					// behind the my-interactions entry added first. For example, saved orders 0,
					// 1, 2 become 1, 2, 3.
					MonitoredQueue monitoredQueue = new MonitoredQueue(monitoredQueueEncoded);
						
					//Make sure the order is correct by assignining the visual order.
					monitoredQueue.Order = monitoredQueue.Order + 1;

					//Is it visible?
					//First we make sure everything is Visible.  Then
					//we check to see if it is in the server lists.
					if ((monitoredQueue.QueueType == MonitoredQueueType.Workgroup && m_WorkgroupQueues.Contains(monitoredQueue.QueueName)) ||
						(monitoredQueue.QueueType == MonitoredQueueType.Station && m_StationQueues.Contains(monitoredQueue.QueueName) && String.Compare(monitoredQueue.QueueName, ConnManager.Connection.StationId, true) != 0 ) || //Make sure it isn't the same as our station.
						(monitoredQueue.QueueType == MonitoredQueueType.User && m_UserQueues.Contains(monitoredQueue.QueueName) && String.Compare(monitoredQueue.QueueName, ConnManager.Connection.UserId, true) != 0) ) //Make sure it isn't the same as our user.

						monitoredQueue.Visible = true;
					else
						monitoredQueue.Visible = false;
						
					//Now check the visualcount.
					if (monitoredQueue.Visible)
						monitoredQueues.VisibleCount++;

					//find where to insert in the proper order order.
					//There is probably something faster.  This just add's
					//to the right place.
					nIndex = 0;
					while(nIndex < monitoredQueues.Count)
					{
						// Inserts before the first entry whose Order is equal or larger. Existing
						// orders 1 and 3 with a new order 2 give index 1. A duplicate order lands
						// ahead of the earlier one.
						if (((MonitoredQueue)monitoredQueues[nIndex]).Order >= monitoredQueue.Order)
							break;
						nIndex++;
					}
					monitoredQueues.Insert(nIndex, monitoredQueue);
				}
			}
			// Restores the normal view, in which Count and the indexer see visible items only.
			monitoredQueues.VisibleMode = true;
		}
		/// <summary>
		/// Raises ArrayChanged after the lock is released, so handlers can call back into this
		/// object.
		/// </summary>
		public bool Save(MonitoredQueuesArrayList monitoredQueuesToSave)
		{
			bool returnValue = false;
			bool arrayChanged = false;

			lock(this)
			{
                returnValue = SaveInternal(monitoredQueuesToSave, out arrayChanged);
            }
		
            // do the array changed event outside the lock (so we don't hold the lock in any callbacks)
            if(arrayChanged)
                OnArrayChanged();


            return returnValue;
		}

        //1. prepares the data to be saved by encoding each monitored queue
        //2. actually saves the data
		private bool SaveInternal(MonitoredQueuesArrayList monitoredQueuesToSave, out bool arrayChanged)
		{
            ArrayList monitoredQueuesEncoded = new ArrayList();
            arrayChanged = false;
            if (!ConnManager.Up)
			{
				return false;
			}

			lock(this)
			{
                int i;
                // Turned off so the loop sees hidden queues as well. Without this, hidden queues
                // would drop out of the saved setting.
                monitoredQueuesToSave.VisibleMode = false;
                int nOrder = 0;
                for (i = 0; i < monitoredQueuesToSave.Count; i++)
                {
                    MonitoredQueue monitoredQueue = monitoredQueuesToSave[i] as MonitoredQueue;
                    // System-type entries are never written to the setting.
                    if (monitoredQueue.QueueType == MonitoredQueueType.System)
                    {
                        //ignore this guy.
                    }
                    else
                    {
                        // Renumbers the saved queues 0, 1, 2 and so on in list order. This is what
                        // DecodeMonitoredQueues shifts by one.
                        monitoredQueue.Order = nOrder++;
                        monitoredQueuesEncoded.Add(monitoredQueue.GetDSString());
                    }
                }
                monitoredQueuesToSave.VisibleMode = true;

                // The cache is replaced before the server write. UpdateAndCheckForChanges then
                // rebuilds from this new text even if the write below fails.
                m_MonitoredQueuesEncoded = (string[])monitoredQueuesEncoded.ToArray(typeof(string));
                UpdateAndCheckForChanges(out arrayChanged);
            }

            // The result of the server write is what Save returns. arrayChanged reflects only the
            // local rebuild.
            return ConnManager.UserSettings.UserSettingsSetValue(MonitoredQueuesData.MONITORED_QUEUES, m_MonitoredQueuesEncoded);
            
        }

        
        /// <summary>
        /// False when an active queue of the same type and name already exists. Also false when the
        /// server does not allow the name, or when it is the agent's own station or user. An
        /// inactive match may be created again, which reactivates it.
        /// </summary>
        public bool CanMonitoredQueueBeCreated(MonitoredQueueType monitoredQueueType, string queueName)
        {
            bool ret = true;

  			lock(this)
			{
                //check to see if the queue already exists in the monitored queues data.
                for (int i = 0; i < m_MonitoredQueues.Count; i++)
                {
                    MonitoredQueue monitoredQueue = m_MonitoredQueues[i] as MonitoredQueue;
                    // The name match here is exact and case-sensitive, unlike the server-list
                    // lookups below.
                    if (monitoredQueue.QueueType == monitoredQueueType && monitoredQueue.QueueName == queueName)
                    {
                     // ok so the queue already exists in the monitoredqueuesdata...but is it active?
                        if (monitoredQueue.Active)
                        {
                            ret = false;            //active...we can't create this queue
                            break;
                        }
                        else
                        {
                            ret = true;             //inactive...we can create this queue
                            break;
                        }

                    }
                }

                if (ret == true)
                {
                    // Applies the same rules that decoding uses for visibility, so an accepted
                    // queue is shown once it is added.
                    if ((monitoredQueueType == MonitoredQueueType.Workgroup && !m_WorkgroupQueues.Contains(queueName)) ||
                        (monitoredQueueType == MonitoredQueueType.Station && (!m_StationQueues.Contains(queueName) || String.Compare(queueName, ConnManager.Connection.StationId, true) == 0)) || //Make sure it isn't the same as our station.
                        (monitoredQueueType == MonitoredQueueType.User && (!m_UserQueues.Contains(queueName) || String.Compare(queueName, ConnManager.Connection.UserId, true) == 0))) //Make sure it isn't the same as our user.

                        ret = false;

                }
            }

			return ret;
}
        
        
        public void CreateMonitoredQueue(MonitoredQueueType monitoredQueueType, string queueName)
            {
                CreateMonitoredQueue(monitoredQueueType, queueName, null);
            }
        
        /// <summary>
        /// Reactivates an inactive queue of the same type and name, or else appends a new one with
        /// default alert options, then saves. It does not check CanMonitoredQueueBeCreated itself.
        /// </summary>
        public void CreateMonitoredQueue(MonitoredQueueType monitoredQueueType, string queueName, string friendlyName)
            {

                using (TraceTopics.Desktop.scope("MonitoredQueuesData.CreateMonitoredQueue"))
                {
                    bool arrayChanged = false;
                    lock (this)
                    {
                        TraceTopics.Desktop.note("queue:{}, friendlyName:{}", queueName, friendlyName);

                        //check to see if the queue already exists.
                        bool foundQueue = false;
                        for (int i = 0; i < m_MonitoredQueues.Count; i++)
                        {
                            MonitoredQueue monitoredQueue = m_MonitoredQueues[i] as MonitoredQueue;
                            if (monitoredQueue.QueueType == monitoredQueueType && monitoredQueue.QueueName == queueName)
                            {
                                foundQueue = true;
                                if (monitoredQueue.Active)
                                {
                                    TraceTopics.Desktop.status("Monitored queue already exists.");
                                    arrayChanged = false;
                                    break;
                                }
                                else
                                {
                                    //Found it and it isn't active.  Change to active.
                                    TraceTopics.Desktop.status("Monitored queue already exists, but inactive.  Activating.");
                                    monitoredQueue.Active = true;
                                    bool dummy;//unused, required arg
                                    // Whatever happens in the save, the event is raised because an
                                    // entry was reactivated.
                                    SaveInternal(m_MonitoredQueues, out dummy);
                                    arrayChanged = true;
                                    break;
                                }
                            }
                        }

                        //did we find the queue we wanted to add to the monitoredque? If not, we need to add the queue
                        if (!foundQueue)
                        {
                            TraceTopics.Desktop.status("Adding monitored queue.");
                            MonitoredQueue monitoredQueue = CreateDefaultMonitoredQueue();
                            monitoredQueue.QueueType = monitoredQueueType;
                            monitoredQueue.QueueName = queueName;

                            //Bit of a hack, since if we don't have a friendly name,
                            //they get confused and think none of our queues
                            //start with the same words they employ.  Set to queue name is
                            //a bit off, but at least its better than set to a blank string.
                            if (friendlyName == null || friendlyName.Length == 0)
                                friendlyName = monitoredQueue.QueueName;

                            monitoredQueue.FriendlyName = friendlyName;


                            m_MonitoredQueues.Add(monitoredQueue);
                            m_MonitoredQueues.VisibleCount++;
                            SaveInternal(m_MonitoredQueues, out arrayChanged);
                        }
                    }

                    if (arrayChanged)
                        OnArrayChanged();
                }
			}
			
		/// <summary>
		/// Saves and raises ArrayChanged only when the flag actually changes. The queue passed in
		/// is expected to be an entry of this object's list, since only m_MonitoredQueues is saved.
		/// </summary>
		public void SetActivation(MonitoredQueue monitoredQueue, bool active)
		{
            using (TraceTopics.Desktop.scope("MonitoredQueuesData.SetActivation"))
            {
                bool arrayChanged = false;
                lock (this)
                {
                    TraceTopics.Desktop.note("queue:{}, active:{}", monitoredQueue.ScopedQueueName, active);

                    if (monitoredQueue.Active != active)
                    {
                        monitoredQueue.Active = active;
                        bool dummy;//unused, required arg
                        SaveInternal(m_MonitoredQueues, out dummy);
                        arrayChanged = true;
                    }
                }

                if(arrayChanged)
                    OnArrayChanged();
            }
		}

        /// <summary>
        /// Method for retrieving an array of the Monitored Queues.
        /// </summary>
        public MonitoredQueue[] GetMonitoredQueues()
        {
            MonitoredQueue[] monitoredQueues = null;
			lock  ( this )
			{
                // In visible mode ToArray returns only visible queues, so hidden ones are not
                // included.
                monitoredQueues = (MonitoredQueue[])m_MonitoredQueues.ToArray(typeof(MonitoredQueue));
            }
            return monitoredQueues;
        }


        public int ActiveCount
        {
            get
            {
                int nActiveCount = 0;
                lock (this)
                {
                    for (int i = 0; i < m_MonitoredQueues.Count; i++)
                    {
                        MonitoredQueue monitoredQueue = m_MonitoredQueues[i] as MonitoredQueue;
                        // Entries of type None are never counted as active.
                        if (monitoredQueue.QueueType == MonitoredQueueType.None)
                        {
                            //Do nothing, these guys can't be active.
                        }
                        else if (monitoredQueue.Active)
                        {
                            nActiveCount++;
                        }
                    }
                }

                return nActiveCount;
            }
        }

        public SortedList GetStationQueues()
		{
            SortedList stationQueues;
			lock  ( this )
			{
				// Clones are returned so that callers cannot change the cached server lists, or
				// read them while another thread replaces them.
				stationQueues = (SortedList) m_StationQueues.Clone();
			}
			return stationQueues;
		}

		public SortedList GetUserQueues()
		{
            SortedList userQueues;
			lock  ( this )
			{
				userQueues = (SortedList) m_UserQueues.Clone();
			}
			return userQueues;
		}

        public SortedList GetWorkgroupQueues()      
		{
            SortedList workgroupQueues;
			lock  ( this )
			{
				workgroupQueues = (SortedList) m_WorkgroupQueues.Clone();
			}
			return workgroupQueues;
        }

        /// <summary>
        /// Keeps the first spelling of each name. Later duplicates that differ only in case are
        /// skipped, because the list compares keys without case.
        /// </summary>
        private void ConvertArrayIntoSortedList(ref string[] array, ref SortedList sortedList)
        {
            sortedList.Clear();

            foreach (string item in array)
            {
                if (! sortedList.ContainsKey(item))
                {
                    sortedList.Add(item, item);
                }
            }
        }

		//Implements IUserSettingsCallback
		public void UserSettingsFileChanged(string p_FileName)
		{
		}

		//Implements IUserSettingsCallback
		public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
		{
            bool arrayChanged = false;
			//Update my cached data if its one of my names.
            lock (this)
            {
                bool bShouldUpdateArray = false;
                foreach (string p_Name in p_Names)
                {
                    switch (p_Name)
                    {
                        case MODIFY_STATION_QUEUE_LIST:
                            UpdateStationQueues(true);
                            bShouldUpdateArray = true;
                            break;

                        case MODIFY_USER_QUEUE_LIST:
                            UpdateUserQueues(true);
                            bShouldUpdateArray = true;
                            break;

                        case MODIFY_WORKGROUP_QUEUE_LIST:
                            UpdateWorkgroupQueues(true);
                            bShouldUpdateArray = true;
                            break;

                        case MONITORED_QUEUES:
                            UpdateMonitoredQueuesEncoded(true);
                            bShouldUpdateArray = true;
                            break;
                        default:
                            {
                                // Alert option changes only refresh the my-interactions queue.
                                // They do not rebuild the list or raise ArrayChanged.
                                if (p_Name == UserSettings.ALERT_SOUND_CALL ||
                                    p_Name == UserSettings.ALERTING_RING_PC ||
                                    p_Name == UserSettings.ALERTING_RING_PHONE ||
                                    p_Name == UserSettings.ALERTING_RING_ON_PHONE ||
                                    p_Name == UserSettings.ALERTING_POP_CLIENT ||
                                    p_Name == UserSettings.ALERTING_POP_CLIENT_FOR_WORKITEMS ||
                                    p_Name == UserSettings.DESKTOP_ALERT_DISPLAY)
                                {
                                    UpdateMyInteractionsMonitoredQueue(true);
                                    //Note we don't set bShouldUpdateArray here.
                                    //We don't want to fire and event for monitored queues
                                    //Changing because the ring pc or some other thing on
                                    //the user settings changed.
                                }
                            }
                            break;
                    }
                }

                //Make sure we fire our events if we got something useful.
                if (bShouldUpdateArray && m_MonitoredQueuesEncoded != null)
                    UpdateAndCheckForChanges(out arrayChanged);
            }

            // if the array actually changed due to the queue updates, fire the ArrayChanged event.
            if (arrayChanged)
                OnArrayChanged();
        }
        /// <summary>
        /// Rebuilds a new list from the encoded setting and compares it to the current one. A
        /// different count, or any difference in type, name or Active at the same position,
        /// replaces the whole list. Otherwise the existing objects are updated in place, so
        /// references that callers hold stay valid.
        /// </summary>
        private void UpdateAndCheckForChanges (out bool arrayChanged)
        {
            MonitoredQueuesArrayList monitoredQueuesCurrent = new MonitoredQueuesArrayList();

            DecodeMonitoredQueues(ref monitoredQueuesCurrent);
            
            //compare the queues to see if they're the same!            
            arrayChanged = false;

            lock (this)
            {
                // Both lists are in visible mode here, so the counts and indices compare visible
                // entries only.
                if (monitoredQueuesCurrent.Count != m_MonitoredQueues.Count)
                {
                    arrayChanged = true;
                }
                else
                {
                    for (int i = 0; i < m_MonitoredQueues.Count; i++)
                    {
                        MonitoredQueue monitoredQueueCurrent = m_MonitoredQueues[i] as MonitoredQueue;
                        MonitoredQueue monitoredQueueNew = monitoredQueuesCurrent[i] as MonitoredQueue;

                        if (monitoredQueueCurrent.QueueType != monitoredQueueNew.QueueType ||
                            monitoredQueueCurrent.QueueName != monitoredQueueNew.QueueName ||
                            monitoredQueueCurrent.Active != monitoredQueueNew.Active)
                        {
                            arrayChanged = true;
                            break;
                        }

                    }
                }

                if (arrayChanged)
                {
                    m_MonitoredQueues = monitoredQueuesCurrent;

                }
                else
                {
                    //update the details (but don't support changing their positions in the list (i.e.: the Order))
                    for (int i = 0; i < m_MonitoredQueues.Count; i++)
                    {
                        MonitoredQueue monitoredQueueCurrent = m_MonitoredQueues[i] as MonitoredQueue;
                        MonitoredQueue monitoredQueueNew = monitoredQueuesCurrent[i] as MonitoredQueue;

                        // Order and the other details are copied, but the list positions are kept
                        // as they are.
                        monitoredQueueCurrent.Copy(monitoredQueueNew);
                    }
                }
            }
		}
		/// <summary>
		/// Called only outside the lock, so handlers never run while this object is locked.
		/// </summary>
		private void OnArrayChanged()
		{
			if(ArrayChanged != null)
				ArrayChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// An empty list counts as not loaded, so it is read again on every call until it is
		/// non-empty. Returns false only when the connection is up and the read fails. When
		/// disconnected it returns true and leaves the list empty.
		/// </summary>
		private bool UpdateStationQueues(bool force)
		{
			bool retVal = true;

			lock(this)
			{
				//Clear out everything here if we are supposed to.
				if (force)
					m_StationQueues.Clear();
			
				//Load from the server.
				if (m_StationQueues.Count == 0)
				{
					//Only do this if we are connected.
					if(ConnManager.Up)
					{
						string [] station_queues_encoded = null;
					
						if(ConnManager.UserSettings.UserSettingsGetValue(MODIFY_STATION_QUEUE_LIST, out station_queues_encoded))
						{
							//Decode the value.
							ConvertArrayIntoSortedList(ref station_queues_encoded, ref m_StationQueues);
						}
						else
						{
							retVal = false;
						}
					}
				}
			}
			return retVal;
		}
    
		private bool UpdateUserQueues(bool force)
		{
			bool retVal = true;

			lock(this)
			{
				//Clear out everything here if we are supposed to.
				if (force)
					m_UserQueues.Clear();
			
				//Load from the server.
				if (m_UserQueues.Count == 0)
				{
					//Only do this if we are connected.
					if(ConnManager.Up)
					{
						string [] user_queues_encoded = null;
					
						if(ConnManager.UserSettings.UserSettingsGetValue(MODIFY_USER_QUEUE_LIST, out user_queues_encoded))
						{
							//Decode the value.
							ConvertArrayIntoSortedList(ref user_queues_encoded, ref m_UserQueues);
						}
						else
						{
							retVal = false;
						}
					}
				}
			}
			return retVal;
		}

		private bool UpdateWorkgroupQueues(bool force)
		{
			bool retVal = true;

			lock(this)
			{
				//Clear out everything here if we are supposed to.
				if (force)
					m_WorkgroupQueues.Clear();
			
				//Load from the server.
				if (m_WorkgroupQueues.Count == 0)
				{
					//Only do this if we are connected.
					if(ConnManager.Up)
					{
						string [] client_queues_encoded = null;
					
						if(ConnManager.UserSettings.UserSettingsGetValue(MODIFY_WORKGROUP_QUEUE_LIST, out client_queues_encoded))
						{
							//Decode the value.
							ConvertArrayIntoSortedList(ref client_queues_encoded, ref m_WorkgroupQueues);
						}
						else
						{
							retVal = false;
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// A null value means not loaded. The stored value is whatever the read puts into the out
		/// argument, even on failure.
		/// </summary>
		private bool UpdateMonitoredQueuesEncoded(bool force)
		{
			bool retVal = true;

			lock(this)
			{
				//Clear out everything here if we are supposed to.
				if (force)
					m_MonitoredQueuesEncoded = null;
			
				//Load from the server.
				if (m_MonitoredQueuesEncoded == null)
				{
					//Only do this if we are connected.
					if(ConnManager.Up)
					{
						retVal = ConnManager.UserSettings.UserSettingsGetValue(MONITORED_QUEUES, out m_MonitoredQueuesEncoded);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// Creates the my-interactions queue on first use and names it after the user id once
		/// connected. It reloads its alert options whenever it was just created or renamed, or when
		/// force is set.
		/// </summary>
		private bool UpdateMyInteractionsMonitoredQueue(bool force)
		{
			bool retVal = true;
			lock(this)
			{
				//First make sure we really have one.
				if (m_MyInteractionsMonitoredQueue == null)
				{
					m_MyInteractionsMonitoredQueue = new MyInteractionsMonitoredQueue();
					force = true;
				}

				//Now make sure queue name set.
				if (ConnManager.Up)
				{
					if (m_MyInteractionsMonitoredQueue.QueueName != ConnManager.Connection.UserId)
					{
						//Set the Queue name to the user id.
						m_MyInteractionsMonitoredQueue.QueueName = ConnManager.Connection.UserId;
						force = true;
					}
				}
			
				//Now reload the data.
				if (ConnManager.Up)
				{
					if(force)
					{
						//Now update the data on this object.
						string sProperty;

						// A failed read gives an empty ring sound, and every failed flag read
						// gives false.
						if (!ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERT_SOUND_CALL,out sProperty))
							sProperty = String.Empty;
						m_MyInteractionsMonitoredQueue.CallRingSound = sProperty;


						bool bProperty = false;
						if(ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_PC,out sProperty))
						{
							bProperty = UserSettings.VALUE_TRUE == sProperty;
						}
						m_MyInteractionsMonitoredQueue.RingPC = bProperty;


						bProperty = false;
						if(ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_PHONE,out sProperty))
						{
							bProperty = UserSettings.VALUE_TRUE == sProperty;
						}
						m_MyInteractionsMonitoredQueue.RingPhone = bProperty;


						bProperty = false;
						if(ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_ON_PHONE,out sProperty))
						{
							bProperty = UserSettings.VALUE_TRUE == sProperty;
						}
						m_MyInteractionsMonitoredQueue.RingWhenOnPhone = bProperty;
						
						
						bProperty = false;
						if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_POP_CLIENT,out sProperty))
						{
							bProperty = UserSettings.VALUE_TRUE == sProperty;
						}
						m_MyInteractionsMonitoredQueue.PopClient = bProperty;

						bProperty = false;
						if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_POP_CLIENT_FOR_WORKITEMS,out sProperty))
						{
							bProperty = UserSettings.VALUE_TRUE == sProperty;
						}
						m_MyInteractionsMonitoredQueue.PopClientForWorkItems = bProperty;

						bProperty = false;
						if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.DESKTOP_ALERT_DISPLAY,out sProperty))
						{
							bProperty = UserSettings.VALUE_TRUE == sProperty;
						}
						m_MyInteractionsMonitoredQueue.DisplayDesktopAlerts = bProperty;
					}
				}
			}	
            return retVal;
		}


		//Also remember to set the visible flag to true.
		private MonitoredQueue CreateDefaultMonitoredQueue()
		{
			MonitoredQueue monitoredQueue = new MonitoredQueue();
			monitoredQueue.QueueType = MonitoredQueueType.None;
			monitoredQueue.QueueName = string.Empty;
			monitoredQueue.FriendlyName = string.Empty;
			monitoredQueue.Active = true;
			monitoredQueue.Visible = true;
			monitoredQueue.Order = m_MonitoredQueues.Count;


			if (ConnManager.Up)
			{
				string sProperty;

				bool bProperty = false;
				if(ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_PC,out sProperty))
				{
					bProperty = (UserSettings.VALUE_TRUE == sProperty);
				}
				bool bRingPC = bProperty;

				bProperty = false;
				if(ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_PHONE,out sProperty))
				{
					bProperty = UserSettings.VALUE_TRUE == sProperty;
				}
				bool bRingPhone = bProperty;

				bProperty = false;
				if(ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_ON_PHONE,out sProperty))
				{
					bProperty = UserSettings.VALUE_TRUE == sProperty;
				}
				bool bRingOnPhone = bProperty;
		
				bProperty = false;
				if(ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_POP_CLIENT,out sProperty))
				{
					bProperty = UserSettings.VALUE_TRUE == sProperty;
				}
				bool bPopClient = bProperty;

				bProperty = false;
				if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.DESKTOP_ALERT_DISPLAY,out sProperty))
				{
					bProperty = UserSettings.VALUE_TRUE == sProperty;
				}
				bool bDesktopAlertDisplay = bProperty;

				// New queues use the default monitored-queue ring sound, not the user's own call
				// sound.
				string sDefaultRingSound = RingSoundHelper.DefaultMonitoredQueueRingSound;


				monitoredQueue.RingPC = bRingPC;
				monitoredQueue.RingPhone = bRingPhone;
				monitoredQueue.RingWhenOnPhone = bRingOnPhone;
				monitoredQueue.CallRingSound = sDefaultRingSound;
				monitoredQueue.PopClient = bPopClient;
				monitoredQueue.DisplayDesktopAlerts = bDesktopAlertDisplay;
			}
			

			return monitoredQueue;
		}

		//Implements IConnManagerCallback
		
		/// <summary>
		/// Implements NewConn from IConnManagerCallback.
		/// </summary>
		public void NewConn()
		{
            // Every list is forced to reload for the new connection. The chain stops at the first
            // read that fails, leaving the current list untouched.
            using (TraceTopics.Desktop.scope("MonitoredQueuesData.NewConn"))
            {
                //Start monitoring the user settings.
                ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
                bool arrayChanged = false;
                lock (this)
                {
                    if (UpdateStationQueues(true))
                    {
                        if (UpdateUserQueues(true))
                        {
                            if (UpdateWorkgroupQueues(true))
                            {
                                if (UpdateMyInteractionsMonitoredQueue(true))
                                {

                                    if (UpdateMonitoredQueuesEncoded(true))
                                    {
                                        UpdateAndCheckForChanges(out arrayChanged);
                                    }
                                }
                            }
                        }
                    }
                }
                if (arrayChanged)
                    OnArrayChanged();
            }
		}
		
		/// <summary>
		/// Implements ConnUp from ConnManagerCallback
		/// </summary>
		public void ConnUp()
		{
            // No force here, so only the lists that are still empty or null are read again.
            using (TraceTopics.Desktop.scope("MonitoredQueuesData.ConnUp"))
            {
                bool arrayChanged = false;
                lock (this)
                {
                    //Make sure we're up to date, just in case something happened
                    //that we didn't find out about.
                    if (UpdateStationQueues(false))
                    {
                        if (UpdateUserQueues(false))
                        {
                            if (UpdateWorkgroupQueues(false))
                            {
                                if (UpdateMyInteractionsMonitoredQueue(false))
                                {

                                    if (UpdateMonitoredQueuesEncoded(false))
                                    {
                                        UpdateAndCheckForChanges(out arrayChanged);
                                    }
                                }
                            }
                        }
                    }
                }
                // do the array changed event outside the lock (so we don't hold the lock in any callbacks)
                if (arrayChanged)
                    OnArrayChanged();
            }       
        }
		/// <summary>
		/// Implements ConnDown from IConnManagerCallback.
		/// </summary>
		public void ConnDown()
		{
			
		}
		
		/// <summary>
		/// Implements ConnManagerCallbackConnKilled.
		/// </summary>

		public void ConnKilled()
		{
            // Forcing while disconnected clears all cached lists and the encoded setting without
            // reloading them. UpdateMonitoredQueuesEncoded then returns true with a null value,
            // and UpdateAndCheckForChanges reaches DecodeMonitoredQueues, which returns early,
            // leaving the list empty.
            using (TraceTopics.Desktop.scope("MonitoredQueuesData.ConnKilled"))
            {
                bool arrayChanged = false;
                lock (this)
                {
                    //Punt everything in case someone else connects.
                    if (UpdateStationQueues(true))
                    {
                        if (UpdateUserQueues(true))
                        {
                            if (UpdateWorkgroupQueues(true))
                            {
                                if (UpdateMyInteractionsMonitoredQueue(true))
                                {

                                    if (UpdateMonitoredQueuesEncoded(true))
                                    {
                                        UpdateAndCheckForChanges(out arrayChanged);
                                    }
                                }
                            }
                        }
                    }
                }
                // do the array changed event outside the lock (so we don't hold the lock in any callbacks)
                if (arrayChanged)
                    OnArrayChanged();
            }
        }
	}

	
    /// <summary>
    /// An ArrayList with two views. When VisibleMode is on, Count, the indexer, Insert, RemoveAt
    /// and ToArray address visible MonitoredQueue items only, and indices count visible items. When
    /// it is off, they act on the raw list. VisibleCount is kept separately and must match the
    /// number of visible items.
    /// </summary>
    public class MonitoredQueuesArrayList : ArrayList
    {
        //Some properties.
        private bool m_bVisibleMode = true;
        private int m_nVisibleCount = 0;

        public override void Clear()
        {
            m_nVisibleCount = 0;
            base.Clear();
        }

        public bool VisibleMode
        {
            get { return m_bVisibleMode; }
            set { m_bVisibleMode = value; }
        }
        public int VisibleCount
        {
            get { return m_nVisibleCount; }
            set { m_nVisibleCount = value; }
        }


        public override int Count
        {
            get
            {
                if (!m_bVisibleMode)
                    return base.Count;
                else
                    return m_nVisibleCount;
            }
        }

        public override int Add(object value)
        {
            if (!m_bVisibleMode)
                return base.Add(value);

            // Counts the item as visible whatever its Visible flag is.
            m_nVisibleCount++;
            return base.Add(value);
        }
        public override void RemoveAt(int index)
        {
            if (!m_bVisibleMode)
            {
                base.RemoveAt(index);
                return;
            }

            // The index counts visible items. If no visible item exists there, -1 reaches
            // base.RemoveAt, which throws.
            base.RemoveAt(FindVisibleItemByIndex(index));
            m_nVisibleCount--;
        }

        public override void Insert(int index, object value)
        {
            if (!m_bVisibleMode)
            {
                base.Insert(index, value);
                return;
            }

            // Index equal to VisibleCount means insert after the last visible item. Any larger or
            // negative index throws.
            if (index >= 0 && index <= m_nVisibleCount)
            {
                //First we need to translate the index.
                int nValidIndex = FindVisibleItemByIndex(index);

                if (nValidIndex >= 0)
                {
                    base.Insert(nValidIndex, value);
                }
                else
                {
                    //Add the item at the end BUT still insert it into the list.
                    //This can happen if there aren't any other visible items.
                    base.Insert(base.Count, value);
                }

                m_nVisibleCount++;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

        }

        public override object this[int index]
        {
            get
            {
                if (!m_bVisibleMode)
                    return base[index];
                return base[FindVisibleItemByIndex(index)];
            }
            set
            {
                if (!m_bVisibleMode)
                {
                    base[index] = value;
                    return;
                }

                // Assigning null to a visible slot reduces VisibleCount. Filling a slot that holds
                // null raises it.
                if (value == null && base[FindVisibleItemByIndex(index)] != null) //Protect against wacked out +/- negative VisibleCount errors.
                    m_nVisibleCount--;
                else if (base[FindVisibleItemByIndex(index)] == null)
                    m_nVisibleCount++;
                
                base[FindVisibleItemByIndex(index)] = value;
            }
        }
        public override Array ToArray(Type type)
        {
            if (this.VisibleMode)
            {
                // The type argument is ignored in visible mode. The result is always a
                // MonitoredQueue array sized by VisibleCount, and trailing slots stay null if
                // fewer items are visible.
                MonitoredQueue[] MQarray = new MonitoredQueue[this.VisibleCount];
                int nIndex = 0;
                for (int i = 0; i < base.Count; i++)
                {
                    MonitoredQueue monitoredQueue = base[i] as MonitoredQueue;

                    if ((monitoredQueue != null) && (monitoredQueue.Visible))
                    {
                        MQarray[nIndex++] = monitoredQueue;
                    }
                }
                return MQarray;
            }
            else
            {
                return base.ToArray(type);
            }
        }

        /// <summary>
        /// Maps a visible index to a raw index. Returns -1 when the index is past the last visible
        /// item, or when VisibleMode is off. Every stored item must be a non-null MonitoredQueue,
        /// or the cast throws.
        /// </summary>
        private int FindVisibleItemByIndex(int nIndex)
        {
            if (!m_bVisibleMode)
                return -1;

            int nCurVisibleIndex = 0;
            for (int i = 0; i < base.Count; i++)
            {
                if (((MonitoredQueue)base[i]).Visible)
                {
                    if (nCurVisibleIndex == nIndex)
                    {
                        return i;
                    }
                    nCurVisibleIndex++;
                }
            }
            return -1;

        }
    }
}
