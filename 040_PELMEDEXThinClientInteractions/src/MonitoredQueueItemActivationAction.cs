/*
 * One toggle entry in the activation sub-menu, bound to a single monitored queue. Running it asks
 * MonitoredQueuesData to set that queue's activation to the opposite of the entry's Checked state.
 * Checked itself is not changed here; the activation action sets it only when it rebuilds its
 * entries.
 */
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Interactions
{
   internal class MonitoredQueueItemActivationAction : Common.Action
   {
      internal static readonly string id = "ITEM_ACTIVATION";
      private MonitoredQueue _MonitoredQueue = new MonitoredQueue();

      public MonitoredQueueItemActivationAction() :
         base()
      {
         HideIfDisabled = false;
         Enabled = true;
      }

      public override string ID
      {
         get
         {
            return id;
         }
      }

      public MonitoredQueue MonitoredQueue
      {
         get { return _MonitoredQueue; }
         // A null value is replaced by an empty MonitoredQueue, so the getter never returns null.
         // Unlike MonitoredQueueAction, setting the queue does not re-evaluate Enabled.
         set
         {
            if (value == null)
            {
               _MonitoredQueue = new MonitoredQueue();
            }
            else
            {
               _MonitoredQueue = value;
            }
         }
      }

      protected override bool OnActionPerformed()
      {
         string strQueueName = MonitoredQueue.ScopedQueueName;
         try
         {
            TraceTopics.Interactions.note("MonitoredQueueItemActivationAction.OnActionPerformed monitoredqueue:{}", strQueueName);

            // For example, an entry shown checked (active) requests deactivation.
            MonitoredQueuesData.Instance.SetActivation(MonitoredQueue, !Checked);
            return true;
         }
         catch (System.Exception exception)
         {
            TraceTopics.Interactions.exception(exception, "MonitoredQueueItemActivationAction.OnActionPerformed valid:{}", strQueueName);
            throw exception;
         }
      }
   }
}
