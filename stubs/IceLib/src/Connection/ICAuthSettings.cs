// Stand-in for the vendor client SDK (PELMEDEX.IceLib): user name and password credentials.
namespace PELMEDEX.IceLib.Connection
{
    public partial class ICAuthSettings : AuthSettings
    {
        public ICAuthSettings(string userId, string password)
        {
            UserId = userId;
            Password = password;
        }

        public string UserId { get; private set; }
        public string Password { get; private set; }

        public override string ToString() { return "ICAuthSettings(" + UserId + ")"; }
    }
}
