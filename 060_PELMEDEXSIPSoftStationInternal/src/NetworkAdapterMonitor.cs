using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.NetworkInformation;
using PELMEDEX.Interop.Windows;

namespace PELMEDEX.SIPSoftStation.Internal
{
    /// <summary>Looks up the drivers installed for a network adapter.</summary>
    public class NetworkAdapterMonitor
    {
        static NetworkAdapterMonitor _Instance;
        public static NetworkAdapterMonitor Instance() { return _Instance ?? (_Instance = new NetworkAdapterMonitor()); }

        /// <summary>The drivers of the adapter with this description; empty when none is known. Off Windows the
        /// kernel's driver link of the interface (DRIVER= in /sys/class/net/NAME/device/uevent) names it.</summary>
        public ReadOnlyCollection<SP_DRVINFO_DATA> GetDriversForNeworkAdapter(string description)
        {
            List<SP_DRVINFO_DATA> list = new List<SP_DRVINFO_DATA>();
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (n.Description != description) continue;
                string uevent = "/sys/class/net/" + n.Name + "/device/uevent";
                foreach (string line in File.Exists(uevent) ? File.ReadAllLines(uevent) : new string[0])
                    if (line.StartsWith("DRIVER="))
                        list.Add(new SP_DRVINFO_DATA { Description = line.Substring(7), MfgName = line.Substring(7), ProviderName = "Linux" });
            }
            return list.AsReadOnly();
        }
    }
}
