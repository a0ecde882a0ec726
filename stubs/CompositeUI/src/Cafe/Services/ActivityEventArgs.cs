// Stand-in for PELMEDEX.Cafe.Interface.Services.ActivityEventArgs of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using System;

namespace PELMEDEX.Cafe.Interface.Services
{
    /// <summary>The user did something (a key or a mouse button) in the application.</summary>
    public class ActivityEventArgs : EventArgs
    {
        public ActivityEventArgs(DateTime time)
        {
            Time = time;
        }

        public DateTime Time { get; private set; }
    }
}
