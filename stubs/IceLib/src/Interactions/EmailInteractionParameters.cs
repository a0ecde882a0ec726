// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what a new outbound e-mail is made with (InteractionsManager.MakeEmail):
// the workgroup it is sent for, its mailbox and (optionally) the recipient.
namespace PELMEDEX.IceLib.Interactions
{
    public class EmailInteractionParameters
    {
        /// <summary>The address of the workgroup mailbox the e-mail is sent from.</summary>
        public string _OnBehalfOfWorkgroupAddress;

        public EmailInteractionParameters(string workgroupName) { WorkgroupName = workgroupName; }

        public EmailInteractionParameters(EmailAddress target, string workgroupName, string onBehalfOfWorkgroupAddress) : this(workgroupName)
        {
            Target = target;
            _OnBehalfOfWorkgroupAddress = onBehalfOfWorkgroupAddress;
        }

        public string WorkgroupName { get; private set; }
        /// <summary>The recipient; null when the user fills it in.</summary>
        public EmailAddress Target { get; private set; }
    }
}
