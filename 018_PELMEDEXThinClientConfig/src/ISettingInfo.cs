using System;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Used by the configuration to pass information about a setting to a settings source.
	/// </summary>
	public interface ISettingInfo
	{
		/// <summary>
		/// Retrieves the setting name for the source if it implements PELMEDEX.ThinClient.Config.IDataManager.
		/// The name is unique across all pages.
		/// </summary>
		string SettingName { get; set; }

		/// <summary>
		/// Retrieves the data type that the data manager is expecting.
		/// </summary>
		Type DataType { get; }

		/// <summary>
		/// True if the values of this setting are traced, false otherwise.
		/// </summary>
		bool TraceSettingValues { get; }
	}
}
