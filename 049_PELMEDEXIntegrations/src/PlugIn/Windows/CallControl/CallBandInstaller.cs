/*
 * Removes stale per-user add-in registry keys left by an older toolbar, then runs the standard COM
 * registration inherited from SimpleAssemblyInstaller. Cleanup problems are only traced. The base
 * install is run from a finally block, so registration happens whether or not cleanup worked. Only
 * a failed registration makes the install throw, with the message supplied by
 * InstallFailureExceptionString.
 */
using System;
using System.ComponentModel;

using PELMEDEX.Integrations.InstallHelpers;
using PELMEDEX.Integrations.PlugIn.Windows.CallControl.Properties;
using Microsoft.Win32;

namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl
{
    [RunInstaller(true)]
    public sealed class CallBandInstaller : SimpleAssemblyInstaller
    {
        ///
        /// Fix for SU-1214
        ///
        private static string[] s_officeRegistryKeyNames = { "Outlook", "Excel", "Word", "PowerPoint" };
        private const string CALL_CONTROL_PROG_ID = "PELMEDEXCallControl.Connect";
        /// <summary>
        /// Composite format where {0} is one entry of s_officeRegistryKeyNames; an entry X yields
        /// Software\Microsoft\Office\X\AddIns\PELMEDEXCallControl.Connect, relative to
        /// HKEY_CURRENT_USER.
        /// </summary>
        private const string REG_PATH_OFFICE_ADDIN_CALL_CONTROL = @"Software\Microsoft\Office\{0}\AddIns\PELMEDEXCallControl.Connect";

        #region Overrides

        /// <summary>
        /// Override Install to add custom code during installation and removal 
        /// of office registry entries that the Office Call Control band was using.
        /// These are no longer needed and can be detrimental to the function of
        /// Microsoft Office applications.
        /// </summary>
        /// <param name="stateSaver">Standard IDictionary</param>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            try
            {
                Trace("Cleaning up any Microsoft Office addin registry key entries for the Office Call Control Toolbar plugin if they exist.");
                bool cleanupSuccessful = DeleteCallControlToolbarRegistryAddinKeysForOfficeApps();
                // The format argument is either empty or "not ", so the same message reads "could
                // be removed" or "could not be removed".
                Trace("The Office Call Control Toolbar addin registry keys could {0}be removed.  This will not impact the Windows Call Control toolbar runtime.", cleanupSuccessful ? string.Empty : "not ");
            }
            catch (Exception cleanupException)
            {
                // The helper already catches its own exceptions, so this catch is a second guard
                // that keeps any cleanup error from stopping the install.
                TraceException(cleanupException, "Exception caught in CallBandInstaller.Install trying to uninstall any old Office Call Control Toolbar addin registry keys if they existed.  This error is not severe and will NOT impact the functionality of the Windows Call Control Toolbar.");
            }
            finally
            {
                Trace("Performing standard installation of the Windows Call Control Toolbar.");
                // Being in finally, this runs even if cleanup threw; an exception raised here by a
                // failed registration still propagates to the caller.
                base.Install(stateSaver);
            }
        }

        /// <summary>
        /// Deletes any Office Addin registry entries for the unsupported and no longer used Office CallControl Band.
        /// </summary>
        /// <returns></returns>
        private bool DeleteCallControlToolbarRegistryAddinKeysForOfficeApps()
        {
            // Stays false unless the whole loop completes without an exception. A missing key
            // still counts as success. A throw partway through leaves earlier deletions in place
            // and returns false.
            bool overallSuccess = false;
            try
            {
                string addinKeyName = string.Empty;
                RegistryKey currentUserAddinRegKey = null;
                if (s_officeRegistryKeyNames != null)
                {
                    Trace(string.Format("Cleaning up Office Call Control Toolbar addin registry entries for {0} Microsoft Office applications in case they exist.", s_officeRegistryKeyNames.Length));

                    foreach (string officeAppKeyName in s_officeRegistryKeyNames)
                    {
                        Trace(string.Format("  Processing the Microsoft Office application '{0}'", officeAppKeyName));
                        if (officeAppKeyName != null)
                        {
                            addinKeyName = string.Format(REG_PATH_OFFICE_ADDIN_CALL_CONTROL, officeAppKeyName);
                            if (addinKeyName != null)
                            {
                                // Opened read-only purely as an existence test: a null result
                                // means the key is absent and nothing is deleted.
                                currentUserAddinRegKey = Registry.CurrentUser.OpenSubKey(addinKeyName, false);
                                if (currentUserAddinRegKey != null)
                                {
                                    Trace(string.Format("    Successfully opened the Office Call Control toolbar addin registry key of 'HKEY_CURRENT_USER\\{0}'.  Now closing.", addinKeyName));
                                    // The handle is closed before the delete so no open key object
                                    // remains for the subtree being removed.
                                    currentUserAddinRegKey.Close();

                                    Trace(string.Format("    Deleting the Office Call Control toolbar addin registry key of 'HKEY_CURRENT_USER\\{0}'", addinKeyName));
                                    // Removes the add-in key together with all of its subkeys and
                                    // values.
                                    Registry.CurrentUser.DeleteSubKeyTree(addinKeyName);

                                    Trace("    Deletion successful.");
                                }
                                else
                                {
                                    Trace(string.Format("    The Office Call Control toolbar addin registry key of 'HKEY_CURRENT_USER\\{0}' was not present.  Skipping.", addinKeyName));
                                }
                            }
                        }
                    }
                }
                overallSuccess = true;
            }
            catch (Exception caughtException)
            {
                TraceException(caughtException, "Exception caught in DeleteCallControlToolbarRegistryAddinKeysForOfficeApps");
            }
            Trace("DeleteCallControlToolbarRegistryAddinKeysForOfficeApps returning {0} -  Note:  The return value of this function does not impact the Windows Call Control Toolbar installation.", overallSuccess);
            return overallSuccess;
        }

        /// <summary>
        /// Custom Uninstall failure exception string.
        /// </summary>
        protected override string UninstallFailureExceptionString
        {
            get
            {
                // Used by SimpleAssemblyInstaller.Uninstall as the message of the exception it
                // throws when unregistration fails.
                return Strings.UNINSTALL_FAILURE;
            }
        }       

        /// <summary>
        /// Custom Install failure exception string.
        /// </summary>
        protected override string InstallFailureExceptionString
        {
            get
            {
                // Used by SimpleAssemblyInstaller.Install as the message of the exception it
                // throws when registration fails.
                return Strings.INSTALL_FAILURE;
            }
        }

        #endregion
    }
}
