using System;
using System.IO;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.Reflection.InterfacePluginModel;


namespace PELMEDEX.ThinClient.AddIn
{
    /// <summary>
    /// Manages loading a list of AddIns.
    /// </summary>
    public class AddInLoader : IAddInLoader
    {
        private readonly IServiceProvider _ServiceProvider;
        private readonly PluginManager<IAddIn> _PluginManager;
        private readonly IAddInFinder _Finder;
        private readonly IApplicationConfiguration _AppConfig;

        /// <summary>
        /// Initializes a new instance of <see cref="AddInLoader"/>.
        /// </summary>
        /// <param name="serviceLocator">An instance of <see cref="IServiceLocator"/> used to resolve cached objects.</param>
        /// <param name="pluginManager">An instance of <see cref="PluginManager{T}"/> used to manage plugins.</param>
        /// <param name="finder">An instance of <see cref="IAddInFinder"/> used to find AddIns.</param>
        /// <param name="appConfig">An instance of <see cref="IApplicationConfiguration"/> used to determine the installation path.</param>
        public AddInLoader(IServiceLocator serviceLocator, PluginManager<IAddIn> pluginManager,
            IAddInFinder finder, IApplicationConfiguration appConfig)
        {
            // Guards only the arguments; the service provider is then resolved eagerly, so a
            // missing binding fails at construction rather than at Load.
            Guard.ArgumentNotNull(serviceLocator, "serviceLocator");
            Guard.ArgumentNotNull(pluginManager, "pluginManager");
            Guard.ArgumentNotNull(finder, "finder");
            Guard.ArgumentNotNull(appConfig, "appConfig");

            // The key "AddIn" matches the case-insensitive "addin" condition in CoreModule, which
            // picks the filtered AddInServiceProvider over the full locator.
            _ServiceProvider = serviceLocator.GetInstance<IServiceProvider>("AddIn");
            if (_ServiceProvider == null)
                throw new InvalidOperationException("No add-in specific service provider was found!");

            _PluginManager = pluginManager;
            _Finder = finder;
            _AppConfig = appConfig;
        }

        #region IAddInLoader Members

        /// <summary>
        /// Locates and loads all AddIns found on the system.
        /// </summary>
        public void Load()
        {
            string path = Path.Combine(_AppConfig.InstallDirectory, "AddIns");

            TraceTopics.Core.status("Looking for addins in {}", path);

            string[] foundAddIns = _Finder.Find(path);

            //Load them
            if (foundAddIns != null)
            {
                // FindPlugins is skipped when nothing was found, but Load still runs on any
                // plugins already held by the manager.
                if (foundAddIns.Length > 0)
                {
                    _PluginManager.FindPlugins(
                        foundAddIns,
                        (value, ex) =>
                        {
                            TraceTopics.AddIn.exception(ex, "Error loading AddIn '{}'. Continuing.", value);
                            // Returning true tells the plugin manager to keep going after one
                            // add-in fails to load.
                            return true;
                        }
                    );
                }
            }

            //Execute Load
            foreach (var plugin in _PluginManager.Plugins)
            {
                foreach (var addIn in plugin.Instances)
                {
                    var type = addIn.GetType();
                    try
                    {
                        TraceTopics.AddIn.status("Calling Load on AddIn {}", type);
                        // Each add-in is loaded in its own try so one throwing add-in cannot stop
                        // the rest.
                        addIn.Load(_ServiceProvider);
                        TraceTopics.AddIn.status("Load called on AddIn {}", type);
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.Core.exception(exc, "Error received while calling Load on AddIn {}", type);
                    }
                }
            }
        }

        /// <summary>
        /// Unloads all previously loaded AddIns.
        /// </summary>
        public void Unload()
        {
            //Execute Unload
            foreach (var plugin in _PluginManager.Plugins)
            {
                foreach (var addIn in plugin.Instances)
                {
                    var type = addIn.GetType();
                    try
                    {
                        TraceTopics.AddIn.status("Calling Unload on AddIn {}", type);
                        addIn.Unload();
                        TraceTopics.AddIn.status("Unload called on AddIn {}", type);
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.Core.exception(exc, "Error received while calling Unload on AddIn {}", type);
                    }
                }
            }

            //Close the plugin manager (want to allow AddIns to clean up the instances)
            _PluginManager.ClosePlugins();
        }

        #endregion
    }
}
