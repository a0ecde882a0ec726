using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using PELMEDEX.Integrations;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// Assembly resolver that locates requested assemblies by their simple name.
    /// </summary>
    [ComVisible(false)]
    public class RemoteAssemblyResolver
    {
        // Simple name whose reference load is in progress on this thread.
        [ThreadStatic]
        private static string _Loading;

        /// <summary>
        /// Returning null tells the runtime this handler cannot resolve the assembly, and the load
        /// then fails as it normally would.
        /// </summary>
        public static Assembly ResolveAssemblyHandler(object sender, ResolveEventArgs args)
        {
            // By default, the .Net framework attempts to find an assembly based upon its full
            // name, which includes its version and culture.  For example, when attempting to
            // locate the assembly "PELMEDEX.ThinClient.Plugins" the .Net framework requests the
            // "PELMEDEX.Thinclient.Plugins, Version=3.5.0.0, Culture=Neutral, PublicKeyToken=..."
            // assembly which is not there.  The problem with this is that since control is provided
            // to this assembly resolver handler, other things like PolicyManager, configuration
            // files, etc. can not be used in determining assembly placement.  In order to provide
            // access to the config file, let's strip off the ", Version=...." portion of the
            // assembly string to find things by name only.  Another method might instead be to
            // just deploy this file into the same directory, however....
            // Strip off the version portion of the request and place it in sAssemblyName.

            const string TraceHeader = "RemoteAssemblyResolver.ResolveAssemblyHandler";
            string sAssemblyName;
            int idxComma = args.Name.IndexOf(',');
            if (idxComma == -1)
            {
                sAssemblyName = args.Name;
            }
            else
            {
                sAssemblyName = args.Name.Substring(0, idxComma);
            }

            using (TraceTopics.RemoteAssemblyResolver.scope(TraceHeader + ": Name={}, FullName={}", sAssemblyName, args.Name))
            {
                // Special check: Are there any assemblies already linked into this assembly
                // that have the requested simple name?
                AssemblyName[] refAssemblies = Assembly.GetExecutingAssembly().GetReferencedAssemblies();
                // Referenced assemblies are checked first, and loading by their full AssemblyName
                // keeps the exact version this assembly was built against.
                foreach (AssemblyName curRefAssemblyName in refAssemblies)
                {
                    TraceTopics.RemoteAssemblyResolver.verbose("Checking {}", curRefAssemblyName.FullName);
                    // curRefAssemblyName.Name is the assembly's simple name.
                    if (string.Compare(curRefAssemblyName.Name, sAssemblyName) == 0 && _Loading != sAssemblyName)
                    {
                        // It does!  Return that assembly.
                        string previous = _Loading;
                        _Loading = sAssemblyName;
                        Assembly refAssembly;
                        try
                        {
                            refAssembly = Thread.GetDomain().Load(curRefAssemblyName);
                        }
                        finally
                        {
                            _Loading = previous;
                        }

                        TraceTopics.RemoteAssemblyResolver.note("Found {}, {} for {}", refAssembly.CodeBase, refAssembly.FullName, sAssemblyName);
                        return refAssembly;
                    }
                }

                // No?!?  OK then let's look in the same directory as this DLL.
                string sPossibleDLLPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sAssemblyName + ".dll");

                if (File.Exists(sPossibleDLLPath))
                {
                    try
                    {
                        // LoadFile loads exactly this path, with no probing and no version check
                        // against the request.
                        Assembly assembly = Assembly.LoadFile( sPossibleDLLPath );

                        if( assembly != null )
                        {
                            TraceTopics.RemoteAssemblyResolver.note("Assembly found at {}", sPossibleDLLPath);
                            return assembly;
                        }
                        else
                        {
                            TraceTopics.RemoteAssemblyResolver.note("Assembly found at {} but not loaded successfully", sPossibleDLLPath);
                        }
                    }
                    catch( Exception caught )
                    {
                        // Load errors are traced but not rethrown, so the handler returns null and
                        // the original load error stands.
                        TraceTopics.RemoteAssemblyResolver.status("Assembly found at {}, but there was an error loading it: {}", sPossibleDLLPath, caught.Message);
                    }
                }
                else
                {
                    TraceTopics.RemoteAssemblyResolver.note("Assembly not found at {}", sPossibleDLLPath);
                }
            }

            return null;
        }

        private class TraceRemoteAssemblyResolverTopic : TopicTracer
        {
            /// <summary>
            /// Integer handle to the trace device.
            /// </summary>
            public static int hdl = I3Trace.initialize_topic("RemoteAssemblyResolver");

            //-----------------------------------------------------------------------
            public override int get_handle()
            {
                return hdl;
            }
        }

        /// <summary>
        /// This nested class hides the namespace-level TraceTopics inside this resolver, so the
        /// resolver uses its own topic.
        /// </summary>
        private static class TraceTopics
        {
            static bool _Init = false;

            static TraceRemoteAssemblyResolverTopic _RemoteAssemblyResolver = new TraceRemoteAssemblyResolverTopic();

            static TraceTopics()
            {
                Init();
            }

            /// <summary>
            /// Method to initialize the TraceTopics objects so that their default output sinks are listening.
            /// </summary>
            public static void Init()
            {
                if (_Init == false)
                {
                    I3Trace.initialize_default_sinks();
                    _Init = true;
                }
            }

            /// <summary>
            /// TraceTopic for the remote assembly resolver
            /// </summary>
            public static TraceRemoteAssemblyResolverTopic RemoteAssemblyResolver { get { return _RemoteAssemblyResolver; } }
        }

    }
}
