// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what a server-defined custom button does.
namespace PELMEDEX.IceLib.People
{
    public enum CustomButtonAction { SpawnApplication, SendNotification }
}
