/*
 * Default blind-transfer action with the transfer icon and localized titles. It uses the operator
 * shortcut on an operator console and the normal shortcut otherwise. It passes true so that the
 * chosen shortcut is set on every client, unlike the consult, park and voicemail actions, whose
 * shortcuts apply only on an operator console.
 */
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   internal class MonitoredQueueTransferDefaultAction : MonitoredQueueTransferAction
   {
      internal static readonly string id = "TRANSFER_DEFAULT";
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_TRANSFER_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_TRANSFER_SHORT");
      private static Keys SHORTCUT = Localization.LoadKeys("MONITOREDQUEUE_ACTION_TRANSFER_SHORTCUT");
      private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("MONITOREDQUEUE_ACTION_TRANSFER_SHORTCUT_OPERATOR");

      public MonitoredQueueTransferDefaultAction() :
         base()
      {
         HideIfDisabled = false;

         SetImage(eActnType.eTransferBlind);
         ToolTip = TitleLong = TITLE;
         TitleShort = TITLE_SHORT;

         if (ConnManager.OperatorConsole)
         {
            SetShortcut(SHORTCUT_OPERATOR, true);
         }
         else
         {
            SetShortcut(SHORTCUT, true);
         }
      }

      public override string ID
      {
         get
         {
            return id;
         }
      }
   }
}
