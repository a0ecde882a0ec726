using System;

namespace PELMEDEX.Client.Common
{
    /// <summary>Outcome of a SoftPhoneLauncher launch: the running soft phone, or the error.</summary>
    public class SoftPhoneLaunchCompleteEventArgs : EventArgs
    {
        public SoftPhoneLaunchCompleteEventArgs(bool startupSucceeded, SIPSoftPhone softPhone, Exception error)
        {
            StartupSucceeded = startupSucceeded;
            SoftPhone = softPhone;
            Error = error;
        }

        public bool StartupSucceeded { get; private set; }
        public SIPSoftPhone SoftPhone { get; private set; }
        public Exception Error { get; private set; }
    }
}
