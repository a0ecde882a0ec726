/*
 * Defines an exception type for a user who is not licensed, with the three standard constructors.
 * It also has a static helper that shows a localized error message box about the missing licence.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Wrapper class for a user not licensed exception from AcdStartInterations call
	/// </summary>
	public class UserNotLicensedException : Exception
	{
		#region Constructors

		public UserNotLicensedException()
		{
		}

		public UserNotLicensedException(string message)
			: base(message)
		{
		}

		public UserNotLicensedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		#endregion

		/// <summary>
		/// Shows an error box with only an OK button, owned by parentWindowHandle, with its title
		/// and text loaded from localized resources by key.
		/// </summary>
		public static void ShowUserNotLicensedMessage(System.Windows.Forms.IWin32Window parentWindowHandle, Exception ex)
		{
			LocalizedMessageBox.Show(
				parentWindowHandle,
				Localization.LoadString("USER_NOT_LICENSED_MESSAGE"),
				Localization.LoadString("USER_NOT_LICENSED_TITLE"),
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}
	}
}
