namespace PELMEDEX.ThinClient.PlugIn.History
{
    using System.Reflection;
    using System.Resources;

    /// <summary>
    ///     Manages locale-specific UI strings for the localizable elements of the desktop.
    /// </summary>
    internal class Localization
    {
        /// <summary>
        /// Created when the class is first used; every lookup shares one ResourceManager.
        /// </summary>
        private static Localization _instance = new Localization();

        /// <summary>
        ///     Gets a locale-specific UI string.
        /// </summary>
        /// <param name="p_strResourceID">The identifier for the UI element.</param>
        /// <returns>The locale-specific representation of the UI string.</returns>
        public static string LoadString(string p_strResourceID)
        {
            // ResourceManager.GetString returns null for an unknown ID, and callers must handle
            // that, as MessageBoxTitle does.
            string sLocalizedText = _instance._resman.GetString(p_strResourceID);

            return sLocalizedText;
        }

        private ResourceManager _resman;

        /// <summary>
        ///     This empty constructor configures the default resources.
        /// </summary>
        private Localization()
        {
            // The base name must match the embedded Strings resource in this assembly, or every
            // lookup fails.
            _resman = new ResourceManager("PELMEDEX.ThinClient.PlugIn.History.Strings", GetType().Assembly);
        }
    }
}
