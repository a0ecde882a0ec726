// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an e-mail address with its display name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailAddress
    {
        public EmailAddress(string address, string displayName) { Address = address; DisplayName = displayName; }
        public string Address { get; private set; }
        public string DisplayName { get; private set; }
        public override string ToString() { return string.IsNullOrEmpty(DisplayName) || DisplayName == Address ? Address : DisplayName + " <" + Address + ">"; }
    }
}
