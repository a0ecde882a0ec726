/*
 * Keeps one process-wide ConfigurationSettings object and stores it as UTF-8 XML in a fixed file
 * under the user's roaming application-data folder. The static constructor sets the folder and
 * file name. LoadSettings merges the file's contents into the existing object through
 * UpdateSettings instead of replacing it, so references already taken from Settings stay current.
 * ApplySettings merges values from the caller and then writes them out through SaveSettings. All
 * three methods lock on the type object, trace any exception and rethrow it.
 */
using System;
using System.IO;
using System.Text;
using PELMEDEX.IceLib.Interactions;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace PELMEDEX.Voicemail.Player
{
    /// <summary>
    /// Loads, saves and applies the settings for the Voicemail client application.
    /// </summary>
    public sealed class ConfigurationManager
    {
        #region Private Members
        /// <summary>
        /// The only instance Settings returns. It starts with the defaults ConfigurationSettings
        /// builds, and is changed in place but never reassigned.
        /// </summary>
        private static ConfigurationSettings settings = new ConfigurationSettings();
        static string configFilePath;
        static string configFileName;
        #endregion

        static ConfigurationManager()
        {
            configFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                @"Interactive Intelligence\Interaction Voicemail");
            configFileName = "InteractionVoicemail.config";
        }

        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private ConfigurationManager()
        {
        }

        public static ConfigurationSettings Settings
        {
            get
            {
                return settings;
            }
        }

        public static void LoadSettings()
        {
            using (TraceTopics.VoicemailPlayer.scope("ConfigurationManager.LoadSettings"))
            {
                try
                {
                    lock (typeof(ConfigurationManager))
                    {
                        if (!Directory.Exists(configFilePath))
                            Directory.CreateDirectory(configFilePath);

                        // Load the file
                        string fileName = Path.Combine(configFilePath, configFileName);
                        TraceTopics.VoicemailPlayer.note("fileName={}", fileName);
                        // A missing file is not an error: the in-memory defaults are kept
                        // unchanged.
                        if (File.Exists(fileName))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationSettings));
                            TextReader reader = new StreamReader(fileName, Encoding.UTF8);
                            // With `as`, a root of another type gives null. Malformed XML throws
                            // instead, and the catch below traces it and rethrows it to the
                            // caller.
                            ConfigurationSettings diskSettings = serializer.Deserialize(reader) as ConfigurationSettings;
                            reader.Close();

                            // Only apply the settings if they could be read.
                            if (diskSettings != null)
                            {
                                TraceTopics.VoicemailPlayer.note("Initializing default settings with loaded values");
                                settings.UpdateSettings(diskSettings);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    throw;
                }
            }

        }

        public static void SaveSettings()
        {
            using (TraceTopics.VoicemailPlayer.scope("ConfigurationManager.SaveSettings"))
            {
                try
                {
                    lock (typeof(ConfigurationManager))
                    {
                        if (!Directory.Exists(configFilePath))
                            Directory.CreateDirectory(configFilePath);

                        TraceTopics.VoicemailPlayer.note("configFilePath={}, configFileName={}", configFilePath, configFileName);
                        XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationSettings));

                        // The append argument is false, so an existing file is truncated and fully
                        // replaced, never added to.
                        TextWriter writer = new StreamWriter(Path.Combine(configFilePath, configFileName), false, Encoding.UTF8);

                        serializer.Serialize(writer, ConfigurationManager.settings);
                        writer.Close();
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    throw;
                }
            }
        }

        public static void ApplySettings(ConfigurationSettings configSettings)
        {
            using (TraceTopics.VoicemailPlayer.scope("ConfigurationManager.ApplySettings"))
            {
                try
                {
                    lock (typeof(ConfigurationManager))
                    {
                        settings.UpdateSettings(configSettings);
                        // SaveSettings takes the same lock again. Monitor locks are reentrant, so
                        // this thread acquires it without blocking.
                        SaveSettings();
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    throw;
                }
            }
        }
    }
}
