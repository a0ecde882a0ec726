/*
 * Describes one SIP proxy's address, transport and port. Two proxies are equal when their ports
 * match and their address and protocol match ignoring case, so "PROXY1"/"UDP"/5060 equals
 * "proxy1"/"udp"/5060. The hash leaves out the protocol, which still gives equal proxies the same
 * hash.
 */
using System;

namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>A SIP proxy; port 0 means the port comes from DNS SRV records.</summary>
    public class Proxy
    {
        public string IPAddress { get; set; } = string.Empty;
        public string Protocol { get; set; } = "udp";
        public uint Port { get; set; }

        public override bool Equals(object obj)
        {
            Proxy p = obj as Proxy;
            return p != null && p.Port == Port && string.Equals(p.IPAddress, IPAddress, StringComparison.OrdinalIgnoreCase) && string.Equals(p.Protocol, Protocol, StringComparison.OrdinalIgnoreCase);
        }
        public override int GetHashCode() { return (IPAddress ?? "").ToUpperInvariant().GetHashCode() ^ (int)Port; }
    }
}
