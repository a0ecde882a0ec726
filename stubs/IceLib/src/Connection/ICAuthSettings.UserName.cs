// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the user name of user/password credentials.
namespace PELMEDEX.IceLib.Connection
{
    public partial class ICAuthSettings
    {
        public string UserName { get { return UserId; } }
    }
}
