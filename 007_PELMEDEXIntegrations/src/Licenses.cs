/*
 * Holds three license key names as const strings, which compile into any assembly that references
 * them.
 */
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations
{
	[ComVisible (false)]
	public class Licenses
	{
		public const string GREAT_PLAINS="I3_LICENSE_AWL_GREAT_PLAINS_INTEGRATION";
		public const string MSCRM="I3_LICENSE_AWL_MSCRM_INTEGRATION";
		public const string INTERACTION_CLIENT_OUTLOOK_EDITION="I3_LICENSE_AWL_INTERACTION_CLIENT_OUTLOOK_EDITION";
	}
}
