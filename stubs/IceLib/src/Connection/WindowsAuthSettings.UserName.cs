// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the account name of Windows single sign-on.
using System;

namespace PELMEDEX.IceLib.Connection
{
    public partial class WindowsAuthSettings
    {
        /// <summary>The Windows account the process runs as (DOMAIN\user).</summary>
        public string UserName { get { return Environment.UserDomainName + "\\" + Environment.UserName; } }
    }
}
