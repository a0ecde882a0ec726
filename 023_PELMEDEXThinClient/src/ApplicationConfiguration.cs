using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;


namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Provides access to configuration options relevant to a specific installation and window.
    /// </summary>
    public class ApplicationConfiguration : IApplicationConfiguration
    {
        private const string INSTALL_DIR_REG_PATH = "SOFTWARE\\Interactive Intelligence\\Installed\\Interaction Client .Net Edition";
        private const string INSTALL_DIR_REG_VALUE = "InstallDir";

        private string _InstallDirectory;

        #region IApplicationConfiguration Members

        public string InstallDirectory
        {
            get
            {
                // Cached after the first call, but an empty result is looked up again on the next
                // access, registry read included.
                if (String.IsNullOrEmpty(_InstallDirectory))
                {
                    _InstallDirectory = GetInstallDirectory();
                }

                return _InstallDirectory;
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Gets the current installation directory (from the registry).
        /// </summary>
        /// <returns>The path to the installation directory.</returns>
        private static string GetInstallDirectory()
        {
            try
            {
                // A build running from a folder ending in "deploy" uses its own folder over any
                // installed copy named in the registry.
                if (DeployOverride)
                {
                    TraceTopics.Core.always("Assembly is in a Deploy directory, using the current assembly location instead of the registry-specified install location");
                    return CurrentDirectory;
                }

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(INSTALL_DIR_REG_PATH))
                {
                    if (key != null)
                    {
                        // A missing value gives "", and a value that isn't a string gives null;
                        // both are returned as is and are not cached.
                        string installDir = key.GetValue(INSTALL_DIR_REG_VALUE, "") as string;

                        TraceTopics.Core.status("Install directory found to be {}", installDir);

                        return installDir;
                    }
                }

                TraceTopics.Core.status("No install directory found and not running in a Deploy directory, returning the current location.");
                return CurrentDirectory;
            }
            catch (Exception exc)
            {
                TraceTopics.Core.exception(exc);
            }

            // Any failure gives "", which callers then combine into relative paths.
            return "";
        }

        /// <summary>
        /// Gets the directory of the executing assembly.
        /// </summary>
        private static string CurrentDirectory
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        /// <summary>
        /// Gets a value designating if this location of Interaction Client is running from the dev Deploy folder.
        /// </summary>
        private static bool DeployOverride
        {
            get
            {
                // Trailing separators are trimmed so "...\Deploy\" still matches.
                string trimmedCurDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\', '/');
                if (String.IsNullOrEmpty(trimmedCurDir)) return false;
                // Any folder whose name ends in "deploy" matches, ignoring case.
                return trimmedCurDir.EndsWith("deploy", StringComparison.OrdinalIgnoreCase);
            }
        }

        #endregion
    }
}
