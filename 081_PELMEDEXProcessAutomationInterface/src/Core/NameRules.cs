/*
 * Validates a proposed object name and reports the first rule it breaks, as both an error code and
 * a message. The checks run in a fixed order: blank first, then length, then forbidden path
 * characters, surrounding whitespace or control characters.
 */
using System;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>The rules every name of a designable object follows: not empty, at most 100 characters, no control or path characters.</summary>
    public static class NameRules
    {
        public const int MaxLength = 100;
        private static readonly char[] InvalidCharacters = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        public static bool Check(string name, out NameValidationError error, out string message)
        {
            error = NameValidationError.None;
            message = null;
            // Whitespace-only counts as empty, so "   " yields Empty rather than
            // InvalidCharacters.
            if (name == null || name.Trim().Length == 0)
            {
                error = NameValidationError.Empty;
                message = "A name is required.";
            }
            else if (name.Length > MaxLength)
            {
                // The limit applies to the raw, untrimmed length, so 100 characters pass and 101
                // fail.
                error = NameValidationError.TooLong;
                message = string.Format("A name can have at most {0} characters.", MaxLength);
            }
            else if (name.IndexOfAny(InvalidCharacters) >= 0 || name.Trim() != name || HasControlCharacter(name))
            {
                // Reached for a path character, a leading or trailing space (for example "a "), or
                // any control character such as a tab.
                error = NameValidationError.InvalidCharacters;
                message = string.Format("The name '{0}' has characters that a name cannot hold (\\ / : * ? \" < > |, or leading or trailing spaces).", name);
            }
            // True only when none of the branches above set an error.
            return error == NameValidationError.None;
        }

        private static bool HasControlCharacter(string name)
        {
            foreach (char c in name)
            {
                if (Char.IsControl(c))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
