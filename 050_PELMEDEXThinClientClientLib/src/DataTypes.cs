/*
 * Supporting types for a thin-client session: a registry of per-queue watch callbacks, request
 * senders that exchange tagged messages over an IceLib session, error-header parsing, license
 * queries, a cache of watched interactions and small value helpers. QueueWatch keeps callbacks per
 * scoped queue name; InitAttributes merges the attribute names of the other watchers so one
 * combined request can be sent, and FireCallbacks and NotifyCurrentContents hand events to
 * snapshots of the registered callbacks. SessionConnection and LicenseRequestHandler build a
 * message, send it, wait for the reply and let the shared ErrorInformation read its error header,
 * recording any exception instead of throwing it. WatchedInteractions keeps one InteractionCache
 * per wire id while at least one watcher key remains. All the shared dictionaries are locked on
 * the dictionary object itself.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using PELMEDEX.ThinBridge;
// using PELMEDEX.ThinClient.ClientLib.PropertyWatching; (nothing of it is used)

namespace PELMEDEX.ThinClient.ClientLib
{
	// Watch queue for interaction changes
	internal class QueueWatch
	{
		/// <summary>
		/// Maps a scoped queue name to an ArrayList of QueueMonitorInfo. The true argument makes
		/// key lookups case-insensitive. Every method here reads or changes it only while holding a
		/// lock on the dictionary itself.
		/// </summary>
		public HybridDictionary Callbacks = new HybridDictionary(true);

		/// <summary>
		/// Drops the queue's whole list and every callback in it, not a single watcher. Removing a
		/// name that is absent does nothing.
		/// </summary>
		public void RemoveOnlyWatcher(string p_ScopedQueueName)
		{
			TraceTopics.ClientLibQueueWatch.note("Removing: {}", p_ScopedQueueName);
			lock (Callbacks)
				Callbacks.Remove(p_ScopedQueueName);
		}

		public void Remove(string p_ScopedQueueName, QueueMonitorInfo qmi)
		{
			lock (Callbacks)
			{
				// The queue must already have a list from Add; otherwise the cast yields null and
				// the Remove call throws. An emptied list stays in Callbacks, so InitAttributes
				// still sees the queue as present.
				ArrayList callbackList = (ArrayList)(Callbacks[p_ScopedQueueName]);
				callbackList.Remove(qmi);
			}
		}

		public void Add(string p_ScopedQueueName, QueueMonitorInfo qmiNew)
		{
			TraceTopics.ClientLibQueueWatch.note("Adding: {}", p_ScopedQueueName);
			lock (Callbacks)
			{
				ArrayList callbackList = Callbacks[p_ScopedQueueName] as ArrayList;
				if (callbackList != null)
				{
					bool bFound = false;
					foreach (QueueMonitorInfo qmi in callbackList)
					{
						// Callbacks are matched by reference, so a second Add for the same
						// callback replaces its attribute names in place instead of adding a
						// duplicate entry.
						if ( object.ReferenceEquals(qmi.Callback, qmiNew.Callback))
						{
							bFound = true;
							qmi.AttributeNames = qmiNew.AttributeNames;
							break;
						}
					}
					if ( !bFound )
						callbackList.Add(qmiNew);
				}
				else
				{
					ArrayList list = new ArrayList();
					list.Add(qmiNew);
					Callbacks[p_ScopedQueueName] = list;
				}
			}
		}

		/// <summary>
		/// Merges into AttributeNameHash the attribute names of every other callback watching the
		/// queue, and returns the merged key set through AttributeNames. The return value is true
		/// only when the queue has no list yet, and in that case neither ref argument is touched.
		/// </summary>
		public bool InitAttributes(string p_ScopedQueueName, IQueueWatchCallback p_Callback, ref string[] AttributeNames,
			ref HybridDictionary AttributeNameHash)
		{
			bool bCallbackAdded = false;
			lock (Callbacks)
			{
				ArrayList callbackList = Callbacks[p_ScopedQueueName] as ArrayList;
				if (callbackList != null)
				{
					TraceTopics.ClientLibQueueWatch.note("Callbacks exist for: {}", p_ScopedQueueName);
					foreach (QueueMonitorInfo qmi in callbackList)
					{
						// Between interface references, != compares references, so the caller's
						// own existing entry is skipped and its old names are not merged back in.
						if (qmi.Callback != p_Callback)
						{
							foreach (string att in qmi.AttributeNames)
								AttributeNameHash[att] = null;
						}
					}

					// The hash is used as a set, with keys only. For example, other watchers on
					// "A","B" and "B","C" leave keys A, B and C, plus any keys the caller put in
					// first, so a three-element array results.
					AttributeNames = new string[AttributeNameHash.Count];
					AttributeNameHash.Keys.CopyTo(AttributeNames, 0);
				}
				else
				{
					TraceTopics.ClientLibQueueWatch.note("No callbacks for: {}", p_ScopedQueueName);
					// An existing but empty list does not reach here, so that case returns false
					// with an empty merge.
					bCallbackAdded = true;
				}
				return bCallbackAdded;
			}
		}

		public IQueueWatchCallback[] GetCallbacks(string p_ScopedQueueName)
		{
			IQueueWatchCallback[] callbacks = null;
			lock (Callbacks)
			{
				if (Callbacks.Contains(p_ScopedQueueName))
				{
					ArrayList callbackList = (ArrayList)Callbacks[p_ScopedQueueName];

					// Copies the callbacks into a new array under the lock, so callers can invoke
					// them without holding it while Add or Remove run on other threads.
					callbacks = new IQueueWatchCallback[callbackList.Count];
					for (int i = 0; i < callbackList.Count; i++)
					{
						QueueMonitorInfo info = (QueueMonitorInfo)callbackList[i];
						callbacks[i] = info.Callback;
					}
				}
				else
				{
					callbacks = new IQueueWatchCallback[0];
				}
			}
			return callbacks;
		}

		/// <summary>
		/// Passes one interaction to every callback registered for the queue at the moment
		/// GetCallbacks takes its snapshot. A queue with no callbacks is only traced.
		/// </summary>
		public void FireCallbacks(string ScopedQueueName, Interaction Int, string[] AttributeNames)
		{
			using (TraceTopics.ClientLibQueueWatch.scope("FireCallbacks"))
			{
				TraceTopics.ClientLibQueueWatch.note ("ScopedQueueName={}, Id={}", ScopedQueueName, Int);
				IQueueWatchCallback[] callbacks = GetCallbacks(ScopedQueueName);
				if (callbacks.Length == 0)
				{
					TraceTopics.ClientLibQueueWatch.warning ("Received queue information with no callbacks!");
				}
				foreach (IQueueWatchCallback cb in callbacks)
				{
					try
					{
						// The guard avoids building the trace argument when that level is off.
						if (TraceTopics.ClientLibQueueWatch.should_trace(I3Trace.TraceLevel_Note))
						{
							TraceTopics.ClientLibQueueWatch.verbose("Firing InteractionAdded for {}", cb.GetType());
						}
						cb.InteractionAdded(Int, ScopedQueueName, AttributeNames);
					}
					catch (Exception e)
					{
						// A throwing callback is traced and the loop goes on to the remaining
						// callbacks.
						UnexpectedCallbackException("FireCallbacks", e);
					}
				}
			}
		}

		public void NotifyCurrentContents(ClientLib.Session p_Session)
		{
			// Callbacks is copied out under its lock, and the session is notified without holding
			// it.
			string[] queueNames;
			QueueMonitorInfo[][] infos;
			lock (Callbacks)
			{
				// queueNames and infos are parallel arrays filled at the same index n, one slot
				// per dictionary entry.
				queueNames = new string[Callbacks.Count];
				infos = new QueueMonitorInfo[Callbacks.Count][];
				int n = 0;
				foreach (DictionaryEntry de in Callbacks)
				{
					queueNames[n] = (string)de.Key;

					ArrayList callbackList = (ArrayList)de.Value;

					// ToArray copies the list into a typed array, so later changes to the list do
					// not affect what the session receives. The QueueMonitorInfo objects
					// themselves are shared, not copied.
					infos[n] = (QueueMonitorInfo[])callbackList.ToArray(typeof(QueueMonitorInfo));
					n++;
				}
			}
			for (int i = 0; i < queueNames.Length; i++)
			{
				p_Session.NotifyCurrentContents(queueNames[i], infos[i]);
			}
		}

		/// <summary>
		/// Central trace point for exceptions that callbacks throw.
		/// </summary>
		private static void UnexpectedCallbackException(string p_Callback, Exception p_Ex)
		{
			TraceTopics.ClientLibQueueWatch.exception(p_Ex, "Unexpected Exception during {}", p_Callback);
		}
	}


	// This class associates attribuite names with a callback function
	// to initialize and update attributes as interactions come and go
	// from a queue.
	internal class QueueMonitorInfo
	{
		/// <summary>
		/// Identity of Callback is what Add and InitAttributes compare. AttributeNames is
		/// overwritten when the same callback is added again.
		/// </summary>
		public IQueueWatchCallback Callback;
		public string[] AttributeNames;
	}

	// Stores info for an item in a wire message for a queue watch
	internal class QueueItemInfo
	{
		public string[] Names;
		public string[] Values;
		public uint WireID;
		public string ScopedQueueName;
	}

	// Class to hold/call RequestWatchUserSettings
	internal class AddUserSettingsWatch : CallbackAdder
	{
		/// <summary>
		/// Callbacks keyed by the callback's GetHashCode value, so two callbacks with equal hash
		/// codes occupy one slot.
		/// </summary>
		HybridDictionary m_UserSettingsCallbacks;
		HybridDictionary m_CachedUserSettings;
		IUserSettingsCallback callback;
		bool m_On;
		bool m_GetExisting;
		bool sendMessage;
		bool Success;

		public AddUserSettingsWatch (HybridDictionary callbacks, HybridDictionary settings,
			IUserSettingsCallback cb, bool on, bool getExisting, 
			bool send, bool success)
		{
			m_UserSettingsCallbacks = callbacks;
			m_CachedUserSettings = settings;
			callback = cb;
			m_On = on;
			m_GetExisting = getExisting;
			sendMessage = send;
			Success = success;
		}

		/// <summary>
		/// Adds or removes the callback according to m_On. It empties the cached settings whenever
		/// the callback dictionary ends up empty, which happens after a removal of the last
		/// callback.
		/// </summary>
		public override void Perform()
		{
			int hash;
			lock (m_UserSettingsCallbacks)
			{
				hash = callback.GetHashCode();
				if (m_On)
					m_UserSettingsCallbacks[hash] = callback;
				else
					m_UserSettingsCallbacks.Remove(hash);
			}

			//Clear cached settings if we removed the last callback
			if (m_UserSettingsCallbacks.Count == 0)
			{
				lock (m_CachedUserSettings)
				{
					m_CachedUserSettings.Clear();
				}
			}
		}

        /// <summary>
        /// Undoes Perform's dictionary change by applying the opposite of m_On. Settings cleared by
        /// Perform are not restored.
        /// </summary>
        public override void Revert()
        {
            int hash;
            lock (m_UserSettingsCallbacks)
            {
				hash = callback.GetHashCode();
                if (!m_On)
					m_UserSettingsCallbacks[hash] = callback;
				else
					m_UserSettingsCallbacks.Remove(hash);
            }
        }

		/// <summary>
		/// When sendMessage is false, no request goes out and the success value given to the
		/// constructor is returned unchanged.
		/// </summary>
		public override bool SendRequest(SessionConnection server)
		{
			if (sendMessage)
			{
				TraceTopics.ClientLibSession.status("AddUserSettingsWatch::SendRequest, m_On = {}", m_On.ToString());
				Success = server.RequestWatchUserSettings(m_On, m_GetExisting);
			}

			return Success;
		}
	}

	// Holds communications connection info and
	// parses wire messages
	internal class SessionConnection
	{
		public PELMEDEX.IceLib.Connection.Session m_IceLibSession;
		public IBridgeClient m_BridgeClient;
		public uint m_SessionID = 0;
		/// <summary>
		/// Shared by every request method and by LicenseRequestHandler; each reply check overwrites
		/// the values it holds.
		/// </summary>
		public ErrorInformation m_Error = new ErrorInformation();

		public SessionConnection (PELMEDEX.IceLib.Connection.Session IceLibSession)
		{
			m_IceLibSession = IceLibSession;
		}

		// See if the session is down, and attempt reconnect if it is
		public void CheckSession()
		{
			// An IceLibException is rethrown as a ClientLibException that keeps the original as
			// its inner exception. The request methods call this before their try blocks, so this
			// exception reaches their callers instead of being recorded.
			try
			{
				m_IceLibSession.CheckSession();
			}
			catch (PELMEDEX.IceLib.IceLibException e)
			{
				TraceTopics.ClientLibSession.warning ("ClientLib.CheckSession failed: {}", e.Message);
				throw new ClientLibException (e.Message, e);
			}
		}

		/// <summary>
		/// Returns the pending send without waiting for the reply, leaving the end of the exchange
		/// to the caller.
		/// </summary>
		public IAsyncResult RequestLogin(HybridDictionary Params)
		{
			Message requestMsg = m_IceLibSession.CreateMessage(Convert.ToInt64(1));
			NotifierWriter lr = requestMsg.Payload.Writer;
			// The payload is a marker string followed by the parameter dictionary.
			lr.Write("<PARAMETERLIST>");
			lr.Write(Params);
			return m_IceLibSession.BeginSendMessage(requestMsg, null /*call back*/, null /*state*/);
		}

		#region Protocol related messages
		/// <summary>
		/// Each request method here follows one pattern: create a message with a numeric tag, write
		/// its arguments, send it, block for the reply and check the reply's error header and error
		/// list. Any exception is stored in m_Error and reported as false.
		/// </summary>
		public bool RequestLicenseWatch(bool bOn, string[] licenses)
		{
			using (TraceTopics.ClientLibSession.scope("RequestLicenseWatch"))
			{
				CheckSession();
				bool bRet = false;
				try
				{
					Message requestMsg = m_IceLibSession.CreateMessage(Convert.ToInt64(251));	//FTag.cMSG_REQ_LICENSEWATCH
					requestMsg.Payload.Writer.Write(bOn);
					requestMsg.Payload.Writer.Write(licenses);
					IAsyncResult sendResult = m_IceLibSession.BeginSendMessage(requestMsg, null /*call back*/, null /*state*/);
					// Calling EndSendMessage right after BeginSendMessage makes the exchange
					// synchronous on the calling thread.
					Message responseMsg = m_IceLibSession.EndSendMessage(sendResult);
					// Both checks read from the same reader in order. Because of &&, the error
					// list is read only when the header code is non-negative.
					if (m_Error.CheckLastError(responseMsg.Payload.Reader) &&
						m_Error.CheckLastErrorList(responseMsg.Payload.Reader))
					{
						bRet = true;
					}
				}
				catch (Exception e)
				{
					m_Error.SetLastError(e);
				}
				return bRet;
			}
		}

		public bool RequestQueueStartWatch(string p_ScopedQueueName, string[] p_AttributeNames)
		{
			using (TraceTopics.ClientLibSession.scope("RequestQueueStartWatch"))
			{
				CheckSession();
				bool bRet = false;
				try
				{
					Message requestMsg = m_IceLibSession.CreateMessage(Convert.ToInt64(40));
                    // The integer 1 is written ahead of the single queue name and its attribute
                    // names.
                    requestMsg.Payload.Writer.Write(1).Write(p_ScopedQueueName).Write(p_AttributeNames);
					IAsyncResult sendResult = m_IceLibSession.BeginSendMessage(requestMsg, null /*call back*/, null /*state*/);
					Message responseMsg = m_IceLibSession.EndSendMessage(sendResult);
					if (m_Error.CheckLastError(responseMsg.Payload.Reader) &&
						m_Error.CheckLastErrorList(responseMsg.Payload.Reader))
					{
						bRet = true;
					}
				}
				catch (Exception e)
				{
					m_Error.SetLastError(e);
				}
				return bRet;
			}
		}

		public bool RequestQueueChangeCols(string p_ScopedQueueName, string[] p_AttributeNames)
		{
			using (TraceTopics.ClientLibSession.scope("RequestQueueChangeCols"))
			{
				CheckSession();
				bool bRet = false;
				try
				{
					Message requestMsg = m_IceLibSession.CreateMessage(Convert.ToInt64(42));//FTag.cMSG_REQ_STATIONCHGCOLS
					requestMsg.Payload.Writer.Write(1).Write(p_ScopedQueueName).Write(p_AttributeNames);
					IAsyncResult sendResult = m_IceLibSession.BeginSendMessage(requestMsg, null /*call back*/, null /*state*/);
					Message responseMsg = m_IceLibSession.EndSendMessage(sendResult);
					if (m_Error.CheckLastError(responseMsg.Payload.Reader) &&
						m_Error.CheckLastErrorList(responseMsg.Payload.Reader))
					{
						bRet = true;
					}
				}
				catch (Exception e)
				{
					m_Error.SetLastError(e);
				}
				return bRet;
			}
		}

		/// <summary>
		/// Unlike its neighbours, this method does not call CheckSession and checks only the single
		/// error header, with no error list.
		/// </summary>
		public bool RequestWatchUserSettings(bool p_On, bool p_GetExistingSettings)
		{

			try
			{
				Message requestMsg = m_IceLibSession.CreateMessage(Convert.ToInt64(70));//FTag.cMSG_REQ_USERSETTINGSWATCH
				requestMsg.Payload.Writer.Write(p_On).Write(p_GetExistingSettings);
				IAsyncResult sendResult = m_IceLibSession.BeginSendMessage(requestMsg, null /*call back*/, null /*state*/);
				Message responseMsg = m_IceLibSession.EndSendMessage(sendResult);
				if (m_Error.CheckLastError(responseMsg.Payload.Reader))
				{
					return true;
				}
			}
			catch (Exception e)
			{
				m_Error.SetLastError(e);
			}
			return false;
		}

		/// <summary>
		/// Does not call CheckSession. The interaction is identified on the wire by its WireID.
		/// </summary>
		public bool RequestInteractionStartWatch(Interaction p_Interaction, string[] p_AttributeNames)
		{
			using (TraceTopics.ClientLibSession.scope("RequestInteractionStartWatch"))
			{
				bool bRet = false;
				try
				{
					Message requestMsg = m_IceLibSession.CreateMessage(Convert.ToInt64(47));//FTag.cMSG_REQ_ITEMSTARTWATCH
                    requestMsg.Payload.Writer.Write(1).Write(p_Interaction.WireID).Write(p_AttributeNames);
					IAsyncResult sendResult = m_IceLibSession.BeginSendMessage(requestMsg, null /*call back*/, null /*state*/);
					Message responseMsg = m_IceLibSession.EndSendMessage(sendResult);
					if (m_Error.CheckLastError(responseMsg.Payload.Reader) &&
						m_Error.CheckLastErrorList(responseMsg.Payload.Reader))
					{
						bRet = true;
					}
				}
				catch (Exception e)
				{
					m_Error.SetLastError(e);
				}
				return bRet;
			}
		}
		#endregion

	}

	/// <summary>
	/// Holds the outcome of the most recent reply check or recorded exception for a
	/// SessionConnection. A negative m_LastError means failure.
	/// </summary>
	internal class ErrorInformation
	{
		public Exception m_LastException = null;
		public int m_LastError = 0;
		public string m_LastErrorText = string.Empty;

		/// <summary>
		/// Always replaces m_LastException with a new ClientLibException carrying the text, even
		/// when the code is not negative.
		/// </summary>
		public void SetLastError(int p_LastError, string p_LastErrorText)
		{
			m_LastError = p_LastError;
			m_LastErrorText = p_LastErrorText;
			m_LastException = new ClientLibException(m_LastErrorText);
			TraceErrorMessage("SetLastError with:", p_LastErrorText, p_LastError);
		}

		/// <summary>
		/// Recorded exceptions always set the code to -1, so a following m_LastError &gt;= 0 test
		/// fails.
		/// </summary>
		public void SetLastError (Exception p_Exception)
		{
			using(TraceTopics.ClientLibSession.scope ("SetLastError"))
			{
				m_LastException = p_Exception;
				m_LastError = -1;
				m_LastErrorText = m_LastException.Message;

				TraceTopics.ClientLibSession.exception(p_Exception, "SetLastError with Exception");
			}
		}

		/// <summary>
		/// Reads a count and then that many entries, each with its text. Each entry overwrites the
		/// last error, so only the final entry decides the result. With a count of 0, the result
		/// stays whatever the preceding CheckLastError left; for example, header 0 followed by
		/// entries -5 and 0 ends at 0 and returns true.
		/// </summary>
		public bool CheckLastErrorList(PELMEDEX.ThinBridge.NotifierReader p_Reader)
		{
			using (TraceTopics.ClientLibSession.scope("CheckLastErrorList"))
			{
				m_LastException = null;
				int count = p_Reader.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					int hr = 0;
					string hrText;
					ReadLastError(p_Reader, out hr, out hrText, true);
					SetLastError(hr, hrText);
				}
				return (m_LastError >= 0);
			}
		}

		/// <summary>
		/// Reads one code and, only when it is negative, its text. It records both and reports true
		/// for a non-negative code.
		/// </summary>
		public bool CheckLastError(PELMEDEX.ThinBridge.NotifierReader p_Reader)
		{
			m_LastException = null;
			int hr = 0;
			string hrText;
			ReadLastError(p_Reader, out hr, out hrText, false);
			SetLastError(hr, hrText);
			return (m_LastError >= 0);
		}

		// Non critical error codes that should trace as warning instead of error
		private static bool TracedAsWarning(int hResult)
		{
			// Returns false for these two codes, which makes TraceErrorMessage log them at status
			// level. Every other negative code is logged as a warning.
			if (hResult == -2147221471 || hResult == -2147221437)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The wire layout depends on the sign: text follows the code only when the code is
		/// negative, unless p_AlwaysReadErrorText forces reading it. If the wrong flag is used,
		/// later reads from the reader fall out of step.
		/// </summary>
		public static bool ReadLastError(PELMEDEX.ThinBridge.NotifierReader p_Reader, out int p_LastError, out string p_LastErrorText, bool p_AlwaysReadErrorText)
        {
			p_LastError = p_Reader.ReadInt32();
			if ((p_LastError < 0) || p_AlwaysReadErrorText)
			{
				p_LastErrorText = p_Reader.ReadString();
			}
			else
			{
				p_LastErrorText = String.Empty;
			}
			TraceErrorMessage("Error read from message:", p_LastErrorText, p_LastError);
			return (p_LastError >= 0);
		}

		private static void TraceErrorMessage(string prefix, string p_LastErrorText, int p_LastError)
		{
			// Non-negative codes are not traced. ToString("x") prints the two's-complement bits,
			// so -1 appears as ffffffff.
			if (p_LastError < 0)
			{
				if (TracedAsWarning(p_LastError))
				{
					TraceTopics.ClientLibSession.warning("{} ({}) {}", prefix, p_LastError.ToString("x"), p_LastErrorText);
				}
				else
				{
					TraceTopics.ClientLibSession.status("Noncritical error read from message: {}", p_LastError.ToString("x"));
				}
			}
		}
	}

	// Stores and collects license requests
	internal class LicenseRequestHandler
	{
		/// <summary>
		/// Sends license queries over the given connection and records failures in that
		/// connection's shared ErrorInformation.
		/// </summary>
		SessionConnection m_Server;

		public LicenseRequestHandler(SessionConnection conn)
		{
			m_Server = conn;
		}

		public bool RequestLicenses(LicenseRequest[] p_Requests, out bool[] p_Responses)
		{
			using (TraceTopics.ClientLibSession.scope("RequestLicenses"))
			{
				p_Responses = null;
				// The session check and both argument checks run before the try block, so their
				// exceptions propagate to the caller instead of being recorded.
				m_Server.CheckSession();
				if ( p_Requests == null )
					throw new ArgumentNullException("p_Requests");

				if ( p_Requests.Length == 0 )
					throw new ArgumentException("Empty", "p_Requests");

				bool bRet = false;

				try
				{
					Message msg = CreateMessage(p_Requests);
					IAsyncResult sendResult = m_Server.m_IceLibSession.BeginSendMessage(msg, null /*call back*/, null /*state*/);
					Message responseMsg = m_Server.m_IceLibSession.EndSendMessage (sendResult);

					// Only the error header is checked here; the reply body that follows it is the
					// per-license result list.
					if (m_Server.m_Error.CheckLastError(responseMsg.Payload.Reader))
					{
						p_Responses = ReadResponse(responseMsg, p_Requests);
						bRet = true;
					}
				}
				catch (Exception e)
				{
					m_Server.m_Error.SetLastError(e);
				}

				return bRet;
			}
		}

		/// <summary>
		/// The number of results comes from the reply itself, not from p_Requests.Length.
		/// p_Requests is indexed only to name a failed entry in the trace.
		/// </summary>
		private static bool[] ReadResponse(Message Response, LicenseRequest[] p_Requests)
		{
			bool[] responses = null;
			NotifierReader responseReader = Response.Payload.Reader;
			int nCount = responseReader.ReadInt32();
			responses = new bool[nCount];
			for (int i = 0; i < nCount; ++i)
			{
				int hResult = responseReader.ReadInt32();
				// Any code other than Constants.S_OK, positive ones included, counts as refused.
				responses[i] = (hResult == Constants.S_OK);
				if (!responses[i])
				{
					TraceTopics.ClientLibSession.status("QueryLicense for {} failed: {}", p_Requests[i].Name, hResult.ToString ("x"));
				}
			}
			return responses;
		}

		private Message CreateMessage(LicenseRequest[] p_Requests)
		{
			Message msg = m_Server.m_IceLibSession.CreateMessage(Convert.ToInt64(250));	//FTag.cMSG_REQ_QUERY_LICENSE
			NotifierWriter writer = msg.Payload.Writer;
			writer.Write(p_Requests.Length);
			foreach ( LicenseRequest request in p_Requests )
			{
				writer.Write(request.Name);
				// Each request is sent as its name followed by a bit set: Request adds 1, Replace
				// adds 2 and Release adds 4. For example, Request together with Release gives 5.
				int flags = 0;
				if ( request.Request )
				{
					flags |= 0x00000001;
				}
				if ( request.Replace )
				{
					flags |= 0x00000002;
				}
				if (request.Release)
				{
					flags |= 0x00000004;
				}
				writer.Write(flags);
			}
			return msg;
		}
	}

	// This class caches the interactions being watched, keyed by wire id,
	// together with the watchers of each one
	internal class WatchedInteractions
	{
		/// <summary>
		/// Keyed by the boxed uint wire id. An entry lives while its InteractionCache still has at
		/// least one watcher key.
		/// </summary>
		private HybridDictionary m_WatchedInteractions = new HybridDictionary();

		/// <summary>
		/// Creates the cache for an unseen wire id and starts a watch for p_Key if that key is not
		/// watching yet. A key that is already watching keeps its earlier attribute names here.
		/// </summary>
		public InteractionCache GetCachedInteraction (uint p_WireID,
			string[] p_WatchedAttributeNames,
			Object p_Key)
		{
			using (TraceTopics.ClientLibSession.scope("GetCachedInteraction"))
			{
				InteractionCache intCache = null;
				lock (m_WatchedInteractions)
				{
					intCache = m_WatchedInteractions[p_WireID] as InteractionCache;
					if (intCache == null)
					{
						intCache = new InteractionCache(p_WireID);
						m_WatchedInteractions[p_WireID] = intCache;
					}
					if (!intCache.IsWatching(p_Key))
						intCache.StartWatch (p_Key, p_WatchedAttributeNames);
				}
				return intCache;
			}
		}

		/// <summary>
		/// p_Int receives the cached interaction even when this call removes the last watcher. It
		/// is null when the wire id is not cached.
		/// </summary>
		public void StopWatch (uint p_WireID, Object p_Key, out Interaction p_Int)
		{
			using (TraceTopics.ClientLibSession.scope("WatchedInteractionsStopWatch"))
			{
				p_Int = null;
				lock (m_WatchedInteractions)
				{
					InteractionCache intCache = m_WatchedInteractions[p_WireID] as InteractionCache;
					if (intCache != null)
					{
						p_Int = intCache.Interaction;
						RemoveWatcherFromInteractionCache(intCache, p_Key);
					}
				}
			}
		}

		/// <summary>
		/// Called both with m_WatchedInteractions already locked (from StopWatch) and without it.
		/// Taking the lock again is allowed because Monitor locks are reentrant on the same thread.
		/// </summary>
		private void RemoveWatcherFromInteractionCache (InteractionCache p_IntCache, Object p_Key)
		{
			using (TraceTopics.ClientLibSession.scope("RemoveWatcherFromInteractionCache"))
			{
				p_IntCache.StopWatch (p_Key);
				if (p_IntCache.WatchCount == 0)
				{
					lock (m_WatchedInteractions)
					{
						m_WatchedInteractions.Remove(p_IntCache.Interaction.WireID);
					}
				}
			}
		}

		/// <summary>
		/// Uses the scoped queue name as the watcher key. It works on a snapshot of the caches, so
		/// entries can be removed from the dictionary while the loop runs.
		/// </summary>
		public void RemoveInteractionsFromQueue (string p_ScopedQueueName)
		{
			using (TraceTopics.ClientLibSession.scope("RemoveInteractionsFromQueue"))
			{
				InteractionCache[] InteractionCaches = null;
				lock (m_WatchedInteractions)
				{
					InteractionCaches = new InteractionCache[m_WatchedInteractions.Values.Count];
					m_WatchedInteractions.Values.CopyTo(InteractionCaches, 0);
				}
				foreach (InteractionCache InteractionCache in InteractionCaches)
				{
					if (InteractionCache.IsWatching (p_ScopedQueueName))
						RemoveWatcherFromInteractionCache(InteractionCache, p_ScopedQueueName);
				}
			}
		}

		/// <summary>
		/// Calls StartWatch again with the new attribute names, but only for caches that this queue
		/// already watches.
		/// </summary>
		public void UpdateWatchedQueuesAttributes(string p_ScopedQueueName,
			string[] p_WatchedAttributeNames)
		{
			using (TraceTopics.ClientLibSession.scope("UpdateWatchedQueuesAttributes"))
			{
				InteractionCache[] InteractionCaches = null;
				lock (m_WatchedInteractions)
				{
					InteractionCaches = new InteractionCache[m_WatchedInteractions.Values.Count];
					m_WatchedInteractions.Values.CopyTo(InteractionCaches, 0);
				}
				foreach (InteractionCache intCache in InteractionCaches)
				{
					if (intCache.IsWatching (p_ScopedQueueName))
						intCache.StartWatch(p_ScopedQueueName, p_WatchedAttributeNames);
				}
			}
		}

		/// <summary>
		/// With p_CreateNew set, an unknown wire id yields a new Interaction that is not added to
		/// the cache. Otherwise an unknown wire id yields null.
		/// </summary>
		public Interaction GetInteraction (uint p_WireID, bool p_CreateNew)
		{
			using (TraceTopics.ClientLibSession.scope("GetInteraction"))
			{
				Interaction Int = null;
				lock (m_WatchedInteractions)
				{
					InteractionCache intCache = m_WatchedInteractions[p_WireID] as InteractionCache;
					if (intCache == null)
					{
						if (p_CreateNew)
							Int = new Interaction(p_WireID);
					}
					else
						Int = intCache.Interaction;
				}
				return Int;
			}
		}

		/// <summary>
		/// p_IntCache is set whenever the wire id is cached, even if the attribute query fails.
		/// p_Value is left to QueryAttribute, so on failure it may keep the caller's value.
		/// </summary>
		public void QueryCachedInteractionAttribute (Interaction p_Interaction,
			string p_Name, out InteractionCache p_IntCache, ref string p_Value,
			out bool Success)
		{
			lock (m_WatchedInteractions)
			{
				if (m_WatchedInteractions.Contains (p_Interaction.WireID))
				{
					p_IntCache = m_WatchedInteractions[p_Interaction.WireID] as InteractionCache;
					if (p_IntCache != null && (p_IntCache.QueryAttribute (p_Name, ref p_Value)))
						Success = true;
					else
						Success = false;
				}
				else
				{
					p_IntCache = null;
					Success = false;
				}
			}
		}
	} // end class WatchedInteractions

	/// <summary>
	/// Helper class to convert strings to numbers with stricter checks than Convert.ToInt32()
	/// </summary>
	public class I3Convert
	{
		/// <summary>
		/// Parses only positive integers.  Use Convert.ToInt32() for signed.
		/// </summary>
		public static bool ToInt32(string src, out int number)
		{
			// Trim runs first, so surrounding whitespace is allowed, but any sign character is
			// rejected as non-numeric. An empty or all-blank string skips the loop and returns
			// true with 0.
			char[] chars = src.Trim().ToCharArray();
			int length = chars.Length;

			number = 0;
			int prevNumber = 0;

			for (int i = 0; i < length; ++i)
			{
				if (chars[i] < '0' || chars[i] > '9')
				{
					number = 0;
					return false;	// non-numeric
				}

				// Rejects a digit that would push the value past int.MaxValue. For "2147483647",
				// the last digit 7 gives (2147483647-7)/10 = 214748364, which does not exceed the
				// current 214748364, so the value is accepted. For "2147483648", the limit is
				// 214748363, so it fails.
				if (number > (int.MaxValue - (chars[i] - '0')) / 10)
				{
					number = 0;
					return false;	// overflow
				}

				prevNumber = (number * 10) + (chars[i] - '0');
				number = prevNumber;
			}

			return true;
		}
	} // end class I3Convert


    /// <summary>
    /// represents a store user status
    /// </summary>
    public class OcsStatus
    {
        private string _Key;
        /// <summary>
        /// key of this status
        /// </summary>
        public string Key
        {
            get { return _Key; }
            private set { _Key = value; }
        }

        private string _Text;
        /// <summary>
        /// human readable text of this status
        /// </summary>
        public string Text
        {
            get { return _Text; }
            private set { _Text = value; }
        }

        private int _Availability;
        /// <summary>
        /// the user availability value of this state (available, notAvailable, busy, dnd, etc)
        /// </summary>
        public int Availability
        {
            get { return _Availability; }
            private set { _Availability = value; }
        }

        private bool _IsCustom;
        /// <summary>
        /// if this is a user defined status
        /// </summary>
        public bool IsCustom
        {
            get { return _IsCustom; }
            private set { _IsCustom = value; }
        }

        /// <summary>
        /// Private, so instances come only from ReadFromMessage or Copy.
        /// </summary>
        private OcsStatus()
        {
            _Key = String.Empty;
            _Text = String.Empty;
            _Availability = 0;
            _IsCustom = false;
        }

        /// <summary>
        /// hash code built from Availability and Text
        /// </summary>
        public override int GetHashCode()
        {
            return Availability.GetHashCode() + Text.GetHashCode();
        }

        /// <summary>
        /// equality for this type is determined by Availability and Text only
        /// </summary>
        public override bool Equals(object obj)
        {
            OcsStatus status = obj as OcsStatus;
            if (status == null)
                return false;
            // Key and IsCustom are ignored. Text matches when either a current-culture or an
            // invariant-culture case-insensitive comparison finds the two equal.
            return ((status.Availability == this.Availability)
                && ((String.Compare(status.Text, this.Text, StringComparison.CurrentCultureIgnoreCase) == 0) || (String.Compare(status.Text, this.Text, StringComparison.InvariantCultureIgnoreCase) == 0)));
        }

        /// <summary>
        /// deserializes an instance of this type from a NotifierReader object
        /// </summary>
        public static OcsStatus ReadFromMessage(NotifierReader reader)
        {
            // The fields are read in wire order: Key, Text, Availability, IsCustom.
            OcsStatus newInstance = new OcsStatus();
            newInstance.Key = reader.ReadString();
            newInstance.Text = reader.ReadString();
            newInstance.Availability = reader.ReadInt32();
            newInstance.IsCustom = reader.ReadBoolean();

            return newInstance;
        }

        /// <summary>
        /// Copies the status to a new copy
        /// </summary>
        public OcsStatus Copy()
        {
            // A field-by-field copy; the strings are immutable, so the copy shares nothing that
            // can change.
            OcsStatus copy = new OcsStatus();
            copy.Key = this.Key;
            copy.IsCustom = this.IsCustom;
            copy.Text = this.Text;
            copy.Availability = this.Availability;

            return copy;
        }
    }

}
