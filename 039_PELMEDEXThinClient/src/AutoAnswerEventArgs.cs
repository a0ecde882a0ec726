using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Arguments for the AutoAnswer event to determine when to send audio.
	/// </summary>
	public class AutoAnswerEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set only in the constructor. There is no setter, so a handler cannot swap the
		/// interaction.
		/// </summary>
		private Interaction _interaction;

		/// <summary>
		/// Initializes a new instance of the AutoAnswerEventArgs class with the provided arguments.
		/// </summary>
		/// <param name="interaction">The interaction of the call being auto answered</param>
		public AutoAnswerEventArgs(Interaction interaction)
		{
			this._interaction = interaction;
		}

		/// <summary>
		/// The Interaction of the call being auto answered.
		/// </summary>
		public Interaction Interaction
		{
			get{ return _interaction; }
		}
	}
}
