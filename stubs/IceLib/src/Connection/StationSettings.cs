// Stand-in for the vendor client SDK (PELMEDEX.IceLib): base of the station choices of a logon.
namespace PELMEDEX.IceLib.Connection
{
    public abstract class StationSettings
    {
        protected StationSettings(string stationId, SupportedMedia supportedMedia)
        {
            StationId = stationId;
            SupportedMedia = supportedMedia;
        }

        public string StationId { get; private set; }
        public SupportedMedia SupportedMedia { get; private set; }

        public override string ToString() { return GetType().Name + "(" + StationId + ", " + SupportedMedia + ")"; }
    }
}
