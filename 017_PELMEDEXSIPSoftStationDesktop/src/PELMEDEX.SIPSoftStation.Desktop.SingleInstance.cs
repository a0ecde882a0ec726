using System;
using System.Security.Principal;
using PELMEDEX.Interop.Windows;
using System.Windows.Forms;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// Provides single instance checker functionality for a global mutex.
    /// </summary>
    interface ISingleInstanceChecker
    {
        /// <summary>
        /// Returns true if an instance of this application is already running, false otherwise
        /// </summary>
        bool InstanceRunning();

        /// <summary>
        /// Pops the existing, first instance.
        /// </summary>
        void PopOtherInstance();

        /// <summary>
        /// Invoked from another application instance that watches for other instances of this application.
        /// </summary>
        void WatchForOtherInstances();
    }

    /// <summary>
    /// Delegate to prevent callers from attempting to mash in multiple calls at a time.
    /// </summary>
    /// <param name="ownerForm">Essentially, the application's main window.</param>
    /// <param name="callHandle">The call handle for the existing call that was attempted to be popped.</param>
    /// <param name="incomingCallId">The additional call identifier.</param>
    /// <param name="callStartTime">The call start time.</param>
    delegate void PopExistingCallDelegate(Form ownerForm, IntPtr callHandle, String incomingCallId, DateTime callStartTime);

    /// <summary>
    /// Delegate to prevent callers from attempting to mash in multiple calls at a time.
    /// </summary>
    /// <param name="ownerForm">Essentially, the application's main window.</param>
    /// <param name="callHandle">The call handle for the existing call that was attempted to be popped.</param>
    /// <param name="incomingCallId">The additional call identifier.</param>
    delegate void PopIncomingCallDelegate(Form ownerForm, IntPtr callHandle, String incomingCallId);
}
