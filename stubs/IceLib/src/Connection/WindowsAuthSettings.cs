// Stand-in for the vendor client SDK (PELMEDEX.IceLib): single sign-on as the Windows user running the process.
namespace PELMEDEX.IceLib.Connection
{
    public partial class WindowsAuthSettings : AuthSettings
    {
    }
}
