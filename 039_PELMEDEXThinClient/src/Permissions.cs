using System;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Security;
using System.Security.Permissions;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Client permission names and values.
	/// </summary>
	public class Permissions
	{
		/// <summary>
		/// Permissions Queue Identifiers.
		/// </summary>
		public static readonly string WORKGROUP_QUEUE_LIST_MODIFY =	"Modify Workgroup Queue List";
		/// <summary>
		/// Each value is the key text itself. DESKTOP_ALERT_DISPLAY and DESKTOP_ALERT_DURATION have
		/// the same text as the same-named keys in UserSettings.
		/// </summary>
		public static readonly string WORKGROUP_QUEUE_LIST_VIEW =	"View Workgroup Queue List";
		public static readonly string	USER_QUEUE_LIST_MODIFY	=	"Modify User Queue List";
		public static readonly string	USER_QUEUE_LIST_VIEW		 =	"View User Queue List";
		public static readonly string	LINE_QUEUE_LIST_MODIFY	= "Modify Line Queue List";
		public static readonly string	LINE_QUEUE_LIST_VIEW = "View Line Queue List";
		public static readonly string	STATION_QUEUE_LIST_MODIFY = "Modify Station Queue List";
		public static readonly string	STATION_QUEUE_LIST_VIEW	=	"View Station Queue List";
		public static readonly string	ALLOWED_QUEUE_COLUMNS = "AllowedQueueColumns";

		/// <summary>
		/// User Action Permission Identifiers.
		/// </summary>
		public static readonly string	ALLOW_ACTION_PICKUP	=	"Show Pickup Button";
		public static readonly string	ALLOW_ACTION_DISCONNECT	=	"Show Disconnect Button";
		public static readonly string	ALLOW_ACTION_HOLD	=	"Show Hold Button";
		public static readonly string	ALLOW_ACTION_TRANSFER =	"Show Transfer Button";
		public static readonly string	ALLOW_ACTION_VOICE_MAIL	=	"Show Voice Mail Button";
		public static readonly string	ALLOW_ACTION_LISTEN =	"Show Listen Button";
		public static readonly string	ALLOW_ACTION_RECORD =	"Show Record Button";
		public static readonly string	ALLOW_ACTION_PAUSE	=	"Show Pause Button";
		public static readonly string	ALLOW_ACTION_MUTE	=	"Show Mute Button";
		public static readonly string	ALLOW_ACTION_PRIVATE	=	"Show Private Button";
		public static readonly string	ALLOW_ACTION_ACD_HELP	=	"Show ACD Help Button";
		public static readonly string	ALLOW_ACTION_TRACKER	=	"Show Tracker Button";
		public static readonly string	ALLOW_ACTION_COACH	=	"Show Coach Button";
		public static readonly string	ALLOW_ACTION_JOIN	=	"Show Join Button";

		/// <summary>
		/// Generic Client Permissions Identifiers.
		/// </summary>
		public static readonly string CONFIG_ALERTING_PANE = "Alert Pane Allow Change";
		public static readonly string	DESKTOP_ALERT_DISPLAY = "Desktop Alerts Display";
		public static readonly string	DESKTOP_ALERT_DURATION	= "Desktop Alerts Duration";
		public static readonly string CUSTOMIZE_CLIENT = "Customize Client";

		/// <summary>
		/// Value true identifier. Typically values are string "Yes".
		/// </summary>
		public static readonly string VALUE_TRUE	= "Yes";

		/// <summary>
		/// Workgrup identifiers. 
		/// </summary>
		public static readonly string WORKGROUP_ACTIVATE_SELF =	"Activate Self";
		public static readonly string WORKGROUP_MEMBERSHIP = "Workgroups";
		public static readonly string WORKGROUP_SUPERVISORS_OF = "Supervisors";
		public static readonly string WORKGROUP_STAT_PAGE = "Show Workgroups Statistics Page";

		/// <summary>
		/// Chat identifiers.
		/// </summary>
		public static readonly string CHAT_SETTINGS_ALLOW_CHANGE = "Chat Pane Allow Change";

		/// <summary>
		/// Account information identifiers.
		/// </summary>
		public static readonly string	ACCOUNT_CODE_LIST = "Account Codes List";

		/// <summary>
		/// Intercom
		/// </summary>
		public static readonly string ALLOW_INTERCOM_CHAT = "Allow Intercom Chat";


		/// <summary>
		/// Checks if a configuration value is true.
		/// </summary>
		/// <param name="Values"></param>
		/// <param name="bDefaultOnEmpty">if true we return true if the value is empty</param>
		/// <returns></returns>
		public static bool IsValueTrue( string[] Values, bool bDefaultOnEmpty)
		{
			// See if there's any values. 
			if (null != Values && 1 == Values.Length)
			{
				// Only a single-element array is examined. Null, empty or multi-value arrays give
				// bDefaultOnEmpty, so {"Yes","No"} returns the default.
				return IsValueTrue( Values[0], bDefaultOnEmpty);                             
			}
			else
			{
				return bDefaultOnEmpty;
			}
		} //end IsValueTrue

		/// <summary>
		/// Checks if a configuration value is true.
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="bDefaultOnEmpty"></param>
		/// <returns></returns>
		public static bool IsValueTrue( string Value, bool bDefaultOnEmpty)
		{
			// Null or empty gives the default. Any other text is true only if it equals "Yes"
			// ignoring case, so "yes" is true while "true" and "1" are false. The invariant
			// culture makes the compare the same under every machine locale.
			if (null != Value && 0 < Value.Length)
			{
				// Return Yes value compare.
				return (0 == String.Compare(Value, VALUE_TRUE, true, CultureInfo.InvariantCulture));
			}
			else
			{
				return bDefaultOnEmpty;
			}
		} //end IsValueTrue

	} // end class Permissions
} // end namespace PELMEDEX.ThinClient
