namespace PELMEDEX.ThinClient.Plugins
{
    using System;
    using System.Collections;
    using System.Text;
    using System.Windows.Forms;
    
    using PELMEDEX.ThinClient.Desktop;

    /// <summary>
    /// One instance per process; applies the enabled, allowed and locked rules from the server as
    /// the connection and settings change.
    /// </summary>
    public class PluginPermissions :
        IConnManagerCallback,
        IUserSettingsCallback
    {
        private PluginSocket m_PluginSocket;

        /// <summary>
        /// One lock for creating the instance and for the connection-safety flag.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// The first call creates the instance; a socket passed on any later call is ignored.
        /// </summary>
        private static PluginPermissions s_instance = null;
        /// <summary>
        /// Once set to true it is never cleared, so after one live connection updates go on being
        /// allowed while offline.
        /// </summary>
        private static bool bIsItSafeToUpdatePlugins = false;

        /// <summary>
        /// Creating the instance subscribes it to ConnManager.
        /// </summary>
        public static PluginPermissions Instance(PluginSocket pluginSocket)
        {
            lock (syncRoot)
            {
                if (s_instance == null)
                {
                    s_instance = new PluginPermissions(pluginSocket);
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Allowed list as of the last successful load; used as the baseline for the next compare
        /// and when offline.
        /// </summary>
        private String[] m_LocalAllowedPluginsArray = new String[0];

        private PluginPermissions(PluginSocket pluginSocket)
        {
            m_PluginSocket = pluginSocket;

            // Subscribe for IC Server notifications
            ConnManager.Subscribe(this);
        }

        /// <summary>
        /// Returns true if the server is up now, or has been up at any point before.
        /// </summary>
        public static bool IsItSafeToModifyPlugins()
        {
            lock (syncRoot)
            {
                if (ConnManager.Up == true)
                {
                    bIsItSafeToUpdatePlugins = true;
                }

                return bIsItSafeToUpdatePlugins;
            }
        }

        /// <summary>
        /// Fills addedPluginsArray and removedPluginsArray with group IDs enabled or disabled since
        /// the last stored list; returns false and leaves both lists as they were if the user
        /// settings cannot be read.
        /// </summary>
        private bool LoadEnabledPluginSettings(ref ArrayList addedPluginsArray, ref ArrayList removedPluginsArray)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.LoadEnabledPluginSettings"))
            {
                // Defaults to empty, so a missing setting counts as no plug-ins enabled.
                String[] localEnabledPluginsArray = new String[0];
                String[] IAEnabledPluginsArray = new String[0];
                bool bPluginsLocked = false;

                bool bProceed = true;
                
                //////////////////////////////
                // Load the local settings
                IAEnabledPluginsArray = LocalSettings.GetValues("Plugins_ia_imposed_enabled_list", IAEnabledPluginsArray);

                // Only load the user settings if we are able to retrieve them
                if (ConnManager.Up == true)
                {
                    String[] AllowChangesBoolString = new String[0];
                    bool bAllowChanges = true;

                    // Short-circuit order: the allow-changes value is parsed only when both reads
                    // succeed and it is not empty; an empty value leaves bAllowChanges true, so
                    // the list counts as unlocked.
                    if ((ConnManager.UserSettings.UserSettingsGetValue(UserSettings.PLUGINS_ENABLED_LIST, out localEnabledPluginsArray) == false) ||
                        (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.PLUGINS_ALLOW_CHANGES, out AllowChangesBoolString) == false) ||
                        ((AllowChangesBoolString.Length > 0) && (ConvertStringToBool(AllowChangesBoolString[0], out bAllowChanges) == false)))
                    {
                        // On failure nothing is compared or stored, so the next successful load
                        // still compares against the old baseline.
                        bProceed = false;
                        TraceTopics.PluginSocket.error("Error when loading plugin permissions from the user profile.");
                    }

                    // Convert the bAllowChanges to bPluginsLocked so it is more readable
                    bPluginsLocked = !(bAllowChanges); 
                }
                else
                {
                    // No user settings to pull so we will continue
                    localEnabledPluginsArray = IAEnabledPluginsArray;
                    // Offline the new list equals the stored one, so no plug-in shows up as added
                    // or removed.
                    bPluginsLocked = false;
                }


                // The two labels are reversed: the first line prints the user list and the second
                // prints the stored list.
                TraceTopics.PluginSocket.status("IA Enabled Plugins: {}", string.Join(", ", localEnabledPluginsArray));
                TraceTopics.PluginSocket.status("Local Enabled Plugins: {}", string.Join(", ", IAEnabledPluginsArray));
                TraceTopics.PluginSocket.status("Plugin Lockdown: {}", bPluginsLocked.ToString());

                /////////////////////////
                // Handle any changes
                if (bProceed == true)
                {
                    // Cleared only when the load went on, so a failed load keeps the caller's
                    // lists as they were.
                    addedPluginsArray.Clear();
                    removedPluginsArray.Clear();

                    /////////////////////////////////////
                    // If we are locked then enable all currently user selected plugins
                    if (bPluginsLocked == true)
                    {
                        // Get the currently selected plugins
                        PluginConfigurations CurrentlyUserSelectedPlugins = this.m_PluginSocket.GetUserSelectedPlugins();

                        // When locked, the baseline becomes the plug-ins the user has selected
                        // now, so the diff shows where the user's choice differs from the server
                        // list.
                        IAEnabledPluginsArray = new String[CurrentlyUserSelectedPlugins.Count];

                        for (int i = 0; i < CurrentlyUserSelectedPlugins.Count; ++i)
                        {
                            IAEnabledPluginsArray[i] = CurrentlyUserSelectedPlugins[i].GroupID;
                        }
                    }

                    // Added = in the new list but not in the baseline; e.g. new {A,B} and baseline
                    // {B,C} give added {A}.
                    ComparePlugins(ref localEnabledPluginsArray, ref IAEnabledPluginsArray, ref addedPluginsArray);
                    // Removed = in the baseline but not in the new list; for the same example
                    // removed is {C}.
                    ComparePlugins(ref IAEnabledPluginsArray, ref localEnabledPluginsArray, ref removedPluginsArray);

                    // The user list is stored as the next baseline, even when the baseline above
                    // came from the user's selection because the list was locked.
                    LocalSettings.SetValues("Plugins_ia_imposed_enabled_list", localEnabledPluginsArray);
                }


                TraceTopics.PluginSocket.status("New Enabled Plugins: {}, New Removed Plugins: {}", 
                                                TraceArrayList(addedPluginsArray), 
                                                TraceArrayList(removedPluginsArray));

                TraceTopics.PluginSocket.verbose("Return: {}", bProceed);
                return bProceed;
            }
        }

        /// <summary>
        /// Same diff as for the enabled list, but against the in-memory allowed list; returns false
        /// and leaves the lists as they were if the user settings cannot be read.
        /// </summary>
        private bool LoadAllowedPluginSettings(ref ArrayList addedPluginsArray, ref ArrayList removedPluginsArray)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.LoadAllowedPluginSettings"))
            {
                String[] localAllowedPluginsArray = new String[0];
                bool bProceed = true;

                /////////////////////////
                // Load the local settings
                if (ConnManager.Up == true)
                {
                    if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.PLUGINS_ALLOWED_LIST, out localAllowedPluginsArray) == false)
                    {
                        bProceed = false;
                        TraceTopics.PluginSocket.error("Error when loading plugin permissions from the user profile.");
                    }
                }
                else
                {
                    // Offline the new list equals the baseline, so nothing changes.
                    localAllowedPluginsArray = this.m_LocalAllowedPluginsArray;
                }

                TraceTopics.PluginSocket.status("IA Allowed Plugins: {}", string.Join(", ", localAllowedPluginsArray));
                TraceTopics.PluginSocket.status("Local Allowed Plugins: {}", string.Join(", ", m_LocalAllowedPluginsArray));

                /////////////////////////
                // Handle any changes
                if (bProceed == true)
                {
                    addedPluginsArray.Clear();
                    removedPluginsArray.Clear();

                    ComparePlugins(ref localAllowedPluginsArray, ref m_LocalAllowedPluginsArray, ref addedPluginsArray);
                    ComparePlugins(ref m_LocalAllowedPluginsArray, ref localAllowedPluginsArray, ref removedPluginsArray);

                    // The baseline moves forward only after a successful load.
                    m_LocalAllowedPluginsArray = localAllowedPluginsArray;
                }

                TraceTopics.PluginSocket.status("New Added Plugins: {}, New Removed Plugins: {}", 
                                                TraceArrayList(addedPluginsArray),
                                                TraceArrayList(removedPluginsArray));

                TraceTopics.PluginSocket.verbose("Return: {}", bProceed);
                return bProceed;
            }
        }

        /// <summary>
        /// Adds every entry of the first array that is missing from the second, without duplicates;
        /// matches are exact and case-sensitive, and an empty first array adds nothing.
        /// </summary>
        private void ComparePlugins(ref String[] SearchThroughPluginsArray, ref String[] CompareAgainstPluginsArray, ref ArrayList ChangedPluginsArray)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.ComparePlugins"))
            {
                TraceTopics.PluginSocket.status("Searching Plugins: {}, Comparing Plugins: {}", 
                                                string.Join(", ", SearchThroughPluginsArray),
                                                string.Join(", ", CompareAgainstPluginsArray));

                foreach (String SearchPlugin in SearchThroughPluginsArray)
                {
                    bool bPluginWasFound = false;

                    foreach (String ComparePlugin in CompareAgainstPluginsArray)
                    {
                        if (ComparePlugin == SearchPlugin)
                        {
                            bPluginWasFound = true;
                            break;
                        }
                    }

                    // Checked against entries already in the result, so a value repeated in the
                    // input is added only once.
                    if ((bPluginWasFound == false) && (ChangedPluginsArray.Contains(SearchPlugin) == false))
                    {
                        ChangedPluginsArray.Add(SearchPlugin);
                    }
                }

                TraceTopics.PluginSocket.status("Changed Plugins: {}", TraceArrayList(ChangedPluginsArray));
            }
        }

        public void UserSettingsFileChanged(String p_FileName)
        {
            // This isn't the file we are worried about... so ignore it
        }

        /// <summary>
        /// This function is called when the setting is changed on the IC Server.
        /// </summary>
        /// <param name="p_Names">The name of the setting.</param>
        /// <param name="p_Values">The new value of the setting.</param>
        public void UserSettingsValuesChanged(String[] p_Names, String[][] p_Values)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.UserSettingsValuesChanged"))
            {
                // Each matching name starts its own update, so a batch that changes all three
                // settings runs three updates.
                for (int i = 0; i < p_Names.Length; ++i)
                {
                    /////////////////////
                    // Log what has happened
                    if (String.Compare(p_Names[i], UserSettings.PLUGINS_ENABLED_LIST, true) == 0)
                    {
                        String sTemp = string.Join(", ", p_Values[i]);

                        TraceTopics.PluginSocket.note("Plugin enabled list has changed: {}", sTemp);

                        UpdatePlugins(true);
                    }
                    else if (String.Compare(p_Names[i], UserSettings.PLUGINS_ALLOW_CHANGES, true) == 0)
                    {
                        // The array is passed as the single format argument, so the log shows the
                        // array rather than its values.
                        TraceTopics.PluginSocket.note("Plugin lockdown has changed: {}", p_Values[i]);

                        UpdatePlugins(true);
                    }
                    else if (String.Compare(p_Names[i], UserSettings.PLUGINS_ALLOWED_LIST, true) == 0)
                    {
                        String sTemp = string.Join(", ", p_Values[i]);

                        TraceTopics.PluginSocket.note("Plugins allowed/disallowed have changed: {}", sTemp);

                        UpdatePlugins(true);
                    }
                }
            }
        }

        /// <summary>
        /// This function is used to find any new plugins that need initialized.
        /// It will go through the list of all plugins, find any
        /// that aren't already initialized, and initialize them.
        /// </summary>
        private void InitializeAnyNewEnabledPlugins()
        {
            // Picks every known plug-in that is not marked initialized, whether or not it is
            // enabled.
            using (TraceTopics.PluginSocket.scope("PluginPermissions.InitializeAnyNewEnabledPlugins"))
            {
                // Get the list of plugins
                PluginConfigurations configs = PluginManager.Instance().GetPluginConfigurations();

                // Get the list of plugins that aren't yet initialized
                PluginConfigurations configsToInitialize = new PluginConfigurations();
                foreach (PluginConfiguration configuration in configs)
                {
                    if (configuration.TransitionInitialized == false)
                    {
                        TraceTopics.PluginSocket.status("PluginPermissions: Candidate to initialize: plugin={}", configuration.Path);

                        configsToInitialize.Add(configuration);
                    }
                }

                // Initialize the new plugins
                if (configsToInitialize.Count > 0)
                {
                    // The format has two placeholders and only one value, so the plugin= part
                    // stays empty.
                    TraceTopics.PluginSocket.status("PluginPermissions: Attempting to initialize {} plugins: plugin={}", 
                                                    configsToInitialize.Count);

                    // A set is passed, so only these plug-ins are handled, not the whole list.
                    PluginIntialize init = new PluginIntialize(configsToInitialize);
                    init.Run();
                }
            }
        }


        /// <summary>
        /// Shuts down every known plug-in; exceptions are traced and thrown again to the caller.
        /// </summary>
        private void ShutdownPlugins(String contextString)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.ShutdownPlugins"))
            {
                try
                {
                    TraceTopics.PluginSocket.status("PluginPermissions shutting down transition plugins! Context={}", contextString);
                    PluginShutdown shutdownHandler = new PluginShutdown();
                    shutdownHandler.Run();
                }
                catch (Exception e)
                {
                    TraceTopics.PluginSocket.exception(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Called when we have a new connection, this will load and initialize the plugins
        /// from the IC Server.
        /// </summary>
        public void NewConn()
        {
           // The steps run in order: load, initialize, watch for settings, apply permissions, then
           // broadcast; a failed load or initialize is traced and the later steps still run.
           using (TraceTopics.PluginSocket.scope("PluginPermissions.NewConn"))
            {
                try
                {
                    try
                    {
                        // Load any plugins that have been downloaded in the meantime
                        TraceTopics.PluginSocket.status("Loading Plugins from SM on a new connection ...");
                        // Reloads so that plug-ins downloaded while offline are included before
                        // initialization.
                        PluginManager.Instance().ReloadPlugins();

                        // Initialize the plugins
                        TraceTopics.PluginSocket.status("Initializing Plugins from SM on a new connection ...");
                        m_PluginSocket.InitializePlugins();
                    }
                    catch (Exception e)
                    {
                        TraceTopics.PluginSocket.exception(e, "Permission NewConn fails - no plugins XML are available from IC Server!");
                    }

                    ////////////
                    // Subscribe for IC Server notifications
                    ConnManager.UserSettings.WatchUserSettingsChanges(this, true, false);

                    ///////////////////
                    // Update the plugins
                    UpdatePlugins(false);

                    //////////////
                    // Notify plugins that they are available
                    PluginManager.Instance().BroadCastPluginsAreAvailable();
                }
                catch (Exception e)
                {
                    TraceTopics.PluginSocket.exception(e, "Permission NewConn start up fails!");
                }
            }
        }

        /// <summary>
        /// Called when we lose our connection to the IC Server.
        /// </summary>
        public void ConnKilled()
        {
            // On a lost connection every plug-in is shut down; exceptions are traced and not
            // thrown on.
            using (TraceTopics.PluginSocket.scope("PluginPermissions.ConnKilled"))
            {
                try
                {
                    TraceTopics.PluginSocket.status("PluginPermissions Connection Killed...");

                    // Shut down the plugins
                    ShutdownPlugins("ConnKilled");
                }
                catch (Exception e)
                {
                    TraceTopics.PluginSocket.exception(e);
                }
            }
        }

        /// <summary>
        /// Called when we lose our IC Server connection for a brief amount of time.
        /// </summary>
        public void ConnDown()
        {
            /////////////////////////
            // We don't need to do anything here
        }

        /// <summary>
        /// Called when we reconnect to the IC Server.
        /// </summary>
        public void ConnUp()
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.ConnUp"))
            {
                // true: on reconnect, plug-ins that were disabled or disallowed while down are
                // shut down.
                UpdatePlugins(true);
            }
        }

        /// <summary>
        /// Delegate for argument pass since the plugin updates need to happen on the
        /// main thread and we don't always want to force them on a certain thread.
        /// </summary>
        /// <param name="bModifyLoadedPlugins">FALSE if the local plugin enabled list is the only thing that needs to be changed.</param>
        private delegate void UpdatePluginsDelegate(bool bModifyLoadedPlugins);

        /// <summary>
        /// Checks to see if we are connected to the IC Server, synchronizes the calling thread to the main thread,
        /// then executes the main plugin update function to update any newly allowed or disallowed plugins.
        /// *NOTE* this function can only be invoked if we were connected to the IC Server, otherwise it is possible
        /// that we could start the client with plugins that had already been disabled and they would never get disabled
        /// because this function would be invoked when we reconnected.
        /// </summary>
        /// <param name="bModifyLoadedPlugins">FALSE if the local plugin enabled list is the only thing that needs to be changed.</param>
        private void UpdatePlugins(bool bModifyLoadedPlugins)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.UpdatePlugins"))
            {
                // Exceptions are traced and not thrown on, because this runs from ConnManager and
                // settings callbacks.
                try
                {
                    // We can only check for plugin updates if we have a connection due to the fact that the plugins
                    //  could be disallowed through the Plugin polices within Server Manager, which can only be changed
                    //   while we have a connection.
                    if (IsItSafeToModifyPlugins() == true)
                    {
                        // Push this onto the Main thread
                        if (PrimeForm.Form.InvokeRequired)
                        {
                            // Posted with BeginInvoke, so the caller does not wait and the update
                            // runs later on the UI thread.
                            UpdatePluginsDelegate DelegatePluginUpdate = new UpdatePluginsDelegate(ExecutePluginUpdate);
                            PrimeForm.Form.BeginInvoke(DelegatePluginUpdate, new Object[] { bModifyLoadedPlugins } );
                        }
                        else
                        {
                            // Execute on our current thread
                            ExecutePluginUpdate(bModifyLoadedPlugins);
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.PluginSocket.exception(e, "Caught an exception when trying to update plugin permissions.");
                }
            }
        }

        /// <summary>
        /// This is the main plugin update function then will load the enabled plugins, allowed plugins
        /// and any plugins that need to be shut down.
        /// </summary>
        /// <param name="bModifyLoadedPlugins">FALSE if the local plugin enabled list is the only thing that needs to be changed.</param>
        private void ExecutePluginUpdate(bool bModifyLoadedPlugins)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.ExecutePluginUpdate"))
            {
                try
                {
                    // The added and removed lists come from the enabled compare; the allowed and
                    // disallowed lists come from the allowed compare.
                    ArrayList AddedPluginList = new ArrayList();
                    ArrayList RemovedPluginList = new ArrayList();
                    ArrayList AllowedPluginList = new ArrayList();
                    ArrayList DisallowedPluginList = new ArrayList();

                    // We want to load the settings no matter what.
                    // This function can be made without a connection to the IC Server.
                    LoadEnabledPluginSettings(ref AddedPluginList, ref RemovedPluginList);
                    LoadAllowedPluginSettings(ref AllowedPluginList, ref DisallowedPluginList);

                    // We need to update the local settings no matter what.
                    // This function can be made without a connection to the IC Server.
                    UpdateLocalPluginSettings(ref AddedPluginList, ref RemovedPluginList);

                    // Only when this is true are plug-ins shut down; new initializations below
                    // always run.
                    if (bModifyLoadedPlugins == true)
                    {
                        // We can only modify plugins when connected to the IC Server.
                        // We need to modify the allowed lists to change which plugins can be loaded since this is part of the user settings.
                        UpdateLoadedPlugins(ref AddedPluginList, ref RemovedPluginList, ref AllowedPluginList, ref DisallowedPluginList);
                    }

                    // Initialize any plugins that haven't been yet
                    InitializeAnyNewEnabledPlugins();
                }
                catch (Exception e)
                {
                    TraceTopics.PluginSocket.exception(e, "Caught an exception when trying to execute plugin permissions updates.");
                }
            }
        }

        /// <summary>
        /// This function is needed to add or remove user profile changes to specific plugin keys.
        /// </summary>
        /// <param name="addedPluginList">The list of newly allowed plugins.</param>
        /// <param name="removedPluginList">The list of newly disallowed plugins.</param>
        private void UpdateLocalPluginSettings(ref ArrayList addedPluginList, ref ArrayList removedPluginList)
        {
            // Removals are written before additions, so a name in both lists ends up true.
            foreach (String pluginName in removedPluginList)
            {
                // Key form: "Plugin." plus the group ID, e.g. group X gives "Plugin.X".
                LocalSettings.SetValue("Plugin." + pluginName, false);
            }

            foreach (string pluginName in addedPluginList)
            {
                LocalSettings.SetValue("Plugin." + pluginName, true);
            }
        }

        /// <summary>
        /// Uninitialized any plugins that have been disabled.
        /// </summary>
        /// <param name="newlyAddedPluginList">The list of newly enabled plugins.</param>
        /// <param name="newlyRemovedPluginList">The list of newly disabled plugins.</param>
        /// <param name="newlyAllowedPluginList">The list of newly allowed plugins.</param>
        /// <param name="newlyDisallowedPluginList">The list of newly disallowed plugins.</param>
        private void UpdateLoadedPlugins(ref ArrayList newlyAddedPluginList, ref ArrayList newlyRemovedPluginList, 
                                         ref ArrayList newlyAllowedPluginList, ref ArrayList newlyDisallowedPluginList)
        {
            using (TraceTopics.PluginSocket.scope("PluginPermissions.UpdateLoadedPlugins"))
            {
                // Read before ClearStoredPlugins, so the shutdown search uses the list as it was
                // before clearing.
                PluginConfigurations allKnownPlugins = null;
                PluginConfigurations pluginsToWorkOn = new PluginConfigurations();

                /////////////////////
                // Load the granular level plugin settings
                allKnownPlugins = PluginSocket.Impl.GetAllKnownPlugins();

                // Clear all loaded plugins so that we will get updated versions (if updates exist)
                m_PluginSocket.ClearStoredPlugins();

                // Get the currently selected plugins
                m_PluginSocket.GetUserSelectablePlugins();

                /////////////////////
                // Gather all that must be enabled (since the allow plug-ins are only meaningful if 
                // an IA imposed plugin list are not defined)
                foreach (String AllowedPlugin in newlyAllowedPluginList)
                {
                    // A newly allowed plug-in is counted as added only if it is also enabled now;
                    // the enabled list is fetched again for each such plug-in.
                    if (!newlyAddedPluginList.Contains(AllowedPlugin))
                    {
                        PluginConfigurations enabledPlugins = this.m_PluginSocket.GetEnabledPlugins();

                        foreach (PluginConfiguration pc in enabledPlugins)
                        {
                            if (pc.GroupID == AllowedPlugin)
                            {
                                // Added to the caller's list; this method does not read that list
                                // again afterwards.
                                newlyAddedPluginList.Add(AllowedPlugin);
                                break;
                            }
                        }
                    }
                }

                /////////////////////
                // Gather all plugins that have been disabled (and mark them for shutdown)
                foreach (PluginConfiguration pv in allKnownPlugins)
                {
                    // Each configuration is added once, even if its group appears in both the
                    // removed and the disallowed lists.
                    if ((newlyRemovedPluginList.Contains(pv.GroupID))
                        && (! pluginsToWorkOn.Contains(pv)))
                    {
                        pluginsToWorkOn.Add(pv);
                    }
                }

                //////////////////////
                // Gather all plugins that aren't allowed in their specialized list (and mark them for shutdown)
                foreach (PluginConfiguration pv in allKnownPlugins)
                {
                    if ((newlyDisallowedPluginList.Contains(pv.GroupID))
                        && (! pluginsToWorkOn.Contains(pv)))
                    {
                        pluginsToWorkOn.Add(pv);
                    }
                }
            
                // Processing
                if (pluginsToWorkOn.Count > 0)
                {
                    // PluginConfigurations does not override ToString, so the log shows the type
                    // name and not the plug-ins.
                    TraceTopics.PluginSocket.note("Attempting to shutdown the following _Plugins: {}", pluginsToWorkOn.ToString());

                    // Shutdown and dispose of disabled plugins
                    m_PluginSocket.ShutdownPlugins(pluginsToWorkOn);
                }
            }
        }

        /// <summary>
        /// This function is used to convert an ArrayList into a string that we
        /// can easily output to the trace log.
        /// </summary>
        /// <param name="array">The ArrayList to convert into a string.</param>
        /// <returns></returns>
        private static StringBuilder TraceArrayList(ArrayList array)
        {
            StringBuilder sTemp = new StringBuilder();

            // Every entry must be a string; anything else throws while casting.
            foreach (String s in array)
            {
                if (sTemp.Length != 0)
                {
                    sTemp.Append(", ");
                }

                sTemp.Append(s);
            }

            return sTemp;
        }

        /// <summary>
        /// This function is used to convert a string into a bool.  The difficulty is that the server returns "True" and 
        /// "False" for the return values and Convert does not support that.  Additionally, we will accept y/n, 1/0, and
        /// blank as valid return values.
        /// </summary>
        /// <param name="Value">The string to test before we convert.</param>
        /// <param name="OutputBool">The resulting bool type.</param>
        /// <returns>TRUE if the conversion was successful.</returns>
        private static bool ConvertStringToBool(String Value, out bool OutputBool)
        {
            // Checked without regard to case; "-1" also counts as true and an empty string as
            // false.
            bool bConversionSuccessful = true;

            // A null Value throws here, before the default case that checks for null is ever
            // reached.
            switch (Value.ToUpperInvariant())
            {
                case "YES":
                case "TRUE":
                case "1":
                case "-1":
                    OutputBool = true;
                    break;

                case "NO":
                case "FALSE":
                case "0":
                case "":
                    OutputBool = false;
                    break;

                default:
                    try
                    {
                        // Convert.ToBoolean accepts only true or false text, already handled
                        // above, so this almost always throws.
                        OutputBool = Convert.ToBoolean(Value);
                    }
                    catch (Exception)
                    {
                        // On failure the result is false and the method returns false, so the
                        // caller treats the settings load as failed.
                        OutputBool = false;
                        bConversionSuccessful = false;

                        if (Value != null)
                        {
                            TraceTopics.PluginSocket.error("Unable to convert the value of '{}' to a boolean.  Defaulting to false.", Value);
                        }
                        else
                        {
                            TraceTopics.PluginSocket.error("Unable to convert the value to a boolean because the value was null.  Defaulting to false.");
                        }
                    }
                    break;
            }

            return bConversionSuccessful;
        }

    }
}
