/*
 * Starts an asynchronous chat with the user behind the monitored queue and opens the chat
 * interaction form when the request completes. It is enabled only for queues of type User, hidden
 * while disabled, and visible only when ConnManager.VermillionOrHigher is true. The completion
 * callback may run off the UI thread, so it re-posts itself to the main form before touching any
 * form. Failures inside the callback are traced and not rethrown.
 */
using System;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   internal class MonitoredQueueCreateChatAction : MonitoredQueueAction
   {
      internal static readonly string id = "CHAT";
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_CHAT_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_CHAT_SHORT");
      private static System.Windows.Forms.Keys SHORTCUT = Localization.LoadKeys("MONITOREDQUEUE_ACTION_CHAT_SHORTCUT");

      public MonitoredQueueCreateChatAction() :
         base()
      {
         SetImage(eActnType.eChat);
         ToolTip = TitleLong = TITLE;
         TitleShort = TITLE_SHORT;

         ShortCut = SHORTCUT;

         HideIfDisabled = true;
      }

      public override string ID
      {
         get
         {
            return id;
         }
      }

      protected override bool OnActionPerformed()
      {
         // When the connection is down, no request is sent and false is returned.
         if (ConnManager.Up)
         {
            string strQueueName = MonitoredQueue.QueueName;
            TraceTopics.Interactions.note("CreateChatAction.OnActionPerformed {}", strQueueName);
            ConnManager.Interactions.BeginCreateChat(strQueueName, new AsyncCallback(CreateChatCallback), null);
            return true;
         }
         return false;
      }

      protected static void CreateChatCallback(IAsyncResult result)
      {
         // When the main form is null, or the call is already on its thread, execution simply
         // continues on the current thread. Otherwise BeginInvoke queues this same callback with
         // the same result, and the re-entered call then passes this check.
         if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired)
         {
            Delegate dlgt = new AsyncCallback(CreateChatCallback);
            PrimeForm.Form.BeginInvoke(dlgt, new object[] { result });
            return;
         }

         try
         {
            Interaction intc;
            // The form opens only when EndCreateChat returns true and also yields a non-null
            // interaction; any other outcome only logs an error.
            if (ConnManager.Interactions.EndCreateChat(out intc, result) && intc != null)
            {
               InteractionForm.ShowCommonForm(intc, "", "Chat");
            }
            else
            {
               TraceTopics.Interactions.error("CreateChatAction.CreateChatCallback failed");
            }
         }
         catch (Exception exception)
         {
            TraceTopics.Interactions.exception(exception, "CreateChatAction.CreateChatCallback");
         }
      }

      /// <summary>
      /// Overrides the base rule, so that any queue type other than User disables the action.
      /// </summary>
      protected override void Update()
      {
         Enabled = MonitoredQueue.QueueType == MonitoredQueueType.User;
      }

      public override void UpdateVisibility()
      {
         Visible = (ConnManager.VermillionOrHigher);
      }
   }
}
