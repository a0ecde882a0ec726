// Stand-in for the vendor client SDK (PELMEDEX.IceLib): logon as another Windows account (DOMAIN\user or user@domain) with its password.
namespace PELMEDEX.IceLib.Connection
{
    public partial class AlternateWindowsAuthSettings : AuthSettings
    {
        public AlternateWindowsAuthSettings(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }
        public string Password { get; private set; }

        /// <summary>The account name without its domain.</summary>
        public string AccountName
        {
            get { int i = UserName.IndexOf('\\'); return i >= 0 ? UserName.Substring(i + 1) : UserName.Split('@')[0]; }
        }
    }
}
