// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the application service: the application's id and title, the registered modules and the start-up and closing events.
using System;
using System.ComponentModel;
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Shell
{
    public class ApplicationService : IApplicationService, IApplicationInfo
    {
        private readonly RegisteredModuleCollection _modules = new RegisteredModuleCollection();

        public ApplicationService(string id, string title)
        {
            Id = id;
            Title = title;
        }

        public string Id { get; private set; }
        public string Title { get; private set; }

        public IApplicationInfo ApplicationInfo
        {
            get { return this; }
        }

        public IRegisteredModuleCollection RegisteredModules
        {
            get { return _modules; }
        }

        public event EventHandler<CancelEventArgs> ApplicationStarting;
        public event EventHandler ApplicationReady;
        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>Raises ApplicationStarting; false when a listener cancelled the start.</summary>
        public bool RaiseStarting()
        {
            return RaiseCancel(ApplicationStarting);
        }

        public void RaiseReady()
        {
            EventHandler handler = ApplicationReady;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Raises Closing; false when a listener keeps the application open.</summary>
        public bool RaiseClosing()
        {
            return RaiseCancel(Closing);
        }

        private bool RaiseCancel(EventHandler<CancelEventArgs> handler)
        {
            CancelEventArgs args = new CancelEventArgs();
            if (handler != null)
            {
                handler(this, args);
            }
            return !args.Cancel;
        }
    }
}
