using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Arguments for when a call is made to a new call window
	/// </summary>
	public class CallMadeEventArgs : EventArgs
	{
		/// <summary>
		/// Public writable field, unlike the read-only properties of the other argument types.
		/// </summary>
		public Interaction Interaction;
		public CallMadeEventArgs(Interaction p_Interaction)
		{
			this.Interaction = p_Interaction;
		}
	}
}
