/*
 * Registers the contact pop engine with the Outlook client administration interface when the
 * plugin initializes, and unregisters it at shutdown. Both steps check the current registration
 * first, so repeated calls do nothing. Errors are logged rather than thrown. Static properties
 * create the engine and the config settings lazily and hand out the same instance afterwards.
 */
using System;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.Integrations.MSOutlook.Interfaces;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>
	/// Plugin object which registers the contact pop engine with the
	/// PELMEDEX Outlook client.
	/// </summary>
	public class PlugInSupport : PELMEDEX.ThinClient.Plugins.APluginTransition
	{
		#region Constants
		/// <summary>
		/// This name is the key used for lookup, registration and unregistration. Changing it would
		/// leave an engine registered under the old name behind.
		/// </summary>
		private const string CONTACT_ENGINE_NAME = "MINEVEL_OUTLOOK_CONTACT_POP";
		private const string CONTACT_ENGINE_VERSION = "1.0";
		#endregion

		#region Static Properties

		/// <summary>
		/// Singleton instance of the ContactPopEngine object which handles the real
		/// work of the plugin.
		/// </summary>
		public static ContactPopEngine EngineInstance
		{
			// This is created on first access, and the same instance is passed to
			// RegisterContactPopEngine.
			get
			{
				using (TraceTopics.ContactPopOutlookPlugin.scope("EngineInstance (get)"))
				{
					if (s_engine == null)
					{
						TraceTopics.ContactPopOutlookPlugin.note("Creating contact pop engine instance.");
						s_engine = new ContactPopEngine();
					}
					return s_engine;
				}
			}
		}

		/// <summary>
		/// Plugin specific configuration settings for the contact pop plugin.
		/// </summary>
		public static ConfigSettings Config
		{
			get
			{
				if (s_config == null)
				{
					s_config = new ConfigSettings();
				}
				return s_config;
			}
		}

		#endregion

		#region Static Fields

		private static ContactPopEngine s_engine;
		private static ConfigSettings s_config;
		#endregion

		#region Non-Public Methods

		/// <summary>
		/// Passing true registers the engine and passing false unregisters it. Nothing happens
		/// unless the code runs inside Outlook and the administration interface can be obtained.
		/// Each of those failures writes its own error trace.
		/// </summary>
		private void PerformContactPopEngineRegistration(bool Register)
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("PerformContactPopEngineRegistration(Register={})", Register))
			{
				try
				{
					if (InterfaceHelpers.RunningInOutlook)
					{
						OutlookClientAdministration OutlookInterface = InterfaceHelpers.GetOutlookClientAdministration();
						if (OutlookInterface != null)
						{
							if (Register)
							{
								// Only register it if it isn't already registered :-)
								if (OutlookInterface.GetRegisteredContactPopEngineInfo(CONTACT_ENGINE_NAME) == null)
								{
									TraceTopics.ContactPopOutlookPlugin.note("Registering PELMEDEX Outlook Contact Pop Engine.");
									OutlookInterface.RegisterContactPopEngine(CONTACT_ENGINE_NAME,
										Localization.LoadString("CONTACT_POP_ENGINE_TITLE"),
										CONTACT_ENGINE_VERSION, EngineInstance, true, ContactPopEngine.LookupCancelDelegate);				
								}
								else
								{
									TraceTopics.ContactPopOutlookPlugin.note("PELMEDEX Outlook Contact Pop engine already registered.  Nothing to do.  :-)");
								}
							}
							else
							{
								// Only unregister the engine if it is currently registered :-)
								if (OutlookInterface.GetRegisteredContactPopEngineInfo(CONTACT_ENGINE_NAME) != null)
								{
									TraceTopics.ContactPopOutlookPlugin.note("Unregistering PELMEDEX Outlook Contact Pop Engine.");
									OutlookInterface.UnregisterContactPopEngine(CONTACT_ENGINE_NAME);
								}
								else
								{
									TraceTopics.ContactPopOutlookPlugin.note("PELMEDEX Outlook Contact Pop engine already unregistered.  Nothing to do.  :-)");
								}
							}
						}
						else
						{
							TraceTopics.ContactPopOutlookPlugin.error("Unable to get general Outlook Client administration interface.  Make sure the Outlook Client is registered.");
						}
					}
					else
					{
						TraceTopics.ContactPopOutlookPlugin.error("This plugin is not running in the Outlook executable.");
					}
				}
				catch (Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught in RegisterContactPopEngine callout from Outlook Client.");
				}
			}
		}
		#endregion

		#region Public Constructors

		public PlugInSupport()
		{
		}
		#endregion

		#region Public Methods

		public override void Initialize()
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("Initialize"))
			{
				this.PerformContactPopEngineRegistration(true);
			}
		}

		public override void Shutdown()
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("Shutdown"))
			{
				// The base shutdown runs before the engine is unregistered.
				base.Shutdown();
				this.PerformContactPopEngineRegistration(false);
			}
		}
		#endregion
	}
}
