// Stand-in for PELMEDEX.Cafe.Interface.Application.IApplicationService of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System;
using System.ComponentModel;

namespace PELMEDEX.Cafe.Interface.Application
{
    /// <summary>The shell application: its modules, and its start-up and closing.</summary>
    public interface IApplicationService
    {
        IApplicationInfo ApplicationInfo { get; }
        IRegisteredModuleCollection RegisteredModules { get; }

        /// <summary>Raised before the main window shows; a handler may cancel the start (the shell then exits).</summary>
        event EventHandler<CancelEventArgs> ApplicationStarting;
        /// <summary>Raised once the main window shows.</summary>
        event EventHandler ApplicationReady;
        /// <summary>Raised when the main window is about to close; a handler may cancel it.</summary>
        event EventHandler<CancelEventArgs> Closing;
    }
}
