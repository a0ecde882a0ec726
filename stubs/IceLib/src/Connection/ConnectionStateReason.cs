// Stand-in for the vendor client SDK (PELMEDEX.IceLib): why a session's connection state changed.
namespace PELMEDEX.IceLib.Connection
{
    public enum ConnectionStateReason { None, LogOn, LogOnFailed, UserLogOff, AdminLogoff, StationDeleted, StationChanged, ServerNotResponding, SessionTimeout, Switchover,
        ConnectSucceeded, ConnectTimeout, NotLicensed, NoUserInService, BadServerAddress, UnsupportedClient, UserAccessDenied, UserRejected, BadStationAddress, BadLoginState }
}
