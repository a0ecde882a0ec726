using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PELMEDEX.IceLib.Interactions;
// using PELMEDEX.IceLib.UnifiedMessaging.Configuration;  // binds nothing in the tree
using PELMEDEX.ThinBridge;
using Interop.Dpapi;

namespace PELMEDEX.Voicemail.Player
{
    /// <summary>
    /// Contains the configuration settings for the voicemail player.
    /// </summary>
    [Serializable()]
    public class ConfigurationSettings : IXmlSerializable
    {
        #region Constants

        /// <summary>
        /// The default value for the associateWithWav configuration setting.
        /// </summary>
        const bool associateWithWavDefault = true;

        /// <summary>
        /// The name of the associateWithWav configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string AssociateWithWavSettingName = "AssociateWithWav";

        /// <summary>
        /// The default value for the playAutomatically configuration setting.
        /// </summary>
        const bool playAutomaticallyDefault = true;

        /// <summary>
        /// The name of the playAutomatically configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string PlayAutomaticallySettingName = "PlayAutomatically";

        /// <summary>
        /// The default value, in seconds, of BackgroundWaitTimeout.
        /// </summary>
        const int backgroundWaitTimeoutDefault = 240 * 60;

        /// <summary>
        /// The name of the BackgroundWaitTimeout configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string BackgroundWaitTimeoutSettingName = "BackgroundWaitTimeout";

        /// <summary>
        /// The default value, in ms, of UpdateMWIDelay.
        /// </summary>
        const int updateMWIDelayTimeoutDefault = 70;

        /// <summary>
        /// The name of the UpdateMWIDelay configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string UpdateMWIDelaySettingName = "UpdateMWIDelay";

        /// <summary>
        /// The default value, in seconds, of LoadingMaxDisplayTimeDefault.
        /// </summary>
        const int loadingMaxDisplayTimeDefault = 5;

        /// <summary>
        /// The name of the loading max display time configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string LoadingMaxDisplayTimeSettingName = "LoadingMaxDisplayTime";

        /// <summary>
        /// The default value for the playbackDevice configuration setting.
        /// </summary>
        const PlaybackDevice playbackDeviceDefault = PlaybackDevice.PCSpeakers;

        /// <summary>
        /// The name of the playbackDevice configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string PlaybackDeviceSettingName = "PlaybackDevice";

        /// <summary>
        /// The default value for the remote password configuration setting.
        /// </summary>
        const string remoteNumberDefault = "";

        /// <summary>
        /// The name of the remote password configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string RemoteNumberSettingName = "RemoteNumber";

        /// <summary>
        /// The default value for the defaultPlaybackDevice configuration setting.
        /// </summary>
        const PlaybackDevice defaultPlaybackDeviceDefault = PlaybackDevice.PCSpeakers;

        /// <summary>
        /// The name of the defaultPlaybackDevice configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string DefaultPlaybackDeviceSettingName = "DefaultPlaybackDevice";

        /// <summary>
        /// The default value for the default remote number configuration setting.
        /// </summary>
        const string defaultRemoteNumberDefault = "";

        /// <summary>
        /// The name of the default remote password configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string DefaultRemoteNumberSettingName = "DefaultRemoteNumber";

        /// <summary>
        /// The default value for the controlMWI configuration setting.
        /// </summary>
        const bool controlMWIDefault = true;

        /// <summary>
        /// The name of the controlMWI configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string ControlMWISettingName = "ControlMWI";

        /// <summary>
        /// The default value for the skipTime configuration setting.
        /// </summary>
        const int skipTimeDefault = 5;

        /// <summary>
        /// The name of the skipTime configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string SkipTimeSettingName = "SkipTime";

        /// <summary>
        /// The default value for the disconnectAfterPlay configuration setting.
        /// </summary>
        const bool disconnectAfterPlayDefault = false;

        /// <summary>
        /// The name of the disconnectAfterPlay configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string DisconnectAfterPlaySettingName = "DisconnectAfterPlay";

        /// <summary>
        /// The default value for the alwaysOnTop configuration setting.
        /// </summary>
        const bool alwaysOnTopDefault = false;

        /// <summary>
        /// The name of the alwaysOnTop configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string AlwaysOnTopSettingName = "AlwaysOnTop";

        /// <summary>
        /// The default value for the current screen device name.
        /// </summary>
        const string defaultCurrentScreenDeviceName = "";

        /// <summary>
        /// The name of the setting that controls to which monitor the form is restored.
        /// </summary>
        [XmlIgnore]
        public const string CurrentScreenDeviceNameSetting = "CurrentScreenDeviceName";

        /// <summary>
        /// The name of the setting that controls the language to use.
        /// </summary>
        [XmlIgnore]
        public const string LanguageSettingName = "Language";

        /// <summary>
        /// The default value for the playbackVolume configuration setting.
        /// </summary>
        const int playbackVolumeDefault = 100;

        /// <summary>
        /// The name of the playbackVolume configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string PlaybackVolumeSettingName = "PlaybackVolume";

        /// <summary>
        /// The default value for the playbackSpeed configuration setting.
        /// </summary>
        const int playbackSpeedDefault = 0;

        /// <summary>
        /// The name of the playbackSpeed configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string PlaybackSpeedSettingName = "PlaybackSpeed";

        /// <summary>
        /// The default value for the <see cref="UseGlobalConnection"/> setting.
        /// </summary>
        const bool useGlobalConnectionDefault = true;

        /// <summary>
        /// The name of the <see cref="UseGlobalConnection"/> setting.
        /// </summary>
        [XmlIgnore]
        public const string UseGlobalConnectionSettingName = "UseGlobalConnection";

        /// <summary>
        /// The default value for the <see cref="UseWindowsAuthentication"/> setting.
        /// </summary>
        const bool useWindowsAuthenticationDefault = true;

        /// <summary>
        /// The name of the <see cref="UseWindowsAuthentication"/> setting.
        /// </summary>
        [XmlIgnore]
        public const string UseWindowsAuthenticationSettingName = "UseWindowsAuthentication";

        /// <summary>
        /// The default value for the <see cref="SavePassword"/> setting.
        /// </summary>
        const bool savePasswordDefault = false;

        /// <summary>
        /// The name of the <see cref="SavePassword"/> setting.
        /// </summary>
        [XmlIgnore]
        public const string SavePasswordSettingName = "SavePassword";

        /// <summary>
        /// The name of the user id setting.
        /// </summary>
        [XmlIgnore]
        public const string UserIdSettingName = "UserId";

        /// <summary>
        /// The default value for the password setting.
        /// </summary>
        const string passwordDefault = "";

        /// <summary>
        /// The name of the password configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string PasswordSettingName = "Password";

        /// <summary>
        /// The name of the host configuration setting.
        /// </summary>
        [XmlIgnore]
        public const string HostSettingName = "Host";

        #endregion

        #region Fields

        /// <summary>
        /// The configuration settings.
        /// </summary>
        private NameValueCollection settings;

        /// <summary>
        /// The configuration settings default values.
        /// </summary>
        private NameValueCollection settingsDefaults;

        /// <summary>
        /// True if a password has been set.
        /// Used so that we can tell the difference between a user
        /// explicitly setting the default, which is blank, and a
        /// default being provided when nothing was set.
        /// </summary>
        private bool _IsPasswordSet;

        #endregion

        #region Events

        /// <summary>
        /// Invoked when a setting is changed.
        /// </summary>
        public event ConfigurationSettingsEventHandler SettingChanged;

        /// <summary>
        /// Raises the <see cref="SettingChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnSettingChanged(ConfigurationSettingsEventArgs e)
        {
            // An exception from any handler is logged and swallowed, so a failing listener can
            // never break a setter. Handlers that come after the failing one in the invocation
            // list are skipped.
            try
            {
                // The null check and the invoke read the field twice, so a handler removed between
                // the two reads can cause a NullReferenceException, which the catch then logs.
                if (SettingChanged != null)
                    SettingChanged(this, e);
            }
            catch (Exception exception)
            {
                TraceTopics.VoicemailPlayer.exception(exception,
                    "Error invoking SettingChanged event handler");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Provides sole to synchornize configuration setting access.
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// Gets the Configuration object.
        /// Used to sotre and modify the application configuration.
        /// </summary>
        public NameValueCollection Settings
        {
            // A copy is returned, so edits to it have no effect until the copy is assigned back
            // through the setter.
            get
            {
                // It's okay here to return a copy since they can just get it and update their own.
                // They will need to set it back for it to take affect.
                return new NameValueCollection(settings);
            }
            set
            {
                // A null value is ignored. The setter replaces all settings but raises no change
                // event, unlike UpdateSettings.
                if (value != null)
                {
                    lock (syncRoot)
                    {
                        // Clear and Add happen under one lock, so a reader never sees a
                        // half-replaced set.
                        settings.Clear();
                        settings.Add(value);
                    }
                    TraceTopics.VoicemailPlayer.note("ConfigurationSettings.set_Settings{}{}", Environment.NewLine, TraceSettings(this));
                }
            }
        }

        #endregion
        #region ctor, Init, Copy

        /// <summary>
        /// The current UI culture is captured at construction time, so a later change of thread
        /// culture does not alter this default.
        /// </summary>
        private string languageDefault = Thread.CurrentThread.CurrentUICulture.ToString();

        /// <summary>
        /// Creates a new instance of <see cref="ConfigurationSettings"/>.
        /// </summary>
        public ConfigurationSettings()
        {
            settings = new NameValueCollection();
            settingsDefaults = new NameValueCollection();

            CreateDefaultsMap();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The object being copied.</param>
        public ConfigurationSettings(ConfigurationSettings source)
        {
            using (TraceTopics.VoicemailPlayer.scope("ConfigurationSettings.ctor"))
            {
                // Only the values and the password flag are copied. Event subscribers are not
                // carried over, and the defaults are rebuilt, so the host, user and language
                // defaults reflect the moment of the copy.
                this.settings = new NameValueCollection(source.settings);
                this.settingsDefaults = new NameValueCollection();
                this._IsPasswordSet = source.IsPasswordSet;

                CreateDefaultsMap();

                TraceTopics.VoicemailPlayer.note("{}", TraceSettings(this));
            }
        }

        /// <summary>
        /// Every default is stored as the same string the setters would produce, because WriteXml
        /// compares ordinally against these strings to decide what to omit. For example, true
        /// becomes "True", and 240 * 60 becomes "14400" seconds.
        /// </summary>
        private void CreateDefaultsMap()
        {
            settingsDefaults[AssociateWithWavSettingName] = Convert.ToString(associateWithWavDefault);
            settingsDefaults[PlayAutomaticallySettingName] = Convert.ToString(playAutomaticallyDefault);
            settingsDefaults[BackgroundWaitTimeoutSettingName] = Convert.ToString(backgroundWaitTimeoutDefault);
            settingsDefaults[UpdateMWIDelaySettingName] = Convert.ToString(updateMWIDelayTimeoutDefault);
            settingsDefaults[LoadingMaxDisplayTimeSettingName] = Convert.ToString(loadingMaxDisplayTimeDefault);
            settingsDefaults[PlaybackDeviceSettingName] = playbackDeviceDefault.ToString();
            settingsDefaults[RemoteNumberSettingName] = remoteNumberDefault;
            settingsDefaults[DefaultPlaybackDeviceSettingName] = defaultPlaybackDeviceDefault.ToString();
            settingsDefaults[DefaultRemoteNumberSettingName] = defaultRemoteNumberDefault;
            settingsDefaults[ControlMWISettingName] = Convert.ToString(controlMWIDefault);
            settingsDefaults[SkipTimeSettingName] = Convert.ToString(skipTimeDefault);
            settingsDefaults[DisconnectAfterPlaySettingName] = Convert.ToString(disconnectAfterPlayDefault);
            settingsDefaults[AlwaysOnTopSettingName] = Convert.ToString(alwaysOnTopDefault);
            settingsDefaults[PlaybackVolumeSettingName] = Convert.ToString(playbackVolumeDefault);
            settingsDefaults[PlaybackSpeedSettingName] = Convert.ToString(playbackSpeedDefault);
            settingsDefaults[UseGlobalConnectionSettingName] = Convert.ToString(useGlobalConnectionDefault);
            settingsDefaults[UseWindowsAuthenticationSettingName] = Convert.ToString(useWindowsAuthenticationDefault);
            settingsDefaults[SavePasswordSettingName] = Convert.ToString(savePasswordDefault);
            // Reading the Windows user name here ties the default user id to the account running
            // the process.
            settingsDefaults[UserIdSettingName] = SystemInformation.UserName;
            settingsDefaults[PasswordSettingName] = passwordDefault;
            settingsDefaults[CurrentScreenDeviceNameSetting] = defaultCurrentScreenDeviceName;
            // This calls out to IPBridgeClient on every construction, including the copy
            // constructor.
            settingsDefaults[HostSettingName] = IPBridgeClient.GetDefaultHost();
            settingsDefaults[LanguageSettingName] = languageDefault;
        }

        /// <summary>
        /// Updates <see cref="ConfigurationSettings.Settings"/> to match those in
        /// the <paramref name="configSettings"/> parameter.
        /// </summary>
        /// <param name="configSettings">Contains the new configuration settings.</param>
        internal void UpdateSettings(ConfigurationSettings configSettings)
        {
            using (TraceTopics.VoicemailPlayer.scope("ConfigurationSettings.UpdateSettings"))
            {
                // A null argument is ignored, and no event is raised for it.
                if (configSettings != null)
                {
                    lock (syncRoot)
                    {

                        // Values are copied from the other instance's collection, while its
                        // password flag is not copied.
                        settings.Clear();
                        settings.Add(configSettings.settings);
                    }
                    TraceTopics.VoicemailPlayer.note("{}", TraceSettings(this));
                    // Setting a dummy setting changed event guarantees that the new configuration 
                    // settings are applied using the same code path.
                    OnSettingChanged(new ConfigurationSettingsEventArgs());
                }
            }
        }
        #endregion

        #region Settings

        /// <summary>
        /// Gets or sets whether the associate with wav setting.
        /// </summary>
        [XmlIgnore]
        public bool AssociateWithWav
        {
            get
            {
                try
                {
                    // The null and length test runs outside the lock, so it can race with a
                    // concurrent writer; the catch turns any parse error into the default.
                    if (settings[AssociateWithWavSettingName] != null && settings[AssociateWithWavSettingName].Length > 0)
                        return Convert.ToBoolean(settings[AssociateWithWavSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                // This is the fallback shared by every typed getter: a missing, empty or
                // unparsable value is replaced in settings by the default string and the typed
                // default is returned. The getter can therefore write, and no change event is
                // raised for that write.
                lock (syncRoot)
                {
                    settings[AssociateWithWavSettingName] = settingsDefaults[AssociateWithWavSettingName];
                }
                return associateWithWavDefault;
            }
            set { this[AssociateWithWavSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets whether the play automatically setting.
        /// </summary>
        [XmlIgnore]
        public bool PlayAutomatically
        {
            get
            {
                try
                {
                    if (settings[PlayAutomaticallySettingName] != null && settings[PlayAutomaticallySettingName].Length > 0)
                        return Convert.ToBoolean(settings[PlayAutomaticallySettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[PlayAutomaticallySettingName] = settingsDefaults[PlayAutomaticallySettingName];
                }
                return playAutomaticallyDefault;
            }
            set { this[PlayAutomaticallySettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the BackgroundWaitTimeout setting.
        /// </summary>
        [XmlIgnore]
        public int BackgroundWaitTimeout
        {
            get
            {
                try
                {
                    if (settings[BackgroundWaitTimeoutSettingName] != null && settings[BackgroundWaitTimeoutSettingName].Length > 0)
                        return Convert.ToInt32(settings[BackgroundWaitTimeoutSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[BackgroundWaitTimeoutSettingName] = settingsDefaults[BackgroundWaitTimeoutSettingName];
                }
                return ConfigurationSettings.backgroundWaitTimeoutDefault;
            }
            set { this[BackgroundWaitTimeoutSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the UpdateMWIDelay setting, in ms.
        /// </summary>
        [XmlIgnore]
        public int UpdateMWIDelay
        {
            get
            {
                try
                {
                    if (settings[UpdateMWIDelaySettingName] != null && settings[UpdateMWIDelaySettingName].Length > 0)
                        return Convert.ToInt32(settings[UpdateMWIDelaySettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[UpdateMWIDelaySettingName] = settingsDefaults[UpdateMWIDelaySettingName];
                }
                return ConfigurationSettings.updateMWIDelayTimeoutDefault;
            }
            set { this[UpdateMWIDelaySettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the loading max display time setting in seconds.
        /// </summary>
        [XmlIgnore]
        public int LoadingMaxDisplayTime
        {
            get
            {
                try
                {
                    if (settings[LoadingMaxDisplayTimeSettingName] != null && settings[LoadingMaxDisplayTimeSettingName].Length > 0)
                        return Convert.ToInt32(settings[LoadingMaxDisplayTimeSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[LoadingMaxDisplayTimeSettingName] = settingsDefaults[LoadingMaxDisplayTimeSettingName];
                }
                return ConfigurationSettings.loadingMaxDisplayTimeDefault;
            }
            set { this[LoadingMaxDisplayTimeSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the playback device.
        /// </summary>
        [XmlIgnore]
        public PlaybackDevice PlaybackDevice
        {
            get
            {
                try
                {
                    if (settings[PlaybackDeviceSettingName] != null && settings[PlaybackDeviceSettingName].Length > 0)
                        return (PlaybackDevice) Enum.Parse(typeof (PlaybackDevice),
                            settings[PlaybackDeviceSettingName], true);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[PlaybackDeviceSettingName] = settingsDefaults[PlaybackDeviceSettingName];
                }
                return playbackDeviceDefault;
            }
            set { this[PlaybackDeviceSettingName] = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the remote number.
        /// </summary>
        [XmlIgnore]
        public string RemoteNumber
        {
            get
            {
                try
                {
                    if (settings[RemoteNumberSettingName] != null && settings[RemoteNumberSettingName].Length > 0)
                        return settings[RemoteNumberSettingName];
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[RemoteNumberSettingName] = settingsDefaults[RemoteNumberSettingName];
                }
                // An empty or missing number is replaced by the empty default, so this returns ""
                // rather than null.
                return settings[RemoteNumberSettingName];
            }
            set { this[RemoteNumberSettingName] = value; }
        }

        /// <summary>
        /// Gets or sets the playback device.
        /// </summary>
        [XmlIgnore]
        public PlaybackDevice DefaultPlaybackDevice
        {
            get
            {
                try
                {
                    if (settings[DefaultPlaybackDeviceSettingName] != null && settings[DefaultPlaybackDeviceSettingName].Length > 0)
                        return
                            (PlaybackDevice)
                            Enum.Parse(typeof (PlaybackDevice), settings[DefaultPlaybackDeviceSettingName],
                                       true);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[DefaultPlaybackDeviceSettingName] = settingsDefaults[DefaultPlaybackDeviceSettingName];
                }
                return defaultPlaybackDeviceDefault;
            }
            set { this[DefaultPlaybackDeviceSettingName] = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the default remote number.
        /// </summary>
        [XmlIgnore]
        public string DefaultRemoteNumber
        {
            get
            {
                try
                {
                    if (settings[DefaultRemoteNumberSettingName] != null && settings[DefaultRemoteNumberSettingName].Length > 0)
                        return settings[DefaultRemoteNumberSettingName];
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[DefaultRemoteNumberSettingName] = settingsDefaults[DefaultRemoteNumberSettingName];
                }
                return settings[DefaultRemoteNumberSettingName];
            }
            set { this[DefaultRemoteNumberSettingName] = value; }
        }

        /// <summary>
        /// Gets or sets the control MWI setting.
        /// </summary>
        [XmlIgnore]
        public bool ControlMWI
        {
            get
            {
                try
                {
                    if (settings[ControlMWISettingName] != null && settings[ControlMWISettingName].Length > 0)
                        return Convert.ToBoolean(settings[ControlMWISettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[ControlMWISettingName] = settingsDefaults[ControlMWISettingName];
                }
                return controlMWIDefault;
            }
            set { this[ControlMWISettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the skip time setting.
        /// </summary>
        [XmlIgnore]
        public int SkipTime
        {
            get
            {
                try
                {
                    if (settings[SkipTimeSettingName] != null && settings[SkipTimeSettingName].Length > 0)
                        return Convert.ToInt32(settings[SkipTimeSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[SkipTimeSettingName] = settingsDefaults[SkipTimeSettingName];
                }
                return skipTimeDefault;
            }
            set { this[SkipTimeSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the disconnect after play setting.
        /// </summary>
        [XmlIgnore]
        public bool DisconnectAfterPlay
        {
            get
            {
                try
                {
                    if (settings[DisconnectAfterPlaySettingName] != null && settings[DisconnectAfterPlaySettingName].Length > 0)
                        return Convert.ToBoolean(settings[DisconnectAfterPlaySettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[DisconnectAfterPlaySettingName] = settingsDefaults[DisconnectAfterPlaySettingName];
                }
                return disconnectAfterPlayDefault;
            }
            set { this[DisconnectAfterPlaySettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the always on top setting.
        /// </summary>
        [XmlIgnore]
        public bool AlwaysOnTop
        {
            get
            {
                try
                {
                    if (settings[AlwaysOnTopSettingName] != null && settings[AlwaysOnTopSettingName].Length > 0)
                        return Convert.ToBoolean(settings[AlwaysOnTopSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[AlwaysOnTopSettingName] = settingsDefaults[AlwaysOnTopSettingName];
                }
                return alwaysOnTopDefault;
            }
            set { this[AlwaysOnTopSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the current screen device name used to restore the view.
        /// </summary>
        [XmlIgnore]
        public string CurrentScreenDeviceName
        {
            get
            {
                try
                {
                    if (settings[CurrentScreenDeviceNameSetting] != null && settings[CurrentScreenDeviceNameSetting].Length > 0)
                        return settings[CurrentScreenDeviceNameSetting];
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[CurrentScreenDeviceNameSetting] = settingsDefaults[CurrentScreenDeviceNameSetting];
                }
                return settings[CurrentScreenDeviceNameSetting];
            }
            set { this[CurrentScreenDeviceNameSetting] = value; }
        }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [XmlIgnore]
        public string Language
        {
            get
            {
                try
                {
                    string setting = settings[LanguageSettingName];
                    // IsNullOrEmpty here gives the same test as the explicit null and length
                    // checks in the other getters.
                    if (!String.IsNullOrEmpty(setting))
                        return setting;
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[LanguageSettingName] = settingsDefaults[LanguageSettingName];
                }
                return settings[LanguageSettingName];
            }
            // A null value throws NullReferenceException here before anything is stored.
            set { this[LanguageSettingName] = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the recording playback volume.
        /// </summary>
        /// <value>The recording playback volume.</value>
        [XmlIgnore]
        public int PlaybackVolume
        {
            get
            {
                try
                {
                    if (settings[PlaybackVolumeSettingName] != null && settings[PlaybackVolumeSettingName].Length > 0)
                    {
                        int playbackVolume = Convert.ToInt32(settings[PlaybackVolumeSettingName]);

                        // The value is clamped to 0..100, using the default of 100 as the upper
                        // bound, for example "150" gives 100 and "-5" gives 0. The clamped value
                        // is not stored back.
                        if (playbackVolume < 0)
                            playbackVolume = 0;
                        else if (playbackVolume > playbackVolumeDefault)
                            playbackVolume = playbackVolumeDefault;

                        return playbackVolume;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[PlaybackVolumeSettingName] = settingsDefaults[PlaybackVolumeSettingName];
                }
                return playbackVolumeDefault;
            }
            set { this[PlaybackVolumeSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the recording playback speed.
        /// </summary>
        [XmlIgnore]
        public int PlaybackSpeed
        {
            get
            {
                try
                {
                    if (settings[PlaybackSpeedSettingName] != null && settings[PlaybackSpeedSettingName].Length > 0)
                    {
                        int playbackSpeed = Convert.ToInt32(settings[PlaybackSpeedSettingName]);
                        // Only -50, 0, 50 and 100 are accepted. Any other number, such as 25,
                        // resets the stored setting to the default of 0.
                        if (playbackSpeed == -50 ||
                            playbackSpeed == 0 ||
                            playbackSpeed == 50 ||
                            playbackSpeed == 100)
                            return playbackSpeed;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[PlaybackSpeedSettingName] = settingsDefaults[PlaybackSpeedSettingName];
                }
                return playbackSpeedDefault;
            }
            set { this[PlaybackSpeedSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets whether the <see cref="UnifiedMessagingConfiguration"/> object is to used as the global connection.
        /// </summary>
        [XmlIgnore]
        public bool UseGlobalConnection
        {
            get
            {
                try
                {
                    if (settings[UseGlobalConnectionSettingName] != null && settings[UseGlobalConnectionSettingName].Length > 0)
                        return Convert.ToBoolean(settings[UseGlobalConnectionSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[UseGlobalConnectionSettingName] = settingsDefaults[UseGlobalConnectionSettingName];
                }
                return useGlobalConnectionDefault;
            }
            set { this[UseGlobalConnectionSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets whether to use Windows authentication.
        /// </summary>
        [XmlIgnore]
        public bool UseWindowsAuthentication
        {
            get
            {
                try
                {
                    if (settings[UseWindowsAuthenticationSettingName] != null && settings[UseWindowsAuthenticationSettingName].Length > 0)
                        return Convert.ToBoolean(settings[UseWindowsAuthenticationSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[UseWindowsAuthenticationSettingName] = settingsDefaults[UseWindowsAuthenticationSettingName];
                }
                return useWindowsAuthenticationDefault;
            }
            set { this[UseWindowsAuthenticationSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets whether to save the password.
        /// </summary>
        [XmlIgnore]
        public bool SavePassword
        {
            get
            {
                try
                {
                    if (settings[SavePasswordSettingName] != null && settings[SavePasswordSettingName].Length > 0)
                        return Convert.ToBoolean(settings[SavePasswordSettingName]);
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[SavePasswordSettingName] = settingsDefaults[SavePasswordSettingName];
                }
                return savePasswordDefault;
            }
            set { this[SavePasswordSettingName] = Convert.ToString(value); }
        }

        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        [XmlIgnore]
        public string UserId
        {
            get
            {
                try
                {
                    if (settings[UserIdSettingName] != null && settings[UserIdSettingName].Length > 0)
                        return settings[UserIdSettingName];
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[UserIdSettingName] = settingsDefaults[UserIdSettingName];
                }
                // The default user id is the Windows user name captured when the defaults map was
                // built.
                return settings[UserIdSettingName];
            }
            set { this[UserIdSettingName] = value; }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get
            {
                try
                {
                    if (settings[PasswordSettingName] != null && settings[PasswordSettingName].Length > 0)
                        return settings[PasswordSettingName];
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[PasswordSettingName] = settingsDefaults[PasswordSettingName];
                }
                return settings[PasswordSettingName];
            }
            set
            {
                this[PasswordSettingName] = value;
                // The flag is set on every assignment, including an empty one, so an explicit
                // blank can be told apart from the default blank.
                _IsPasswordSet = true;
            }
        }

        /// <summary>
        /// True if a password has been set on this class.
        /// </summary>
        [XmlIgnore]
        public bool IsPasswordSet
        {
            get
            {
                return _IsPasswordSet;
            }
        }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        [XmlIgnore]
        public string Host
        {
            get
            {
                try
                {
                    if (settings[HostSettingName] != null && settings[HostSettingName].Length > 0)
                        return settings[HostSettingName];
                }
                catch (Exception exception)
                {
                    TraceTopics.VoicemailPlayer.exception(exception, "Error retrieving setting");
                }
                lock (syncRoot)
                {
                    settings[HostSettingName] = settingsDefaults[HostSettingName];
                }
                // The default host comes from IPBridgeClient.GetDefaultHost when the defaults map
                // is built.
                return settings[HostSettingName];
            }
            set { this[HostSettingName] = value; }
        }

        /// <summary>
        /// Gets the value for a specified configuration setting.
        /// </summary>
        /// <param name="name">Configuration setting name.</param>
        /// <returns>String containing the configuration setting.</returns>
        public string this[string name]
        {
            get
            {
                return settings[name];
            }
            set
            {
                string prevValue = settings[name];
                // The change event is raised even when the value is unchanged, so listeners see a
                // call for every set; prevValue is read before the lock, and the comparison is
                // ordinal and case-sensitive, so "True" versus "true" counts as a change.
                if (string.Compare(settings[name], value) != 0)
                {
                    lock (syncRoot)
                    {
                        settings[name] = value;
                    }
                }
                OnSettingChanged(new ConfigurationSettingsEventArgs(name, prevValue, value));
            }
        }

        #endregion

        #region IXmlSerializableMembers

        /// <summary>
        /// Trace the settings for diagnostic purposes.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static string TraceSettings(ConfigurationSettings settings)
        {
            using (TraceTopics.VoicemailPlayer.scope("ConfigurationSettings.TraceSettings"))
            {
                // Get a string for the setting from the collection
                StringBuilder appSettings = new StringBuilder();

                // This is a netfx 1.1 NameValueCollection, so we can't get them stringly and are instead
                // bound by using this loop. There's probably a more elegant way to do this but this
                // is a diagnostic tool anyway.
                try
                {
                    // Reading by index through Keys gives one entry per name, and a name with
                    // several values prints them joined by commas.
                    for (int i = 0; i < settings.settings.Keys.Count; i++)
                    {
                        string settingValue = settings.settings[settings.settings.Keys[i]];
                        // The password is masked, matched ignoring case, so the trace output never
                        // shows it.
                        if (string.Compare(settings.settings.Keys[i], PasswordSettingName, true, CultureInfo.InvariantCulture) == 0)
                            settingValue = "********";
                        appSettings.AppendFormat("{0} = {1}{2}", settings.settings.Keys[i], settingValue, Environment.NewLine);
                    }
                }
                catch (Exception e)
                {
                    // A failure while tracing is noted and the partial text is returned, so
                    // diagnostics never throw.
                    TraceTopics.VoicemailPlayer.note("{}", e.Message);
                }
                return appSettings.ToString();
            }
        }

        /// <summary>
        /// Occurs when the configuration settings are persisted to the data file.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            using (TraceTopics.VoicemailPlayer.scope("ConfigurationSettings.WriteXml"))
            {
                bool savePassword;
                NameValueCollection tempSettings;

                lock (syncRoot)
                {
                    // Make a copy of our settings so we can modify them without modifying the
                    // class's, we really just need to copy out the password if that is the case.
                    tempSettings = new NameValueCollection(settings);
                    // SavePassword is read under the same lock as the copy so that the flag
                    // matches the copied password; its getter can also write a default back into
                    // settings, which is why it is read while the lock is held.
                    savePassword = this.SavePassword;
                }

                try
                {
                    // The loop runs over the copy, so the file write does not hold the lock and
                    // cannot see concurrent edits.
                    foreach (string settingName in tempSettings.Keys)
                    {
                        // A failure on one setting is logged and skipped, so the rest are still
                        // written.
                        try
                        {
                            string settingValue = tempSettings[settingName];
                            // The password is matched ordinally and case-sensitively here, while
                            // ReadXml and TraceSettings match it ignoring case.
                            if (string.Compare(PasswordSettingName, settingName) == 0)
                                if (savePassword)
                                {
                                    // Lets encrypt it.
                                    DataProtector dp = new DataProtector(Store.USE_USER_STORE);
                                    // The stored value is protected with the Windows user store,
                                    // so only the same Windows user can decrypt it on load.
                                    settingValue = dp.Encrypt(settingValue);
                                }

                            // We dont want to write out the default values to the setting file.  The set of
                            // value names that appear inside of the user section defines to the Settings class
                            // the complete set of all of the settings that were changed from the default.  Its 
                            // perfectly valid for a user.config section to be empty. That being said, we always
                            // want to end up writing out the password since it is never written out in a setting
                            // element unless it is modified.
                            if (string.Compare(ConfigurationSettings.PasswordSettingName, settingName) != 0 ||
                                (string.Compare(ConfigurationSettings.PasswordSettingName, settingName) == 0) && (savePassword != false))
                            {
                                // A setting whose value equals its default is never written, so
                                // reloading restores it from the defaults map. A password that the
                                // defaults map leaves empty is therefore skipped when it is empty,
                                // and an encrypted password is always written because it differs
                                // from the empty default.
                                if (string.Compare(settingsDefaults[settingName], settingValue, false) != 0)
                                {
                                    TraceTopics.VoicemailPlayer.verbose("Writing:{}key={}{}value={}", Environment.NewLine, settingName, settingValue);
                                    writer.WriteStartElement("setting");
                                    writer.WriteAttributeString("name", settingName);
                                    writer.WriteString(settingValue);
                                    writer.WriteEndElement();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TraceTopics.VoicemailPlayer.exception(e, "Error writing configuration setting: {}", settingName);
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e, "Major failure iterating over collection");
                }
            }
        }

        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            // Returning null is the usual pattern for IXmlSerializable, where the schema is not
            // used.
            return null;
        }

        /// <summary>
        /// Occurs when the configuration settings are read from the data file and loaded into memory.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        public void ReadXml(XmlReader reader)
        {
            lock (syncRoot)
            {
                // Loading replaces every setting; any name missing from the file falls back to its
                // default on its next read.
                settings.Clear();

                while (reader.Read())
                {
                    if (string.Compare(reader.Name, "setting") == 0)
                    {
                        // Need to see if its encrypted
                        string settingName = reader.GetAttribute("name");
                        // ReadString moves the reader past the text, so the end-element check
                        // below can see this setting's own end tag.
                        string settingValue = reader.ReadString();

                        if (settingName != null && settingValue != null)
                        {
                            // Every password element is passed to Decrypt, because WriteXml writes
                            // the password only in encrypted form. If Decrypt throws, the
                            // error is logged, the password falls back to its default and the
                            // remaining settings are still loaded.
                            if (string.Compare(settingName, PasswordSettingName, true, CultureInfo.InvariantCulture) == 0)
                            {
                                try
                                {
                                    // Looks like the setting value is encrypted, decrypt with Windows protected data.
                                    DataProtector dp = new DataProtector(Store.USE_USER_STORE);
                                    settingValue = dp.Decrypt(settingValue);

                                    // This marks the password as explicitly present, so callers can
                                    // tell a loaded empty password from a default one.
                                    _IsPasswordSet = true;
                                }
                                catch (Exception exception)
                                {
                                    TraceTopics.VoicemailPlayer.exception(exception, "Error reading configuration setting: {}", settingName);
                                    settingValue = passwordDefault;
                                }
                            }

                            // Add is used rather than the indexer, so a name that appears twice in
                            // the file keeps both values, and the getters read them back joined by
                            // a comma.
                            settings.Add(settingName, settingValue);
                        }
                    }
                    // Always break after we get to the end of the section.  Since were using XmlReader and not
                    // XmlTextReader, we cant jump reliably to the end of the section, so we just iterate until
                    // we hit it.
                    if (string.Compare(reader.Name, "setting") != 0 && reader.NodeType == XmlNodeType.EndElement)
                    {
                        // If we reached the end of an element that's the one that's called us, so we're done reading.
                        break;
                    }
                }
            }

        }
        #endregion
    }
}
