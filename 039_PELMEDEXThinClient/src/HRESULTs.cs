/*
 * Integer HRESULT codes exchanged with the server, grouped by area: session and login, telephony,
 * messaging, web service, survey and process automation. Each E_ value has severity bit 31 set
 * and, with one exception, facility 4 in bits 16 to 26, so as a signed int it is negative and a
 * plain hr < 0 test treats it as a failure. Each S_ value is non-negative. Callers compare
 * returned codes against these constants by exact value.
 */
namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// These are const fields, so their values are copied into calling assemblies at build time; a
    /// change here reaches callers only after they are rebuilt.
    /// </summary>
    public class HRESULTs
    {
        /// <summary>
        /// Zero, the same value as S_I3_POS_NONE and S_I3_WEBSVC_NONE, so any of the three matches
        /// a plain success result; a switch cannot list two of them as separate case labels,
        /// because the compiler rejects duplicate case values.
        /// </summary>
        public const int S_I3_TS_NONE = 0;

        /// <summary>
        /// Bit 31 is clear, so despite the ERR in its name this counts as a success code; only an
        /// exact comparison tells it apart from zero.
        /// </summary>
        public const int S_I3ERR_FILE_DOWNLOAD_COMPLETE = 0x00000008;
        /// <summary>
        /// Unlike every other E_ code here, its upper word is 0x8000 rather than 0x8004, so its
        /// facility field is 0 and a test for facility 4 will not match it.
        /// </summary>
        public const int E_I3ERR_UNEXPECTED_MESSAGE_FORMAT = unchecked((int)0x8000401D);

        /// <summary>
        /// The unchecked cast reinterprets the bits of the uint literal as a negative int; without
        /// it, a constant conversion of a value above int.MaxValue fails to compile. From here the
        /// low word rises by one at each step up to 0x80040059.
        /// </summary>
        public const int E_I3ERR_AUTHENTICATION = unchecked((int)0x80040001);
        public const int E_I3ERR_FAIL_STATION_LOGIN = unchecked((int)0x80040002);
        public const int E_I3ERR_FAIL_STATION_LOGOUT = unchecked((int)0x80040003);
        public const int E_I3ERR_SERVER_PAUSED = unchecked((int)0x80040004);
        public const int E_I3ERR_INVALID_SESSION_ID = unchecked((int)0x80040005);
        public const int E_I3ERR_NOT_LOGGED_IN = unchecked((int)0x80040006);
        public const int E_I3ERR_UNKNOWN_USER = unchecked((int)0x80040007);
        public const int E_I3ERR_UNKNOWN_STATION = unchecked((int)0x80040008);
        public const int E_I3ERR_UNKNOWN_STATUS = unchecked((int)0x80040009);

        public const int E_I3ERR_NO_LICENSE = unchecked((int)0x8004000A);
        public const int E_I3ERR_REMOTE_AT_LOCAL = unchecked((int)0x8004000B);
        public const int E_I3ERR_STATION_LOGIN_ONLY = unchecked((int)0x8004000C);
        public const int E_I3ERR_NO_RIGHTS = unchecked((int)0x8004000D);
        public const int E_I3ERR_STATION_INACTIVE = unchecked((int)0x8004000E);
        public const int E_I3ERR_BAD_INTERACTION_ID = unchecked((int)0x8004000F);
        public const int E_I3ERR_NO_SERVER_FOUND = unchecked((int)0x80040010);
        public const int E_I3ERR_TS_CANCELLED = unchecked((int)0x80040011);
        public const int E_I3ERR_TS_TIMEOUT = unchecked((int)0x80040012);
        public const int E_I3ERR_TS_INVALID_VERSION = unchecked((int)0x80040013);
        public const int E_I3ERR_TS_INVALID_API_VERSION = unchecked((int)0x80040014);

        public const int E_I3ERR_TS_NONE_RUNNING_ASYNC = unchecked((int)0x80040015);
        public const int E_I3ERR_TS_CALL_DOESNT_EXIST = unchecked((int)0x80040016);

        public const int E_I3ERR_TS_QUEUE_NOT_FOUND = unchecked((int)0x80040017);
        public const int E_I3ERR_TS_INVALID_QUEUE = unchecked((int)0x80040018);
        public const int E_I3ERR_TS_INVALID_STATION = unchecked((int)0x80040019);
        public const int E_I3ERR_TS_STATION_NOT_ACTIVE = unchecked((int)0x8004001A);
        public const int E_I3ERR_TS_CONF_DOESNT_EXIST = unchecked((int)0x8004001B);
        public const int E_I3ERR_TS_CONF_NOT_EMPTY = unchecked((int)0x8004001C);
        public const int E_I3ERR_TS_ACTIVE_NOT_INTERRUPTED = unchecked((int)0x8004001D);

        public const int E_I3ERR_TS_INVALID_LINE = unchecked((int)0x8004001E);
        public const int E_I3ERR_TS_LINE_NOT_ACTIVE = unchecked((int)0x8004001F);

        public const int E_I3ERR_TS_LINE_ALREADY_USED_BY_STATION = unchecked((int)0x80040020);
        public const int E_I3ERR_TS_NO_STATION_VOLUME = unchecked((int)0x80040021);
        public const int E_I3ERR_TS_NO_VOICE_RESOURCE = unchecked((int)0x80040022);
        public const int E_I3ERR_TS_NO_CONF_RESOURCE = unchecked((int)0x80040023);
        public const int E_I3ERR_TS_NO_IP_RESOURCE = unchecked((int)0x80040024);

        public const int E_I3ERR_TS_INVALID_CALL_STATE = unchecked((int)0x80040025);
        public const int E_I3ERR_TS_INVALID_LINE_STATE = unchecked((int)0x80040026);
        public const int E_I3ERR_TS_INVALID_CALL_TYPE = unchecked((int)0x80040027);

        public const int E_I3ERR_TS_TARGET_SELF = unchecked((int)0x80040028);

        public const int E_I3ERR_TS_INVALID_STATION_STATE = unchecked((int)0x80040029);
        public const int E_I3ERR_TS_INVALID_NUMBER = unchecked((int)0x8004002A);
        public const int E_I3ERR_TS_NO_ANSWER = unchecked((int)0x8004002B);
        public const int E_I3ERR_TS_NO_RINGBACK = unchecked((int)0x8004002C);
        public const int E_I3ERR_TS_NO_TONE = unchecked((int)0x8004002D);
        public const int E_I3ERR_TS_NORMAL_BUSY = unchecked((int)0x8004002E);
        public const int E_I3ERR_TS_NO_VM_SESSION = unchecked((int)0x8004002F);
        public const int E_I3ERR_TS_NO_LINES = unchecked((int)0x80040030);

        public const int E_I3ERR_TS_STATION_NOT_REACHED = unchecked((int)0x80040031);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_NO_ANSWER = unchecked((int)0x80040032);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_NO_RINGBACK = unchecked((int)0x80040033);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_NO_TONE = unchecked((int)0x80040034);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_BUSY = unchecked((int)0x80040035);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_NO_IP_RESPONSE = unchecked((int)0x80040036);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_NO_LINES = unchecked((int)0x80040037);

        public const int E_I3ERR_TS_PRIVATE = unchecked((int)0x80040038);
        public const int E_I3ERR_TS_NOT_PRIVATE = unchecked((int)0x80040039);
        public const int E_I3ERR_TS_ALREADY_PRIVATE = unchecked((int)0x8004003A);
        public const int E_I3ERR_TS_NOT_MUTED = unchecked((int)0x8004003B);
        public const int E_I3ERR_TS_ALREADY_MUTED = unchecked((int)0x8004003C);
        public const int E_I3ERR_TS_MUTE_INTERCOM = unchecked((int)0x8004003D);

        public const int E_I3ERR_TS_GENERAL = unchecked((int)0x8004003E);

        public const int E_I3ERR_INVALID_CLIENT_DIRECTORY = unchecked((int)0x8004003F);
        public const int E_I3ERR_DIRECTORY_UPDATE_FAILED = unchecked((int)0x80040040);
        public const int E_I3ERR_FAILURE_READING_ENCRYPTION_KEY_FILE = unchecked((int)0x80040041);
        public const int E_I3ERR_CLIENT_OUT_OF_DATE = unchecked((int)0x80040042);
        /// <summary>
        /// Although its name reads like a step rather than an error, its severity bit is set, so an
        /// hr &lt; 0 test treats it as a failure.
        /// </summary>
        public const int E_I3ERR_AUTH_CONTINUE = unchecked((int)0x80040043);
        public const int E_I3ERR_FILE_DOWNLOAD_PROBLEM = unchecked((int)0x80040044);
        public const int E_I3ERR_COMMUNICATION_FAILURE = unchecked((int)0x80040045);
        public const int E_I3ERR_SERVER_TOO_BUSY = unchecked((int)0x80040046);
        public const int E_I3ERR_TS_ORBIT_IN_USE = unchecked((int)0x80040047);

        /// <summary>
        /// Zero again, equal to S_I3_TS_NONE; the messaging codes that follow continue the
        /// numbering from 0x80040048.
        /// </summary>
        public const int S_I3_POS_NONE = 0x00000000;

        public const int E_I3ERR_POS_INVALID_SENDER = unchecked((int)0x80040048);
        public const int E_I3ERR_POS_MISSING_RECIPIENT = unchecked((int)0x80040049);
        public const int E_I3ERR_POS_INVALID_ATTACHMENT = unchecked((int)0x8004004A);
        public const int E_I3ERR_POS_SERVER_DOWN = unchecked((int)0x8004004B);
        public const int E_I3ERR_POS_INVALID_MAILBOX = unchecked((int)0x8004004C);
        public const int E_I3ERR_POS_NETWORK_ERROR_XFER = unchecked((int)0x8004004D);
        public const int E_I3ERR_POS_NOT_SUPPORTED = unchecked((int)0x8004004E);
        public const int E_I3ERR_POS_UNSENT_RECIP = unchecked((int)0x8004004F);
        public const int E_I3ERR_POS_INVALID_INTERACTION = unchecked((int)0x80040050);
        public const int E_I3ERR_POS_INVALID_MSG = unchecked((int)0x80040051);
        public const int E_I3ERR_POS_SEARCH_LIMIT = unchecked((int)0x80040052);
        public const int E_I3ERR_POS_GENERAL = unchecked((int)0x80040053);

        /// <summary>
        /// Also zero; the web service and general codes after it end at 0x80040059.
        /// </summary>
        public const int S_I3_WEBSVC_NONE = 0x00000000;
        public const int E_I3ERR_WEBSVC_GENERAL = unchecked((int)0x80040054);
        public const int E_I3ERR_WEBSVC_UNKNOWN = unchecked((int)0x80040055);
        public const int E_I3ERR_FILE_NOT_FOUND = unchecked((int)0x80040056);
        public const int E_I3ERR_FAX_SERVER_DOWN = unchecked((int)0x80040057);
        public const int E_I3ERR_SESSION_REFUSED_BY = unchecked((int)0x80040058);
        public const int E_I3ERR_SOCKET = unchecked((int)0x80040059);

        /// <summary>
        /// Numbering jumps from 0x80040059 to 0x80040060, so a code from 0x8004005A to 0x8004005F
        /// matches no constant here.
        /// </summary>
        public const int E_I3ERR_BC_WAIT_TIMEOUT = unchecked((int)0x80040060);

        public const int E_I3ERR_CSS_FAIL = unchecked((int)0x80040061);
        public const int E_I3ERR_CSS_NOIMPL = unchecked((int)0x80040062);
        public const int E_I3ERR_CSS_INVALID_VER = unchecked((int)0x80040063);
        public const int E_I3ERR_CSS_NO_PROMPT = unchecked((int)0x80040064);
        public const int E_I3ERR_CSS_NO_PROMPT_FILE = unchecked((int)0x80040065);
        public const int E_I3ERR_CSS_NO_WAV_EXT = unchecked((int)0x80040066);
        public const int E_I3ERR_CSS_PROMPT_DB = unchecked((int)0x80040067);
        public const int E_I3ERR_CSS_PROMPT_DEL = unchecked((int)0x80040068);
        public const int E_I3ERR_CSS_PROMPT_LIST = unchecked((int)0x80040069);
        /// <summary>
        /// The low byte jumps from 0x69 to 0x70, leaving 0x8004006A to 0x8004006F unassigned.
        /// </summary>
        public const int E_I3ERR_CSS_GET_ATTR = unchecked((int)0x80040070);
        public const int E_I3ERR_CSS_NO_LIC = unchecked((int)0x80040071);
        public const int E_I3ERR_CSS_ACTIVE_RULES = unchecked((int)0x80040072);
        public const int E_I3ERR_CSS_NO_SURVEY_ID = unchecked((int)0x80040073);
        public const int E_I3ERR_CSS_TUI_XML = unchecked((int)0x80040074);
        public const int E_I3ERR_CSS_MISSING_SURVEY = unchecked((int)0x80040075);

        public const int E_I3ERR_INVALID_SESSION_TYPE = unchecked((int)0x80040076);

        public const int E_I3ERR_TS_SIT_CONNECTION = unchecked((int)0x80040077);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_NO_CIRCUIT = unchecked((int)0x80040078);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_OPERATOR_INTERCEPT = unchecked((int)0x80040079);
        /// <summary>
        /// Follows 0x80040079 directly, so 0x8004007A to 0x8004007F have no constant.
        /// </summary>
        public const int E_I3ERR_TS_SUBSYSTEM_FAILURE = unchecked((int)0x80040080);
        public const int E_I3ERR_TS_RFC_2833_REQUIRED = unchecked((int)0x80040081);

        /// <summary>
        /// 0x80040082 has no constant, so the list resumes at 0x80040083.
        /// </summary>
        public const int E_I3ERR_INVALID_VERSION_SERVER = unchecked((int)0x80040083);

        public const int E_I3ERR_INVALID_VERSION_CLIENT = unchecked((int)0x80040084);

        public const int E_I3ERR_SERVER_NO_RESPONSE = unchecked((int)0x80040085);
        public const int E_I3ERR_SERVER_NOT_RUNNING = unchecked((int)0x80040086);

        /// <summary>
        /// These codes share the 0x8004 range with the rest, so the facility field alone does not
        /// show which area raised a code.
        /// </summary>
        public const int E_I3ERR_IPA_INVALID_PROCESS_INSTANCEID = unchecked((int)0x80040087);
        public const int E_I3ERR_IPA_ERROR = unchecked((int)0x80040088);

        /// <summary>
        /// 0x80040089 has no constant; the telephony codes resume at 0x8004008A.
        /// </summary>
        public const int E_I3ERR_TS_MAX_NUMBER_CALL_APPEARANCES_REACHED = unchecked((int)0x8004008A);
        public const int E_I3ERR_TS_OUTBOUND_CALL_LIMIT_EXCEEDED = unchecked((int)0x8004008B);

        public const int E_I3ERR_TS_NO_CIRCUIT_AVAILABLE = unchecked((int)0x8004008C);

        public const int E_I3ERR_TS_OPERATOR_INTERCEPT = unchecked((int)0x8004008D);
        public const int E_I3ERR_TS_ANSWERING_MACHINE_CONNECTION = unchecked((int)0x8004008E);
        public const int E_I3ERR_TS_DESTINATION_NOT_REACHED_UNKNOWN = unchecked((int)0x8004008F);
        public const int E_I3ERR_TS_NO_REMOTE_FAX_TONE = unchecked((int)0x80040090);
        public const int E_I3ERR_TS_STATION_NOT_REACHED_SIT_CONNECTION = unchecked((int)0x80040091);
        /// <summary>
        /// Highest code defined here; any larger value in the 0x8004 range is not named by this
        /// class.
        /// </summary>
        public const int E_I3ERR_TS_REORDER = unchecked((int)0x80040092);
    }
}
