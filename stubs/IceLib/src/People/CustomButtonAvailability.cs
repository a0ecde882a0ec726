// Stand-in for the vendor client SDK (PELMEDEX.IceLib): when a server-defined custom button is enabled.
namespace PELMEDEX.IceLib.People
{
    public enum CustomButtonAvailability { Always, InteractionSelectedWithLocalMonitoring, InteractionSelectedWithLocalAndRemoteMonitoring }
}
