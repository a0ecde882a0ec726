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

        /// <summary>The soft phone's call as last seen by the poll: null while no call is in progress.</summary>
        public CallInfo CurrentCallInfo { get; private set; }

        /// <exception cref="InvalidOperationException">No soft phone is running.</exception>
        public bool CallInProgress() { return (bool)Call("CallInProgress"); }

        /// <summary>Plays the DTMF digits into the soft phone's active call.</summary>
        public void SendDTMF(string digits) { Call("SendDTMF", digits); }

        public void DisconnectActiveCall() { Call("DisconnectActiveCall"); }

        /// <summary>Opens the soft phone's audio tuning wizard centred on the window <paramref name="parent"/>.</summary>
        public void LaunchAudioTuningWizard(IntPtr parent) { Call("LaunchAudioTuningWizardCentered", parent.ToInt32()); }

        /// <summary>Opens the soft phone's auto-provisioning wizard centred on the window <paramref name="parent"/>.</summary>
        public void LaunchAutoProvisionWizard(IntPtr parent) { Call("LaunchAutoProvisionWizardCentered", parent.ToInt32()); }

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
            // A call starting or ending is reported as Connected or Disconnected.
            bool inCall;
            try { inCall = CallInProgress(); } catch (Exception) { inCall = false; }
            if (inCall != (CurrentCallInfo != null))
            {
                CallInfo info = new CallInfo(string.Empty, inCall ? CallState.Connected : CallState.Disconnected);
                CurrentCallInfo = inCall ? info : null;
                EventHandler<CallStateChangedEventArgs> changed = CallStateChanged;
                if (changed != null) changed(this, new CallStateChangedEventArgs(info));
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
