/*
 * Holds three integration license names as compile-time string constants, with ComVisible(false)
 * keeping the class hidden from COM.
 */
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations
{
    [ComVisible(false)]
    public class Licenses
    {
        public const string GREAT_PLAINS = "I3_LICENSE_AWL_GREAT_PLAINS_INTEGRATION";
        public const string INTERACTION_CLIENT_OUTLOOK_EDITION = "I3_LICENSE_AWL_INTERACTION_CLIENT_OUTLOOK_EDITION";
        public const string MSCRM = "I3_LICENSE_AWL_MSCRM_INTEGRATION";
    }
}
