/*
 * Opens the settings dialog on the MONITOREDQUEUES page and passes the selected queue's scoped
 * target name as a custom attribute. Its Update override always enables it, and HideIfDisabled is
 * false, so it stays usable even when no queue is selected. When the queue type is None, the
 * attribute array stays null and the dialog is opened without it. Exceptions are traced with the
 * queue name and rethrown to the caller.
 */
using System;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientLib;
// using PELMEDEX.ThinClient.Common.UI;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Interactions
{
   internal class MonitoredQueueConfigurationAction : MonitoredQueueAction
   {
      internal static readonly string id = "CONFIGURATION";
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_CONFIGURATION_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_CONFIGURATION_SHORT");

      public MonitoredQueueConfigurationAction() :
         base()
      {
         HideIfDisabled = false;

         ToolTip = TitleLong = TITLE;
         TitleShort = TITLE_SHORT;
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
         // The name is read before the try block so that the catch trace can include it.
         string strQueueName = MonitoredQueue.ScopedQueueNameTarget;
         try
         {
            TraceTopics.Interactions.note("MonitoredQueueConfigurationAction.OnActionPerformed monitoredqueue:{}", strQueueName);

            ConfigPageCustomAttribute[] cca = null;
            if(MonitoredQueue.QueueType != MonitoredQueueType.None && MonitoredQueue.QueueType != MonitoredQueueType.None)
            {
               cca = new ConfigPageCustomAttribute[] { 
                  new ConfigPageCustomAttribute("I3", "MONITOREDQUEUES", "SCOPED_QUEUE_NAME", strQueueName) };
            }

            PELMEDEX.ThinClient.Desktop.ConfigManager.ShowSettingsDialog(null, "I3", "MONITOREDQUEUES", cca);

            return true;
         }
         catch (System.Exception exception)
         {
            TraceTopics.Interactions.exception(exception, "MonitoredQueueConfigurationAction.OnActionPerformed monitoredqueue:{}", strQueueName);
            throw exception;
         }
      }

      /// <summary>
      /// Replaces the base rule that disables the action for a queue of type None.
      /// </summary>
      protected override void Update()
      {
         Enabled = true;
      }
   }
}
