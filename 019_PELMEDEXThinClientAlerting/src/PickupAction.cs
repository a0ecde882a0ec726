/*
 * Enables a pickup link when the interaction reports the pickup capability and starts an
 * asynchronous pickup on click. On success the picked-up interaction is selected in the user's own
 * interactions queue. The interaction travels as the async state so the callback can recover it,
 * and the callback moves to the control's thread before doing any work.
 */
using System;

using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;

using Intc = PELMEDEX.ThinClient.Interaction;  // 039's Interaction, as ConnManager.Interactions and MonitoredQueuesEvents take

namespace PELMEDEX.ThinClient.Alerting
{

	/// <summary>
	/// Toast action that picks up the interaction.
	/// </summary>
	internal class PickupAction : ToastAction
	{
		/// <summary>
		/// Capability value passed to IsValidCapability to decide whether the pickup link is
		/// enabled.
		/// </summary>
		private const int CapabilityCanPickUp = 256;

		/// <summary>
		/// The interaction of the toast
		/// </summary>
		protected Intc _intc;


		/// <param name="intc">The interaction of the toast</param>
		public PickupAction(Intc intc)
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
				return ActionIcons.GetImage(eActnType.ePickup, eActnSize.e16);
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
                using (TraceTopics.Alerting.scope("PickupAction.OnAction intc:{}", _intc))
				{
					// The interaction doubles as the async state, which the callback reads back
					// rather than using the field.
					ConnManager.Interactions.BeginPickup(_intc, new AsyncCallback(BeginPickup_Callback), _intc);
				}
            }
        }


        /// <param name="asyncResult"></param>
        private void BeginPickup_Callback(IAsyncResult asyncResult)
        {
            // Completion may arrive on another thread; BeginInvoke re-enters this method on the
            // control's thread with the same result.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new System.AsyncCallback(BeginPickup_Callback), new object[] { asyncResult });
                return;
            }
            Intc intc = asyncResult.AsyncState as Intc;
            if (intc == null)
            {
                TraceTopics.Alerting.error("InteractionToast.BeginPickup_Callback: AsyncState did not contain an Interaction.");
                return;
            }

            // A false return means the pickup failed; the session's last error text is logged and
            // nothing is selected.
            if (!ConnManager.Interactions.EndPickup(asyncResult))
            {
                string errorText = ConnManager.Session.GetLastErrorText();
                TraceTopics.Alerting.error("InteractionToast.BeginPickup_Callback intc:{} EndPickup returned false; BeginPickup failed with error: {}", intc, errorText);
                return;
            }

            MonitoredQueue queue = MonitoredQueuesData.Instance.MyInteractions;
            if (queue == null)
            {
                TraceTopics.Alerting.error("InteractionToast.BeginPickup_Callback intc:{} Could not get the MyInteractions monitored queue", intc);
                return;
            }

            TraceTopics.Alerting.note("InteractionToast.BeginPickup_Callback intc:{} Auto selecting interaction that was picked up from toast.", intc);
            // Selection happens only after a successful pickup and after the MyInteractions queue
            // was found.
            MonitoredQueuesEvents.Instance.SelectInteraction(intc, queue);
        }

		/// <returns></returns>
		protected override bool EnableAction()
		{
			if (ConnManager.Up == true)
			{
				IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
				bool bResult = helper.IsValidCapability(_intc, CapabilityCanPickUp);
                TraceTopics.Alerting.verbose("Toast PickupAction EnableAction id:{} enable={}", _intc, bResult);
				return bResult;
			}
			return false;
		}


		private static string _strLabel = Localization.LoadString("PICKUP");
	}
}
