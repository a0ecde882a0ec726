// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the server's address.
namespace PELMEDEX.IceLib.Connection
{
    public class HostEndpoint
    {
        public const int DefaultPort = 3952;
        public const string DefaultHost = "localhost";

        public HostEndpoint(string host) : this(host, DefaultPort) { }

        public HostEndpoint(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }
        public int Port { get; private set; }

        public override string ToString() { return Host + ":" + Port; }
    }
}
