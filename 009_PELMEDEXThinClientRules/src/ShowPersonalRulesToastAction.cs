/*
 * A toast button that opens the personal rules window over the main form. It does this only if
 * personal rules are available when it is clicked; otherwise it does nothing.
 */
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Rules
{
    internal class ShowPersonalRulesToastAction : Alerting.TextToastAction
    {
        public ShowPersonalRulesToastAction() : base(QuickCallRule.DisplayPersonalRulesMessage)
        {
        }

        protected override void OnAction()
        {
            using (TraceTopics.PersonalRules.scope())
            {
                if (PersonalRules.AreAvailableForUse)
                {
                    UI.RulesMain.ShowRulesMain(PrimeForm.Form);
                    
                }
            }
        }
    }
}
