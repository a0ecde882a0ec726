namespace PELMEDEX.ThinClient.ClientHelpers
{
    /// <summary>
    /// Contains various constants used to interpret contact primary number settings.
    /// </summary>
    public class ContactPrimaryNoValues
    {
         /// <summary>
		/// The corresponding phone number is business phone1.
		/// </summary>
        public const string BUSINESS_PHONE = "B";
        /// <summary>
        /// The corresponding phone number is business phone2.
        /// </summary>
        public const string BUSINESS_PHONE2 = "B2";
        /// <summary>
        /// The corresponding phone number is home phone1.
        /// </summary>
        public const string HOME_PHONE = "H";
        /// <summary>
        /// The corresponding phone number is home phone2.
        /// </summary>
        public const string HOME_PHONE2 = "H2";
        /// <summary>
        /// The corresponding phone number is mobile number.
        /// </summary>
        public const string MOBILE_PHONE = "M";
        /// <summary>
        /// The corresponding phone number is fax number.
        /// </summary>
        public const string FAX_PHONE = "F";
        /// <summary>
        /// The corresponding phone number is pager.
        /// </summary>
        public const string PAGER_PHONE = "P";
        /// <summary>
        /// The corresponding phone number is assistant phone.
        /// </summary>
        public const string ASSISTANT_PHONE = "A";
        /// <summary>
        /// The corresponding phone number is extension.
        /// </summary>
        public const string EXTENSION = "E";
    }
}
