using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Config.DataManager
{
  /// <summary>
  /// The <see cref="RegistryKeyExistsManager"/> is a <see cref="IDataManager"/> that tests for a true / false value
  /// based on the existence of a specified registry key.  This can be used for showing or hiding optional GUI
  /// elements based on a registry key existing or not.  For example, an MSI based install might setup a registry
  /// key of HLKM\Software\Company\SomeKey to tell our client to show a feature or hide it.
  /// </summary>
  public class RegistryKeyExistsManager : RegistrySettingSupport, IDataManager
  {
    #region Member Variables - Defaults

    /// <summary>
    /// The default value to use if the registry key isn't found.
    /// </summary>
    private const bool m_bDefaultValue = false;
    
    /// <summary>
    /// The default value / initial value that was loading from the registry.
    /// </summary>
    private object m_initialValue;
    
    #endregion

    #region Constructor(s)

    /// <summary>
    /// Default constructor.
    /// </summary>
    public RegistryKeyExistsManager()
    {

    }

    #endregion

    #region IDataManager Members

    /// <summary>
    /// Returns the default value.
    /// </summary>
    public bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
    {
      DefaultValue = m_bDefaultValue;

      return true;
    } // bool Initialize(out object DefaultValue)

    public bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
    {
      return LoadValue(SettingInfo.SettingName, out CurrentValue);
    }
    public bool LoadValue(string SettingName, out object CurrentValue)
    {
      using (TraceTopics.UserSettings.scope("RegistryKeyExistsManager.LoadValue"))
      {
        REGISTRY_OPEN_RESULT OpenResult = REGISTRY_OPEN_RESULT.OPEN_NOT_ATTEMPTED;

        try
        {
          TraceTopics.UserSettings.verbose("Setting initial value to default of {}", m_bDefaultValue);
          // Reset before the registry is touched so that an exception below still leaves
          // CurrentValue false rather than the result of an earlier load.
          m_initialValue = m_bDefaultValue;

          TraceTopics.UserSettings.status("Attempting to open registry key of '{}' for read access.", SettingName);
          // Opened for read, so a missing key is reported as SUBKEY_DOES_NOT_EXIST and never
          // created here. The returned key is not closed.
          RegistryKey RegKeyExists = OpenRegistryKey(SettingName, false, out OpenResult);
          if (RegKeyExists != null)
          {
            TraceTopics.UserSettings.status("Registry key exists.  Setting initial value to true.");
          }
          else
          {
            TraceTopics.UserSettings.status("Registry key does not exist.  Setting initial value to false.");
          }

          // Only SUBKEY_EXISTS gives true. A bad path or missing rights reads as false, the same
          // as an absent key.
          m_initialValue = (OpenResult == REGISTRY_OPEN_RESULT.SUBKEY_EXISTS);
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "Exception caught trying to determine the key existence of '{}' in LoadValue.", SettingName);
        }

        // m_initialValue is always a bool at this point, because both the reset and the existence
        // test assign a bool.
        CurrentValue = (bool)m_initialValue;

        // An absent key counts as success because absence simply means "off". Only a bad name,
        // missing rights or a bad value return false, and CurrentValue is still set in those
        // cases.
        bool bReturn = !(IsOpenResultAnError(OpenResult));

        TraceTopics.UserSettings.verbose("Return: {}", bReturn);
        return bReturn;
      }
    } // bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)

    /// <summary>
    /// Checks that the current value is a boolean.
    /// </summary>
    public bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
    {
      if (CurrentValue is bool)
      {
        return true;
      }

      // A caller that passes a null ErrorString gets no message back, only the false result.
      if (ErrorString != null)
      {
        ErrorString = Localization.LoadString("ERROR_SETTING_VALUE_IS_NOT_A_BOOLEAN");
      }

      return false;
    }

    public bool SaveCurrentValue(string SettingName, object CurrentValue)
    {
      bool bRetVal = false;

      using (TraceTopics.UserSettings.scope("RegistryKeyExistsManager.SaveValue"))
      {
        try
        {
          // If they want it to exist, meaning, True...
          bool bKeyExists = (bool) CurrentValue;
          // A value that is not a bool makes this cast throw. The exception is caught below and
          // the save returns false.
          if (bKeyExists == true)
          {
            TraceTopics.UserSettings.note("Creating the regsitry key of '{}'", SettingName);

            // Does it already exist?
            REGISTRY_OPEN_RESULT OpenResult = REGISTRY_OPEN_RESULT.OPEN_NOT_ATTEMPTED;
            // This existence check opens for read so that it cannot create the key itself. The
            // creation is left to CreateRegistryKey.
            if (OpenRegistryKey(SettingName, false, out OpenResult) == null)
            {
              TraceTopics.UserSettings.status("Registry key of '{}' doesn't exist.  Attempting to create.", SettingName);
              RegistryKey RegKey = null;
              // The key is created read-only because only its existence matters and no value is
              // written under it.
              bRetVal = CreateRegistryKey(SettingName, false, ref RegKey);
            }
            else
            {
              TraceTopics.UserSettings.status("Registry key of '{}' already exists.  Nothing to create.", SettingName);
              bRetVal = true;
            }
          }
          else
          {
            TraceTopics.UserSettings.status("Removing the registry key of '{}'", SettingName);

            // Removes the key together with every subkey below it, not just the one key.
            bRetVal = DeleteRegistryKey(SettingName);
          }
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "Exception caught in SaveCurrentValue");
        }

        return bRetVal;
      }
    } // bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)

    public bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
    {
      return SaveCurrentValue(SettingInfo.SettingName, CurrentValue);
    }

    public object InitialLoadedValue
    {
      get { return m_initialValue; }
    }

    #endregion

  }
}
