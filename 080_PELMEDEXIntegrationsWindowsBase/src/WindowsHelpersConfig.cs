using Microsoft.Win32;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>The integrations' settings of the user (registry, HKEY_CURRENT_USER).</summary>
    public static class WindowsHelpersConfig
    {
        private const string USER_KEY = @"Software\Interactive Intelligence\InteractionClient_Integration";
        public const string INTERACTION_CLIENT_INTEGRATION_REGISTRY_KEY = @"HKEY_CURRENT_USER\" + USER_KEY;
        public const string PHONE_NUMBER_RECOGNIZER_EXPRESSION_VALUE = "PhoneNumberRecognizerExpression";

        /// <summary>A phone number: an optional +, then digits with spaces, dots, dashes or brackets between, 7 digits or more.</summary>
        public const string DEFAULT_PHONE_NUMBER_RECOGNIZER_EXPRESSION = @"\+?\(?\d(?:[\s\.\-\(\)]*\d){6,}";

        /// <summary>The expression that finds a phone number in text: the user's setting, else the default.</summary>
        public static string PhoneNumberRecognizerExpression
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(USER_KEY, false))
                {
                    string value = key != null ? key.GetValue(PHONE_NUMBER_RECOGNIZER_EXPRESSION_VALUE) as string : null;
                    return string.IsNullOrEmpty(value) ? DEFAULT_PHONE_NUMBER_RECOGNIZER_EXPRESSION : value;
                }
            }
        }
    }
}
