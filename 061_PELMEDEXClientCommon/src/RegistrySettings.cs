using System;
using System.Globalization;
using Microsoft.Win32;

namespace PELMEDEX.Client.Common
{
    /// <summary>The UI language last used by the client, kept under HKCU\registryPath so the next start (or Outlook) opens in it.</summary>
    public static class RegistrySettings
    {
        const string LastLanguage = "LastUsedLanguage";

        public static void SaveLastUsedLanguage(string registryPath, string language)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryPath))
                key.SetValue(LastLanguage, language ?? string.Empty);
        }

        /// <summary>Null when no language was saved or the saved name is no culture.</summary>
        public static CultureInfo GetLastCulture(string registryPath)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath))
            {
                string name = key == null ? null : key.GetValue(LastLanguage) as string;
                try { return string.IsNullOrEmpty(name) ? null : new CultureInfo(name); }
                catch (ArgumentException) { return null; }
            }
        }
    }
}
