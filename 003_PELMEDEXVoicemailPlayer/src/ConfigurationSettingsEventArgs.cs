using System;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// The custom Arguments for Configuration Settings changes.
	/// </summary>
	public class ConfigurationSettingsEventArgs : System.EventArgs
	{
		/// <summary>
		/// Unset fields stay empty strings rather than null.
		/// </summary>
		public ConfigurationSettingsEventArgs()
		{
		}

		public ConfigurationSettingsEventArgs(string settingName )
		{
			_settingName = settingName;
		}

		/// <summary>
		/// Chains to the name constructor so SettingName is set before the values.
		/// </summary>
		public ConfigurationSettingsEventArgs(string settingName, string oldValue, string newValue ) : this( settingName )
		{
			_settingOldValue = oldValue;
			_settingNewValue = newValue;
		}

		///	<summary>
		///	Contains the name the of the setting that changed
		///	</summary>
		public string SettingName		{ 	get { return  _settingName;			}	}

		///	<summary>
		///	Contains the old value that was changed
		///	</summary>
		public string OldValue			{ 	get { return  _settingOldValue;		}	}

		///	<summary>
		///	Contains the new value that was changed
		///	</summary>
		public string NewValue			{ 	get { return  _settingNewValue;		}	}
		
		private string _settingName = string.Empty;
		private string _settingOldValue = string.Empty;
		private string _settingNewValue = string.Empty;

	}
}
