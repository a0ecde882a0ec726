using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using PELMEDEX.IceLib;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Login;
using PELMEDEX.ThinClient.ClientLib;

using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.eFAQ;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.ResponseManagement;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.MainForm
{
	[Serializable]
	public class MainApp
	{
        /// <summary>
        ///  return value for a successful run through the startup process
        /// </summary>
        private const int RETURNCODE_SUCCESS = 0;
        /// <summary>
        /// return value for a unsuccessful run through the startup process, 
        /// i.e. user cancel and exit app.
        /// </summary>
        private const int RETURNCODE_EXIT = 1;

        /// <summary>
        /// the helpfile name
        /// </summary>
        private const string HELP_FILE_NAME = "icnet.chm";

		/// <summary>
		/// The registry path used to save and retrieve registry entries.
		/// </summary>
		private const string _registryPath = "Software\\Northwind Labs\\InteractionClient\\1.0";

        /// <summary>
        /// The ICM filename, if passed in
        /// </summary>
        private string _strDocFile = string.Empty;

		/// <summary>
		/// Command line arguments that are not recognized.
		/// </summary>
		private ArrayList _unrecognizedParameters;

        /// <summary>
        /// States whether we should edit the docsettings file based on a command line param.
        /// </summary>
        private bool _bEditDocFile = false;
        /// <summary>
        /// States whether this instance should act as an install-only process.
        /// </summary>
        private bool _bInstall = false;
        /// <summary>
        /// States whether the client should run immediately after install.
        /// </summary>
        private bool _bInstallAndRun = false;
        /// <summary>
        /// States whether we should open/edit the docsettings file silently
        /// </summary>
        private bool _bSilent = false;

        /// <summary>
        /// The handle to hold the single instance application proxy.
        /// </summary>
        private ISingleInstanceChecker _otherInstance;

        /// <summary>
        /// The list of other command line parameters.
        /// </summary>
        private string[] _commandLine;

        /// <summary>
        /// A list of the custom request parameters that was provided (if any).
        /// </summary>
        string[] _customParameters;

        /// <summary>
        /// If we've already used the same property for a partition and need to switch
        /// back to it, set this to true.
        /// </summary>
        private bool _bAlreadyConfirmed = false;


		public int Startup(object sender, string[] commandLine, string[] customParameters)
		{
			SetInitialCulture();

            Bootstrapper.Bootstrap();

            _commandLine = commandLine;
            _customParameters = customParameters;

            int iReturnCode = RETURNCODE_EXIT;
            try
            {
                Thread.CurrentThread.Name = "UI";
                // The checker lives only for the span of Initialize. Disposing it when startup or
                // the main window returns releases the single-instance hold for the next launch.
                using (this._otherInstance = GetSingleInstanceChecker())
                {
                    // Initialize only runs on an STA thread, because the WinForms dialogs need
                    // one. On any other apartment, Startup returns RETURNCODE_EXIT without showing
                    // anything.
                    if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                    {
                        iReturnCode = Initialize();
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "MainApp Go Exception");
                iReturnCode = RETURNCODE_EXIT;
            }

            return iReturnCode;
		}

		private static void SetInitialCulture()
		{
			// Attempt to load the last culture
			CultureInfo lastCulture = RegistrySettings.GetLastCulture(_registryPath);
			if (lastCulture != null)
			{
			    TraceTopics.ThinClient.always("Setting culture to {}", lastCulture.ToString());
				Thread.CurrentThread.CurrentUICulture = lastCulture;
			}
		}

        /// <summary>
        /// Remote sessions get their own checker, so the client can start in a remote session while
        /// another copy already runs on the machine.
        /// </summary>
        private static ISingleInstanceChecker GetSingleInstanceChecker()
        {
            // OutlookInitialUpdate launches a remote session of the client.
            if (EnvironmentHelpers.IsRemoteWindowsSession)
            {
                return new RemoteSessionInstanceChecker();
            }
            return new OtherInstance();
        }

        /// <summary>
        /// Parses the command line and returns whether the rest of the dialogs
        /// should be shown.
        /// </summary>
        /// <returns></returns>               
        private int Initialize()
        {
            this.ParseCommandLine();

            if (this._otherInstance.InstanceRunning())
            {
                TraceTopics.ThinClient.always("MainApp.Initialize Instance already running");

                if (null != this._unrecognizedParameters)
                {
                    // A second instance hands its first unrecognized argument to the running
                    // instance and exits. When there were no unrecognized arguments, it carries on
                    // through startup and may later pop the existing instance or ask to run
                    // alongside it.
                    this._otherInstance.PassFileName(this._unrecognizedParameters[0] as string);
                    return RETURNCODE_EXIT;
                }
            }
            else
            {
                _otherInstance.WatchForOtherInstances();
            }

            // Install file extensions 
            if (this._bInstall)
            {
                this.Install();

                // Don't run anything after the install
                if (!this._bEditDocFile &&
                    _strDocFile == string.Empty &&
                    !this._bInstallAndRun)

                {
                    TraceTopics.ThinClient.always("MainApp.Initialize Exiting because this was install only instance");
                    return RETURNCODE_EXIT;
                }
            }

			if (!VersionCheck.CheckDotNetVersion())
			{
				LocalizedMessageBox.Show(
					Localization.LoadString("FRAMEWORK_INVALID"),
					Localization.LoadString("DIALOG_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return RETURNCODE_EXIT;
			}

			return this.StartDialogs();
		}

        private int StartDialogs()
        {
            // If we're going to start silently, we'll use the current cachefile if it exists
            if (this._bSilent && _strDocFile == string.Empty)
            {
                string defaultDocFile = PELMEDEX.ThinClient.Desktop.DocSettings.DefaultFile;

                if (File.Exists(defaultDocFile))
                {
                    TraceTopics.ThinClient.always("MainApp.StartDialogs Using default doc file because of the silent flag");
                    _strDocFile = defaultDocFile;
                }

                // The editor is only built to read its settings and is never shown, so it is
                // disposed right away.
                DocEditor.DocEditor de = new DocEditor.DocEditor(_strDocFile, false);
                // Save off the last used language
                RegistrySettings.SaveLastUsedLanguage(_registryPath, de.GetDocSettings().Language);
                de.Dispose();
            }

            // Edit mode shows the editor as the only window and then always exits. It never
            // connects or opens the main window.
            if (this._bEditDocFile)
            {
                TraceTopics.ThinClient.always("MainApp.StartDialogs Starting DocEditor with {} for edit only", _strDocFile);

                DocEditor.DocEditor de = new DocEditor.DocEditor(_strDocFile, false);
                de.HelpFileName = MainApp.HELP_FILE_NAME;

                // Need to set this so message box treats sd.StartUp like the main thread for dialog parenting
                Globals.UISynchronizationContext = SynchronizationContext.Current;

                Application.Run(de);

                TraceTopics.ThinClient.always("MainApp.StartDialogs Exiting, edit only instance");
                return RETURNCODE_EXIT;
            }

            // Determine whether we need to launch the editor
            bool showDocEditor = false;
			DocSettings ds = null;

			// If _strDocFile is empty then show the DocEditor dialog 
			if (_strDocFile == string.Empty)
			{
                TraceTopics.ThinClient.always("MainApp.StartDialogs Starting DocEditor empty file");
				showDocEditor = true;
			}
			else if (!File.Exists(_strDocFile)) // doc file doesn't exist DocEditor dialog will ask for a server, and let the user browse for a valid file.
			{
				TraceTopics.ThinClient.always("MainApp.StartDialogs file:{} doesn't exist, starting editor", _strDocFile);
				showDocEditor = true;
			}

			// The loop runs until a connection is up. The first pass reads the file directly when
			// one exists. Every later pass, after a read error or a retry, shows the editor again.
			while (true)
			{
				if (showDocEditor)
				{
                    TraceTopics.ThinClient.always("MainApp.StartDialogs Showing doc editor with file:{}", _strDocFile);

                    SplashScreen.Suppress();

					DocEditor.DocEditor de = new DocEditor.DocEditor(_strDocFile, true);
					de.HelpFileName = MainApp.HELP_FILE_NAME;

                    // Need to set this so message box treats sd.StartUp like the main thread for dialog parenting
                    Globals.UISynchronizationContext = SynchronizationContext.Current;

					Application.Run(de);

					if (de.DialogResult == DialogResult.OK)
					{
						ds = de.GetDocSettings();

						// user started a different doc file
						if (0 != string.Compare(de.FileName, _strDocFile, true))
						{
							TraceTopics.ThinClient.always("MainApp.StartDialogs user started a different doc file:{}", _strDocFile);
							_strDocFile = de.FileName;
						}
					}
					else
					{
						TraceTopics.ThinClient.always("MainApp.StartDialogs user canceled editor ");
						SplashScreen.Kill();
						return RETURNCODE_EXIT;
					}
				}
				else
				{
                    TraceTopics.ThinClient.always("MainApp.StartDialogs Reading and using DocFile {}", _strDocFile);

                    ds = new DocSettings();
					// When the file can't be read, ds is set to null. The loop then reopens the
					// editor on the same file instead of failing.
					if (!ds.ReadFile(_strDocFile, false))
					{
						ds = null;
                        TraceTopics.ThinClient.error("MainApp.StartDialogs Erroring reading doc settings");
					}
                    else
                    {
                        // Determine whether we should use the existing hostname (saved in the docsettings) or 
                        // if we should use the new default (saved in the registry).  These can be set differently
                        // if silent mode (bSilent) or if the registry entries were updated by a msi install.
                        // OK, this manipulation of hosts may be fragile but basically if the SettingsVersion of docsettings
                        // is old (less than the version of the executable), then the user did not just open a different
                        // file and we're using the "default.i3c" for the endpoint and we should use the new host.

                        // NOTE:  This value was primarially intended for rebased clients where we rebase the install
                        // including the default.i3c so that the user does not have to navigate through the doc editor
                        // to pick the server name.
                        try
                        {
                            // The host is only overridden for silent runs on the default file. A
                            // file the user named or chose keeps its own host.
                            if (this._bSilent && String.Compare(_strDocFile, DocSettings.DefaultFile, true) == 0)
                            {
                                TraceTopics.ThinClient.note("Silent mode and the default file is loaded - compare versions to determine if an upgrade occurred");
                                // The settings version represents the version of the app that generated the docsettings, so we can compare 
                                // the version in the docsettings to the current installed version to determine whether we should override the
                                // host from the docsettings file with the default host (retrieved from the registry).

                                // Use FileVersionInfo if the assembly version doesn't represent the major.minor version (e.g., still 0.0)
                                Version nullVersion = new Version(0, 0, 0, 0);

                                Assembly assem = Assembly.GetExecutingAssembly();
                                Version assemVersion = assem.GetName().Version;

                                if (assemVersion <= nullVersion)
                                {
                                    // this gets the version from the win32 resource
                                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assem.Location);
                                    assemVersion = new Version(fvi.FileMajorPart, fvi.FileMinorPart);
                                }

                                Version curVersion = new Version(assemVersion.Major, assemVersion.Minor);

                                if (ds.SettingsVersion < curVersion)
                                {
                                    TraceTopics.ThinClient.status("Version from the DocSettings: {}\nVersion of the assembly: {}\nOverwriting the docsettings host ({}) with the default host ({})",
                                                                  ds.SettingsVersion.ToString(),
                                                                  curVersion.ToString(),
                                                                  ds.Host,
                                                                  PELMEDEX.IceLib.Connection.HostEndpoint.DefaultHost);

                                    ds.Host = PELMEDEX.IceLib.Connection.HostEndpoint.DefaultHost;
                                    ds.SettingsVersion = curVersion;
                                    // The file is rewritten with the new version, so the host is
                                    // replaced only once per upgrade and later runs keep whatever
                                    // host is saved.
                                    ds.WriteFile(_strDocFile, true);
                                }
                                else
                                {
                                    TraceTopics.ThinClient.note("The version in the DocSettings ({}) is not less than the current assembly's version ({}), using the Host from docsettings", ds.SettingsVersion.ToString(), curVersion.ToString());
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.ThinClient.warning("Error determining whether to use the default server (from the registry) vs. the saved value in default.i3client: {}", ex.Message);
                        }
                    }
                }

                // from now on, always start a new instance of the editor
				showDocEditor = true;

                if (ds == null)
                {
                    // Already error'd in a trace above so no need to do that here
					continue;
                }

				// HandleDocSettings returns false when an existing instance was activated or the
				// user refused a second one. Either way this process exits.
				if (!this.HandleDocSettings(ds))
				{
					return RETURNCODE_EXIT;
				}

                if (ShowSplashScreen)
                {
                    SplashScreen.Display(null, Localization.LoadString("PRODUCT_NAME"));
                }

				string connectError = ConnManager.Connect(ConnManagerConnectOptions.All);
				// The result is taken from ConnManager.Up, not from connectError. The error text
				// is only used for the failed-connection dialog.
				if (ConnManager.Up)
				{
					break;
				}
				
                TraceTopics.ThinClient.always("MainApp.StartDialogs Showing connection failed dialog {}", connectError);

                // use the splashscreen as parent whenever possible
				ConnectFailedDialog dialog = new ConnectFailedDialog(connectError);
                dialog.Owner = SplashScreen.Form;

                // Need to set this so message box treats sd.StartUp like the main thread for dialog parenting
                Globals.UISynchronizationContext = SynchronizationContext.Current;
				Application.Run(dialog);

				// Only Retry goes round the loop again. Cancel and any other result end startup
				// with RETURNCODE_EXIT.
				switch (dialog.DialogResult)
				{
					// retry -- show the editor again
					case DialogResult.Retry:
                        TraceTopics.ThinClient.always("MainApp.StartDialogs retry, show editor again");
						break;

					// cancel the login process 
					case DialogResult.Cancel:
					{
						TraceTopics.ThinClient.always("MainApp.StartDialogs user canceled");
						SplashScreen.Kill();
						return RETURNCODE_EXIT;
					}

					default:
					{
						TraceTopics.ThinClient.always("MainApp.StartDialogs unknown return code received, exiting application {}", dialog.DialogResult);
						SplashScreen.Kill();
						return RETURNCODE_EXIT;
					}
				}
			}

			// Verify the Password
			TraceTopics.ThinClient.always("MainApp.StartDialogs Verifying Password.");
			ChangePasswordDialog.ChangePasswordType changeTypeNeeded = ChangePasswordDialog.IsChangePasswordRequired();
			// Only an expiry warning or an expired password shows the dialog. Other change types
			// go straight on.
			if (changeTypeNeeded == ChangePasswordDialog.ChangePasswordType.MustChange ||
				changeTypeNeeded == ChangePasswordDialog.ChangePasswordType.Expired)
			{
                // change password dialog START
                SplashScreen.Suppress();
                ChangePasswordDialog cpd = new ChangePasswordDialog();
				cpd.ChangeType = changeTypeNeeded;
				cpd.StartPosition = FormStartPosition.CenterScreen;
				// With DisconnectIfFail set and the cancel button shown as Exit, cancelling leaves
				// the app disconnected, so startup exits instead of opening the main window.
				cpd.DisconnectIfFail = true;
				cpd.CancelText = ChangePasswordDialog.CancelTextType.Exit;
                // Need to set this so message box treats sd.StartUp like the main thread for dialog parenting
                Globals.UISynchronizationContext = SynchronizationContext.Current;
				Application.Run(cpd);

				if (cpd.DialogResult == DialogResult.Cancel)
				{
					TraceTopics.ThinClient.always("MainApp.StartDialogs - user required to change Password; password was not changed so exiting from the app");
					return RETURNCODE_EXIT;
				}
                // change password dialog END
			}

            if (!ConfirmRunningClientOnICServer())
            {
                TraceTopics.ThinClient.always("MainApp.StartDialogs Exiting because user did not want to start the client on the IC or Session Mangager Server");
                return RETURNCODE_EXIT;
            }

			TraceTopics.ThinClient.always("MainApp.StartDialogs Starting new MainForm");
            // The main window gets the single unrecognized argument, if there was one, or null.
            MainForm mainForm = new MainForm(_unrecognizedParameters);

            // Need to set this so message box treats sd.StartUp like the main thread for dialog parenting
            Globals.UISynchronizationContext = SynchronizationContext.Current;
            Application.Run(mainForm);

			// Success is returned only after the main window's message loop ends.
			return RETURNCODE_SUCCESS;
        }

        /// <summary>
        /// Whether we're supposed to keep the splash screen showing.
        /// </summary>
        public static bool ShowSplashScreen
        {
            get
            {
                // When no settings are loaded yet, the splash screen is shown by default. Only
                // settings that switch it off suppress it.
                if (ConnManager.DocSettings != null )
                {
                    if (!ConnManager.DocSettings.ShowSplashScreen)
                    {
                        TraceTopics.ThinClient.note("We should suppress the splash screen");
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Check if the client is running on a server in the IC or Session Manager Server
        /// and ask the user if they want to continue.
        /// </summary>
        /// <returns></returns>
        private static bool ConfirmRunningClientOnICServer()
        {
            // Any one of the three server kinds triggers the warning. Answering No, and only No,
            // stops startup.
            if (ServerInfo.IsICServer || ServerInfo.IsSessionManagerServer || ServerInfo.IsOffServerSessionManager)
            {
                DialogResult dr = LocalizedMessageBox.Show(Strings.CLIENT_ON_SERVER_WARNING,
                                                           Strings.DIALOG_TITLE,
                                                           MessageBoxButtons.YesNo,
                                                           MessageBoxIcon.Warning,
                                                           MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.No)
                {
                    return false;
                }
                return true;
            }

            return true;
        }

		/// <summary>
		/// Uses doc settings file to set required values in 
		/// the app.
		/// </summary>
        /// <returns>true continue app, false exit app</returns>
        private bool HandleDocSettings(DocSettings docsettings)
		{
			// Set the doc settings on the connection manager
            ConnManager.DocSettings = docsettings; 

            // The softphone is launched only when both the settings ask for it and the run is
            // silent.
            if (ConnManager.DocSettings.SIPSoftphone && this._bSilent)
            {
                // Only start the SoftPhone if we are in silent mode.  This allows the
                // client to autostart the softphone during mass deployments.
                SoftPhoneLauncher softPhone = new SoftPhoneLauncher();
                softPhone.LaunchSIPSoftPhone();
                softPhone.Dispose();
            }

            TraceTopics.ThinClient.status("Validating that other instance is running and that we want to activate that instance");
			// Activating an existing instance takes priority over the multiple-instance question.
			// When both apply, the user is never asked.
			if (_otherInstance.InstanceRunning() &&
			    docsettings.ActivateExistingInstance)
			{
                TraceTopics.ThinClient.status("Popping existing instance of the client");
				_otherInstance.PopOtherInstance();
				return false;
			}

			if (!ConfirmInstance())
			{
                TraceTopics.ThinClient.always("Exiting because user denied multiple instance");
                return false;
			}

            // Must be called after ConnManager.DocSettings has been set above.
            SetupCustomParameters();

			// The culture from the settings file replaces the one restored from the registry in
			// SetInitialCulture.
			SetCulture();

            // Sets the the current regkey all client local storage should use.
            if (LocalSettings.SetDefaultLocalStorageSubKey(docsettings))
            {
                TraceTopics.ThinClient.note("MainApp set local storage sub key to {}",
                    LocalSettings.LocalStorageSubkey);
            }

			return true;
		}

		private void SetCulture()
		{
            // An empty or null language keeps the current UI culture. When the culture is invalid,
            // a message is shown and the previous culture stays in effect.
            if (ConnManager.DocSettings.Language != null &&
                ConnManager.DocSettings.Language.Length > 0)
			{
                try
                {
                    TraceTopics.ThinClient.note("MainApp.SetCulture {}", ConnManager.DocSettings.Language);
                    Thread.CurrentThread.CurrentUICulture = ConnManager.DocSettings.UICulture;
                }
                catch (Exception error)
                {
                    string message = string.Format(Localization.LoadString("INVALID_LCID"),
                                                   ConnManager.DocSettings.Language,
                                                   Thread.CurrentThread.CurrentCulture.Name);
                    LocalizedMessageBox.Show(message, Localization.LoadString("DIALOG_TITLE"));

                    TraceTopics.ThinClient.exception(error , "{}", message);
                }
			}
        }

        /// <summary>
        /// Parses the command line for request parameters and sets custom request parameters.
        /// </summary>
        private void SetupCustomParameters()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>(StringComparer.InvariantCulture);
            // Use the command line parameters first.
        	if (_customParameters != null)
        	{
	            // Parameters are read as key/value pairs. A trailing key without a value is
	            // dropped, for example 5 items give 2 pairs. A repeated key makes Add throw.
	            for (int i = 0; i + 1 < _customParameters.Length; i += 2)
	            {
	                dictionary.Add(_customParameters[i], _customParameters[i + 1]);
	            }
        	}

            // The source doc setting takes precedence over the command line.
            string productName = string.Empty;
            if (dictionary.ContainsKey("product"))
            {
                productName = dictionary["product"];
            }
            // The settings file value wins over a command-line "product". When neither has one,
            // "product" is set to an empty string, so the key is always present.
            productName = ConnManager.DocSettings.GetValue("AutoUpdateProductName", productName);
            dictionary["product"] = productName;
           
            // Store them in the connection manager to be used in the autoupdate process.
            ConnManager.SetCustomParameters(dictionary);
        }
			
        /// <summary>
        /// Asks the user if they want to run multiple instances, if so return true else return false.
        /// </summary>
        /// <returns>True if the user acknowledged they want multiple instances.
        /// False if the user denied multiple instances.</returns>
        private bool ConfirmInstance()
        {
            // If there isn't another instance off the client running, we don't need to confirm anything.
            if (!_otherInstance.InstanceRunning())
            {
                return true;
            }

            // If not confirming multiple instances, don't bother asking and return true.
	        if (!ConnManager.DocSettings.ConfirmMultipleInstances)
		    {
			    return true;
		    }

            // If this not the first login attempt, return true.
            if (_bAlreadyConfirmed)
            {
                return true;
            }

            TraceTopics.ThinClient.status("Confirming that the user wants to start a new instance");
            // The flag is set before the answer, so a No also counts as already confirmed. No
            // returns false and ends startup anyway.
            _bAlreadyConfirmed = true;

			DialogResult result = LocalizedMessageBox.Show(Localization.LoadString("CONFIRM_MULTIPLE_INSTANCE"), Localization.LoadString("DIALOG_TITLE"),
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (result == DialogResult.Yes)
			{
				return true;
			}

			return false;
		}

        private void Install()
        {
            try
            {
                RegistryKey classRoot = Registry.ClassesRoot;

                // Create the .i3client class key
                RegistryKey i3clientKey = classRoot.CreateSubKey(".i3client");
                // Each step stops the whole registration at the first key that can't be created.
                // Keys written before that step stay in place.
                if (CheckKey(i3clientKey, "HKCR\\.i3client"))
                {
                    return;
                }

                i3clientKey.SetValue("", "InteractionClient.Settings");

                RegistryKey prodKey = classRoot.CreateSubKey("InteractionClient.Settings");
                if (CheckKey(prodKey, "HKCR\\InteractionClient.Settings"))
                {
                    return;
                }

                prodKey.SetValue("", Localization.LoadString("SETTINGS_FILE_DESCRIPTION"));

                RegistryKey iconKey = prodKey.CreateSubKey("DefaultIcon");
                if (CheckKey(iconKey, "HKCR\\DefaultIcon"))
                {
                    return;
                }

                // ",0" selects the first icon resource in the executable.
                iconKey.SetValue("", Application.ExecutablePath + ",0");

                RegistryKey shellKey = prodKey.CreateSubKey("shell");
                if (CheckKey(shellKey, "HKCR\\shell"))
                {
                    return;
                }

                RegistryKey openKey = shellKey.CreateSubKey("open\\command");
                if (CheckKey(openKey, "HKCR\\open"))
                {
                    return;
                }

                // The "%1" is quoted, so paths with spaces reach the command line as one argument,
                // which ParseCommandLine then matches by extension.
                openKey.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");

                RegistryKey editKey = shellKey.CreateSubKey("edit\\command");
                if (CheckKey(editKey, "HKCR\\edit\\command"))
                {
                    return;
                }

                // Opening a file through the edit verb passes -edit, which runs the edit-only
                // branch of StartDialogs.
                editKey.SetValue("", "\"" + Application.ExecutablePath + "\" -edit \"%1\""); // added the "-edit flag
                foreach (RegistryKey key in new RegistryKey[] { i3clientKey, prodKey, iconKey, shellKey, openKey, editKey }) key.Close(); // Mono's registry writes values only when a key is closed
            }
            catch (System.Security.SecurityException ex)
            {
                TraceTopics.ThinClient.exception(ex, "MainForm.Install failed security excpetion");
                LocalizedMessageBox.Show(
                    Localization.LoadString("CANT_MAKE_FILE_ASSOC"), 
                    Localization.LoadString("DIALOG_TITLE"));
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "MainForm.Install failed ");
            }
        }

        /// <summary>
        /// Returns true when the key is null, meaning the caller should stop.
        /// </summary>
        private bool CheckKey(Microsoft.Win32.RegistryKey key, string strTraceError)
        {
            if (key == null)
            {
                TraceTopics.ThinClient.error("MainForm.Install error creating file association {}", strTraceError);
                return true;
            }

            return false;
        }

        // Used by auto update to determine whether this is running in OutlookInitialUpdate
        // for remote sessions.  OutlookInitialUpdate sets the initial autoupdate settings
        // and launches a remote session of the client with /exitafterupdate.
        public static bool RunningInOutlookInitialUpdate()
        {
            bool runningInOIU = false;
			using (global::ScopeTrace scope = TraceTopics.ThinClient.scope("RunningInOutlookInitialUpdate"))
			{
				try
				{
					Process currentProcess = Process.GetCurrentProcess();
					// The process name won't include the CLT extension, but let's strip the extension to be safe.
					string currentProcessName = Path.GetFileNameWithoutExtension(currentProcess.MainModule.ModuleName).ToUpperInvariant();
					TraceTopics.ThinClient.verbose("Process name is '{}'.  Comparing to 'OUTLOOKINITIALUPDATE' to see if we're running in OutlookInitialUpdate.", currentProcessName);
					runningInOIU = (currentProcessName == "OUTLOOKINITIALUPDATE");
				}
				catch (Exception ex)
				{
					TraceTopics.ThinClient.exception(ex, "Exception caught in RunningInOutlook (get)");
				}
			}

            TraceTopics.ThinClient.note("Returning {}", runningInOIU);
            return runningInOIU;
        }

        private void ParseCommandLine()
        {
            TraceTopics.ThinClient.always("Command Line {}", string.Join("|", _commandLine));

            foreach (string s in _commandLine)
            {
                // Every switch accepts either a leading '-' or '/'. It must match the whole
                // argument, case-insensitively and without regard to culture, so "-editor" falls
                // through to the later checks.
                if (Regex.IsMatch(s, @"^[-/]edit$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line Found Edit Flag");
                    this._bEditDocFile = true;
                }
                else if (Regex.IsMatch(s, @"^[-/]installandrun$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line Found Installandrun Flag");
                    this._bInstall = true;
                    this._bInstallAndRun = true;
                }
                else if (Regex.IsMatch(s, @"^[-/]install$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line Found Install Flag");
                    this._bInstall = true;
                }
                else if (Regex.IsMatch(s, @"^[-/]uninstall$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line Found Uninstall Flag (Deprecated and Ignored!)");
                }
                else if (Regex.IsMatch(s, @"^.*\.i3client$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line Found File {}", s);
                    _strDocFile = s;
                }
                else if (Regex.IsMatch(s, @"^.*\.i3c$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line Found File {}", s);
                    _strDocFile = s;
                }
                else if (Regex.IsMatch(s, @"^[-/]silent$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line found Silent flag");
                    this._bSilent = true;
                }
                else if (Regex.IsMatch(s, @"^[-/]exitafterupdate$",
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    TraceTopics.ThinClient.always("Command Line found ExitAfterUpdate flag (Ignored)");
                    TraceTopics.ThinClient.warning("Ignoring exitafterupdate command flag. Replaced by Interaction Update");
                }
                else
                {
                    TraceTopics.ThinClient.always("Unknown command line param {}", s);
                    if (_unrecognizedParameters == null)
                    {
                        _unrecognizedParameters = new ArrayList();
                        _unrecognizedParameters.Add(s);
                    }
                }
            }
        }
    }
}
