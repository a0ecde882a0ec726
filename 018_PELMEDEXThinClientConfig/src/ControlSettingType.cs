using System;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Descriptor used by the IUserSettingControlCallback interface to determine how to fill in the setting of the UI.
	/// </summary>
	public enum ControlSettingType
	{
		/// <summary>
		/// Control type is unknown or invalid.
		/// </summary>
		None,

		/// <summary>
		/// Original behavior of the client, a value is retrieved from the DS, and if it exists, a string is created
		/// from PELMEDEX.ThinClient.Config.UserControlSettingInfo.AttributeName and the value of the attribute is set into
		/// the settings handler.
		/// 
		/// This method would be used to populate a list of available countries as an example.
		/// </summary>
		DSAttribute,

		/// <summary>
		/// Callback method.
		/// </summary>
		Callback,

		/// <summary>
		/// String source, this method retrieves a string to populate the setting with.  This method could be used to populate
		/// the user's lightcontroller, for example.
		/// </summary>
		StringSource,

		/// <summary>
		/// Local Setting source, this method retrieves a string value from the configuration.
		/// </summary>
		LocalSetting,

		/// <summary>
		/// Registry value of the user: the control's data manager reads and writes it.
		/// </summary>
		StringRegistry,

		/// <summary>
		/// Value of the user's profile (ProfileManager): the control's data manager reads and writes it. The controls
		/// that take only Callback are given it (part 046), so it has the Callback value.
		/// </summary>
		ProfileSetting = Callback,

		/// <summary>
		/// Radio button whose value is kept by a string source control of ProfileSetting type. The radio buttons take
		/// only StringSource and are given it (part 046), so it has the StringSource value.
		/// </summary>
		ProfileStringSource = StringSource,

		/// <summary>
		/// The control keeps its value itself, through the data manager it was given.
		/// </summary>
		PersistenceDirectType = StringRegistry + 1
	}
}
