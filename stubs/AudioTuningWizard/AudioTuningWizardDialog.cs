// Stand-in for the vendor's native audio tuning wizard (PELMEDEX.Interop.AudioTuningWizard): a plain dialog that picks
// the input and output device. The machine's audio devices are read from the file named by env PELMEDEX_AUDIO_DEVICES
// (lines "in:Name{guid}" / "out:Name{guid}"); without it one stand-in microphone and one speaker are present.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.Interop.AudioTuningWizard
{
    public enum ClientApplicationType { CIC, SIPSoftPhone }

    public class AudioTuningWizardDialog
    {
        static string _LangCode = "en-US";
        public ClientApplicationType ClientApplicationType { get; set; }
        public string AudioInputDeviceName { get; set; }
        public string AudioOutputDeviceName { get; set; }

        /// <summary>Sets the wizard's language; 0 on success, 1 for a code that names no culture.</summary>
        public static int SetDefaultLangCode(string code)
        {
            try { _LangCode = new System.Globalization.CultureInfo(code).Name; return 0; } catch (ArgumentException) { return 1; }
        }

        static string[] Devices(string kind)
        {
            string file = Environment.GetEnvironmentVariable("PELMEDEX_AUDIO_DEVICES");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return new[] { kind == "in" ? "Microphone (stand-in){8b1e0001-0000-0000-0000-000000000001}" : "Speakers (stand-in){8b1e0002-0000-0000-0000-000000000002}" };
            return File.ReadAllLines(file).Where(l => l.StartsWith(kind + ":")).Select(l => l.Substring(kind.Length + 1).Trim()).ToArray();
        }

        static int Fill(string kind, StringBuilder buffer, int size)
        {
            string s = string.Join("|", Devices(kind));
            buffer.Length = 0;
            buffer.Append(s.Length < size ? s : s.Substring(0, size - 1));
            return Devices(kind).Length;
        }

        public static int GetAvailableAudioInputDevices(StringBuilder buffer, int size) { return Fill("in", buffer, size); }
        public static int GetAvailableAudioOutputDevices(StringBuilder buffer, int size) { return Fill("out", buffer, size); }

        public DialogResult ShowDialog() { return ShowDialog(IntPtr.Zero); }

        /// <summary>Shows the two device lists; OK keeps the chosen names.</summary>
        public DialogResult ShowDialog(IntPtr hwndParent)
        {
            using (Form f = new Form { Text = "Audio Tuning Wizard", Width = 420, Height = 200, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, MaximizeBox = false, MinimizeBox = false })
            {
                ComboBox inBox = Box(f, "Microphone:", 15, Devices("in"), AudioInputDeviceName), outBox = Box(f, "Speakers:", 50, Devices("out"), AudioOutputDeviceName);
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 230, Top = 100 }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 315, Top = 100 };
                f.Controls.AddRange(new Control[] { ok, cancel });
                f.AcceptButton = ok; f.CancelButton = cancel;
                DialogResult r = f.ShowDialog();
                if (r == DialogResult.OK)
                {
                    AudioInputDeviceName = inBox.Text;
                    AudioOutputDeviceName = outBox.Text;
                }
                return r;
            }
        }

        static ComboBox Box(Form f, string label, int top, string[] items, string selected)
        {
            ComboBox b = new ComboBox { Left = 100, Top = top, Width = 290, DropDownStyle = ComboBoxStyle.DropDownList };
            b.Items.AddRange(items);
            int i = Array.FindIndex(items, x => x.StartsWith(selected ?? "\0", StringComparison.OrdinalIgnoreCase));
            if (items.Length > 0) b.SelectedIndex = Math.Max(0, i);
            f.Controls.Add(new Label { Text = label, Left = 10, Top = top + 3, Width = 90 });
            f.Controls.Add(b);
            return b;
        }
    }
}
