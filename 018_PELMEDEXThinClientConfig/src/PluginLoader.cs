using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using PELMEDEX.ThinClient.Plugins;
using System.IO;
using PELMEDEX.ThinClient.Config.DataHelper;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.Config
{
    /// <summary>
    /// Class to encapsulate the logic needed to load addin or plugin
    /// configuration pages (possibly implemented by partners)
    /// </summary>
    internal class PluginLoader
    {
        /// <summary>
        /// This is the initial parent to use when spawning message boxes.
        /// Once the settings manager initializes, it usually provides a new
        /// parent, which should be favored when spawning dialogs during
        /// APPLY/OK/CANCEL operations.
        /// </summary>
        private System.Windows.Forms.IWin32Window parent;

        /// <summary>
        /// Settings configuration reference provided by the settings manager.
        /// </summary>
        private ISettingConfiguration2 Config;

        /// <summary>
        /// A filter list is used to restrict what assemblies to load plugins
        /// from. If the list is null, then no filtering occurs.
        /// </summary>
        private StringCollection m_filterList = null;

        /// <summary>
        /// Set through the constructors and used to record the assembly being registered; it also
        /// decides whether the internal pages may load.
        /// </summary>
        private RegistrationManager m_regTracker = null;

        /// <summary>
        /// Instantiates and initializes an instance of a PluginLoader.
        /// </summary>
        /// <param name="ProgressWnd">Progress window; for graphical progress display</param>
        /// <param name="config">A ISettingsConfiguration StingObject
        /// passed in by the SettingManager.</param>
        /// <param name="w">parent window for error messages</param>
        /// <param name="Tracker">The registration tracker allows us to block the internal page registration and
        /// decide whether or not to wrap registrations in a try-catch block</param>
        public PluginLoader(
            Progress ProgressWnd,
            ISettingConfiguration2 config,
            IWin32Window w,
            RegistrationManager Tracker)
        {
            // This constructor loads every ConfigPlugIn without filtering: m_filterList stays
            // null, so each add-in passes the filter test.
            using(ScopeTrace scopetrace = TraceTopics.UserSettings.scope("PluginLoader.PluginLoader")) // scope begin/end
            {
                // Step 1: Remember the parent window handle for message boxes, and
                // the config parameter for calling the RegisterPages methods
                this.parent = w;
                // Config and the tracker must be set before AddConfigAddIn runs, because it reads
                // both.
                this.Config = config;
                this.m_regTracker = Tracker;

                // Step 2: Instantiate the internal add-in
                CInternalAddIn   obj = new CInternalAddIn();  

                // Step 3: Add the Addin to the Lists
                AddConfigAddIn(obj);
            
                // Step 4: Pull all AddIns that are our Type or hold our type
                ArrayList TempList 
                   = PluginManager.Instance().GetObjectsByType(typeof(ConfigPlugIn));

                // Step 5: For Each Assembly, Initialize them 
                foreach(object oPlugIns in TempList)
                {
                    // Step 5A: Call the Stub's RegisterPages function
                    AddConfigAddIn(oPlugIns);
                }
            }
        }

        /// <summary>
        /// Filtered constructor: only add-ins whose assembly path is in the requested plugin
        /// configurations are registered, and the internal add-in is not added explicitly. It is
        /// only picked up if PluginManager returns it.
        /// </summary>
        public PluginLoader(
            PluginConfigurations PluginsToLoad,
            ISettingConfiguration2 config,
            IWin32Window w,
            RegistrationManager Tracker)
        {
            using(ScopeTrace scopetrace = TraceTopics.UserSettings.scope("PluginLoader.PluginLoader")) // scope begin/end
            {
                // IMPLEMENTATION NOTES
                // --------------------
                //
                // Only plugins whose assemblies are named in the requested
                // plugin configurations get their pages registered. The
                // filtered list is kept so that other plugins can be
                // checked against it.



                // Step 1: Check for null values
                if (PluginsToLoad == null || PluginsToLoad.Count == 0)
                {
                    // Nothing in the config, just get out
                    return;
                }

                // Step 2: Remember the parent window handle for message boxes, and
                // the config parameter for calling the RegisterPages methods
                this.parent = w;
                // These fields are set only after the empty check; with no configurations the
                // loader keeps null Config and tracker and registers nothing.
                this.Config = config;
                this.m_regTracker = Tracker;

                // Step 3: Convert the plugin configurations into a local
                // m_filterList
                this.m_filterList = new StringCollection();
                // Configurations with a null or empty assembly list add nothing to the filter.
                foreach (PluginConfiguration objConfig in PluginsToLoad)
                {
                    if (objConfig.AssemblyList != null &&
                        objConfig.AssemblyList.Count > 0)
                    {
                        foreach(string strFilename in objConfig.AssemblyList)
                        {
                            // Builds the expanded directory plus file name, lower-cased so it can
                            // be compared with the lower-cased Location in AddConfigAddIn. For
                            // example, a path "%X%\Plugins" and an entry "sub\Foo.DLL" give
                            // "<expanded X>\plugins\foo.dll"; any directory in the entry is
                            // dropped.
                            m_filterList.Add(Path.Combine(
                                Environment.ExpandEnvironmentVariables(
                                    objConfig.Path), Path.GetFileName(strFilename)).ToLower());
                        }
                    }
                }

                // Step 4: Pull all AddIns that are our Type or hold our type
                ArrayList TempList 
                   = PluginManager.Instance().GetObjectsByType(typeof(ConfigPlugIn));

                // Step 5: For Each Assembly, Initialize them 
                foreach(object oPlugIns in TempList)
                {
                    // Step 5A: Call the Stub's RegisterPages function
                    AddConfigAddIn(oPlugIns);
                }
            }
        }

        /// <summary>
        /// Common code used to call RegisterPages on an add-in to the settings
        /// configuration manager
        /// </summary>
        /// <param name="configAddIn">The config AddIn to register</param>
        private void AddConfigAddIn(object configAddIn)
        {
            // Step 1: jump into a try/catch to handle whatever might happen
            // above.
            try
            {
                // A non-ConfigPlugIn object leaves AddConfig null; the next line then throws and
                // is reported by the catch like any failed registration.
                ConfigPlugIn AddConfig = configAddIn as ConfigPlugIn;

                // Step 2: Check whether the assembly passes the filter list
                // and whether internal registrations are wanted

                bool bLoadAssembly;
                string strAssemblyPath =
                    AddConfig.GetType().Assembly.Location.ToLower();

                if (m_filterList != null)
                {
                    // An exact, case-sensitive Contains on lower-cased full paths; an assembly
                    // loaded from another folder with the same file name does not match.
                    bLoadAssembly = m_filterList.Contains(strAssemblyPath);
                }
                else
                {
                    bLoadAssembly = true;
                }



                // When the tracker does not want internal registrations, pages from this assembly
                // (CInternalAddIn) are skipped. This line dereferences m_regTracker before the
                // null check below.
                if (bLoadAssembly && !this.m_regTracker.WantConfigDialogInternalRegistrations)
                {
                    bLoadAssembly = (string.Compare(strAssemblyPath, System.Reflection.Assembly.GetExecutingAssembly().Location.ToLower(), true) != 0);
                }

                if (bLoadAssembly)
                {
                    if (this.m_regTracker != null)
                    {
                        // Records the assembly being registered so the tracker can attribute the
                        // pages; it is cleared after the try block.
                        this.m_regTracker.RegisteringAssembly = strAssemblyPath;
                    }

                    ConfigPlugIn2 config2 = AddConfig as ConfigPlugIn2;
                    if (config2 != null)
                    {
                        // plugin supports 2.0 auto-exception handling.
                        config2.RegisterPluginConfig(this.Config,
                            this.m_regTracker.WantConfigDialogInternalRegistrations, true);
                    }
                    else
                    {
                        // plugin doesn't support 2.0, so it'll be invoked using the
                        // old mechanism.
                        AddConfig.RegisterPages(this.Config);
                    }
                }
            }
            catch (Exception e)
            {
                // The message names the add-in type and the exception text, so one failing add-in
                // is reported and the remaining add-ins still load.
                string strErrorMessage = string.Format(
                    Localization.LoadString("ERROR_EXCEPTION_DURING_PAGE_REGISTRATION"),
                    configAddIn.GetType().FullName,
                    e.Message);

                LocalizedMessageBox.Show(
                    this.parent, 
                    strErrorMessage,
                    SettingsMain.MessageBoxTitle);

                TraceTopics.UserSettings.exception(e, strErrorMessage);
            }


            // Runs after success or a caught failure so a stale path is not left on the tracker.
            this.m_regTracker.RegisteringAssembly = string.Empty;

        }

    } // end of class PluginLoader

}
