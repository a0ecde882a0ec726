/*
 * Asks the DHCP client for one option on a given network adapter, keeps the first non-null value
 * returned, and exposes it raw or parsed as a Uri; Discover must return true before DiscoveredUri
 * is read.
 */
using System;
using PELMEDEX.Interop.Dhcp;
using PELMEDEX.SIPSoftStation.Internal;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    public class InteropDHCPDiscoveryService : IDiscoveryService
    {
        public InteropDHCPDiscoveryService() { }
        string dhcpParamValue;
        public bool Discover(string networkInterfaceId)
        {
            DhcpOptionParam[] options = new DhcpOptionParam[1];
            // The request carries a single option entry, number 160; RequestParams fills its Value
            // in place.
            options[0] = new DhcpOptionParam(160u);
            uint retVal = DhcpClient.RequestParams(networkInterfaceId, options);
            // Any nonzero status from the DHCP call is thrown as an exception rather than reported
            // as false.
            if (retVal != 0)
            {
                throw new Exception("Discovery using DHCP failed with the error code of " + retVal);
            }
            foreach (DhcpOptionParam param in options)
            {
                if (param.Value != null)
                {
                    TraceTopics.Provision.status("DHCP option 160 on adapter ({}) returns ({})", networkInterfaceId, param.Value);
                    dhcpParamValue = param.Value;
                    return true;
                }
            }
            // False means the call succeeded but no requested option came back with a value.
            return false;
        }
        public Uri DiscoveredUri
        {
            get
            {
                if (!String.IsNullOrEmpty(dhcpParamValue))
                {
                    Uri parsedResult = null;
                    if (Uri.TryCreate(dhcpParamValue, UriKind.RelativeOrAbsolute, out parsedResult))
                    {
                        return parsedResult;
                    }
                    else
                    {
                        TraceTopics.Provision.status("Could not parse DHCP return value [{}] into a valid Uri", dhcpParamValue);
                        throw new Exception("Could not parse discovered pareter");
                    }
                }
                else
                {
                    // A null or empty value means Discover has not stored a result.
                    throw new Exception("Cannot get discovered URI until properly discovered.");
                }
            }
        }
        public string DiscoveredRawResult
        {
            get { return dhcpParamValue; }
        }
    }
}
