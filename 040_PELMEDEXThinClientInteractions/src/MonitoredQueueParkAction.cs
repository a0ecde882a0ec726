/*
 * Parks the current interaction on the monitored queue's scoped target through an asynchronous
 * request. It is shown only when the transfer permission setting allows it, and enabled only when
 * the interaction supports the park capability; both checks are made by
 * MonitoredQueueValidInteractionAction. Its shortcut applies only on an operator console. The
 * completion callback traces the session's last error text when the park fails.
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
   internal class MonitoredQueueParkAction : MonitoredQueueValidInteractionAction
   {
      internal static readonly string id = "PARK";
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_PARK_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_PARK_SHORT");
      private static Keys SHORTCUT = Localization.LoadKeys("MONITOREDQUEUE_ACTION_PARK_SHORTCUT");

      public MonitoredQueueParkAction() :
         base()
      {
         PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;

         SetImage(eActnType.ePark);
         ToolTip = TitleLong = TITLE;
         TitleShort = TITLE_SHORT;

         SetShortcut(SHORTCUT);
      }

      public override string ID
      {
         get
         {
            return id;
         }
      }

      protected override int Capability { get { return (int)InteractionCapabilities.ICAPS_PARK; } }

      protected override bool OnActionPerformed()
      {
         string strQueueName = MonitoredQueue.ScopedQueueNameTarget;
         try
         {
            TraceTopics.Interactions.note("MonitoredQueueParkAction.OnActionPerformed intc:{} monitoredqueue:{}", Interaction, strQueueName);

            // Exceptions raised while starting the request are traced and rethrown; failures
            // reported later reach only ActionComplete, because the async state is null.
            ConnManager.Interactions.BeginPark(Interaction, strQueueName, new AsyncCallback(ActionComplete), null);
            return true;
         }
         catch (Exception exception)
         {
            TraceTopics.Interactions.exception(exception, "MonitoredQueueParkAction.OnActionPerformed valid:{}, monitoredqueue:{}", Interaction, strQueueName);
            throw exception;
         }
      }

      /// <summary>
      /// When the connection has dropped, the result is neither ended nor checked. The method only
      /// traces and touches no form, so it is not moved to the main form's thread.
      /// </summary>
      private void ActionComplete(IAsyncResult result)
      {
         if (ConnManager.Up && !ConnManager.Interactions.EndPark(result))
         {
            TraceTopics.Interactions.warning("MonitoredQueueParkAction.ActionComplete error:{}", ConnManager.Session.GetLastErrorText());
         }
      }
   }
}
