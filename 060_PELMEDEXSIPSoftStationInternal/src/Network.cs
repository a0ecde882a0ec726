using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;

namespace PELMEDEX.SIPSoftStation.Internal
{
    /// <summary>Name lookups and reachability checks for the provisioning and SIP servers.</summary>
    public static class Network
    {
        /// <summary>The host name the address resolves to; hasEntry tells whether DNS knew it.</summary>
        public static string IPAddressToFQDN(IPAddress address, out bool hasEntry)
        {
            try { string name = Dns.GetHostEntry(address).HostName; hasEntry = !string.IsNullOrEmpty(name); return hasEntry ? name : address.ToString(); }
            catch (SocketException) { hasEntry = false; return address.ToString(); }
        }

        /// <summary>The address in the dotted form the switchover registry uses.</summary>
        public static string IPAddressToRDN(IPAddress address, out bool hasEntry)
        {
            hasEntry = address != null;
            return hasEntry ? address.ToString() : string.Empty;
        }

        /// <summary>The partner servers of a switchover pair, from HKCU\Software\Interactive Intelligence\SIP Soft Phone\Switchover (value named by the address).</summary>
        public static ReadOnlyCollection<string> GetSwitchoverPair(string ipAddress)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Interactive Intelligence\SIP Soft Phone\Switchover"))
            {
                string[] names = key == null ? null : key.GetValue(ipAddress) as string[];
                return Array.AsReadOnly(names ?? new string[0]);
            }
        }

        /// <summary>True when a TCP connection to host:port opens within 5 seconds; otherwise the reason is appended.</summary>
        public static bool IsHostAvailable(string host, int port, StringBuilder reason)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    if (client.ConnectAsync(host, port).Wait(5000)) return true;
                    reason.Append("The connection to ").Append(host).Append(':').Append(port).Append(" timed out.");
                }
            }
            catch (Exception e) { reason.Append((e.InnerException ?? e).Message); }
            return false;
        }
    }
}
