/*
 * Shared helpers for setting controls. One walks up the WinForms parent chain to the enclosing
 * settings page, and another uses that page to decide whether a control's state is ignored while
 * there is no usable connection. A third picks a data manager from the setting type and the
 * runtime type of the default, and the last flags a string-source setting that has no source.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Config.DataManager;

namespace PELMEDEX.ThinClient.Config {

	public class SettingControlStaticHelpers {


		/// <summary>
		/// True only when the connection object is missing or down and the control sits inside a
		/// page that needs a connection to save. The dirty and error collections then treat the
		/// control as neither modified nor invalid. A control outside any page always gets false.
		/// </summary>
		public static bool ReturnNonModifiedWithoutError(IUserSettingControlCallback cb) {

			if (PELMEDEX.ThinClient.Desktop.ConnManager.Connection == null || !PELMEDEX.ThinClient.Desktop.ConnManager.Connection.IsConnectionUp()) {
				PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage pge = PageForSettingControl(cb);

				if (pge != null) {
					if (pge.PageRequiresValidConnectionToSave) {
						return true;
					}
				}
			}
				
			return false;
		}


	
		public static PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage PageForSettingControl(IUserSettingControlCallback cb) {		
			if (cb != null) {
				if (cb is Control) {
					// The search starts at the parent, so a control that is itself a page is not
					// returned for itself.
					Control parent = ((Control)cb).Parent;
	
					while (parent != null) {		
						if (parent is PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage) {
							return (PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage)parent;
						} else {
							parent = parent.Parent;
						}
					}//while
				}//if its a control
			}//if cb
			return null;
		}//PageForSettingControl




		/// <summary>
		/// A LocalSetting default of any other type, such as a long or null, leaves DataManager
		/// unchanged, as does a constructor that throws.
		/// </summary>
		public static void FixDataManager(ControlSettingType SettingType, object DefaultValue, ref IDataManager DataManager) {
			
			try {
				switch (SettingType) {
					case ControlSettingType.DSAttribute:										
						DataManager = new CDSSetting();
						break;
					
					case ControlSettingType.LocalSetting:

						if (DefaultValue is bool) {
							DataManager = new LocalSettingBoolManager((bool)DefaultValue);
							
						} else if (DefaultValue is int) {
							DataManager = new LocalSettingIntManager((int)DefaultValue);
							
						} else if (DefaultValue is string) {
							DataManager = new LocalSettingStringManager((string)DefaultValue);
							
						} else if (DefaultValue is DateTime) {
							DataManager = new LocalSettingDateTimeManager((DateTime)DefaultValue);
							
						} else if (DefaultValue is string[]) {
							DataManager = new LocalSettingStringArrayManager((string[])DefaultValue);
						}

						break;
					
					case ControlSettingType.None:
					case ControlSettingType.Callback:
					case ControlSettingType.StringSource:
						DataManager = null;
						break;
					
					default:
						if (DataManager is PELMEDEX.ThinClient.Config.DataBuffer.SettingData) {
							DataManager = null;
						}
						break;
				}
			} catch (Exception e) {
				TraceTopics.UserSettings.exception(e, "Exception caught in FixDataManager.");
			}

		}//FixDataManager
	


		public static bool GenericValueIsValidCheck(I3SettingStringSource StringSource, ControlSettingType SettingType, ref string ErrorReason) {
			
			if (StringSource == null && SettingType == ControlSettingType.StringSource) {
				if (ErrorReason != null) {
					ErrorReason = Localization.LoadString("ERROR_NO_RADIO_BUTTON_SOURCE_GROUP");
				}
				return false;
			}
			
			return true;
		}



	}//SettingControlStaticHelpers


}//pelmedexThinClient.Config
