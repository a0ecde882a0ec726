/*
 * Abstract base for blind transfers of the current interaction to the monitored queue's scoped
 * target. Visibility follows the transfer permission setting and enabling follows the
 * blind-transfer capability, both through MonitoredQueueValidInteractionAction. Subclasses supply
 * the ID, titles and shortcut.
 */
using System;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   internal abstract class MonitoredQueueTransferAction : MonitoredQueueValidInteractionAction
   {
      public MonitoredQueueTransferAction() :
         base()
      {
         PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;
         HideIfDisabled = false;
      }

      protected override bool OnActionPerformed()
      {
         string strQueueName = MonitoredQueue.ScopedQueueNameTarget;
         try
         {
            TraceTopics.Interactions.note("MonitoredQueueTransferAction.OnActionPerformed monitoredqueue:{}", strQueueName);

            // The interaction is passed as the async state so that TransferComplete can name it,
            // through AsyncState, in its failure trace.
            ConnManager.Interactions.BeginBlindTransfer(Interaction, strQueueName, new AsyncCallback(TransferComplete), Interaction);
            return true;
         }
         catch (Exception exception)
         {
            TraceTopics.Interactions.exception(exception, "MonitoredQueueTransferAction.OnActionPerformed valid:{}, monitoredqueue:{}", Interaction, strQueueName);
            throw exception;
         }
      }

      private void TransferComplete(IAsyncResult result)
      {
         // A failed transfer is only traced; the method does not retry it or report it to the
         // user, and it skips the check once the connection is down.
         if (ConnManager.Up && !ConnManager.Interactions.EndBlindTransfer(result))
         {
            TraceTopics.Interactions.warning("MonitoredQueueTransferAction.TransferComplete intc:{} failed:{} ", result.AsyncState, ConnManager.Session.GetLastErrorText());
         }
      }

      protected override int Capability { get { return (int)InteractionCapabilities.ICAPS_BLINDTRANSFER; } }
   }
}
