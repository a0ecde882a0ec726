/*
 * Resolves assemblies the runtime could not find, as an AppDomain AssemblyResolve handler. It
 * first matches the requested simple name against the assemblies this assembly references and
 * loads that reference by its recorded name. Failing that, it loads a DLL of the same name from
 * this assembly's own directory. A thread-static marker stops the handler from recursing on a name
 * it is already loading, and every step is traced under a private trace topic.
 */
using System;
using System.Reflection;
using System.IO;

namespace PELMEDEX.Integrations {
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RemoteAssemblyResolver {
        // Simple name whose reference load is in progress on this thread.
        [ThreadStatic]
        private static string _Loading;

        public static System.Reflection.Assembly ResolveAssemblyHandler(Object sender, ResolveEventArgs args) {
            string sShortName;
            int i = args.Name.IndexOf(',');
            
            if (i == -1) {
                sShortName = args.Name;
            } else {
                sShortName = args.Name.Substring(0, i);
            }

            using (TraceTopics.RemoteAssemblyResolver.scope("RemoteAssemblyResolver.ResolveAssemblyHandler: Name={}, FullName={}", sShortName, args.Name)) {
                // Resolve from the referenced assemblies first, then look in the
                // directory this assembly was loaded from.
    			AssemblyName[] rgReferencedAssemblyNames = Assembly.GetExecutingAssembly().GetReferencedAssemblies();
	    		foreach(AssemblyName antByDefAssemblyName in rgReferencedAssemblyNames) {
                    TraceTopics.RemoteAssemblyResolver.verbose("Checking {}", antByDefAssemblyName.FullName);
                    // Case-sensitive comparison. The _Loading check makes a nested resolve for the
                    // same name, raised while Load below is running, skip this branch and fall
                    // through to the directory search instead of recursing.
                    if (string.Compare(antByDefAssemblyName.Name, sShortName) == 0 && _Loading != sShortName) {
                        string previous = _Loading;
                        _Loading = sShortName;
                        Assembly antByDefAssemblyDefined;
                        try {
                            antByDefAssemblyDefined = AppDomain.CurrentDomain.Load(antByDefAssemblyName);
                        } finally {
                            // Restored in finally so an exception from Load does not leave the
                            // marker set; that exception still propagates to the caller.
                            _Loading = previous;
                        }
                        TraceTopics.RemoteAssemblyResolver.note("Found {}, {} for {}", antByDefAssemblyDefined.CodeBase, antByDefAssemblyDefined.FullName, sShortName);
                        return antByDefAssemblyDefined;
                    }
                }

                // Looks for a file named after the simple name plus ".dll", next to this assembly.
                string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sShortName + ".dll");
                if (File.Exists(path)) {
                    try {
                        Assembly a = Assembly.LoadFile(path);
                        if (a != null) {
                            TraceTopics.RemoteAssemblyResolver.note("Assembly found at {}", path);
                            return a;
                        } else {
                            TraceTopics.RemoteAssemblyResolver.note("Assembly found at {} but not loaded successfully", path);
                        }
                    } catch (Exception e) {
                        // Load errors are traced, and the handler then falls through to return
                        // null.
                        TraceTopics.RemoteAssemblyResolver.status("Assembly found at {}, but there was an error loading it: {}", path, e.Message);
                    }
                } else {
                    TraceTopics.RemoteAssemblyResolver.note("Assembly not found at {}", path);
                }

            }
            // Null tells the runtime that this handler could not resolve the name.
            return null;
        }

        private class TraceRemoteAssemblyResolverTopic : TopicTracer {
            /// <summary>
            /// The handle is obtained once, when this class is first used.
            /// </summary>
            public static int hdl = I3Trace.initialize_topic("RemoteAssemblyResolver");

            public override int get_handle() {
                    return hdl;
            }
        }

        private static class TraceTopics {
            private static bool _Init;
            private static TraceRemoteAssemblyResolverTopic _RemoteAssemblyResolver;

            /// <summary>
            /// Creating the topic and setting up the default trace sinks happen on first use of
            /// TraceTopics; _Init keeps a later Init call from repeating the sink setup.
            /// </summary>
            static TraceTopics() {
                _Init = false;
                _RemoteAssemblyResolver = new TraceRemoteAssemblyResolverTopic();
                Init();
            }

            public static void Init() {
                if (!_Init) {
                    I3Trace.initialize_default_sinks();
                    _Init = true;
                }
            }

            public static TraceRemoteAssemblyResolverTopic RemoteAssemblyResolver {
                get {
                    return _RemoteAssemblyResolver;
                }
            }
        }
    }
}
