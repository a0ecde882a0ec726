/*
 * Owns the PluginSocket used by the configuration code and ties it to plugin loading, per-user
 * activation settings and connection changes. CreateFromSettings creates the socket, subscribes to
 * SettingsMain.SettingValuesApplied and registers a ResetPluginsOnNewConnection with ConnManager.
 * InitializeForClientStartup then loads and initializes plugins on the prime form's thread.
 * PluginInfo wraps one user-selectable plugin configuration and compares the user's pending choice
 * with the current selection, and PluginInfoArray applies or checks those choices across a list.
 * On a new connection, plugins that drop out of the user-selected set are shut down.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.Config
{
    public class PluginSocketHelper
    {
        /// <summary>
        /// Null until CreateFromSettings creates a socket. InitializeForClientStartup,
        /// ProcessSettingValuesApplied, GetSelectablePluginList and the connection callback all
        /// check it and skip their work when it is null.
        /// </summary>
        private PluginSocket	m_plugins;
		private ResetPluginsOnNewConnection resetter;

        public bool CreateFromSettings()
        {
            try
            {
                m_plugins = new PluginSocket();
            }
            catch(Exception ex)
            {
                // A constructor failure is traced and swallowed. The subscription and callback
                // below are still registered, and the return value reports whether a socket
                // exists. Each call adds another subscription and another callback.
                TraceTopics.UserSettings.exception(ex, "Exception caught in CreateFromSettings.");
            }

            SettingsMain.SettingValuesApplied += new System.EventHandler(ProcessSettingValuesApplied);
			resetter = new ResetPluginsOnNewConnection(this);
			ConnManager.Subscribe(resetter);

            return (this.m_plugins != null);
        }

		public PluginSocket Plugin
		{
			get { return m_plugins; }
			// Setting null makes the null checks in this helper and in ResetPluginsOnNewConnection
			// skip their work.
			set { m_plugins = value; }
		}

        public bool InitializeForClientStartup()
        {
			using (ScopeTrace t = TraceTopics.UserSettings.scope("PluginSocketHelper.InitializeForClientStartup"))
			{
				if (m_plugins == null)
				{
					TraceTopics.UserSettings.error("InitializeForClientStartup called but no PluginSocket available to process changes.");
					return false;
				}
                
                try
                {
                    // The argument is not read by the callee. When an invoke is required the work
                    // is only queued, so returning true means queued, not finished, and exceptions
                    // raised later on the UI thread are not caught here.
                    this.InitializePluginsForClientStartup(null);
                }
                catch(Exception ex)
                {
                    TraceTopics.UserSettings.exception(ex, "Exception caught in InitializeForClientStartup.");
                    return false;
                }

                return true;
			}
        }
        public void ActivatePlugin(string pluginName, bool bActivate)
        {
            // Null and empty names are rejected before anything is written.
            if ((pluginName == null) || (pluginName == string.Empty))
            {
                throw new ArgumentException("Invalid plugin name");
            }
            // Stores the choice as a local setting named "Plugin." followed by the name; for
            // example, name Chat with true sets Plugin.Chat to true.
            LocalSettings.SetValue("Plugin." + pluginName, bActivate);
			TraceTopics.UserSettings.note("ActivatingPlugin: Plugin={}, Activate={}", pluginName, bActivate);
        }
        #region plugin socket helper methods

        #region private methods

        internal delegate void PluginsLoadedDelegate(PluginConfigurations NewPlugins);

        // Invoke required (prime form is currently the only client).
        private void InitializePluginsForClientStartup(IAsyncResult result)
        {
            // Off the UI thread the work is posted with BeginInvoke and this method returns at
            // once; on the UI thread it runs synchronously.
            if(PrimeForm.Form.InvokeRequired)
            {
                TraceTopics.UserSettings.note("InitializePluginsForClientStartup required invoke");

                InternalInitializePluginsForClientStartupDel del = new InternalInitializePluginsForClientStartupDel(this.InternalInitializePluginsForClientStartup);

                // Need to continue pumping events throughout the load.  This also prevents threading issues at startup.
                PrimeForm.Form.BeginInvoke(del, null);
            }
            else
                InternalInitializePluginsForClientStartup();
        }
        delegate void InternalInitializePluginsForClientStartupDel();
        private void InternalInitializePluginsForClientStartup()
        {
            // load useable plugins.
            TraceTopics.PluginSocket.status("Loading Plugins for initialization. This should load built-in plugins if no connection, and nothing if a connection exists (because they've already been loaded)");
            // Plugins are loaded through the PluginManager singleton before the socket initializes
            // them.
            PluginManager.Instance().LoadPlugins();

            // initialize them.
            TraceTopics.PluginSocket.status("Initializing all loaded plugins");
            m_plugins.InitializePlugins();
        }

        private void ProcessSettingValuesApplied(object sender, System.EventArgs e)
        {
            // Only traces when the socket is missing; with a socket it returns without doing
            // anything more.
            if (m_plugins == null)
            {
                TraceTopics.UserSettings.error("ProcessSettingValuesApplied called but no PluginSocket available to process changes.");
                return;
            }
        }

		/// <summary>
		/// Returns false only when there is no socket. A null list from the socket still yields
		/// true with an empty array, and the out array is always a new instance.
		/// </summary>
		internal bool GetSelectablePluginList(out PluginInfoArray PlugIns)
		{
			bool bRetVal = false;

			PlugIns = new PluginInfoArray();

			if(this.m_plugins != null)
			{
				PluginConfigurations SelectablePlugins = m_plugins.GetUserSelectablePlugins();

				if(SelectablePlugins != null)
				{
					foreach(PluginConfiguration pluginConfigurationTemp in SelectablePlugins)
					{
						// Each PluginInfo records the enabled state at construction, so new
						// entries start out not dirty.
						PlugIns.Add(new PluginInfo(pluginConfigurationTemp, this));
					}
				}

				bRetVal = true;
			}

			return bRetVal;
		}

		internal void ActivatePlugin(PluginInfo plugin)
		{
			// Only dirty entries are written, and the setting key uses the plugin's group ID, not
			// its name.
			if(plugin != null && plugin.IsDirty)
			{
				this.ActivatePlugin(plugin.GroupStr, plugin.UserWantsToEnable);
			}
		}


        #endregion
        #endregion
    }

	/// <summary>
	/// Connection callback that reacts only to NewConn; the other three notifications do nothing.
	/// </summary>
	class ResetPluginsOnNewConnection : IConnManagerCallback
	{
		private PluginSocketHelper socketHelper;
		
		public ResetPluginsOnNewConnection(PluginSocketHelper s)
		{
			socketHelper = s;
		}

		public void NewConn()
		{
			// Acts only while ConnManager reports a connection in progress and a socket exists.
			if(ConnManager.ConnectionInProgress && socketHelper.Plugin != null)
			{
				// The selected set is read before and after ClearStoredPlugins and the two are
				// compared by name. For example, old {A,B,C} and new {A,C} shuts down B.
				PluginConfigurations oldPlugins = socketHelper.Plugin.GetUserSelectedPlugins();
				socketHelper.Plugin.ClearStoredPlugins();
				PluginConfigurations newPlugins = socketHelper.Plugin.GetUserSelectedPlugins();

				PluginConfigurations missingPlugins = MissingPlugins(oldPlugins, newPlugins);

				TraceTopics.UserSettings.status("Shutting down these plugins:\n{}", missingPlugins.ToString());
				socketHelper.Plugin.ShutdownPlugins(missingPlugins);
			}
		}
		
		public void ConnUp()
		{
		}
		public void ConnDown()
		{
		}
		public void ConnKilled()
		{
		}

		/// <summary>
		/// Keeps the order of theOld. Each entry is checked by Name with a linear scan of theNew,
		/// so the cost grows with the old count times the new count.
		/// </summary>
		private PluginConfigurations MissingPlugins(PluginConfigurations theOld, PluginConfigurations theNew)
		{
			PluginConfigurations missingPlugins = new PluginConfigurations();
			
			foreach(PluginConfiguration config in theOld)
			{
				if(!Configured(config, theNew))
				{
					missingPlugins.Add(config);
				}
			}
			return missingPlugins;
		}

		private bool Configured(PluginConfiguration configuration, PluginConfigurations theNew)
		{
			foreach(PluginConfiguration config in theNew)
			{
				if(configuration.Name == config.Name)
				{
					return true;
				}
			}
			return false;
		}
	}

    #region PluginInfo, PluginInfoArray
	/// <summary>
	/// Holds PluginInfo items. The foreach loops cast every element and throw InvalidCastException
	/// on anything else.
	/// </summary>
	class PluginInfoArray : ArrayList
	{
		/// <summary>
		/// Writes each entry's pending choice; entries that are not dirty are skipped by
		/// ActivatePlugin(PluginInfo).
		/// </summary>
		public void UpdatePluginActivationStates()
		{
			foreach(PluginInfo pluginInfo in this)
			{
				pluginInfo.UpdatePluginActivationState();
			}
		}
		/// <summary>
		/// True as soon as any entry differs from the settings; an empty list gives false.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				bool bIsDirty = false;

				foreach(PluginInfo pluginInfo in this)
				{
					if(pluginInfo.IsDirty == true)
					{
						bIsDirty = true;
						break;
					}
				}

				return bIsDirty;
			}
		}
	}

	class PluginInfo
	{
		#region private variables
		private PluginConfiguration m_pluginConfig;
		private PluginSocketHelper m_pluginSocketHelper;
		private bool m_bUserWantsToEnable;
		#endregion

		public PluginInfo(PluginConfiguration PluginConfig, PluginSocketHelper PluginSocket)
		{
			if(PluginConfig == null)
				throw new ArgumentNullException("PluginConfig");

			if(PluginSocket == null)
				throw new ArgumentNullException("PluginSocket");

			this.m_pluginConfig = PluginConfig;
			this.m_pluginSocketHelper = PluginSocket;

			this.m_bUserWantsToEnable = IsEnabledInSettings;
		}

		public string DisplayStr
		{
			get
			{
				string sDisplayStr = this.m_pluginConfig.Name;

				// Required plugins have their name inserted into the localized REQUIRED format
				// string.
				if(this.m_pluginConfig.Required == true)
					sDisplayStr = string.Format(Localization.LoadString("REQUIRED"), sDisplayStr);

				return sDisplayStr;
			}
		}

		public string GroupStr
		{
			get
			{
				return this.m_pluginConfig.GroupID;
			}
		}

		public string Description
		{
			get
			{
				return this.m_pluginConfig.Description;
			}
		}
	
		public string NameStr
		{
			get
			{
				return this.m_pluginConfig.Name;
			}
		}

		public bool IsEnabledInSettings
		{
			get
			{
				// Recomputed on every read from the socket's current user-selected plugins,
				// matched by Name, so IsDirty queries the socket each time too.
				PluginConfigurations userSelectedPlugins =
					this.m_pluginSocketHelper.Plugin.GetUserSelectedPlugins();

				foreach(PluginConfiguration config in userSelectedPlugins)
				{
					if(config.Name == this.m_pluginConfig.Name)
						return true;
				}

				return false;
			}
		}

		public bool Required
		{
			get
			{
				return this.m_pluginConfig.Required;
			}
		}

		public bool UserWantsToEnable
		{
			get
			{
				return this.m_bUserWantsToEnable;
			}
			set
			{
				this.m_bUserWantsToEnable = value;
			}
		}

		public bool IsDirty
		{
			get
			{
				// For example, a plugin that is enabled in settings and that the user has
				// unchecked gives true.
				return (this.m_bUserWantsToEnable != this.IsEnabledInSettings);
			}
		}

		public void UpdatePluginActivationState()
		{
			this.m_pluginSocketHelper.ActivatePlugin(this);
		}

		public void AddToConfigs(PluginConfigurations configs)
		{
			// Adds the wrapped configuration object itself to the given collection.
			configs.Add(this.m_pluginConfig);
		}
	}
    #endregion
}
