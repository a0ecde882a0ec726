using PELMEDEX.Client.Common;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Helper class that stores a display number in addition to the actual dial number
	/// </summary>
	public class TransferPhoneNumber : PhoneNumberHelper
	{
		string _displayNumber;

		/// <summary>
		/// Gets or sets the number displayed for this phone number.
		/// To replace the name with something other than a number
		/// (such as a speed dial name) set the display number instead
		/// of the phone number
		/// </summary>
		public string DisplayNumber
		{
			get { return _displayNumber; }
			set { _displayNumber = value; }
		}

		/// <summary>
		/// The dial number goes to the base helper; DisplayNumber starts null until set, so callers
		/// must fall back to the dial number for display.
		/// </summary>
		public TransferPhoneNumber( string phoneNumber )
			: base(phoneNumber)
		{
		}

	}
}
