/*
 * Gets a running SIP soft phone, or starts one and waits for it. LaunchSIPSoftPhone reports at
 * once when a new SIPSoftPhone is already valid or when the start throws. Otherwise a thread-pool
 * worker checks every half second until one is valid or LaunchTimeout passes. Every outcome goes
 * through Complete, which raises SoftPhoneLaunchComplete unless Dispose has been called.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace PELMEDEX.Client.Common
{
    /// <summary>
    /// Starts the SIP soft phone (SIPSoftPhone.exe beside the client) unless one is running, and reports through
    /// SoftPhoneLaunchComplete once it answers (or when it has not within LaunchTimeout).
    /// </summary>
    public class SoftPhoneLauncher : IDisposable
    {
        public const string SoftPhoneExe = "SIPSoftPhone.exe";
        /// <summary>
        /// Volatile because the polling worker reads it while another thread may set it in Dispose.
        /// </summary>
        private volatile bool _Disposed;

        public TimeSpan LaunchTimeout = TimeSpan.FromSeconds(30);

        public event EventHandler<SoftPhoneLaunchCompleteEventArgs> SoftPhoneLaunchComplete;

        public static string SoftPhonePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SoftPhoneExe); }
        }

        public static bool PELMEDEXSoftPhoneInstalled()
        {
            return File.Exists(SoftPhonePath);
        }

        public void LaunchSIPSoftPhone()
        {
            SIPSoftPhone phone = new SIPSoftPhone();
            if (phone.IsValid)
            {
                Complete(true, phone, null);
                return;
            }
            try
            {
                // A process already running under that name is not started again; the worker then
                // just waits for it to become valid.
                if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(SoftPhoneExe)).Length == 0)
                    Process.Start(new ProcessStartInfo(SoftPhonePath) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            }
            catch (Exception ex)
            {
                Complete(false, null, ex);
                return;
            }
            // From here on, the event is raised on a thread-pool thread, so UI handlers must
            // marshal back themselves. With the default 30 seconds, this makes about 60 checks.
            ThreadPool.QueueUserWorkItem(delegate
            {
                DateTime end = DateTime.UtcNow + LaunchTimeout;
                while (!_Disposed && DateTime.UtcNow < end)
                {
                    Thread.Sleep(500);
                    SIPSoftPhone p = new SIPSoftPhone();
                    if (p.IsValid) { Complete(true, p, null); return; }
                }
                // On timeout the failure carries no exception, unlike a start that threw. After
                // Dispose, Complete raises nothing.
                Complete(false, null, null);
            });
        }

        private void Complete(bool ok, SIPSoftPhone phone, Exception error)
        {
            EventHandler<SoftPhoneLaunchCompleteEventArgs> h = SoftPhoneLaunchComplete;
            if (h != null && !_Disposed) h(this, new SoftPhoneLaunchCompleteEventArgs(ok, phone, error));
        }

        public void Dispose()
        {
            _Disposed = true;
        }
    }
}
