using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations
{
	/// <remarks>
	/// Provides integration licenses.  This class is 
	/// not marked for COM compatibility.
	/// </remarks>
	[ComVisible(false)]
	public class Licenses  
	{
		/// <summary>
		/// License for the Great Plains integration
		/// </summary>
		public const string GREAT_PLAINS = "I3_LICENSE_AWL_GREAT_PLAINS_INTEGRATION";

		/// <summary>
		/// License for the Interaction Client Outlook Edition
		/// </summary>
		public const string INTERACTION_CLIENT_OUTLOOK_EDITION = "I3_LICENSE_AWL_INTERACTION_CLIENT_OUTLOOK_EDITION";

		/// <summary>
		/// License for the MSCRM integration
		/// </summary>
		public const string MSCRM = "I3_LICENSE_AWL_MSCRM_INTEGRATION";
	}
}
