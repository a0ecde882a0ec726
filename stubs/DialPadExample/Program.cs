// Example host for part 026: stands in for a host form (such as 017's CallForm) that shows the DialPad and
// TelephoneDisplay and appends each pushed digit to the display. Usage: DialPadExample.exe [System|GelButton]
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.DialPad;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        var display = new TelephoneDisplay { Location = new Point(8, 8), Size = new Size(180, 56), DestinationCallerIdText = "Dial:" };
        var pad = new DialPad { Location = new Point(8, 72), ButtonSize = new Size(56, 40) };
        pad.Size = new Size(3 * 56 + 2 * 8 + 4, 4 * 40 + 3 * 8 + 4);
        if (args.Length > 0)
            pad.ButtonStyle = (ButtonRenderStyle)Enum.Parse(typeof(ButtonRenderStyle), args[0]);
        pad.ButtonPushed += (s, e) => { display.DialText += e.ButtonText; Console.WriteLine(e.Button + " " + e.ButtonText); };
        pad.Click += (s, e) => pad.Focus();
        var form = new Form { Text = "Dial pad", ClientSize = new Size(204, 272) };
        form.Controls.Add(display);
        form.Controls.Add(pad);
        Application.Run(form);
    }
}
