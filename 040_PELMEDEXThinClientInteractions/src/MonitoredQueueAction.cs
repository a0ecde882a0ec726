using System;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   /// <summary>
   /// Base class for client actions that use a monitored queue.
   /// </summary>
   public abstract class MonitoredQueueAction : Common.Action
   {
      /// <summary>
      /// Walks an action tree and binds every monitored-queue action in it to the given queue; with
      /// subactions false only the top level is touched, though non-queue actions are still
      /// visited.
      /// </summary>
      internal static void SetMonitoredQueue(Common.ActionCollection actions, MonitoredQueue monitoredQueue, bool subactions)
      {
         foreach (Common.Action action in actions)
         {
            MonitoredQueueAction mqAction = action as MonitoredQueueAction;
            if (mqAction != null)
            {
               mqAction.MonitoredQueue = monitoredQueue;
            }

            if (subactions)
            {
               SetMonitoredQueue(action.SubActions, monitoredQueue, true);
            }
         }
      }
      /// <summary>
      /// Never null: the setter swaps null for an empty queue, so Update can always read QueueType.
      /// </summary>
      private MonitoredQueue _MonitoredQueue = new MonitoredQueue();

      public MonitoredQueueAction()
      {
         VisibleChanged += OnVisibleChanged;
      }

      /// <summary>
      /// Recomputes the enabled state each time the action becomes visible, so a menu shows the
      /// current state.
      /// </summary>
      private void OnVisibleChanged(object sender, EventArgs e)
      {
         if (Visible)
         {
            Update();
         }
      }

      protected internal void SetImage(eActnType type)
      {
         Image24 = ActionIcons.GetImage(type, eActnSize.e24);
      }

      public MonitoredQueue MonitoredQueue
      {
         get { return _MonitoredQueue; }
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

            // Every queue change re-evaluates Enabled, which subclasses extend through Update.
            Update();
         }
      }

      /// <summary>
      /// Determines whether the action should be enabled or disabled based on the current state of the interaction.
      /// </summary>
      /// <remarks>The subclass should call this method when it's properties change.  This allows the action to dynamically update it's state if it is in the visible list.</remarks>
      protected virtual void Update()
      {
         // A default-constructed queue is expected to report Unknown, which keeps the action
         // disabled until a real queue is set.
         Enabled = MonitoredQueue.QueueType != MonitoredQueueType.None;
      }

      /// <summary>
      /// Determines whether the action should be visible based on user settings.
      /// </summary>
      public virtual void UpdateVisibility()
      {
         // do nothing
      }
   }
}
