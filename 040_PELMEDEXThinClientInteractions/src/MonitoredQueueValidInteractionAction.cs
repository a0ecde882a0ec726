/*
 * Base for monitored-queue actions that act on one interaction. It adds two checks to the
 * queue-type check inherited from MonitoredQueueAction: the connection must be up, and the
 * interaction must support the capability the subclass names. Assigning null makes the action take
 * the interaction from the shared MonitoredQueuesEvents selection and follow that selection as it
 * changes; assigning an interaction pins it. State-change events for the tracked interaction
 * re-run Update, and Dispose unsubscribes from both events. Visibility is checked separately,
 * against the user setting named by PermissionAttribute.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   /// <summary>
   /// Base class for client actions that are related to an interaction.
   /// </summary>
   internal abstract class MonitoredQueueValidInteractionAction : MonitoredQueueAction
   {
      /// <summary>
      /// Recurses into sub-actions at every depth, so nested entries receive the interaction as
      /// well. Passing null switches every matching action to following the selection.
      /// </summary>
      internal static void SetInteraction(Common.ActionCollection actions, Interaction intc)
      {
         foreach (Common.Action action in actions)
         {
            MonitoredQueueValidInteractionAction intcAction = action as MonitoredQueueValidInteractionAction;
            if (intcAction != null)
            {
               intcAction.Interaction = intc;
            }

            SetInteraction(action.SubActions, intc);
         }
      }
      private Interaction _interaction = null;
      /// <summary>
      /// Holds the name of a user setting, not a value; it stays empty unless a subclass sets it,
      /// and while empty the action is always visible.
      /// </summary>
      string _strPermissionAttribute = string.Empty;

      /// <summary>
      /// An InteractionCapabilities value cast to int, which IsValidAction checks through
      /// IntcHelpers.IsValidCapability.
      /// </summary>
      protected abstract int Capability { get; }

      public MonitoredQueueValidInteractionAction() :
         base()
      {
         // The shared singleton keeps a reference to this handler, and so to this action, until
         // Dispose removes it.
         MonitoredQueuesEvents.Instance.OnStateChanged +=new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionOnStateChanged);
      }

      /// <summary>
      /// Gets or sets an interaction.
      /// </summary>
      public Interaction Interaction
      {
         get { return _interaction; }
         set
         {
            if (value == null)
            {
               _interaction = MonitoredQueuesEvents.Instance.SelectedInteraction;
               // Any earlier subscription is removed first, so repeated nulls keep a single
               // subscription and OnNewSelectedCall runs once per change.
               MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged -=new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnNewSelectedCall);
               MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged +=new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnNewSelectedCall);
            }
            else
            {
               // Assigning an explicit interaction stops following the selection, so later
               // selection changes no longer overwrite it.
               MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged -=new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnNewSelectedCall);
               _interaction = value;
            }

            Update();
         }
      }

      protected override void Dispose(bool disposing)
      {
         try
         {
            if (disposing)
            {
               MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged -=new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnNewSelectedCall);
               MonitoredQueuesEvents.Instance.OnStateChanged -=new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionOnStateChanged);
            }
         }
         finally
         {
            base.Dispose(disposing);
         }
      }

      private void OnNewSelectedCall(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
      {
         _interaction = e.Interaction;

         Update();
      }

      /// <summary>
      /// Events for other interactions are ignored; the comparison uses == against the tracked
      /// interaction.
      /// </summary>
      private void OnInteractionOnStateChanged(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
      {
         if (_interaction == e.Interaction)
         {
            Update();
         }
      }

      /// <summary>
      /// The base check runs first and disables the action for a queue of type None, so
      /// IsValidAction is reached only when that check passed.
      /// </summary>
      protected override void Update()
      {
         base.Update();

         if(Enabled)
         {
            Enabled = IsValidAction();
         }
      }

      /// <summary>
      /// Returns false without asking IntcHelpers when there is no interaction, the connection is
      /// down, or the target name is null or empty.
      /// </summary>
      private bool IsValidAction()
      {
         bool fIsValid = false;

         if(null != _interaction && ConnManager.Up)
         {

            string strQueueName = MonitoredQueue.ScopedQueueNameTarget;
            if(null != strQueueName && 0 < strQueueName.Length)
            {
               IntcHelpers intHelpers = new IntcHelpers(ConnManager.Interactions);
               if(intHelpers.IsValidCapability(_interaction, Capability))
               {
                  fIsValid = true;
               }
            }
         }

         return fIsValid;
      }

      public string PermissionAttribute
      {
         get
         {
            return _strPermissionAttribute;
         }
         set
         {
            _strPermissionAttribute = value;
         }
      }

      /// <summary>
      /// When the setting has values, only the first one decides, and the action is visible only if
      /// it equals Permissions.VALUE_TRUE. When there is no connection, no attribute or no values,
      /// the action is left visible.
      /// </summary>
      public override void UpdateVisibility()
      {
         if (ConnManager.Up)
         {
            if(null != _strPermissionAttribute && 0 < _strPermissionAttribute.Length)
            {
               string[] values = null;
               ConnManager.UserSettings.UserSettingsGetValue(_strPermissionAttribute, out values);
               if(null != values && 0 < values.Length)
               {
                  Visible = (Permissions.VALUE_TRUE == values[0]);
                  return;
               }
            }
         }
         Visible = true;
      }

      protected void SetShortcut(Keys keys)
      {
         SetShortcut(keys, false);
      }

      /// <summary>
      /// When setAlways is false, the shortcut is set only on an operator console; otherwise
      /// ShortCut keeps its previous value.
      /// </summary>
      protected void SetShortcut(Keys keys, bool setAlways)
      {
         if (ConnManager.OperatorConsole || setAlways)
         {
            ShortCut = keys;
         }
      }
   }
}
