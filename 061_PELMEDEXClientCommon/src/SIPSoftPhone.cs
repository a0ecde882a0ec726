using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace PELMEDEX.Client.Common
{
    /// <summary>
    /// Client side of the running SIP soft phone (017), found through the running object table where it registers
    /// its automation object. Without a running soft phone (or without COM) IsValid is false and StationName throws
    /// InvalidOperationException. Station registrations and the soft phone quitting are seen by polling.
    /// </summary>
    public class SIPSoftPhone : IDisposable
    {
        /// <summary>CLSID of the soft phone's automation object (SIPSoftStationImpl).</summary>
        private static readonly Guid s_Clsid = new Guid("A9AFAD53-0675-43fd-8F49-CDC88AAD8F63");
        private object _Station;
        private string _LastStation;
        private Timer _Poll;

        [DllImport("oleaut32.dll", PreserveSig = false)]
        private static extern void GetActiveObject(ref Guid rclsid, IntPtr reserved, [MarshalAs(UnmanagedType.IUnknown)] out object ppunk);

        public SIPSoftPhone()
        {
            try
            {
                Guid clsid = s_Clsid;
                GetActiveObject(ref clsid, IntPtr.Zero, out _Station);
                _LastStation = Call("GetStationName") as string;
                _Poll = new Timer(OnPoll, null, 1000, 1000);
            }
            catch (Exception)
            {
                _Station = null;
            }
        }

        public event EventHandler<StationRegistrationCompleteEventArgs> StationRegistrationComplete;
        public event EventHandler SoftStationQuit;
        public event EventHandler<CallStateChangedEventArgs> CallStateChanged;

        public bool IsValid { get { return _Station != null; } }

        /// <exception cref="InvalidOperationException">No soft phone is running.</exception>
        public string StationName { get { return Call("GetStationName") as string; } }

        private object Call(string method, params object[] args)
        {
            object station = _Station;
            if (station == null) throw new InvalidOperationException("The SIP soft phone is not running.");
            return station.GetType().InvokeMember(method, System.Reflection.BindingFlags.InvokeMethod, null, station, args);
        }

        private void OnPoll(object state)
        {
            string name;
            try { name = StationName; }
            catch (Exception)
            {
                Dispose();
                EventHandler quit = SoftStationQuit;
                if (quit != null) quit(this, EventArgs.Empty);
                return;
            }
            if (!string.IsNullOrEmpty(name) && name != _LastStation)
            {
                _LastStation = name;
                EventHandler<StationRegistrationCompleteEventArgs> h = StationRegistrationComplete;
                if (h != null) h(this, new StationRegistrationCompleteEventArgs(name));
            }
        }

        public void Dispose()
        {
            Timer poll = Interlocked.Exchange(ref _Poll, null);
            if (poll != null) poll.Dispose();
            object station = Interlocked.Exchange(ref _Station, null);
            if (station != null && Marshal.IsComObject(station)) Marshal.ReleaseComObject(station);
        }
    }
}
