// Stand-in for the Leadtools imaging toolkit: RasterSupport, the toolkit's unlock check.
using System.Collections.Generic;

namespace Leadtools
{
    /// <summary>
    /// Feature locks of the toolkit. Every feature starts locked; this stand-in holds no licence keys, so Unlock
    /// refuses every key and the feature stays locked. Nothing else in this stand-in depends on the locks.
    /// </summary>
    public static class RasterSupport
    {
        private static readonly HashSet<RasterSupportType> s_Unlocked = new HashSet<RasterSupportType>();

        public static bool IsLocked(RasterSupportType type) { lock (s_Unlocked) return !s_Unlocked.Contains(type); }

        public static void Unlock(RasterSupportType type, string key)
        {
            System.Diagnostics.Trace.WriteLine("Leadtools stand-in: unlock of " + type + " refused (no licence keys).");
        }
    }
}
