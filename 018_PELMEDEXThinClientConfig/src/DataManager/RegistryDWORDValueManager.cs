/*
 * Manages one integer registry setting stored as a DWORD. The constructor hands the value name,
 * the DWord kind and the default to the base class. CheckLoadedRegistryValue turns a loaded object
 * into an Int32, and ValidateValue accepts only a boxed int. The static LoadValue builds a
 * temporary instance for a single read.
 */
using System;
using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Config.DataManager {
	public class RegistryDWORDValueManager : RegistryValueManager {

		public RegistryDWORDValueManager(string RegistryValueName, int DefaultValue) : base(RegistryValueName, RegistryValueKind.DWord, DefaultValue) { }


		protected override bool CheckLoadedRegistryValue(ref object Value) {
			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryDWORDValueManager.CheckLoadedRegistryValue")) {
				bool ReturnValue = true;

				try {
					// A null loaded value is left null and still counts as success.
					if (Value != null) {
						// The string "42" becomes 42, while "abc" or a number outside the Int32
						// range throws; that is logged and reported as false.
						Value = Convert.ToInt32(Value);
					}
				} catch (Exception e) {
					TraceTopics.UserSettings.exception(e, "Unable to convert the loaded registry value of '{}' to an Int32.", Value);
					ReturnValue = false;
				}
				TraceTopics.UserSettings.verbose("Return: {}", ReturnValue);
				return ReturnValue;
			}//using
		}//CheckLoadedRegistryValue




		public override bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString) {
			if (CurrentValue is int) {
				return true;
			}
			
			// The localized message is looked up only when the caller passes a non-null string, so
			// passing null skips it.
			if (ErrorString != null) {
				ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_AN_INTEGER");
			}
			return false;
		
		}


		public static bool LoadValue(string RegistryKeyPath, string RegistryValueName, int DefaultValue, out int Value) {
			using (ScopeTrace s = TraceTopics.UserSettings.scope("RegistryDWORDValueManager.LoadValue <static>")) {
				bool ReturnValue = false;
				// Value keeps the default on every path that returns false, including a caught
				// exception.
				Value = DefaultValue;
				
				try {
					RegistryDWORDValueManager hm = new RegistryDWORDValueManager(RegistryValueName, DefaultValue);

					if (hm != null) {
						object OValue = null;

						if (hm.LoadValue(RegistryKeyPath, out OValue)) {
							Value = Convert.ToInt32(OValue);
							ReturnValue = true;
						}
					}
				
				} catch (Exception e) {
					TraceTopics.UserSettings.exception(e, "Exception caught trying to load DWORD value from the registry.");
				}

				TraceTopics.UserSettings.verbose("Return: {}", ReturnValue);
				return ReturnValue;
			}//using

		}//LoadValue





	}//RegistryDWORDValueManager
}//PELMEDEX.ThinClient.Config.DataManager
