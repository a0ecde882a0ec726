using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>Lists the installed language packs: the culture-named subkeys of HKLM\registryPath.</summary>
    public class InstalledLanguagesComboBox : ComboBox
    {
        public CultureInfo SelectedCulture { get { return SelectedItem as CultureInfo; } }

        /// <summary>Fills the list and selects the language; with no language pack the box shows the language and is disabled.</summary>
        public void Fill(string registryPath, string language)
        {
            Items.Clear();
            DisplayMember = "NativeName";
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryPath))
                foreach (string name in key == null ? new string[0] : key.GetSubKeyNames())
                {
                    try { Items.Add(new CultureInfo(name)); } catch (ArgumentException) { }
                }
            Enabled = Items.Count > 0;
            CultureInfo current = string.IsNullOrEmpty(language) ? CultureInfo.CurrentUICulture : new CultureInfo(language);
            int i = Items.IndexOf(current);
            if (i < 0) i = Items.Add(current);
            SelectedIndex = i;
        }
    }
}
