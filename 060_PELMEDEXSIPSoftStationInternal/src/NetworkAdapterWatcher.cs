using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace PELMEDEX.SIPSoftStation.Internal
{
    /// <summary>
    /// Watches the machine's network adapters (polled every two seconds) and reports adapters that arrive or go,
    /// and adapters that come up or go down. Events are posted to WindowHandle's thread when it is set.
    /// </summary>
    public class NetworkAdapterWatcher
    {
        static NetworkAdapterWatcher _Instance;
        System.Threading.Timer _Timer;
        Dictionary<string, string> _Up, _Known;   // description -> IPv4 address of adapters up; all known adapters
        readonly HashSet<string> _Awaited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public event NetworkAdapterConnectedEventHandler NetworkAdapterArrival, NetworkAdapterConnected;
        public event NetworkAdapterDisconnectedEventHandler NetworkAdapterRemoval, NetworkAdapterDisconnected;
        public IntPtr WindowHandle { get; set; }

        public static NetworkAdapterWatcher Instance() { return _Instance ?? (_Instance = new NetworkAdapterWatcher()); }

        public void StartWatching()
        {
            if (_Timer == null) _Timer = new System.Threading.Timer(s => Poll(), null, 0, 2000);
        }

        public void StopWatching()
        {
            if (_Timer != null) { _Timer.Dispose(); _Timer = null; }
        }

        /// <summary>Reports the adapter as connected as soon as a poll finds it up, even if it never went down.</summary>
        public void WaitForAdapterEnabled(string description)
        {
            lock (_Awaited) _Awaited.Add(description);
        }

        void Poll()
        {
            try
            {
                var all = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback).ToList();
                Update(all.Select(n => n.Description),
                    all.Where(n => n.OperationalStatus == OperationalStatus.Up).ToDictionary(n => n.Description, n =>
                        n.GetIPProperties().UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => a.Address.ToString()).FirstOrDefault() ?? string.Empty));
            }
            catch (NetworkInformationException) { }
        }

        /// <summary>Compares the adapters now present and up with the last poll and raises the events.</summary>
        public void Update(IEnumerable<string> present, IDictionary<string, string> up)
        {
            var known = present.Distinct().ToDictionary(d => d, d => d);
            var nowUp = new Dictionary<string, string>(up);
            if (_Known != null)
            {
                foreach (string d in known.Keys.Except(_Known.Keys)) Raise(NetworkAdapterArrival, new NetworkAdapterConnectedEventArgs(d, nowUp.ContainsKey(d) ? nowUp[d] : string.Empty));
                foreach (string d in _Known.Keys.Except(known.Keys)) Raise(NetworkAdapterRemoval, new NetworkAdapterDisconnectedEventArgs(d));
                foreach (string d in nowUp.Keys.Intersect(known.Keys.Intersect(_Known.Keys)).Except(_Up.Keys)) Raise(NetworkAdapterConnected, new NetworkAdapterConnectedEventArgs(d, nowUp[d]));
                foreach (string d in _Up.Keys.Intersect(known.Keys).Except(nowUp.Keys)) Raise(NetworkAdapterDisconnected, new NetworkAdapterDisconnectedEventArgs(d));
            }
            lock (_Awaited)
                foreach (string d in _Awaited.Where(nowUp.ContainsKey).ToList()) { _Awaited.Remove(d); Raise(NetworkAdapterConnected, new NetworkAdapterConnectedEventArgs(d, nowUp[d])); }
            _Known = known; _Up = nowUp;
        }

        void Raise(Delegate handler, EventArgs args)
        {
            if (handler == null) return;
            Control window = WindowHandle == IntPtr.Zero ? null : Control.FromHandle(WindowHandle);
            if (window != null && window.InvokeRequired) window.BeginInvoke(handler, this, args);
            else handler.DynamicInvoke(this, args);
        }
    }
}
