/*
 * Static phone-number and exception-text helpers for the CRM client. GetRawTN strips a formatted
 * North American number down to its ten digits. GetQueryTN then turns those digits into a wildcard
 * pattern that matches them with any characters in between. ExtractPhoneNbr pulls the first number
 * out of free text, using the regex held by the application context. ExpandExceptionMessage
 * flattens a chain of exceptions into one line.
 */
namespace PELMEDEX.Integrations.MSCRMClient
{
    using System;
    using System.Text.RegularExpressions;

    public class Helpers
    {
        #region Static Contstructs
        /// <summary>
        /// Not anchored, so it matches a number anywhere in the input. "1 (317) 555-1234" gives
        /// digits1=317, digits2=555 and digits3=1234.
        /// </summary>
        private static Regex ms_sipPhoneRegEx = new Regex(@"1?(-|\s)?\(?(?<digits1>\d{3})\)?(-|\s)?(?<digits2>\d{3})(-|\s)?(?<digits3>\d{4})");
        #endregion

        #region Methods

        public static string ExpandExceptionMessage(Exception p_Exception)
        {
            string val = p_Exception.Message;
            // Scroll through any and all InnerExceptions and build up the message...
            Exception ex = p_Exception.InnerException;
            // The count caps the walk at 50 inner exceptions, so a very deep chain still ends. A
            // null p_Exception fails earlier, when Message is read.
            for (int count=0; ex != null && count++ < 50; ex = ex.InnerException)
            {
                val = $"{val} - {ex.Message}";
            }
            return val;
        }

        public static string GetRawTN(string p_FormattedTN)
        {
            using (TraceTopics.CRM_Main.scope("GetRawTN"))
            {
                string retVal = p_FormattedTN;
                try
                {
                    if (ms_sipPhoneRegEx.IsMatch(p_FormattedTN))
                    {
                        GroupCollection gMatches = ms_sipPhoneRegEx.Match(p_FormattedTN).Groups;
                        if (gMatches.Count > 0)
                        {
                            TraceTopics.CRM_Main.note("I have the right number of captures.  Assembling raw TN.");
                            // Joins the three named groups. "1 (317) 555-1234" becomes
                            // "3175551234", which drops the optional leading 1 and all separators.
                            retVal = string.Format("{0}{1}{2}", gMatches["digits1"], gMatches["digits2"], gMatches["digits3"]);
                            { TraceTopics.CRM_Main.note("Raw TN is: {}.", retVal); }
                        }
                        else
                        {
                            { TraceTopics.CRM_Main.note("There was an invalid number of captures.  Leaving raw TN as {}", retVal); }
                        }
                    }
                    else
                    {
                        { TraceTopics.CRM_Main.note("A match was not found.  Leaving raw TN as {}", retVal); }
                    }
                }
                catch (Exception ex)
                {
                    // On any exception, for example a null input rejected by IsMatch, the input is
                    // returned unchanged.
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in Helpers.GetRawTN");
                }
                return retVal;
            }
        }

        public static string GetQueryTN(string p_RawTN)
        {
            using (TraceTopics.CRM_Main.scope("Helpers.GetQueryTN"))
            {
                { TraceTopics.CRM_Main.note("p_RawTN='{}'", p_RawTN); }
                string retVal = string.Empty;
                int index;
                for (index = 0; index < p_RawTN.Length; ++index)
                {
                    // Drops a leading country-code 1 only when more than six characters remain, so
                    // short inputs keep their first digit.
                    if (index == 0 && p_RawTN[index] == '1' && p_RawTN.Length > 6)
                        continue;
                    // Puts a % before every digit: "3175551234" becomes "%3%1%7%5%5%5%1%2%3%4%".
                    // An empty input yields just "%".
                    retVal = retVal + "%" + p_RawTN[index];
                }
                retVal = retVal + "%";
                { TraceTopics.CRM_Main.verbose("Return: {}", retVal); }
                return retVal;
            }
        }

        public static string ExtractPhoneNbr(string p_text)
        {
            using (TraceTopics.CRM_Main.scope("Helpers.ExtractPhoneNbr"))
            {
                { TraceTopics.CRM_Main.note("p_text='{}'", p_text); }
                Match phoneMatch = CAppContext.AppContext.PhoneRegex.Match(p_text);
                { TraceTopics.CRM_Main.verbose("Return: {}", phoneMatch.Value); }
                // Match.Value is the empty string when nothing matched, so callers get "" rather
                // than null.
                return phoneMatch.Value;
            }
        }
        #endregion

    }
}
