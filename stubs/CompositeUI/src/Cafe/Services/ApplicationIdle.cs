// Stand-in for PELMEDEX.Cafe.Interface.Services.ApplicationIdle of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using System;
using System.Threading;
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Interface.Services
{
    /// <summary>
    /// Watches the user's activity in the application (key and mouse messages): Activity is raised for each, and
    /// IdleAsync (on a pool thread) once IdleTime passed without any after Start. Start again to watch the next period.
    /// </summary>
    public class ApplicationIdle : IMessageFilter, IDisposable
    {
        private const int WM_KEYDOWN = 0x0100, WM_LBUTTONDOWN = 0x0201, WM_RBUTTONDOWN = 0x0204, WM_MOUSEWHEEL = 0x020A;
        private readonly System.Threading.Timer _timer;
        private bool _filtering;
        private bool _running;

        public event EventHandler IdleAsync;
        public event EventHandler<ActivityEventArgs> Activity;

        public ApplicationIdle()
        {
            IdleTime = TimeSpan.FromMinutes(10);
            _timer = new System.Threading.Timer(TimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
        }

        public TimeSpan IdleTime { get; set; }

        public void Start()
        {
            if (!_filtering)
            {
                _filtering = true;
                System.Windows.Forms.Application.AddMessageFilter(this);
            }
            _running = true;
            _timer.Change(IdleTime, TimeSpan.FromMilliseconds(-1));
        }

        public void Stop()
        {
            _running = false;
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_MOUSEWHEEL)
            {
                if (_running)
                {
                    _timer.Change(IdleTime, TimeSpan.FromMilliseconds(-1));
                }
                EventHandler<ActivityEventArgs> handler = Activity;
                if (handler != null)
                {
                    handler(this, new ActivityEventArgs(DateTime.Now));
                }
            }
            return false;
        }

        private void TimerElapsed(object state)
        {
            if (!_running)
            {
                return;
            }
            _running = false;
            EventHandler handler = IdleAsync;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            Stop();
            if (_filtering)
            {
                System.Windows.Forms.Application.RemoveMessageFilter(this);
                _filtering = false;
            }
            _timer.Dispose();
        }
    }
}
