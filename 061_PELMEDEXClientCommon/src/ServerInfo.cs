using System;
using Microsoft.Win32;

namespace PELMEDEX.Client.Common
{
    /// <summary>
    /// Which server roles are installed on this machine, read from the installer's keys under
    /// HKLM\SOFTWARE\Interactive Intelligence\Installed (the root the client's own install key sits under).
    /// </summary>
    public static class ServerInfo
    {
        private const string InstalledKey = "SOFTWARE\\Interactive Intelligence\\Installed";

        /// <summary>The server itself is installed here.</summary>
        public static bool IsICServer { get { return IsInstalled("Server"); } }

        /// <summary>A session manager is installed here together with the server.</summary>
        public static bool IsSessionManagerServer { get { return IsInstalled("Session Manager"); } }

        /// <summary>A session manager is installed here apart from the server.</summary>
        public static bool IsOffServerSessionManager { get { return IsInstalled("Off-Server Session Manager"); } }

        private static bool IsInstalled(string role)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstalledKey + "\\" + role))
                    return key != null;
            }
            catch (Exception)
            {
                // No access to the key counts as not installed.
                return false;
            }
        }
    }
}
