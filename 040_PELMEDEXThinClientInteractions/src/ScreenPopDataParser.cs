using System;
using System.Collections.Generic;

using System.Text.RegularExpressions;

namespace PELMEDEX.ThinClient.Interactions {
    /// <summary>
    /// Parser for screen pop data from Interaction Properties
    /// coming from Intelligent Assistance.
    /// </summary>
    public class ScreenPopDataParser : IScreenPopDataParser {

        #region ScreenPopDataParser :: Fields, Properties, and Constants (for RegEx)

        /// <summary>
        /// Unescapes \\ and \| (and \=) to the bare character after the backslash; for example a\|b
        /// becomes a|b.
        /// </summary>
        private const string ReplacePattern = @"\\([\\|=])";
        private const string ReplaceWith = "$1";
        private const string SplitPattern =
            @"\s*(?<name>[^=\s]+)     # name can be anything w/o an equal or space, reference with group named 'name'
              \s*=\s*                 # equals sign can have arbitrary space before or after it
              (?<value>               # start capturing a ‘value’
                (                 # valid chars follow...
                    [^\\|\s]+      # workhorse of regex, a value mostly doesn't have '\', '|', or spaces
                    |            
                    \\.            # allow escaped sequences such as \| and \t
                    |
                    \s*?(?!\||$)   # if there are spaces, they must not be at the end of a value
                )*                # we'll only need to repeat this if we hit an escape or a space
              )  
              \s*                     # allow trailing whitespace after a value
              (\||$)                  # either we end the string or we have a pipe to separate groups";
        /// <summary>
        /// IgnorePatternWhitespace is needed because the pattern is laid out over lines with #
        /// comments; without it those spaces and comments would be matched literally.
        /// </summary>
        private static readonly Regex Parser = new Regex(SplitPattern, RegexOptions.IgnorePatternWhitespace);
        #endregion ScreenPopDataParser :: Fields, Properties, and Constants


        #region ScreenPopDataParser :: IScreenPopDataParser interface implementation

        /// <summary>
        /// Parses screen pop data into a dictionary of name/value pairs
        /// </summary>
        /// <param name="rawData">The unparsed screen pop data.</param>
        /// <remarks>If this method fails, the method returns an empty dictionary with no exceptions.
        /// NOTE: The current implementation is based on a the assumption that the pairs are separated by the pipe character (|), and the pair are seperated by the equals sign.
        /// Pipes can be escaped in values using the backslash character  A backslash can also be escaped.  You do not need to escape the equals character.
        /// </remarks> 
        public IDictionary<string, string> Parse(string rawData) {

            // Names compare case-insensitively, so "Name" and "NAME" clash.
            var nameValuePairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (rawData == null) {
                return nameValuePairs;
            }

            var input = rawData.Trim();
            if (String.IsNullOrEmpty(input)) {
                return nameValuePairs;
            }

            // Text that matches no name=value shape is skipped silently, not reported.
            foreach (Match match in Parser.Matches(input)) {

                string name = Regex.Replace(match.Groups["name"].Value, ReplacePattern, ReplaceWith);
                string value = Regex.Replace(match.Groups["value"].Value, ReplacePattern, ReplaceWith);
                if (String.IsNullOrEmpty(name) == false) {
                    // A repeated name (ignoring case) keeps the last value given for it.
                    nameValuePairs[name] = value;
                }
            }
            return nameValuePairs;
        }
        #endregion
    }

}
