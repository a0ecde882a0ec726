/*
 * Sends the current interaction to the voicemail of the monitored queue's scoped target with an
 * asynchronous transfer. Visibility depends on the voicemail permission setting rather than the
 * transfer one, and enabling on the interaction's voicemail capability; both are evaluated in
 * MonitoredQueueValidInteractionAction. Because HideIfDisabled is false, the action stays visible
 * but disabled when it does not apply. Its localized shortcut is applied only on an operator
 * console.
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
   internal class MonitoredQueueSendToVoicemailAction : MonitoredQueueValidInteractionAction
   {
      internal static readonly string id = "SEND_TO_VOICEMAIL";
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_VOICEMAIL_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_VOICEMAIL_SHORT");
      private static Keys SHORTCUT = Localization.LoadKeys("MONITOREDQUEUE_ACTION_VOICEMAIL_SHORTCUT");

      public MonitoredQueueSendToVoicemailAction() :
         base()
      {
         PermissionAttribute = Permissions.ALLOW_ACTION_VOICE_MAIL;
         HideIfDisabled = false;

         SetImage(eActnType.eVoicemail);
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

      protected override int Capability { get { return (int)InteractionCapabilities.ICAPS_VOICEMAIL; } }

      protected override bool OnActionPerformed()
      {
         string strQueueName = MonitoredQueue.ScopedQueueNameTarget;
         try
         {
            TraceTopics.Interactions.note("MonitoredQueueSendToVoicemailAction.OnActionPerformed intc:{} monitoredqueue:{}", Interaction, strQueueName);

            // BeginTransferToVoicemail is paired with EndVoicemail in ActionComplete. The state
            // argument is null, so the failure trace cannot name the interaction.
            ConnManager.Interactions.BeginTransferToVoicemail(Interaction, strQueueName, new AsyncCallback(ActionComplete), null);
            return true;
         }
         catch (Exception exception)
         {
            TraceTopics.Interactions.exception(exception, "MonitoredQueueSendToVoicemailAction.OnActionPerformed valid:{}, monitoredqueue:{}", Interaction, strQueueName);
            throw exception;
         }
      }

      private void ActionComplete(IAsyncResult result)
      {
         // Nothing is ended or checked once the connection is down. A failed transfer is only
         // traced, with the session's last error text, and is not reported to the user.
         if (ConnManager.Up && !ConnManager.Interactions.EndVoicemail(result))
         {
            TraceTopics.Interactions.warning("MonitoredQueueSendToVoicemailAction.ActionComplete error:{}", ConnManager.Session.GetLastErrorText());
         }
      }
   }
}
