using System;


namespace PELMEDEX.ThinClient.Attributes
{
    /// <summary>
    /// Used to signify that a given Assembly or Presenter require the specified license in order to function.
    /// </summary>
    /// <remarks>Multiple <see cref="RequiredLicenseAttribute"/> values may be applied to a single assembly.</remarks>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequiredLicenseAttribute : Attribute
    {
        private string _LicenseName;

        /// <summary>
        /// Gets or sets the specified license name.
        /// </summary>
        public string LicenseName
        {
            get { return _LicenseName; }
            set { _LicenseName = value; }
        }

        /// <summary>
        /// Initializes a new instance of RequiredLicenseAttribute.
        /// </summary>
        /// <param name="licenseName">The name of the license.</param>
        public RequiredLicenseAttribute(string licenseName)
        {
            // A license name must be non-empty, since it is what the license is matched on.
            Guard.ArgumentNotNullOrEmptyString(licenseName, "licenseName");

            _LicenseName = licenseName;
        }
    }
}
