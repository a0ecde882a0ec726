using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Config.DataManager
{
  /// <summary>
  /// The <see cref="RegistrySettingSupport"/> class holdings and serves functions common to classes that manage
  /// registry settings.
  /// </summary>
  public class RegistrySettingSupport
  {
    #region Public Enumerations

    /// <summary>
    /// Describes possible result states on trying to open or create a registry key.
    /// </summary>
    public enum REGISTRY_OPEN_RESULT
    {
      /// <summary>
      /// The open hasn't even been tried.  We've got an error somewhere.
      /// </summary>
      OPEN_NOT_ATTEMPTED = 0,

      /// <summary>
      /// The registry subkey already exists in the registry and hence checking for the subkey works.
      /// </summary>
      SUBKEY_EXISTS,
      
      /// <summary>
      /// This registry subkey doesn't exist in the registry and hence, it has not be opened or created.
      /// </summary>
      SUBKEY_DOES_NOT_EXIST,

      /// <summary>
      /// For some reason, we don't have rights to open the key.
      /// </summary>
      ERROR_NO_KEY_RIGHTS,
      
      /// <summary>
      /// The value stored in a registry key wasn't the expected type or someone did some funky casting
      /// in the open code.
      /// </summary>
      ERROR_BAD_VALUE,

      /// <summary>
      /// The RegistryKeyPath is was null or blank.  Nothing to open.
      /// </summary>
      ERROR_BAD_SETTING_NAME
    } // enum REGISTRY_OPEN_RESULT

    #endregion

    #region Protected Member Functions

    /// <summary>
    /// Testing to see if our open results were in error or not.
    /// </summary>
    protected static bool IsOpenResultAnError(REGISTRY_OPEN_RESULT OpenResult)
    {
      // OPEN_NOT_ATTEMPTED and SUBKEY_DOES_NOT_EXIST are deliberately not errors, so callers treat
      // a missing key as a normal "not set" state.
      return (OpenResult == REGISTRY_OPEN_RESULT.ERROR_BAD_SETTING_NAME ||
              OpenResult == REGISTRY_OPEN_RESULT.ERROR_NO_KEY_RIGHTS    ||
              OpenResult == REGISTRY_OPEN_RESULT.ERROR_BAD_VALUE);
    }
    
    /// <summary>
    /// Checks to see if StrToCheck starts with StrToCheckFor.  If so, it removes it from StrToCheck.
    /// </summary>
    /// <param name="StrToCheck">The string to check and possibly mess with.</param>
    /// <param name="StrToCheckFor">The string to see if StrToCheck starts with.</param>
    /// <returns>True if the string is found at the start and has been removed. False otherwise.</returns>
    protected static bool StartsWithAndRemove(ref string StrToCheck, string StrToCheckFor)
    {
      // The prefix match ignores case, so a path starting with "hkey_current_user\" also matches.
      if (StrToCheck != null && StrToCheck.StartsWith(StrToCheckFor, true, null))
      {
        if (StrToCheckFor != null)
        {
          // StrToCheck is only shortened when the prefix is non-null. Otherwise it stays unchanged
          // but true is still returned.
          StrToCheck = StrToCheck.Substring(StrToCheckFor.Length);
        }
        return true;
      }

      return false;
    } // bool StartsWithAndRemove(ref string StrToCheck, string StrToCheckFor)

    /// <summary>
    /// Gets the regsitry hive as a <see cref="RegistryKey"/> and modifies the <paramref name="RegistryKeyPath"/> so that it
    /// doesn't contain that hive key.  For example, if you for a path of:
    /// 
    /// HKEY_CURRENT_USER\Software\Company\Product
    ///     
    /// you'd get back a <see cref="RegistryKey"/> reference to HKEY_CURRENT_USER and the path passed in (by reference)
    /// would be changed to:
    ///     
    /// Software\Company\Product
    /// 
    /// You can use this to ensure that you're using consistent regisry paths and work with sub keys.  In most cases, you'll
    /// use HKEY_CURRENT_USER for the hive.
    ///     
    /// The root keys checked for are:
    /// 
    /// HKEY_LOCAL_MACHINE
    /// HKEY_CLASSES_ROOT
    /// HKEY_CURRENT_USER
    /// </summary>
    /// <param name="RegistryKeyPath">The registry key path to find a registry hive for.</param>
    /// <returns>A <see cref="RegistryKey"/> instance if the registry hive was found, <c>null</c> if it wasn't found.</returns>
    protected RegistryKey GetHiveAndModifyPathForSubkey(ref string RegistryKeyPath)
    {
      using (TraceTopics.UserSettings.scope("RegistrySettingSupport.GetHiveAndModifyPathForSubkey"))
      {
        RegistryKey RetVal = null;

        try
        {
          TraceTopics.UserSettings.status("RegistryKeyPath='{}'", RegistryKeyPath);

          if (RegistryKeyPath != null && RegistryKeyPath.Length > 0)
          {
            // Every prefix includes the trailing backslash. A bare hive name such as
            // "HKEY_CURRENT_USER" with no subkey is therefore rejected and gives null.
            if (StartsWithAndRemove(ref RegistryKeyPath, "HKEY_CLASSES_ROOT\\"))
            {
              TraceTopics.UserSettings.note("Returning Registry.ClassesRoot");
              // A predefined hive key is returned, and callers do not dispose it.
              RetVal = Registry.ClassesRoot;
            }
            else if (StartsWithAndRemove(ref RegistryKeyPath, "HKEY_LOCAL_MACHINE\\"))
            {
              TraceTopics.UserSettings.note("Returning Registry.LocalMachine");
              RetVal = Registry.LocalMachine;
            }
            else if (StartsWithAndRemove(ref RegistryKeyPath, "HKEY_CURRENT_USER\\"))
            {
              TraceTopics.UserSettings.note("Returning Registry.CurrentUser");
              RetVal = Registry.CurrentUser;
            }
            else
            {
              // On failure the path is left exactly as it was passed in, because nothing has been
              // stripped.
              TraceTopics.UserSettings.error("Unsupported registry key path of '{}'.  It must start with 'HKEY_CURRENT_USER', 'HKEY_LOCAL_MACHINE' or 'HKEY_CLASSES_ROOT'", RegistryKeyPath);
            }
          }
          else
          {
            TraceTopics.UserSettings.error("The registry key path is null or blank.  :-(");
          }
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "Exception caught trying to get root registry key.");
        }

        // Null means the path was empty or the hive is not supported. When the result is non-null,
        // RegistryKeyPath now holds only the subkey part.
        return RetVal;
      }
    } // RegistryKey GetHiveAndModifyPathForSubkey(ref string RegistryKeyPath)

    /// <summary>
    /// Maps an open result to a localized message. RegistryKeyPath and RegistryValueName fill the
    /// format placeholders, and ERROR_BAD_VALUE is the only case that uses both. An unlisted value,
    /// or a failure while loading the string, gives an empty string.
    /// </summary>
    protected string GetStringForOpenResult(REGISTRY_OPEN_RESULT OpenResult, string RegistryKeyPath, string RegistryValueName)
    {
      using (TraceTopics.UserSettings.scope("RegistrySettingSupport.GetStringForOpenResult"))
      {
        string RetVal = string.Empty;
        try
        {
          TraceTopics.UserSettings.note("Getting localized string for REGISTRY_OPEN_RESULT of {}", OpenResult);
          switch (OpenResult)
          {
            case REGISTRY_OPEN_RESULT.ERROR_BAD_SETTING_NAME:
              RetVal = Localization.LoadString("LOAD_RESULT_ERROR_BAD_SETTING_NAME");
              break;

            case REGISTRY_OPEN_RESULT.ERROR_NO_KEY_RIGHTS:
              RetVal = string.Format(Localization.LoadString("LOAD_RESULT_ERROR_NO_KEY_RIGHTS"), RegistryKeyPath);
              break;

            case REGISTRY_OPEN_RESULT.OPEN_NOT_ATTEMPTED:
              RetVal = Localization.LoadString("LOAD_RESULT_OPEN_NOT_ATTEMPTED");
              break;

            case REGISTRY_OPEN_RESULT.SUBKEY_DOES_NOT_EXIST:
              RetVal = string.Format(Localization.LoadString("LOAD_RESULT_SUBKEY_DOES_NOT_EXIST"), RegistryKeyPath);
              break;

            case REGISTRY_OPEN_RESULT.SUBKEY_EXISTS:
              RetVal = string.Format(Localization.LoadString("LOAD_RESULT_SUBKEY_EXISTS"), RegistryKeyPath);
              break;

            case REGISTRY_OPEN_RESULT.ERROR_BAD_VALUE:
              RetVal = string.Format(Localization.LoadString("LOAD_RESULT_ERROR_BAD_VALUE"), RegistryKeyPath, RegistryValueName);
              break;
          }
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "Exception caught trying to get the localized string for the REGISTRY_OPEN_RESULT of {}", OpenResult);
        }

        TraceTopics.UserSettings.verbose("Return: {}", RetVal);
        return RetVal;
      }
    } // string GetStringForOpenResult(REGISTRY_OPEN_RESULT OpenResult, string RegistryKeyPath, string RegistryValueName)

    /// <summary>
    /// Deletes a registry key and all of its children.
    /// </summary>
    /// <param name="RegistryKeyPath">The HKEY path to delete from the registry.</param>
    protected bool DeleteRegistryKey(string RegistryKeyPath)
    {
      using (TraceTopics.UserSettings.scope("RegistrySettingSupport.DeleteRegistryKey"))
      {
        bool bRetVal = false;
        // The unmodified path is kept for log messages, because the hive lookup strips the hive
        // prefix from RegistryKeyPath.
        string OrigRegistryKeyPath = RegistryKeyPath;

        RegistryKey RegKey = null;

        try
        {
          TraceTopics.UserSettings.status("RegistryKeyPath='{}'", RegistryKeyPath);

          RegKey = GetHiveAndModifyPathForSubkey(ref RegistryKeyPath);

          if (RegKey != null)
          {
            // The hive must never be deleted itself. A path that holds only the hive prefix is
            // refused here.
            if (RegistryKeyPath != null && RegistryKeyPath.Length > 0)
            {
              TraceTopics.UserSettings.status("Attempting to delete sub key of '{}' and child nodes.", RegistryKeyPath);
              // DeleteSubKeyTree throws when the subkey is missing. The exception is caught below
              // and the method returns false, so deleting an absent key counts as a failure.
              RegKey.DeleteSubKeyTree(RegistryKeyPath);
              bRetVal = true;
            }
            else
            {
              TraceTopics.UserSettings.error("RegistryKeyPath of '{}' is too short.  It must have at least one subkey.", OrigRegistryKeyPath);
            }
          }
        }
        catch (System.Security.SecurityException secexc)
        {
          TraceTopics.UserSettings.exception(secexc, "System.Security.SecurityException caught.  Unable to delete the registry key of '{}' ", OrigRegistryKeyPath);
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "System.Exception caught.  Unable to delete the registry key of '{}'", OrigRegistryKeyPath);
        }

        TraceTopics.UserSettings.verbose("Return: {}", bRetVal);
        return bRetVal;
      }
    } // bool DeleteRegistryKey(string RegistryKeyPath)

    /// <summary>
    /// Creates a registry key along with all missing parent registry nodes in the path.
    /// </summary>
    /// <param name="RegistryKeyPath">The path including missing / non-existent parent nodes to create all missing nodes for.</param>
    /// <param name="CreateForWrite">True if the keys should be created with write access, false if read only is OK.</param>
    /// <param name="RegKey">The <see cref="RegistryKey"/> that is created to serve the registry key path.</param>
    /// <returns>True if the registry path was created, false if there was an error.  If false is returned, inspect <paramref name="RegKey"/> for
    /// a valid value for further retry operations.</returns>
    protected bool CreateRegistryKey(string RegistryKeyPath, bool CreateForWrite, ref RegistryKey RegKey)
    {
      using (TraceTopics.UserSettings.scope("RegistrySettingSupport.CreateRegistryKey"))
      {
        bool bRetVal = false;
        // RegKey is cleared first so that on every failure path the caller sees null, never the
        // key it passed in.
        RegKey = null;

        string OrigRegistryKeyPath = RegistryKeyPath;

        RegistryKey RegKeyHive = null;

        try
        {
          TraceTopics.UserSettings.status("RegistryKeyPath='{}', CreateForWrite={}", RegistryKeyPath, CreateForWrite);

          RegKeyHive = GetHiveAndModifyPathForSubkey(ref RegistryKeyPath);

          if (RegKeyHive != null)
          {
            if (RegistryKeyPath != null && RegistryKeyPath.Length > 0)
            {
              TraceTopics.UserSettings.status("Attempting to create the sub key of '{}'.", RegistryKeyPath);
              // CreateSubKey opens the key if it already exists and creates any missing parents.
              // The permission check governs whether the returned handle can write below this key.
              RegKey = RegKeyHive.CreateSubKey(RegistryKeyPath, ((CreateForWrite == true) ? RegistryKeyPermissionCheck.ReadWriteSubTree : RegistryKeyPermissionCheck.ReadSubTree));

              TraceTopics.UserSettings.status("Returned registry key is{} null.", ((RegKey != null) ? " not" : ""));
              // The created key is handed to the caller, who owns it and has to close it.
              bRetVal = (RegKey != null);
            }
            else
            {
              TraceTopics.UserSettings.error("RegistryKeyPath of '{}' is too short.  It must have at least one subkey.", OrigRegistryKeyPath);
            }
          }
        }
        catch (System.Security.SecurityException secexc)
        {
          TraceTopics.UserSettings.exception(secexc, "System.Security.SecurityException caught.  Unable to create the registry key of '{}' ", OrigRegistryKeyPath);
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "System.Exception caught.  Unable to create the registry key of '{}'", OrigRegistryKeyPath);
        }

        TraceTopics.UserSettings.verbose("Return: {}", bRetVal);
        return bRetVal;
      }
    } // bool CreateRegistryKey(string RegistryKeyPath, bool CreateForWrite, ref RegistryKey RegKey)

    /// <summary>
    /// Gets the <see cref="RegistryKey"/> for a given registry path.
    /// </summary>
    /// <param name="RegistryKeyPath">The registry key to retrieve.</param>
    /// <param name="OpenForWrite">True if write access is necessary, false if not.</param>
    /// <param name="OpenResult">Where to place the results of the open attempt in case there was failure.</param>
    /// <returns>The <see cref="RegistryKey"/> found at the specified registry path or <c>null</c> in error conditions.</returns>
    protected RegistryKey OpenRegistryKey(string RegistryKeyPath, bool OpenForWrite, out REGISTRY_OPEN_RESULT OpenResult)
    {
      using (TraceTopics.UserSettings.scope("RegistrySettingSupport.OpenRegistryKey"))
      {
        // OPEN_NOT_ATTEMPTED survives only when an exception other than a security or access
        // exception is thrown, and that result is not treated as an error.
        OpenResult = REGISTRY_OPEN_RESULT.OPEN_NOT_ATTEMPTED;
        RegistryKey RegKey = null;

        try
        {
          TraceTopics.UserSettings.status("RegistryKeyPath='{}', OpenForWrite={}", RegistryKeyPath, OpenForWrite);

          if (RegistryKeyPath == null || RegistryKeyPath.Length == 0)
          {
            OpenResult = REGISTRY_OPEN_RESULT.ERROR_BAD_SETTING_NAME;
            TraceTopics.UserSettings.error("RegistryKeyPath was either null or blank.");
          }
          else
          {
            string SubKeyStr = RegistryKeyPath;
            // RegistryKeyPath is rewritten to the subkey only. SubKeyStr keeps the full path for
            // the log message.
            RegKey = GetHiveAndModifyPathForSubkey(ref RegistryKeyPath);
            if (RegKey != null)
            {
              // Imported the chunk below as a work-around for BUG: 120117.
              if (OpenForWrite == true)
              {
                // A write open goes through CreateSubKey, so missing keys and their parents are
                // created and the result is SUBKEY_EXISTS. A caller opening for write therefore
                // never sees SUBKEY_DOES_NOT_EXIST.
                RegKey = RegKey.CreateSubKey(RegistryKeyPath);
              }
              else
              {
                // OpenSubKey returns null rather than throwing when the subkey is missing, and
                // that null is the SUBKEY_DOES_NOT_EXIST case.
                RegKey = RegKey.OpenSubKey(RegistryKeyPath, OpenForWrite);
              }

              if (RegKey != null)
              {
                OpenResult = REGISTRY_OPEN_RESULT.SUBKEY_EXISTS;
                TraceTopics.UserSettings.verbose("Successfully opened registry key.");
              }
              else
              {
                OpenResult = REGISTRY_OPEN_RESULT.SUBKEY_DOES_NOT_EXIST;
                TraceTopics.UserSettings.note("Unable to open the key for registry path of '{}', OpenForWrite={}", SubKeyStr, OpenForWrite);
              }
            }
            else
            {
              TraceTopics.UserSettings.error("We only support registry setting names that begin with 'HKEY_CURRENT_USER\\', 'HKEY_LOCAL_MACHINE\\' or 'HKEY_CLASSES_ROOT\\'");
              // A path that is non-empty but names an unsupported hive is reported as a bad
              // setting name, the same as an empty path.
              OpenResult = REGISTRY_OPEN_RESULT.ERROR_BAD_SETTING_NAME;
            }
          }
        }
        catch (System.Security.SecurityException secexc)
        {
          TraceTopics.UserSettings.exception(secexc, "System.Security.SecurityException caught.  Unable to open the registry key of '{}' (OpenForWrite = {}).  This happens when the user doesn't have rights to read and/or write to this key if OpenForWrite was set to True.", RegistryKeyPath, OpenForWrite);
          // Missing rights are reported when a SecurityException or UnauthorizedAccessException is
          // thrown. Other exceptions leave the result at OPEN_NOT_ATTEMPTED.
          OpenResult = REGISTRY_OPEN_RESULT.ERROR_NO_KEY_RIGHTS;
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "System.Exception caught.  Unable to open the registry key of '{}' (OpenForWrite = {}).  This happens when the user doesn't have rights to read and/or write to this key if OpenForWrite was set to True.", RegistryKeyPath, OpenForWrite);
          if (exc is System.UnauthorizedAccessException)
          {
            OpenResult = REGISTRY_OPEN_RESULT.ERROR_NO_KEY_RIGHTS;
          }
        }

        try
        {
          TraceTopics.UserSettings.status("OpenResult is set to {}", OpenResult);
          // Enforces the rule that a non-null key is returned only together with SUBKEY_EXISTS, so
          // callers can test either one.
          if (OpenResult != REGISTRY_OPEN_RESULT.SUBKEY_EXISTS)
          {
            TraceTopics.UserSettings.verbose("Since the OpenResult isn't SUBKEY_EXISTS, we're returning a null registry key.");
            // This drops any hive or key reference still held in RegKey after a failure partway
            // through the open.
            RegKey = null;
          }
        }
        catch (System.Exception exc)
        {
          TraceTopics.UserSettings.exception(exc, "Exception caught performing final cleanup code in OpenRegistryKey");
        }

        return RegKey;
      }
    } // RegistryKey OpenRegistryKey(string RegistryKeyPath, bool OpenForWrite, out REGISTRY_OPEN_RESULT OpenResult)

    #endregion
  } // class RegistrySettingSupport
} // namespace PELMEDEX.ThinClient.Config.DataManager
