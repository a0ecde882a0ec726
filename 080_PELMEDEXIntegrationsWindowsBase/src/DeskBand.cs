using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>
    /// A band of the shell's taskbar: a user control the shell creates by its COM class, shows in the
    /// taskbar and closes. Registration writes the class's band entries (desk-band category) for the user.
    /// </summary>
    public class DeskBand : UserControl
    {
        /// <summary>The component category of desk bands.</summary>
        public const string CATID_DeskBand = "{00021492-0000-0000-C000-000000000046}";

        private string m_Title = string.Empty;
        private Size m_BandMinSize = new Size(-1, -1);

        /// <summary>The name the shell shows for the band.</summary>
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>The smallest size the shell gives the band.</summary>
        public Size BandMinSize
        {
            get { return m_BandMinSize; }
            set { m_BandMinSize = value; MinimumSize = new Size(Math.Max(0, value.Width), Math.Max(0, value.Height)); }
        }

        /// <summary>The shell closes the band: it is hidden and its window destroyed.</summary>
        public virtual void CloseDW(uint dwReserved)
        {
            Hide();
            Dispose();
        }

        public void GetClassID(ref Guid pClassID)
        {
            pClassID = GetType().GUID;
        }

        public void IsDirty()
        {
        }

        public void GetSizeMax(ref ulong pcbSize)
        {
            pcbSize = 0;
        }

        /// <summary>The registry key of a COM class of the user.</summary>
        public static string GetClassKeyName(Type p_BandType)
        {
            return @"Software\Classes\CLSID\" + p_BandType.GUID.ToString("B");
        }

        /// <summary>Registers the class as a desk band with its menu name and icon (file and resource id).</summary>
        public static void RegisterBand(Type p_BandType, string p_Name, string p_IconFile, int p_IconId)
        {
            using (RegistryKey classKey = Registry.CurrentUser.CreateSubKey(GetClassKeyName(p_BandType)))
            {
                classKey.SetValue(null, p_Name);
                classKey.SetValue("MenuText", p_Name);
                classKey.SetValue("HelpText", p_Name);
                using (RegistryKey icon = classKey.CreateSubKey("DefaultIcon"))
                {
                    icon.SetValue(null, string.Format("{0},-{1}", p_IconFile, p_IconId));
                }
                using (RegistryKey category = classKey.CreateSubKey(@"Implemented Categories\" + CATID_DeskBand))
                {
                }
            }
            BaseTraceTopics.IntegrationsBase.note("Registered desk band {} as '{}'", p_BandType.FullName, p_Name);
        }

        public static void UnregisterBand(Type p_BandType)
        {
            Registry.CurrentUser.DeleteSubKeyTree(GetClassKeyName(p_BandType), false);
            BaseTraceTopics.IntegrationsBase.note("Unregistered desk band {}", p_BandType.FullName);
        }
    }
}
