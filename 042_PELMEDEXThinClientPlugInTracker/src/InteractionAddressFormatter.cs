using System.Text;
using System.Text.RegularExpressions;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// Helper class to convert a telephone address to a string that looks like a telephone number
	/// </summary>
	internal static class InteractionAddressFormatter
	{

        /// <summary>
        /// Determines whether an address is a phone number.
        /// </summary>
        /// <param name="iAddress">The address to check.</param>
        /// <returns>Whether or not the address is a phone number.</returns>
        public static bool IsPhoneNumber(string iAddress)
        {
            // Check for internal numbers that start with '/'
            if (iAddress[0] == '/' ||
            // International numbers that start with '+'
                (iAddress[0] == '+') ||
                // North America numbers that start with "1"
                (iAddress[0] == '1' &&
                (iAddress.Length == 11 ||
                 iAddress.Length == 8 ||
                 Regex.IsMatch(iAddress, @"^1(\d{10}|\d{7})\^\d+$"))))
            {
                // Only the first character and, for '1', the length or extension form are tested, so "+abc" or "/x"
                // also count as phone numbers.
                return true;
            }

            long test; // Local numbers that start with their area code

            // A leading '0' plus a successful long parse, or 10 or 7 digits with an extension: "0123456"
            // and "4855512323^213" are phone numbers, "0123-456" is not.
            if ((iAddress[0] == '0' && long.TryParse(iAddress, out test)) || Regex.IsMatch(iAddress, @"^(\d{10}|\d{7})\^\d+$"))
                return true;

            return false;
        }

        /// <summary>
        /// Determines whether an address is an email address.
        /// </summary>
        /// <param name="iAddress">The address to check.</param>
        /// <returns>Whether or not the address is an email address.</returns>
        public static bool IsEmailAddress(string iAddress)
        {
            // Any text with a non-empty part before an '@' and at least one character after it
            // matches, for example "a@b".
            Regex r = new Regex(@"(?<user>[^@]+)@(?<host>.+)");
            Match m = r.Match(iAddress);
            return m.Success;
        }

        /// <summary>
        /// Formats an interaction address.
        /// </summary>
        /// <param name="iAddress">The address to format.</param>
        /// <returns>A formatted address.</returns>
		public static string FormatInteractionAddress(string iAddress)
		{
			if (string.IsNullOrEmpty(iAddress))
				return string.Empty;

			// IsPhoneNumber reads iAddress[0], so the null and empty check above must come first.
			if (IsPhoneNumber(iAddress))
			{
				// Local numbers that start with '/'
				if (iAddress[0] == '/')
				{
					StringBuilder longInternalNumber = new StringBuilder();
					longInternalNumber.Append(Localization.LoadString("EXTENSION"));
					longInternalNumber.Append(" ");
					longInternalNumber.Append(iAddress.Substring(1));
					return longInternalNumber.ToString();
				}
				else if (iAddress[0] == '+') // International numbers that start with '+'
				{
					// Country code, area code, and trunk code
					// +44 (0) 20 123 4567
					if (iAddress.Length == 12)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append("(");
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append(iAddress[4]);
						newAddress.Append(") ");
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append(iAddress[7]);
						newAddress.Append("-");
						newAddress.Append(iAddress[8]);
						newAddress.Append(iAddress[9]);
						newAddress.Append(iAddress[10]);
						newAddress.Append(iAddress[11]);
						return newAddress.ToString();
					}
					else if (iAddress.Length == 9) // number
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append(iAddress[4]);
						newAddress.Append("-");
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append(iAddress[7]);
						newAddress.Append(iAddress[8]);
						return newAddress.ToString();
					}
					else if (iAddress.Length == 8) // number
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append("-");
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append(iAddress[7]);
						return newAddress.ToString();
					}

					// Country code, area code, extension
					// Matches +14855512323^213
					Regex intExtNumber = new Regex(@"^\+1\d{10}\^\d+$");
					Match intMatch = intExtNumber.Match(iAddress);
					if (intMatch.Success)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append("(");
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append(iAddress[4]);
						newAddress.Append(")");
						newAddress.Append(" ");
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append(iAddress[7]);
						newAddress.Append("-");
						newAddress.Append(iAddress[8]);
						newAddress.Append(iAddress[9]);
						newAddress.Append(iAddress[10]);
						newAddress.Append(iAddress[11]);
						newAddress.Append(" ");
						newAddress.Append(Localization.LoadString("EXTENSION"));
						newAddress.Append(" ");
						newAddress.Append(iAddress.Substring(13, iAddress.Length - 13));
						return newAddress.ToString();
					}

					// Country code, area code
					Regex intAreaCode = new Regex(@"^\+\d{10}\^\d+$");
					intMatch = intAreaCode.Match(iAddress);

					if (intMatch.Success)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append("(");
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append(")");
						newAddress.Append(" ");
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append("-");
						newAddress.Append(iAddress[7]);
						newAddress.Append(iAddress[8]);
						newAddress.Append(iAddress[9]);
						newAddress.Append(iAddress[10]);
						newAddress.Append(" ");
						newAddress.Append(Localization.LoadString("EXTENSION"));
						newAddress.Append(" ");
						newAddress.Append(iAddress.Substring(12, iAddress.Length - 12));
						return newAddress.ToString();
					}
				}
				else if (iAddress[0] == '1') // North America numbers that start with "1"
				{
					// Number: 14855512323
					if (iAddress.Length == 11)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append("(");
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append(") ");
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append("-");
						newAddress.Append(iAddress[7]);
						newAddress.Append(iAddress[8]);
						newAddress.Append(iAddress[9]);
						newAddress.Append(iAddress[10]);
						return newAddress.ToString();
					}
					// Number: 14855512
					else if (iAddress.Length == 8)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append("-");
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append(iAddress[7]);
						return newAddress.ToString();
					}

					// Country code, area code, extension
					// Matches 14855512323^213
					Regex naExtNumber = new Regex(@"^1\d{10}\^\d+$");
					Match naMatch = naExtNumber.Match(iAddress);
					if (naMatch.Success)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append("(");
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append(")");
						newAddress.Append(" ");
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append("-");
						newAddress.Append(iAddress[7]);
						newAddress.Append(iAddress[8]);
						newAddress.Append(iAddress[9]);
						newAddress.Append(iAddress[10]);
						newAddress.Append(" ");
						newAddress.Append(Localization.LoadString("EXTENSION"));
						newAddress.Append(" ");
						// The '^' is at index 11, so the extension begins at 12: "14855512323^213"
						// gives "(485) 551-2323" followed by the localized extension label and
						// "213".
						newAddress.Append(iAddress.Substring(12, iAddress.Length - 12));
						return newAddress.ToString();
					}

					// Matches 14855512^213
					Regex naExtNumber7 = new Regex(@"^1\d{7}\^\d+$");
					naMatch = naExtNumber7.Match(iAddress);
					if (naMatch.Success)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append(iAddress[3]);
						newAddress.Append("-");
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append(iAddress[7]);
						newAddress.Append(" ");
						newAddress.Append(Localization.LoadString("EXTENSION"));
						newAddress.Append(" ");
						// The '^' is at index 8, so the extension begins at 9.
						newAddress.Append(iAddress.Substring(9, iAddress.Length - 9));
						return newAddress.ToString();
					}
				} // END NA number
				else if ((iAddress[0] != '1')) // All Local numbers
				{

					// Area code, 	trunk (optional), and extension
					// 4855512323^213
					Regex extNumber = new Regex(@"^\d{10}\^\d+$");
					Match match = extNumber.Match(iAddress);
					if (match.Success)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append("(");
						newAddress.Append(iAddress[0]);
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append(")");
						newAddress.Append(" ");
						newAddress.Append(iAddress[3]);
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append("-");
						newAddress.Append(iAddress[6]);
						newAddress.Append(iAddress[7]);
						newAddress.Append(iAddress[8]);
						newAddress.Append(iAddress[9]);
						newAddress.Append(" ");
						newAddress.Append(Localization.LoadString("EXTENSION"));
						newAddress.Append(" ");
						newAddress.Append(iAddress.Substring(11, iAddress.Length - 11));
						return newAddress.ToString();
					}

					// Local number with 7 digits with extension
					// Matches 4855512^213
					Regex extNumber7 = new Regex(@"^\d{7}\^\d+$");
					match = extNumber7.Match(iAddress);
					if (match.Success)
					{
						StringBuilder newAddress = new StringBuilder();
						newAddress.Append(iAddress[0]);
						newAddress.Append(iAddress[1]);
						newAddress.Append(iAddress[2]);
						newAddress.Append("-");
						newAddress.Append(iAddress[3]);
						newAddress.Append(iAddress[4]);
						newAddress.Append(iAddress[5]);
						newAddress.Append(iAddress[6]);
						newAddress.Append(" ");
						newAddress.Append(Localization.LoadString("EXTENSION"));
						newAddress.Append(" ");
						newAddress.Append(iAddress.Substring(8, iAddress.Length - 8));
						return newAddress.ToString();
					}
				} // END local number
			}

			// Anything unmatched, including emails and phone numbers of other lengths, is returned
			// unchanged.
			return iAddress;
		}
	}
}
