/*
 * Implements the part of Session that exchanges typed messages with the session manager through
 * m_IceLibSession. It covers system info and call-history queries, time conversions, profile
 * properties, and user settings reads, writes, file transfers and change watches. Each request
 * payload is written field by field in a fixed order, and the response is read back in the same
 * order only after CheckLastError accepts the reader. Most methods call _server.CheckSession
 * first, route caught exceptions into SetLastError and report success as a bool. Settings reads
 * try m_CachedUserSettings before the server, and RequestGetUserSettings fills that cache only
 * while m_UserSettingsCallbacks holds at least one watch, which WatchUserSettingsChanges and
 * CacheUserSettingsValues maintain.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Runtime.CompilerServices;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient.ClientLib
{
	public partial class Session : System.MarshalByRefObject,ISessionSite,IDisposable,IErrorState,IConnection,IProfile,IUserSettings,IVoicePrompts,IQueue,IInteractions,IDirectories,IGeneralEvents,ILicense,IVoiceMessage,IServerParameters
	{
		#region Connection
		/// <summary>
		/// Starts an asynchronous system-info query for the given names and returns the pending
		/// result, which EndQuerySystemInfo completes. Null or empty name arrays throw before
		/// anything is sent.
		/// </summary>
		public IAsyncResult BeginQuerySystemInfo(string[] p_Names,AsyncCallback p_Callback,Object p_State)
		{
			using (TraceTopics.ClientLibSession.scope("BeginQuerySystemInfo"))
			{
				if (p_Names==null)
				{
					throw new ArgumentNullException("p_Names");
				}
				if (p_Names.Length==0)
				{
					throw new ArgumentException("Empty","p_Names");
				}

				
				// This runs outside the try block, so whatever it throws reaches the caller
				// directly instead of being recorded by SetLastError.
				_server.CheckSession();

				IAsyncResult f_AsyncResult=null;
				
				try
				{
					Message f_Message=m_IceLibSession.CreateMessage(Convert.ToInt64(MessageType.StationGetSystemInfo));
					f_Message.Payload.Writer.Write(p_Names);
					
					f_AsyncResult=m_IceLibSession.BeginSendMessage(f_Message,p_Callback,p_State);
				}
				catch (Exception f_Exception)
				{
					SetLastError(f_Exception);
				}

				// Null when building or sending the message threw; the caller must check for it,
				// because passing null to EndQuerySystemInfo throws ArgumentNullException.
				return f_AsyncResult;
			}
		}
		/// <summary>
		/// Completes the query: the response carries a count followed by that many pairs of a name
		/// and a string array, parsed into SystemInfo entries. Returns false with p_SystemInfos
		/// null when the server reports an error or parsing throws.
		/// </summary>
		public bool EndQuerySystemInfo(out SystemInfo[] p_SystemInfos,IAsyncResult p_AsyncResult)
		{
			using (TraceTopics.ClientLibSession.scope("EndQuerySystemInfo"))
			{
				p_SystemInfos=null;
			
				if (p_AsyncResult==null)
				{
					throw new ArgumentNullException("p_AsyncResult");
				}

				
				_server.CheckSession();

				bool f_Return=false;

				try
				{
					Message f_Message=m_IceLibSession.EndSendMessage(p_AsyncResult);

					if (CheckLastError(f_Message.Payload.Reader))
					{
						NotifierReader f_PayloadReader=f_Message.Payload.Reader;

						// For example, a count of 2 means two name/value-array pairs follow, read
						// strictly in that order.
						int f_Count=f_PayloadReader.ReadInt32();
						p_SystemInfos=new SystemInfo[f_Count];
						
						for (int f_Loop=0;f_Loop<f_Count;f_Loop++)
						{
							SystemInfo f_SystemInfo=new SystemInfo();
						
							f_SystemInfo.Name=f_PayloadReader.ReadString();
							f_SystemInfo.Values=f_PayloadReader.ReadStrings();
						
							p_SystemInfos[f_Loop]=f_SystemInfo;
						}

						f_Return=true;
					}
				}
				catch (Exception f_Exception)
				{
					SetLastError(f_Exception);
				}
				return f_Return;
			}
		}

		/// <summary>
		/// Serializes the filter as start time, end time, flags as an int, then the five maximum
		/// counts; the server reads these positionally, so reordering the writes breaks the
		/// request.
		/// </summary>
		public IAsyncResult BeginQueryCallHistory(CallHistoryFilterCriteria p_Filter,AsyncCallback p_Callback,Object p_State)
		{
			using (TraceTopics.ClientLibSession.scope("BeginQueryCallHistory"))
			{
				if (p_Filter==null)
				{
					throw new ArgumentNullException("p_Filter");
				}

				
				_server.CheckSession();

				IAsyncResult f_AsyncResult=null;
				
				try
				{
					Message f_Message=m_IceLibSession.CreateMessage(Convert.ToInt64(MessageType.CallHistoryGet));
					StreamDateTime.Write(f_Message.Payload.Writer,p_Filter.StartTime);
					StreamDateTime.Write(f_Message.Payload.Writer,p_Filter.EndTime);
					f_Message.Payload.Writer.Write((int)p_Filter.Flags);
					f_Message.Payload.Writer.Write(p_Filter.MaxItemCount);
					f_Message.Payload.Writer.Write(p_Filter.MaxMissedCount);
					f_Message.Payload.Writer.Write(p_Filter.MaxConnectedCount);
					f_Message.Payload.Writer.Write(p_Filter.MaxInboundCount);
					f_Message.Payload.Writer.Write(p_Filter.MaxOutboundCount);
					
					f_AsyncResult=m_IceLibSession.BeginSendMessage(f_Message,p_Callback,p_State);
				}
				catch (Exception f_Exception)
				{
					SetLastError(f_Exception);
				}

				return f_AsyncResult;
			}
		}
		/// <summary>
		/// Parses each history item as call id, an attribute count with that many key/value string
		/// pairs, begin time, end time and flags read as an unsigned int. Any exception while
		/// parsing leaves p_Items partly filled or null and returns false.
		/// </summary>
		public bool EndQueryCallHistory(out CallHistoryInfo[] p_Items,IAsyncResult p_AsyncResult)
		{
			using (TraceTopics.ClientLibSession.scope("EndQueryCallHistory"))
			{
				p_Items=null;
			
				if (p_AsyncResult==null)
				{
					throw new ArgumentNullException("p_AsyncResult");
				}

				
				_server.CheckSession();

				bool f_Return=false;

				try
				{
					Message f_Message=m_IceLibSession.EndSendMessage(p_AsyncResult);

					if (CheckLastError(f_Message.Payload.Reader))
					{
						NotifierReader f_PayloadReader=f_Message.Payload.Reader;

						int f_Count=f_PayloadReader.ReadInt32();
						p_Items=new CallHistoryInfo[f_Count];
						
						for (int f_Loop=0;f_Loop<f_Count;f_Loop++)
						{
							CallHistoryInfo f_CallHistoryInfo=new CallHistoryInfo();
						
							f_CallHistoryInfo.CallId=f_PayloadReader.ReadInt32();
						
							// Attributes bag
							int f_BagCount=f_PayloadReader.ReadInt32();
							for (int f_Attribute=0;f_Attribute<f_BagCount;f_Attribute++)
							{
								string f_Key=f_PayloadReader.ReadString();
								string f_Value=f_PayloadReader.ReadString();
								f_CallHistoryInfo.Attributes.Add(f_Key,f_Value);
							}

							f_CallHistoryInfo.BeginTime=StreamDateTime.Read(f_PayloadReader);
							f_CallHistoryInfo.EndTime=StreamDateTime.Read(f_PayloadReader);
							f_CallHistoryInfo.Flags=(CallHistoryInfo.CallHistItemFlags)f_PayloadReader.ReadUInt32();
						
							p_Items[f_Loop]=f_CallHistoryInfo;
						}

						f_Return=true;
					}
				}
				catch (Exception f_Exception)
				{
					SetLastError(f_Exception);
				}
				return f_Return;
			}
		}

		/// <summary>
		/// Wraps the session's conversion; on failure p_UTC stays null, the exception goes to
		/// SetLastError and false is returned.
		/// </summary>
		public bool LocalTimeToUTCString(DateTime p_LocalTime,out string p_UTC)
		{
			using (TraceTopics.ClientLibSession.scope("LocalTimeToUTCString"))
			{
				p_UTC=null;

				bool f_Return=false;

				try
				{
					p_UTC=m_IceLibSession.LocalTimeToUtcString(p_LocalTime);

					f_Return=true;
				}
				catch (Exception f_Exception)
				{
					SetLastError(f_Exception);
				}
		
				return f_Return;
			}
		}
		public bool UTCStringToLocalTime(string p_UTC,out DateTime p_LocalTime)
		{
			using (TraceTopics.ClientLibSession.scope("UTCStringToLocalTime"))
			{
				// DateTime(0) is the value callers receive whenever the conversion fails and false
				// is returned.
				p_LocalTime=new DateTime(0);

				bool f_Return=false;

				try
				{
					p_LocalTime=m_IceLibSession.UtcStringToLocalTime(p_UTC);

					f_Return=true;
				}
				catch (Exception f_Exception)
				{
					SetLastError(f_Exception);
				}
		
				return f_Return;
			}
		}

		#endregion

		#region IProfile Members

		public string UserId
		{
			get
			{
				return m_IceLibSession.UserId;
			}
		}

		public string StationId
		{
			get
			{
				// Taken from the station info, whereas Workstation below reads the station
				// settings, so the two can come from different sources.
				return m_IceLibSession.GetStationInfo().Id;
			}
		}

		public string Workstation
		{
			get
			{
				return m_IceLibSession.GetStationSettings().StationId;
			}
		}

		public string SessionManagerName
		{
			get
			{
				return m_IceLibSession.SessionManagerName;
			}
		}

		public string ICServer
		{
			get
			{
				return m_IceLibSession.ICServer;
			}
		}

		public bool IsRemoteStation
		{
			get
			{
				// A session counts as remote exactly when its station settings are a
				// RemoteStationSettings instance.
				RemoteStationSettings f_Settings=m_IceLibSession.GetStationSettings() as RemoteStationSettings;
				return (f_Settings!=null);
			}
		}

		public bool PersistentConnection
		{
			get
			{
				RemoteStationSettings f_Settings=m_IceLibSession.GetStationSettings() as RemoteStationSettings;
				// Non-remote stations report false here and an empty RemoteNumber below instead of
				// throwing.
				if (f_Settings==null) return false;
				return f_Settings.PersistentConnection;
			}
		}

		public string RemoteNumber
		{
			get
			{
				RemoteStationSettings f_Settings=m_IceLibSession.GetStationSettings() as RemoteStationSettings;
				if (f_Settings==null) return string.Empty;
				return f_Settings.RemoteNumber;
			}
		}

		public SessionType SessionType
		{
			get
			{
				AuthSettings f_AuthSettings=m_IceLibSession.GetAuthSettings();
				StationSettings f_StationSettings=m_IceLibSession.GetStationSettings();

				// Restricted auth is checked first, so a restricted session that is also
				// stationless reports Restricted.
				if (f_AuthSettings is RestrictedAuthSettings) return SessionType.Restricted;
				if (f_StationSettings is StationlessSettings) return SessionType.Stationless;

				return SessionType.Normal;
			}
		}

		public string IsoLanguage
		{
			get
			{
				return m_IceLibSession.GetSessionSettings().IsoLanguage;
			}
		}

		public string RemoteClientId
		{
			get
			{
				return m_IceLibSession.GetSessionSettings().MachineName;
			}
		}

		public int ClientVersion
		{
			get
			{
				return 30000000;
			}
		}

		public ClassOfService ClassOfService
		{
			get
			{
				return ToClassOfService(m_IceLibSession.GetSessionSettings().ClassOfService);
			}
		}

		public DeviceType DeviceType
		{
			get
			{
				return ToDeviceType(m_IceLibSession.GetSessionSettings().DeviceType);
			}
		}

		public int MediaSupported
		{
			get
			{
				return (int) m_IceLibSession.GetStationSettings().SupportedMedia;
			}
		}

		public PELMEDEX.ThinClient.StationInfo Station
		{
			get
			{
				return ToStationInfo(m_IceLibSession.GetStationInfo());
			}
		}

		/// <summary>
		/// Maps the connection-layer class of service onto the thin-client enum; Scripting becomes
		/// Scripter and any unmapped value falls back to Supervisor.
		/// </summary>
		private PELMEDEX.ThinClient.ClassOfService ToClassOfService(PELMEDEX.IceLib.Connection.ClassOfService IceLibClassOfService)
		{
			switch (IceLibClassOfService)
			{
					case PELMEDEX.IceLib.Connection.ClassOfService.Supervisor:
						return PELMEDEX.ThinClient.ClassOfService.Supervisor;

					case PELMEDEX.IceLib.Connection.ClassOfService.Agent:
						return PELMEDEX.ThinClient.ClassOfService.Agent;

					case PELMEDEX.IceLib.Connection.ClassOfService.Scripting:
						return PELMEDEX.ThinClient.ClassOfService.Scripter;

					default:
						return PELMEDEX.ThinClient.ClassOfService.Supervisor;

			}

		}

		/// <summary>
		/// One-to-one mapping of device types, with WEB renamed Web; values not listed fall back to
		/// Full.
		/// </summary>
		private PELMEDEX.ThinClient.DeviceType ToDeviceType(PELMEDEX.IceLib.Connection.DeviceType IceLibDeviceType)
		{
			switch (IceLibDeviceType)
			{
					case PELMEDEX.IceLib.Connection.DeviceType.Full:
						return PELMEDEX.ThinClient.DeviceType.Full;

					case PELMEDEX.IceLib.Connection.DeviceType.Win:
						return PELMEDEX.ThinClient.DeviceType.Win;

					case PELMEDEX.IceLib.Connection.DeviceType.WinCE:
						return PELMEDEX.ThinClient.DeviceType.WinCE;

					case PELMEDEX.IceLib.Connection.DeviceType.PDA:
						return PELMEDEX.ThinClient.DeviceType.PDA;

					case PELMEDEX.IceLib.Connection.DeviceType.Telephony:
						return PELMEDEX.ThinClient.DeviceType.Telephony;

					case PELMEDEX.IceLib.Connection.DeviceType.WEB:
						return PELMEDEX.ThinClient.DeviceType.Web;

					case PELMEDEX.IceLib.Connection.DeviceType.Unknown:
						return PELMEDEX.ThinClient.DeviceType.Unknown;

					case PELMEDEX.IceLib.Connection.DeviceType.MobileDevice:
						return PELMEDEX.ThinClient.DeviceType.MobileDevice;

					default:
						return PELMEDEX.ThinClient.DeviceType.Full;

			}

		}

		/// <summary>
		/// Copies every station field across, converting only the station type through
		/// ToStationType.
		/// </summary>
		private PELMEDEX.ThinClient.StationInfo ToStationInfo(PELMEDEX.IceLib.Connection.StationInfo IceLibStationInfo)
		{
			PELMEDEX.ThinClient.StationInfo ThinClientStationInfo=new PELMEDEX.ThinClient.StationInfo();
			ThinClientStationInfo.Dialable=IceLibStationInfo.CanBeDialed;
			ThinClientStationInfo.Extension=IceLibStationInfo.Extension;
			ThinClientStationInfo.Id=IceLibStationInfo.Id;
			ThinClientStationInfo.RingAlways=IceLibStationInfo.RingAlways;
			ThinClientStationInfo.SipAddress=IceLibStationInfo.SipAddress;
			ThinClientStationInfo.SipPassword=IceLibStationInfo.SipPassword;
			ThinClientStationInfo.SipUser=IceLibStationInfo.SipUser;
			ThinClientStationInfo.Type=ToStationType(IceLibStationInfo.Type);

			return ThinClientStationInfo;
		}

		private PELMEDEX.ThinClient.StationType ToStationType(PELMEDEX.IceLib.Connection.StationType IceLibStationType)
		{
			switch (IceLibStationType)
			{
					case PELMEDEX.IceLib.Connection.StationType.Personal:
						return PELMEDEX.ThinClient.StationType.Personal;

					case PELMEDEX.IceLib.Connection.StationType.Reserved:
						return PELMEDEX.ThinClient.StationType.Reserved;

					case PELMEDEX.IceLib.Connection.StationType.Transient:
						return PELMEDEX.ThinClient.StationType.Transient;

					case PELMEDEX.IceLib.Connection.StationType.User:
						return PELMEDEX.ThinClient.StationType.User;

					default:
						// Unknown station types yield -1 cast to the enum, a value outside the
						// four mapped cases.
						return (PELMEDEX.ThinClient.StationType)(-1);

			}

		}

		#endregion


		#region New ICServer Event
		public event NewICServerEvent NewICServer
		{
			// Synchronized makes add and remove lock the Session instance, so concurrent subscribe
			// and unsubscribe calls run one at a time.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				f=(NewICServerEvent)Delegate.Combine(f,value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				f=(NewICServerEvent)Delegate.Remove(f,value);
			}
		}
		#endregion


		/// <summary>
		/// Formats an array for trace output only: elements joined with commas, or the NULL
		/// constant for a null array.
		/// </summary>
		static string ArrayToString(string[] strings)
		{
			if (strings==null)
			{
				return NULL;
			}
				
			return string.Join(",",strings);
		}
		
		/// <summary>
		/// Single-value form of the array lookup: the first element on success, or an empty string
		/// when the setting has no values.
		/// </summary>
		public bool UserSettingsGetValue(string p_Name,out string p_Value)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsGetValue"))
			{
				TraceTopics.ClientLibSession.note("name:{}",p_Name);
				p_Value=null;

				string[] f_Values=null;
				bool f_Return=UserSettingsGetValue(p_Name,out f_Values);

				if (f_Return)
				{
					if (f_Values.Length > 0)
					{
						p_Value=f_Values[0];
					}
					else
					{
						p_Value=string.Empty;
					}
				}

				TraceTopics.ClientLibSession.verbose("Return: {}, Values: {}",f_Return,p_Value);
				return f_Return;
			}
		}
		
		/// <summary>
		/// Looks in m_CachedUserSettings first and asks the server only on a miss; null names throw
		/// after the session check.
		/// </summary>
		public bool UserSettingsGetValue(string p_Name,out string[] p_Value)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsGetValue(s)"))
			{
				TraceTopics.ClientLibSession.note("name:{}",p_Name);
				p_Value=null;

				
				_server.CheckSession();


				if (p_Name==null)
				{
					throw new ArgumentNullException("p_Name");
				}
				

				bool f_Return=false;

	
				// The cache is also written by RequestGetUserSettings, so lookups take the same
				// lock.
				lock (m_CachedUserSettings)
				{
					if (m_CachedUserSettings.Contains(p_Name))
					{
						p_Value=(string[])m_CachedUserSettings[p_Name];
						f_Return=true;
					}
				}

				if (!f_Return)  // Don't have settings locally, so make request of session manager
				{
					// The server is asked for just this one name and its single result row is
					// returned.
					string[] f_Names=new string[] {p_Name};
					string[][] f_Values=null;
					if (RequestGetUserSettings(f_Names,out f_Values))
					{
						p_Value=f_Values[0];
						f_Return=true;
					}
				}

				TraceTopics.ClientLibSession.verbose("Return: {}, Values: {}",f_Return,ArrayToString(p_Value));
				return f_Return;
			}
		}
		
		/// <summary>
		/// Fills cached values directly and fetches only the missing ones in one request, keeping
		/// results aligned with p_Names.
		/// </summary>
		public bool UserSettingsGetValues(string[] p_Names,out string[][] p_Values)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsGetValues"))
			{
				TraceTopics.ClientLibSession.note("names:{}",ArrayToString(p_Names));
				p_Values=null;

				
				_server.CheckSession();


				if (p_Names==null)
				{
					throw new ArgumentNullException("p_Names");
				}
				if (p_Names.Length==0)
				{
					throw new ArgumentException("Empty","p_Names");
				}
				

				bool f_Return=false;
				

				// Loop through names. 
				// If we already have it locally, put the value in.
				// If not add the index to missing list.
				p_Values=new string[p_Names.Length][];

				// Holds positions in p_Names, not names; for names a, b, c with only a cached it
				// becomes 1, 2.
				ArrayList f_MissingValues=new ArrayList();

				for (int f_Loop=0;f_Loop<p_Names.Length;f_Loop++)
				{
					string f_Name=p_Names[f_Loop];

					// The lock is taken per name, so the cache can change between two lookups of
					// one call.
					lock (m_CachedUserSettings)
					{
						if (m_CachedUserSettings.Contains(f_Name))
						{
							p_Values[f_Loop]=(string[])m_CachedUserSettings[f_Name];
						}
						else
						{
							f_MissingValues.Add(f_Loop);
						}

					}

				}
				if (f_MissingValues.Count==0) // All requested values were retrieved from the local cache
				{
					f_Return=true;
				}
				else
				{
					// Package the missing names into a new array
					string[] f_Names=new string[f_MissingValues.Count];
					
					for (int f_Loop=0;f_Loop<f_Names.Length;f_Loop++)
					{
						f_Names[f_Loop]=p_Names[(int)f_MissingValues[f_Loop]];
					}

					// Request settings for missing names

					string[][] f_Values;
				
					// Results come back in f_Names order, so result i goes to position
					// f_MissingValues[i]; on failure p_Values keeps the cached entries with nulls
					// elsewhere and false is returned.
					if (RequestGetUserSettings(f_Names,out f_Values))
					{
						// Put the missing settings in the correct spot in p_Values
						for (int f_Loop=0;f_Loop<f_MissingValues.Count;f_Loop++)
						{
							p_Values[(int)f_MissingValues[f_Loop]]=f_Values[f_Loop];
						}
						f_Return=true;
					}
				}

				TraceTopics.ClientLibSession.verbose("Return: {}",f_Return);
				return f_Return;
			}

		}
		
		/// <summary>
		/// Wraps the single value into a one-name, one-row request for RequestSetUserSettings.
		/// </summary>
		public bool UserSettingsSetValue(string p_Name,string p_Value)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsSetValue"))
			{
				TraceTopics.ClientLibSession.note("name:{} value:{}",p_Name,p_Value);
				return RequestSetUserSettings(new string[] {p_Name},new string[][] {new string[] {p_Value}});
			}
		}
		
		/// <summary>
		/// Same as the single-value form, but the whole array becomes the value row.
		/// </summary>
		public bool UserSettingsSetValue(string p_Name,string[] p_Value)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsSetValue(s)"))
			{
				TraceTopics.ClientLibSession.note("name:{} values:{}",p_Name,ArrayToString(p_Value));
				return RequestSetUserSettings(new string[] {p_Name},new string[][] {p_Value});
			}
		}
		
		/// <summary>
		/// Passes both arrays unchanged; their validation and pairing happen in
		/// RequestSetUserSettings.
		/// </summary>
		public bool UserSettingsSetValues(string[] p_Names,string[][] p_Values)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsSetValues"))
			{
				TraceTopics.ClientLibSession.note("name:{}",ArrayToString(p_Names));
				return RequestSetUserSettings(p_Names,p_Values);
			}
		}
		
		


		
		/// <summary>
		/// Downloads the named file chunk by chunk through a DownloadReader bound to this session
		/// and writes each chunk to p_FileData as it arrives.
		/// </summary>
		public bool UserSettingsGetFile(string p_FileName,BinaryWriter p_FileData)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsGetFile"))
			{
				if (p_FileName==null)
				{
					throw new ArgumentNullException("p_FileName");
				}
				if (p_FileName.Length==0)
				{
					throw new ArgumentException("Empty","p_FileName");
				}
				if (p_FileData==null)
				{
					throw new ArgumentNullException("p_FileData");
				}

				
				_server.CheckSession();

				bool f_Return=false;
				
				try
				{
					DownloadReader f_DownloadReader=new DownloadReader(this);
					f_DownloadReader.InitiateRequest(p_FileName);

					byte[] f_Data=f_DownloadReader.DownloadData();
					// A chunk of exactly 50000 bytes means more may follow, and any shorter chunk
					// ends the loop; a 120000-byte file arrives as 50000, 50000 and 20000.
					while (f_Data.Length==50000) // Read all data
					{
						p_FileData.Write(f_Data);
						Thread.Sleep(10);
						f_Data=f_DownloadReader.DownloadData();
					}
					// When the size is an exact multiple of 50000, the final read returns zero
					// bytes and nothing more is written.
					if (f_Data.Length > 0) // last chunk.
					{
						p_FileData.Write(f_Data);
					}
					
					f_Return=true;
				}
				catch (Exception ) {}
				
				// Any exception lands here and yields false without calling SetLastError, and
				// bytes already written stay in p_FileData.
				return f_Return;
			}
		}
		
		public bool UserSettingsPutFile(string p_FileName,BinaryReader p_FileData)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsPutFile"))
			{
				// Options of 0 send the file with only the first and last packet flags.
				return RequestUserSettingsPutFile(p_FileName, p_FileData, 0);
			}
		}
		
		public bool UserSettingsPutAudioFile(string p_FileName,BinaryReader p_FileData)
		{
			using (TraceTopics.ClientLibSession.scope("UserSettingsPutAudioFile"))
			{
				// 4096 is combined into the flags of every packet of this upload.
				return RequestUserSettingsPutFile(p_FileName, p_FileData, 4096);
			}						
		}
		
		/// <summary>
		/// Uploads the stream in 2048-byte packets, each sent and answered before the next is read,
		/// so packets reach the server in order. Any packet error stops the upload and returns
		/// false.
		/// </summary>
		private bool RequestUserSettingsPutFile(string p_FileName,BinaryReader p_FileData, int p_PacketOptions)
		{
			using (TraceTopics.ClientLibSession.scope("RequestUserSettingsPutFile"))
			{
				if (p_FileName==null)
				{
					throw new ArgumentNullException("p_FileName");
				}
				if (p_FileName.Length==0)
				{
					throw new ArgumentException("Empty","p_FileName");
				}
				if (p_FileData==null)
				{
					throw new ArgumentNullException("p_FileData");
				}
				if (p_FileData.BaseStream==null)
				{
					throw new ArgumentException("No BaseStream","p_FileData");
				}
				if (!p_FileData.BaseStream.CanRead)
				{
					throw new ArgumentException("Can't Read Stream","p_FileData");
				}
				// Seeking is required because the upload rewinds the stream to position 0 before
				// reading.
				if (!p_FileData.BaseStream.CanSeek)
				{
					throw new ArgumentException("Can't Seek Stream","p_FileData");
				}

				
				_server.CheckSession();

				bool f_Return=true;
				
				try
				{
					long f_BufferSize=2048;
					// first packet flag
					int f_PacketFlags=1 | p_PacketOptions;

					byte[] f_PacketData=new byte[f_BufferSize];

					// The length is taken before rewinding, so the whole stream is sent no matter
					// where its position was.
					long f_FileRemaining=p_FileData.BaseStream.Length;

					// Seek to origin to make sure we send whole file
					p_FileData.BaseStream.Position=0;

					// Loop through file, uploading chunks
					do
					{
						// For a 5000-byte file the reads are 2048, 2048 and 904; the first packet
						// carries flag 1, the last flag 2, and after each packet flag 1 is
						// cleared.
						int f_PacketDataSize=p_FileData.Read(f_PacketData,0,f_PacketData.Length);

						f_FileRemaining-=f_PacketDataSize;

						// An empty stream sends exactly one zero-length packet with both flags
						// set, since the do-while body always runs once.
						if (f_FileRemaining==0)
						{
							// last packet flag
							f_PacketFlags|=2;
						}

						Message f_Message=m_IceLibSession.CreateMessage(Convert.ToInt64(MessageType.SessionUserSettingsPutFeed));
					
						// Each packet repeats the file name and carries its flags, byte count and
						// that many bytes from the buffer.
						f_Message.Payload.Writer.Write(p_FileName).Write(f_PacketFlags).Write(f_PacketDataSize).PutData(f_PacketData,f_PacketDataSize);
					
						IAsyncResult f_AsyncResult = m_IceLibSession.BeginSendMessage(f_Message,null,null);
				

						// EndSendMessage right after BeginSendMessage makes each packet a blocking
						// round trip.
						Message f_Response=m_IceLibSession.EndSendMessage(f_AsyncResult);
						if (!CheckLastError(f_Response.Payload.Reader))
						{
							f_Return=false;
							break;
						}

						// clear first packet flag

						f_PacketFlags&=~1;

					} while (f_FileRemaining>0);
				}
				catch (Exception f_Exception)
				{
					f_Return=false;
					SetLastError(f_Exception);
				} 

				return f_Return;
			}
		}

		#region User Settings Change Code

		/// <summary>
		/// Registers or removes the fixed callback g_CauseAllUserSettingsToBeCached as an ordinary
		/// watch; while it is on, the watch count stays above zero and fetched settings are cached.
		/// </summary>
		public bool CacheUserSettingsValues(bool p_On,bool p_GetExistingSettings)
		{
			using (TraceTopics.ClientLibSession.scope("CacheUserSettingsValues"))
			{
				return WatchUserSettingsChanges(g_CauseAllUserSettingsToBeCached, p_On, p_GetExistingSettings);
			}
		}


		/// <summary>
		/// Applies the change locally first, then sends the request, and undoes the local change if
		/// sending fails, so local state matches what the server accepted.
		/// </summary>
		private bool AddCallback( CallbackAdder adder )
		{
			adder.Perform();
			bool success = adder.SendRequest(_server);

			if (!success)
			{
				adder.Revert();
			}

			return success;
		}

		/// <summary>
		/// Decides under the lock whether the server must be told: only adding the first watch or
		/// removing the last one sends a request. Both decisions go to AddUserSettingsWatch, and
		/// its result replaces f_Return.
		/// </summary>
		public bool WatchUserSettingsChanges(IUserSettingsCallback p_Callback,bool p_On,bool p_GetExistingSettings)
		{
			using (TraceTopics.ClientLibSession.scope("WatchUserSettingsChanges"))
			{

				// Check that session is active
					
				_server.CheckSession();
					
				// Watches are keyed by hash code, so two distinct callbacks with equal hash codes
				// share one entry.
				int f_CallbackIndex=p_Callback.GetHashCode();

				// Determine if we have to send the request to the Session Manager
			
				bool f_Return=false;
				bool f_SendAddOrRemoveCallback=false;

				lock (m_UserSettingsCallbacks)
				{
					if (p_On)
					{
						// Send the request only when adding the first watch
						if (!m_UserSettingsCallbacks.Contains(f_CallbackIndex))
						{
							// Other watches already exist, so the server subscription is active
							// and no request is needed.
							if (m_UserSettingsCallbacks.Count>0)
							{
								f_Return=true;
							}
							else
							{
								f_SendAddOrRemoveCallback=true;
							}
						}
						else
						{
							f_Return=true;
						}
					}
					else
					{
						// Removing a callback that was never added leaves both flags false and
						// sends no request.
						if (m_UserSettingsCallbacks.Contains(f_CallbackIndex))
						{
							if (m_UserSettingsCallbacks.Count==1) // last one, send request
							{
								f_SendAddOrRemoveCallback=true;
							}
							else
							{
								f_Return=true;
							}
						}
					}

				}


				f_Return = AddCallback( new AddUserSettingsWatch( m_UserSettingsCallbacks, m_CachedUserSettings, p_Callback, p_On,
					p_GetExistingSettings, f_SendAddOrRemoveCallback,f_Return ) );


				TraceTopics.ClientLibSession.note("There are now {} watches on user settings " , m_UserSettingsCallbacks.Count);
				return f_Return;
			}
		}


		/// <summary>
		/// Synchronous fetch of settings by name. The response must list the same count and the
		/// same names in request order, each followed by its string array. Matching results are
		/// cached only while a watch exists.
		/// </summary>
		private bool RequestGetUserSettings(string[] p_Names,out string[][] p_Values)
		{
			using (TraceTopics.ClientLibSession.scope("RequestGetUserSettings"))
			{
				p_Values=null;

				
				_server.CheckSession();

				if (p_Names==null)
				{
					throw new ArgumentNullException("p_Names");
				}
				if (p_Names.Length==0)
				{
					throw new ArgumentException("Empty","p_Names");
				}
			

				bool f_Return=false;

				try
				{
					Message f_Message=m_IceLibSession.CreateMessage(Convert.ToInt64(MessageType.SessionGetUserSettings));
					f_Message.Payload.Writer.Write(p_Names);
				
					IAsyncResult f_AsyncResult = m_IceLibSession.BeginSendMessage(f_Message,null,null);

					Message f_Response=m_IceLibSession.EndSendMessage(f_AsyncResult);
				
					if (CheckLastError(f_Response.Payload.Reader))
					{
						int f_NumberOfNames=f_Response.Payload.Reader.ReadInt32();

						// A count mismatch returns false with p_Values still null.
						if (f_NumberOfNames==p_Names.Length)
						{
							p_Values=new string[f_NumberOfNames][];
							
							for (int f_Loop=0;f_Loop<f_NumberOfNames;f_Loop++)
							{
								string f_Name=f_Response.Payload.Reader.ReadString();
								// On a name mismatch false is returned at once, leaving p_Values
								// partly filled and nothing cached.
								if (f_Name!=p_Names[f_Loop]) // Should never happen
								{
									return false;
								}

								p_Values[f_Loop]=f_Response.Payload.Reader.ReadStrings();
							}

							f_Return=true;


							// If we were watching, cache the ones we just retrieved
							if (m_UserSettingsCallbacks.Count>0)
							{
								lock (m_CachedUserSettings)
								{
									for (int f_Loop=0;f_Loop<p_Names.Length;f_Loop++)
									{
										// Keys are setting names, the same keys the Contains
										// lookups in UserSettingsGetValue and
										// UserSettingsGetValues use.
										m_CachedUserSettings[p_Names[f_Loop]]=p_Values[f_Loop];
									}
								}
							}
						}
					}
				} 
				catch (Exception f_Exception)
				{
					SetLastError(f_Exception);
				}

				return f_Return;
			}
		}

		#endregion

	}
}
