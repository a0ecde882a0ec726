using System.Diagnostics;
using System.Reflection;


namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Core utility functions.
    /// </summary>
    public static class CoreUtilities
    {
        /// <summary>
        /// Gets a flag that indicates if this executable was built in <b>debug</b> mode.
        /// </summary>
        public static bool IsDebugVersion
        {
            get
            {
                using (TraceTopics.Core.scope("Determining if current assembly is a debug version"))
                {
                    bool debug = IsDebugAssembly(Assembly.GetExecutingAssembly());
                    TraceTopics.Core.status("Is this a debug assembly? {}", debug);
                    return debug;
                }
            }
        }

        /// <summary>
        /// Queries the provided <see cref="Assembly"/> and determines if it's a debug version or not.
        /// </summary>
        /// <param name="assembly">The assembly to query.</param>
        /// <returns>True if the assembly is 'DEBUG', otherwise false.</returns>
        public static bool IsDebugAssembly(Assembly assembly)
        {
            using (TraceTopics.Core.scope("Determining if the assembly is a debug version"))
            {
                if (assembly == null)
                {
                    TraceTopics.Core.verbose("No assembly found. Possibly a unit test version?");
                    // A null assembly counts as debug, so discovery then expects "D.dll" files.
                    return true;
                }

                object[] attributes = assembly.GetCustomAttributes(typeof(DebuggableAttribute), true);
                foreach (object attribute in attributes)
                {
                    DebuggableAttribute debugAttribute = attribute as DebuggableAttribute;
                    if (debugAttribute != null)
                    {
                        // Only the first DebuggableAttribute is looked at; JIT tracking is taken
                        // to mark a debug build.
                        return debugAttribute.IsJITTrackingEnabled;
                    }
                }
                // No DebuggableAttribute at all counts as release.
                return false;
            }
        }
    }
}
