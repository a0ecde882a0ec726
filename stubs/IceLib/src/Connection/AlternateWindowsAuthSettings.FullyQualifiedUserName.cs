// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the domain-qualified name of another Windows account.
using System;

namespace PELMEDEX.IceLib.Connection
{
    public partial class AlternateWindowsAuthSettings
    {
        /// <summary>DOMAIN\user; a name without a domain (or user@domain) is given as it was entered, a bare name gets the machine's domain.</summary>
        public string FullyQualifiedUserName
        {
            get { return UserName.IndexOf('\\') >= 0 || UserName.IndexOf('@') >= 0 ? UserName : Environment.UserDomainName + "\\" + UserName; }
        }
    }
}
