// Stand-in for the vendor client SDK (PELMEDEX.IceLib): logon to a remote station reached at a phone number.
namespace PELMEDEX.IceLib.Connection
{
    public class RemoteStationSettings : StationSettings
    {
        public RemoteStationSettings(string stationId, SupportedMedia supportedMedia, string remoteNumber, bool persistent)
            : base(stationId, supportedMedia)
        {
            RemoteNumber = remoteNumber;
            PersistentConnection = persistent;
        }

        public string RemoteNumber { get; private set; }
        public bool PersistentConnection { get; private set; }
    }
}
