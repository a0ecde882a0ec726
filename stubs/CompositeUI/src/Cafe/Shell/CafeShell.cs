// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// start-up: the shell's services are registered, the modules add theirs (AddServices) and are loaded (Load), the
// command manager asks for site items, the application starts (a module may cancel, e.g. a silent command-line
// import with -exit), the window is shown and the application is ready.
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Connection;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Cafe.Shell
{
    public static class CafeShell
    {
        /// <summary>
        /// Starts the shell with the modules over the session. Returns the main window (not yet shown), or null when a
        /// module cancelled the start.
        /// </summary>
        public static ShellForm Start(string applicationId, string title, Session session, string[] args, IEnumerable<ModuleInit> modules)
        {
            ServicesManager.Clear();
            ShellForm form = new ShellForm(title);
            ApplicationService application = new ApplicationService(applicationId, title);
            CommandManagerService commands = new CommandManagerService();
            ContentSpaceService contentSpace = new ContentSpaceService();
            NavigationService navigation = new NavigationService();
            ServicesManager.Add<IApplicationService>(application);
            ServicesManager.Add<ICommandLineService>(new CommandLineService(args));
            ServicesManager.Add<IICSessionService>(new ICSessionService(session));
            ServicesManager.Add<IStatusReportingService>(form.StatusReporting);
            ServicesManager.Add<ICommandManagerService>(commands);
            ServicesManager.Add<IContentSpaceService>(contentSpace);
            ServicesManager.Add<INavigationService>(navigation);
            form.Attach(commands, contentSpace, navigation);

            List<ModuleInit> loaded = new List<ModuleInit>(modules);
            foreach (ModuleInit module in loaded)
            {
                module.AddServices();
            }
            foreach (ModuleInit module in loaded)
            {
                module.Load();
            }
            commands.RaiseRegisterSiteItems();
            form.AddNewMenu();
            form.RenderMenuBar();
            form.RenderToolBar();
            if (!application.RaiseStarting())
            {
                form.Dispose();
                return null;
            }
            foreach (ContentGroup group in contentSpace.Groups.Items)
            {
                contentSpace.Activate(group);
                break;
            }
            form.Shown += (s, e) => application.RaiseReady();
            return form;
        }

        /// <summary>Starts the shell and runs its window until it closes.</summary>
        public static void Run(string applicationId, string title, Session session, string[] args, IEnumerable<ModuleInit> modules)
        {
            ShellForm form = Start(applicationId, title, session, args, modules);
            if (form != null)
            {
                Application.Run(form);
            }
        }
    }
}
