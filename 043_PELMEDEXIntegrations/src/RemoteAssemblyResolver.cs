using System;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices; 

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// This class aids the resolution of the Interop Assemblies for MSoutlook COM client
    /// </summary>
    [ComVisible(false)]
    public class RemoteAssemblyResolver
    {
        // Simple name whose reference load is in progress on this thread.
        [ThreadStatic]
        private static string _Loading;

        private class TraceRemoteAssemblyResolverTopic : TopicTracer
        {
            new public static int hdl = I3Trace.initialize_topic("RemoteAssemblyResolver");
            public override int get_handle()
            {
                return hdl;
            }
        } //TraceRemoteAssemblyResolverTopic

        private static class TraceTopics
        {
            #region Topics
            private static TraceRemoteAssemblyResolverTopic _RemoteAssemblyResolver;
            #endregion Topics

            #region Constructor
            static TraceTopics()
            {
                _Init = false;
                _RemoteAssemblyResolver = new TraceRemoteAssemblyResolverTopic();

                Init();
            }
            #endregion  Constructor

            #region Initialization
            private static bool _Init;
            /// <summary>
            /// _Init guards this, so the default trace sinks are set up once even if Init is called
            /// again after the static constructor.
            /// </summary>
            public static void Init()
            {
                if (!_Init)
                {
                    I3Trace.initialize_default_sinks();
                    _Init = true;
                }
            }
            #endregion Initialization

            #region Topic access
            /// <summary>RemoteAssemblyResolver topic</summary>
            public static TraceRemoteAssemblyResolverTopic RemoteAssemblyResolver { get { return _RemoteAssemblyResolver; } }
            #endregion
        } //TraceTopics
        
        /// <summary>
        /// AssemblyResolve event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static Assembly ResolveAssemblyHandler(object sender, ResolveEventArgs args)
        {
            string nameString;
            int i = args.Name.IndexOf(',');
            if (i == -1)
            {
                nameString = args.Name;
            }
            else
            {
                nameString = args.Name.Substring(0, i);
            }
            using (TraceTopics.RemoteAssemblyResolver.scope("RemoteAssemblyResolver.ResolveAssemblyHandler: Name={}, FullName={}", nameString, args.Name))
            {
                // need to figure out if we already have this assembly loaded.  if we do,
                // we need to return the correct one instead of trying to load it and failing
                // due to a name collision
                // get a list of referenced assemblies and check theif list
                AssemblyName[] nameList = Assembly.GetExecutingAssembly().GetReferencedAssemblies();

                // Referenced assemblies are tried first. Loading by the reference's full name
                // returns the version this assembly was built against and avoids loading a second
                // copy from disk.
                foreach (AssemblyName name in nameList)
                {
                    TraceTopics.RemoteAssemblyResolver.verbose("Checking {}", name.FullName);

                    // String.Compare is case-sensitive here, so a request that differs only in
                    // case falls through to the file lookup.
                    if (String.Compare(name.Name, nameString) == 0 && _Loading != nameString)
                    {
                        // get the assembly from the existing domain.  it should be returned.
                        string previous = _Loading;
                        _Loading = nameString;
                        Assembly retAssembly;
                        try
                        {
                            retAssembly = Thread.GetDomain().Load(name);
                        }
                        finally
                        {
                            _Loading = previous;
                        }

                        TraceTopics.RemoteAssemblyResolver.note("Found {}, {} for {}", retAssembly.CodeBase, retAssembly.FullName, nameString);
                        return retAssembly;
                    }
                }

                // try to figure out where the assembly might be located, and load it from there
                // if it exists
                string dllPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), nameString + ".dll");

                // The fallback looks only for "<simple name>.dll" in the directory holding this
                // assembly. For "Sample.Lib" that is Sample.Lib.dll beside it.
                if (File.Exists(dllPath))
                {
                    // if there are partial installations that would lead to an exception in load
                    // let it happen
                    try
                    {
                        Assembly retAssembly = Assembly.LoadFile(dllPath);

                        if (retAssembly != null)
                        {
                            TraceTopics.RemoteAssemblyResolver.note("Assembly found at {}", dllPath);
                            return retAssembly;
                        }

                        TraceTopics.RemoteAssemblyResolver.note("Assembly found at {} but not loaded successfully", dllPath);
                    }
                    catch (Exception e)
                    {
                        // The load error is logged and swallowed, so the handler returns null
                        // instead of throwing from inside assembly resolution.
                        TraceTopics.RemoteAssemblyResolver.status("Assembly found at {}, but there was an error loading it: {}", dllPath, e.Message);
                    }
                }
                else
                {
                    TraceTopics.RemoteAssemblyResolver.note("Assembly not found at {}", dllPath);
                }
            }

            // Null tells the runtime this handler could not resolve the name, so the original load
            // failure reaches the caller.
            return null;
        } //ResolveAssemblyHandler
    } //RemoteAssemblyResolver
} //namespace PELMEDEX.Integrations
