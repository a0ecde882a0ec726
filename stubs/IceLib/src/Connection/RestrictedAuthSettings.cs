// Stand-in for the vendor client SDK (PELMEDEX.IceLib): credentials of a restricted session (user name and password, restricted rights).
namespace PELMEDEX.IceLib.Connection
{
    public class RestrictedAuthSettings : ICAuthSettings
    {
        public RestrictedAuthSettings(string userId, string password) : base(userId, password) { }
    }
}
