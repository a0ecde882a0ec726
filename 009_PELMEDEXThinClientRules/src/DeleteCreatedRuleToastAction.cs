/*
 * The undo button on a quick rule toast. On click it turns its action off and asks the user to
 * confirm on the clicking thread. After a Yes it queues the removal on the thread pool, where it
 * downloads the user's rules, removes the first one equal to the stored rule and uploads the list.
 * Rule.Equals compares ToString text ignoring case, so the downloaded copy matches even though it
 * is a separate object.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules
{
    internal class DeleteCreatedRuleToastAction : Alerting.TextToastAction
    {
        private Rule m_Rule = null;

        public DeleteCreatedRuleToastAction(Rule rule) : base(QuickCallRule.UndoRuleMessage)   
        {
            m_Rule = rule;
        }

        protected override void OnAction()
        {
            using (TraceTopics.PersonalRules.scope())
            {
                // The action is turned off before the prompt and is not turned back on here, even
                // when the user answers No.
                UpdateEnableAction(false);

                if (PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(string.Format(QuickCallRule.ConfirmDeleteRuleMessage, m_Rule.Label), (string)null, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    TraceTopics.PersonalRules.status("User chose not to delete");
                    return;
                }

                // If queuing fails, only an error is traced and the rule stays on the server.
                if (!ThreadPool.QueueUserWorkItem(DeleteRuleAsync))
                {
                    TraceTopics.PersonalRules.error("couldn't queue work item!");
                }
            }
        }

        protected void DeleteRuleAsync(object state)
        {
            using (TraceTopics.PersonalRules.scope())
            {
                PersonalRules rules;
                try { rules = PersonalRules.DownloadFromServer(); }
                catch (Exception ex)
                {
                    TraceTopics.PersonalRules.exception(ex, "Couldn't delete rule because download failed");
                    return;
                }

                // Find returns the first match, so only one of several identical rules is removed.
                Rule foundRule = rules.Find((Rule r) => { return Rule.Equals(m_Rule, r); });

                if (foundRule != null)
                {
                    rules.Remove(foundRule);
                    // A failed upload is only traced, so the user gets no toast.
                    if (!rules.UploadToServer())
                    {
                        TraceTopics.PersonalRules.error("Couldn't delete rule because upload failed");
                    }
                }
                else
                {
                    TraceTopics.PersonalRules.warning("Couldn't find the rule to delete it");
                }
            }
        }
    }
}
