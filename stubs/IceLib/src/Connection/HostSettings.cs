// Stand-in for the vendor client SDK (PELMEDEX.IceLib): which server to log on to.
namespace PELMEDEX.IceLib.Connection
{
    public class HostSettings
    {
        public HostSettings() { }
        public HostSettings(HostEndpoint hostEndpoint) { HostEndpoint = hostEndpoint; }

        public HostEndpoint HostEndpoint { get; set; }
        public bool IgnoreAlternateServerList { get; set; }

        public override string ToString() { return "HostSettings(" + HostEndpoint + ")"; }
    }
}
