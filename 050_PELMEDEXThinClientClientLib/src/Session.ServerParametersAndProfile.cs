/*
 * Implements the part of Session that handles server parameters, user settings, voice prompts,
 * stored profile values and queue watches. Most server requests follow one pattern: a message is
 * built by writing counts and strings to its payload, sent with BeginSendMessage and then
 * EndSendMessage, and its reply reader is checked with CheckLastError. Failures go to SetLastError
 * and the method returns false. Server parameters are kept in m_ServerParameterCache, which is
 * filled on demand and by change events. Profile values live in _profile under slash-joined paths,
 * and pending edits collect in m_ProfileChanges and m_ProfileDeletes until SetProfileInfo sends
 * them, either directly or after the ProfileChanged event is raised.
 */
using System;
using System.Security.Principal;
using System.Security.Authentication;
using System.Net.Sockets;

using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;

// using PELMEDEX.ThinClient.ClientTypes; (nothing of it is used)
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Connection.Extensions;
using PELMEDEX.ThinBridge;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinBridge.Types;


namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// Manages profiles and connections to the Server.
	/// </summary>
	#region Session

	public partial class Session : MarshalByRefObject, ISessionSite, IDisposable, IErrorState, IConnection, IProfile, IUserSettings, IVoicePrompts, IQueue, IInteractions, IDirectories, IGeneralEvents, ILicense, IVoiceMessage, IServerParameters
	{
		/// <summary>
		/// Sends every name with its parallel value array in one request and returns true only when
		/// the reply passes CheckLastError. Bad arguments throw instead of returning false, while
		/// send or reply failures are recorded through SetLastError and give false.
		/// </summary>
		private bool RequestSetUserSettings(string[] p_Names, string[][] p_Values)
		{
			using (TraceTopics.ClientLibSession.scope("RequestSetUserSettings"))
			{
				_server.CheckSession();

				if (p_Names == null)
					throw new ArgumentNullException("p_Names");
				if (p_Values == null)
					throw new ArgumentNullException("p_Values");
				if (p_Names.Length == 0)
					throw new ArgumentException("Empty", "p_Names");
				if (p_Names.Length != p_Values.Length)
					throw new ArgumentException("Argument lengths don't match");

				bool result = false;

				try
				{
					PELMEDEX.ThinBridge.Message msg = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageTypeCodes.SetUserSettingsRequest));
					// Wire layout is the pair count, then for each pair the name followed by its
					// string array; a null entry is written as the single int 0 in place of an
					// array.
					msg.Payload.Writer.Write(p_Names.Length);

					// The loop is bounded by p_Values.Length, which equals p_Names.Length because
					// of the check above.
					for (int i = 0; i < p_Values.Length; i++)
					{
						msg.Payload.Writer.Write(p_Names[i]);
						string[] values = p_Values[i];
						if (values == null)
							msg.Payload.Writer.Write(0);
						else
							msg.Payload.Writer.Write(values);
					}

					// Calling End straight after Begin makes this a blocking round trip to the
					// server.
					IAsyncResult r = m_IceLibSession.BeginSendMessage(msg, null, null);
					PELMEDEX.ThinBridge.Message response = m_IceLibSession.EndSendMessage(r);

					// The local cache is updated only after the server accepts the request and
					// only while user-settings callbacks are registered; with none,
					// m_CachedUserSettings is left unchanged. Example: names {"A","B"} with values
					// {null, {"x"}} store A as an empty array and B as {"x"}.
					if (CheckLastError(response.Payload.Reader))
					{
						// If the call is successful, we should update our
						// local cache too
						if (m_UserSettingsCallbacks.Count > 0)
						{
							lock (m_CachedUserSettings)
							{
								for (int i = 0; i < p_Values.Length; i++)
								{
									string[] values = p_Values[i];
									if (values == null)
										m_CachedUserSettings[p_Names[i]] = new string[0];
									else
										m_CachedUserSettings[p_Names[i]] = values;
								}
							}
						}
						result = true;
					}
				}
				catch(Exception exc)
				{
					SetLastError(exc);
				}

				return result;
			}
		}

		/// <summary>
		/// Returns a cached value when one exists; otherwise it adds p_Name to the server-side
		/// watch, copies m_ServerParameters' cached list into the cache and looks again. A miss or
		/// any exception gives false with p_Value empty, and exceptions are only traced, not passed
		/// to SetLastError.
		/// </summary>
		public bool GetServerParameter(string p_Name, out string p_Value)
		{
			using (TraceTopics.ClientLibSession.scope("GetServerParameter"))
			{
				if (p_Name == null)
					throw new ArgumentNullException("p_Callback");
				if (p_Name.Length == 0)
					throw new ArgumentException("Server Parameter name is required", "p_Name");

                // The out value is set before the try, so the exception path also returns an empty
                // string.
                p_Value = string.Empty;

                TraceTopics.ClientLibSession.note("GetServerParameter: {}", p_Name);

				bool result = false;

				try
				{
					// Because CheckSession sits inside the try here, anything it throws is caught
					// and turned into a false result.
					_server.CheckSession();

					// The same SyncRoot lock guards the writes in UpdateServerParameterCache,
					// which also runs from the parameter-changed event.
					lock (m_ServerParameterCache.SyncRoot)
                    {
						if (m_ServerParameterCache.Contains(p_Name))
							result = true;
					}

					if(!result)
					{
						ArrayList currentParameterList = null;
						lock (m_ServerParameterCache.SyncRoot)
						{
							// The keys are snapshotted under the lock so the watch calls below run
							// without holding it.
							currentParameterList = new ArrayList(m_ServerParameterCache.Keys);
						}

						// A non-empty cache means a watch already exists, so only the new name is
						// added to it; otherwise a new watch is started. Example: with three
						// cached names the call is ChangeWatchedParameters({p_Name}, null, false),
						// and with an empty cache it is StartWatching({p_Name}).
						if(null != currentParameterList && currentParameterList.Count > 0)
						{
							TraceTopics.ClientLibSession.note("{} Server parameters have been watched, adding {} and calling ChangeWatch", currentParameterList.Count, p_Name);
							currentParameterList.Add(p_Name);
							m_ServerParameters.ChangeWatchedParameters(new string[] { p_Name }, null, false);
						}
						else
						{
							TraceTopics.ClientLibSession.note("No server parameters have been watched, calling StartWatch for {}", p_Name);
							m_ServerParameters.StartWatching(new string[] { p_Name });
						}
                        
						// This pulls whatever m_ServerParameters holds at this moment; if the
						// value is not there yet, the lookup below misses and false is returned,
						// although a later change event may still fill the cache.
						UpdateServerParameterCache();
					}

					result = false;
					lock (m_ServerParameterCache.SyncRoot)
					{
						if (m_ServerParameterCache.Contains(p_Name))
							result = true;
					}
					if (result)
					{
						// The cache stores objects, so the value is cast back to string.
						p_Value = (string)m_ServerParameterCache[p_Name];
						TraceTopics.ClientLibSession.note("GetServerParameter: Found parameter (Name: {}), returning value \"{}\"", p_Name, p_Value);
					}
					else
					{
						p_Value = string.Empty;
						TraceTopics.ClientLibSession.note("GetServerParameter: Parameter (Name: {}) was not found.", p_Name);
					}
				}
				catch (Exception exc)
				{
					TraceTopics.ClientLibSession.exception(exc, "Error retrieving server parameter, returning false");
					result = false;
				}

				return result;
			}
		}

		/// <summary>
		/// Refreshes the cache from m_ServerParameters' list, and traces exceptions instead of
		/// throwing them so GetServerParameter can still do its final lookup.
		/// </summary>
		private void UpdateServerParameterCache()
		{
			using (TraceTopics.ClientLibSession.scope("GetServerParameter"))
			{
				try
				{
					ReadOnlyCollection<IceLib.Connection.Extensions.ServerParameter> parameters = m_ServerParameters.GetCachedServerParameters();

					UpdateServerParameterCache(parameters);

				}
				catch (Exception exc)
				{
					TraceTopics.ClientLibSession.exception(exc, "Error retrieving server parameters");
				}
			}
		}

		/// <summary>
		/// Merges the given parameters by name, overwriting existing values and adding new ones.
		/// Cached names missing from the list are kept, and a null or empty list changes nothing.
		/// </summary>
		private void UpdateServerParameterCache(ReadOnlyCollection<IceLib.Connection.Extensions.ServerParameter> parameters)
		{
			if (null != parameters && parameters.Count > 0)
			{
				lock (m_ServerParameterCache.SyncRoot)
				{
                    foreach (IceLib.Connection.Extensions.ServerParameter param in parameters)
					{
						if (m_ServerParameterCache.Contains(param.Name))
						{
							m_ServerParameterCache[param.Name] = param.Value;
						}
						else
						{
							m_ServerParameterCache.Add(param.Name, param.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Parameter changes pushed by the server flow into the same cache that GetServerParameter
		/// reads.
		/// </summary>
		private void OnIceLibServerParametersChanged(object sender, IceLib.Connection.Extensions.ServerParametersChangedEventArgs e)
		{
			UpdateServerParameterCache(e.ServerParameters);
		}

		/// <summary>
		/// If the Begin call fails it returns null after recording the error, so End is skipped and
		/// false is returned.
		/// </summary>
		public bool ManageVoicePrompts(VoicePromptType p_Type, int p_VoicePromptAction)
		{
			using (TraceTopics.ClientLibSession.scope("ManageVoicePrompts"))
			{
				bool result = false;
				IAsyncResult r = BeginManageVoicePrompts(p_Type, p_VoicePromptAction, null, null);
				if (r != null)
					result = EndManageVoicePrompts(r);
				return result;
			}
		}

		public IAsyncResult BeginManageVoicePrompts(VoicePromptType p_Type, int p_VoicePromptAction, AsyncCallback p_Callback, object p_State)
		{
			using (TraceTopics.ClientLibSession.scope("BeginManageVoicePrompts"))
			{
				_server.CheckSession();

				IAsyncResult r = null;

				try
				{
					PELMEDEX.ThinBridge.Message m = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageTypeCodes.VoicePromptManageRequest));
					// The payload is the prompt type as an int, the action code and then a fixed
					// false flag.
					m.Payload.Writer.Write((int)p_Type).Write(p_VoicePromptAction).Write(false);
					r = m_IceLibSession.BeginSendMessage(m, p_Callback, p_State);
				}
				catch(Exception exc)
				{
					SetLastError(exc);
				}

				return r;
			}
		}

		/// <summary>
		/// Throws on a null result; otherwise returns true only when the reply passes
		/// CheckLastError.
		/// </summary>
		public bool EndManageVoicePrompts(IAsyncResult p_Result)
		{
			using (TraceTopics.ClientLibSession.scope("EndManageVoicePrompts"))
			{
				if (p_Result == null)
					throw new ArgumentNullException("p_Result");

				_server.CheckSession();

				bool result = false;

				try
				{
					PELMEDEX.ThinBridge.Message r = m_IceLibSession.EndSendMessage(p_Result);
					if (CheckLastError(r.Payload.Reader))
						result = true;
				}
				catch(Exception exc)
				{
					SetLastError(exc);
				}

				return result;
			}
		}

		/// <summary>
		/// Asks the server for one exact namespace/name path and merges the reply into _profile. A
		/// null namespace returns false without sending anything.
		/// </summary>
		public bool GetProfileInfo(string p_Namespace, string p_Name)
		{
			using (TraceTopics.ClientLibSession.scope("GetProfileInfo"))
			{
				_server.CheckSession();

				if (p_Namespace == null)
					return false;

				string[] namespaces = new string[] { MakeProfilePath(p_Namespace, p_Name) };
				return RequestProfileInfo(namespaces);
			}
		}

		public bool GetProfileInfo(string p_Namespace, bool p_Recursive)
		{
			using (TraceTopics.ClientLibSession.scope("GetProfileInfo"))
			{
				_server.CheckSession();

				if (p_Namespace == null)
					return false;

				// The path ends in "+" when p_Recursive is set and in "*" otherwise; for example,
				// ("a/b", true) requests "a/b/+".
				string[] namespaces = new string[] { MakeProfilePath(p_Namespace, p_Recursive ? "+" : "*") };
				return RequestProfileInfo(namespaces);
			}
		}

		public bool GetProfileInfo(string[] p_Namespaces)
		{
			using (TraceTopics.ClientLibSession.scope("GetProfileInfo"))
			{
				_server.CheckSession();

				if (p_Namespaces == null)
					return false;

				string[] namespaces = new string[p_Namespaces.Length];
				for (int i = 0; i < p_Namespaces.Length; i++)
				{
					namespaces[i] = MakeProfilePath(p_Namespaces[i], "*");
				}
				return RequestProfileInfo(namespaces);
			}
		}

		/// <summary>
		/// Copies the list into an array, then records the value only if it differs from what
		/// _profile already holds; an unchanged value returns true without any notification or
		/// request.
		/// </summary>
		public bool ProfileSetValues(string p_Namespace, string p_Name, IList p_Values)
		{
			using (TraceTopics.ClientLibSession.scope("ProfileSetValues"))
			{
				string namePath;
				bool result = false;
				string[] values;

				_server.CheckSession();

				if (p_Namespace == null || p_Name == null || p_Values == null)
					return false;

				namePath = MakeProfilePath(p_Namespace, p_Name);
				values = new string[p_Values.Count];
				p_Values.CopyTo(values, 0);

				if (IsProfileDifferent(namePath, values))
				{
					// _profile is updated at once, so reads see the new value before the server
					// does; m_ProfileChanges only marks the path, and RequestSetProfileInfo later
					// reads the values back from _profile.
					_profile[namePath] = values;
					m_ProfileChanges[namePath] = values;
					result = NotifyProfileChange();
				}
				else
				{
					result = true;
				}

				return result;
			}
		}

		public bool ProfileSetValue(string p_Namespace, string p_Name, string p_Value)
		{
			using (TraceTopics.ClientLibSession.scope("ProfileSetValue"))
			{
				_server.CheckSession();

				if (p_Namespace == null || p_Name == null || p_Value == null)
					return false;

				string[] values = new string[] { p_Value };
				string namePath = MakeProfilePath(p_Namespace, p_Name);
				bool result = false;

				if (IsProfileDifferent(namePath, values))
				{
					_profile[namePath] = values;
					m_ProfileChanges[namePath] = values;
					result = NotifyProfileChange();
				}
				else
				{
					result = true;
				}

				return result;
			}
		}

		/// <summary>
		/// Reports a difference when the path is absent, the lengths differ or any element differs
		/// ignoring case. Example: stored {"Yes"} against new {"yes"} counts as equal, so a change
		/// that only alters case is never recorded or sent.
		/// </summary>
		private bool IsProfileDifferent(string p_Name, string[] p_Values)
		{
			using (TraceTopics.ClientLibSession.scope("IsProfileDifferent"))
			{
				bool result = false;

				if (_profile.Contains(p_Name))
				{
					string[] values = (string[])_profile[p_Name];

					if (values.Length == p_Values.Length)
					{
						for (int i = 0; i < values.Length; i++)
						{
							if (String.Compare(values[i], p_Values[i], true) != 0)
							{
								result = true;
								break;
							}
						}
					}
					else
					{
						result = true;
					}
				}
				else
				{
					result = true;
				}

				return result;
			}
		}

		/// <summary>
		/// Reads only the local _profile and sends nothing. It returns true even when the path has
		/// no entry: a null entry and an empty array both give string.Empty, and otherwise only the
		/// first element is returned.
		/// </summary>
		public bool ProfileGetValue(string p_Namespace, string p_Name, out string p_Value)
		{
			using (TraceTopics.ClientLibSession.scope("ProfileGetValue"))
			{
				p_Value = null;
				_server.CheckSession();

				if (p_Namespace == null || p_Name == null)
					return false;

				string namePath = MakeProfilePath(p_Namespace, p_Name);
				string[] values = (string[])_profile[namePath];

				//We have to account for an empty string being set as the profile value
				if (values == null || values.Length == 0)
					p_Value = string.Empty;
				else
					p_Value = values[0];

				return true;
			}
		}

		/// <summary>
		/// Returns the array held in _profile for the path, which may be null; like
		/// ProfileGetValue, it returns true whenever both names are non-null.
		/// </summary>
		public bool ProfileGetValues(string nameSpace, string valueName, out string[] values)
		{
			using (TraceTopics.ClientLibSession.scope())
			{
				values = null;
				_server.CheckSession();

				if (nameSpace == null || valueName == null)
					return false;

				string namePath = MakeProfilePath(nameSpace, valueName);
				values = (string[])_profile[namePath];

				return true;
			}
		}

		public bool DeleteProfile(string p_Namespace)
		{
			using (TraceTopics.ClientLibSession.scope("DeleteProfile"))
			{
				return DeleteProfile(p_Namespace, "*");
			}
		}

		public bool DeleteProfile(string p_Namespace, string p_Name)
		{
			using (TraceTopics.ClientLibSession.scope("DeleteProfile"))
			{
				_server.CheckSession();

				if(p_Namespace == null || p_Name == null)
					return false;

				TraceTopics.ClientLibSession.status("DeleteProfile: Adding '{}/{}' to ProfileDeletes", p_Namespace, p_Name);
				// The key is built by plain concatenation, not MakeProfilePath, so repeated or
				// back slashes are not collapsed. Only the key matters, so deleting the same path
				// twice leaves a single pending delete.
				m_ProfileDeletes[p_Namespace + @"/" + p_Name] = null;
				return NotifyProfileChange();
			}
		}

		/// <summary>
		/// Sends pending sets before pending deletes; because of the short-circuit, deletes are not
		/// sent when the sets fail. m_ProfileChanged is reset only when both succeed, so after a
		/// failure the next notification keeps the earlier timestamp.
		/// </summary>
		public bool SetProfileInfo()
		{
			using (TraceTopics.ClientLibSession.scope("SetProfileInfo"))
			{
				_server.CheckSession();

				bool result = false;
				if (RequestSetProfileInfo() && RequestDeleteProfileInfo())
				{
					m_ProfileChanged = null;
					result = true;
				}
				return result;
			}
		}

		public event ProfileChangedEvent ProfileChanged
		{
			// The synchronized accessors lock the instance while handlers are combined into or
			// removed from g.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { g = (ProfileChangedEvent)Delegate.Combine(g, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { g = (ProfileChangedEvent)Delegate.Remove(g, value); }
		}

		/// <summary>
		/// Joins the two parts with '/' and collapses each run of forward or back slashes into one
		/// '/'. Example: ("a\\", "/b") formats to "a\\//b" and becomes "a/b".
		/// </summary>
		private string MakeProfilePath(string p_Namespace, string p_Name)
		{
			using (TraceTopics.ClientLibSession.scope("MakeProfilePath"))
			{
				string path = String.Format("{0}/{1}", p_Namespace, p_Name);
				return Regex.Replace(path, @"[\/\\]+", "/");
			}
		}

		private bool RequestSetProfileInfo()
		{
			using (TraceTopics.ClientLibSession.scope("RequestSetProfileInfo"))
			{
				bool result = false;

				try
				{
					// Having no pending changes counts as success and sends no message. The
					// payload is the count, then each path with its current _profile values, and
					// the pending set is cleared only on success, so failed paths are included
					// again on the next call.
					if (m_ProfileChanges.Count > 0)
					{
						string[] values;
						PELMEDEX.ThinBridge.Message m = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageTypeCodes.ProfileSetRequest));

						m.Payload.Writer.Write(m_ProfileChanges.Count);

						foreach (string key in m_ProfileChanges.Keys)
						{
							values = (string[])_profile[key];
							m.Payload.Writer.Write(key).Write(values);
						}

						IAsyncResult r = m_IceLibSession.BeginSendMessage(m, null, null);
						PELMEDEX.ThinBridge.Message rm = m_IceLibSession.EndSendMessage(r);

						if (CheckLastError(rm.Payload.Reader))
						{
							m_ProfileChanges.Clear();
							result = true;
						}
					}
					else
					{
						result = true;
					}
				}
				catch (Exception exc)
				{
					SetLastError(exc);
				}

				return result;
			}
		}

		private bool RequestDeleteProfileInfo()
		{
			using (TraceTopics.ClientLibSession.scope("RequestDeleteProfileInfo"))
			{
				bool result = false;

				try
				{
					// Same pattern as the set request: the payload is the count and then the
					// paths, and pending deletes are cleared only after the server accepts them.
					if (m_ProfileDeletes.Count > 0)
					{
						PELMEDEX.ThinBridge.Message m = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageTypeCodes.ProfileDeleteRequest));

						m.Payload.Writer.Write(m_ProfileDeletes.Count);

						foreach (string key in m_ProfileDeletes.Keys)
						{
							m.Payload.Writer.Write(key);
						}

						IAsyncResult r = m_IceLibSession.BeginSendMessage(m, null, null);
						PELMEDEX.ThinBridge.Message rm = m_IceLibSession.EndSendMessage(r);

						if (CheckLastError(rm.Payload.Reader))
						{
							m_ProfileDeletes.Clear();
							result = true;
						}
					}
					else
					{
						result = true;
					}
				}
				catch (Exception exc)
				{
					SetLastError(exc);
				}

				return result;
			}
		}

		private bool RequestProfileInfo(string[] p_Namespaces)
		{
			using (TraceTopics.ClientLibSession.scope("RequestProfileInfo"))
			{
				bool result = false;
				try
				{
					PELMEDEX.ThinBridge.Message m = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageTypeCodes.ProfileGetRequest));

					// All paths go out as one string array. The reply is a count followed by path
					// and value-array pairs, which overwrite matching _profile entries and leave
					// all other entries untouched.
					m.Payload.Writer.Write(p_Namespaces);

					IAsyncResult r = m_IceLibSession.BeginSendMessage(m, null, null);
					PELMEDEX.ThinBridge.Message rm = m_IceLibSession.EndSendMessage(r);

					if (CheckLastError(rm.Payload.Reader))
					{
						PELMEDEX.ThinBridge.NotifierReader rr = rm.Payload.Reader;
						int cnt = rr.ReadInt32();

						for (int i = 0; i < cnt; i++)
						{
							string s = rr.ReadString();
							string[] p = rr.ReadStrings();

							_profile[s] = p;
						}

						result = true;
					}
				}
				catch (Exception exc)
				{
					SetLastError(exc);
				}

				return result;
			}
		}

		/// <summary>
		/// When g is non-null, it is invoked with the time of the first unsent change and the
		/// pending set and delete counts, and true is returned without contacting the server, so
		/// sending waits for a later SetProfileInfo call. When g is null, the pending edits are
		/// sent at once.
		/// </summary>
		private bool NotifyProfileChange()
		{
			using (TraceTopics.ClientLibSession.scope("NotifyProfileChange"))
			{
				bool result = false;

				if (g != null)
				{
					// The timestamp is set only while it is null, so it stays at the first pending
					// change until SetProfileInfo succeeds and clears it.
					if (m_ProfileChanged == null)
						m_ProfileChanged = DateTime.Now;

					DateTime dt = (DateTime)m_ProfileChanged;

					g(dt, m_ProfileChanges.Count, m_ProfileDeletes.Count);
					result = true;
				}
				else
				{
					result = SetProfileInfo();
				}

				return result;
			}
		}

		/// <summary>
		/// Registers p_Callback for a queue, building a case-insensitive index of the requested
		/// attribute names that m_QueueWatch may adjust. The method returns AddCallback's result.
		/// When that result is true and the queue is not a result queue, the current queue contents
		/// are replayed to this callback only.
		/// </summary>
		public bool QueueStartWatch(IQueueWatchCallback p_Callback, string p_ScopedQueueName, params string[] p_AttributeNames)
		{
			using (TraceTopics.ClientLibSession.scope("QueueStartWatch"))
			{
				_server.CheckSession();

				if (p_Callback == null)
					throw new System.ArgumentNullException("p_Callback");

				if (p_ScopedQueueName == null)
					throw new System.ArgumentNullException("p_ScopedQueueName");
				if (p_ScopedQueueName.Length == 0)
					throw new System.ArgumentException("Empty", "p_ScopedQueueName");

				if (p_AttributeNames == null)
					p_AttributeNames = new string[0];

				HybridDictionary attrbuteIndex = new HybridDictionary(true);
				QueueMonitorInfo qmi = new QueueMonitorInfo();
				// Cloning keeps later changes to the caller's array out of the stored attribute
				// names.
				qmi.AttributeNames = (string[])p_AttributeNames.Clone();
				foreach (string attribute in qmi.AttributeNames)
					attrbuteIndex[attribute] = null;
				qmi.Callback = p_Callback;

				string[] names;

				names = qmi.AttributeNames;
				// names and the index are passed by ref, so if InitAttributes assigns a new array,
				// the calls below use it while qmi.AttributeNames keeps the cloned original.
				bool isResultQueue = m_QueueWatch.InitAttributes(p_ScopedQueueName, p_Callback, ref names, ref attrbuteIndex);
				if(!isResultQueue)
				{
					m_WatchedInteractions.UpdateWatchedQueuesAttributes(p_ScopedQueueName, names);
				}

				bool bNoticablyChanged = false;
				bNoticablyChanged = AddCallback(new AddQueueWatch(m_QueueWatch, p_ScopedQueueName, qmi, isResultQueue, names));

				if (bNoticablyChanged && !isResultQueue)
				{
					NotifyCurrentContents(p_ScopedQueueName, new QueueMonitorInfo[1] { qmi });
				}

				return bNoticablyChanged;

			}
		}

		/// <summary>
		/// Sends current contents of queue to queues watching for them
		/// </summary>
		/// <param name="p_ScopedQueueName">Scoped queue name</param>
		/// <param name="qmis">Queues watching it</param>
		internal void NotifyCurrentContents(string p_ScopedQueueName, QueueMonitorInfo[] qmis)
		{
			// For each interaction in the queue, every watcher first gets InteractionAdded. If the
			// interaction has a non-empty Eic_ConferenceId attribute, the conference parties are
			// then fetched using its Eic_ObjectType value, and each party is reported to every
			// watcher through ConferenceItemAdded. If the contents cannot be read, a warning is
			// traced and no callbacks are made.
			using (TraceTopics.ClientLibSession.scope("NotifyCurrentContents: {}", p_ScopedQueueName))
			{
				Interaction[] interactions;
				if (QueueGetContents(p_ScopedQueueName, out interactions))
				{
					TraceTopics.ClientLibSession.note("NotifyCurrentContents: Found {} interactions for {}", interactions.Length, p_ScopedQueueName);

					foreach (Interaction intc in interactions)
					{
						foreach (QueueMonitorInfo qmi in qmis)
						{
							TraceTopics.ClientLibSession.note("Notifying {}, of InteractionAdded: intc={}", qmi.Callback.GetType(), intc.ToString());
							qmi.Callback.InteractionAdded(intc, p_ScopedQueueName, qmi.AttributeNames);
						}

						// Inspect interaction for conference information
						// Send ConferenceAdded messages for each
						string confId;
						if (QueryAttribute(intc, "Eic_ConferenceId", out confId) && confId.Length > 0)
						{
							string mediaType;
							QueryAttribute(intc, "Eic_ObjectType", out mediaType);

							// The conference id string is converted to an int for the lookup, and
							// the trace below prints it as unsigned.
							int iconfId = DataConverters.ToInt(confId);
							Interaction[] conference;
							if (ConferenceGetParties(mediaType, iconfId, out conference) && conference != null)
							{
								foreach (Interaction confIntc in conference)
								{
									foreach (QueueMonitorInfo qmi in qmis)
									{
										TraceTopics.ClientLibSession.note("Notifying {}, of ConferenceItemAdded: intc={}, confc={}, confid={}", 
											qmi.Callback.GetType(), intc.ToString(), confIntc.ToString(), DataConverters.ToUInt(iconfId));

										qmi.Callback.ConferenceItemAdded(intc, p_ScopedQueueName, confIntc, iconfId);
									}
								}
							}
						}
					}
				}
				else
				{
					TraceTopics.ClientLibSession.warning("NotifyCurrentContents failed to get queue contents {}", p_ScopedQueueName);
				}
			}
		}
    } // end Session
    #endregion Session
}
