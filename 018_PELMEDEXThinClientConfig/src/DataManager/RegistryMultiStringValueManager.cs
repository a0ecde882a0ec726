using System;
using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Config.DataManager {
	public class RegistryMultiStringValueManager : RegistryValueManager {

		public RegistryMultiStringValueManager(string RegistryValueName, string[] DefaultValue) : base(RegistryValueName, RegistryValueKind.MultiString, DefaultValue) { }

		/// <summary>
		/// A missing value becomes an empty string[], while a present value must
		/// already be a string[]; nothing is converted, so a plain string is rejected.
		/// </summary>
		protected override bool CheckLoadedRegistryValue(ref object Value) {
			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryMultiStringValueManager.CheckLoadedRegistryValue")) {
				bool ReturnValue = true;
				
				try {
					if (Value != null) {
						ReturnValue = Value is string[];
					} else {
						Value = new string[0];
					}
				} catch (Exception e) {
					TraceTopics.UserSettings.exception(e, "Unable to convert the loaded registry value of '{}' to an array.", Value);
					ReturnValue = false;
				}
				TraceTopics.UserSettings.verbose("Return: {}", ReturnValue);
				return ReturnValue;
			}//using
		}//CheckLoadedRegistryValue





		/// <summary>
		/// An object[] fails this test.
		/// </summary>
		public override bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString) {
			
			if (CurrentValue is string[]) {
				return true;
			}
			
			if (ErrorString != null) {
				ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_STRING_ARRAY");
			}
			return false;
		
		}//ValidateValue







		public static bool LoadValue(string RegistryKeyPath, string RegistryValueName, string[] DefaultValue, out string[] Value) {

			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryMultiStringValueManager.LoadValue <static>")) {
				bool ReturnValue = false;
				Value = DefaultValue;
				
				try {
					RegistryMultiStringValueManager hm = new RegistryMultiStringValueManager(RegistryValueName, DefaultValue);

					if (hm != null) {
						object OValue = null;

						if (hm.LoadValue(RegistryKeyPath, out OValue)) {
							// A direct cast; the loaded value passed CheckLoadedRegistryValue, so
							// it is a string[].
							Value = (string[])OValue;
							ReturnValue = true;
						}
					}
				} catch (Exception e) {
					TraceTopics.UserSettings.exception(e, "Exception caught trying to load string[] value from the registry.");
				}

				TraceTopics.UserSettings.verbose("Return: {}", ReturnValue);
				return ReturnValue;
			}//using
		}//LoadValue




	}//RegistryMultiStringValueManager
}//PELMEDEX.ThinClient.Config.DataManager
