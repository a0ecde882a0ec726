// using PELMEDEX.ThinClient.Common.UI;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
   /// <summary>
   /// Interaction action that, when run, raises the LaunchProcess event through the event broker
   /// with the current Interaction wrapped in AssociateProcessEventArgs; it does not start a
   /// process itself.
   /// </summary>
   internal class LaunchProcessAction : StandardInteractionAction
   {
      internal static readonly string m_id = "LAUNCHPROCESSACTION";
      /// <summary>
      /// The three localized strings are loaded once, when the class is first used, and the
      /// constructor copies them into each new instance.
      /// </summary>
      private static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_LAUNCHPROCESS_SHORT");
      private static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_LAUNCHPROCESS_LONG");
      private static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_LAUNCHPROCESS_TOOLTIP");

      public override string ID
      {
         get
         {
            return m_id;
         }
      }

      public LaunchProcessAction()
      {
         TitleShort = TITLE_SHORT;
         TitleLong = TITLE_LONG;
         TooltipFormat = TITLE_TOOLTIP;
      }

      /// <summary>
      /// Returns true once the event has been raised, whatever the handlers do with it.
      /// </summary>
      protected override bool OnActionPerformed()
      {
         EventBroker.Raise(Events.ProcessAutomation.LaunchProcess, this, new AssociateProcessEventArgs(Interaction));
         return true;
      }
   }
}
