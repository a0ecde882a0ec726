/*
 * Gives the viewer's resource table through a single ResourceManager that is created when first
 * needed.
 */
namespace PELMEDEX.LogViewer.Properties
{
    /// <summary>Access to the viewer's resource table.</summary>
    internal static class Resources
    {
        private static System.Resources.ResourceManager s_manager;

        internal static System.Resources.ResourceManager ResourceManager
        {
            // Created on first read for this assembly's Resources table, then reused.
            get { return s_manager ?? (s_manager = new System.Resources.ResourceManager("PELMEDEX.LogViewer.Properties.Resources", typeof(Resources).Assembly)); }
        }
    }
}
