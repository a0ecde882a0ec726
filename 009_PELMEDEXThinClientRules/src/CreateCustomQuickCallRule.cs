using System.Windows.Forms;

using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>
    /// A quick call rule which displays the rule build to the user
    /// </summary>
    public class CreateCustomQuickCallRule : QuickCallRule
    {
        #region Public and Protected Members

        // This is localized based on this quick call rule instance
        public CreateCustomQuickCallRule()
            : base(Localization.LoadString("QUICK_CALL_RULE_CUSTOM"),
                Localization.LoadString("QUICK_CALL_RULE_CUSTOM_RULE_NAME")
                   )
        { 
            
        }

        /// <summary>
        /// Make the custom quick call rule.  This method creates the quick rule and then launches
        /// the rule builder on the UI thread, pre-populated with the conditions and the catalog.
        /// </summary>
        protected override void ExecuteAsync(Interaction interaction, string remoteId, string remoteAddress)
        {
            using (TraceTopics.PersonalRules.scope("Creating custom quick rule asynchronously"))
            {
                Catalog localCatalog;
                Rule localRule;

                // Create the quick rule using the localized string for the rule name
                if (!CreateQuickRule(InstanceRuleName, remoteId, remoteAddress, interaction, out localRule, out localCatalog, new string[0]))
                {
                    TraceTopics.PersonalRules.error("unable to create quick rule");
                    // localRule can be non-null even on failure, so its label is preferred when
                    // available.
                    SendErrorToast(localRule == null ? string.Format(InstanceRuleName, remoteId) : localRule.Label);
                    return;
                }

                TraceTopics.PersonalRules.status("Invoking to the UI thread to show the rule builder dialog");

                // The dialog must be created on the UI thread, and BeginInvoke does not block this
                // pool thread.
                PrimeForm.Form.BeginInvoke(new ShowRuleBuilderDel(ShowRuleBuilder), localRule, localCatalog);
            }
        }

        private delegate void ShowRuleBuilderDel(Rule rule, Catalog catalog);

        private void ShowRuleBuilder(Rule rule, Catalog catalog)
        {
            TraceTopics.PersonalRules.status("launching custom rule builder");
    
            UI.RuleTemplateBuilder ruleBuilder = new UI.RuleTemplateBuilder(catalog, UI.RuleTemplateBuilder.BuildMode.BuildRules, rule, UI.RuleTemplateBuilder.InitialPage.PickAction);

            if (ruleBuilder.ShowDialog() == DialogResult.OK)
            {
                // The builder returns an edited rule that replaces the prefilled one, including
                // its label and actions.
                rule = ruleBuilder.ClientRule;
                
                // Get the rules from the server, this must be done on the main UI thread
                PersonalRules localRules = null;
                try { localRules = PersonalRules.DownloadFromServer(catalog); }
                catch (System.Exception ex) { TraceTopics.PersonalRules.exception(ex, "Couldn't download rules"); }

                // Perform the merge which will bubble up the existing rule or create a new one at the top of
                // the rule list
                if (localRules == null)
                {
                    TraceTopics.PersonalRules.error("Unable to download rules from server");
                    SendErrorToast(rule);
                    return;
                }

                string message = EnableExistingOrCreateNewRule(localRules, rule);

                SendRuleToServerAndToast(localRules, rule, message);
            }
        }

        #endregion
    }
}
