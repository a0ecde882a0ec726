/*
 * Abstract base for actions that start a consult call from the current interaction to the
 * monitored queue's scoped target, through the consult form opened over the main form. Visibility
 * depends on the transfer permission setting and enabling on the consult capability, both
 * evaluated in MonitoredQueueValidInteractionAction. Subclasses supply the ID, titles and image.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   internal abstract class MonitoredQueueConsultAction : MonitoredQueueValidInteractionAction
   {
      public MonitoredQueueConsultAction() :
         base()
      {
         PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;
         HideIfDisabled = false;
      }

      protected override bool OnActionPerformed()
      {
         // The name is read before the try block so that the exception trace can report it.
         string strQueueName = MonitoredQueue.ScopedQueueNameTarget;
         try
         {
            TraceTopics.Interactions.note("MonitoredQueueConsultAction.OnActionPerformed monitoredqueue:{}", strQueueName);

            ConsultCallForm.StartConsultCall(PrimeForm.Form, Interaction, strQueueName, strQueueName);
            return true;
         }
         catch (Exception exception)
         {
            TraceTopics.Interactions.exception(exception, "MonitoredQueueConsultAction.OnActionPerformed valid:{}, monitoredqueue:{}", Interaction, strQueueName);
            throw exception;
         }
      }

      protected override int Capability { get { return (int)InteractionCapabilities.ICAPS_CONSULT; } }
   }
}
