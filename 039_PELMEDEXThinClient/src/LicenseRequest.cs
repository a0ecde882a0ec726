/*
 * Serializable license request: a name plus three independent flags named Request, Replace and
 * Release.
 */
using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Summary description for LicenseRequest.
	/// </summary>
	[Serializable()]
	public class LicenseRequest
	{
		public string Name;
		public bool Request;
		public bool Replace;
		public bool Release;

		/// <summary>
		/// Leaves Name null and all three flags false, for serializers or callers that set the
		/// fields afterward.
		/// </summary>
		public LicenseRequest()
		{
		}

		public LicenseRequest( string name)
		{
			this.Name = name;
		}

		public LicenseRequest( string name, bool request, bool replace, bool release)
		{
			this.Name = name;
			this.Request = request;
			this.Replace = replace;
			this.Release = release;
		}
	}
}
