// Stand-in for the vendor's DHCP client interop (PELMEDEX.Interop.Dhcp over dhcpcsvc.dll DhcpRequestParams).
// No DHCP server is asked: the options this machine's DHCP server would give are set by environment variables
// PELMEDEX_DHCP_OPTION_<n> (option 160 = the provisioning server URL, e.g. http://127.0.0.1:8160/).
using System;

namespace PELMEDEX.Interop.Dhcp
{
    /// <summary>One requested DHCP option; Value stays null when the server sent none.</summary>
    public class DhcpOptionParam
    {
        public uint OptionId { get; private set; }
        public string Value { get; set; }
        public DhcpOptionParam(uint optionId) { OptionId = optionId; }
    }

    public static class DhcpClient
    {
        /// <summary>Fills the options for the adapter; returns 0 (ERROR_SUCCESS) or 87 (ERROR_INVALID_PARAMETER) for no adapter.</summary>
        public static uint RequestParams(string adapterId, DhcpOptionParam[] options)
        {
            if (string.IsNullOrEmpty(adapterId) || options == null) return 87;
            foreach (DhcpOptionParam o in options)
            {
                string v = Environment.GetEnvironmentVariable("PELMEDEX_DHCP_OPTION_" + o.OptionId);
                o.Value = string.IsNullOrEmpty(v) ? null : v;
            }
            return 0;
        }
    }
}
