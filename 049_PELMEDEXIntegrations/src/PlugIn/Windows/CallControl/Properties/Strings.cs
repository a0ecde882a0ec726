// Strings table of PELMEDEX.Integrations.PlugIn.Windows.CallControl.Properties (text in Strings.resx).
using System.Globalization;
using System.Resources;

namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl.Properties
{
    /// <summary>
    /// Each property looks up its text by a key equal to its own name at the moment it is read, so
    /// nothing is cached except the ResourceManager itself.
    /// </summary>
    internal static class Strings
    {
        private static ResourceManager s_Manager;

        /// <summary>
        /// The manager is created lazily without a lock, so two threads may each build one and the
        /// last assignment wins, which is harmless; the base name must match the embedded resource,
        /// otherwise lookups throw MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager { get { return s_Manager ?? (s_Manager = new ResourceManager("PELMEDEX.Integrations.PlugIn.Windows.CallControl.Properties.Strings", typeof(Strings).Assembly)); } }
        /// <summary>
        /// While Culture is null, GetString uses the current UI culture of the calling thread.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null for a key that is missing from the resources, so callers can
        /// receive null text.
        /// </summary>
        internal static string ENTER_NUMBER_TO_DIAL { get { return ResourceManager.GetString("ENTER_NUMBER_TO_DIAL", Culture); } }
        internal static string PLUGIN_SHORT_NAME { get { return ResourceManager.GetString("PLUGIN_SHORT_NAME", Culture); } }
        internal static string NO_CALLER { get { return ResourceManager.GetString("NO_CALLER", Culture); } }
        internal static string INSTALL_FAILURE { get { return ResourceManager.GetString("INSTALL_FAILURE", Culture); } }
        internal static string UNINSTALL_FAILURE { get { return ResourceManager.GetString("UNINSTALL_FAILURE", Culture); } }
    }
}
