namespace PELMEDEX.ThinClient.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// This class represents configuration information for
    /// a single .NET Plugins.  This class wraps IdentityProxy
    /// and exposes most of the same properties.
    /// </summary>
    public class PluginConfiguration
    {
        /// <summary>
        /// The internal cached proxy
        /// </summary>
        private IdentityProxy _Proxy;

        /// <summary>
        /// Filled by SetProxy; calling it more than once adds an assembly name each time.
        /// </summary>
        private List<string> _AssemblyList = new List<string>();
        
        /// <summary>
        /// Default constructed
        /// </summary>
        public PluginConfiguration()
        {
        }

        /// <summary>
        /// This intializes the configuration with the plug-in proxy
        /// </summary>
        /// <param name="proxy"></param>
        internal void SetProxy(IdentityProxy proxy)
        {
            // Until this is set, every property gives an empty string or false.
            this._Proxy = proxy;
            // proxy must not be null; its AssemblyName is read here.
            _AssemblyList.Add(proxy.AssemblyName);
        }

        /// <summary>
        /// Key ID for grouped plugins
        /// </summary>
        public string GroupID
        {
            // The group ID is the key used in the enabled and allowed lists of the user settings.
            get
            {
                if (_Proxy != null)
                {
                    return _Proxy.KeyName;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// File system path to the .NET Assembly DLL
        /// </summary>
        public string Path
        {
            get
            {
                if (_Proxy != null)
                {
                    return _Proxy.AssemblyDll;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Plug-in itemized description
        /// </summary>
        public string Description
        {
            get
            {
                if (_Proxy != null)
                {
                    return _Proxy.LongDescription;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Plug-in friendly name
        /// </summary>
        public string Name
        {
            get
            {
                if (_Proxy != null)
                {
                    return _Proxy.Description;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Plug-in type - FALSE if the plug-in is optional or demand loadable
        /// </summary>
        public bool Required
        {
            get
            {
                if (_Proxy != null)
                {
                    return _Proxy.ShouldBeRequired;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns TRUE if the implementation provides a certain type.
        /// </summary>
        /// <param name="typeToHave"></param>
        /// <returns></returns>
        public bool HasType(Type typeToHave)
        {
            // A plug-in without a proxy never has a type.
            if (this._Proxy != null)
            {
                Type pluginType = this._Proxy.GetImplementedType(typeToHave);

                if (pluginType != null)
                {
                    TraceTopics.PluginSocket.status("Has - Plugin '{}' HAS type {}", Path, typeToHave.Name);
                  
                    return true;
                }
            }

            TraceTopics.PluginSocket.status("Has - Plugin '{}' DOES NOT HAVE type {}", Path, typeToHave.Name);

            return false;
        }

        /// <summary>
        /// Used as the key into the PluginManager's cache of transition objects.
        /// </summary>
        internal IdentityProxy Proxy
        {
            get { return this._Proxy; }
        }

        /// <summary>
        /// The state is stored on the proxy, so every configuration that shares that proxy sees the
        /// same value.
        /// </summary>
        public bool TransitionInitialized
        {
            get 
            {
                if (_Proxy != null)
                {
                    return _Proxy.TransitionInitialized;
                }
                else
                {
                    return false;
                }
            }
            // Writing has no effect while there is no proxy.
            set
            {
                if (_Proxy != null)
                {
                    _Proxy.TransitionInitialized = value;
                }
            }
        }

        /// <summary>
        /// True if this plugin is allowed to be enabled/disabled from the UI
        /// This is just the opposite of-- 'Required'. 
        /// </summary>
        public bool Selectable
        {
            // Follows Required: a plug-in with no proxy is not required, so it counts as
            // selectable.
            get 
            {
                if (this.Required) return false;
                else return true;
            }
        }

        /// <summary>
        /// This returns a list of all assemblies that will be found in this plug-in package 
        /// </summary>
        public ReadOnlyCollection<string> AssemblyList
        {
            // A read-only view of the live list, so later SetProxy calls show up in views taken
            // earlier.
            get
            {
                return _AssemblyList.AsReadOnly();                   
            }
        }

        /// <summary>
        /// Name is empty when there is no proxy.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

    }
}
