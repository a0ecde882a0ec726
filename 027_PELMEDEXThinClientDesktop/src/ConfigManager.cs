using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Provides access to the interaction Desktop Configuration Manager manager.
	/// The Desktop does not provide a ConfigurationManager interface per se.  Instead the presentation
	/// of the ConfigurationManager obtains a delegate class from the ConfigManager class and then uses
	/// this delegate class to present and manage the configuration of the Desktop.
	/// </summary>
	public class ConfigManager
	{
		#region Public constants
		/// <summary>
		/// The module used to call up the I3 settings page from the presentation
		/// </summary>
		public const string PELMEDEX_PAGE_MODULE = "I3";
		/// <summary>
		/// The name for the plugin I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_PLUGIN = "PLUGIN";
		/// <summary>
		/// The name for the Alerting I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_ALERTING = "ALERTING";
		/// <summary>
		/// The name for the VoiceMailFAX I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_VOICEMAILFAX = "VOICEMAILFAX";
		/// <summary>
		/// The name for the RingSounds I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_RINGSOUNDS = "RINGSOUNDS";
		/// <summary>
		/// The name for the Desktop Alerts I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_DESKTOPALERTS = "DESKTOPALERTS";
		/// <summary>
		/// The name for the Calls I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_CALLS = "CALLS";
		/// <summary>
		/// The name for the Follow-Me I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_FOLLOWME = "FOLLOWME";
		/// <summary>
		/// The name for the Call Coverage I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_CALLCOVERAGE = "CALLCOVERAGE";
		/// <summary>
		/// The name for the Personal Prompts I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_PERSONALPROMPTS = "PERSONALPROMPTS";
		/// <summary>
		/// The name for the Client Pages I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_CLIENTPAGES = "CLIENTPAGES";
		/// <summary>
		/// The name for the Calls and Chats General I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_GENERAL = "GENERAL";
		/// <summary>
		/// The name for the Monitored Queues I3 settings page when calling up the I3 settings page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_MONITOREDQUEUES = "MONITOREDQUEUES";
		/// <summary>
		/// The name for the I3 QuickKeys Configuration Page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_QUICKKEYS = "QUICKKEYS";
		/// <summary>
		/// The name for the I3 eFAQ Configuration Page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_EFAQCONFIG = "EFAQCONFIG";
		/// <summary>
		/// The name for the I3 Emails Page
		/// </summary>
		public const string PELMEDEX_PAGE_NAME_EMAILS = "EMAILS";
		#endregion

		#region ConfigManager implementation 
		/// <summary>
		/// Single process-wide implementation that actually presents the dialog; set through
		/// SetImplementationCallback and null until then.
		/// </summary>
		private static IConfigManagerImpl _implementationCallback;
		#endregion

		#region Public methods and classes
		/// <summary>
		/// Enumeration of possible results from ShowSettingsDialog
		/// </summary>
		public enum ShowSettingsResult : int
		{
			/// <summary>
			/// Explicit values start at 1, so a default (zero) ShowSettingsResult matches none of
			/// the named results.
			/// </summary>
			SUCCESS =						1, 
			UNABLE_TO_OBTAIN_MUTEX =        2,
			SETTINGS_WINDOW_ALREADY_BEING_DISPLAYED = 3,
			NO_MEMORY_TO_CREATE_SETTINGS_WINDOW = 4,
			EXCEPTION_CAUGHT =              5,
			INITIAL_PAGE_NOT_PRESENT =      6,
			PERMISSIONS_DENIED_CONFIG =  7,
		}

		/// <summary>
		/// Displays the settings dialog.
		/// </summary>
		/// <param name="parentForm">The form to be used as the parent of the settings form.</param>
        /// <param name="initialPageModule">A string that contains the module associated with the configuration page to be initially displayed</param>
        /// <param name="initialPageName">A string that contains the name associated with the configuration page to be initially displayed</param>
		/// <returns>A ShowSettingsResult value indicating what happened.</returns>
        public static ShowSettingsResult ShowSettingsDialog(Form parentForm, string initialPageModule, string initialPageName)
        {
            // Same as the full overload with no custom attributes and a non-modal dialog.
            return ShowSettingsDialog(parentForm, initialPageModule, initialPageName, null, false);
        }

        /// <summary>
        /// Displays the settings dialog.
        /// </summary>
        /// <param name="parentForm">The form to be used as the parent of the settings form.</param>
        /// <param name="initialPageModule">A string that contains the module associated with the configuration page to be initially displayed</param>
        /// <param name="initialPageName">A string that contains the name associated with the configuration page to be initially displayed</param>
        /// <param name="initialPageCustomAttributes">Custom ConfigPageCustomAttribute attributes to be searched for when looking for the initial page to display</param>
        /// <returns>A ShowSettingsResult value indicating what happened.</returns>
        public static ShowSettingsResult ShowSettingsDialog(Form parentForm, string initialPageModule, string initialPageName, ConfigPageCustomAttribute[] initialPageCustomAttributes)
        {
            // Same as the full overload with a non-modal dialog.
            return ShowSettingsDialog(parentForm, initialPageModule, initialPageName, initialPageCustomAttributes, false);
        }

        /// <summary>
        /// Displays the settings dialog.
        /// </summary>
        /// <param name="parentForm">The form to be used as the parent of the settings form.</param>
        /// <param name="initialPageModule">A string that contains the module associated with the configuration page to be initially displayed</param>
        /// <param name="initialPageName">A string that contains the name associated with the configuration page to be initially displayed</param>
        /// <param name="initialPageCustomAttributes">Custom ConfigPageCustomAttribute attributes to be searched for when looking for the initial page to display</param>
        /// <param name="displayModal">Indicates whether or not to display this as a modal dialog</param>
        /// <returns>A ShowSettingsResult value indicating what happened.</returns>
		public static ShowSettingsResult ShowSettingsDialog(Form parentForm, string initialPageModule, string initialPageName, ConfigPageCustomAttribute[] initialPageCustomAttributes, bool displayModal)
		{
            // Starts as PERMISSIONS_DENIED_CONFIG, so when no implementation has been registered
            // the caller gets that code rather than SUCCESS; nothing else in this method changes
            // it in that case.
            ShowSettingsResult result = ShowSettingsResult.PERMISSIONS_DENIED_CONFIG;
			
            using (ScopeTrace scope = TraceTopics.Desktop.scope("ConfigManager.ShowSettingsDialog"))
			{
				// The field is read here without the lock taken in SetImplementationCallback, so a
				// concurrent registration may or may not be seen by this call.
				if (_implementationCallback != null)
				{
					try
					{
						// Whatever the implementation returns is passed through unchanged,
						// including codes such as SETTINGS_WINDOW_ALREADY_BEING_DISPLAYED or
						// INITIAL_PAGE_NOT_PRESENT that only it can produce.
						result = _implementationCallback.ShowSettingsDialog(parentForm, initialPageModule, initialPageName, initialPageCustomAttributes, displayModal);
					}
					catch (Exception exception)
					{
						// Any exception thrown by the registered implementation is logged with its
						// concrete type name and turned into EXCEPTION_CAUGHT, so callers never
						// see the exception itself.
						TraceTopics.Desktop.exception(exception, "ConfigManager.ShowSettingsDialog by:{}", _implementationCallback.GetType().ToString());
                        result = ShowSettingsResult.EXCEPTION_CAUGHT;
					}
				}
			}

            return result;
		}

		/// <summary>
		/// Reads a whole-number setting of the user from the server's user settings.
		/// </summary>
		/// <param name="name">The setting's name.</param>
		/// <param name="defaultValue">Returned when the setting is absent or not a number, or there is no connection.</param>
		public static int GetInt(string name, int defaultValue)
		{
			string value;
			int result;
			if (ConnManager.UserSettings != null && ConnManager.UserSettings.UserSettingsGetValue(name, out value)
				&& int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			return defaultValue;
		}

		/// <summary>
		/// Sets the IConfigManagerImpl implementation that presents the settings dialog
		/// </summary>
		/// <param name="callback">The IConfigManagerImpl interface.</param>
		public static void SetImplementationCallback(IConfigManagerImpl callback)
		{
			// Serializes registrations so the compare, trace and assignment below happen as one
			// step for concurrent callers.
			lock (typeof(ConfigManager))
			{
				// Registering the same instance again is a no-op and writes no trace line.
				if (_implementationCallback != callback)
				{
					// Null is accepted and clears the registration; afterwards ShowSettingsDialog
					// returns PERMISSIONS_DENIED_CONFIG until a new implementation is set.
					if (callback != null)
						TraceTopics.Desktop.verbose("ConfigManager.SetImplementationCallback object:{}", callback.GetType().ToString());
					else
						TraceTopics.Desktop.verbose("ConfigManager.SetImplementationCallback null");
					_implementationCallback = callback;
				}
			}
		}
		#endregion
	}
}
