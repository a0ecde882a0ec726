// Example host: plays the part of the vendor's "Cafe" designer shell (a host no part holds): loads the
// process-automation modules as the shell would (013's ModuleInfo : CafeModuleInfo<Module>, 047's Module : ModuleInit)
// and shows their designer against the stand-in server.
// Usage: CafeShellExample.exe [-user alice -password alice] [-import a.paa;b.paa [-exit]]
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using PELMEDEX.Cafe.Library.Modules;
using PELMEDEX.Cafe.Shell;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ProcessAutomation.Forms.Runtime;

namespace CafeShellExample
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // the shell starts the trace library first (the modules trace through 051)
            ixvazo_interop.initialize_default_sinks("CafeShellExample");
            Application.EnableVisualStyles();
            CommandLineService commandLine = new CommandLineService(args);
            string user = commandLine.GetArgument("user") ?? "alice";
            string password = commandLine.GetArgument("password") ?? user;

            Session session = new Session();
            try
            {
                session.Connect(new SessionSettings(), new HostSettings(), new ICAuthSettings(user, password), new StationlessSettings());
            }
            catch (IceLibException e)
            {
                // the shell reports a refused log-on and ends (on the console only when the run is to end by itself: -exit)
                Console.Error.WriteLine("Log-on refused: " + e.Message);
                if (!commandLine.ContainsArgument("exit"))
                {
                    MessageBox.Show(e.Message, "Process Automation Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Environment.Exit(1);
            }

            ModuleInit[] modules =
            {
                new PELMEDEX.ProcessAutomation.Workspace.ModuleInfo().CreateModule(),
                new CafeModuleInfo<PELMEDEX.ProcessAutomation.Workflow.Main.Module>("Workflow", "Workflows, states and tasks", null).CreateModule()
            };
            ShellForm shell = CafeShell.Start("ProcessAutomationDesigner", "Process Automation Designer", session, args, modules);
            if (shell != null)
            {
                // the designer's work that touches windows runs on the main window's thread (UISyncContextResolver)
                ScripterServices.StaticInitialize(() => session, () => shell);
                Application.Run(shell);
            }
            session.Disconnect();
            // a start that a module cancelled (e.g. -import … -exit) ends here; the designer's task thread is not a background thread
            Environment.Exit(Environment.ExitCode);
        }
    }
}
