// Stand-in for the vendor client SDK (PELMEDEX.IceLib): new outbound e-mails of the session's user on the stand-in server.
using System.Collections.Generic;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public partial class InteractionsManager
    {
        /// <summary>A new e-mail on the user's queue, sent for the workgroup from its mailbox (the response's sender) to the target.</summary>
        public EmailInteraction MakeEmail(EmailInteractionParameters parameters)
        {
            Session.CheckSession();
            string mailbox = parameters._OnBehalfOfWorkgroupAddress ?? string.Empty;
            Dictionary<string, string> attrs = new Dictionary<string, string>
            {
                { InteractionAttributeName.WorkgroupQueueName, parameters.WorkgroupName ?? string.Empty },
                { StandInServer.ResponseSender, mailbox }, { StandInServer.EmailFrom, mailbox }
            };
            if (parameters.Target != null)
            {
                attrs[StandInServer.ResponseTo] = EmailAddress.FormatList(new[] { parameters.Target });
                attrs[InteractionAttributeName.RemoteAddress] = parameters.Target.Address;
                attrs[InteractionAttributeName.RemoteName] = parameters.Target.DisplayName;
            }
            long id = StandInServer.Instance.MakeEmail(Session.UserId, attrs).Id;
            lock (m_Interactions)
            {
                EmailInteraction e = new EmailInteraction(this, new InteractionId(id));
                m_Interactions[id] = e;
                return e;
            }
        }
    }
}
