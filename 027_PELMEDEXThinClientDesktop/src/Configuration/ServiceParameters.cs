using System.Globalization;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Configuration
{
	/// <summary>
	/// Typed access to the server parameters of the logged-on session.
	/// </summary>
	public static class ServiceParameters
	{
		/// <summary>
		/// The largest extension the server accepts in a phone number, from the server parameter
		/// "Phone Number Max Extension"; int.MaxValue (no limit) when the server sets none.
		/// </summary>
		public static int PhoneNumberMaxExtension
		{
			get
			{
				string value;
				int max;
				if( ConnManager.ServerParameters != null
					&& ConnManager.ServerParameters.GetServerParameter( "Phone Number Max Extension", out value )
					&& int.TryParse( value, NumberStyles.Integer, CultureInfo.InvariantCulture, out max ) && max >= 0 )
				{
					return max;
				}
				return int.MaxValue;
			}
		}
	}
}
