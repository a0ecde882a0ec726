/*
 * Enables a hold link only while connected and while the interaction reports the hold capability.
 * A click checks whether the interaction is held right now and asks asynchronously for the
 * opposite state. The localized label is loaded once into a static field that every instance
 * shares.
 */
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;

using Intc = PELMEDEX.ThinClient.Interaction;  // 039's Interaction, as ConnManager.Interactions and MonitoredQueuesEvents take

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Toast action that toggles hold on the interaction.
	/// </summary>
	internal class HoldAction : ToastAction
	{
		/// <summary>
		/// Capability value passed to IsValidCapability to decide whether the hold link is enabled.
		/// </summary>
		private const int CapabilityCanHold = 4;

		private Intc _intc;


		/// <param name="intc">The interaction of the toast</param>
		public HoldAction(Intc intc)
		{
			_intc = intc;
		}


		/// <summary>
		/// ClientResources image
		/// </summary>
		protected override System.Drawing.Image ActionImage
		{
			get 
			{
				return ActionIcons.GetImage(eActnType.eHold, eActnSize.e16);
			}
		}


		protected override string ActionLabel
		{
			get 
			{
				return _strLabel;
			}
		}

		protected override void OnAction()
		{
			if (ConnManager.Up == true)
			{
                using (TraceTopics.Alerting.scope("HoldAction.OnAction intc:{}", _intc))
                {
                    IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
                    // Passes the negation of the current held state, so a held interaction is
                    // resumed and an unheld one is held; the null callback and state mean
                    // completion is not observed here.
                    ConnManager.Interactions.BeginHold(_intc, !helper.IsHeld(_intc), null, null);
                }
				
			}
		}


		/// <returns></returns>
		protected override bool EnableAction()
		{
			if (ConnManager.Up == true)
			{
                IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
                bool bResult = helper.IsValidCapability(_intc, CapabilityCanHold);
                TraceTopics.Alerting.verbose("Toast Hold EnableAction id:{} enable={}", _intc, bResult);
				return bResult;
			}
			return false;
		}


		private static string _strLabel = Localization.LoadString("HOLD");
	}
}
