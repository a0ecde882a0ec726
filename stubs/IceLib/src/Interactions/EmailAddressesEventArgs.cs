// Stand-in for the vendor client SDK (PELMEDEX.IceLib): e-mail addresses a resolve request found.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailAddressesEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public EmailAddressesEventArgs(IList<EmailAddress> addresses, Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { Results = new ReadOnlyCollection<EmailAddress>(addresses ?? new EmailAddress[0]); }
        public ReadOnlyCollection<EmailAddress> Results { get; private set; }
    }
}
