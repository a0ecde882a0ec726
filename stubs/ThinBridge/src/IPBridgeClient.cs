// Stand-in for the vendor bridge (PELMEDEX.ThinBridge): the IP bridge client's default server host, read from the stand-in
// server's data file (PELMEDEX_SERVER_DATA, default ServerData.xml beside this assembly): its <Company server="..."> attribute.
using System;
using System.IO;
using System.Xml;

namespace PELMEDEX.ThinBridge
{
    public static class IPBridgeClient
    {
        public static string GetDefaultHost()
        {
            string file = Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(IPBridgeClient).Assembly.CodeBase).LocalPath), "ServerData.xml");
            try { XmlDocument d = new XmlDocument(); d.Load(file); string s = d.DocumentElement.GetAttribute("server"); return s.Length > 0 ? s : "localhost"; }
            catch (Exception) { return "localhost"; }
        }
    }
}
