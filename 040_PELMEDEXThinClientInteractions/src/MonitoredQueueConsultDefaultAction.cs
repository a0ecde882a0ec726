/*
 * Concrete consult action with its own ID, the consult icon, localized titles and a localized
 * shortcut. The shortcut is applied only on an operator console, because the one-argument
 * SetShortcut checks ConnManager.OperatorConsole and sets nothing otherwise.
 */
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   internal class MonitoredQueueConsultDefaultAction : MonitoredQueueConsultAction
   {
      internal static readonly string id = "CONSULT_DEFAULT";
      private static string TITLE = Localization.LoadString("MONITOREDQUEUE_ACTION_CONSULT_LONG");
      private static string TITLE_SHORT = Localization.LoadString("MONITOREDQUEUE_ACTION_CONSULT_SHORT");
      private static Keys SHORTCUT = Localization.LoadKeys("MONITOREDQUEUE_ACTION_CONSULT_SHORTCUT");

      public MonitoredQueueConsultDefaultAction() :
         base()
      {
         HideIfDisabled = false;

         SetImage(eActnType.eConsult);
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
   }
}
