using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Status;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Summary description for I3SettingUserStatusCombo.
	/// </summary>
	public class I3SettingUserStatusCombo : StatusCombo, IUserSettingControlCallback, ISettingInfo
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
			   
		private IDataManager m_dataManager = null;
   
		// callout related member vars
		private StringValueLoaded m_stringValueLoadHook = null;
		private StringValueAboutToSave m_SetStringValueAboutToSaveHook = null;
		private StringValueIsValid m_stringValueValidHook = null; 
  
		public void SetStringValueIsValidHook(StringValueIsValid SetStringValueIsValidHookFunc)
		{
			m_stringValueValidHook = SetStringValueIsValidHookFunc;
		}
  
		public void SetStringValueLoadedHook(StringValueLoaded StringValueLoadFunc)
		{
			m_stringValueLoadHook = StringValueLoadFunc;
		}
  
		public void SetStringValueAboutToSaveHook(StringValueAboutToSave SetStringValueAboutToSaveHookFunc)
		{	
			m_SetStringValueAboutToSaveHook = SetStringValueAboutToSaveHookFunc;
		}
  
		PELMEDEX.ThinClient.Config.DataBuffer.StringSettingData m_dataBuffer = new PELMEDEX.ThinClient.Config.DataBuffer.StringSettingData();
  
		ControlSettingType m_settingType = ControlSettingType.DSAttribute;
  
		public I3SettingUserStatusCombo() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
   
			// No user or data manager exists at design time, so loading and setup are skipped
			// there.
			if (false == DesignMode)
			{
				try
				{
					// Let's not have any statuses that the person has used before - 
					//  we don't have any statuses we have to set it to
					MaxMRU = 0;
					// The status list is filled through this control's handle; a page that is
					// never shown would otherwise keep the combo empty and its value in error.
					CreateHandle();
					LoadStatuses(PELMEDEX.ThinClient.Desktop.ConnManager.User, false);
				}
				catch
				{}
    
				UpdateDataManager();
			}
		}
  
		// Sets up the data manager, based on the default value and the setting
		//  type
		void UpdateDataManager()
		{
			if (false == DesignMode)
			{
				SettingControlStaticHelpers.FixDataManager(
					SettingType,
					DefaultValue, 
					ref m_dataManager);
			}
		}
  
		public string DefaultValue
		{
			get
			{
				string tmpstring = "";
    
				m_dataBuffer.GetDefaultStringValue(ref tmpstring);
    
				return tmpstring;
			}
    
			set
			{
				// The data manager is built from the default, so changing it rebuilds the manager.
				m_dataBuffer.SetDefaultStringValue(value);
				UpdateDataManager();
			}
		}
  
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3SettingUserStatusCombo));
			this.SuspendLayout();
			// 
			// I3SettingUserStatusCombo
			// 
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion
  
		// This is the SettingType property which allows a user to understand if this is a User DataStore 
		// or User defaults setting control.
		public ControlSettingType SettingType
		{
			get
			{
				return m_settingType;
			}
			
			set
			{
				// StringSource is refused; any other type rebuilds the data manager only when it
				// actually changes.
				if (ControlSettingType.StringSource == value)
				{
					throw new NotSupportedException("This control type does not support StringSource");
				}
				
				if (value != m_settingType)
				{
					m_settingType = value;
					UpdateDataManager();
				}
			}
		}

		public void UpdateForState() {}
   
		public bool LoadInitialValue()
		{
			// Raised for the whole load so that OnSelectedIndexChanged, fired by
			// UpdateCurrentStatus below, does not overwrite the buffer's current value with the
			// selection or raise ControlValueChanged.
			m_bLoading = true;

			bool bReturn = false;

			if (null != m_dataManager)
			{
				string tmpstring = "";

				object objRead = null;

				bReturn = (m_dataManager.LoadValue(m_dataBuffer, out objRead));
    
				if (bReturn)
				{
					tmpstring = "";

					try
					{
						tmpstring = Convert.ToString(objRead);
					}
					catch (Exception e)
					{
						TraceTopics.UserSettings.exception(e, "Unable to convert value read in to a string in the combobox control.  Setting Name='{}'", m_dataBuffer.SettingName);
						bReturn = false;
					}

					if (bReturn)
					{
						if (null != m_stringValueLoadHook)
						{
							m_stringValueLoadHook(ref tmpstring);
						}
    
						m_dataBuffer.SetCurrentStringValue(tmpstring);
    
						// Marks the loaded value as unmodified, so IsModified compares later
						// selections against what was read from the store.
						m_dataBuffer.SaveCurrentToOriginal();

						try
						{
							StatusMessageDetails smd = ConnManager.GetStatusMessageDetails(tmpstring);
							base.UpdateCurrentStatus(smd);
						}
						catch(Exception)
						{
							bReturn = false;
						}
					}
				}
  
				// If we could not load the setting we want to try to load the default
				// value of the setting.
				if (!bReturn)
				{
					// Fallback when the store read, the string conversion, the load hook or the
					// status lookup failed. Only the control's display moves to the default; the
					// buffer's current and original values are left as they were.
					tmpstring = DefaultValue;

					m_dataBuffer.GetDefaultStringValue(ref tmpstring);
	
					try
					{
						StatusMessageDetails smd = ConnManager.GetStatusMessageDetails(tmpstring);
						base.UpdateCurrentStatus(smd);
					}
					catch(Exception)
					{
						bReturn = false;
					}
				}
			}
			else
			{
				bReturn = false;
			}

			m_bLoading = false;
   
			return bReturn;
		}
  
		protected override void StatusesLoaded(ref bool ShouldEnable)
		{
			base.StatusesLoaded (ref ShouldEnable);

			try
			{
				string tmpstring = null;
				// Statuses can arrive after a value was loaded; the stored selection is applied
				// again once the list exists. An empty or null current value skips the lookup and
				// leaves the control's own choice in place.
				if (m_dataBuffer.GetCurrentStringValue(ref tmpstring) && 
					null != tmpstring && tmpstring.Length > 0) //If the original string passed in was an empty string, we don't want to call this function
				{
					StatusMessageDetails smd = ConnManager.GetStatusMessageDetails(tmpstring);
					base.UpdateCurrentStatus(smd);
					// The page checked this control while the list was still empty (invalid state);
					// it is told again now that the stored status is selected.
					FireEvents();
				}
			}
			catch(Exception e)
			{
				TraceTopics.UserSettings.exception(e, "Exception caught in override processing of StatusesLoaded callout.");
			}
		}
  
		public bool IsModified(ref string ModifiedString)
		{
			// The comparison uses the selected status id, which is null when nothing is selected.
			if (m_dataBuffer.ShouldDisplayAsModified(SelectedItemStatusKey))
			{
				if (null != ModifiedString)
				{
					ModifiedString = Localization.LoadString("COMBO_BOX_VALUE_CHANGED");
				}

				return true;
			}
			return false;
		}
  
		public bool RevertToOriginal()
		{
			// we can't do this
			return false;
		}

		public bool Initialize()
		{
			// Just set the current value to the default value
			string defaultValue = "";
	
			if (m_dataBuffer.GetDefaultStringValue(ref defaultValue))
			{
				m_dataBuffer.SetCurrentStringValue(defaultValue);
  
				return true;
			}

			return false;
		}

		// Note: ControlValueChanged event must be fired when the contents of the control
		// has been modified.  This isn't currently implemented on each control as it should be,
		// but when it gets implemented needs to be done for all controls:
		public event System.EventHandler ControlValueChanged = null;
  
		// ShouldCurrentValueBeSaved is a function that returns true if the value 
		//  currently being displayed in the control is considered modified by the control, 
		// and needs to be saved when the save method is called.
		public bool ShouldCurrentValueBeSaved()
		{
			// A null string tells IsModified not to load the localized message.
			string junk = null;
			return IsModified(ref junk);
		}
  
		// SaveCurrentValue is the function that causes the current value being displayed
		//  by the control to be saved to the DataStore.
		public bool SaveCurrentValue()
		{
			bool bReturn = false; 
   
			if (null != m_dataManager)
			{
				if (m_dataBuffer.IsCurrentValueSet())
				{
					// Default is only a starting value; GetCurrentStringValue overwrites it when a
					// current value is set.
					string tmpstring = DefaultValue;

					if (m_dataBuffer.GetCurrentStringValue(ref tmpstring))
					{
						if (null != m_SetStringValueAboutToSaveHook)
						{
							// The hook may rewrite the value by ref; the rewritten string is what
							// gets stored, while the buffer still holds the unhooked one.
							m_SetStringValueAboutToSaveHook(ref tmpstring);
						}
      
						bReturn = (m_dataManager.SaveCurrentValue(m_dataBuffer, tmpstring));
      
						if (bReturn)
						{
							// Only after a successful save does the saved value become the new
							// original, so a failed save stays modified.
							m_dataBuffer.SaveCurrentToOriginal();

							FireEvents();
						}
					}
				}
			}
			else
			{
				// With no data manager there is nowhere to save, so the save counts as done and
				// nothing is modified.
				bReturn = true;
			}
   
			return bReturn;
		}
  
		// ValueIsValid is the function that determines if the current display value of the control 
		// is a valid value to be saved to the DataStore.
		public bool ValueIsValid(ref string ErrorReason)
		{
			string intValue = "";

			// We need to get the current value, and then we can check it...
			if (m_dataBuffer.GetCurrentStringValue(ref intValue))
			{
				if (null != m_dataManager)
				{
					// Validation order is data manager, then the combo's invalid state, then the
					// caller's hook; the first failure stops the check.
					if (m_dataManager.ValidateValue(m_dataBuffer, intValue, ref ErrorReason) == false)
					{
						return false;
					}
				}

				if (InInvalidState)
				{
					// ErrorReason is only filled in when the caller passes a non-null string, the
					// same rule as IsModified.
					if (null != ErrorReason)
					{
						ErrorReason = String.Format(Localization.LoadString("ERROR_STATUS_COMBO_INVALID_STATE"), SelectedItemStatusKey);
					}
  
					return false;
				}
    
				if (null != m_stringValueValidHook)
				{
					if (false == m_stringValueValidHook(intValue, ref ErrorReason))
					{
						return false;
					}
				}
			}
			else
			{
				if (null != ErrorReason)
				{
					ErrorReason = Localization.LoadString("ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT");
				}

				return false;
			}

			return true;
		}
  
		// InitialValueLoadedByControl is the function that returns to SettingsManager
		//  the initial value loaded (when the control runs LoadInitialValue()).
		// This is used to allow SettingsManager to determine value changes (and to 
		//  call ShouldCurrentValueBeSaved()).
		public object InitialValueLoadedByControl 
		{
			get
			{
				string tmpstring = "";
				m_dataBuffer.GetOriginalStringValue(ref tmpstring);
				return tmpstring;
			}
		}
  
		// SetDataManager will be called once per instance of each control.
		// If (and only if) the control type is a member of the ControlHasDataManager
		// enumeration, then the setting manager will attempt to call SetDataManager.
		// The control will need to handle the exception and return false if it was
		// expecting to be handed a ControlHasDataManager interface, but was not.
		public bool SetDataManager(object DataManager)
		{
			// Any object not implementing IDataManager is refused and the current manager is kept.
			if (DataManager is IDataManager)
			{
				m_dataManager = ((IDataManager)(DataManager));
				return true;
			}
			return false;
		}

		// DataType indicates the type of data the control represents
		public Type DataType
		{
			get
			{
				return Type.GetType("System.String");
			}
		}
   
		// TraceSettingValues - indicates to the setting manager whether or not the
		// values set should be clear text in the trace files.  THIS SHOULD BE SET
		// TO FALSE for passwords or 'secured' key fields etc.
		public bool TraceSettingValues
		{
			get
			{
				// Status values are never written to the trace in clear text.
				return false;
			}
		}

		public string SettingName
		{
			get
			{
				return m_dataBuffer.SettingName;
			}
			set
			{
				m_dataBuffer.SettingName = value;
			}
		}
  
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			// Only user changes after loading reach the buffer and raise ControlValueChanged.
			if ( ! m_bLoading)
			{
				m_dataBuffer.SetCurrentStringValue(SelectedItemStatusKey);
				FireEvents();
			}
		}
		
		public string SelectedItemStatusKey
		{
			get
			{
				// -1 means no selection; null is returned instead of reading Items.
				if ( this.SelectedIndex == -1)
				{
					return null;
				}

				return ((StatusItem)Items[this.SelectedIndex]).Status.Id;
			}
		}
							
		// Control value changed stuff
		private void FireEvents()
		{
			try
			{
				if ( ControlValueChanged != null) 
				{
					// Sender is this control and the event args are always null. Handler
					// exceptions are traced, not passed on, so a failing listener cannot abort a
					// save or selection change.
					ControlValueChanged(this, null);
				}
			}
			catch (Exception e)
			{
				TraceTopics.UserSettings.exception(e, "Exception caught firing ControlValueChanged event on I3SettingUserStatusCombo control.  Control name:'{}', Setting name: '{}'", Name, SettingName);
			}
		}

		private bool m_bLoading;
	}
}
