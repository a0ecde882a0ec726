namespace PELMEDEX.ThinClient.Plugins
{
    /// <summary>
    /// The singe public interface to Plugins.  This object wraps up a few very basic policy
    /// decisions for .NET Plugins while insulating the caller from needing to understand
    /// most of the *rather* full-featured AssemblyManager model.
    /// </summary>
    public class PluginSocket
    {
        /// <summary>
        /// Events from Impl are raised again here with this socket as the sender, so callers never
        /// see Impl.
        /// </summary>
        public delegate void PluginFailureEventHandler(object sender, PluginLoadFailureEventArgs e);
        public event PluginFailureEventHandler PluginFailureEvent;

        /// <summary>
        /// What is being wrapped up and hidden from the caller.
        /// </summary>
        internal Impl _Impl = new Impl();

        /// <summary>
        /// Default ctor
        /// </summary>
        public PluginSocket()
        {
            // Subscribed for the life of the socket; nothing here removes it.
            this._Impl.PluginFailureEvent +=
                new Impl.PluginFailureEventHandler(_impl_PluginFailureEvent);
        }

        #region Mid-level plug-in management
        
        /// <summary>
        /// We want to let the user (or some external process/object) determine
        /// a set of policy implementations.
        /// </summary>
        /// <returns>A collection of plug-ins that can be selected for inclusion</returns>
        public PluginConfigurations GetUserSelectablePlugins()
        {
            TraceTopics.PluginSocket.status("PluginSocket::GetUserSelectablePlugins");

            // GetAllKnownPlugins calls LoadPlugins first, so each query also runs a load.
            PluginConfigurations plugins = 
                Impl.GetValidAssemblies(Impl.GetAllKnownPlugins(), new SelectablePluginFilter());
            
            return plugins;
        }

        public void InitializePlugins()
        {
            TraceTopics.PluginSocket.status("PluginSocket::InitializePlugins");

            // A null set means every known plug-in is initialized.
            PluginIntialize initHandler = new PluginIntialize(null);
            // Runs on the calling thread and blocks until every plug-in has been handled.
            initHandler.Run();
        }


        /// <summary>
        /// Returns the full list of enabled plug-ins.  
        /// </summary>
        /// <returns></returns>
        public PluginConfigurations GetEnabledPlugins()
        {
            // Which plug-ins pass depends on EnabledPluginFilter, whose rules live there.
            PluginConfigurations plugins = 
                Impl.GetValidAssemblies(Impl.GetAllKnownPlugins(), new EnabledPluginFilter());
            return plugins;
        }
         
        
        /// <summary>
        /// Returns the subset of user selectable plugins marked as enabled.
        /// </summary>
        /// <returns></returns>
        public PluginConfigurations GetUserSelectedPlugins()
        {
            // Both filters are applied: selectable first, then enabled; the result is always a new
            // list.
            PluginConfigurations plugins =
                Impl.GetValidAssemblies(GetUserSelectablePlugins(), new EnabledPluginFilter());
            return plugins;
        }
        
        public void ClearStoredPlugins()
        {
            // The Impl method has no body, so this call changes nothing.
            Impl.ClearStoredPlugins();
        }
        #endregion

        #region Event handler passthru methods
        private void _impl_PluginFailureEvent(object sender, PluginLoadFailureEventArgs e)
        {
            // The handler is checked for null so that raising an event with no subscribers does
            // not throw.
            if (PluginFailureEvent != null)
            {
                PluginFailureEvent(this, e);
            }
        }
        private void si_PluginFailureEvent(object sender, PluginLoadFailureEventArgs e)
        {
            if (PluginFailureEvent != null)
            {
                PluginFailureEvent(this, e);
            }
        }
        #endregion

        #region ~~~low-level plug-in management
        /// <summary>
        /// Blocks until every plug-in in configs has been shut down.
        /// </summary>
        public void ShutdownPlugins(PluginConfigurations configs)
        {
            this.Transition(new PluginShutdown(configs));
        }
        
        public void InitializePlugins(PluginConfigurations configs)
        {
            this.Transition(new PluginIntialize(configs));
        }
        
        #endregion

        #region Job level plug-in management
        /// <summary>
        /// Shutdown all plug-ins we know about!
        /// <see cref="ATransitionHandler.Run"/>
        /// </summary>
        public void ShutdownPlugins()
        {
            // With no set, every plug-in the PluginManager knows of is shut down.
            this.Transition(new PluginShutdown());
        }
        #endregion

        #region Low-level coordination, should only be for internal calls!
        /// <summary>
        /// Runs the live Plugin transition; it's why we are here!
        /// </summary>
        /// <param name="transition"></param>
        private void Transition(ATransitionHandler transition)
        {
            // All transitions go through this method, on the calling thread.
            transition.Run();
        }
        #endregion

        /// <summary>
        /// This performs the actual/concrete collaboration with 
        /// the underlying AssemblyManager code, which caches, monitors,
        /// and otherwise organizes AssemblyManager plugin/DLL (others?) operations.
        /// </summary>
        internal class Impl
        {
            /// <summary>
            /// Raised by Impl; the socket passes it on with itself as the sender.
            /// </summary>
            public delegate void PluginFailureEventHandler(object sender, PluginLoadFailureEventArgs e);
            public event PluginFailureEventHandler PluginFailureEvent;

            /// <summary>
            /// Returns all known plug-ins
            /// </summary>
            /// <returns></returns>
            internal static PluginConfigurations GetAllKnownPlugins()
            {
                // Every call goes through PluginManager.LoadPlugins before the list is read.
                PluginManager pluginMgr = PluginManager.Instance();

                // Load plugins
                pluginMgr.LoadPlugins();

                // Grab plugins
                PluginConfigurations plugins = pluginMgr.GetPluginConfigurations();
                
                return plugins;
            }

            #region &&&mid-level __Active_plug-in_management__

            /// <summary>
            /// Returns all known plug-ins that are "valid", based on the given validator method
            /// </summary>
            /// <param name="plugins">Plugins filter out valid from invalid</param>
            /// <param name="validator">validation method</param>
            /// <returns>validated plug-ins</returns>
            public static PluginConfigurations GetValidAssemblies(PluginConfigurations plugins, APluginFilter validator)
            {
                // Builds a new list and leaves the input as it is; an empty input gives an empty
                // result.
                using (TraceTopics.PluginSocket.scope("AssemblyManager::GetValidAssemblies"))
                {
                    PluginConfigurations validatedPlugins = new PluginConfigurations();

                    foreach (PluginConfiguration pc in plugins)
                    {
                        // validator must not be null, and every entry is checked once, in order.
                        if (validator.Valid(pc))
                        {
                            validatedPlugins.Add(pc);
                        }
                    }

                    return validatedPlugins;
                }
            }
            #endregion
            #region &&&low-level plug-in management &&&
            public static void ClearStoredPlugins()
            {
            }

            #endregion
        }

        /// <summary>
        /// This allows one to register for a notification when 
        /// all plugins are loaded and initialized
        /// </summary>
        public delegate void PluginsLoadedDelegate(PluginConfigurations NewPlugins);

        
    }
}
