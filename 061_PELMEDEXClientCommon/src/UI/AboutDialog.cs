/*
 * Builds a read-only text report from an IAboutImpl and shows it in a fixed dialog. EICAboutImpl
 * must be set before the form loads, since OnLoad reads its name, flags and version. Describe
 * turns the flags into lines, and the ShowClipboard and ShowStatusBar flags add a Copy button and
 * a status strip.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>Shows the product name and version and, as the flags ask, facts about this machine.</summary>
    public class AboutDialog : Form
    {
        readonly TextBox _Text = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        public IAboutImpl EICAboutImpl { get; set; }

        public AboutDialog()
        {
            Width = 420; Height = 300; FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = false; MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_Text); Controls.Add(ok);
            AcceptButton = ok;
        }

        protected override void OnLoad(EventArgs e)
        {
            Text = "About " + EICAboutImpl.ProductName;
            _Text.Text = Describe(EICAboutImpl);
            // These controls are added at load time, only when their flag is set; Copy puts the
            // whole report on the clipboard.
            if ((EICAboutImpl.Flags & AboutDialogFlags.ShowClipboard) != 0) { Button copy = new Button { Text = "Copy", Dock = DockStyle.Bottom }; copy.Click += (s, a) => Clipboard.SetText(_Text.Text); Controls.Add(copy); }
            if ((EICAboutImpl.Flags & AboutDialogFlags.ShowStatusBar) != 0) Controls.Add(new StatusStrip { Items = { EICAboutImpl.ProductName + " " + EICAboutImpl.ProductVersion } });
            base.OnLoad(e);
        }

        /// <summary>The lines the dialog shows.</summary>
        public static string Describe(IAboutImpl about)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(about.ProductName).AppendLine("Version " + about.ProductVersion).AppendLine();
            AboutDialogFlags f = about.Flags;
            // Grouping flags are widened on a local copy, so about.Flags is unchanged.
            // SystemInformation alone yields the computer, processor, memory and disk lines, and
            // OSDetails brings in the operating system line.
            if ((f & AboutDialogFlags.SystemInformation) != 0) f |= AboutDialogFlags.Comm | AboutDialogFlags.ProcessorInfo | AboutDialogFlags.MemInfo | AboutDialogFlags.DiskInfo;
            if ((f & AboutDialogFlags.OSDetails) != 0) f |= AboutDialogFlags.WindowsOS;
            // Lines appear in the order of these checks, not in the order of the flag values.
            if ((f & AboutDialogFlags.Session) != 0) sb.AppendLine("Windows session: " + System.Diagnostics.Process.GetCurrentProcess().SessionId + " (" + Environment.UserDomainName + "\\" + Environment.UserName + ")");
            if ((f & AboutDialogFlags.ShowCopyright) != 0) foreach (System.Reflection.AssemblyCopyrightAttribute c in (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(AboutDialog).Assembly).GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false)) sb.AppendLine(c.Copyright);
            if ((f & AboutDialogFlags.InteractionAttendant) != 0) sb.AppendLine("User: " + Environment.UserDomainName + "\\" + Environment.UserName);
            if ((f & AboutDialogFlags.WindowsOS) != 0) sb.AppendLine("Operating system: " + Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " (64-bit)" : ""));
            if ((f & AboutDialogFlags.Comm) != 0) sb.AppendLine("Computer: " + Environment.MachineName);
            if ((f & AboutDialogFlags.ProcessorInfo) != 0) sb.AppendLine("Processors: " + Environment.ProcessorCount);
            // Shifting by 20 gives whole megabytes, truncated: a working set of 150,000,000 bytes
            // shows as 143 MB.
            if ((f & AboutDialogFlags.MemInfo) != 0) sb.AppendLine("Process memory: " + (Environment.WorkingSet >> 20) + " MB");
            // Only ready fixed drives are listed. Shifting by 30 truncates to whole gigabytes, so
            // under 1 GB free reads as 0.
            if ((f & AboutDialogFlags.DiskInfo) != 0)
                foreach (DriveInfo d in DriveInfo.GetDrives())
                    if (d.IsReady && d.DriveType == DriveType.Fixed) sb.AppendLine("Disk " + d.Name + ": " + (d.AvailableFreeSpace >> 30) + " of " + (d.TotalSize >> 30) + " GB free");
            // License lines follow a blank line, and appear only when there is at least one.
            if (about.LicenseStrings != null && about.LicenseStrings.Count > 0) { sb.AppendLine(); foreach (string license in about.LicenseStrings) sb.AppendLine(license); }
            return sb.ToString();
        }
    }
}
