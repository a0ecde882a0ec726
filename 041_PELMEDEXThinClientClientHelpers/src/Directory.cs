/*
 * Turns a directory contact into display text or a phone number, and splits and joins phone
 * strings. GetContactIdentifier tries the display name, then a localized last/first name format,
 * then the user id, then the company, and finally falls back to GetDefaultNumber passed through
 * GetDisplayPhoneNumber. GetDefaultNumber uses the contact's primary-number code when one is set,
 * and otherwise walks a fixed order of number fields. A stored number may carry a display part and
 * a normalized part separated by a newline, which GetDisplayPhoneNumber and
 * GetNormalizedPhoneNumber pull apart. SeparateExtension and BuildWholeNumber convert between a
 * whole number and a base number plus an extension marked with "^" or "/^".
 */
namespace PELMEDEX.ThinClient.ClientHelpers
{
    using System;
    using System.Text;
    
    public class Directory
    {
        /// <summary>
        /// Loaded once when the class is first used. It is a composite format string that receives
        /// the last name as argument 0 and the first name as argument 1, so the resource decides
        /// the order and the separators.
        /// </summary>
        static string s_fNamelNameConcatenation = Localization.LoadString("CONTACT_FNAME_LNAME_CONCATENATION");

        /// <summary>
        /// Any exception is traced and turned into an empty string. A null contact skips the name
        /// checks and reaches the phone fallback, where GetDefaultNumber gives "", so the result is
        /// "".
        /// </summary>
        public static string GetContactIdentifier(DirectoryContact contact)
        {
            try
            {
                string ret = null;
                if (null != contact)
                {
                    if (contact.DISPLAY_NAME != null)
                    {
                        ret = contact.DISPLAY_NAME;
                    }

                    // An empty display name counts as missing. A display name made only of spaces
                    // is kept as it is, because only the name concatenation below is trimmed.
                    if (ret == null || ret.Length == 0)
                    {
                        // Use firstname lastname concatenation
                        if (contact.LASTNAME != null && contact.LASTNAME.Length > 0)
                        {
                            // Try first + last
                            if (contact.FIRSTNAME != null && contact.FIRSTNAME.Length > 0)
                            {
                                ret = string.Format(s_fNamelNameConcatenation, contact.LASTNAME, contact.FIRSTNAME);
                            }
                            else
                            {
                                ret = contact.LASTNAME;
                            }
                        }
                        else if (contact.FIRSTNAME != null && contact.FIRSTNAME.Length > 0)
                        {
                            ret = contact.FIRSTNAME;
                        }

                        if (ret != null)
                        {
                            // Trims whichever of the concatenation, the last name alone or the
                            // first name alone was chosen.
                            ret = ret.Trim();
                        }
                    }

                    if (ret == null || ret.Length == 0)
                    {
                        // Try username
                        if (contact.USERID != null)
                        {
                            // Used untrimmed. An empty user id leaves ret empty, so the company
                            // check still runs.
                            ret = contact.USERID;
                        }
                    }

                    if (ret == null || ret.Length == 0)
                    {
						// Try company
						if (contact.COMPANY != null)
						{
							ret = contact.COMPANY;
						}
                    }
                }

                // Fall back on the phone number
                if (ret == null || ret.Length == 0)
                {
                    // GetDefaultNumber gives "" rather than null when nothing is found.
                    // GetDisplayPhoneNumber then drops any normalized part after a newline.
                    ret = GetDefaultNumber(contact);
                    if (ret != null)
                    {
                        ret = GetDisplayPhoneNumber(ret);
                    }
                }

                return ret;
            }
            catch (System.Exception e)
            {
                TraceTopics.Directory.exception(e, "Directory.GetContactIdentifier");
                return string.Empty;
            }
        }

        /// <summary>
        /// An explicit PRIMARY_NO wins even when that field is empty. For example, "M" with an
        /// empty MOBILE returns "" instead of trying another number. An unrecognized code leaves
        /// number at string.Empty. Codes are matched case-sensitively by the switch.
        /// </summary>
        public static string GetDefaultNumber(DirectoryContact contact)
        {
            string number = string.Empty;
            if (null == contact)
            {
                return number;
            }

            if (null != contact.PRIMARY_NO && contact.PRIMARY_NO.Length > 0)
            {
                switch (contact.PRIMARY_NO)
                {
                    case ContactPrimaryNoValues.EXTENSION:
                        number = contact.EXT;
                        break;
                    case ContactPrimaryNoValues.BUSINESS_PHONE:
                        number = contact.BUS_PHONE;
                        break;
                    case ContactPrimaryNoValues.BUSINESS_PHONE2:
                        number = contact.BUS_PHONE2;
                        break;
                    case ContactPrimaryNoValues.HOME_PHONE:
                        number = contact.HOME_PHONE;
                        break;
                    case ContactPrimaryNoValues.HOME_PHONE2:
                        number = contact.HOME_PHONE2;
                        break;
                    case ContactPrimaryNoValues.MOBILE_PHONE:
                        number = contact.MOBILE;
                        break;
                    case ContactPrimaryNoValues.FAX_PHONE:
                        number = contact.FAX;
                        break;
                    case ContactPrimaryNoValues.PAGER_PHONE:
                        number = contact.PAGER;
                        break;
                    case ContactPrimaryNoValues.ASSISTANT_PHONE:
                        number = contact.ASSISTANT_PHONE;
                        break;
                }
                // The chosen field itself may be null, and it is mapped to "" so callers never see
                // null.
                if (null == number)
                {
                    return string.Empty;
                }
                return number;
            }
            // Using standard default order
            if (contact.EXT != null && contact.EXT.Length > 0)
            {
                // The extension beats every other field. Business phone 2 is only tried after home
                // phone 1, which differs from the order of the constants.
                number = contact.EXT;
            }
            else if (contact.BUS_PHONE != null && contact.BUS_PHONE.Length > 0)
            {
                number = contact.BUS_PHONE;
            }
            else if (contact.HOME_PHONE != null && contact.HOME_PHONE.Length > 0)
            {
                number = contact.HOME_PHONE;
            }
            else if (contact.BUS_PHONE2 != null && contact.BUS_PHONE2.Length > 0)
            {
                number = contact.BUS_PHONE2;
            }
            else if (contact.HOME_PHONE2 != null && contact.HOME_PHONE2.Length > 0)
            {
                number = contact.HOME_PHONE2;
            }
            else if (contact.MOBILE != null && contact.MOBILE.Length > 0)
            {
                number = contact.MOBILE;
            }
            else if (contact.ASSISTANT_PHONE != null && contact.ASSISTANT_PHONE.Length > 0)
            {
                number = contact.ASSISTANT_PHONE;
            }
            else if (contact.PAGER != null && contact.PAGER.Length > 0)
            {
                number = contact.PAGER;
            }
            else
            {
                if (contact.FAX != null && contact.FAX.Length > 0)
                {
                    number = contact.FAX;
                }
            }
            if (null == number)
            {
                return string.Empty;
            }
            return number;
        }

        /// <summary>
        /// For "555-1234\n5551234" this returns "555-1234". A newline at index 0, or no newline at
        /// all, returns the input unchanged.
        /// </summary>
        public static string GetDisplayPhoneNumber(string number)
        {
            if (number == null || number.Length == 0)
            {
                return string.Empty;
            }

            // Find the normalized delimiter and use the substring in front of it
            int intNormalizedIndex = number.IndexOf("\n");

            // No delimiter means no normalized version, so return the provided number
            if (intNormalizedIndex >= 1)
            {
                // Found a delimiter and not in the first position
                return number.Substring(0, intNormalizedIndex);
            }

            // No normalized version, so return the provided number
            return number;
        }

        /// <summary>
        /// For "555-1234\n5551234" this returns "5551234". Without a usable delimiter it returns
        /// the same string as GetDisplayPhoneNumber.
        /// </summary>
        public static string GetNormalizedPhoneNumber(string number)
        {
            if (number == null || number.Length == 0)
            {
                return string.Empty;
            }

            // Find the normalized delimiter and use the substring after it
            int intNormalizedIndex = number.IndexOf("\n");

            // No delimiter means no normalized version, so return the provided number
            if (intNormalizedIndex >= 1)
            {
                // Found a delimiter and not in the first position
                return number.Substring(intNormalizedIndex + 1);
            }

            // No normalized version, so return the provided number
            return number;
        }

        /// <summary>
        /// A two-character marker sets autoDialExt. "555/^12" and "555^/12" both give base "555",
        /// ext "12" and true, while "555^12" gives "555", "12" and false. A two-character marker
        /// found at index 0 is not accepted and falls through to the single "^" search. With no
        /// marker, ext is empty and the whole input is the base.
        /// </summary>
        public static void SeparateExtension(string wholeNumber, out string baseNumber, out string ext, out bool autoDialExt)
        {
            // Handle the case where the provided number is null or an empty string
            if (wholeNumber == null || wholeNumber.Length == 0)
            {
                baseNumber = ext = string.Empty;
                autoDialExt = false;
                return;
            }
            // Find the extension character and build the resuting string
            int index = wholeNumber.IndexOf("/^");

            // Handle case where user swapped the delimiters
            if (0 >= index)
            {
                index = wholeNumber.IndexOf("^/");
            }

            // Handle case when they only select one of the delimiters
            if (0 >= index)
            {
                index = wholeNumber.IndexOf("^");
                autoDialExt = false;
            }
            else
            {
                autoDialExt = true;
            }

            // No extension separator found
            if (index < 0)
            {
                baseNumber = wholeNumber;
                ext = string.Empty;
                return;
            }

            baseNumber = wholeNumber.Substring(0, index);
            if (autoDialExt)
            {
                // Skips both marker characters. The single "^" case below skips only one.
                ext = wholeNumber.Substring(index + 2);
            }
            else
            {
                ext = wholeNumber.Substring(index + 1);
            }
        }

        /// <summary>
        /// This is the inverse of SeparateExtension, and it writes only the "/^" form. ext must not
        /// be null, since its Length is read. An empty ext yields just baseNumber and ignores
        /// autoDialExt. Example: "555", "12", true gives "555/^12".
        /// </summary>
        public static string BuildWholeNumber(string baseNumber, string ext, bool autoDialExt)
        {
            StringBuilder result = new StringBuilder();
            result.Append(baseNumber);
            if( ext.Length > 0 )
            {
                if( autoDialExt )
                {
                    result.Append("/^");
                }
                else
                {
                    result.Append("^");
                }
            }
            result.Append(ext);
            return result.ToString();
        }
    }
}
