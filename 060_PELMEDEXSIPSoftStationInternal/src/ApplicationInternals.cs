/*
 * Finds a help file in the program's base folder, then its Help subfolder, and returns the first
 * path that exists.
 */
using System;
using System.IO;
using System.Text;

namespace PELMEDEX.SIPSoftStation.Internal
{
    public static class ApplicationInternals
    {
        /// <summary>Finds a help file beside the program or in its Help folder.</summary>
        public static bool LocateHelpFile(string fileName, out StringBuilder path)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The base folder is checked first, so a copy there wins over one in Help.
            foreach (string p in new[] { Path.Combine(dir, fileName), Path.Combine(dir, "Help", fileName) })
                if (File.Exists(p)) { path = new StringBuilder(p); return true; }
            // On a miss the caller still gets an empty builder, not null.
            path = new StringBuilder();
            return false;
        }
    }
}
