// Stand-in for the vendor client SDK (PELMEDEX.IceLib): logon to a workstation defined on the server.
namespace PELMEDEX.IceLib.Connection
{
    public class WorkstationSettings : StationSettings
    {
        public WorkstationSettings(string stationId, SupportedMedia supportedMedia) : base(stationId, supportedMedia) { }
    }
}
