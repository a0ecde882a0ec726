/*
 * Defines the shared vocabulary of a telephony thin client: bit-flag masks held in long constants
 * for directory, user, lookup and workgroup fields, string keys and short codes for interaction
 * attributes, and serializable records for stations, sessions, phone numbers, call history,
 * servers and memos. Masks are built from single-bit constants combined with bitwise OR and tested
 * with AND, and BitHelper works on such fields and renders byte arrays as hex. The parameter
 * records copy themselves through Clone or copy constructors. Interaction wraps a 32-bit
 * identifier and compares by it. The stats types are plain mutable holders passed to handlers
 * through their EventArgs wrappers.
 */
using System;
using System.Collections;
using System.Collections.Specialized; 
using System.Drawing;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Each named field is a distinct power of two, so a request mask is the OR of the wanted
	/// fields, e.g. FIRSTNAME | LASTNAME | EXT = 1 | 2 | 4 = 7.
	/// </summary>
	public class DirectoryField
	{
		/// <summary>
		/// Zero selects no field at all and is the identity for OR-ing masks together.
		/// </summary>
		public const long DIR_FIELD_NONE = 0;
		/// <summary>
		/// __FIRST and __LAST equal the lowest and highest single-field bits, so code can visit
		/// every field by shifting a bit left from 1 until it passes 1099511627776 (2^40).
		/// </summary>
		public const long DIR_FIELD__FIRST = 1;
		public const long DIR_FIELD_FIRSTNAME = 1;
		public const long DIR_FIELD_LASTNAME = 2;
		public const long DIR_FIELD_EXT = 4;
		public const long DIR_FIELD_USERID = 8;
		public const long DIR_FIELD_DEPT = 16;
		public const long DIR_FIELD_COMPANY = 32;
		public const long DIR_FIELD_TITLE = 64;
		public const long DIR_FIELD_BUS_ADDRESS = 128;
		public const long DIR_FIELD_BUS_CITY = 256;
		public const long DIR_FIELD_BUS_STATE = 512;
		public const long DIR_FIELD_BUS_ZIP = 1024;
		public const long DIR_FIELD_BUS_COUNTRY = 2048;
		public const long DIR_FIELD_BUS_EMAIL = 4096;
		public const long DIR_FIELD_ASSISTANT = 8192;
		public const long DIR_FIELD_HOME_COUNTRY = 16384;
		public const long DIR_FIELD_HOME_EMAIL = 32768;
		public const long DIR_FIELD_BUS_PHONE = 65536;
		public const long DIR_FIELD_BUS_PHONE2 = 131072;
		public const long DIR_FIELD_HOME_PHONE2 = 262144;
		public const long DIR_FIELD_MOBILE = 524288;
		public const long DIR_FIELD_FAX = 1048576;
		public const long DIR_FIELD_PAGER = 2097152;
		public const long DIR_FIELD_ASSISTANT_PHONE = 4194304;
		public const long DIR_FIELD_URL = 8388608;
		public const long DIR_FIELD_PRIMARY_NO = 16777216;
		public const long DIR_FIELD_NOTES = 33554432;
		public const long DIR_FIELD_DISPLAY_NAME = 67108864;
		public const long DIR_FIELD_HOME_ADDRESS = 134217728;
		public const long DIR_FIELD_HOME_CITY = 268435456;
		public const long DIR_FIELD_HOME_STATE = 536870912;
		public const long DIR_FIELD_HOME_ZIP = 1073741824;
		/// <summary>
		/// 2147483648 is 2^31, one past int.MaxValue, which is why every constant in this set is
		/// typed long rather than int.
		/// </summary>
		public const long DIR_FIELD_HOME_PHONE = 2147483648;
		public const long DIR_FIELD_VOICEMAIL_LOC = 4294967296;
		public const long DIR_FIELD_WORKGROUPS = 8589934592;
		public const long DIR_FIELD_ACCESS = 17179869184;
		public const long DIR_FIELD_OWNER = 34359738368;
		public const long DIR_FIELD_ALIAS = 68719476736;
		public const long DIR_FIELD_STATUS_URI = 137438953472;
		public const long DIR_FIELD_INDEX = 274877906944;
		public const long DIR_FIELD_CONTACT_TYPE = 549755813888;
		public const long DIR_FIELD_EXTERNAL_PRESENCE_PROVIDERS = 1099511627776;
		public const long DIR_FIELD__LAST = 1099511627776;
		/// <summary>
		/// long.MaxValue: the 63 non-sign bits all set, so ANDing it with any field bit is nonzero
		/// and every field is selected.
		/// </summary>
		public const long DIR_FIELD_ALL = 9223372036854775807;
	}

	/// <summary>
	/// Uses its own numbering, separate from DirectoryField: display name is bit 1 here but
	/// 67108864 there, so masks from the two sets are not interchangeable.
	/// </summary>
	public class UserEntryField
	{
		public const long USER_ENTRY_FIELD_NONE = 0;
		public const long USER_ENTRY_FIELD__FIRST = 1;
		public const long USER_ENTRY_FIELD_DISPLAY_NAME = 1;
		public const long USER_ENTRY_FIELD_COMPANY = 2;
		public const long USER_ENTRY_FIELD_DEPT = 4;
		public const long USER_ENTRY_FIELD_EXT = 8;
		public const long USER_ENTRY_FIELD_HOME_SITE = 16;
		public const long USER_ENTRY_FIELD_USERID = 32;
		public const long USER_ENTRY_FIELD_DOMAIN_USER = 64;
		public const long USER_ENTRY_FIELD_DEFAULT_WORKSTATION = 128;
		/// <summary>
		/// __LAST is 128 (2^7), the highest of the eight single-field bits.
		/// </summary>
		public const long USER_ENTRY_FIELD__LAST = 128;
		public const long USER_ENTRY_FIELD_ALL = 9223372036854775807;
	}

	/// <summary>
	/// The bits match DirectoryField for the fields both sets share: first and last name,
	/// extension, user id, department, display name (2^26), status URI (2^37) and contact type
	/// (2^39). MATCH_TYPE reuses 2^40, the bit DirectoryField gives to external presence providers.
	/// </summary>
	public class LookupEntryField
	{
		public const long LOOKUP_ENTRY_FIELD_NONE = 0;
		public const long LOOKUP_ENTRY_FIELD__FIRST = 1;
		public const long LOOKUP_ENTRY_FIELD_FIRST_NAME = 1;
		public const long LOOKUP_ENTRY_FIELD_LAST_NAME = 2;
		public const long LOOKUP_ENTRY_FIELD_EXT = 4;
		public const long LOOKUP_ENTRY_FIELD_USERID = 8;
		public const long LOOKUP_ENTRY_FIELD_DEPARTMENT = 16;
		public const long LOOKUP_ENTRY_FIELD_DISPLAY_NAME = 67108864;
		public const long LOOKUP_ENTRY_FIELD_STATUS_URI = 137438953472;
		public const long LOOKUP_ENTRY_FIELD_CONTACT_TYPE = 549755813888;
		public const long LOOKUP_ENTRY_FIELD_MATCH_TYPE = 1099511627776;
		public const long LOOKUP_ENTRY_FIELD__LAST = 1099511627776;
		public const long LOOKUP_ENTRY_FIELD_ALL = 9223372036854775807;
	}

	/// <summary>
	/// Flags held as int, so settings combine with OR; watching tasks and data together is 1 | 2 =
	/// 3.
	/// </summary>
	public class ProcessInstanceWatchSettings
	{
		public const int PROCESS_INSTANCE_WATCH_NONE = 0;
		public const int PROCESS_INSTANCE_WATCH_TASKS_ACTIONS = 1;
		public const int PROCESS_INSTANCE_WATCH_DATA = 2;
		public const int PROCESS_INSTANCE_WATCH_NOTES_AND_RELATED_INTERACTIONS = 4;
	}

	/// <summary>
	/// Each attribute is one bit from 1 up to 131072 (2^17). ALL sets every non-sign bit, so it
	/// also covers any bits beyond those named here.
	/// </summary>
	public class WorkgroupAttributesMask
	{
		public const long WORKGROUP_ATTRIBUTE_NONE = 0;
		public const long WORKGROUP_ATTRIBUTE_EXTENSION = 1;
		public const long WORKGROUP_ATTRIBUTE_HAS_QUEUE = 2;
		public const long WORKGROUP_ATTRIBUTE_HAS_MAILBOX = 4;
		public const long WORKGROUP_ATTRIBUTE_QUEUE_TYPE = 8;
		public const long WORKGROUP_ATTRIBUTE_HAS_ACTIVATION = 16;
		public const long WORKGROUP_ATTRIBUTE_IS_ACTIVE = 32;
		public const long WORKGROUP_ATTRIBUTE_IS_WRAP_UP_ACTIVE = 64;
		public const long WORKGROUP_ATTRIBUTE_SUPERVISORS = 128;
		public const long WORKGROUP_ATTRIBUTE_MEMBERS = 256;
		public const long WORKGROUP_ATTRIBUTE_ACTIVE_MEMBERS = 512;
		public const long WORKGROUP_ATTRIBUTE_WRAP_UP_CLIENT_TIMEOUT = 1024;
		public const long WORKGROUP_ATTRIBUTE_WRAP_UP_CODES = 2048;
		public const long WORKGROUP_ATTRIBUTE_RINGTONE_FOR_CALLS = 4096;
		public const long WORKGROUP_ATTRIBUTE_RINGTONE_FOR_EMAILS = 8192;
		public const long WORKGROUP_ATTRIBUTE_RINGTONE_FOR_CHATS = 16384;
		public const long WORKGROUP_ATTRIBUTE_RINGTONE_FOR_OTHER_INTERACTIONS = 32768;
		public const long WORKGROUP_ATTRIBUTE_CAN_RECEIVE_WORK_ITEMS = 65536;
		public const long WORKGROUP_ATTRIBUTE_ACD_ROUTING_OUTBOUND_MAILBOXES = 131072;
		public const long WORKGROUP_ATTRIBUTE_ALL = 9223372036854775807;
	}

	/// <summary>
	/// String keys name interaction attributes. The short codes below them are values such keys can
	/// hold, and they repeat across groups: "I" is both an internal-disconnect state and an
	/// incoming direction, and "C" is both a connected state and a coach monitor type. A code
	/// therefore only means something next to the key it was read from.
	/// </summary>
	public class InteractionAttributes
	{
		public const string WORKGROUP_DISPLAY_NAME     = "Eic_AssignedWorkgroup";
		public const string WORKGROUP_NAME			   = "Eic_WorkgroupName";
		public const string CAPABILITIES	           = "Eic_Capabilities";
		public const string CONFERENCE_ID              = "Eic_ConferenceId";
		public const string DEALLOCATION_TIME          = "Eic_DeallocationTime";
		public const string INITIATION_TIME            = "Eic_InitiationTime";
		public const string TERMINATION_TIME           = "Eic_TerminationTime";
		public const string INTERACTION_ID             = "Eic_CallId";
		public const string LINE_NAME                  = "Eic_LineName";
		public const string MUTED                      = "Eic_Muted";
		public const string PRIVATE                    = "Eic_Private";
		public const string REMOTE_ADDRESS             = "Eic_RemoteAddress";
		public const string REMOTE_ID                  = "Eic_RemoteId";
		public const string REMOTE_NAME                = "Eic_RemoteName";
		public const string STATION_NAME               = "Eic_StationName";
		public const string USER_NAME                  = "Eic_UserName";
		public const string NOTES                      = "Eic_Note";
		public const string LOG                        = "CallLog";
		
		/// <summary>
		/// STATE holds a one-letter code from the STATE_* values below, and STATE_STRING is a
		/// separate key.
		/// </summary>
		public const string STATE_STRING               = "Eic_CallStateString";
		public const string STATE					   = "Eic_State";
		public const string STATE_ALERTING             = "A";
		public const string STATE_CONNECTED            = "C";
		public const string STATE_HELD                 = "H";
		public const string STATE_MESSAGING            = "M";
		public const string STATE_OFFERING             = "O";
		public const string STATE_PARKED               = "P";
		public const string STATE_PROCEEDING           = "R";
		public const string STATE_SYSTEM               = "S";
		public const string STATE_INTERNAL_DISCONNECT  = "I";
		public const string STATE_EXTERNAL_DISCONNECT  = "E";
		
		public const string DIRECTION                  = "Eic_CallDirection";
		public const string DIRECTION_INCOMING         = "I";
		public const string DIRECTION_OUTGOING         = "O";
		
		public const string MONITORS                   = "Eic_Monitors";
		public const string MONITORS_SUPV              = "Eic_MonitorsSupv";
		public const string MONITOR_COACHED            = ":Coach";
		public const string MONITORS_COMBINED_COUNT    = "Eic_MonitorsCombinedCount";
		
		public const string RECORDERS                  = "Eic_Recorders";
		public const string RECORDERS_SUPV             = "Eic_RecordersSupv";
		public const string RECORDER_PAUSED            = ":paused";
		public const string RECORDERS_COMBINED_COUNT    = "Eic_RecordersCombinedCount";
		
		public const string OBJECT_TYPE                  = "Eic_ObjectType"; 
		public const string OBJECT_CALL                  = "Call";
		public const string OBJECT_CALLBACK              = "Callback";
		public const string OBJECT_CHAT                  = "Chat";
		public const string OBJECT_EMAIL                 = "Email";
		public const string OBJECT_GENERIC               = "EIC Generic Object";
		public const string OBJECT_INSTANT_QUESTION      = "Instant Question";
		public const string OBJECT_MONITOR               = "Monitor Object";
		public const string OBJECT_RECORDER              = "Recorder Object";
		public const string OBJECT_WORK_ITEM               = "Work Item";
		public const string OBJECT_WEB_COLLAB            = "Web Collaboration";  
		public const string OBJECT_CALL_MONITOR          = "Eic_MonitorType";
		public const string OBJECT_CALL_MONITOR_COACH    = "C";
		public const string OBJECT_CALL_MONITOR_MONITOR  = "M";
		public const string OBJECT_CALL_TYPE             = "Eic_CallType";
		public const string OBJECT_CALL_TYPE_INTERCOM    = "I";
		public const string OBJECT_CALL_TYPE_EXTERNAL    = "E";
		
		public const string DISCONNECT_RNA             = "Eic_DisconnectRingNoAnswer";
		public const string VALUE_YES                  = "Yes";
		
        public const string CLIENT_MSG                 = "Eic_ClientMsg";
        public const string ALERT_SOUND                = "Eic_AlertSound";
        public const string CALL_ID_KEY                = "Eic_CallIdKey";
        public const string POP_APPLICATIOIN             = "Eic_PopApplication";
		/// <summary>
		/// Same values as OBJECT_CALL_MONITOR_COACH and OBJECT_CALL_MONITOR_MONITOR, so comparisons
		/// give the same result through either constant.
		/// </summary>
		public const string MONITOR_TYPE_COACH         = "C";
		public const string MONITOR_TYPE_MONITOR       = "M";
		
		public const string IMMEDIATE_ACCESS           = "Eic_ImmediateAccess";
		public const string ORBIT_NAME                 = "Eic_OrbitName";  
		public const string ACCOUNT_CODE               = "Eic_AccountCode";
        public const string WRAPUP_CODE                = "Eic_WrapUpCode";
		
		public const string WRAPUP_CONNECTION_SEGMENTS = "Eic_WrapupConnectionSegments";
		public const string WRAPUP_WORKGROUP_USER_SEGMENTS = "Eic_WrapupWorkgroupUserSegments";
		
		public const string TRACKER_RWP_PUBLIC_INFO = "Eic_TrackerRWPInfo";
		public const string TRACKER_RWP_PRIVATE_INFO = "Eic_TrackerRWPPrivateInfo";
		public const string TRACKER_DO_NOT_TRACK = "Eic_TrackerDoNotTrack";
		
		public const string LOCAL_SECURITY_REQUESTED	= "Eic_LocalSecurityLevelRequested";
		public const string REMOTE_SECURITY_REQUESTED	= "Eic_RemoteSecurityLevelRequested";
		public const string SECURITY_ACTUAL					  = "Eic_SecurityLevelActual";
		public const string SECURITY_VIOLATION					  = "Eic_SecurityLevelViolation";
		
		public const string CSSURVEY_ID										= "Eic_CSSurveyId";
		public const string CSSURVEY_STATE								= "Eic_CSSurveyState";
		
		public const string SCREEN_POP_NAME								= "Eic_ScreenPopName";
		public const string SCREEN_POP_DATA								= "Eic_ScreenPopData";
		
		public const string CALLBACK_ASSOCIATED_CALL_ID = "Eic_CallbackAssociatedCallId";

		public const string WORK_ITEM_DUE_DATE										= "Eic_DueDate";
		public const string WORK_ITEM_DUE_DATE_REMINDER								= "Eic_DueDateReminder";
		public const string WORK_ITEM_DESCRIPTION											= "Eic_WorkItemDescription";
		public const string WORK_ITEM_CATEGORY												= "Eic_WorkItemCategory";

	    public const string PROCESS_INSTANCE_ID                           = "Eic_ProcessInstanceId";
        public const string PROCESS_INSTANCE_DISPLAY_NAME                 = "Eic_ProcessInstanceDisplayName";		
	}

	/// <summary>
	/// Static helpers with no state of their own: bit-position arithmetic on long fields and
	/// lowercase hex rendering of byte arrays.
	/// </summary>
	public class BitHelper
	{
		/// <summary>
		/// Counts how many right shifts empty the value, which is the 1-based position of the
		/// highest set bit. For 44 (binary 101100) the loop runs six times and returns 6, and for 0
		/// it returns 0. A negative input fails the loop test at once, so it also gives 0.
		/// </summary>
		public static int GetMSB(long p_BitField)
		{
			int n = 0;
			while (p_BitField > 0)
			{
				p_BitField = p_BitField >> 1;
				n++;
			}

			return n;
		}

		/// <summary>
		/// Keeps only the highest set bit by shifting 1 to the position GetMSB found. For 44, msb
		/// is 6 and the result is 1L &lt;&lt; 5 = 32. For a single-bit mask such as 4096 the result
		/// is the same value.
		/// </summary>
		public static long OnlyMSBSet(long p_BitField)
		{
			int msb = GetMSB(p_BitField);
			return 1L << (msb - 1);
		}

		/// <summary>
		/// Renders p_Length bytes from p_Start as two lowercase hex digits each, with optional
		/// single spaces between bytes and none at either end. The bounds check only rejects a
		/// range that ends past the array.
		/// </summary>
		public static string ToString(byte[] p_Bytes, int p_Start, int p_Length, bool AddSpace)
		{
			if (p_Bytes.Length < (p_Start + p_Length))
			{
				throw new ArgumentOutOfRangeException();
			}
			
			// Sizes the builder exactly: with spaces, n bytes need 2n digits plus n-1 separators,
			// so 2 bytes give 5 characters, as in "0a ff". Math.Max clamps the -1 that a zero
			// length with spaces would produce, since a StringBuilder capacity must not be
			// negative.
			int StrLength = AddSpace ? (p_Length * 3) - 1 : p_Length * 2;
			System.Text.StringBuilder Str = new System.Text.StringBuilder(Math.Max(0, StrLength));

			for (int i = 0; i < p_Length; ++i)
			{
				if (AddSpace)
				{
					if (i > 0)
					{
						Str.Append(" ");
					}
				}

				byte bdata = p_Bytes[p_Start + i];
				// Format "x" drops leading zeros, so PadLeft restores them: byte 10 becomes "a",
				// then "0a".
				Str.Append(bdata.ToString("x").PadLeft(2, '0'));
			}
			return Str.ToString();
		}

		/// <summary>
		/// Same rendering without separators, e.g. {10, 255} gives "0aff".
		/// </summary>
		public static string ToString(byte[] p_Bytes, int p_Start, int p_Length)
		{
			return ToString(p_Bytes, p_Start, p_Length, false);
		}

		/// <summary>
		/// Renders the whole array, so an empty array yields an empty string.
		/// </summary>
		public static string ToString(byte[] p_Bytes)
		{
			return ToString(p_Bytes, 0, p_Bytes.Length);
		}
	}

    /// <summary>
    /// Identifies a workstation and the media it handles. The parameterless constructor leaves
    /// Workstation null, while the parameterised one refuses null.
    /// </summary>
    [Serializable]
	public class StationParameters
	{
		public string Workstation;
		public int MediaSupported;

		public StationParameters()
		{
		}

		public StationParameters(string p_Workstation, int p_MediaSupported)
		{
			if (p_Workstation == null)
			{
				throw new ArgumentNullException("p_Workstation");
			}

			Workstation = p_Workstation;
			MediaSupported = p_MediaSupported;
		}

		/// <summary>
		/// Virtual so that cloning through a base reference keeps the derived type. It goes through
		/// the checking constructor, so cloning an instance whose Workstation is still null throws
		/// ArgumentNullException.
		/// </summary>
		public virtual StationParameters Clone()
		{
			return new StationParameters(Workstation, MediaSupported);
		}

		public override string ToString()
		{
			return string.Format("[{0}:Workstation={1}, MediaSupported={2}]",
				GetType().FullName, Workstation, MediaSupported);
		}
	}

    /// <summary>
    /// Adds a remote number and a connection flag to the base station fields. The base constructor
    /// validates the workstation before RemoteNumber is checked.
    /// </summary>
    [Serializable]
	public class RemoteStationParameters : StationParameters
	{
		public string RemoteNumber;
		public bool PersistentConnection;

		public RemoteStationParameters()
		{
		}

		public RemoteStationParameters(string p_Workstation, int p_MediaSupported,
									   string p_RemoteNumber, bool p_PersistentConnection) : base(p_Workstation, p_MediaSupported)
		{
			if (p_RemoteNumber == null)
			{
				throw new ArgumentNullException("p_RemoteNumber");
			}

			RemoteNumber = p_RemoteNumber;
			PersistentConnection = p_PersistentConnection;
		}

		/// <summary>
		/// Rebuilds a RemoteStationParameters rather than calling the base Clone, so the remote
		/// fields carry over. A null RemoteNumber or Workstation makes it throw.
		/// </summary>
		public override StationParameters Clone()
		{
			return new RemoteStationParameters(Workstation, MediaSupported, RemoteNumber, PersistentConnection);
		}

		public override string ToString()
		{
			return string.Format("[{0}:Workstation={1}, MediaSupported={2}, RemoteNumber={3}, PersistentConnection={4}]",
				GetType().FullName, Workstation, MediaSupported, RemoteNumber, PersistentConnection);
		}
	}

    /// <summary>
    /// Session settings plus a string-to-string dictionary of extra parameters. The dictionary is
    /// created per instance by its field initializer, so it exists on every constructor path.
    /// </summary>
    [Serializable]
	public class SessionParameters
	{
		public string IsoLanguage;
		public string RemoteClientId;
		public int ClientVersion;
		public ClassOfService ClassOfService;
		public DeviceType DeviceType;
		public SessionType SessionType;
		
		public HybridDictionary CustomParams = new HybridDictionary();
		
		public SessionParameters()
		{
		}

		/// <summary>
		/// Chains to the six-argument constructor first, so the language and client-id null checks
		/// run before any custom entry is copied. Each key and value is cast to string, which
		/// throws InvalidCastException for other types, and Add throws ArgumentException on a
		/// duplicate key. A null dictionary simply adds nothing.
		/// </summary>
		public SessionParameters(string p_IsoLanguage, string p_RemoteClientId,
								 int p_ClientVersion, ClassOfService p_ClassOfService,
								 DeviceType p_DeviceType, SessionType p_SessionType,
								 IDictionary p_CustomParams) : this(p_IsoLanguage, p_RemoteClientId, p_ClientVersion, p_ClassOfService, p_DeviceType, p_SessionType)
		{
			if (p_CustomParams != null)
			{
				foreach (DictionaryEntry de in p_CustomParams)
				{
					CustomParams.Add((string) de.Key, (string) de.Value);
				}
			}
		}

		public SessionParameters(string p_IsoLanguage, string p_RemoteClientId,
								 int p_ClientVersion, ClassOfService p_ClassOfService,
								 DeviceType p_DeviceType, SessionType p_SessionType)
		{
			if (p_IsoLanguage == null)
			{
				throw new ArgumentNullException("p_IsoLanguage");
			}

			if (p_RemoteClientId == null)
			{
				throw new ArgumentNullException("p_RemoteClientId");
			}

			IsoLanguage = p_IsoLanguage;
			RemoteClientId = p_RemoteClientId;
			ClientVersion = p_ClientVersion;
			ClassOfService = p_ClassOfService;
			DeviceType = p_DeviceType;
			SessionType = p_SessionType;
		}

		/// <summary>
		/// Copies every field and re-adds each custom entry into this instance's own dictionary, so
		/// later changes to either object's entries do not show in the other. The source must not
		/// be null, since its members are read directly.
		/// </summary>
		public SessionParameters(SessionParameters p_SessionParameters)
		{
			IsoLanguage = p_SessionParameters.IsoLanguage;
			RemoteClientId = p_SessionParameters.RemoteClientId;
			ClientVersion = p_SessionParameters.ClientVersion;
			ClassOfService = p_SessionParameters.ClassOfService;
			DeviceType = p_SessionParameters.DeviceType;
			SessionType = p_SessionParameters.SessionType;
			
			CustomParams.Clear();
			foreach (DictionaryEntry de in p_SessionParameters.CustomParams)
			{
				CustomParams.Add((string) de.Key, (string) de.Value);
			}
		}

		/// <summary>
		/// Stored as the "product" entry of CustomParams rather than a field, so it travels with
		/// the other custom entries when the object is copied. The getter yields null while no such
		/// entry exists, and the setter adds or replaces it.
		/// </summary>
		public string Product
		{
			get
			{
				return (string) CustomParams["product"];
			}
			set
			{
				CustomParams["product"] = value;
			}
		}

		public override string ToString()
		{
			return string.Format("[{0}:IsoLanguage={1}, RemoteClientId={2}, ClientVersion={3}, ClassOfService={4}, DeviceType={5}, SessionType={6}",
				GetType().FullName, IsoLanguage, RemoteClientId, ClientVersion, ClassOfService, DeviceType, SessionType);
		}

	}

    /// <summary>
    /// The copy constructor turns each null string into string.Empty, so a clone can differ from
    /// its source where the source held null.
    /// </summary>
    [Serializable]
	public class StationInfo : ICloneable
	{
		public string Id;
		public string Extension;
		public StationType Type;
		public bool Dialable;
		public bool RingAlways;
		public string SipAddress;
		public string SipUser;
		public string SipPassword;
		
		public StationInfo()
		{
		}


		protected StationInfo(StationInfo si)
		{
			// string.Copy gives the clone its own string instances instead of sharing the source's
			// references.
			Id			= si.Id != null ? string.Copy(si.Id) : string.Empty;
			Extension	= si.Extension != null ? string.Copy(si.Extension) : string.Empty;
			Type		= si.Type;
			Dialable	= si.Dialable;
			RingAlways	= si.RingAlways;
			SipAddress	= si.SipAddress != null ? string.Copy(si.SipAddress) : string.Empty;
			SipUser		= si.SipUser != null ? string.Copy(si.SipUser) : string.Empty;
			SipPassword	= si.SipPassword != null ? string.Copy(si.SipPassword) : string.Empty;
		}

		/// <summary>
		/// Returns object to satisfy ICloneable, so callers cast the result back to StationInfo.
		/// </summary>
		public object Clone()
		{
			return new StationInfo(this);
		}


		public override string ToString()
		{
			// Null or empty passwords print as they are, and any other password prints as four
			// asterisks, so the real value never reaches the output.
			string maskedPassword = string.IsNullOrEmpty(this.SipPassword) ? this.SipPassword : "****";
			return string.Format("[{0}:Id={1}, Extension={2}, Type={3}, Dialable={4}, RingAlways={5}, Sip={6}, SipUser={7}, SipPass={8}",
				GetType().FullName, Id, Extension, Type, Dialable, RingAlways, this.SipAddress, this.SipUser, maskedPassword);
		}
		
	}

    [Serializable]
	public class PhoneNumberInfo
	{
		public string NormalizedNumber;
		public string DisplayNumber;
		public string DefaultClassification;
		public bool Dialable;
		public string QueueType;
		public string QueueName;
		public bool HasVoiceMail;
		public bool IsInternal;

		public override string ToString()
		{
			return string.Format("[{0}:NormalizedNumber={1}, DisplayNumber={2}, DefaultClassification={3}, Dialable={4}, " +
				                 "QueueType={5}, QueueName={6}, HasVoiceMail={7}, IsInternal={8}]",
				GetType().FullName, NormalizedNumber, DisplayNumber, DefaultClassification, Dialable,
				QueueType, QueueName, HasVoiceMail, IsInternal);
		}
	}

    [Serializable]
	public class SystemInfo
	{
		public string Name;
		public string[] Values;
	}

    /// <summary>
    /// Limits for a call-history query. The nested flags enum defines only a "none" member.
    /// </summary>
    [Serializable]
	public class CallHistoryFilterCriteria
	{
		public enum CallHistFilterFlags
		{
			eCallHistFilter_None = 0
		}

		public DateTime StartTime;
		public DateTime EndTime;
		
		public CallHistFilterFlags Flags;
		
		public int MaxItemCount;
		public int MaxConnectedCount;
		public int MaxMissedCount;
		public int MaxInboundCount;
		public int MaxOutboundCount;

		/// <summary>
		/// Starts every count limit at -1 rather than the int default of 0, so a limit nobody set
		/// can be told apart from an explicit zero.
		/// </summary>
		public CallHistoryFilterCriteria()
		{
			MaxItemCount = -1;
			MaxConnectedCount = -1;
			MaxMissedCount = -1;
			MaxInboundCount = -1;
			MaxOutboundCount = -1;
		}
		
		public override string ToString()
		{
			return string.Format("[{0}:StartTime={1}, EndTime={2}, Flags={3}, Max={4},{5},{6},{7},{8}]",
				GetType().FullName, StartTime, EndTime, Flags, MaxItemCount, MaxConnectedCount, MaxMissedCount,
			    MaxInboundCount, MaxOutboundCount);
		}

	}

    /// <summary>
    /// One call-history entry. Attributes gets a fresh dictionary per instance, so entries never
    /// share attribute storage.
    /// </summary>
    [Serializable]
	public class CallHistoryInfo
	{
		public enum CallHistItemFlags
		{
			eCallHistItem_None			= 0,
			eCallHistItem_BeenConnected	= 1,
			eCallHistItem_Forwarded		= 2
		}

		public int CallId;
		public DateTime BeginTime;
		public DateTime EndTime;
		public CallHistItemFlags Flags;

		public HybridDictionary Attributes = new HybridDictionary();

		public override string ToString()
		{
			return string.Format("[{0}:CallId={1}, BeginTime={2}, EndTime={3}, Flags={4}]",
				GetType().FullName, CallId, BeginTime, EndTime, Flags);
		}

	}

    /// <summary>
    /// ServerType starts at 1, so a new instance's Type is the unnamed value 0 until it is
    /// assigned.
    /// </summary>
    [Serializable]
	public class NewICServerInfo
	{
		public enum ServerType
		{
			eServerType_Primary = 1,
			eServerType_Alternate = 2
		}

		public string Name;
		public int Port;
		public ServerType Type;

		public override string ToString()
		{
			return string.Format("[{0}:Name={1}, Port={2}, ServerType={3}]",
				GetType().FullName, Name, Port, Type);
		}
	}

    /// <summary>
    /// Identity wrapper around a 32-bit unsigned wire identifier. Two instances are equal exactly
    /// when their IDs match.
    /// </summary>
    [Serializable]
	public class Interaction
	{
		private uint _ID;
	
		/// <summary>
		/// Widens the stored uint to long, so the result always lies between 0 and 4294967295.
		/// </summary>
		public long ID
		{
			get { return _ID; }
		}
		
		[CLSCompliant(false)]
		public uint WireID
		{
			get { return _ID; }
		}

		/// <summary>
		/// The unchecked cast keeps only the low 32 bits: -1 becomes 4294967295, and 4294967296
		/// becomes 0, which then equals Interaction(0).
		/// </summary>
		public Interaction(long p_ID)
		{
			_ID = (uint) p_ID;
		}

		[CLSCompliant(false)]
		public Interaction(uint p_ID)
		{
			_ID = p_ID;
		}

		/// <summary>
		/// The hash is derived from the same ID that Equals compares, so equal instances hash
		/// alike. IDs above int.MaxValue wrap to negative hashes, e.g. 4294967295 gives -1.
		/// </summary>
		public override int GetHashCode()
		{
			return (int) ID;
		}

		public override string ToString()
		{
			return ID.ToString();
		}

		/// <summary>
		/// Returns false for null or for any non-Interaction object, and otherwise delegates to the
		/// typed overload.
		/// </summary>
		public override bool Equals(object obj)
		{
			Interaction other = obj as Interaction;
		
			if (other == null)
			{
				return false;
			}

			return Equals(other);
		}

		public bool Equals(Interaction other)
		{
			if (other == null)
			{
				return false;
			}
			
			return other.ID == ID;
		}
	}

	/// <summary>
	/// Mutable memo record. Expiration defaults to 0, the same value as MEMO_NO_EXPIRATION.
	/// </summary>
	public class ClientMemoStruct
	{
		public const int MEMO_NO_EXPIRATION = 0;
		
		public string	MessageText;
		public int		Expiration;
		public int		Formatting;
		public string	MessageFormatted;
		public string	URL;
		public bool		PopupType;
		public Icon		Icon;
		public object			MemoActions;
		public DateTime	CreateTime;
		public string	Sound;
		public int		DisplayTime;
		
		private string _strMessageName;
		/// <summary>
		/// Falls back to MessageText while no name is set or the name is empty, so setting null or
		/// "" restores the fallback.
		/// </summary>
		public string MessageName
		{
			get 
			{
				if (_strMessageName == null || _strMessageName.Length == 0)
					return MessageText;
				else
					return _strMessageName;
			}
			set
			{
				_strMessageName = value;
			}
		}
	
		/// <summary>
		/// Reports MessageName through the property, so the output shows MessageText when no name
		/// was set.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{0}:\nMessageText={1}\nExpiration={2}\nFormatting={3}\nMsgName={4}\nFmtMsg={5}\nURL={6}\nPopupType={7}\nSound={8}\nDisplay={9}]",
				GetType().FullName, MessageText, Expiration, Formatting, MessageName, MessageFormatted,
				URL, PopupType, Sound, DisplayTime);
		}

	}


	/// <summary>
	/// Holds the stats object by reference and makes no copy, so handlers see any later change made
	/// to that instance.
	/// </summary>
	public class WorkgroupStatsEventArgs : EventArgs
	{
		private WorkgroupStats _stats;

		public WorkgroupStatsEventArgs(WorkgroupStats stats)
		{
			_stats = stats;
		}

		public WorkgroupStats WorkgroupStats
		{
			get { return _stats; }
		}
	}

    /// <summary>
    /// Mutable live counts for a workgroup, plus shift and period interval stats that each instance
    /// creates for itself.
    /// </summary>
    public class WorkgroupStats
	{
		private int _interactionsWaiting;
		private DateTime _longestInteractionWaiting;
		/// <summary>
		/// Kept beside LongestInteractionWaiting, a DateTime with no null state of its own. The
		/// type itself never links the two, so whoever fills the stats keeps them in step.
		/// </summary>
		private bool _longestInteractionWaitingSet;
		private int _agentsLoggedIn;
		private int _agentsAvailable;
		private int _onACD;
		private int _onACW;

		public int InteractionsWaiting
		{
			get { return _interactionsWaiting; }
			set { _interactionsWaiting = value; }
		}

		public DateTime LongestInteractionWaiting
		{
			get { return _longestInteractionWaiting; }
			set { _longestInteractionWaiting = value; }
		}

		public bool LongestInteractionWaitingSet
		{
			get { return _longestInteractionWaitingSet; }
			set { _longestInteractionWaitingSet = value; }
		}

		public int AgentsLoggedIn
		{
			get { return _agentsLoggedIn; }
			set { _agentsLoggedIn = value; }
		}

		public int AgentsAvailable
		{
			get { return _agentsAvailable; }
			set { _agentsAvailable = value; }
		}

		public int OnACD
		{
			get { return _onACD; }
			set { _onACD = value; }
		}

		public int OnACW
		{
			get { return _onACW; }
			set { _onACW = value; }
		}

		public WorkgroupIntervalStats ShiftStats = new WorkgroupIntervalStats();
		public WorkgroupIntervalStats PeriodStats = new WorkgroupIntervalStats();

		/// <summary>
		/// Builds one line from every counter, then appends ShiftStats and PeriodStats as rendered
		/// by WorkgroupIntervalStats.ToString.
		/// </summary>
		override public string  ToString()
		{
			string stats =
				"InteractionsWaiting=" + InteractionsWaiting +
				" LongestInteractionWaiting=" + LongestInteractionWaiting +
				" LongestInteractionWaitingSet=" +
				LongestInteractionWaitingSet +
				" AgentsLoggedIn=" + AgentsLoggedIn +
				" AgentsAvailable=" + AgentsAvailable +
				" OnACD=" + OnACD +
				" OnACW=" + OnACW +
				" [ShiftStats=" + ShiftStats + "]" +
				" [PeriodStats=" + PeriodStats + "]";
			
			return stats;
		}
	}

	/// <summary>
	/// Like WorkgroupStatsEventArgs, holds the agent stats by reference for event handlers.
	/// </summary>
	public class AgentWorkgroupStatsEventArgs : EventArgs
	{
		private AgentWorkgroupStats _stats;

		public AgentWorkgroupStatsEventArgs(AgentWorkgroupStats stats)
		{
			_stats = stats;
		}

		public AgentWorkgroupStats AgentWorkgroupStats
		{
			get { return _stats; }
		}
	}

	/// <summary>
	/// Per-agent interval stats only, with no live counters. Both interval objects are created per
	/// instance, so neither is ever null after construction.
	/// </summary>
	public class AgentWorkgroupStats 
	{
		public WorkgroupIntervalStats ShiftStats = new WorkgroupIntervalStats();
		public WorkgroupIntervalStats PeriodStats = new WorkgroupIntervalStats();

		override public string  ToString()
		{
			return string.Format("[ShiftStats={0}] [PeriodStats={1}]",
				                 ShiftStats, PeriodStats);
		}
	}
}
