using System;
using PELMEDEX.IceLib.Interactions;
// using PELMEDEX.IceLib.Interactions.ScreenPop;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Handler for events that carry dial pad digits.
	/// </summary>
	public delegate void DialPadDigitEventHandler(object sender, DialPadDigitEventArgs e);

	/// <summary>
	/// The service used by other classes in order to place calls, send DTMF digits,
	/// or disconnect from a currently connected remote party.
	/// </summary>
	public interface IDialPadService : IDisposable
	{
		#region Events

		/// <summary>
		/// Raised when ActiveConnection changes.
		/// </summary>
		event EventHandler ActiveConnectionChanged;
		event EventHandler CallerIdChanged;
		
		#endregion Events

		#region Properties

		/// <summary>
		/// Gets The remote party id.
		/// </summary>
		string CallerId { get; }

		/// <summary>
		/// Gets a value indiciating whether the endpoint is active.
		/// </summary>
		bool ActiveConnection { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Sends DTMF digits and returns whether they were sent.
		/// </summary>
		bool SendDigits( params char[] digits );
		
		/// <summary>
		/// Disconnects the connected remote party.
		/// </summary>
		void Disconnect();

		#endregion Methods
	}
}
