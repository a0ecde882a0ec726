using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Config.DataManager
{
  /// <summary>
  /// The <see cref="RegistryValueManager"/> is used by classes depending on a <see cref="IDataManager"/> to use a registry key as a
  /// storage mechanism instead of a file.
  /// </summary>
  public abstract class RegistryValueManager : RegistrySettingSupport, IDataManager
  {
    #region Member Variables - Properties

    /// <summary>
    /// The name of the value within the registry key.
    /// </summary>
    private string m_registryValueName = string.Empty;

    /// <summary>
    /// The original value that was read from the file.  This is used to detect changes to the file so that we can blow off
    /// writes that happen when no modifications have been requested.
    /// </summary>
    protected object m_origValue;

    /// <summary>
    /// The type of value to store for the value name, mostly this just governs how to convert binary -> string data.
    /// </summary>
    private RegistryValueKind m_registryValueType;

    /// <summary>
    /// The default value if one isn't found in the registry key.
    /// </summary>
    protected object m_defaultValue;

    /// <summary>
    /// The loaded value, whether loaded from the registry or the default value.
    /// </summary>
    protected object m_initialValue;

    #endregion

    #region Constructor(s)
    
    /// <summary>
    /// Constructs the <see cref="RegistryValueManager"/> setting the value name specified.
    /// </summary>
    /// <param name="RegistryValueName">The name of the value within a regsitry key (as opposed to the name of a registry sub key).  For
    /// example, in the case of "HKEY_CURRENT_USER\Software\Company\Name\Subkey1\Subkey2\ValueName", the value name is "ValueName". Must
    /// be a non-empty, non-null string.</param>
    /// <param name="RegistryValueType">The type of value to be stored here.  This governs how data conversions / casting is performed
    /// for a given string / binary data.</param>
    /// <param name="DefaultValue">The default value if none is loaded.  This is *required* since we need to have something to compare
    /// with the current value to know if the GUI should be enabled in this mode.  Null is *not* supported for the <paramref name="RegistryValueName"/>
    /// so, you can specify an empty string or a type cast to the correct value.
    /// </param>
    /// <exception cref="ArgumentException">Thrown in case the value name is null or an empty string.</exception>
    public RegistryValueManager(string RegistryValueName, RegistryValueKind RegistryValueType, object DefaultValue)
    {
      using (TraceTopics.UserSettings.scope("RegistryValueManager ctor"))
      {
        if (RegistryValueName == null || RegistryValueName.Length == 0)
        {
          TraceTopics.UserSettings.error("The ValueName parameter was either null or an empty string.  This is not allowed.");
          // The parameter name given in the exception is "ValueName", not the constructor's actual
          // parameter name.
          throw new System.ArgumentException("The ValueName specified for a RegistryValueManager instance cannot be null or an empty string.", "ValueName");
        }

        TraceTopics.UserSettings.status("Setting Value member to '{}'", RegistryValueName);
        m_registryValueName = RegistryValueName;
        
        m_defaultValue = DefaultValue;

        m_registryValueType = RegistryValueType;
      }
    } // RegistryValueManager(string RegistryValueName, object DefaultValue)

    #endregion

    #region IDataManager Members

    /// <summary>
    /// Handled in the class constructor.
    /// </summary>
    public virtual bool Initialize(ISettingInfo SettingInfo, out object DefaultValue)
    {
      using (TraceTopics.UserSettings.scope("RegistryValueManager ctor"))
      {
        DefaultValue = m_defaultValue;

        TraceTopics.UserSettings.verbose("Return: {}", true);
        return true;
      }
    } // bool Initialize(out object DefaultValue)

    /// <summary>
    /// Gets the value name that was specified at construction.
    /// </summary>
    public string RegistryValueName { get { return m_registryValueName; } }

    /// <summary>
    /// Loads the current value based on detecting which registry path has been set in the settinginfo and whether to save to
    /// <see cref="m_origValue"/>.
    /// </summary>
    public virtual bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)
    {
      using (TraceTopics.UserSettings.scope("RegistryValueManager.LoadValue"))
      {
        bool bRetVal = false;
        // The default is assigned first so that CurrentValue is defined even when SettingInfo is
        // null.
        CurrentValue = m_defaultValue;

        if (SettingInfo != null)
        {
          bRetVal = LoadValue(SettingInfo.SettingName, out CurrentValue);
        }
        else
        {
          TraceTopics.UserSettings.error("The SettingInfo passed in to RegistryValueManager.LoadValue was null.");
        }

        TraceTopics.UserSettings.verbose("Return: {}", bRetVal);
        return bRetVal;
      }
    } // bool LoadValue(ISettingInfo SettingInfo, out object CurrentValue)

    /// <summary>
    /// Loads the current value from the given registry path and saves it to <see cref="m_origValue"/>.
    /// </summary>
    /// <param name="RegistryKeyPath">The registry key path to load the value from.</param>
    /// <param name="CurrentValue">The loaded value, or the default value.</param>
    protected virtual bool LoadValue(string RegistryKeyPath, out object CurrentValue)
    {
      using (TraceTopics.UserSettings.scope("RegistryValueManager.LoadValue"))
      {
        bool bRetVal = false;
        // CurrentValue starts as the default, so a missing key, a missing value or an exception
        // all produce m_defaultValue.
        CurrentValue = m_defaultValue;
        REGISTRY_OPEN_RESULT OpenResult = REGISTRY_OPEN_RESULT.OPEN_NOT_ATTEMPTED;

        try
        {
          bool bProceedWithNullCheck = false;
          RegistryKey RegKey = OpenRegistryKey(RegistryKeyPath, false, out OpenResult);
          if (RegKey != null)
          {
            // GetValue returns m_defaultValue when the value name is missing under an existing
            // key.
            CurrentValue = RegKey.GetValue(m_registryValueName, m_defaultValue);
            bProceedWithNullCheck = true;
            // The key is closed before the value check runs, so an override of
            // CheckLoadedRegistryValue never executes while the key is open.
            RegKey.Close();
          }
          else if (OpenResult != REGISTRY_OPEN_RESULT.ERROR_BAD_SETTING_NAME && OpenResult != REGISTRY_OPEN_RESULT.ERROR_NO_KEY_RIGHTS)
          {
            // Bad setting names or rights are errors that need to be reported, multiple keys that don't exist, just aren't defined, go with it.
            bProceedWithNullCheck = true;
          }

          // This one is done on its own to ensure that RegKey is no longer open before trying to check the value name.
          if (bProceedWithNullCheck == true)
          {
            // Only values that pass the check become m_origValue. A rejected value leaves the
            // previous original value in place.
            if (CheckLoadedRegistryValue(ref CurrentValue))
            {
              m_origValue = CurrentValue;
              bRetVal = true;
            }
            else
            {
              TraceTopics.UserSettings.error("The registry value manager returned the fact that the value of '{}' is in error for the registry key of '{}', value of '{}'", CurrentValue, RegistryKeyPath, m_registryValueName);
              // This ERROR_BAD_VALUE is only local. The caller sees nothing but a false return and
              // a CurrentValue that has already been loaded.
              OpenResult = REGISTRY_OPEN_RESULT.ERROR_BAD_VALUE;
            }
          }
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "Exception caught in RegistryValueManager.LoadValue");
        }

        m_initialValue = CurrentValue;

        TraceTopics.UserSettings.verbose("Return: {}", bRetVal);
        return bRetVal;
      }
    } // bool LoadValue(string RegistryKeyPath, out object CurrentValue)

    /// <summary>
    /// Checks a value loaded from the registry.  Accepts every value by default.
    /// </summary>
    /// <param name="Value">The loaded value, which may be adjusted.</param>
    /// <returns>True if the value is acceptable, false otherwise.</returns>
    protected virtual bool CheckLoadedRegistryValue(ref object Value)
    {
      return true;
    } // bool CheckLoadedRegistryValue(ref object Value)

    /// <summary>
    /// Populates the value loaded from the registry key.  This is useful for retry operations that can determine the current
    /// value and store it as <see cref="m_origValue"/> for use when saving operations are performed.
    /// </summary>
    /// <param name="Val">The value to store away.</param>
    protected void SetOrigValue(object Val)
    {
      using (TraceTopics.UserSettings.scope("RegistryValueManager.SetOrigValue"))
      {
        m_origValue = Val;
      }
    } // void SetOrigValue(object Val)

    /// <summary>
    /// Validates the current value and returns an error string for the UI.  At the moment, we don't validate
    /// any registry values because they aren't intended for human modification in most cases.  Saving a .properties
    /// file to the registry includes any mistakes and they will be envalidated on reload.  *Could* implemented
    /// this to offer some basic validation when saving occurs.
    /// </summary>
    public virtual bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)
    {
      return true;
    } // bool ValidateValue(ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString)

    /// <summary>
    /// Does the heavy-lifting of saving to the registry.  Creates any missing parent nodes in the specified path,
    /// opens the value name for write and sets the value.  Nothing fancy here.
    /// </summary>
    /// <param name="SettingInfo">The setting info with the registry key path to save to.</param>
    /// <param name="CurrentValue">The value to save in the value name value.</param>
    /// <returns>True if able to save, false otherwise.</returns>
    public virtual bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)
    {
      using (TraceTopics.UserSettings.scope("RegistryValueManager.SaveCurrentValue"))
      {
        bool bRetVal = false;

        try
        {
          REGISTRY_OPEN_RESULT OpenResult = REGISTRY_OPEN_RESULT.OPEN_NOT_ATTEMPTED;
          // Opening for write creates the key path if it is missing, so saving to a fresh location
          // works without a separate create step.
          RegistryKey RegKey = OpenRegistryKey(SettingInfo.SettingName, true, out OpenResult);
          if (RegKey != null)
          {
            // SetValue writes the value unconditionally. The stored m_origValue is not compared
            // against it here.
            RegKey.SetValue(m_registryValueName, CurrentValue, m_registryValueType);
            bRetVal = true;
            RegKey.Close();
          }
          else
          {
            TraceTopics.UserSettings.error("Unable to open the registry key of '{}' for writing.", SettingInfo.SettingName);
          }
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "Exception caught trying to save the value to the value '{}' under the registry key of '{}'", m_registryValueName, SettingInfo.SettingName);
        }

        TraceTopics.UserSettings.verbose("Return: {}", bRetVal);
        return bRetVal;
      }
    } // bool SaveCurrentValue(ISettingInfo SettingInfo, object CurrentValue)

    /// <summary>
    /// Gets the value that was initially loaded from the registry, even if there was an error.  If there was an error
    /// loading this value, its the default value.
    /// </summary>
    public virtual object InitialLoadedValue
    {
      // m_initialValue is assigned by LoadValue with the loaded value or the default value.
      get { return m_initialValue; }
    }

    #endregion
  } // class RegistryValueManager
} // namespace PELMEDEX.ThinClient.Config.DataManager
