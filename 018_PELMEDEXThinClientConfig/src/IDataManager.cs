namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Implemented by any type that wants to manage settings data.
	/// </summary>
	public interface IDataManager
	{
		/// <summary>
		/// Initialize the settings source.
		/// </summary>
		bool Initialize( ISettingInfo SettingInfo, out object DefaultValue );

		/// <summary>
		/// Loads the value.  Will be called immediately after Initialize()
		/// </summary>
		bool LoadValue( ISettingInfo SettingInfo, out object CurrentValue );

		/// <summary>
		/// Validate a passed in value.
		/// 
		/// This value should be consistent with PELMEDEX.ThinClient.Config.ISettingInfo.DataType.
		/// </summary>
		bool ValidateValue( ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString );

		/// <summary>
		/// Save the current value.  Use the DataType to cast it to the correct data type.
		/// </summary>
		bool SaveCurrentValue( ISettingInfo SettingInfo, object CurrentValue );

		/// <summary>
		/// Property that contains the initial loaded value (whatever was loaded in the last LoadValue call).
		/// </summary>
		object InitialLoadedValue { get; }
	}
}
