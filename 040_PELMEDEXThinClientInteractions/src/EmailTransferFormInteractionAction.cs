/*
 * Transfer action for an email interaction. Before the transfer dialog opens, it saves the current
 * response without sending it. It then shows the dialog over the email form's host window for this
 * action's interaction and scoped queue.
 */
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;


namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// Summary description for EmailTransferFormInteractionAction.
    /// </summary>
    internal class EmailTransferFormInteractionAction : TransferFormInteractionAction
    {
        private EmailForm _form;

        public EmailTransferFormInteractionAction(EmailForm form) : base()
        {
            _form = form;
        }

        protected override bool OnActionPerformed()
        {
            TraceTopics.Interactions.note("EmailTransferFormInteractionAction.OnActionPerformed {}", ID);

            _form.SaveResponse(EmailSaveOptions.SaveOnly);
            
            TransferForm X = TransferForm.ShowTransferForm(_form.HostInteractionForm, this.Interaction, this.ScopedQueueName);
            // Setting TopMost on and then off brings the dialog to the front without leaving it
            // pinned above other windows.
            X.TopMost = true;
            X.TopMost = false;

            return true;
        }
    }
}
