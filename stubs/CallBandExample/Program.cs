// Example host for part 049: plays the Windows shell for the taskbar call band. It runs the band's COM
// registration function, creates the band (as the shell does from its COM class), shows it in a "taskbar"
// window and closes it with CloseDW; it types and dials like a user, and prints what the band shows.
// Usage: CallBandExample.exe [number-to-dial [button-to-click-after-the-call ...]]  (with the client running)
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PELMEDEX.Integrations.PlugIn.Windows.CallControl;
using PELMEDEX.Integrations.Windows.Base;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        CallBand.Register(typeof(CallBand));
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(DeskBand.GetClassKeyName(typeof(CallBand))))
            Console.WriteLine("registered band: " + (key != null ? key.GetValue(null) : "(none)"));

        var band = new CallBand();
        var taskbar = new Form { Text = "Taskbar", ClientSize = new Size(720, 32), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
        band.Dock = DockStyle.Fill;
        taskbar.Controls.Add(band);
        ToolStrip strip = band.DeskBandToolStrip;
        ToolStripItem number = strip.Items["numToDial"], dial = strip.Items["dial"], caller = strip.Items["callerInfo"];
        string last = null;
        int step = 0, wait = 0;
        var timer = new Timer { Interval = 250 };
        timer.Tick += delegate
        {
            string shown = string.Format("logged on={0} caller='{1}' buttons=[{2}]", number.Enabled, caller.Text,
                string.Join(" ", strip.Items.OfType<ClientActionButton>().Where(b => b.Available).Select(b => b.Name + (b.Enabled ? "+" : "") + (b.Checked ? "*" : ""))));
            if (shown != last) Console.WriteLine(last = shown);
            if (++wait < 8) return; // let the band settle between steps
            if (step == 0 && number.Enabled && args.Length > 0) { number.Text = args[0]; dial.PerformClick(); Console.WriteLine("dialed " + args[0]); step++; wait = 0; }
            else if (step >= 1 && step < args.Length && caller.Enabled)
            {
                var button = strip.Items.OfType<ClientActionButton>().FirstOrDefault(b => b.Name == "action" + args[step]);
                if (button != null && button.Enabled) { Click(strip, button); Console.WriteLine("clicked " + args[step]); step++; wait = 0; }
            }
            else if ((step == args.Length && wait > 20) || wait > 120) taskbar.Close();
        };
        taskbar.Shown += delegate { timer.Start(); };
        taskbar.FormClosing += delegate { timer.Stop(); band.CloseDW(0); CallBand.Unregister(typeof(CallBand)); Console.WriteLine("band closed and unregistered"); };
        Application.Run(taskbar);
    }

    /// <summary>A mouse click on a strip's button: the strip reports the clicked item (ToolStrip.OnItemClicked).</summary>
    static void Click(ToolStrip strip, ToolStripItem item)
    {
        typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(strip, new object[] { new ToolStripItemClickedEventArgs(item) });
    }
}
