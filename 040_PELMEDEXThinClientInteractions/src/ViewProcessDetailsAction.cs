// using PELMEDEX.ThinClient.Common.UI;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   /// <summary>
   /// Interaction action that reads the interaction's Eic_ProcessInstanceId watched attribute and,
   /// when it has a value, raises the ViewProcessDetails event with that id. ACTION_ID returns the
   /// same id as ID but needs no instance.
   /// </summary>
   internal class ViewProcessDetailsAction : StandardInteractionAction
   {
      internal static readonly string id = "VIEWPROCESSDETAILSACTION";
      private static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_VIEWPROCESSDETAILS_SHORT");
      private static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_VIEWPROCESSDETAILS_LONG");
      private static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_VIEWPROCESSDETAILS_TOOLTIP");

      public override string ID
      {
         get
         {
            return id;
         }
      }

      public static string ACTION_ID
      {
         get
         {
            return id;
         }
      }

      public ViewProcessDetailsAction()
      {
         SetImage(eActnType.eLaunchProcess);
         TitleShort = TITLE_SHORT;
         TitleLong = TITLE_LONG;
         TooltipFormat = TITLE_TOOLTIP;
      }

      protected override bool OnActionPerformed()
      {
         string strProcessInstanceId = null;
         // If the query leaves the id null or empty, no event is raised, yet the method still
         // returns true.
         ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_ProcessInstanceId", out strProcessInstanceId);
         if (!string.IsNullOrEmpty(strProcessInstanceId))
         {
            // Only the process instance id is passed to the handlers; the interaction itself is
            // not.
            ViewProcessDetailsEventArgs argsViewProcessDetail = new ViewProcessDetailsEventArgs(strProcessInstanceId);

            EventBroker.Raise(Events.ProcessAutomation.ViewProcessDetails, this, argsViewProcessDetail);
         }
         return true;
      }
   }
}
