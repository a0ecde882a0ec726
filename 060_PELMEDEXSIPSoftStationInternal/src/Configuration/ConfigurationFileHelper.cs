using System;
using System.Collections.ObjectModel;
using System.Net;

namespace PELMEDEX.SIPSoftStation.Configuration
{
    /// <summary>Addresses of a station's configuration file on the provisioning server.</summary>
    public static class ConfigurationFileHelper
    {
        /// <summary>The configuration file of a station URL: http://server:port/STATION gives http://server:port/STATION.xml.</summary>
        public static string GetSipConfigFile(string stationUrl)
        {
            return stationUrl.TrimEnd('/') + ".xml";
        }

        public static bool IsHttps(string scheme)
        {
            return string.Equals(scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The station's configuration URL under every name DNS gives the server (host:port); uriDNS is the first.</summary>
        public static Collection<Uri> GetDnsUriCollection(string hostPort, bool https, string computerName, ref Uri uriDNS)
        {
            Collection<Uri> list = new Collection<Uri>();
            string scheme = https ? "https" : "http";
            Uri server = new Uri(scheme + "://" + hostPort);
            Collection<string> names = new Collection<string> { server.Host };
            try
            {
                IPHostEntry e = Dns.GetHostEntry(server.Host);
                if (!names.Contains(e.HostName)) names.Add(e.HostName);
                foreach (string a in e.Aliases) if (!names.Contains(a)) names.Add(a);
            }
            catch (System.Net.Sockets.SocketException) { }
            foreach (string n in names) list.Add(new Uri(GetSipConfigFile(scheme + "://" + n + ":" + server.Port + "/" + computerName)));
            if (uriDNS == null && list.Count > 0) uriDNS = list[0];
            return list;
        }
    }
}
