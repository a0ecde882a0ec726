// Example host of the Microsoft CRM band: plays the Windows taskbar (the shell) that hosts the desk band, in a small window,
// while the client runs. Usage: CrmBandExample
//   Registers the band as the shell would, shows it and prints the band's state (connected, licence, CRM settings). The
//   stand-in server refuses the band's licence, so the client passes the band no caller: the band stops there.
using System;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.Integrations.MSCRMClient;

static class Program
{
    static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

    static bool Until(Func<bool> done, int seconds)
    {
        for (int i = 0; i < seconds * 50 && !done(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        return done();
    }

    [STAThread]
    static int Main(string[] args)
    {
        CallControl.Register(typeof(CallControl));
        Console.WriteLine("band registered: {0}", typeof(CallControl).GUID);
        Form taskbar = new Form { Text = "Taskbar (CRM band example)", Width = 420, Height = 80 };
        CallControl band = new CallControl { Dock = DockStyle.Fill };
        taskbar.Controls.Add(band);
        taskbar.Show();
        Until(() => Field<PELMEDEX.Integrations.CallControlBase>(band, "m_callControl") != null
            && Field<PELMEDEX.Integrations.CallControlBase>(band, "m_callControl").CurrentlyConnected, 20);
        PELMEDEX.Integrations.CallControlBase cb = Field<PELMEDEX.Integrations.CallControlBase>(band, "m_callControl");
        Until(() => Field<ToolStripButton>(band, "_btnInfo").Enabled, 5);
        Console.WriteLine("connected to the client: {0}", cb != null && cb.CurrentlyConnected);
        Console.WriteLine("licensed: {0}", Field<bool>(band, "m_bLicenseOK"));
        Console.WriteLine("CRM server: '{0}', organization '{1}', info button enabled: {2}", CAppContext.AppContext.CRMConfig.CRMServerName,
            CAppContext.AppContext.CRMConfig.CRMOrganizationName, Field<ToolStripButton>(band, "_btnInfo").Enabled);
        Until(() => false, 3);
        CallControl.Unregister(typeof(CallControl));
        taskbar.Close();
        return 0;
    }
}
