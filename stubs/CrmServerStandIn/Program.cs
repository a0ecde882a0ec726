// Stand-in for the Microsoft CRM server: runs CrmServer on localhost until Enter is pressed (or the process is ended).
using System;

namespace CrmServerStandIn
{
    static class Program
    {
        /// <summary>CrmServerStandIn.exe [data file] [port]; without a port, a free one is taken.</summary>
        static int Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CrmData.xml");
            int port = args.Length > 1 ? int.Parse(args[1]) : 0;
            using (CrmServer server = new CrmServer(data, port))
            {
                Console.WriteLine("CRM server stand-in on {0} (data {1}); server parameter MSCRMIntegrationCRMServerName = {0}", server.ServerName, data);
                Console.Out.Flush();
                if (Console.In.ReadLine() == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}
