/*
 * Holds the names of user configuration settings as string constants, along with helpers that read
 * a setting's value as a yes/no flag. The array overload of IsValueTrue uses the array's single
 * entry as the value and returns the default for null, empty or multi-entry arrays. It passes that
 * entry to the string overload. The string overload compares non-empty text with "Yes", ignoring
 * case under the invariant culture, and returns the default for null or empty text. Any other
 * non-empty text, such as "True" or "1", counts as false.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Security;
using System.Security.Permissions;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Summary description for UserSetting.
	/// </summary>
	public class UserSettings
	{
		// Alerting Identifiers
		public static readonly string ALERTING_POP_CLIENT	=	"Pop Client";
		/// <summary>
		/// The keys are static readonly fields rather than const, so other assemblies read the text
		/// at run time instead of embedding a copy when they are built.
		/// </summary>
		public static readonly string ALERTING_POP_CLIENT_FOR_WORKITEMS	=	"Pop Client For Work Items";
		public static readonly string ALERTING_OFFERING_TIMEOUT	=	"Offering Call Timeout";
		public static readonly string ALERTING_RING_PHONE	=	"Ring Phone";
		public static readonly string ALERTING_RING_PC	=	"Ring Computer";
		public static readonly string ALERTING_USE_WKG_RING	=	"Use Wkg Ring";
		public static readonly string ALERTING_RING_ON_PHONE	=	"Ring When on Phone";
		public static readonly string ALERTING_PARK_POP_MSG	=	"Parked Call Pop Message";
		public static readonly string ALERTING_PARK_PLAY_SOUND	=	"Parked Call Play Alert";
		public static readonly string ALERTING_PARK_PLAY_TYPE	=	"Parked Call Alert Type";
		public static readonly string ALERTING_PARK_PLAY_TIME	=	"Parked Call Alert Time";
		public static readonly string ALERTING_SMART_SELECTION = "Select Interaction on Disconnect";
		public static readonly string ALERTING_SELECT_NEW =	"Select New Interactions";

		// Alert Sound Identifiers
		public static readonly string ALERT_SOUND_CALL = "Call Sound";
		public static readonly string ALERT_SOUND_CHAT = "Chat Sound";
		public static readonly string ALERT_SOUND_EMAIL = "Email Sound";
		public static readonly string ALERT_SOUND_OTHER	= "Other Sound";

		// Desktop Alert Identifiers
		public static readonly string DESKTOP_ALERT_DISPLAY	= "Desktop Alerts Display";
		/// <summary>
		/// Holds the same text as Permissions.DESKTOP_ALERT_DURATION, and the display key above
		/// matches Permissions.DESKTOP_ALERT_DISPLAY, so either class's constant gives the same
		/// key.
		/// </summary>
		public static readonly string DESKTOP_ALERT_DURATION	= "Desktop Alerts Duration";

		// General Settings Identifiers
		public static readonly string	SHOW_ICON_SYSTRAY = "Show Status In SysTray";

		/// <summary>
		/// The four page-position keys share the "TC Desktop Pages " prefix with
		/// PAGES_ALLOW_CHANGES. Only the final word tells them apart, so the exact spacing and
		/// casing are part of each key.
		/// </summary>
		public static readonly string	IA_IMPOSED_PAGES_TOP	= "TC Desktop Pages Top";
		public static readonly string	IA_IMPOSED_PAGES_BOTTOM	=	"TC Desktop Pages Bottom";
		public static readonly string	IA_IMPOSED_PAGES_LEFT	= "TC Desktop Pages Left";
		public static readonly string	IA_IMPOSED_PAGES_RIGHT =	"TC Desktop Pages Right";
		public static readonly string	PAGES_ALLOW_CHANGES	= "TC Desktop Pages Allow Change";
		public static readonly string QUEUE_PAGES_ALLOW_CHANGE = "Queue Page Pane Allow Change";
		public static readonly string DIRECTORY_PAGES_ALLOW_CHANGE = "Directory Page Pane Allow Change";

		public static readonly string	MUTE_ON_TRANSFER = "Mute on Transfer";
		public static readonly string OPEN_NEW_CALL_PROPERTIES = "Open New Call Window";
		public static readonly string CONFIRM_DRAG_DROP = "Confirm Drag & Drop";
		public static readonly string ACCOUNT_CODE_SORT_BY_NUMBER = "AcctCode Sort by Number";
		public static readonly string CHAT_NEW_TEXT_PLAY_SOUND = "Chat Chat Play Sound";
		public static readonly string CHAT_NEW_TEXT_POP = "Chat Chat Pop Window";
		public static readonly string CHAT_SHOW_TIMESTAMP = "Chat Chat Show Timestamp";


		/// <summary>
		/// The three plugin keys have different texts: the allowed list uses "Plugins List", not
		/// the "Client Plugins" prefix of the other two.
		/// </summary>
		public static readonly string PLUGINS_ALLOW_CHANGES = "Client Plugins Pane Allow Change";
		public static readonly string PLUGINS_ENABLED_LIST = "Client Plugins Enabled List";
		public static readonly string PLUGINS_ALLOWED_LIST = "Plugins List";
		public static readonly string CALL_PANE_ALLOW_CHANGE = "Call Pane Allow Change";

		public static readonly string ALERT_ON_SECURITY_BELOW_REQUESTED_LEVEL = "AlertOnSecurityBelowRequestedLevel";
		public static readonly string DIRECTORY_ADMIN	= "Directory Admin";
		public static readonly string REMOVE_DISCONNECTED_INTERACTIONS = "Remove Disconnected";
		public static readonly string AUTO_PLAY_VOICEMAIL = "Auto Play Voicemail";
		/// <summary>
		/// Value true identifier
		/// </summary>
		public static readonly string VALUE_TRUE	= "Yes";

		/// <summary>
		/// Checks if a configuration value is true.
		/// </summary>
		/// <param name="Values"></param>
		/// <param name="bDefaultOnEmpty"></param>
		/// <returns></returns>
		public static bool IsValueTrue( string[] Values, bool bDefaultOnEmpty)
		{
			// see if there's any values
			if( null != Values && 1 == Values.Length )
			{
				// A single entry decides the result. For example, {"yes"} gives true and {"No"}
				// gives false, with the default ignored.
				return UserSettings.IsValueTrue( Values[0], bDefaultOnEmpty );                             
			}
			else
			{
				// Null, empty and multi-entry arrays all return the default. For example,
				// {"Yes","Yes"} returns bDefaultOnEmpty rather than true.
				return bDefaultOnEmpty;
			}
		}

		/// <summary>
		/// Checks if a configuration value is true.
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="bDefaultOnEmpty"></param>
		/// <returns></returns>
		public static bool IsValueTrue( string Value, bool bDefaultOnEmpty)
		{

			// Only non-empty text is compared. Null and "" both count as an unset value.
			if( null != Value && 0 < Value.Length )
			{
				// return if its the Yes value
				return( 0 == String.Compare( Value, UserSettings.VALUE_TRUE, true, System.Globalization.CultureInfo.InvariantCulture ) );
			}
			else
			{
				// With bDefaultOnEmpty true, a missing value counts as "Yes"; with false, it
				// counts as "No".
				return( bDefaultOnEmpty );
			}
		}

	}
}
