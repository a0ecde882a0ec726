/*
 * Reads and changes Windows registry settings for Communicator and starts its executable.
 * IsCommunicatorInstalled checks for the install key under HKEY_LOCAL_MACHINE, and
 * IsCommunicatorRunning looks for a process by name. StartCommunicator checks both before it reads
 * the install directory and launches the executable found there. DisableRingingSound blanks the
 * current ringing sound under HKEY_CURRENT_USER and returns the value it replaced, which a caller
 * can pass back to EnableRingingSound. Failures are traced and become false, empty or no-op
 * results.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security;

using Microsoft.Win32;

using PELMEDEX.Interop.Windows;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	/// <summary>
    /// Provides properties and methods to assist with interaction with the 
    /// Microsoft Office Communicator product.
	/// </summary>
	public static class CommunicatorHelper
	{
		/// <summary>
		/// Relative to HKEY_LOCAL_MACHINE; both the presence check and StartCommunicator open this
		/// path.
		/// </summary>
		private const string CommunicatorInstallKey = @"Software\Microsoft\Communicator";
		private const string CommunicatorInstallDirectoryValue = "InstallationDirectory";
		/// <summary>
		/// Process names have no .exe extension, unlike CommunicatorEXE, which is joined to the
		/// install directory.
		/// </summary>
		private const string CommunicatorProcessName = "communicator";
		private const string CommunicatorEXE = "communicator.exe";

		/// <summary>
		/// GetSoundSchemeKey fills {0} and {1} with SoundSchemeApplication and
		/// SoundSchemeRingSound, giving
		/// AppEvents\Schemes\Apps\Communicator\COMMUNICATOR_ringing\.Current under
		/// HKEY_CURRENT_USER.
		/// </summary>
		private const string CurrentSoundSchemeFormatString = @"AppEvents\Schemes\Apps\{0}\{1}\.Current";
		private const string SoundSchemeApplication = "Communicator";
		private const string SoundSchemeRingSound = "COMMUNICATOR_ringing";

	    /// <summary>
        /// Gets a value indicating if the Communicator install key is present in the registry.
	    /// </summary>
	    public static bool IsCommunicatorInstalled {
			get {
				using (TraceTopics.OcsPlugin.scope()) {
					bool retVal = false;
					try {
						// A null key means the path is absent; any exception is traced and also
						// yields false.
						RegistryKey communicatorInstallKey = GetCommunicatorInstallKey();
						if (communicatorInstallKey != null) {
							TraceTopics.OcsPlugin.status("Communicator is installed.");
							retVal = true;
						}
					} catch (Exception e) {
						TraceTopics.OcsPlugin.exception(e);
					}
					return retVal;
				}
			}
		}

		/// <summary>
		/// Indicates if the Communicator process is running (i.e. communicator.exe process is active).
		/// </summary>
		public static bool IsCommunicatorRunning {
			get {
				using (TraceTopics.OcsPlugin.scope()) {
					try {
						// Any process with this name on the local machine counts; exceptions are
						// traced and give false.
						Process[] processes = Process.GetProcessesByName(CommunicatorProcessName);
						return processes.Length > 0;
					} catch (Exception e) {
						TraceTopics.OcsPlugin.exception(e);
					}
					return false;
				}
			}
		}

        /// <summary>
        /// Starts the communicator application if it is installed.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the application started or was already running without error, 
        /// otherwise <c>false</c>.
        /// </returns>
		public static bool StartCommunicator() {
			using (TraceTopics.OcsPlugin.scope()) {
				// The install check comes first, so a running process is not reported when the
				// install key is missing.
				if (!IsCommunicatorInstalled) {
					TraceTopics.OcsPlugin.status("Communicator not installed, cannot start communicator");
					return false;
				} 

				if (IsCommunicatorRunning) {
					TraceTopics.OcsPlugin.status("Communicator is already running");
					return true;
				}

				// Declared outside the try so the finally block can close whatever was opened, on
				// every return path.
				RegistryKey key = null;

				try {
					key = Registry.LocalMachine.OpenSubKey(CommunicatorInstallKey);
					if (key == null) {
						return false;
					}
					// A missing value gives the empty default, and a non-string value becomes null
					// through as; both lead to false below.
					string installDirectory = key.GetValue(CommunicatorInstallDirectoryValue, "") as string;

					if (string.IsNullOrEmpty(installDirectory)) {
						return false;
					}

					string communicatorExecutable = Path.Combine(
						installDirectory,
						CommunicatorEXE);
					TraceTopics.OcsPlugin.status("Looking for the communicator executable to start here {}", communicatorExecutable);

					// When the file is absent, control falls through to the trace and the false
					// after the finally.
					if (File.Exists(communicatorExecutable)) {
						TraceTopics.OcsPlugin.status("Communicator file found, starting");
						Process.Start(communicatorExecutable);
						TraceTopics.OcsPlugin.status("Communicator.exe started successfully");
						return true;
					}
				} catch (SecurityException e) {
					TraceTopics.OcsPlugin.exception(e, "Error starting communicator");
				} catch (FileNotFoundException e) {
					TraceTopics.OcsPlugin.exception(e, "Error starting communicator");
				} catch (IOException e) {
					TraceTopics.OcsPlugin.exception(e, "Error starting communicator");
				} catch (UnauthorizedAccessException e) {
					TraceTopics.OcsPlugin.exception(e, "Error starting communicator");
				} catch (Win32Exception e) {
					TraceTopics.OcsPlugin.exception(e, "Error starting communicator");
				} catch (ObjectDisposedException e) {
					TraceTopics.OcsPlugin.exception(e, "Error starting communicator");
				} finally {
					if (key != null) {
						key.Close();
					}
				}

				TraceTopics.OcsPlugin.status("Communicator not started");
				return false;
			}
		}

		public static string DisableRingingSound() {
			using (TraceTopics.OcsPlugin.scope()) {
				// Starts empty so that a missing key or a SecurityException returns an empty
				// string.
				string retVal = string.Empty;

				try {
					TraceTopics.OcsPlugin.verbose("Disabling Communicator ringing sound");

					RegistryKey soundSchemeKey = GetSoundSchemeKey(
						CurrentSoundSchemeFormatString,
						SoundSchemeApplication,
						SoundSchemeRingSound
						);
					if (soundSchemeKey != null) {
						// Reads the key's default (unnamed) value before it is overwritten;
						// EnableRingingSound needs this text to restore the sound.
						retVal = soundSchemeKey.GetValue("", "") as string;
						TraceTopics.OcsPlugin.status("Retrieved the following current sound scheme value: {}", retVal);

						// An empty default value leaves the event with no sound file, which
						// silences the ring.
						soundSchemeKey.SetValue("", "", RegistryValueKind.String);
					}
				} catch (SecurityException e) {
					TraceTopics.OcsPlugin.exception(e);
				}

				// The as cast gives null when the value is not a string, so null is mapped to
				// empty here.
				return retVal ?? "";
			}
		}

		public static void EnableRingingSound(string value) {
			using (TraceTopics.OcsPlugin.scope()) {
				// Null is rejected, but an empty string is accepted and writes an empty value,
				// which has the same effect as disabling.
				Guard.ArgumentNotNull(value, "value");

				try {
					TraceTopics.OcsPlugin.verbose("Disabling Communicator ringing sound");

					RegistryKey soundSchemeKey = GetSoundSchemeKey(
						CurrentSoundSchemeFormatString,
						SoundSchemeApplication,
						SoundSchemeRingSound
						);
					if (soundSchemeKey != null) {
						TraceTopics.OcsPlugin.status("Setting the current sound scheme value to: {}", value);

						// Writes to the same default value that DisableRingingSound read, so
						// passing its return value restores the earlier sound.
						soundSchemeKey.SetValue("", value, RegistryValueKind.String);
					}
				} catch (SecurityException e) {
					TraceTopics.OcsPlugin.exception(e);
				}
			}
		}
	
		/// <summary>
		/// Gets the install key for communicator.
		/// </summary>
		private static RegistryKey GetCommunicatorInstallKey() {
			try {
				// Opened read-only; IsCommunicatorInstalled only tests the result against null.
				return Registry.LocalMachine.OpenSubKey(CommunicatorInstallKey, false);
			} catch (Exception e) {
				TraceTopics.OcsPlugin.exception(e);
			}
			return null;
		}

		private static RegistryKey GetSoundSchemeKey(string registryKeyPath,
			string application,
			string ringsound
			) {
			// The format path itself is not checked; only the two placeholder arguments must be
			// non-empty.
			Guard.ArgumentNotNullOrEmptyString(application, "application");
			Guard.ArgumentNotNullOrEmptyString(ringsound, "ringsound");

			try {
				string schemeKey = string.Format(
					registryKeyPath,
					application,
					ringsound
					);
				TraceTopics.OcsPlugin.verbose("Retrieving sound scheme from {}", schemeKey);
				// Opened writable because both callers set the default value; returns null when
				// the key does not exist.
				return Registry.CurrentUser.OpenSubKey(schemeKey, true);
			} catch (SecurityException e) {
				TraceTopics.OcsPlugin.exception(e);
			}
			return null;
		}
    }
}
