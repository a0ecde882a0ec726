/*
 * Builds an action whose sub-actions are one toggle per monitored queue, each labelled with the
 * queue's friendly name and checked when the queue is active. The list is read from the shared
 * MonitoredQueuesData instance in the constructor and rebuilt from scratch whenever that instance
 * raises ArrayChanged. Queues of type None get no entry. The parent action is enabled only while
 * at least one entry exists, and because HideIfDisabled is set, an empty list hides it.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Common.UI;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   internal class MonitoredQueueActivationAction : AutoHideAction
   {
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_ACTIVATION_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_ACTIVATION_SHORT");

      public MonitoredQueueActivationAction() :
         base("ACTIVATION", TITLE)
      {
         HideIfDisabled = true;

         ToolTip = TitleLong = TITLE;
         TitleShort = TITLE_SHORT;

         MonitoredQueuesData.Instance.ArrayChanged += MonitoredQueuesData_ArrayChanged;

         InitializeMonitoredQueues();
      }

      private void InitializeMonitoredQueues()
      {
         MonitoredQueue[] arrQueues = MonitoredQueuesData.Instance.GetMonitoredQueues();

         // Clearing first keeps a rebuild from adding the same entries a second time.
         SubActions.Clear();

         foreach (MonitoredQueue queue in arrQueues)
         {
            if(queue.QueueType != MonitoredQueueType.None && queue.QueueType != MonitoredQueueType.None)
            {
               MonitoredQueueItemActivationAction action;

               action = new MonitoredQueueItemActivationAction();
               action.TitleLong = queue.FriendlyName;
               action.Checked = queue.Active;
               action.MonitoredQueue = queue;

               SubActions.Add(action);
            }
         }

         // For example, two queues that are both of type None give zero sub-actions, so Enabled
         // becomes false and the action is hidden.
         Enabled = (0 < SubActions.Count);
      }

      private void MonitoredQueuesData_ArrayChanged(object sender, EventArgs e)
      {
         InitializeMonitoredQueues();
      }
   }
}
