// Stand-in for the vendor client SDK (PELMEDEX.IceLib): finds e-mail addresses for a name in the stand-in server's directories
// (entries with an EmailAddress field whose address, first, last, full or company name starts with the name).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class EmailResolver
    {
        private readonly InteractionsManager m_Manager;

        public EmailResolver(InteractionsManager manager) { m_Manager = manager; }

        /// <summary>The addresses found by ResolveNameAsync (raised before its completion callback).</summary>
        public event EventHandler<EmailAddressesEventArgs> EmailResolved;

        public void ResolveNameAsync(string name, AsyncCompletedEventHandler completed, object userState)
        {
            AsyncOperation op = AsyncOperationManager.CreateOperation(userState);
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                List<EmailAddress> found = null;
                try
                {
                    m_Manager.Session.CheckSession();
                    found = StandInServer.Instance.ResolveEmail(name).Select(p => new EmailAddress(p.Key, p.Value)).ToList();
                }
                catch (Exception e) { error = e; }
                op.PostOperationCompleted(delegate
                {
                    EventHandler<EmailAddressesEventArgs> h = EmailResolved;
                    if (error == null && h != null) h(this, new EmailAddressesEventArgs(found, null, false, userState));
                    if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
                }, null);
            });
        }
    }
}
