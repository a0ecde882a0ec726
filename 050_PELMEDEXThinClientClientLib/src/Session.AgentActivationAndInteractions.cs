/*
 * Adds agent workgroup-activation watches, self activation of workgroups, queue alerting,
 * interaction attribute reads and writes, and interaction actions to the session, all carried as
 * Warp messages over m_IceLibSession. Watches are shared per agent in _agentActivationWatchers,
 * keyed by the lowercased agent name. The first subscriber for an agent sends a start request,
 * later subscribers only join the existing watcher, and the subscriber that brings the count to
 * zero sends a stop request. BeginWatchAgentWorkgroupActivation returns an
 * AgentActivationWatchWaitState; AgentsActviationStartWatchCallback finishes it and
 * EndWatchAgentWorkgroupActivation waits on it, while HandleAgentActivatedEvent parses incoming
 * server events and passes each one to the matching watcher. QueueSetAlerting and the attribute
 * setters are synchronous: they send a message, block on the reply and report success through
 * CheckLastError, recording exceptions with SetLastError instead of throwing them.
 */
namespace PELMEDEX.ThinClient.ClientLib
{
	using System;
	using System.Drawing.Imaging;
	using System.Collections;
	using System.Security.Principal;
	using System.Runtime.Remoting;

	using IceLib = PELMEDEX.IceLib.Connection;

	using PELMEDEX.ThinBridge;
	using PELMEDEX.ThinBridge.Interfaces;

	public partial class Session : MarshalByRefObject, ISessionSite
	{
		/// <summary>
		/// Carries one watch or unwatch request to its completion: the agent name, whether it is a
		/// start (On true) or a stop, and the subscriber delegate. All three are fixed at
		/// construction so the callback can tell which watcher entry to roll back on failure. The
		/// same object is the IAsyncResult handed to the caller and the async state of the inner
		/// send, whose own result is kept in IntermediateResult.
		/// </summary>
		private class AgentActivationWatchWaitState : IntermediateWaitState
		{
			private readonly string m_agent;
			private readonly bool m_on;

			private readonly AgentActivationEventDelegate m_method;

			public AgentActivationWatchWaitState(AsyncCallback callback, Object state, string agent, bool on, AgentActivationEventDelegate method) : base(callback, state)
			{
				this.m_agent = agent;
				this.m_on = on;
				this.m_method = method;
			}

			public string Agent
			{
				get
				{
					return m_agent;
				}
			}

			public bool On
			{
				get
				{
					return m_on;
				}
			}

			public AgentActivationEventDelegate Method
			{
				get
				{
					return m_method;
				}
			}
		}

		#region AgentActivated Methods

		/// <summary>
		/// Looks the agent up under its lowercased name, so "Agent1" and "agent1" resolve to the
		/// same watcher, and returns null when none is registered. Callers pass a name that
		/// BeginWatchAgentWorkgroupActivation has already checked to be non-empty, or one read from
		/// a server event.
		/// </summary>
		private AgentActivationWatcher FindAgentActivationWatcher(string agent)
		{
			AgentActivationWatcher watcher = null;

            lock(_agentActivationWatchers.SyncRoot)
			{
			    if (_agentActivationWatchers.ContainsKey(agent.ToLower()))
			    {
			        watcher = _agentActivationWatchers[agent.ToLower()] as AgentActivationWatcher;
			    }  
			}

		    return watcher;
		}

		/// <summary>
		/// Starts (on true) or stops (on false) delivery of activation events for one agent to
		/// method. The returned wait state may already be complete when no server round-trip was
		/// needed; otherwise AgentsActviationStartWatchCallback completes it. Finish each call with
		/// EndWatchAgentWorkgroupActivation to learn the outcome.
		/// </summary>
		public IAsyncResult BeginWatchAgentWorkgroupActivation(string agent, bool on, AgentActivationEventDelegate method, AsyncCallback asyncallback, object state)
		{
			using (TraceTopics.ClientLibSession.scope("Session.BeginWatchAgentWorkgroupActivation agent:{} on:{}", agent, on))
			{
				_server.CheckSession();

				// Empty and null names both throw ArgumentNullException, before any wait state or
				// table entry exists.
				if (agent == null || agent.Length == 0)
				{
					throw new ArgumentNullException("agent");
				}

				// Create an IAsyncResult object, used to track the progress of this function.
				AgentActivationWatchWaitState waitstate = new AgentActivationWatchWaitState(asyncallback, state, agent, on, method);

				if (on)
				{
					AddAgentWorkgroupActivationWatch(ref waitstate);
				}
				else
				{
					RemoveAgentWorkgroupActivationWatch(ref waitstate);
				}
				// The same object is returned whether the request finished synchronously or a send
				// is still pending, so the caller ends it the same way in both cases.
				return waitstate;
			}
		}

		/// <summary>
		/// If a watcher for the agent already exists, the delegate is only added to it and the
		/// request completes synchronously with Success true, so the server is contacted once per
		/// agent. Otherwise a new watcher holding this delegate is registered before the start
		/// message goes out, which means events arriving as soon as the server accepts the watch
		/// already find it. If the server refuses, the callback takes the entry back out.
		/// </summary>
		private void AddAgentWorkgroupActivationWatch(ref AgentActivationWatchWaitState waitstate)
		{
            AgentActivationWatcher watcher = FindAgentActivationWatcher(waitstate.Agent);
            
		    if (watcher != null)
		    {
		        TraceTopics.ClientLibSession.note("Session.AddAgentWorkgroupActivationWatch already watching agent:{} adding to the event list", waitstate.Agent);
		        watcher.AddEvent(waitstate.Method);
		        waitstate.SetCompletedSynchronously();
		        waitstate.Success = true;
		        return;
		    }
            
            // Add the AgentActivationWatcher 
			watcher = new AgentActivationWatcher(waitstate.Agent, waitstate.Method);

			lock(_agentActivationWatchers.SyncRoot)
			{
				_agentActivationWatchers.Add(waitstate.Agent.ToLower(), watcher);
			}
			

			// Create a message to send to server
			TraceTopics.ClientLibSession.verbose("Session.AddAgentWorkgroupActivationWatch starting new watch for {}", waitstate.Agent);
			// The payload is the integer 1, the agent name, then true for a start. The wait state
			// travels as the send's async state so the callback can recover it from
			// result.AsyncState, and the inner result is stored in IntermediateResult so that
			// EndSendMessage there can use it.
			PELMEDEX.ThinBridge.Message message = this.m_IceLibSession.CreateMessage((Int64)PELMEDEX.Protocol.Warp.WarpMessageTypes.AGENTSWORKGROUPSACTIVEINIT);
			message.Payload.Writer.Write(1);
			message.Payload.Writer.Write(waitstate.Agent);
			message.Payload.Writer.Write(true);

			// Send the message.
			waitstate.IntermediateResult = this.m_IceLibSession.BeginSendMessage(message, new AsyncCallback(AgentsActviationStartWatchCallback), waitstate);
		}

		/// <summary>
		/// Removes the delegate from the agent's watcher. For example, with two subscribers on one
		/// agent, the first removal leaves a count of 1 and completes synchronously without a
		/// message; the second leaves 0, so the entry is dropped and a stop message is sent. When
		/// no watcher exists, a warning is logged and the stop message is still sent, so the result
		/// comes from the server's reply.
		/// </summary>
		private void RemoveAgentWorkgroupActivationWatch(ref AgentActivationWatchWaitState waitstate)
		{
            AgentActivationWatcher watcher = FindAgentActivationWatcher(waitstate.Agent);
            
            if (watcher == null)
			{
				TraceTopics.ClientLibSession.warning("Session.RemoveAgentWorkgroupActivationWatch don't appear to be wathching this agent:{}", waitstate.Agent);
			}
            else
            {
                int remCount = watcher.RemoveEvent(waitstate.Method);
                
                // Are there other people watching the same agent    
                if (remCount > 0)
                {
                    TraceTopics.ClientLibSession.note("Session.RemoveAgentWorkgroupActivationWatch others are still watching this agent:{} count:{}", waitstate.Agent, remCount);
                    waitstate.SetCompletedSynchronously();
                    waitstate.Success = true;

                    // There are others wathcing, no need to talk to the server...
                    return;
                }

                // The entry leaves the table before the server replies. The callback only rolls
                // back start requests, so a failed stop does not put the entry back.
                lock (_agentActivationWatchers.SyncRoot)
                {
                    _agentActivationWatchers.Remove(waitstate.Agent.ToLower());
                }
            }
		    // Create a message to send to server
			TraceTopics.ClientLibSession.verbose("Session.RemoveAgentWorkgroupActivationWatch starting new watch for {}", waitstate.Agent);
			// Same layout as the start message but ending with false, and the reply goes through
			// the same AgentsActviationStartWatchCallback.
			PELMEDEX.ThinBridge.Message message = this.m_IceLibSession.CreateMessage((Int64)PELMEDEX.Protocol.Warp.WarpMessageTypes.AGENTSWORKGROUPSACTIVEINIT);
			message.Payload.Writer.Write(1);
			message.Payload.Writer.Write(waitstate.Agent);
			message.Payload.Writer.Write(false);
			// Send the message.
			waitstate.IntermediateResult = this.m_IceLibSession.BeginSendMessage(message, new AsyncCallback(AgentsActviationStartWatchCallback), waitstate);
		}

		/// <summary>
		/// Completion callback for both start and stop requests. It finishes the inner send through
		/// waitstate.IntermediateResult and treats any send exception as a failure recorded with
		/// SetLastError. Success is set only when a response arrived and CheckLastError accepts its
		/// payload. WaitComplete is called on both the success and failure paths; only the argument
		/// checks above it throw.
		/// </summary>
		private void AgentsActviationStartWatchCallback(IAsyncResult result)
		{
			using (TraceTopics.ClientLibSession.scope("Session.AgentsActviationStartWatchCallback"))
			{
				// Verify result.
				if (result == null)
				{
					throw new ArgumentNullException("result");
				}

				AgentActivationWatchWaitState waitstate = result.AsyncState as AgentActivationWatchWaitState;

				if (waitstate == null)
				{
					throw new ArgumentException("Mismatched result object", "result");
				}

				PELMEDEX.ThinBridge.Message response = null;
				try
				{
					// The exception is kept rather than rethrown, so the failure branch below runs
					// with response still null.
					response = this.m_IceLibSession.EndSendMessage(waitstate.IntermediateResult);
				}
				catch (Exception e)
				{
					SetLastError(e);
				}

				// The short-circuit keeps CheckLastError from reading a payload when no response
				// came back.
				if (response != null && CheckLastError(response.Payload.Reader))
				{
					TraceTopics.ClientLibSession.note("Session.AgentsActviationStartWatchCallback agent activation watch succeeded for agent:{}", waitstate.Agent);
					waitstate.Success = true;
				}
				else
				{
					TraceTopics.ClientLibSession.error("Session.AgentsActviationStartWatchCallback failed to start watch for {}, error:{}", waitstate.Agent, GetLastErrorText());
                    // Only a failed start is rolled back: this request's delegate is removed, and
                    // the watcher leaves the table once no subscribers remain. A watcher created
                    // by this request holds only this delegate, so its entry disappears. A
                    // subscriber that joined an existing watcher completed synchronously and never
                    // reaches this callback.
                    if (waitstate.On)
                    {
                        var watcher = FindAgentActivationWatcher(waitstate.Agent);

                        if (watcher != null)
                        {
                            lock(_agentActivationWatchers.SyncRoot)
                            {
                                if (watcher.RemoveEvent(waitstate.Method) == 0)
                                {
                                    _agentActivationWatchers.Remove(waitstate.Agent.ToLower());
                                }
                            }
                        }
                    }
				}
				IntermediateWaitState.WaitComplete(result);
			}

		}

		/// <summary>
		/// Blocks the caller on the wait state's Event, with no timeout, then returns Success.
		/// result must be the object returned by BeginWatchAgentWorkgroupActivation; any other
		/// IAsyncResult, including the inner send result, throws ArgumentException.
		/// </summary>
		public bool EndWatchAgentWorkgroupActivation(IAsyncResult result)
		{
			if (result == null)
			{
				throw new ArgumentNullException("result");
			}
			AgentActivationWatchWaitState waitState = result as AgentActivationWatchWaitState;
			if (waitState == null)
			{
				throw new ArgumentException("Mismatched result object", "result");
			}

			// Wait for a bit...
			waitState.Event.WaitOne();

			return waitState.Success;
		}


		/// <summary>
		/// Parses an Int32 count followed by that many agent, workgroup and active-flag entries; a
		/// count of 2 means two such triples are read. Every entry is read into pkg before any is
		/// dispatched, so a read that throws part way leaves all watchers untouched and only logs
		/// the exception. Each setting then goes to the watcher for its agent, and settings for
		/// unwatched agents are logged and dropped. An exception during dispatch is also logged and
		/// skips the remaining settings.
		/// </summary>
		private void HandleAgentActivatedEvent(PELMEDEX.ThinBridge.Message message)
		{
			try
			{
				TraceTopics.ClientLibSession.verbose("Session.HandleAgentActivatedEvent");

                var num = message.Payload.Reader.ReadInt32();

                var pkg = new ArrayList();

                for (int i = 0; i < num; i++)
                {
                    var agent = message.Payload.Reader.ReadString();
                    var workgroup = message.Payload.Reader.ReadString();
                    var active = message.Payload.Reader.ReadBoolean();
                    TraceTopics.ClientLibSession.verbose("Session.HandleAgentActivatedEvent agent:{} workgroup:{} active:{}", agent, workgroup, active);

                    AgentActivationSetting setting = new AgentActivationSetting(agent, workgroup, active);
                    pkg.Add(setting);
                }

			    foreach(AgentActivationSetting setting in pkg)
                {
    				// Look up the watcher for this event
                    AgentActivationWatcher watcher = this.FindAgentActivationWatcher(setting.Agent);

                    if (watcher != null)
                    {
                        watcher.AddAgentActivationSetting(setting);
                    }
                    else
                    {
                        TraceTopics.ClientLibSession.warning("Session.HandleAgentActivatedEvent got event, but no watcher for {}", setting.Agent);
                    }
                }

			}
			catch (Exception err)
			{
				TraceTopics.ClientLibSession.exception(err, "Session.HandleAgentActivatedEvent");
			}
		}


		#endregion

		#region Active Work Group Methods

		/// <summary>
		/// Asks the server to change this user's own active state in several workgroups at once,
		/// with workgroups[i] paired with active[i]. Both arrays must be non-null, non-empty and
		/// the same length, otherwise ArgumentNullException is thrown. The caller's callback and
		/// state go straight to BeginSendMessage, so the returned IAsyncResult belongs to the
		/// transport and EndWorkgroupActivateSelf resolves it.
		/// </summary>
		public IAsyncResult BeginWorkgroupActivateSelf(string[] workgroups, bool[] active, AsyncCallback asyncallback, object state)
		{
			using (TraceTopics.ClientLibSession.scope("Session.BeginWorkgroupActivateSelf"))
			{
				_server.CheckSession();

				if (workgroups == null || workgroups.Length == 0)
				{
					throw new ArgumentNullException("workgroups");
				}

				if (active == null || active.Length == 0)
				{
					throw new ArgumentNullException("active");
				}

				if (workgroups.Length != active.Length)
				{
					throw new ArgumentNullException("active != workgroup");
				}

				// Create a message to send to server
				PELMEDEX.ThinBridge.Message message = this.m_IceLibSession.CreateMessage((Int64)PELMEDEX.Protocol.Warp.WarpMessageTypes.CHANGEWORKGROUPSACTIVESTATE);
				// The first field is a flag, true when the session user equals the machine name
				// followed by "$", then come the count and the pairs. For workgroups {"A","B"} and
				// active {true,false}, the body is flag, 2, "A", true, "B", false.
				message.Payload.Writer.Write(this.user.Equals(Environment.MachineName + "$"));
				message.Payload.Writer.Write(workgroups.Length);

				for (int i = 0; i < workgroups.Length; i++)
				{
					TraceTopics.ClientLibSession.note("Session.BeginWorkgroupActivateSelf workgroup:{} on:{}", workgroups[i], active[i]);
					message.Payload.Writer.Write(workgroups[i]);
					message.Payload.Writer.Write(active[i]);
				}

				// Send the message.
				return this.m_IceLibSession.BeginSendMessage(message, asyncallback, state);
			}
		}

		public bool EndWorkgroupActivateSelf(IAsyncResult result)
		{
			using (TraceTopics.ClientLibSession.scope("EndWorkgroupActivateSelf"))
			{
				return EndSuccessRequest(result);
			}
		}

		/// <summary>
		/// Finishes a request whose reply carries only an error status: success means a reply
		/// arrived and CheckLastError accepted it. Transport exceptions are caught and recorded
		/// with SetLastError and give false; a null argument throws ArgumentNullException.
		/// </summary>
		private bool EndSuccessRequest(IAsyncResult p_AsyncResult)
		{
			using (TraceTopics.ClientLibSession.scope("EndSuccessRequest"))
			{
				_server.CheckSession();

				if (p_AsyncResult == null)
				{
					throw new ArgumentNullException();
				}

				bool success = false;
				try
				{
					PELMEDEX.ThinBridge.Message response = this.m_IceLibSession.EndSendMessage(p_AsyncResult);

					if (CheckLastError(response.Payload.Reader))
					{
						success = true;
					}
				}
				catch (Exception e)
				{
					SetLastError(e);
				}
				return success;
			}
		}



		#endregion

		#region Queue Methods

		/// <summary>
		/// Switches alerting on or off for one scoped queue and waits for the reply, because
		/// BeginSendMessage with no callback is followed at once by EndSendMessage. The body is the
		/// on flag, the integer 1, the queue name and the silentAlerting flag. Null and empty names
		/// both throw ArgumentException; send or server errors give false with the error recorded.
		/// </summary>
		public bool QueueSetAlerting(string p_ScopedQueueName, bool on, bool silentAlerting)
		{
            using (TraceTopics.ClientLibSession.scope("Session.QueueSetAlerting"))
			{
				_server.CheckSession();

				if (p_ScopedQueueName == null)
				{
					throw new ArgumentException("p_ScopedQueueName");
				}

			    if (p_ScopedQueueName.Length == 0)
			    {
			        throw new ArgumentException("Empty", "p_ScopedQueueName");
			    }

				bool success = false;
				try
				{
					// Create a message to send to server
					PELMEDEX.ThinBridge.Message message = this.m_IceLibSession.CreateMessage((Int64)PELMEDEX.Protocol.Warp.WarpMessageTypes.ALERTINQUEUERESOURCELIST);
					message.Payload.Writer.Write(on).Write(1).Write(p_ScopedQueueName).Write(silentAlerting);

					// Send the message.
					IAsyncResult pendingResponse = this.m_IceLibSession.BeginSendMessage(message, null, null);

					// Get the response.
					PELMEDEX.ThinBridge.Message response = this.m_IceLibSession.EndSendMessage(pendingResponse);

					if (CheckLastError(response.Payload.Reader))
					{
						success = true;
					}
				}
				catch (Exception e)
				{
					SetLastError(e);
				}
				return success;
			}
		}


		#endregion Queue Methods

		#region Interaction Methods

		public event AutoAnsweredInteractionDelegate AutoAnsweredInteraction
		{
			// MethodImplOptions.Synchronized locks on this Session instance, so subscription
			// changes from several threads are serialized; the three events below use the same
			// pattern.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { i += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { i -= value; }
		}

		/// <summary>
		/// Reads a UInt32 id from the event. When the delegate checked below is non-null, it is
		/// invoked with this session and an AutoAnswerEventArgs wrapping a new Interaction for that
		/// id. A handler exception goes to UnexpectedCallbackException instead of escaping into
		/// message handling, and with no handlers the id is only traced.
		/// </summary>
		private void HandleAutoAnswerEvent(PELMEDEX.ThinBridge.Message message)
		{
            using (TraceTopics.ClientLibSession.scope("Session.HandleAutoAnswerEvent"))
			{
				uint id = message.Payload.Reader.ReadUInt32(); // Support for most recent EADS definition using StationId

				if (i != null)
				{
					TraceTopics.ClientLibSession.note("Session.HandleAutoAnswerEvent doing callback for id:{}", id);
					try
					{
						i(this, new AutoAnswerEventArgs(new Interaction(id)));
					}
					catch (Exception err)
					{
						UnexpectedCallbackException("Session.HandleAutoAnswerEvent", err);
					}
				}
				else
				{
					TraceTopics.ClientLibSession.note("Session.HandleAutoAnswerEvent id:{}, no registered event handlers", id);
				}
			}
		}

        public event BeforeActionEventHandler BeforeAction
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { j += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { j -= value; }
        }

		public event EventHandler<AfterActionEventArgs> AfterAction
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { k += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { k -= value; }
		}

		public event CallMadeEventHandler CallMade
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { l += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { l -= value; }
		}

		// Parameters
		//////////////////////////////////////////////////////////

		// Query interaction state.
		public bool QueryAttribute(Interaction p_Interaction, string p_Name, out string p_Value)
		{
            // Reads the watched-interaction cache first and asks the server through
            // RequestGetInteractionAttribute only on a miss, so cached values cost no round-trip.
            // p_Value starts as string.Empty so it has a value on every return.
            using (TraceTopics.ClientLibSession.scope(I3Trace.TraceLevel_VerboseNote, "QueryAttribute intc:{} attr:{}", p_Interaction, p_Name))
			{
				p_Value = string.Empty;

				_server.CheckSession();

				if (p_Interaction == null)
				{
					throw new ArgumentNullException("p_Interaction");
				}

				if (p_Name == null)
				{
					throw new ArgumentNullException("p_Name");
				}

				InteractionCache tempIntCache = null;
				bool tempSuccess = InternalQueryWatchedAttribute(p_Interaction, p_Name, out p_Value, out tempIntCache);
			
				if (tempSuccess == false)
				{
					tempSuccess = RequestGetInteractionAttribute(p_Interaction, p_Name, out p_Value);
				}

                TraceTopics.ClientLibSession.verbose("QueryAttribute success:{} value:{}", tempSuccess, p_Value);
				return tempSuccess;
			}
		}

		public bool QueryAttribute(Interaction p_Interaction, string p_Name, out DateTime p_Value)
		{
            using (TraceTopics.ClientLibSession.scope(I3Trace.TraceLevel_VerboseNote, "QueryAttribute intc:{} attr:{}", p_Interaction, p_Name))
			{
				// The default is the file-time epoch converted to local time, unlike the DateTime
				// overload of QueryWatchedAttribute, which uses new DateTime(0). An empty string
				// counts as failure without any conversion; otherwise UTCStringToLocalTime decides
				// the result.
				p_Value = DateTime.FromFileTime(0);

				bool tempSuccess = false;
				string tempStringValue;
				
				if (QueryAttribute(p_Interaction, p_Name, out tempStringValue) && (tempStringValue.Length > 0))
				{
					tempSuccess = UTCStringToLocalTime(tempStringValue, out p_Value);
				}

                TraceTopics.ClientLibSession.verbose("QueryAttribute success:{} value:{}", tempSuccess, p_Value);
				return tempSuccess;
			}
		}

		#region QueryWatchedAttribute
		/// <summary>
		/// Answers from the cache only, never the server. The "not found" note is written only when
		/// the lookup returned an InteractionCache; otherwise false is returned silently.
		/// </summary>
		public bool QueryWatchedAttribute(Interaction p_Interaction, string p_Name, out string p_Value)
		{
			InteractionCache intCache;
			bool success = this.InternalQueryWatchedAttribute(p_Interaction, p_Name, out p_Value, out intCache);
			if ((!success) && (intCache != null))
			{
				TraceTopics.ClientLibSession.note("QueryWatchedAttribute: '{}' for interaction {} not found", p_Name, p_Interaction.ID);
			}
			return success;
		}

		public bool QueryWatchedAttribute(Interaction p_Interaction, string p_Name, out DateTime p_Value)
		{
			// Same cache-only lookup, with the stored UTC string converted to local time; a failed
			// lookup or conversion leaves new DateTime(0) or whatever the converter wrote.
			p_Value = new DateTime(0);
			InteractionCache intCache = null;
			bool success = false;
			string stringValue;
			if (this.InternalQueryWatchedAttribute(p_Interaction, p_Name, out stringValue, out intCache))
			{
				success = UTCStringToLocalTime(stringValue, out p_Value);
			}
			else if (intCache != null)
			{
				TraceTopics.ClientLibSession.note("QueryWatchedAttribute: '{}' for interaction {} not found", p_Name, p_Interaction.ID);
			}
			return success;
		}

		/// <summary>
		/// Shared core of the cache queries: it checks the session and arguments, then lets
		/// m_WatchedInteractions.QueryCachedInteractionAttribute fill the cache entry, value and
		/// success flag. p_Value is passed by ref, so it stays string.Empty unless that call sets
		/// it.
		/// </summary>
		private bool InternalQueryWatchedAttribute(Interaction p_Interaction, string p_Name, out string p_Value, out InteractionCache p_IntCache)
		{
			p_IntCache = null;
			p_Value = string.Empty;

			// Check our current state
			_server.CheckSession();

			if (p_Interaction == null)
			{
				throw new ArgumentNullException("p_Interaction");
			}
			if (p_Name == null)
			{
				throw new ArgumentNullException("p_Name");
			}

			bool success = false;

			m_WatchedInteractions.QueryCachedInteractionAttribute(p_Interaction, p_Name, out p_IntCache, ref p_Value, out success);

            TraceTopics.ClientLibSession.verbose("InternalQueryWatchedAttribute interaction:{} name:{} success:{} value:{}", p_Interaction, p_Name, success, p_Value);

			return success;
		}
		#endregion

		// Append or set an attribute value.
        public bool AppendAttribute(Interaction p_Interaction, string p_Name, string p_AppendedValue)
        {
            // AppendAttribute and SetAttribute both use SetAttributeInternal and differ only in
            // the append flag, which is the last field of the request.
            using (TraceTopics.ClientLibSession.scope("AppendAttribute"))
            {
                return this.SetAttributeInternal(p_Interaction, p_Name, p_AppendedValue, true);
            }
        }

        public bool SetAttribute(Interaction p_Interaction, string p_Name, string p_Value)
        {
            using (TraceTopics.ClientLibSession.scope("SetAttribute"))
            {
                return this.SetAttributeInternal(p_Interaction, p_Name, p_Value, false);
            }
        }

        /// <summary>
        /// Sends one name/value pair for the interaction's WireID in the form WireID, the integer
        /// 1, name, value, append flag. The reply is read in order on one reader: CheckLastError
        /// for the overall status, then CheckLastErrorList for the entry status. Success needs
        /// both, and the second check is skipped when the first fails.
        /// </summary>
        public bool SetAttributeInternal(Interaction p_Interaction, string p_Name, string p_Value, bool bAppendValue)
        {
			using (TraceTopics.ClientLibSession.scope("SetAttributeInternal intc:{} name:{} value:{} append:{}", p_Interaction, p_Name, p_Value, bAppendValue))
			{
				_server.CheckSession();

				if (p_Interaction	== null)	{ throw new ArgumentException("p_Interaction"); }
				if (p_Name			== null)	{ throw new ArgumentNullException("p_Name"); }
				if (p_Value			== null)	{ throw new ArgumentNullException("p_Value"); }

				bool success = false;
				try
				{
					// Create a message to send to server
					PELMEDEX.ThinBridge.Message message = this.m_IceLibSession.CreateMessage((Int64)PELMEDEX.Protocol.Warp.WarpMessageTypes.SELECTEDINTERACTIONSETATTRIBUTESAPPENDVALUELIST);

					message.Payload.Writer.Write(p_Interaction.WireID).Write(1).Write(p_Name).Write(p_Value).Write(bAppendValue);

					// Send the message.
					IAsyncResult pendingResponse = this.m_IceLibSession.BeginSendMessage(message, null, null);

					// Get the response.
					PELMEDEX.ThinBridge.Message response = this.m_IceLibSession.EndSendMessage(pendingResponse);

					if (CheckLastError(response.Payload.Reader))
					{
						if (CheckLastErrorList(response.Payload.Reader))
						{
							success = true;
						}
					}
				}
				catch (Exception e)
				{
					SetLastError(e);
				}
				return success;
			}
		}

		/// <summary>
		/// Converts the local DateTime to a UTC string first; if LocalTimeToUTCString fails,
		/// nothing is sent and false is returned.
		/// </summary>
		public bool SetAttribute(Interaction p_Interaction, string p_Name, DateTime p_Value)
		{
            using (TraceTopics.ClientLibSession.scope("SetAttribute"))
			{
				_server.CheckSession();

				bool success = false;
				string stringValue;
				if (LocalTimeToUTCString(p_Value, out stringValue))
				{
					success = SetAttributeInternal(p_Interaction, p_Name, stringValue, false);
				}
				return success;
			}
		}

		// Simple Actions
		//////////////////////////////////////////////////////////

		// Disconnect
		public bool Disconnect(Interaction p_Interaction)
		{
            // Each action method from here on is a thin trace-scoped wrapper that passes its
            // InteractionActions code, cast to int, to a helper chosen by the extra data it needs.
            // These are simple (none), target (a string), consult (a second interaction) or toggle
            // (an on/off flag, plus a supervisor flag for Listen, Coach and Record).
            using (TraceTopics.ClientLibSession.scope("Disconnect"))
                return RequestSimpleAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Drop);
		}

		// Pickup
		public bool Pickup(Interaction p_Interaction)
		{
            using (TraceTopics.ClientLibSession.scope("Pickup"))
                return RequestSimpleAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Pickup);
		}

		// Target Actions
		//////////////////////////////////////////////////////////

		// Blind Transfer
		public bool BlindTransfer(Interaction p_Interaction, string p_Target)
		{
            using (TraceTopics.ClientLibSession.scope("BlindTransfer"))
                return RequestTargetAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.TransferBlind, p_Target);
		}
	
		// Consult Transfer
		public bool ConsultTransfer(Interaction p_Interaction, Interaction p_InteractionConsult)
		{
            using (TraceTopics.ClientLibSession.scope("ConsultTransfer"))
                return RequestConsultAction(p_Interaction, (int) PELMEDEX.Protocol.Warp.InteractionActions.TransferConsult, p_InteractionConsult);
		}

		// Transfer to voicemail
		public bool TransferToVoicemail(Interaction p_Interaction, string p_ScopedQueueName)
		{
            using (TraceTopics.ClientLibSession.scope("TransferToVoicemail"))
                return RequestTargetAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.TransferVoicemail, p_ScopedQueueName);
		}

		// Park
		public bool Park(Interaction p_Interaction, string p_Target)
		{
            using (TraceTopics.ClientLibSession.scope("Park"))
                return RequestTargetAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Park, p_Target);
		}

		// Toggle Supervisor Actions
		//////////////////////////////////////////////////////////

		// Listen
		public bool Listen(Interaction p_Interaction, bool p_On, bool p_Supervisor)
		{
            using (TraceTopics.ClientLibSession.scope("Listen"))
                return RequestToggleSupervisorAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Listen, p_On, p_Supervisor);
		}

		// Coach
		public bool Coach(Interaction p_Interaction, bool p_On, bool p_Supervisor)
		{
            using (TraceTopics.ClientLibSession.scope("Coach"))
                return RequestToggleSupervisorAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Coach, p_On, p_Supervisor);
		}

		// Toggle Actions
		//////////////////////////////////////////////////////////

		// Hold
		public bool Hold(Interaction p_Interaction, bool p_On)
		{
            using (TraceTopics.ClientLibSession.scope("Hold"))
                return RequestToggleAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Hold, p_On);
		}

		// Mute
		public bool Mute(Interaction p_Interaction, bool p_On)
		{
            using (TraceTopics.ClientLibSession.scope("Mute"))
                return RequestToggleAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Mute, p_On);
		}

		// Pause
		public bool Pause(Interaction p_Interaction, bool p_On)
		{
            using (TraceTopics.ClientLibSession.scope("Pause"))
                return RequestToggleAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Pause, p_On);
		}

		// Private
		public bool Private(Interaction p_Interaction, bool p_On)
		{
            using (TraceTopics.ClientLibSession.scope("Private"))
                return RequestToggleAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Private, p_On);
		}

		// Record
		public bool Record(Interaction p_Interaction, bool p_On, bool p_Supervisor)
		{
            using (TraceTopics.ClientLibSession.scope("Record"))
                return RequestToggleSupervisorAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Record, p_On, p_Supervisor);
		}

		// Voicemail
		public bool Voicemail(Interaction p_Interaction)
		{
            using (TraceTopics.ClientLibSession.scope("Voicemail"))
                return RequestSimpleAction(p_Interaction, (int)PELMEDEX.Protocol.Warp.InteractionActions.Voicemail);
		}

		// Join
		public bool Join(Interaction p_Interaction)
		{
            using (TraceTopics.ClientLibSession.scope("Join"))
                return RequestSimpleAction(p_Interaction, (Int32)PELMEDEX.Protocol.Warp.InteractionActions.Join);
		}

		// Request help
		public bool RequestHelp(Interaction p_Interaction, string p_Message)
		{
            // Synchronous form of BeginRequestHelp and EndRequestHelp; a null result from Begin
            // gives false without waiting.
            using (TraceTopics.ClientLibSession.scope("RequestHelp"))
            {
			    bool success = false;
			    IAsyncResult result = this.BeginRequestHelp(p_Interaction, p_Message, null, null);
			    if (result != null)
			    {
				    success = this.EndRequestHelp(result);
			    }
			    return success;
            }
		}

		// Play digits
		public bool PlayDigits(Interaction p_Interaction, string p_Digits)
		{
            // Same synchronous pattern over BeginPlayDigits and EndPlayDigits.
            using (TraceTopics.ClientLibSession.scope("PlayDigits"))
            {
			    bool success = false;
			    IAsyncResult result = this.BeginPlayDigits(p_Interaction, p_Digits, null, null);
			
			    if (result != null)
			    {
				    success = this.EndPlayDigits(result);
			    }
			    return success;
            }
		}
		

		public bool GetStationVolume(out int Volume, out int MinVolume, out int MaxVolume)
		{
            using (TraceTopics.ClientLibSession.scope("GetStationVolume"))
            {
			    bool success = false;
			    // The out values are zeroed after Begin is called, so they stay 0 when Begin
			    // returns null; otherwise EndGetStationVolume supplies them.
			    IAsyncResult result = this.BeginGetStationVolume(null, null);

			    Volume	 = 0;
			    MinVolume = 0;
			    MaxVolume = 0;

			    if (result != null)
			    {
				    success = this.EndGetStationVolume(out Volume, out MinVolume, out MaxVolume, result);
			    }
			    return success;
            }
		}

		public bool SetStationVolume(int Volume)
		{
            using (TraceTopics.ClientLibSession.scope("SetStationVolume"))
            {
			    bool success = false;
			    
			    // Synchronous pattern again; a null result from BeginSetStationVolume gives false.
			    IAsyncResult result = this.BeginSetStationVolume(Volume, null, null);

			    if (result != null)
			    {
				    success = this.EndSetStationVolume(result);
			    }
			    return success;
            }
		}
		#endregion Interaction Methods
	}
}
