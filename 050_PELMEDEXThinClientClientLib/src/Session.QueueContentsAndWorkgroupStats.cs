/*
 * Implements the queue-watch, queue-contents and workgroup-statistics parts of the session. Each
 * server request is a message built and sent through m_IceLibSession, and its reply is checked
 * with CheckLastError. Exceptions are stored with SetLastError and reported to the caller as a
 * false or null result. Queue and conference notifications are parsed from a NotifierReader into
 * name/value arrays, which are applied to cached Interaction objects held by
 * m_WatchedInteractions. Workgroup watchers live in _groupsStatsWatchers, which is guarded by its
 * SyncRoot; each watcher holds one or more delegates, and the server is only asked to start or
 * stop when the first delegate is added or the last is removed.
 */
namespace PELMEDEX.ThinClient.ClientLib
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;

	using PELMEDEX.ThinBridge;
	// using PELMEDEX.ThinClient.Core; (nothing of it is used)
	// using PELMEDEX.ThinClient.ClientLib.Licensing; (nothing of it is used)

	public partial class Session : 
		MarshalByRefObject,
		ISessionSite,
		IDisposable,
		IErrorState,
		IConnection,
		IProfile,
		IUserSettings,
		IVoicePrompts,
		IQueue,
		IInteractions,
		IDirectories,
		IGeneralEvents,
		ILicense,
		IVoiceMessage,
		IServerParameters
	{
		/// <summary>
		/// Removes one callback's watch on a queue. If it is the only watcher, the whole server
		/// watch is stopped. Otherwise the server is asked to narrow its column set to what the
		/// other watchers still need, and only this monitor is removed. Returns false when the
		/// callback is not registered on the queue or the server request fails.
		/// </summary>
		public bool QueueStopWatch(IQueueWatchCallback p_Callback, string p_ScopedQueueName)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("QueueStopWatch") )
			{
				_server.CheckSession();

				if( p_Callback == null)
				{
					throw new ArgumentNullException("p_Callback");
				}
				if( p_ScopedQueueName == null)
				{
					throw new ArgumentNullException("p_ScopedQueueName");
				}
				else if( p_ScopedQueueName.Length == 0)
				{
					throw new ArgumentException("Empty", "p_ScopedQueueName");
				}

				bool l_Ret = false;

				// Stays 0 unless p_Callback is found; it then holds the number of watchers on the
				// queue. For example, two callbacks on one queue with one of them passed in gives
				// 2, which takes the column-change branch.
				int l_Count = 0;

				lock(m_QueueWatch.Callbacks)
				{
					ArrayList al = m_QueueWatch.Callbacks[p_ScopedQueueName] as ArrayList;

					if(al != null)
					{
						foreach(QueueMonitorInfo l_Info in al)
						{
							if(l_Info.Callback == p_Callback)
							{
								l_Count = al.Count;
								break;
							}
						}
					}
				}

				if(l_Count == 1)
				{
					// The local watcher and the cached interactions for the queue are only dropped
					// after the server confirms the stop.
					l_Ret = RequestQueueStopWatch(p_ScopedQueueName);

					if(l_Ret)
					{
						m_QueueWatch.RemoveOnlyWatcher(p_ScopedQueueName);
						m_WatchedInteractions.RemoveInteractionsFromQueue(p_ScopedQueueName);
					}
				}
				else if(l_Count > 1)
				{
					lock(m_QueueWatch.Callbacks)
					{
						QueueMonitorInfo l_Monitor = null;

						// A case-insensitive dictionary used as a set, so a column wanted by
						// several watchers, for example "Name" and "name", appears only once in
						// the request.
						HybridDictionary l_Columns = new HybridDictionary(true);

						// Get all col names the client wants to see...

						ArrayList l_Holder = (ArrayList)m_QueueWatch.Callbacks[p_ScopedQueueName];

						for(int i = 0; i < l_Holder.Count; i++)
						{
							QueueMonitorInfo l_Info = (QueueMonitorInfo)l_Holder[i];

							if(l_Info.Callback == p_Callback)
							{
								l_Monitor = l_Info;
							}
							else
							{
								// Only the other watchers' attributes are gathered, so columns
								// that only this callback needed drop out of the new set.
								foreach(string j in l_Info.AttributeNames)
								{
									l_Columns[j] = null;
								}
							}
						}

						if(l_Monitor != null)
						{
							string[] l_NamesArray = new string[l_Columns.Count];

							l_Columns.Keys.CopyTo(l_NamesArray, 0);

							// The monitor is removed locally only if the server accepts the
							// reduced column list.
							l_Ret = _server.RequestQueueChangeCols(p_ScopedQueueName, l_NamesArray);

							if(l_Ret)
							{
								m_QueueWatch.Remove(p_ScopedQueueName, l_Monitor);
							}
						}
					}
				}

				return l_Ret;
			}
		}

		public event QueueLostRightsEvent QueueLostRights
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// The Synchronized accessors lock on the Session instance, so concurrent add and
				// remove calls cannot lose a handler while the delegate is being recombined.
				h = (QueueLostRightsEvent)Delegate.Combine(h, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				h = (QueueLostRightsEvent)Delegate.Remove(h, value);
			}
		}

		/// <summary>
		/// Sends the queue name and reads back a count followed by one entry per interaction. Each
		/// wire ID is mapped to a cached Interaction, which is created if it does not exist. On any
		/// failure the method returns false and leaves p_Interactions null.
		/// </summary>
		public bool QueueGetContents(string p_ScopedQueueName, out Interaction[] p_Interactions)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("QueueGetContents") )
			{
				p_Interactions = null;

				_server.CheckSession();

				bool l_Ret = false;

				try
				{
					Message l_Request = m_IceLibSession.CreateMessage(Convert.ToInt64(43));

					l_Request.Payload.Writer.Write(p_ScopedQueueName);

					// Calling Begin and then End straight away makes this a blocking round trip.
					IAsyncResult l_IAsyncResult = m_IceLibSession.BeginSendMessage(l_Request, null, null);
					Message l_Response = m_IceLibSession.EndSendMessage(l_IAsyncResult);

					// The reply starts with its error status; the count and entries follow only
					// when that check passes.
					if(CheckLastError(l_Response.Payload.Reader))
					{
						uint l_Count = l_Response.Payload.Reader.ReadUInt32();

						Interaction[] l_Ints = new Interaction[l_Count];

						for(uint i = 0; i < l_Count; i++)
						{
							// Each entry carries a queue name before its wire ID; the name is read
							// here so the reader stays aligned with the next field.
							string l_ScopedQueueName = l_Response.Payload.Reader.ReadString();

							uint l_WireID = l_Response.Payload.Reader.ReadUInt32();

							l_Ints[i] = GetInteraction(l_WireID, true);
						}

						p_Interactions = l_Ints;

						l_Ret = true;
					}
				}
				catch(Exception recvException)
				{
					SetLastError(recvException);
				}

				return l_Ret;
			}
		}

		/// <summary>
		/// Sends the stop-watch monitor type with the queue name. Success needs both the reply's
		/// overall error status and its per-item error list to pass, read in that order.
		/// </summary>
		bool RequestQueueStopWatch(string p_ScopedQueueName)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("RequestQueueStopWatch") )
			{
				_server.CheckSession();

				bool l_Ret = false;

				try
				{
					Message l_Request = m_IceLibSession.CreateMessage(Convert.ToInt64(41));

					l_Request.Payload.Writer
						.Write((int)QueueMonitorType.QueueStopWatch)
						.Write(p_ScopedQueueName);

					IAsyncResult l_IAsyncResult = m_IceLibSession.BeginSendMessage(l_Request, null, null);
					Message l_Response = m_IceLibSession.EndSendMessage(l_IAsyncResult);

					if(CheckLastError(l_Response.Payload.Reader))
					{
						if(CheckLastErrorList(l_Response.Payload.Reader))
						{
							l_Ret = true;
						}
					}
				}
				catch(Exception recvException)
				{
					SetLastError(recvException);
				}

				return l_Ret;
			}
		}

		/// <summary>
		/// Reads one queue item in stream order: queue name, wire ID, then attribute pairs. The
		/// name is interned so repeated queue names share one string instance.
		/// </summary>
		private QueueItemInfo GetQueueItemInfo(NotifierReader p_Reader)
		{
			QueueItemInfo l_Info = new QueueItemInfo();

			l_Info.ScopedQueueName = string.Intern(p_Reader.ReadString());

			l_Info.WireID = p_Reader.ReadUInt32();

			ReadAttributes(p_Reader, out l_Info.Names, out l_Info.Values);

			return l_Info;
		}

		/// <summary>
		/// At Note level the trace includes every name=&gt;value pair; otherwise only the queue and
		/// interaction ID are traced at status level. The attributes are applied to the cached
		/// interaction keyed by the queue name.
		/// </summary>
		private void UpdateQueueItemCache(QueueItemInfo info, out Interaction p_Int, out string[] p_ChangedAttributeNames)
		{
			if(TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
			{
				TraceTopics.ClientLibSession.note(
					"UpdateQueueItem: QueueName={}, IntId={}, Names=>Values=({})",
					info.ScopedQueueName,
					info.WireID,
					TraceNameValuePairs(info.Names, info.Values));
			}
			else
			{
				TraceTopics.ClientLibSession.status(
					"UpdateQueueItem: QueueName={}, IntId={}",
					info.ScopedQueueName,
					info.WireID);
			}

			p_Int = UpdateCachedInteractionAttributes(info.WireID, info.Names, info.Values, info.ScopedQueueName);
			p_ChangedAttributeNames = info.Names;
		}

		private void UpdateQueueItem(NotifierReader p_Reader, out string p_ScopedQueueName, 
									out Interaction p_Int, out string[] p_ChangedAttributeNames)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("UpdateQueueItem") )
			{
				p_Int = null;
				p_ChangedAttributeNames = null;

				// Parsing finishes before the cache is touched, so the whole item is read before
				// any attribute is applied.
				QueueItemInfo l_Info = GetQueueItemInfo(p_Reader);

				p_ScopedQueueName = l_Info.ScopedQueueName;
				UpdateQueueItemCache(l_Info, out p_Int, out p_ChangedAttributeNames);
			}
		}

		/// <summary>
		/// Pairs names and values by index, so p_Values must be at least as long as p_Names; arrays
		/// from ReadAttributes always have equal length.
		/// </summary>
		private void UpdateAttributes(InteractionCache p_IntCache, string[] p_Names, string[] p_Values)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("UpdateAttributes") )
			{
				for(uint u = 0; u < p_Names.Length; ++u)
				{
					p_IntCache.SetAttribute(p_Names[u], p_Values[u]);
				}
			}
		}

		/// <summary>
		/// Reads a UInt32 count followed by alternating name and value strings. For example, a
		/// count of 2 reads name1, value1, name2, value2. A count of 0 yields empty arrays, not
		/// null.
		/// </summary>
		private void ReadAttributes(NotifierReader p_Reader, out string[] p_Names, out string[] p_Values)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("ReadAttributes") )
			{
				uint l_Count = p_Reader.ReadUInt32();

				p_Names = new string[l_Count];
				p_Values = new string[l_Count];

				for(uint u = 0; u < l_Count; ++u)
				{
					p_Names[u] = p_Reader.ReadString();
					p_Values[u] = p_Reader.ReadString();
				}
			}
		}

		/// <summary>
		/// An added conference item is parsed and cached exactly like an update; the list of
		/// changed attribute names is discarded.
		/// </summary>
		private void AddQueueConferenceItem(NotifierReader p_Reader, out string p_ScopedQueueName,
											out Interaction p_Int, out Interaction p_IntConference, out int p_ConferenceID)
		{
			string[] l_ChangedAttributeNames;

			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("AddQueueConferenceItem") )
			{
				UpdateQueueConferenceItem(p_Reader, out p_ScopedQueueName,
											 out p_Int, out p_IntConference, out p_ConferenceID, out l_ChangedAttributeNames);
			}
		}

		private Interaction GetInteraction(uint p_WireID, bool p_CreateNew)
		{
			return m_WatchedInteractions.GetInteraction(p_WireID, p_CreateNew);
		}

		/// <summary>
		/// Reads the queue name, parent wire ID, conference wire ID, conference ID and attributes,
		/// in that order. The conference item's attributes are cached under the conference ID
		/// rather than the queue name. The parent interaction is only looked up, or created, and is
		/// not changed.
		/// </summary>
		private void UpdateQueueConferenceItem(NotifierReader p_Reader, out string p_ScopedQueueName,
			out Interaction p_Int, out Interaction p_IntConference, out int p_ConferenceID, out string[] p_ChangedAttributeNames)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("UpdateQueueConferenceItem") )
			{
				p_Int = null;
				p_IntConference = null;

				p_ScopedQueueName = string.Intern(p_Reader.ReadString());

				uint l_ParentItem = p_Reader.ReadUInt32();
				uint l_ConfItem = p_Reader.ReadUInt32();

				// Read as a signed Int32 but traced as unsigned through DataConverters.ToUInt.
				p_ConferenceID = p_Reader.ReadInt32();

				TraceTopics.ClientLibSession.status(
                    "UpdateQueueConferenceItem: QueueName={}, ParentIntId={}, ConfIntId={}, ConfId={}",
					p_ScopedQueueName,
					l_ParentItem,
					l_ConfItem,
					DataConverters.ToUInt(p_ConferenceID));
        
				string[] l_Names;
				string[] l_Values;

				ReadAttributes(p_Reader, out l_Names, out l_Values);

				p_IntConference = UpdateCachedInteractionAttributes(l_ConfItem, l_Names, l_Values, p_ConferenceID);

				p_Int = GetInteraction(l_ParentItem, true);

				p_ChangedAttributeNames = l_Names;
			}
		}

		/// <summary>
		/// The key selects the owner of the cache entry: a queue name string for queue items, or a
		/// boxed conference ID for conference items. Names are passed to GetCachedInteraction as
		/// well as being applied afterwards.
		/// </summary>
		private Interaction UpdateCachedInteractionAttributes(uint item, string[] Names, string[] Values, object key)
		{
			InteractionCache l_Cache = m_WatchedInteractions.GetCachedInteraction(item, Names, key);

			UpdateAttributes(l_Cache, Names, Values);

			return l_Cache.Interaction;
		}

		/// <summary>
		/// Uses the same header layout as UpdateQueueConferenceItem but carries no attributes. It
		/// stops watching the conference item under its conference ID and returns that Interaction
		/// through the out parameter. The parent is still fetched, or created.
		/// </summary>
		void RemoveQueueConferenceItem(NotifierReader p_Reader, out string p_ScopedQueueName, 
			out Interaction p_Int, out Interaction p_IntConference, out int p_ConferenceID)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("RemoveQueueConferenceItem") )
			{
				p_Int = null;
				p_IntConference = null;

				p_ScopedQueueName = string.Intern(p_Reader.ReadString());

				uint l_ParentItem = p_Reader.ReadUInt32();
				uint l_ConfItem = p_Reader.ReadUInt32();

				p_ConferenceID = p_Reader.ReadInt32();

				TraceTopics.ClientLibSession.status(
						"RemoveQueueConferenceItem: QueueName={}, ParentIntId={}, ConfIntId={}, ConfId={}",
						p_ScopedQueueName,
						l_ParentItem,
						l_ConfItem,
						DataConverters.ToUInt(p_ConferenceID));

				m_WatchedInteractions.StopWatch(l_ConfItem, p_ConferenceID, out p_IntConference);

				p_Int = GetInteraction(l_ParentItem, true);
			}
		}

		/// <summary>
		/// Linear scan that matches each watcher with Equals against the workgroup string. The lock
		/// is re-entrant, so callers that already hold SyncRoot, such as
		/// BeginWorkgroupStatsStopWatch, can call this method.
		/// </summary>
		private GroupStatWatcher FindGroupStatWatcher(string workgroup)
		{
			lock(_groupsStatsWatchers.SyncRoot)
			{
				foreach(GroupStatWatcher watcher in _groupsStatsWatchers)
				{
					if(watcher.Equals(workgroup))
					{
						return watcher;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// When the workgroup is already watched, the delegate is attached and the wait state
		/// completes synchronously with Success. Otherwise a new watcher is registered and a start
		/// request is sent asynchronously. The returned wait state is what the End method expects.
		/// </summary>
		public IAsyncResult BeginWorkgroupStatsStartWatch(string workgroup, WorkgroupStatsEventDelegate method,
			System.AsyncCallback asyncallback, object state)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("Session.BeginWorkgroupStatsStartWatch workgroup:{}", workgroup) )
			{
				_server.CheckSession();

				//Check if this is first time watching this group, if so, start a new watch, if not, add to callbacks...
				if(workgroup == null || workgroup.Length == 0)
				{
					// An empty name raises ArgumentNullException as well as a null one.
					throw new ArgumentNullException("workgroup");
				}
				if(method == null)
				{
					throw new ArgumentNullException("method");
				}

				WorkgroupStatsWatchWaitState state2 = new WorkgroupStatsWatchWaitState(asyncallback, state, workgroup, method);
				GroupStatWatcher groupwatcher = FindGroupStatWatcher(workgroup);
				if(groupwatcher != null)
				{
					TraceTopics.ClientLibSession.note("Session.WorkgroupStatsStartWatch already watching workgroup:{}, adding to the event list", workgroup);
					groupwatcher.AddEvent(method);
					state2.SetCompletedSynchronously();
					state2.Success = true;
				}
				else
				{
					GroupStatWatcher watcher = new GroupStatWatcher(workgroup, method);
					lock(_groupsStatsWatchers.SyncRoot)
					{
						// The watcher is added before the request is sent, so HandleWorkgroupStats
						// can find it when the callback parses the initial stats in the reply.
						_groupsStatsWatchers.Add(watcher);
					}

					TraceTopics.ClientLibSession.verbose("Session.WorkgroupStatsStartWatch starting new watch for {}", workgroup);
					Message msg = m_IceLibSession.CreateMessage(Convert.ToInt64(290));
					msg.Payload.Writer.Write(workgroup);
                  
					// The callback gets the inner send result back through
					// state2.IntermediateResult.
					state2.IntermediateResult = m_IceLibSession.BeginSendMessage(msg, this.WorkgroupStatsStartWatchCallback,
						state2);
				}
				return state2;
			}
		}

		/// <summary>
		/// On success, the reply's initial statistics are parsed into the watcher. On failure, this
		/// delegate is removed, and the watcher too if no delegates remain. WaitComplete runs on
		/// both paths.
		/// </summary>
		private void WorkgroupStatsStartWatchCallback(System.IAsyncResult result)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("Session.WorkgroupStatsStartWatchCallback") )
			{
				if(result == null)
				{
					throw new ArgumentNullException("result");
				}
				WorkgroupStatsWatchWaitState realresult = result.AsyncState as WorkgroupStatsWatchWaitState;
				if(realresult == null)
				{
					throw new ArgumentException("Mismatched result object", "result");
				}
				Message reply = null;
				try
				{
					reply = m_IceLibSession.EndSendMessage(realresult.IntermediateResult);
				}
				catch(Exception recvException)
				{
					SetLastError(recvException);
				}
				if(reply != null && CheckLastError(reply.Payload.Reader))
				{
					HandleWorkgroupStats(reply);

					realresult.Success = true;
				}
				else
				{
					TraceTopics.ClientLibSession.error("Session.WorkgroupStatsStartWatchCallback failed to start watch for {}, error:{}",
						realresult.Workgroup, this.GetLastErrorText());

					//Remove the GroupStatWatcher this wasnt called by the base class and might not get removed otherwise...
					GroupStatWatcher watch = FindGroupStatWatcher(realresult.Workgroup);
					if(watch != null)
					{
						lock(_groupsStatsWatchers.SyncRoot)
						{
							// RemoveEvent returns how many delegates are left; the watcher is only
							// dropped when none are, so a delegate added meanwhile keeps it alive.
							if(watch.RemoveEvent(realresult.Method) == 0)
							{
								_groupsStatsWatchers.Remove(watch);
							}
						}
					}
				}
				IntermediateWaitState.WaitComplete(result);
			}
		}

		/// <summary>
		/// Accepts only the wait state returned by BeginWorkgroupStatsStartWatch, waits on its
		/// Event and then returns the Success flag.
		/// </summary>
		public bool EndWorkgroupStatsStartWatch(IAsyncResult result)
		{
			if(result == null)
			{
				throw new ArgumentNullException("result");
			}
			Session.WorkgroupStatsWatchWaitState realresult = result as Session.WorkgroupStatsWatchWaitState;
			if(realresult == null)
			{
				throw new ArgumentException("Mismatched result object", "result");
			}
			realresult.Event.WaitOne();
			return realresult.Success;
		}
	  
		/// <summary>
		/// Detaches the delegate and only asks the server to stop when no delegates remain.
		/// Stopping a workgroup that is not being watched counts as success.
		/// </summary>
		public System.IAsyncResult BeginWorkgroupStatsStopWatch(string workgroup, WorkgroupStatsEventDelegate method,
			System.AsyncCallback asyncallback, object state)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("Session.BeginWorkgroupStatsStopWatch workgroup:{}", workgroup) )
			{
				_server.CheckSession();

				if(workgroup == null || workgroup.Length == 0)
				{
					throw new ArgumentNullException("workgroup");
				}
				if(method == null)
				{
					throw new ArgumentNullException("method");
				}
				WorkgroupStatsWatchWaitState state2 = new WorkgroupStatsWatchWaitState(asyncallback, state, workgroup, method);
				// Find, RemoveEvent and the list removal all run under one lock, so the remaining
				// count and the list stay consistent.
				lock(this._groupsStatsWatchers.SyncRoot)
				{
					//find the groupstatwatcher and remove callback...
					GroupStatWatcher groupwatch = FindGroupStatWatcher(workgroup);
					if(groupwatch == null)
					{
						TraceTopics.ClientLibSession.note("Session.BeginWorkgroupStatsStopWatch not watching workgroup:{}", workgroup);
						state2.SetCompletedSynchronously();
						state2.Success = true;
					}
					else
					{
						// For example, with two delegates attached, removing one returns 1: the
						// call completes synchronously and no message is sent.
						int count = groupwatch.RemoveEvent(method);
						if(count > 0)
						{
							TraceTopics.ClientLibSession.note("Session.BeginWorkgroupStatsStopWatch removed watcher but more exist:{} workgroup", count, workgroup);
							state2.SetCompletedSynchronously();
							state2.Success = true;
						}
						else
						{
							// The watcher leaves the list before the server confirms the stop, and
							// a failed stop does not put it back.
							_groupsStatsWatchers.Remove(groupwatch);
						}
					}
				}
				// Only the last-delegate branch leaves the state incomplete, so that is the only
				// case that sends a message.
				if(!state2.CompletedSynchronously) //Perform the actual watch stop...
				{
					TraceTopics.ClientLibSession.verbose("Session.BeginWorkgroupStatsStopWatch stopping watch for {}", workgroup);
					Message msg = m_IceLibSession.CreateMessage(Convert.ToInt64(291));
					msg.Payload.Writer.Write(workgroup);
                  
					state2.IntermediateResult = m_IceLibSession.BeginSendMessage(msg, this.WorkgroupStatsStopWatchCallback,
						state2);
				}
                  
				return state2;
			}
		}

		public bool EndWorkgroupStatsStopWatch(IAsyncResult result)
		{
			if(result == null)
			{
				throw new ArgumentNullException("result");
			}
			Session.WorkgroupStatsWatchWaitState realresult = result as Session.WorkgroupStatsWatchWaitState;
			if(realresult == null)
			{
				throw new ArgumentException("Mismatched result object", "result");
			}
			realresult.Event.WaitOne();
			return realresult.Success;
		}

		/// <summary>
		/// Success is set only when the reply's error check passes. WaitComplete runs afterwards in
		/// every case.
		/// </summary>
		private void WorkgroupStatsStopWatchCallback(System.IAsyncResult result)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("Session.WorkgroupStatsStopWatchCallback") )
			{
				if(result == null)
				{
					throw new ArgumentNullException("result");
				}
				WorkgroupStatsWatchWaitState realresult = result.AsyncState as WorkgroupStatsWatchWaitState;
				if(realresult == null)
				{
					throw new ArgumentException("Mismatched result object", "result");
				}
				Message reply = null;
				try
				{
					reply = m_IceLibSession.EndSendMessage(realresult.IntermediateResult);
				}
				catch(Exception recvException)
				{
					SetLastError(recvException);
				}

				if(reply != null && CheckLastError(reply.Payload.Reader))
				{
					realresult.Success = true;
				}
				else
				{
					TraceTopics.ClientLibSession.error("Session.WorkgroupStatsStartWatchCallback failed to start watch for {}, error:{}",
						realresult.Workgroup, this.GetLastErrorText());
				}
				IntermediateWaitState.WaitComplete(result);
			}
		}

		/// <summary>
		/// A reply can hold several workgroup records back to back, and they are read until the
		/// stream ends. An unknown workgroup or schema ends the whole parse and leaves later
		/// records unread. Exceptions are traced and not rethrown.
		/// </summary>
		private void HandleWorkgroupStats(Message message)
		{
			try
			{
				TraceTopics.ClientLibSession.verbose("Session.HandleWorkgroupStats");
				while(message.Payload.Reader.BaseStream.Position < message.Payload.Reader.BaseStream.Length)
				{
					WorkgroupStats stats = new WorkgroupStats();
					string workgroup = message.Payload.Reader.ReadString();
                  
					GroupStatWatcher watch = FindGroupStatWatcher(workgroup);
					if(watch == null)
					{
						TraceTopics.ClientLibSession.warning("Session.HandleWorkgroupStats can't find watcher for workgroup:{}", workgroup);
						return;
					}

					using(TraceTopics.ClientLibSession.scope(I3Trace.TraceLevel_Note,
						"Session.HandleWorkgroupStats workgroup:{}", workgroup))
					{
						// Only schema version 2 has the field layout read below.
						int schema = message.Payload.Reader.ReadInt32(); //Schema version for this message incase it changes in the future I can tell this way...
						if(schema != 0x02)
						{
							TraceTopics.ClientLibSession.warning("Session.HandleWorkgroupStats recived a stat message with an unrecgonized schema number {} workgroup:{}", schema, workgroup);
							return;
						}

						//Now stream in what I want...
						stats.InteractionsWaiting = message.Payload.Reader.ReadInt32();
						stats.LongestInteractionWaiting = StreamDateTime.Read(message.Payload.Reader);
						// A value equal to _defaultDateTime is treated as "no interaction
						// waiting": the flag is cleared and the clock skew is not applied.
						if(stats.LongestInteractionWaiting == _defaultDateTime)
						{
							stats.LongestInteractionWaitingSet = false;
						}
						else
						{
							stats.LongestInteractionWaitingSet = true;
							// Only real timestamps are adjusted by ClockSkew.
							stats.LongestInteractionWaiting += this.ClockSkew;
						}


						stats.AgentsLoggedIn = message.Payload.Reader.ReadInt32();
						stats.AgentsAvailable = message.Payload.Reader.ReadInt32();
						stats.OnACD = message.Payload.Reader.ReadInt32();
						stats.OnACW = message.Payload.Reader.ReadInt32();

						// Shift statistics come before period statistics in the stream, and this
						// order must match.
						this.ReadQueueStats(message, stats.ShiftStats);
						this.ReadQueueStats(message, stats.PeriodStats);

						// The whole object is replaced only after every field has been read, so an
						// exception part-way through leaves the previous stats in place.
						watch.CurrentStats = stats;
					}
				}
			}
			catch(Exception ex)
			{
				TraceTopics.ClientLibSession.exception(ex, "Session.HandleWorkgroupStats");
			}
		}
		/// <summary>
		/// Reads eight Int32 fields in a fixed order into the given interval stats. Both the
		/// workgroup and the agent statistics parsers use it, so their layouts must stay the same.
		/// </summary>
		private void ReadQueueStats(Message message, WorkgroupIntervalStats stats)
		{
			stats.AverageTalkTime = (double)(message.Payload.Reader.ReadInt32() / 100);
			stats.AverageWaitTime = (double)(message.Payload.Reader.ReadInt32() / 100);
			stats.LongestTalkTime = message.Payload.Reader.ReadInt32();
			stats.LongestWaitTime = message.Payload.Reader.ReadInt32();
			stats.InteractionsReceived = message.Payload.Reader.ReadInt32();
			stats.InteractionsAnswered = message.Payload.Reader.ReadInt32();
			stats.InteractionsCompleted = message.Payload.Reader.ReadInt32();
			stats.NonACDInteractions = message.Payload.Reader.ReadInt32();
		}

		/// <summary>
		/// Sends the session's user ID and the workgroup, and passes the caller's callback and
		/// state straight through. If building or sending the message throws, the error is stored
		/// and null is returned.
		/// </summary>
		public IAsyncResult BeginGetAgentWorkgroupStats(string workgroup, AsyncCallback asyncallback, object state)
		{
			using( ScopeTrace methodTrace = TraceTopics.ClientLibSession.scope("Session.BeginAgentWorkgroupStatsStartWatch workgroup:{}", workgroup) )
			{
				_server.CheckSession();

				if(workgroup == null || workgroup.Length == 0)
				{
					throw new ArgumentNullException("workgroup");
				}
            
				IAsyncResult result = null;
				try
				{
					System.Diagnostics.Debug.Assert(m_IceLibSession != null, "Session Watchdog is not available to perform operation");
					Message msg = m_IceLibSession.CreateMessage(Convert.ToInt64(292));

					msg.Payload.Writer.Write(m_IceLibSession.UserId);
					msg.Payload.Writer.Write(workgroup);

					result = m_IceLibSession.BeginSendMessage(msg, asyncallback, state);
				}
				catch(Exception ex)
				{
					this.SetLastError(ex);
				}

				return result;
			}
		}

		/// <summary>
		/// Returns false with a null out value if the reply fails its error check or ending the
		/// send throws.
		/// </summary>
		public bool EndGetAgentWorkgroupStats(out AgentWorkgroupStats agentWorkgroupStats, IAsyncResult result)
		{
			agentWorkgroupStats = null;

			if(result == null)
			{
				throw new ArgumentNullException("result");
			}

			bool returnValue = false;

			try
			{
				System.Diagnostics.Debug.Assert(m_IceLibSession != null, "Session Watchdog is not available to perform operation");

				Message reply = m_IceLibSession.EndSendMessage(result);
            
				if(this.CheckLastError(reply.Payload.Reader))
				{
					agentWorkgroupStats = this.ReadAgentWorkgroupStats(reply);
					returnValue = true;
				}
			}
			catch(Exception ex)
			{
				this.SetLastError(ex);
			}

			return returnValue;
		}

		/// <summary>
		/// The reply echoes the user and workgroup. A different user only triggers a warning, and
		/// the stats are still parsed. A schema other than 4 returns null.
		/// </summary>
		private AgentWorkgroupStats ReadAgentWorkgroupStats(Message message)
		{
			AgentWorkgroupStats returnValue = null;

			try
			{
				TraceTopics.ClientLibSession.verbose("Session.ReadQueueAgentStats");
				returnValue = new AgentWorkgroupStats();

				string user = message.Payload.Reader.ReadString();
				string workgroup = message.Payload.Reader.ReadString();

				// The third argument makes this a case-insensitive comparison of user IDs.
				if(String.Compare(user, m_IceLibSession.UserId, true) != 0)
				{
					TraceTopics.ClientLibSession.warning("Session.ReadQueueAgentStats got an update for a user:({}) other than myself:({})",
						user, m_IceLibSession.UserId);
				}
				using(TraceTopics.ClientLibSession.scope("Session.ReadQueueAgentStats workgroup:{}",
						workgroup))
				{
					int schema = message.Payload.Reader.ReadInt32();
					if( schema != 0x04)
					{
						TraceTopics.ClientLibSession.warning("Session.ReadQueueAgentStats received a stat message with an unrecgonized schema number {} workgroup:{}", schema, workgroup);
						return null;
					}

					this.ReadQueueStats(message, returnValue.ShiftStats);
					this.ReadQueueStats(message, returnValue.PeriodStats);
				}
			}
			catch(Exception ex)
			{
				TraceTopics.ClientLibSession.exception(ex, "Session.ReadQueueAgentStats");
			}

			return returnValue;
		}
	}
}
