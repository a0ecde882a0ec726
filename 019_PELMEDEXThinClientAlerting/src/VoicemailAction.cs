/*
 * Enables a send-to-voicemail link only while connected and while the interaction reports the
 * voicemail capability, and a click starts an asynchronous voicemail request. The localized label
 * is loaded once into a static field shared by every instance.
 */
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;

using Intc = PELMEDEX.ThinClient.Interaction;  // 039's Interaction, as ConnManager.Interactions and MonitoredQueuesEvents take

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Toast action that sends the interaction to voicemail.
	/// </summary>
	internal class VoicemailAction : ToastAction
	{
		/// <summary>
		/// Capability value passed to IsValidCapability to decide whether the voicemail link is
		/// enabled.
		/// </summary>
		private const int CapabilityCanSendToVoicemail = 16;

		private Intc  _intc;


		/// <param name="intc">The interaction of the toast</param>
		public VoicemailAction(Intc intc)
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
				return ActionIcons.GetImage(eActnType.eVoicemail, eActnSize.e16);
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
                using (TraceTopics.Alerting.scope("VoicemailAction.OnAction intc:{}", _intc))
				{
					// The null callback and state mean the request's completion is not observed
					// here.
					ConnManager.Interactions.BeginVoicemail(_intc, null, null);
				} 
			}
		}


		/// <returns></returns>
		protected override bool EnableAction()
		{
			if (ConnManager.Up == true)
			{
                IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
				bool bResult = helper.IsValidCapability(_intc, CapabilityCanSendToVoicemail);
                TraceTopics.Alerting.verbose("Toast VoicemailAction EnableAction id:{} enable={}", _intc, bResult);
				return bResult;
			}
			return false;
		}


		private static string _strLabel = Localization.LoadString("SEND_TO_VOICEMAIL");
	}
}
