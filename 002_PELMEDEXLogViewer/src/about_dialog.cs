/*
 * Builds and shows a modal About box with a centred label giving the viewer's file version and the
 * last-write time of the running assembly. The box reuses the owner's icon, so owner must not be
 * null.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>The About box: product, version and build date of the viewer.</summary>
    public class about_dialog : Form
    {
        public static void show_about_dialog(Form owner)
        {
            using (about_dialog d = new about_dialog())
            {
                string path = Assembly.GetExecutingAssembly().Location;
                Label l = new Label
                {
                    Text = string.Format("PELMEDEX Log Viewer\r\nVersion {0}\r\nBuilt {1}",
                        FileVersionInfo.GetVersionInfo(path).FileVersion, System.IO.File.GetLastWriteTime(path)),
                    TextAlign = System.Drawing.ContentAlignment.MiddleCenter
                };
                DialogLayout.Setup(d, "About Log Viewer", l, new System.Drawing.Size(320, 140), false);
                d.Icon = owner.Icon;
                d.ShowDialog(owner);
            }
        }
    }
}
