using System.ComponentModel;

using Intc = PELMEDEX.ThinClient.Interaction;  // 039's Interaction, as ConnManager.Interactions and MonitoredQueuesEvents take

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Cancelable event data carrying an interaction.
	/// </summary>
	public class InteractionToastEventArgs : CancelEventArgs
	{
		private Intc _Interaction;

	
        public Intc Interaction
		{
			get 
			{ 
				return _Interaction; 
			}
		}
		
		/// <param name="interaction"></param>
        public InteractionToastEventArgs(Intc interaction)
		{
			// A null interaction is rejected when the args are built, so handlers can rely on
			// Interaction being set.
			PELMEDEX.Guard.ArgumentNotNull(interaction, "interaction");
			_Interaction = interaction;
		}
	}
}
