using System;
using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Config.DataManager {
	public class RegistryBoolValueManager : RegistryValueManager {
		// we'll use a string to represent our bool value, because a DWORD is the only way to represent true/false,
		// but our two values are "true" and "false"
		public RegistryBoolValueManager(string RegistryValueName, bool DefaultValue) : base(RegistryValueName, RegistryValueKind.String, DefaultValue.ToString()) { }

		/// <summary>
		/// Unlike the other managers, null is converted too: Convert.ToBoolean(null) gives false.
		/// Text must be "True" or "False" in any case, so "1" or "yes" fails.
		/// </summary>
		protected override bool CheckLoadedRegistryValue(ref object Value) {
			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryBoolValueManager.CheckLoadedRegistryValue")) {
				bool ReturnValue = true;
				
				try {
					Value = Convert.ToBoolean(Value);	
				} catch (Exception e) {
					TraceTopics.UserSettings.exception(e, "Unable to convert the loaded registry value of '{}' to a boolean.", Value);
					ReturnValue = false;
				}
				TraceTopics.UserSettings.verbose("Return: {}", ReturnValue);
				return ReturnValue;
			}//using
		}//CheckLoadedRegistryValue

		/// <summary>
		/// Only a boxed bool passes, so the "True"/"False" text must already have been converted.
		/// </summary>
		public override bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString) {
			
			if (CurrentValue is bool) {
				return true;
			}
			
			if (ErrorString != null) {
				ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_BOOLEAN");
			}
			return false;
		
		}//ValidateValue

		/// <summary>
		/// The bool is saved as its text, the kind declared above.
		/// </summary>
		public override bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue) {
			return base.SaveCurrentValue(SettingInfo, Convert.ToString(CurrentValue));
		}//SaveCurrentValue

		
		/// <summary>
		/// Value keeps DefaultValue when loading fails or throws.
		/// </summary>
		public static bool LoadValue(string RegistryKeyPath, string RegistryValueName, bool DefaultValue, out bool Value) {
			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryBoolValueManager.LoadValue <static>")) {
				bool ReturnValue = false;
				Value = DefaultValue;
				
				try {
					RegistryBoolValueManager hm = new RegistryBoolValueManager(RegistryValueName, DefaultValue);
					if (hm != null) {
						object OValue = null;

						if (hm.LoadValue(RegistryKeyPath, out OValue)) {
							// The stored text is parsed again here because the load is only known
							// to return an object.
							Value = Convert.ToBoolean(OValue);
							ReturnValue = true;
						}
					}
				
				} catch (Exception e) {
					TraceTopics.UserSettings.exception(e, "Exception caught trying to load string value from the registry.");
				}

				TraceTopics.UserSettings.verbose("Return: {}", ReturnValue);
				return ReturnValue;
			}//using

		}//LoadValue
	}//RegistryBoolValueManager
}//PELMEDEX.ThinClient.Config.DataManager
