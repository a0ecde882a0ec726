/*
 * Discovers, loads and hands out plugin objects for the thin client. LoadPlugins merges a built-in
 * component list with one taken either from a local XML file or from the server connection. It
 * then loads each component's assembly asynchronously and wraps its IPluginIdentity class in an
 * IdentityProxy, kept in the singleton's _Proxies list. GetObjectsByType and the transition cache
 * later ask each proxy which concrete type it implements for a requested base type and create
 * instances, but only for proxies that are required or enabled locally. ReloadPlugins shuts
 * transition plugins down and rebuilds the proxy list, carrying TransitionInitialized flags across
 * by assembly name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Common.Utility;  (absent namespace; nothing is used from it)
using PELMEDEX.ThinClient.Desktop;

// ReSharper disable once CheckNamespace
namespace PELMEDEX.ThinClient.Plugins
{
    #region public methods

    /// <summary>
    /// Single shared instance, reached through Instance(); the private constructor blocks any other
    /// creation. LoadPlugins must run before GetObjectsByType, GetPluginConfigurations or the
    /// transition cache can find anything, since all of them walk _Proxies.
    /// </summary>
    public class PluginManager
    {
        /// <summary>
        /// Signature for subscribers that BroadCastPluginsAreAvailable tells the plugin list is
        /// ready; the EventArgs passed carries no data.
        /// </summary>
        public delegate void PluginAvailabilityEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Backing multicast delegate; BroadCastPluginsAreAvailable reads this field directly
        /// rather than going through the event.
        /// </summary>
        PluginAvailabilityEventHandler _PluginAvailabilityEvent;
        public event PluginAvailabilityEventHandler PluginAvailabilityEvent
        {
            // Synchronized on an instance accessor locks the PluginManager object itself, so
            // concurrent subscribe and unsubscribe calls cannot lose a handler while the delegate
            // is being recombined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _PluginAvailabilityEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _PluginAvailabilityEvent -= value; }
        }
        
        #region protected methods and events.

        /// <summary>
        /// Bare file name; MakeLocalPath places it in the client directory before it is read.
        /// </summary>
        private string _PluginConfigFile = "PluginConfigFile.xml";
        /// <summary>
        /// Set by LoadPlugins before any assembly is loaded, so a second call returns at once; only
        /// ReloadPlugins clears it.
        /// </summary>
        private bool _PluginsLoaded = false;

        /// <summary>
        /// Key names listed in the local config file, which IsSpecial treats as enabled. Rebuilt
        /// empty on every LoadPlugins and left empty when the list comes from the server.
        /// </summary>
        private List<string> _PluginConfig_Items = new List<string>(); // from optional xml file.
        /// <summary>
        /// Merged component list: built-in entries first, then only the new ones from the file or
        /// server.
        /// </summary>
        private PluginComponentsXML _ComponentsXML = new PluginComponentsXML();

        /// <summary>
        /// LoadPlugins overwrites this from LocalSettings on every load, so a value set through
        /// UsePluginConfigFile lasts only until the next load; IsSpecial reads it afterward.
        /// </summary>
        private bool _UsePluginConfigFile = false;

        /// <summary>
        /// One proxy per successfully created identity class. LoadAssembly fills it concurrently
        /// under lock (_Proxies), so entries appear in completion order rather than component list
        /// order.
        /// </summary>
        private List<IdentityProxy> _Proxies = new List<IdentityProxy>();

        /// <summary>
        /// Transition objects keyed by proxy AssemblyName, so proxies from the same DLL share one
        /// entry; GetCachedTransitionObject fills it and PopCachedTransitionObject removes entries
        /// one at a time.
        /// </summary>
        private Dictionary<string, APluginTransition> _CachedTransitionObjects = new Dictionary<string, APluginTransition>();

        #endregion

        #region Singleton Pattern

        static PluginManager _Manager = null;
        /// <summary>
        /// Guards only the creation of the singleton in Instance().
        /// </summary>
        static readonly object _SyncRoot = new object();

        #region Constructor - don't want anyone else trying to instantiate this.

        private PluginManager()
        {
        }

        #endregion

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both passed the outer test from each creating a
        /// manager.
        /// </summary>
        public static PluginManager Instance()
        {
            if (_Manager == null)
            {
                // Multi-threaded protected.
                lock (_SyncRoot)
                {
                    if (_Manager == null)
                    {
                        _Manager = new PluginManager();
                    }
                } // lock
            } // if
            return _Manager;
        }

        #endregion Singleton Pattern

        public bool UsePluginConfigFile
        {
            get
            {
                return _UsePluginConfigFile;
            }
            set
            {
                _UsePluginConfigFile = value;
            }
        }

        #region XML file accessors

        /// <summary>
        /// Asks the server connection for the plugin XML. Returns an empty string when ConnManager
        /// reports no connection, and null when the request throws (the exception is only logged).
        /// Otherwise it returns PluginsXML as left by GetPluginsXML. LoadPlugins treats null and
        /// empty alike.
        /// </summary>
        string GetXMLStringFromSM()
        {
            string retString = null;
            using (TraceTopics.PluginSocket.scope("PluginManager.GetXMLStringFromSM"))
            {
                try
                {
                    if (!ConnManager.Up)
                    {
                        TraceTopics.PluginSocket.status("No connection is available, unable to retrieve XML from Session Manager");
                        return "";
                    }
                    TraceTopics.PluginSocket.status("Getting XML from session manager");
                    var pi = new PluginInfo(ConnManager.IceLibSession);
                    pi.GetPluginsXML();
                    retString = pi.PluginsXML;
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                }
            } // ScopeTrace
            return retString;
        }

        #endregion

        /// <summary>
        /// Builds _ComponentsXML and _Proxies once. The steps are: read the built-in list from
        /// resources, read extra components from the local file or the server as the
        /// UsePluginConfigFile setting decides, merge, mark loaded, then load every component's
        /// assembly asynchronously and wait. A failing component is logged and skipped; anything
        /// else is logged and rethrown.
        /// </summary>
        public void LoadPlugins()
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.LoadPlugins"))
            {
                try
                {
                    #region Initial Validations
                    // Guards against a second load; ReloadPlugins resets the flag and clears
                    // _Proxies before calling in again.
                    if (_PluginsLoaded)
                    {
                        TraceTopics.PluginSocket.status("Plugins are already loaded. Count={}", _Proxies.Count);
                        return;
                    }
                    #endregion

                    #region Start by loading the default plug-in config file.
                    string builtInXML = "";
                    // A missing or failing built-in resource is only logged, and builtInXML keeps
                    // its initial value, so loading continues with the external list.
                    try
                    {
                        builtInXML = Resource.builtinPlugins;
                        TraceTopics.PluginSocket.status("builtInXML (release):\n", builtInXML);
                    }
                    catch (Exception x)
                    {
                        TraceTopics.PluginSocket.exception(x, "no built in XML available ");
                    }

                    PluginComponentsXML buildPCX = PluginComponentsXML.LoadXMLString(builtInXML);

                    #endregion

                    PluginComponentsXML morePlugins = null; // we can load this up.

                    // The local setting decides the source again on every load; when it is absent
                    // the server list is used.
                    _UsePluginConfigFile = LocalSettings.GetConfigValue("UsePluginConfigFile", false);
                    // Reset here so that key names from an earlier load in file mode do not keep
                    // making plugins special after a switch to server mode.
                    _PluginConfig_Items = new List<string>();
                    if (_UsePluginConfigFile)
                    {
                        TraceTopics.PluginSocket.status("Loading by local file - '{}'", _PluginConfigFile);
                        // Components in the local file are merged into the list and also
                        // remembered by key name, so IsSpecial enables them.
                        morePlugins = PluginComponentsXML.LoadXMLFile(MakeLocalPath(_PluginConfigFile));
                        if (morePlugins != null)
                        {
                            foreach (PluginComponentsXML.Component c in morePlugins.Components)
                            {
                                TraceTopics.PluginSocket.status("This plugin is special: {}", c.KeyName);
                                _PluginConfig_Items.Add(c.KeyName);
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.PluginSocket.status("Loading by SM component list request");
                        string xml = GetXMLStringFromSM();
                        // Null (the request failed) and empty (no connection) both fall through,
                        // leaving only the built-in list.
                        if (xml != null && xml.Length > 0)
                        {
                            TraceTopics.PluginSocket.status("Parsing XML string from SM: {}", xml);
                            morePlugins = PluginComponentsXML.LoadXMLString(xml);
                            // load the more plugins object.
                        }
                        else
                        {
                            TraceTopics.PluginSocket.status("No plugin XML from SM available. Drat!");
                        }
                    }

                    // The built-in list becomes the base, so its entries win every conflict in the
                    // merge below.
                    _ComponentsXML = buildPCX;

                    if (morePlugins != null && morePlugins.Components.Count > 0)
                    {
                        TraceTopics.PluginSocket.status("Merging morePlugins with builtin plugins");
                        foreach (var c in morePlugins.Components)
                        {
                            // A component is a duplicate when either its KeyName or its
                            // IdentityType matches an entry already present, ignoring case.
                            // Example: the built-in list has KeyName Chat with IdentityType
                            // A.ChatId, and an incoming chat with type B.Other is dropped on the
                            // key name. Accepted entries join the same list, so a second match
                            // within morePlugins is dropped too.
                            PluginComponentsXML.Component exists = _ComponentsXML.Components.Find((PluginComponentsXML.Component c2) => string.Compare(c.KeyName, c2.KeyName, true) == 0 || string.Compare(c.IdentityType, c2.IdentityType, true) == 0);
                            if (exists == null)
                            {
                                _ComponentsXML.Components.Add(c);
                            }
                            else
                            {
                                TraceTopics.PluginSocket.status("Ignoring duplicate component - {}", c.ToString());
                            }
                        }
                    }

                    // Set before the assemblies are loaded and before the empty check, so an empty
                    // or partly failing load still counts as done.
                    _PluginsLoaded = true;

                    // With nothing to load the method returns before creating the helper; after a
                    // reload _Proxies then stays empty.
                    if (_ComponentsXML.Components.Count < 1) return;

                    // Each component's LoadAssembly runs through the delegate's BeginInvoke, with
                    // one async state per task from the helper; LoadAssembly_Callback reports each
                    // task as completed back to that state.
                    ConcurrentTaskHelper<LoadAssembly_Delegate> helper = new ConcurrentTaskHelper<LoadAssembly_Delegate>();
                    foreach (var c in _ComponentsXML.Components)
                    {
                        try
                        {
                            // A failure to start one task is logged and the loop goes on with the
                            // next component.
                            var state = helper.CreateAsyncState(LoadAssembly);
                            state.State.BeginInvoke(c, LoadAssembly_Callback, state);
                        }
                        catch(Exception x)
                        {
                            TraceTopics.PluginSocket.exception(x, "Trouble loading plug-in {}", c._KeyName);
                        }
                    }
                    // Cleared only after every task has been started and before the wait, and the
                    // helper is disposed only after the wait returns.
                    helper.Configuring = false;
                    helper.WaitForAllTasksToComplete();
                    helper.Dispose();
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                    throw;
                }
            } // end ScopeTrace

        }

        /// <summary>
        /// Completion callback for each asynchronous LoadAssembly. EndInvoke finishes the delegate
        /// call and surfaces any exception it threw. The finally block makes sure
        /// NotifyTaskCompleted runs even then, so the helper is still told the task is done.
        /// </summary>
        private void LoadAssembly_Callback(IAsyncResult ar)
        {
            var state = ar.AsyncState as ConcurrentTaskAsyncState<LoadAssembly_Delegate>;
            try
            {
                state.State.EndInvoke(ar);
            }
            finally
            {
                state.NotifyTaskCompleted();
            }
        }

        /// <summary>
        /// Rebuilds the plugin list from scratch. It shuts transition plugins down, remembers which
        /// assemblies' proxies still report TransitionInitialized, clears _Proxies and reruns
        /// LoadPlugins. It then sets the flag again on new proxies with the same AssemblyName.
        /// Example: if proxy Chat kept the flag after shutdown, the new Chat proxy gets it back;
        /// names missing after the reload are dropped.
        /// </summary>
        internal void ReloadPlugins()
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.ReloadPlugins"))
            {
                try
                {
                    // Shutdown all plugins before killing the world.
                    ShutdownPlugins();

                    // Matching is by AssemblyName, the file name without extension, because the
                    // old proxy objects are discarded.
                    List<string> TransitionInitializedList = new List<string>();
                    foreach(var item in _Proxies)
                    {
                        if (item.TransitionInitialized)
                        {
                            TraceTopics.PluginSocket.warning("Proxy was not shutdown for assembly={}. Preserving TransitionInitialized state.", item.AssemblyName);
                            TransitionInitializedList.Add(item.AssemblyName);
                        }
                    }

                    // Both steps are needed: without clearing the flag LoadPlugins returns at
                    // once, and without clearing the list the new proxies would be appended to the
                    // old ones.
                    _PluginsLoaded = false; // force a reload..
                    _Proxies.Clear();
                    LoadPlugins();

                    // restore the old state. 
                    if (TransitionInitializedList.Count > 0)
                    {
                        TraceTopics.PluginSocket.status("Recovering TransitionInitialized state for proxied {} objects...", TransitionInitializedList.Count);
                        if (_Proxies != null )
                        {
                            foreach(var item in _Proxies)
                            {
                                if (TransitionInitializedList.Contains(item.AssemblyName))
                                {
                                    item.TransitionInitialized = true; 
                                }
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                    throw;
                }
            } // end ScopeTrace
        }

        /// <summary>
        /// Raises PluginAvailabilityEvent to all subscribers. The delegate is copied to a local
        /// first, so an unsubscribe on another thread between the null test and the call cannot
        /// leave a null to invoke. A handler that throws stops the handlers after it; the exception
        /// is logged and rethrown to the caller.
        /// </summary>
        internal void BroadCastPluginsAreAvailable()
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.BroadCastPluginsAreAvailable"))
            {
                try
                {
                    TraceTopics.PluginSocket.status("Telling others that the plugin list is available");
                    PluginAvailabilityEventHandler temp = _PluginAvailabilityEvent;
                    if (temp != null) temp(this, new EventArgs());
                    else
                    {
                        TraceTopics.PluginSocket.status("No one to tell.");
                    }

                }
                catch(Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                    throw;
                }
            }
        }

        /// <summary>
        /// Signature used to run LoadAssembly asynchronously through BeginInvoke.
        /// </summary>
        delegate void LoadAssembly_Delegate(PluginComponentsXML.Component pic);

        /// <summary>
        /// Runs on a worker thread for one component. It loads the component's DLL and finds
        /// IdentityType in it; if that is a class implementing IPluginIdentity, it creates the
        /// class and adds an IdentityProxy to _Proxies. Any failure, including a missing type, is
        /// logged under the component's key name and swallowed, so other components still load.
        /// </summary>
        private void LoadAssembly(PluginComponentsXML.Component pic)
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.LoadAssembly"))
            {
                try
                {
                    Type staticType = typeof(IPluginIdentity);
                    TraceTopics.PluginSocket.status("Loading assembly - {}", pic.AssemblyDll);
                    Assembly a = LoadProxyAssembly(pic.AssemblyDll);

                    if (a != null)
                    {
                        // throwOnError true makes a missing type throw instead of returning null,
                        // which the catch below logs; ignoreCase true lets the casing in the XML
                        // differ from the real type name.
                        Type ident = a.GetType(pic.IdentityType, true, true);
                        if (ident.IsClass)
                        {
                            // The interface is looked up by full name, so the class must implement
                            // the IPluginIdentity type, either directly or through
                            // APluginIdentity.
                            Type ifce = ident.GetInterface(staticType.FullName);
                            if (ifce != null)
                            {
                                //////////////////////////////////////////////////////
                                // THIS IS OUR SPECIAL TYPE
                                object o = a.CreateInstance(ident.FullName);
                                // CreateInstance returns null when the name is not found; such a
                                // component is skipped without a log line.
                                if (o != null)
                                {
                                    IdentityProxy idproxy = new IdentityProxy(o, pic.AssemblyDll, ident.FullName);
                                    // The lock is needed because many LoadAssembly calls run at
                                    // once, and List<T> does not support concurrent Add.
                                    lock (_Proxies)
                                    {
                                        _Proxies.Add(idproxy);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.PluginSocket.status("Unable to load assembly - {} (Ignoring it)", pic.AssemblyDll);
                    }
                }
                catch (ReflectionTypeLoadException x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", pic.KeyName);
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", pic.KeyName);
                }
            } // end ScopeTrace
        }

        /// <summary>
        /// Resolves the DLL name against the client directory and loads it with Assembly.LoadFrom.
        /// Returns null when the file does not exist or loading throws; each failure kind is
        /// logged, and FileNotFoundException only as a warning. LoadAndCreateObject calls this
        /// again for assemblies LoadAssembly already loaded, and LoadFrom with the same path
        /// returns the assembly already loaded.
        /// </summary>
        private Assembly LoadProxyAssembly(string assemblyDllFileName)
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.LoadProxyAssembly"))
            {
                try
                {
                    string fName = MakeLocalPath(assemblyDllFileName);
                    TraceTopics.PluginSocket.status("Loading assembly from this path: {}", fName);
                    Assembly a = null;
                    // Checking for the file first turns the not-installed case into a null result
                    // with a warning instead of an exception.
                    if (File.Exists(fName))
                    {
                        a = Assembly.LoadFrom(fName);
                    }
                    if (a == null)
                    {
                        TraceTopics.PluginSocket.warning("Unable to load DLL {} from this intended location: ", fName);
                    }
                    return a;
                }
                catch (FileNotFoundException x)
                {
                    TraceTopics.PluginSocket.warning("Unable to find assemby DLL {}. This is usually OK if the DLL wasn't elected to be installed.\nFileNotFoundException message: {}", assemblyDllFileName, x.Message);
                }
                catch (ReflectionTypeLoadException x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", assemblyDllFileName);
                }
                catch (FileLoadException x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", assemblyDllFileName);
                }
                catch (BadImageFormatException x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", assemblyDllFileName);
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", assemblyDllFileName);
                }

                return null;
            } // end ScopeTrace

        }

        /// <summary>
        /// Joins fileName to the directory from ProcessInfo.GetInteractionClientDirectory. Example:
        /// directory D and Chat.dll give D\Chat.dll. If fileName is already rooted, Path.Combine
        /// returns it unchanged. Failures are logged and rethrown, and LoadProxyAssembly's catch
        /// turns them into null.
        /// </summary>
        string MakeLocalPath(string fileName)
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.MakeLocalPath"))
            {
                try
                {
                    // Logs the running executable path beside the install directory for comparison
                    // only; the path is built from the install directory.
                    TraceTopics.PluginSocket.verbose("Exe Path={} versus Installed Path={}", System.Windows.Forms.Application.ExecutablePath, PELMEDEX.ThinClient.Common.ProcessInfo.GetInteractionClientDirectory());

                    string executingPath = PELMEDEX.ThinClient.Common.ProcessInfo.GetInteractionClientDirectory();

                    return System.IO.Path.Combine(executingPath, fileName);
                }
                catch(Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                    throw;
                }
            } // end ScopeTrace

        }

        #endregion

        /// <summary>
        /// Returns a new instance of the implementing type from every enabled proxy that supports
        /// typeOfObject, in _Proxies order. Each call creates fresh objects, and nothing is cached
        /// here. Example: of three proxies, one is required and implements the type, one is
        /// disabled, and one returns null from GetImplementedType; the result then holds one
        /// element. An empty list means no enabled proxy supported the type.
        /// </summary>
        public ArrayList GetObjectsByType(Type typeOfObject)
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.GetObjectsByType"))
            {
                try
                {
                    TraceTopics.PluginSocket.status("Getting type '{}'", typeOfObject.FullName);

                    ArrayList outcome = new ArrayList();
                    foreach(var proxy in _Proxies)
                    {
                        object o = LoadAndCreateObject(typeOfObject, proxy);
                        if (o != null)
                        {
                            outcome.Add(o);
                        }
                    }
                    TraceTopics.PluginSocket.status("Found {} of this type '{}'", outcome.Count, typeOfObject.FullName);
                    return outcome;
                }
                catch(Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                    throw;
                }

            } // end ScopeTrace
        }

        #region Special stuff

        /// <summary>
        /// A key name is special only in config-file mode and only if the local file listed it. The
        /// match uses List.IndexOf, so it is case-sensitive, unlike the merge in LoadPlugins. In
        /// server mode the result is always false.
        /// </summary>
        private bool IsSpecial(string keyName)
        {
            if (_UsePluginConfigFile && (_PluginConfig_Items != null))
            {
                int idx = _PluginConfig_Items.IndexOf(keyName);
                if (idx < 0) return false;  // not special, anyway, even if the number is > 0
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region transition cache routines
        /// <summary>
        /// Returns the single transition object for the proxy's assembly, creating and caching it
        /// on first use. Creation goes through LoadAndCreateObject, so the proxy must be enabled
        /// and its identity must report a type for APluginTransition. Null is returned without
        /// caching when creation fails, so a later call tries again; exceptions are logged and
        /// swallowed.
        /// </summary>
        internal APluginTransition GetCachedTransitionObject(IdentityProxy proxy)
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.GetCachedTransitionObject"))
            {
                try
                {
                    APluginTransition outcome = null;
                    // Lookup and creation share one lock, so two threads cannot create two objects
                    // for the same assembly.
                    lock (_CachedTransitionObjects)
                    {
                        if (_CachedTransitionObjects.TryGetValue(proxy.AssemblyName, out outcome))
                        {
                            TraceTopics.PluginSocket.status("Returned cached transition object for: {} --> {}", proxy.AssemblyName, outcome.ToString());
                            return outcome;
                        }

                        // Nothing in the cache, let's try to create it. 
                        TraceTopics.PluginSocket.status("Creating APluginTransition object for: {}", proxy.AssemblyName);
                        // This runs while the cache lock is held, so plugin constructors run under
                        // it and creation for other assemblies waits meanwhile.
                        outcome = LoadAndCreateObject(typeof(APluginTransition), proxy) as APluginTransition;
                        if (outcome != null)
                        {
                            _CachedTransitionObjects.Add(proxy.AssemblyName, outcome);
                            return outcome;
                        }
                        TraceTopics.PluginSocket.status("APluginTransition ITEM COULD NOT BE CREATED, (probably not supported), returning null for assembly name: ", proxy.AssemblyName);
                    }
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                }
                return null;
            } // end ScopeTrace
        }

        /// <summary>
        /// Removes and returns the cached transition object for the proxy's assembly, or returns
        /// null when none is cached. After a pop, the next GetCachedTransitionObject creates a new
        /// object.
        /// </summary>
        internal APluginTransition PopCachedTransitionObject(IdentityProxy proxy)
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.PopCachedTransitionObject"))
            {
                try
                {
                    APluginTransition outcome = null;
                    lock (_CachedTransitionObjects)
                    {
                        if (_CachedTransitionObjects.TryGetValue(proxy.AssemblyName, out outcome))
                        {
                            TraceTopics.PluginSocket.status("Clearing cached transition object for: {} --> {}", proxy.AssemblyName, outcome.ToString());
                            _CachedTransitionObjects.Remove(proxy.AssemblyName);
                            return outcome;
                        }
                        // Nothing in the cache to pop. We need to simply return null;
                        TraceTopics.PluginSocket.status("Transition item could not be FOUND, nothing to pop from the cache: ", proxy.AssemblyName);
                    }
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                }
                return null;
            } // end ScopeTrace
        }

        #endregion transition cache routines

        /// <summary>
        /// Core gate for creating plugin objects. The proxy must be valid and enabled: required by
        /// its identity, turned on by a local setting, or listed in the local config file. The
        /// identity then names the concrete type for typeofObject. Its DLL is loaded again and the
        /// type is created by full name through Assembly.CreateInstance, which needs a public
        /// parameterless constructor. Any failed step, including an identity that supports no such
        /// type, yields null.
        /// </summary>
        private object LoadAndCreateObject(Type typeofObject, IdentityProxy proxy)
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.LoadAndCreateObject"))
            {
                try
                {
                    if (!proxy.IsValid)
                    {
                        TraceTopics.PluginSocket.status("Skipping invalid proxy: {}", proxy.AssemblyName);
                        return null;
                    }

                    // The setting name is Plugin. followed by KeyName, for example Plugin.Chat. It
                    // is read on every call, so a change takes effect on the next request without
                    // a reload.
                    bool specialPlugin = LocalSettings.GetValue("Plugin." + proxy.KeyName, false);
                    if (proxy.ShouldBeRequired || specialPlugin || IsSpecial(proxy.KeyName))
                    {
                        TraceTopics.PluginSocket.status("Looking at assembly: {}", proxy.KeyName);
                        Type objectType = proxy.GetImplementedType(typeofObject);
                        // When the identity returns null this branch ends, and the method falls
                        // through to return null without a log line.
                        if (objectType != null)
                        {
                            TraceTopics.PluginSocket.status("This one is a Keeper! - loading assembly: {}", proxy.AssemblyDll);

                            Assembly outcome = LoadProxyAssembly(proxy.AssemblyDll);
                            if (outcome != null)
                            {
                                object o = outcome.CreateInstance(objectType.FullName);
                                // CreateInstance returns null when that type name is not in the
                                // assembly; the null is logged and passed on.
                                if (o == null)
                                {
                                    TraceTopics.PluginSocket.error("Odd! - type {} unable to created for assembly {}", objectType.FullName, proxy.AssemblyName);
                                }
                                return o;
                            }
                            else
                            {
                                TraceTopics.PluginSocket.status("Unable to load assembly - {}", proxy.AssemblyDll);
                                return null;
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.PluginSocket.status("Skipping proxy (needs to be required or enabled): {} : required={} : enabled={}", proxy.AssemblyName, proxy.ShouldBeRequired, specialPlugin);
                    }
                }
                catch (ReflectionTypeLoadException x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", proxy.AssemblyName);
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x, "{}", proxy.AssemblyName);
                }
                return null;
            } // end ScopeTrace


        }

        // Stop the transition plugins (if any were loaded and transitioned)
        private void ShutdownPlugins()
        {
            // PluginShutdown does the work. Any exception is logged and rethrown, which also stops
            // ReloadPlugins before the proxy list is touched.
            using (TraceTopics.PluginSocket.scope("PluginManager.ShutdownPlugins"))
            {
                try
                {
                    TraceTopics.PluginSocket.status("PluginManager shutting down transition plugins!");
                    var ps = new PluginShutdown();
                    ps.Run();
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                    throw;
                }
            } // end ScopeTrace
        }

        /// <summary>
        /// Wraps each proxy, valid or not, in a PluginConfiguration through SetProxy and returns
        /// them in _Proxies order. The result is empty while no proxies have been added.
        /// </summary>
        internal PluginConfigurations GetPluginConfigurations()
        {
            using (TraceTopics.PluginSocket.scope("PluginManager.GetPluginConfigurations"))
            {
                try
                {
                    var outcome = new PluginConfigurations();
                    if (_Proxies != null)
                    {
                        foreach (var i in _Proxies)
                        {
                            var pc = new PluginConfiguration();
                            pc.SetProxy(i);
                            outcome.Add(pc);
                        }
                    }
                    TraceTopics.PluginSocket.status("Found {} plugin configurations", outcome.Count);
                    return outcome;
                }
                catch (Exception x)
                {
                    TraceTopics.PluginSocket.exception(x);
                    throw;
                }

            } // end ScopeTrace
        }
    }

    #region helper classes and events.
    /// <summary>
    /// Wraps one plugin identity object and reads its values once, through reflection, at
    /// construction, so later changes inside the identity are not seen. Members are looked up by
    /// name on the object's runtime type. IsValid is true only when the object implements
    /// IPluginIdentity. An invalid proxy keeps its placeholder strings, and LoadAndCreateObject and
    /// GetImplementedType skip it.
    /// </summary>
    public class IdentityProxy
    {
        object _IdentityInterface;
        /// <summary>
        /// Placeholder kept when the identity lacks the method or the object is invalid.
        /// </summary>
        string _KeyName = "<unitialized data>";
        string _Description = "<unitialized data>";

        string _LongDescription = "<unitialized data>";
        bool _ShouldBeRequired;
        string _AssemblyDll = "<unitialized data>";
        string _AssemblyName = "<unitialized data>";
        string _IdentityType = "<unitialized data>";
        List<string> _Licenses = new List<string>();
        bool _IsValid;
        /// <summary>
        /// Never read from the identity; it is set from outside, for example when ReloadPlugins
        /// restores it.
        /// </summary>
        bool _TransitionInitialized;

        /// <summary>
        /// Private so that every proxy is built through the constructor that reads an identity
        /// object.
        /// </summary>
        private IdentityProxy()
        {
            // this is the wrong way to call this
        }

        public override string ToString()
        {
            return string.Format("KeyName={0},AssemblyName={1}", _KeyName, _AssemblyName);
        }

        /// <summary>
        /// objIdentity must not be null, since GetType is called on it. AssemblyName is the DLL
        /// file name without extension, so Plugins\Chat.dll gives Chat; it is the key for the
        /// transition cache and for ReloadPlugins.
        /// </summary>
        public IdentityProxy(object objIdentity, string assemblyDll, string identityType)
        {
            _IsValid = false;
            _AssemblyDll = assemblyDll;
            _IdentityType = identityType;
            _AssemblyName = System.IO.Path.GetFileNameWithoutExtension(_AssemblyDll);

            Type staticType = typeof(IPluginIdentity);
            if (objIdentity.GetType().GetInterface(staticType.FullName) != null)
            {
                _IdentityInterface = objIdentity;
                // GetMethod by name throws AmbiguousMatchException when the type has overloads of
                // that name; the exception leaves the constructor and LoadAssembly logs it.
                // Convert.ToString of a null result gives an empty string.
                MethodInfo mi = null;

                // Get Non-overloaded attributes and methods.
                mi = objIdentity.GetType().GetMethod("GetKeyName");
                if (mi != null) _KeyName = Convert.ToString(mi.Invoke(_IdentityInterface, new object[] { }));
                mi = objIdentity.GetType().GetMethod("GetDescription");
                if (mi != null) _Description = Convert.ToString(mi.Invoke(_IdentityInterface, new object[] { }));
                mi = objIdentity.GetType().GetMethod("GetLongDescription");
                if (mi != null) _LongDescription = Convert.ToString(mi.Invoke(_IdentityInterface, new object[] { }));
                mi = objIdentity.GetType().GetMethod("ShouldBeRequired");
                // Convert.ToBoolean of a null result is false, so a null answer counts as
                // optional.
                if (mi != null) _ShouldBeRequired = Convert.ToBoolean(mi.Invoke(_IdentityInterface, new object[] { }));

                mi = objIdentity.GetType().GetMethod("GetLicenses");
                if (mi != null)
                {
                    // The list is rebuilt from the identity's answer; a result that is not a
                    // ReadOnlyCollection<string> leaves it empty.
                    _Licenses.Clear();
                    var l = mi.Invoke(_IdentityInterface, new object[] { }) as System.Collections.ObjectModel.ReadOnlyCollection<string>;
                    if (l != null)
                    {
                        _Licenses.AddRange(l);
                    }

                }

                // Reached only when every reflected call returned; an exception from any of them
                // leaves the constructor, so no proxy is created.
                _IsValid = true;
            }
        }

        public string KeyName { get { return _KeyName; } }
        public string Description { get { return _Description; } }
        public string LongDescription { get { return _LongDescription; } }
        public bool ShouldBeRequired { get { return _ShouldBeRequired; } }
        public string AssemblyDll { get { return _AssemblyDll; } }
        public string AssemblyName { get { return _AssemblyName; } }
        public string IdentityType { get { return _IdentityType; } }
        /// <summary>
        /// AsReadOnly wraps the internal list rather than copying it, and callers cannot change it
        /// through the wrapper.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Licenses { get { return _Licenses.AsReadOnly(); } }

        public bool IsValid { get { return _IsValid; } }
        /// <summary>
        /// The setter logs every assignment, including a repeat of the same value.
        /// </summary>
        public bool TransitionInitialized
        {
            get
            {
                return _TransitionInitialized;
            }
            set
            {
                _TransitionInitialized = value;
                TraceTopics.PluginSocket.status("Proxy Identity {} has been initialized to {} for a transition!", AssemblyName, _TransitionInitialized);
            }
        }

        /// <summary>
        /// Asks the identity, by reflection, which concrete type implements baseType. Returns null
        /// when the proxy is invalid, when the identity lacks the method, or when the call throws.
        /// In that last case the exception is logged; Invoke wraps it in a
        /// TargetInvocationException when the identity itself throws.
        /// </summary>
        public Type GetImplementedType(Type baseType)
        {
            if (IsValid)
            {
                using (TraceTopics.PluginSocket.scope("IdentityProxy.GetImplementedType"))
                {
                    try
                    {
                        MethodInfo mi = _IdentityInterface.GetType().GetMethod("GetImplementedType");
                        if (mi != null)
                        {
                            return (Type)mi.Invoke(_IdentityInterface, new object[] { baseType });
                        }
                    }
                    catch (Exception x)
                    {
                        TraceTopics.PluginSocket.exception(x);
                    }
                } // end ScopeTrace
            }
            return null;
        }
    }


    /// <summary>
    /// Base for identity classes. Deriving from it makes a class pass the IPluginIdentity check in
    /// LoadAssembly and IdentityProxy, and it requires every member to be supplied.
    /// </summary>
    public abstract class APluginIdentity : IPluginIdentity
    {
        public abstract string GetKeyName();

        public abstract string GetDescription();

        public abstract string GetLongDescription();

        public abstract Type GetImplementedType(Type baseType);

        public abstract bool ShouldBeRequired();

        public abstract System.Collections.ObjectModel.ReadOnlyCollection<string> GetLicenses();
    }

    /// <summary>
    /// Hooks for a plugin that takes part in transitions. Only Initialize must be overridden.
    /// Shutdown, Download, Install, Uninstall and UninstallFromWorkstation default to doing
    /// nothing, and AcceptParameter defaults to refusing every parameter. Instances come from
    /// GetCachedTransitionObject, one per assembly.
    /// </summary>
    public abstract class APluginTransition
    {
        public abstract void Initialize();

        public virtual void Shutdown()
        {
        }

        public virtual bool AcceptParameter(string param)
        {
            return false; // by default, receives no messages
        }

        public virtual void Download()
        {
        }

        public virtual void Install(PluginSocket socket)
        {
        }

        public virtual void Uninstall()
        {
        }

        public virtual void UninstallFromWorkstation()
        {
        }
    }

    /// <summary>
    /// Carries a plugin name and failure text besides the normal exception data. GetObjectData
    /// writes them under the keys PluginName and Failure, and the protected constructor reads the
    /// same keys back, so the key strings must stay in step.
    /// </summary>
    [Serializable]
    public class PluginInitializationException : System.Exception
    {
        string pluginName;
        string failure;
        public string PluginName { get { return pluginName; } }
        public string Failure { get { return failure; } }
        /// <summary>
        /// This overload calls the parameterless base constructor, so Message holds the default
        /// exception text and the given message is available only through Failure.
        /// </summary>
        public PluginInitializationException(string pluginNameIn, string message)
            : base()
        {
            pluginName = pluginNameIn;
            this.failure = message;
        }

        public PluginInitializationException()
            : base()
        {
            pluginName = string.Empty;
            failure = string.Empty;
        }

        protected PluginInitializationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            pluginName = info.GetString("PluginName");
            failure = info.GetString("Failure");
        }

        public PluginInitializationException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.failure = message;
            pluginName = string.Empty;
        }

        public PluginInitializationException(string message)
            : base(message)
        {
            this.failure = message;
            pluginName = string.Empty;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("PluginName", PluginName);
            info.AddValue("Failure", Failure);
        }

    }


    /// <summary>
    /// Names the failed plugin and the reason; both fields are set once in the constructor.
    /// </summary>
    public class PluginLoadFailureEventArgs : EventArgs
    {
        public readonly string FailedPlugin;
        public readonly string Message;

        public PluginLoadFailureEventArgs(string pc, string msg)
        {
            FailedPlugin = pc;
            Message = msg;
        }
    }

    /// <summary>
    /// Reports load progress for one assembly; the internal constructor limits creation to this
    /// assembly.
    /// </summary>
    public class AssemblyProgressEventArgs : EventArgs
    {
        public readonly string AssemblyName;
        public readonly int PercentDone;

        internal AssemblyProgressEventArgs(string assemblyName, int percentDone)
        {
            AssemblyName = assemblyName;
            PercentDone = percentDone;
        }
    }

    /// <summary>
    /// Carries an object found in an assembly; only this assembly can create it.
    /// </summary>
    public class AssemblyTypeFoundEventArgs : EventArgs
    {
        public readonly object Object;

        internal AssemblyTypeFoundEventArgs(object obj)
        {
            Object = obj;
        }
    }

    #endregion

    /// <summary>
    /// Filter over PluginConfiguration entries. Because Valid is internal abstract, only types in
    /// this assembly can derive from it.
    /// </summary>
    public abstract class APluginFilter
    {
        internal abstract bool Valid(PluginConfiguration fs);
    }

    /// <summary>
    /// Passes configurations that are required or turned on by the local setting Plugin. plus
    /// GroupID. The prefix is the one LoadAndCreateObject uses, but that method appends KeyName and
    /// this filter appends GroupID.
    /// </summary>
    internal class EnabledPluginFilter : APluginFilter
    {
        internal override bool Valid(PluginConfiguration fs)
        {
            return (fs.Required || LocalSettings.GetValue("Plugin." + fs.GroupID, false));
        }
    }
    /// <summary>
    /// Passes exactly the configurations whose Selectable flag is set.
    /// </summary>
    internal class SelectablePluginFilter : APluginFilter
    {
        internal override bool Valid(PluginConfiguration fs)
        {
            return fs.Selectable;
        }
    }
}
