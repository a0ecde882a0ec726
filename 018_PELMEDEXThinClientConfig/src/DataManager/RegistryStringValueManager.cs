/*
 * Manages one text registry setting stored as a String value, in the same shape as the other value
 * managers. CheckLoadedRegistryValue converts the loaded value with Convert.ToString, and
 * ValidateValue accepts only a string. The static LoadValue builds a temporary instance for a
 * single read.
 */
using System;
using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Config.DataManager {
	public class RegistryStringValueManager : RegistryValueManager {
		public RegistryStringValueManager(string RegistryValueName, string DefaultValue) : base(RegistryValueName, RegistryValueKind.String, DefaultValue) { }

		protected override bool CheckLoadedRegistryValue(ref object Value) {
			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryStringValueManager.CheckLoadedRegistryValue")) {
				bool ReturnValue = true;
				
				try {
					// Null is passed through unchanged and reported as success; any other object,
					// such as a boxed 5, becomes its text, here "5".
					if (Value != null) {
						Value = Convert.ToString(Value);			
					}
				} catch (Exception e) {
					TraceTopics.UserSettings.exception(e, "Unable to convert the loaded registry value of '{}' to a string.", Value);
					ReturnValue = false;
				}
				TraceTopics.UserSettings.verbose("Return: {}", ReturnValue);
				return ReturnValue;
			}//using
		}//CheckLoadedRegistryValue


		public override bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString) {
			
			if (CurrentValue is string) {
				return true;
			}
			
			// Passing null for ErrorString skips the localized lookup, and false is still
			// returned.
			if (ErrorString != null) {
				ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_STRING");
			}
			return false;
		
		}//ValidateValue


		public static bool LoadValue(string RegistryKeyPath, string RegistryValueName, string DefaultValue, out string Value) {
			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryStringValueManager.LoadValue <static>")) {
				bool ReturnValue = false;
				// Preset so that Value holds DefaultValue on every path that returns false,
				// including a caught exception.
				Value = DefaultValue;
				
				try {
					RegistryStringValueManager hm = new RegistryStringValueManager(RegistryValueName, DefaultValue);
					if (hm != null) {
						object OValue = null;

						if (hm.LoadValue(RegistryKeyPath, out OValue)) {
							Value = Convert.ToString(OValue);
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

	}//RegistryStringValueManager
}//PELMEDEX.ThinClient.Config.DataManager
