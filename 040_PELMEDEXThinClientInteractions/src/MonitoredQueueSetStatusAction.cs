/*
 * Opens the set-status form for the user behind a monitored queue, passing the queue name and the
 * friendly name. The action is enabled only for queues of type User whose name appears in the
 * current user's USER_QUEUE_LIST_MODIFY setting. Because HideIfDisabled is set, it is hidden in
 * every other case. Its localized shortcut is assigned directly, so it applies on every client.
 */
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   internal class MonitoredQueueSetStatusAction : MonitoredQueueAction
   {
      internal static readonly string id = "SET_STATUS";
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_STATUS_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_STATUS_SHORT");
      private static System.Windows.Forms.Keys SHORTCUT = Localization.LoadKeys("MONITOREDQUEUE_ACTION_STATUS_SHORTCUT");

      public MonitoredQueueSetStatusAction() :
         base()
      {
         SetImage(eActnType.eStatus);
         TitleShort = TITLE_SHORT;

         ToolTip = TitleLong = TITLE;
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

      protected override void Update()
      {
         Enabled = MonitoredQueue.QueueType == MonitoredQueueType.User;
         // Runs whenever the queue is assigned or the action becomes visible, so a change to the
         // setting takes effect only at one of those points.
         if (Enabled)
         {
            string strQueue = MonitoredQueue.QueueName;

            string[] values;
            // Names are compared case-insensitively: for example, the value "agent1" matches the
            // queue "Agent1". If the setting cannot be read, the loop is skipped and the action
            // ends up disabled.
            if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.USER_QUEUE_LIST_MODIFY, out values))
            {
               foreach (string value in values)
               {
                  if (0 == string.Compare(value, strQueue, true))
                  {
                     // We have permissions.  We are done.
                     return;
                  }
               }
            }

            // If we got here, no values matched, so we don't have permission.
            Enabled = false;
         }
      }

      protected override bool OnActionPerformed()
      {
         TraceTopics.Interactions.note("SetStatusAction.OnActionPerformed user:{}", MonitoredQueue.QueueName);
         PELMEDEX.ThinClient.Status.SetStatusForm.ShowCommonForm(MonitoredQueue.QueueName, MonitoredQueue.FriendlyName);
         return true;
      }
   }
}
