/*
 * Decides which types add-ins may use: the connection session type only when the SDK license
 * feature validates, and any other type only when its full name starts with the add-in namespace
 * prefix.
 */
using System;

namespace PELMEDEX.ThinClient.Desktop.Addin
{
	public class AddinTypeFilter : ITypeFilter
	{
		private const string NAMESPACE_FILTER = "PELMEDEX.InteractionClient.AddIn";
		private const string ICELIB_SDK_LICENSE = "I3_FEATURE_ICELIB_SDK";

		private readonly ILicenseValidator _licenseValidator;

		public AddinTypeFilter(ILicenseValidator licenseValidator)
		{
			Guard.ArgumentNotNull(licenseValidator, "licenseValidator");

			_licenseValidator = licenseValidator;
		}

		public bool Allow(Type type)
		{
			if (type == typeof(PELMEDEX.IceLib.Connection.Session))
			{
				return _licenseValidator.Validate(new string[] { ICELIB_SDK_LICENSE });
			}

			// The ordinal comparison makes the prefix match case-sensitive.
			return type.FullName.StartsWith(NAMESPACE_FILTER, StringComparison.Ordinal);
		}
	}
}
