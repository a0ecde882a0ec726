/*
 * Resolves assemblies the runtime cannot find on its own. ResolveAssemblyHandler takes the simple
 * name from the requested display name and first looks for a matching reference of the executing
 * assembly, loading it through the current domain. A per-thread flag guards that load against
 * re-entry. If no match loads, it falls back to a same-named .dll in the executing assembly's
 * folder, and returns null when that fails too. All tracing goes through the nested TraceTopics
 * class, whose static constructor sets up the default trace sinks once.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// Used to resolve assemblies across plugins
    /// </summary>
    [ComVisible(false)]
    public class RemoteAssemblyResolver
    {
        /// <summary>
        /// Set only while Load runs on this thread; a nested resolve request for the same name then
        /// breaks out to the file fallback instead of recursing into Load again.
        /// </summary>
        [ThreadStatic]
        private static bool _Resolving;

        public static Assembly ResolveAssemblyHandler(object sender, ResolveEventArgs args)
        {
            string name;
            int index = args.Name.IndexOf(',');
            if (index == -1)
            {
                name = args.Name;
            }
            else
            {
                name = args.Name.Substring(0, index);
            }

			using (TraceTopics.RemoteAssemblyResolver.scope("RemoteAssemblyResolver.ResolveAssemblyHandler: Name={}, FullName={}", name, args.Name))
			{
				//iterate through the executing assembies referenced assemblies
				AssemblyName[] assemblyNames = Assembly.GetExecutingAssembly().GetReferencedAssemblies();
				foreach (AssemblyName assemblyName in assemblyNames)
				{
					//check to see if we have a naming match
					TraceTopics.RemoteAssemblyResolver.verbose("Checking {}", assemblyName.FullName);
					// Case-sensitive match on simple names only, so version and culture in the
					// request are ignored.
					if (String.Compare(assemblyName.Name, name) == 0)
					{
						if (_Resolving)
						{
							break;
						}
						_Resolving = true;
						try
						{
							Assembly assembly = Thread.GetDomain().Load(assemblyName);
							TraceTopics.RemoteAssemblyResolver.note("Found {}, {} for {}", assembly.CodeBase, assembly.FullName, name);
							return assembly;
						}
						catch (Exception exception)
						{
							TraceTopics.RemoteAssemblyResolver.status("Error loading {}: {}", assemblyName.FullName, exception.Message);
						}
						finally
						{
							// Reset in finally so a failed or successful load never leaves the
							// thread marked as resolving.
							_Resolving = false;
						}
						// Only the first matching reference is tried; after a load failure the
						// scan stops and control goes to the file fallback.
						break;
					}
				}

				//if the assemble was not found in this app domain, then we are hosted by another plugin
				string assemblyFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), name + ".dll");
				// Path is the executing assembly's folder plus name + ".dll", e.g. "Foo.Bar" looks
				// for "<folder>\Foo.Bar.dll".
				if (File.Exists(assemblyFile))
				{
					try
					{
						Assembly LoadedAssembly = Assembly.LoadFile(assemblyFile);
						if (LoadedAssembly != null)
						{
							TraceTopics.RemoteAssemblyResolver.note("Assembly found at {}", assemblyFile);
							return LoadedAssembly;
						}
						else
						{
							TraceTopics.RemoteAssemblyResolver.note("Assembly found at {} but not loaded successfully", assemblyFile);
						}
					}
					catch (Exception exception)
					{
						TraceTopics.RemoteAssemblyResolver.status("Assembly found at {}, but there was an error loading it: {}", assemblyFile, exception.Message);
					}
				}
				else
				{
					TraceTopics.RemoteAssemblyResolver.note("Assembly not found at {}", assemblyFile);
				}

				// Returning null tells the runtime this handler could not resolve the name.
				return null;
			}
        }

        /// <summary>
        /// Trace topic for the resolver
        /// </summary>
        private class TraceRemoteAssemblyResolverTopic : TopicTracer
        {
            /// <summary>
            /// The handle is obtained once, when the nested type is first initialized, and returned
            /// by every get_handle call.
            /// </summary>
            public static int hdl = I3Trace.initialize_topic("RemoteAssemblyResolver");

            public override int get_handle()
            {
                return hdl;
            }
        }

        /// <summary>
        /// Trace topics used by the resolver
        /// </summary>
        private static class TraceTopics
        {
            private static bool _Init = false;
            private static TraceRemoteAssemblyResolverTopic _RemoteAssemblyResolver = new TraceRemoteAssemblyResolverTopic();

            /// <summary>
            /// Runs Init before the first use of any TraceTopics member, so sinks exist before the
            /// first trace call.
            /// </summary>
            static TraceTopics()
            {
                Init();
            }

            public static void Init()
            {
                if (!_Init)
                {
                    I3Trace.initialize_default_sinks();
                    _Init = true;
                }
            }

            public static TraceRemoteAssemblyResolverTopic RemoteAssemblyResolver
            {
                get { return _RemoteAssemblyResolver; }
            }
        }
    }
}
