// Stand-in for the vendor client SDK (PELMEDEX.IceLib): logon without a station.
namespace PELMEDEX.IceLib.Connection
{
    public class StationlessSettings : StationSettings
    {
        public StationlessSettings() : base(string.Empty, SupportedMedia.None) { }
    }
}
