// Strings table of PELMEDEX.Integrations.MSCRMClient.Properties (text in Strings.resx).
using System.Globalization;
using System.Resources;

namespace PELMEDEX.Integrations.MSCRMClient.Properties
{
    /// <summary>
    /// Typed accessors over the assembly's embedded Strings resources. Every property read looks
    /// its key up again, so a change to Culture affects every later read.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Stays null until the ResourceManager property first runs, then holds the shared manager.
        /// </summary>
        private static ResourceManager s_Manager;

        /// <summary>
        /// The base name must match the embedded resource's full name. If no resource set is found
        /// under it, GetString throws MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager { get { return s_Manager ?? (s_Manager = new ResourceManager("PELMEDEX.Integrations.MSCRMClient.Properties.Strings", typeof(Strings).Assembly)); } }
        /// <summary>
        /// Left null, lookups use the current thread's UI culture. Setting it forces one culture
        /// for every property here.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each accessor passes a literal key that must match a name in the resx. GetString returns
        /// null when the key is missing from the requested culture and from all of its fallbacks.
        /// Renaming a property alone therefore changes nothing, but renaming a key alone makes that
        /// property return null.
        /// </summary>
        internal static string CRM_BUTTON_TEST { get { return ResourceManager.GetString("CRM_BUTTON_TEST", Culture); } }
        internal static string CRM_GB_CONNECTION_VALIDATION { get { return ResourceManager.GetString("CRM_GB_CONNECTION_VALIDATION", Culture); } }
        internal static string CRM_GB_MICROSOFT { get { return ResourceManager.GetString("CRM_GB_MICROSOFT", Culture); } }
        internal static string CRM_LABEL_ORGANIZATION { get { return ResourceManager.GetString("CRM_LABEL_ORGANIZATION", Culture); } }
        internal static string CRM_LABEL_PHONE_NUMBER { get { return ResourceManager.GetString("CRM_LABEL_PHONE_NUMBER", Culture); } }
        internal static string CRM_LABEL_SERVER { get { return ResourceManager.GetString("CRM_LABEL_SERVER", Culture); } }
        internal static string CRM_LABEL_VIRTUAL_DIRECTORY { get { return ResourceManager.GetString("CRM_LABEL_VIRTUAL_DIRECTORY", Culture); } }
        internal static string CRM_SERVER_INFO_ADVANCED { get { return ResourceManager.GetString("CRM_SERVER_INFO_ADVANCED", Culture); } }
        internal static string CRM_SERVER_INFO_BASIC { get { return ResourceManager.GetString("CRM_SERVER_INFO_BASIC", Culture); } }
        internal static string CRM_TEST_FAILURE { get { return ResourceManager.GetString("CRM_TEST_FAILURE", Culture); } }
        internal static string CRM_TEST_LEAD_ID { get { return ResourceManager.GetString("CRM_TEST_LEAD_ID", Culture); } }
        internal static string CRM_TEST_NO_MATCH { get { return ResourceManager.GetString("CRM_TEST_NO_MATCH", Culture); } }
        internal static string CRM_TSB_CONTACT { get { return ResourceManager.GetString("CRM_TSB_CONTACT", Culture); } }
        internal static string CRM_TSB_NEW_ACTIVITY { get { return ResourceManager.GetString("CRM_TSB_NEW_ACTIVITY", Culture); } }
        internal static string MESSAGE_BOX_TITLE { get { return ResourceManager.GetString("MESSAGE_BOX_TITLE", Culture); } }
        internal static string NO_CRM_SERVER_INFO_AVAILABLE_3_0 { get { return ResourceManager.GetString("NO_CRM_SERVER_INFO_AVAILABLE_3_0", Culture); } }
        internal static string NO_CRM_SERVER_INFO_AVAILABLE_4_0 { get { return ResourceManager.GetString("NO_CRM_SERVER_INFO_AVAILABLE_4_0", Culture); } }
    }
}
