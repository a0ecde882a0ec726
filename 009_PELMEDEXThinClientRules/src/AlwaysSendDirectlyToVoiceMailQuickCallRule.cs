/*
 * A quick call rule that sends an alerting call straight to voicemail and then saves a rule that
 * routes later calls from the same number to voicemail. It runs on the thread-pool thread the base
 * Execute queues. It builds the rule for the caller's normalized number, downloads the user's
 * rules, merges the new rule in, then uploads the list and shows a toast. If rule creation or the
 * download fails, it shows an error toast and uploads nothing.
 */
using System.Windows.Forms;

using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Rules
{
    public class AlwaysSendDirectlyToVoicemailQuickCallRule : QuickCallRule
    {
        #region Private Fields

        /// <summary>Create the quick call rule with its localized names</summary>
        public AlwaysSendDirectlyToVoicemailQuickCallRule()
            : base(Localization.LoadString("QUICK_CALL_RULE_ALWAYS_SEND_TO_VOICEMAIL"),
                    Localization.LoadString("QUICK_CALL_RULE_ALWAYS_SEND_TO_VOICEMAIL_RULE_NAME")
                   )
        {
        }

        #endregion

        #region Implementation

        protected override void ExecuteAsync(Interaction interaction, string remoteId, string remoteAddress)
        {
            using (TraceTopics.PersonalRules.scope())
            {
                // The call is diverted before the rule is built, so it still goes to voicemail if
                // building, downloading or uploading the rule fails afterwards.
                if (IsAlerting(interaction))
                {
                    TraceTopics.PersonalRules.status("Call is alerting now, so sending it to voicemail manually");

                    ConnManager.Interactions.Voicemail(interaction);
                } 

                Rule localRule;
                Catalog localCatalog;

                // Create the quick rule using the localized string for the rule name
                if (!CreateQuickRule(InstanceRuleName, remoteId, remoteAddress, interaction, out localRule, out localCatalog, "routeVoicemail"))
                {
                    TraceTopics.PersonalRules.error("Couldn't create localized rule");
                    // localRule can be null when creation fails, so the error toast is formatted
                    // with an empty name instead of the rule label.
                    SendErrorToast(string.Empty);
                    return;
                } 
                

                // Get the rules from the server
                TraceTopics.PersonalRules.status("downloading rules from server");

                PersonalRules personalRules;
                try { personalRules = PersonalRules.DownloadFromServer(); }
                catch (System.Exception ex)
                {
                    // The user chose not to go on without the stored rules; nothing is uploaded.
                    TraceTopics.PersonalRules.exception(ex, "Couldn't download rules");
                    SendErrorToast(localRule);
                    return;
                }

                // This changes personalRules in place. A single matching rule is enabled and moved
                // to the top when needed. Otherwise localRule is inserted at index 0.
                string message = EnableExistingOrCreateNewRule(personalRules, localRule);

                // A failed upload gives an error toast. An "already exists" message gives an
                // exclamation toast instead of the normal one.
                SendRuleToServerAndToast(personalRules, localRule, message);
            }
        }

        #endregion
    }
}
