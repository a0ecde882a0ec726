/*
 * Writes and restores the .wav file association under HKEY_CLASSES_ROOT, and reads a few related
 * machine and user settings. AssociateWAV first registers the player's own class, then points the
 * .wav default at the launcher class when the launcher executable sits beside the application, or
 * at the player class otherwise, keeping the earlier default under the backup value name.
 * UnassociateWAV puts that backup back as the default. GetMediaPlayers lists other .wav handlers
 * from the current default or the backup and from OpenWithList, naming each by the file
 * description of its executable. The remaining members read the DirectX version from HKLM and the
 * IgnoreAlternateServers value under HKCU.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace PELMEDEX.Voicemail.Player
{
    /// <summary>
    /// Sets up Windows registry entries to allow the Interaction Voicemail Player
    /// to be used with WAV files.
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// Looked for in Application.StartupPath by SetupLauncher; whether it exists decides if
        /// .wav points at LAUNCHER_CLASS or PLAYER_CLASS.
        /// </summary>
        private static string LAUNCHER_FILENAME = "InteractionVoicemailLauncherU.exe";
        /// <summary>
        /// These two class names mark the .wav association as this application's: a default equal
        /// to either, compared ignoring case, counts as associated and is never kept as a backup.
        /// </summary>
        private static string PLAYER_CLASS = "InteractionVoicemail";
        private static string LAUNCHER_CLASS = "PELMEDEX.VoxPlayer";

        private static string I3VM_EXT = ".i3vox";
        private static string WAV_EXT = ".wav";

        /// <summary>
        /// Value name under .wav that holds the class id of the handler that was the default before
        /// association; UnregisterWAV restores the default from it.
        /// </summary>
        private static string BACKUP_PLAYER = "I3 Replacement";

        /// <summary>
        /// The first part of the registry key for the Alternate Server Roles configuration setting.
        /// </summary>
        private static string IGNORE_ALTERNATE_SERVERS_LOCATION = "Software\\Interactive Intelligence\\EIC";

        /// <summary>
        /// The value name for the Alternate Server Roles configuration setting.
        /// </summary>
        private static string IGNORE_ALTERNATE_SERVERS_VALUE_NAME = "IgnoreAlternateServers";

        static Registry()
        {
            using (TraceTopics.VoicemailPlayer.scope())
            {
                TraceTopics.VoicemailPlayer.note("Player class={}, Launcher class={}, Launcher filename={}, i3vm ext={}, wav ext={}, Backup player value name={}", PLAYER_CLASS, LAUNCHER_CLASS, LAUNCHER_FILENAME, I3VM_EXT, WAV_EXT, BACKUP_PLAYER);
            }
        }

        public static void AssociateWAV()
        {
            AssociateWAV(string.Empty);
        }

        /// <summary>
        /// A null player means no explicit backup, so RegisterWAV falls back to keeping the current
        /// .wav default as the backup.
        /// </summary>
        public static void AssociateWAV(MediaPlayer backupPlayer)
        {
            if (backupPlayer == null)
                AssociateWAV(string.Empty);
            else
                AssociateWAV(backupPlayer.ClassId);
        }

        /// <summary>
        /// Order matters: the player class must exist before RegisterWAV may point .wav straight at
        /// it when the launcher is unavailable.
        /// </summary>
        public static void AssociateWAV(string backupPlayer)
        {
            RegisterApplication();
            RegisterWAV(backupPlayer);
        }

        public static void UnassociateWAV()
        {
            UnregisterWAV();
        }

        /// <summary>
        /// DefaultIcon gets "&lt;exe&gt;,0", the first icon in the executable, and
        /// shell\open\command gets the quoted exe path followed by a quoted "%1", so the shell
        /// passes the opened file as the one argument. Existing values are overwritten on every
        /// call. Any failure is logged and rethrown as a plain Exception carrying only the
        /// localized WAV_ASSOCIATION_ERROR text.
        /// </summary>
        public static void RegisterApplication()
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    RegistryKey rkClasses = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(PLAYER_CLASS);

                    RegistryKey rkClassIcon = rkClasses.CreateSubKey("DefaultIcon");
                    rkClassIcon.SetValue("", string.Format("{0},0", Application.ExecutablePath));
                    rkClassIcon.Close();

                    RegistryKey rkClassShell = rkClasses.CreateSubKey(@"shell\open\command");
                    rkClassShell.SetValue("", string.Format("\"{0}\" \"%1\"", Application.ExecutablePath));
                    rkClassShell.Close();

                    rkClasses.Close();
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    throw new Exception(Localization.LoadString("WAV_ASSOCIATION_ERROR"));
                }
            }
        }

        public static void RegisterWAV(string backupPlayer)
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    // CreateSubKey opens .wav if it exists and creates it otherwise, so the key is
                    // never null from here on.
                    RegistryKey rkWAVExt = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(WAV_EXT);

                    // An explicit backupPlayer wins; with null or empty, the current default is
                    // kept instead. For example, a default of "SoundRec" is stored as the backup,
                    // while a default of "InteractionVoicemail" is skipped, so running this twice
                    // never makes the player its own backup.
                    string oldBackupPlayer = backupPlayer;
                    if (oldBackupPlayer == null || oldBackupPlayer.Length == 0)
                        oldBackupPlayer = rkWAVExt.GetValue(string.Empty) as string;

                    if (oldBackupPlayer != null && string.Compare(oldBackupPlayer, PLAYER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                        string.Compare(oldBackupPlayer, LAUNCHER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                    {
                        rkWAVExt.SetValue(BACKUP_PLAYER, oldBackupPlayer);
                    }

                    // The launcher is preferred; SetupLauncher returns false when its executable
                    // is missing or the registry write fails, and then .wav points directly at the
                    // player class.
                    if (SetupLauncher())
                    {
                        rkWAVExt.SetValue(string.Empty, LAUNCHER_CLASS);
                    }
                    else
                    {
                        TraceTopics.VoicemailPlayer.error("Error associating .wav files with the Interaction Voicemail launcher. Associating directly with the player instead!");
                        rkWAVExt.SetValue(string.Empty, PLAYER_CLASS);
                    }

                    rkWAVExt.Close();

                    Win32.RefreshAssociations();
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    throw new Exception(Localization.LoadString("WAV_ASSOCIATION_ERROR"));
                }
            }
        }

        /// <summary>
        /// Writes only the backup value and leaves the .wav default untouched. Nothing is written
        /// unless ClassId is non-empty and the .wav key already exists. Errors are logged and
        /// swallowed, so callers never see a failure here, unlike RegisterWAV.
        /// </summary>
        public static void SetBackupPlayer(MediaPlayer backup)
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    if (backup != null && backup.ClassId != null && backup.ClassId.Length > 0)
                    {
                        RegistryKey rkWAVExt = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(WAV_EXT, true);
                        if (rkWAVExt != null)
                        {
                            rkWAVExt.SetValue(BACKUP_PLAYER, backup.ClassId);
                        }
                    }
                    else
                    {
                        TraceTopics.VoicemailPlayer.verbose("Not setting backup player, none specified");
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e, "Error setting backup player. Setting not saved.");
                }
            }
        }

        /// <summary>
        /// The default is restored only while it is still one of this application's two classes, so
        /// a handler that took over .wav since then is left alone. A missing or empty backup leaves
        /// the default unchanged, and the backup value itself stays in the key.
        /// </summary>
        public static void UnregisterWAV()
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    // When .wav does not exist, OpenSubKey returns null, the next call throws, and
                    // the caller receives the localized WAV_UNASSOCIATION_ERROR exception.
                    RegistryKey rkWAVExt = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(WAV_EXT, true);

                    string assoc = rkWAVExt.GetValue(string.Empty) as string;
                    if (string.Compare(assoc, PLAYER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                        string.Compare(assoc, LAUNCHER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        string backupPlayer = rkWAVExt.GetValue(BACKUP_PLAYER, string.Empty) as string;
                        if (backupPlayer != null && backupPlayer.Length > 0)
                            rkWAVExt.SetValue(string.Empty, backupPlayer);
                    }

                    rkWAVExt.Close();

                    PELMEDEX.Voicemail.Player.Win32.RefreshAssociations();
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    throw new Exception(Localization.LoadString("WAV_UNASSOCIATION_ERROR"));
                }
            }
        }

        /// <summary>
        /// True only when the .wav default equals either class name ignoring case. A missing key or
        /// missing default value, or any other exception, gives false after logging; the finally
        /// block closes the key when it was opened.
        /// </summary>
        public static bool IsAssociatedWithWAV()
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                RegistryKey rkWAVExt = null;
                try
                {
                    rkWAVExt = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(WAV_EXT, false);

                    string assoc = rkWAVExt.GetValue(string.Empty) as string;
                    if (string.Compare(assoc, PLAYER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                        string.Compare(assoc, LAUNCHER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    return false;
                }
                finally
                {
                    if (rkWAVExt != null)
                        rkWAVExt.Close();
                }
            }
        }

        /// <summary>
        /// Registers LAUNCHER_CLASS only if the launcher executable exists. DefaultIcon and
        /// shell\open\command are written only when absent, so an existing command that points
        /// elsewhere is kept and the method still returns true. It returns false when the file is
        /// missing or on any exception, which is traced only as a note.
        /// </summary>
        public static bool SetupLauncher()
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    string launcher = Path.Combine(Application.StartupPath, LAUNCHER_FILENAME);

                    if (File.Exists(launcher))
                    {
                        RegistryKey rkInteractionVoxPlayer = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(LAUNCHER_CLASS);

                        // OpenSubKey opens read-only here; the null check only decides whether the
                        // subkey has to be created and filled.
                        RegistryKey rkDefaultIcon = rkInteractionVoxPlayer.OpenSubKey("DefaultIcon");
                        if (rkDefaultIcon == null)
                        {
                            rkDefaultIcon = rkInteractionVoxPlayer.CreateSubKey("DefaultIcon");
                            rkDefaultIcon.SetValue("", string.Format("{0},0", launcher));
                            rkDefaultIcon.Close();
                        }

                        RegistryKey rkShellOpenCommand = rkInteractionVoxPlayer.OpenSubKey(@"shell\open\command");
                        if (rkShellOpenCommand == null)
                        {
                            rkShellOpenCommand = rkInteractionVoxPlayer.CreateSubKey(@"shell\open\command");
                            rkShellOpenCommand.SetValue("", string.Format("\"{0}\" \"%1\"", launcher));
                            rkShellOpenCommand.Close();
                        }

                        rkInteractionVoxPlayer.Close();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.note("{}", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// The list is built in order: first the handler that is or was the .wav default, looked up
        /// directly under HKCR, then each OpenWithList entry, looked up under HKCR\Applications\.
        /// Duplicates are dropped through MediaPlayer.Equals, which matches on either class id or
        /// description ignoring case. Any exception returns an empty array, discarding entries
        /// already found.
        /// </summary>
        public static MediaPlayer[] GetMediaPlayers()
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                ArrayList arMediaPlayers = new ArrayList();
               
                RegistryKey rkWAVExt = null;
                try
                {
                    rkWAVExt = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(WAV_EXT, false);

                    if (rkWAVExt != null)
                    {
                        string classId = rkWAVExt.GetValue(string.Empty) as string;
                        if (classId != null && classId.Length > 0
                            && string.Compare(classId, PLAYER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) != 0
                            && string.Compare(classId, LAUNCHER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                        {
                            MediaPlayer mp = CreateMPFromClassId(classId, string.Empty);
                            if (mp != null)
                                arMediaPlayers.Add(mp);
                        }
                        else if (string.Compare(classId, PLAYER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                                 string.Compare(classId, LAUNCHER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            // Reached when .wav points at this application; the earlier handler is
                            // then taken from the backup value, skipping it if it names one of
                            // this application's classes.
                            string backup = rkWAVExt.GetValue(BACKUP_PLAYER) as string;
                            if (backup != null && backup.Length > 0
                                && string.Compare(backup, PLAYER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) != 0
                                && string.Compare(backup, LAUNCHER_CLASS, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                            {
                                MediaPlayer mp = CreateMPFromClassId(backup, string.Empty);
                                if (mp != null)
                                    arMediaPlayers.Add(mp);
                            }
                        }
                    }

                    // Subkey names here are application entries such as an executable file name,
                    // resolved by the one-argument CreateMPFromClassId under the Applications\
                    // prefix.
                    rkWAVExt = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(WAV_EXT + @"\OpenWithList", false);
                    if (rkWAVExt != null)
                    {
                        if (rkWAVExt.SubKeyCount > 0)
                        {
                            string[] subKeys = rkWAVExt.GetSubKeyNames();
                            if (subKeys != null && subKeys.Length > 0)
                            {
                                for (int i = 0; i < subKeys.Length; i++)
                                {
                                    // IndexOf is a case-sensitive substring test, so any entry
                                    // whose name merely contains either class name is skipped.
                                    if (subKeys[i].IndexOf(PLAYER_CLASS) == -1 && 
                                        subKeys[i].IndexOf(LAUNCHER_CLASS) == -1)
                                    {
                                        MediaPlayer mp = CreateMPFromClassId(subKeys[i]);
                                        // The warning is written both when lookup returned null
                                        // and when the player is already listed.
                                        if (mp != null && !arMediaPlayers.Contains(mp))
                                        { arMediaPlayers.Add(mp); }
                                        else
                                        { TraceTopics.VoicemailPlayer.warning("Unable to retrieve media player information for {}", subKeys[i]);  }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    return new MediaPlayer[0];
                }
                finally
                {
                    if (rkWAVExt != null)
                        rkWAVExt.Close();
                }

                return arMediaPlayers.ToArray(typeof(MediaPlayer)) as MediaPlayer[];
            }
        }

        private static MediaPlayer CreateMPFromClassId(string classId)
        {
            return CreateMPFromClassId(classId, @"Applications\");
        }

        /// <summary>
        /// Reads the default value of prefix + classId + \shell\open\command and turns the command
        /// line into an executable path. The returned player's ClassId keeps the prefix, so it can
        /// be used again as an HKCR key path. Null is returned when the key is missing, no existing
        /// file is found, or any step throws.
        /// </summary>
        private static MediaPlayer CreateMPFromClassId(string classId, string prefix)
        {
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                MediaPlayer mp = null;

                try
                {
                    string key = prefix + classId + "\\shell\\open\\command";
                    
                    RegistryKey rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key, false);
                    if (rk != null)
                    {
                        string command = ((string)rk.GetValue(string.Empty, string.Empty));

                        // Each match is either a double-quoted run or one space-delimited token
                        // with an optional space on each side. For the command "C:\App\a.exe" "%1"
                        // this gives two matches: the quoted path and the quoted %1.
                        string pattern = "\"([^\"]*)\"| ?([^ ]+) ?";
                        MatchCollection matches = Regex.Matches(command, pattern);

                        // With one to three tokens the first is taken as the executable after
                        // trimming quotes and spaces; for C:\App\a.exe /play "%1" that is three
                        // matches and the file C:\App\a.exe.
                        if (matches.Count > 0 && matches.Count <= 3)
                        {
                            string file = matches[0].Value.Trim(new char[] { '"', ' ' });
                            // GetVersionInfo throws when the file does not exist; the catch below
                            // then leaves mp null.
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(file);
                            mp = new MediaPlayer(versionInfo.FileDescription, prefix + classId);
                        }
                        else if (matches.Count > 0)
                        {
                            // More than three tokens is handled as an unquoted path that may
                            // contain spaces: matches are appended one at a time, keeping the
                            // spaces they consumed, until the joined text names an existing file.
                            StringBuilder sb = new StringBuilder();
                            for (int i = 0; i < matches.Count; i++)
                            {
                                sb.Append(matches[i].Value);
                                if (File.Exists(sb.ToString()))
                                {
                                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(sb.ToString());
                                    mp = new MediaPlayer(versionInfo.FileDescription, prefix + classId);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.note("Failed to retrieve media player from class id \"{}\":  {}", classId, e.Message);
                }

                return mp;
            }
        }

        /// <summary>
        /// Results cached across calls; both fields are read and written only inside the lock in
        /// IsDirectX9OrHigher.
        /// </summary>
        static bool directXChecked = false;
        static bool directX9OrHigher = false;
        /// <summary>
        /// Reads the version of DirectX installed on this machine and returns whether it is 
        /// a valid installation of DirectX 9 or higher.
        /// </summary>
        public static bool IsDirectX9OrHigher()
        {
            // The lock on the Registry type object serializes callers so the registry is read
            // until one parse succeeds. A missing key, empty value or unparsable version leaves
            // directXChecked false, so the next call reads the registry again.
            using (TraceTopics.VoicemailPlayer.scope())
            {
                lock (typeof(Registry)) // sychn'ing on Type
                {
                    if (!directXChecked)
                    {
                        RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\DirectX");

                        if (rk != null)
                        {
                            string version = rk.GetValue(@"Version", string.Empty) as string;

                            if (version != null && version.Length > 0)
                            {
                                try
                                {
                                    Version dxVersion = new Version(version);
                                    // Major and Minor are tested separately: "4.09.00.0904" gives
                                    // Major 4 and Minor 9, so true; "4.08.01.0881" gives Minor 8,
                                    // so false.
                                    directX9OrHigher = (dxVersion.Major >= 4 && dxVersion.Minor >= 9);
                                    directXChecked = true;
                                    TraceTopics.VoicemailPlayer.verbose("Found DirectX Version: {}{}Higher than (or equal to) 9.0? {}", version, Environment.NewLine, directX9OrHigher);
                                }
                                catch (Exception e)
                                {
                                    TraceTopics.VoicemailPlayer.note("Error determining DirectX version: {}", e.Message);
                                }
                            }
                        }
                    }

                    return directX9OrHigher;
                }
            }
        }

        /// <summary>
        /// Returns true if the IgnoreAlternateServers value has been set, otherwise false.
        /// </summary>
        /// <returns>True if the IgnoreAlternateServers value has been set, otherwise false</returns>
        public static bool IgnoreAlternateServersSpecified()
        {
            // True when the value name exists under the HKCU key, whatever its type or data. A
            // missing key or any exception gives false.
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                RegistryKey rk = null;
                bool isSpecified = false;
                try
                {
                    rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(IGNORE_ALTERNATE_SERVERS_LOCATION, false);
                    if (rk != null)
                    {
                        List<string> valueNames = new List<string>(rk.GetValueNames());
                        if (valueNames.Contains(IGNORE_ALTERNATE_SERVERS_VALUE_NAME))
                        {
                            isSpecified = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    // Default to false
                }
                finally
                {
                    if (rk != null)
                        rk.Close();
                }
                return isSpecified;
            }
        }


        /// <summary>
        /// Gets the value of the IgnoreAlternateServers configuration setting from the registry.
        /// </summary>
        /// <returns>True if the setting value has been set, otherwise false</returns>
        public static bool IgnoreAlternateServers()
        {
            // Only a string value that Boolean.TryParse accepts, such as "True" or "false", sets
            // the result; a non-string value becomes null through the as cast, so it and a missing
            // key or value all give false.
            using (ScopeTrace scope = TraceTopics.VoicemailPlayer.scope())
            {
                RegistryKey rk = null;
                bool ignoreAlternateServers = false;
                try
                {
                    rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(IGNORE_ALTERNATE_SERVERS_LOCATION, false);
                    if (rk != null)
                    {
                        string registryValue = rk.GetValue(IGNORE_ALTERNATE_SERVERS_VALUE_NAME) as string;
                        bool parsedValue;
                        if (!string.IsNullOrEmpty(registryValue) && Boolean.TryParse(registryValue, out parsedValue))
                        {
                            ignoreAlternateServers = parsedValue;
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    // Default to false
                }
                finally
                {
                    if (rk != null)
                        rk.Close();
                }
                return ignoreAlternateServers;
            }
        }
    }
}
