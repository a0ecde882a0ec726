/*
 * A Windows Forms voicemail player window. It opens an audio file given on the command line,
 * through a pop file, or through the Open menu, and plays it either locally through an IAudio
 * object or on a server-side device through RemotePlaybackManager's upload, connect and play
 * chain. The constructor loads settings, sets up timers and a file watcher, and starts connecting
 * to the server. OnLoad then applies the saved volume and speed and runs Initialize on the stored
 * arguments. Closing hides the window instead of exiting, and a timer or WM_QUERYENDSESSION later
 * ends the process. Most handlers can be raised off the UI thread, so they re-queue themselves
 * with BeginInvoke before touching controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Media;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Audio;
using Skybound.VisualStyles;
using PELMEDEX.Windows.Forms.Audio;
using PELMEDEX.Voicemail.Controls;
using PELMEDEX.Voicemail.Player;
using Timer=System.Windows.Forms.Timer;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
        // Delegates for methods that can be invoked to change Control properties
	    private delegate void InitializeDelegate(string[] args);
	    /// <summary>
	    /// Each delegate matches a method that re-posts itself through BeginInvoke when called off
	    /// the UI thread. The typed delegate lets that method's arguments travel with the queued
	    /// call.
	    /// </summary>
	    private delegate void OnAudioStateChangeDel(Object sender, EventArgs e);
        private delegate void ConnectCompleteDel(IAsyncResult result);
        private delegate void OnRemotePlaybackStopDelegate(IAsyncResult result);
        private delegate void OnRemotePlaybackUploadDelegate(IAsyncResult result);
        private delegate void SetServerInfoDelegate(string text, string tooltip, Icon icon, Control control);
        private delegate void SetAudioInfoDelegate(string text, string tooltip, Icon icon);
        private delegate void OnPlayControlRewindDelegate(int seconds);
        private delegate void OnPlayControlFastForwardDelegate(int seconds);
        private delegate void SettingChangedDelegate(object sender, ConfigurationSettingsEventArgs e);
	    /// <summary>
	    /// Prefix that IsMICUser looks for, compared case-insensitively, at the start of the
	    /// configured user id.
	    /// </summary>
	    private const string _MICCompareValue = "CN=";
        /// <summary>
        /// The IceLib session being used by this instance
        /// </summary>
        internal static Session TheIceLibSession;

        /// <summary>
        /// operations done from other threads can be dispatched to this form
        /// </summary>
        public static MainForm PrimeForm;

        /// <summary>
        /// When true, ClearAudio deletes _currentAudioFile from disk. Initialize sets it from the
        /// -delete/-d argument, and menuOpen_Click forces it to false for files the user picks.
        /// </summary>
        private bool _deleteWhenCleared;
        /// <summary>
        /// Set by showDisconnectTimer two seconds after remote playback starts, and cleared when
        /// the user closes the connection. OnCurrentSettingChanged reapplies it to the
        /// close-connection link whenever the device switches away from PC speakers.
        /// </summary>
        private bool _showDisconnectLink;
        /// <summary>
        /// Set when Initialize opens a file. It stays true until DoInitialMWIUpdate runs while the
        /// session is Up, so a later connection-state change can finish the pending update.
        /// </summary>
        private bool _initialMWIUpdateRequired;
        /// <summary>
        /// True while the loading panel is shown because the default device was missing when a file
        /// was opened. It is cleared either by detectDeviceTimer expiring or by the device
        /// appearing; only the second case leads to auto-play.
        /// </summary>
        private bool _waitingForDeviceAvailability;
        /// <summary>
        /// Set only by WM_QUERYENDSESSION in WndProc. Once true, OnClosing lets the close go
        /// through, and hiding the form exits instead of arming dieTimer.
        /// </summary>
        private bool _shuttingDown;
        /// <summary>
        /// Refreshed in OnClosing. ExitApplication reads it to decide whether interactions must be
        /// cleared at exit.
        /// </summary>
        private bool _isMicUser;
        /// <summary>
        /// Starts empty rather than null, so the Length check in ClearAudio and the File.Exists
        /// checks work before any file has been opened.
        /// </summary>
        private string _currentAudioFile = string.Empty;
        /// <summary>
        /// Local playback object; null means no file is open for local playback. ClearAudio always
        /// sets it back to null, and nearly every playback method checks for null first.
        /// </summary>
        private IAudio _audio;
        private System.IO.FileSystemWatcher fileSystemWatcher;
        /// <summary>
        /// Limits how long the loading panel waits for the default device, using
        /// LoadingMaxDisplayTime seconds.
        /// </summary>
        private System.Windows.Forms.Timer detectDeviceTimer;
        /// <summary>
        /// Delays showing the close-connection link until remote playback has run for two seconds.
        /// </summary>
        private Timer showDisconnectTimer;
        /// <summary>
        /// Records whether audio is playing, so releasing the seek bar restarts the progress timer
        /// only for running playback. Pressing the bar stops the timer but leaves this flag alone.
        /// </summary>
        private bool timerStarted;
        private LinkLabel manualLoginLinkLabel;
        /// <summary>
        /// One-shot timer that ends the process once the form has stayed hidden for
        /// BackgroundWaitTimeout seconds.
        /// </summary>
        private System.Timers.Timer dieTimer;
        /// <summary>
        /// One-shot timer that repeats the MWI update UpdateMWIDelay seconds after the first one.
        /// </summary>
        private System.Timers.Timer cachedExchangeModeTimer;

		/// <summary>
		/// The last argument list, from the constructor or from a pop file. OnLoad replays the
		/// constructor's list once the controls exist.
		/// </summary>
		private string[] _args;
        private LoadingPanel loadingPanel;
        /// <summary>
        /// Owns uploading the file and driving playback on server-side devices. It also raises the
        /// progress, uploaded, started and stopped events that update the status bar.
        /// </summary>
        private RemotePlaybackManager remotePlaybackManager;

		#region Controls
           private PELMEDEX.Windows.Forms.Audio.PlayControl playControl;
			private System.Windows.Forms.MainMenu mainMenu;
			private System.Windows.Forms.MenuItem menuOpen;
			private System.Windows.Forms.MenuItem menuExit;
			private System.Windows.Forms.OpenFileDialog openFileDialog;
            private System.Windows.Forms.MenuItem menuOptions;
			private PELMEDEX.Windows.Forms.Audio.PlaybackLocation playbackLocation;
			private System.Windows.Forms.Timer playbackTimer;
            private System.Windows.Forms.MenuItem menuFile;
            private System.Windows.Forms.MenuItem menuTools;
            private System.Windows.Forms.MenuItem menuHelp;
            private System.Windows.Forms.MenuItem menuAbout;
            /// <summary>
            /// Device selector. Its Enabled flag doubles as a "nothing is playing" gate: Play
            /// disables it, the stop and failure paths re-enable it, and ChangeDevice and remote
            /// Play do nothing while it is disabled.
            /// </summary>
            private PlaybackInfo playbackDeviceInfo;
            private MenuItem menuClearMWI;
            private StatusStrip statusStrip;
            private ToolStripStatusLabel fileInfoPanel;
            private ToolStripStatusLabel audioInfoPanel;
            private ToolStripStatusLabel emptyPanel;
            private ToolStripStatusLabel serverInfoPanel;
            private MenuItem menuItem7;
            private MenuItem menuItemHelpTopics;
            /// <summary>
            /// Base help file name. GetHelpFile passes it through HelpUtils.GetLocalizedHelpFile,
            /// and the Help Topics item is disabled if that returns null or empty.
            /// </summary>
            private const string HELP_FILE = "InteractionVoicemailPlayer.chm";
            private MenuItem menuItemPELMEDEX;
            private MenuItem menuItemPELMEDEXHome;
            private MenuItem menuItemPELMEDEXSupport;
            private MenuItem menuItemPELMEDEXCommunity;
            private MenuItem menuItemPELMEDEXFeedback;
		#endregion
      
        #region Key Command Definitions
        /// <summary>
        /// Shortcut keys are loaded from localized resources once, when the class is first used.
        /// HandleKeyCommand compares the whole key value, modifiers included, against each one in
        /// the order declared here, so if two resolve to the same keys the earlier check wins.
        /// </summary>
        static private Keys m_ShortcutRewind = Localization.LoadKeys("SHORTCUT_REWIND");
        static private Keys m_ShortcutFastForward = Localization.LoadKeys("SHORTCUT_FAST_FORWARD");
        static private Keys m_ShortcutResetAudioToStart = Localization.LoadKeys("SHORTCUT_RESET_AUDIO_TO_START");
        static private Keys m_ShortcutChangeDeviceToTelephoneHandset = Localization.LoadKeys("SHORTCUT_CHANGE_DEVICE_TO_TELEPHONE_HANDSET");
        static private Keys m_ShortcutChangeDeviceToPCSpeakers = Localization.LoadKeys("SHORTCUT_CHANGE_DEVICE_TO_PC_SPEAKERS");
        static private Keys m_ShortcutChangeDeviceToRemoteTelephone = Localization.LoadKeys("SHORTCUT_CHANGE_DEVICE_TO_REMOTE_TELEPHONE");
        static private Keys m_ShortcutPlay = Localization.LoadKeys("SHORTCUT_PLAY");
        static private Keys m_ShortcutStop = Localization.LoadKeys("SHORTCUT_STOP");
        #endregion
        /// <summary>
        /// The constructor for the main form. Accepts command line arguments.
        /// </summary>
        /// <param name="args">The arguments that were passed on the command line.</param>
        public MainForm(string[] args)
        {
            // The session is created first and stored in a static field, so every part of the form
            // shares one instance, and creating a second MainForm would overwrite it.
            TheIceLibSession = new Session();

           try 
            {
                // A failure here is only traced and the form still opens. Local playback then
                // depends on whether AudioFactory.CreateAudio succeeds later.
                AudioFactory.InitAudioEngine();
            }
            catch (Exception ex) 
            {
                TraceTopics.VoicemailPlayer.exception(ex, "MainForm.ctor - call to InitDirectX() threw exception. Continue on...");
                // Continue anyway!
            }
            
            using (TraceTopics.VoicemailPlayer.scope("MainForm.ctor"))
            {
                try
                {
                    // If loading throws, the exception is swallowed and the rest of the
                    // constructor reads whatever ConfigurationManager.Settings holds at that
                    // point.
                    ConfigurationManager.LoadSettings();
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex, "Error loading settings in MainForm constructor! Ignoring...");
                }

                try
                {
                    // SetupLauncher always runs. The WAV association is made only when the setting
                    // asks for it and it is not already in place; in every other case, including
                    // an existing association, the application is just registered. Any failure is
                    // traced and does not stop startup.
                    Registry.SetupLauncher();
                    if (ConfigurationManager.Settings.AssociateWithWav 
                        && ! Registry.IsAssociatedWithWAV())
                    {
                        Registry.AssociateWAV();
                    }
                    else
                    {
                        Registry.RegisterApplication();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex, "Error performing registry actions in MainForm constructor, ignoring...");
                }

                // OnCurrentSettingChanged keeps TopMost in step with later changes to AlwaysOnTop.
                TopMost = ConfigurationManager.Settings.AlwaysOnTop;

                // Create a loading panel
                loadingPanel = new LoadingPanel();
                // Added before InitializeComponent adds the designer controls, so it sits at the
                // front of the z-order and covers them when visible. It stays hidden until
                // CreateAndInitAudio finds the default device missing.
                loadingPanel.Dock = DockStyle.Fill;
                loadingPanel.Visible = false;
                Controls.Add(loadingPanel);

                InitializeComponent();   

                try
                {
                    // Set the server info panel width 
                    string width;
                    // An optional localized width. A null or empty string keeps the designer
                    // width. A non-numeric value makes int.Parse throw, the empty catch swallows
                    // it, and the designer width stays.
                    width = Localization.LoadString("SERVER_INFO_PANEL_WIDTH");
                    if (width != null && width.Length > 0)
                    {
                        serverInfoPanel.Width = int.Parse(width);
                    }
                }
                catch { }

                // HACK: Make it impossible to resize since that breaks the layout!
                MaximumSize = Size;
                MinimumSize = Size;


                // Must run after InitializeComponent because it subscribes to events on the
                // controls that method creates.
                InitializeComponentEx();

                // Create all timers
                CreateTimers();

                // Create a filesystem watcher for popping the form.
                CreateFileSystemWatcher();

                // The arguments are only stored here; OnLoad passes them to Initialize once the
                // form loads.
                _audio = null;
                _args = args;

                // With _audio still null, this disables the seek bar and sets the play control's
                // enabled state from the device setting, so the form starts in the "no file"
                // state.
                OnAudioChanged();

                // Subscribe to settings change events
                ConfigurationManager.Settings.SettingChanged += OnCurrentSettingChanged;

                // Subscribe to state changed events from the session
                SessionManager.Instance.Session.ConnectionStateChanged += OnSessionConnectionStateChanged;
                
                // Initial enabled state only; OnSessionConnectionStateChangedAction updates it on
                // every connection change.
                menuClearMWI.Enabled = SessionManager.Instance.Session.ConnectionState == ConnectionState.Up;

                // Swap out the help file if necessary
                string helpFile = GetHelpFile();
                // If no localized help file resolves, the Help Topics item is disabled. ShowHelp
                // checks the same condition again before opening anything.
                if (helpFile == null || helpFile.Length == 0)
                {
                    menuItemHelpTopics.Enabled = false;
                }

                // The manager may raise these events on other threads. Each handler reaches the
                // controls only through SetAudioInfo or an *Action method, and both marshal to the
                // UI thread.
                remotePlaybackManager = new RemotePlaybackManager();
                remotePlaybackManager.UploadProgressChanged += OnUploadProgressChanged;
                remotePlaybackManager.Uploaded += OnFileUploaded;
                remotePlaybackManager.PlaybackStarted += OnRemotePlaybackStarted;
                remotePlaybackManager.PlaybackStopped += OnRemotePlaybackStopped;

                // Connect to the server
                Thread thread = new Thread(AttemptConnect);
                // Connecting starts on a new thread so the constructor returns without waiting.
                // The outcome arrives in OnConnectComplete, which re-posts itself to the UI
                // thread.
                thread.Start();
            }
        }

        /// <summary>
        /// Restores the saved volume and speed into the play control before Initialize opens any
        /// file. OnAudioChanged then copies those values onto the new audio object. Afterwards the
        /// window is placed on the remembered monitor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            playControl.Volume = ConfigurationManager.Settings.PlaybackVolume;

            // The stored speed uses the same -50/0/50/100 offsets that OnAudioChanged writes to
            // _audio.Frequency. Any other value falls back to Normal: a stored 50 becomes Faster,
            // while a stored 25 becomes Normal.
            switch (ConfigurationManager.Settings.PlaybackSpeed)
            {
                case -50:
                    playControl.Speed = SpeedLevel.Slower;
                    break;
                case 0:
                    playControl.Speed = SpeedLevel.Normal;
                    break;
                case 50:
                    playControl.Speed = SpeedLevel.Faster;
                    break;
                case 100:
                    playControl.Speed = SpeedLevel.Fasterer;
                    break;
                default:
                    playControl.Speed = SpeedLevel.Normal;
                    break;
            }

            // Handles the constructor's arguments now that all controls exist. A file opened here
            // may show the loading panel or schedule auto-play.
            Initialize(_args);

            // Set the position of the form
            StartPosition = FormStartPosition.Manual;
            // DisplayCentered centres the form on the monitor stored by SaveDeviceScreenName when
            // more than one monitor is attached, and on the current screen otherwise.
            DisplayCentered();
        }

        /// <summary>
        /// Visibility drives the process lifetime. Showing the form disarms dieTimer. Hiding it
        /// either exits at once, when a shutdown is under way or SessionManager requires a restart,
        /// or arms dieTimer for BackgroundWaitTimeout seconds.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnVisibleChanged"))
            {

                // If we're being shown, we don't want to die, so we pause the timer
                if (Visible)
                {
                    dieTimer.Enabled = false;
                    TraceTopics.VoicemailPlayer.note("Application visible, stopping timer that will kill the application");
                }
                else
                {
                    // If the session is null or we've received a WM_QUERYENDSESSION, don't hide, exit
                    if (_shuttingDown || SessionManager.Instance.RestartRequired)
                    {
                        TraceTopics.VoicemailPlayer.note("Application hidden, system shutdown in progress, exiting.");
                        // The screen name is saved before Dispose because SaveDeviceScreenName
                        // returns early on a disposed form. ExitApplication then persists the
                        // settings and calls Application.Exit.
                        SaveDeviceScreenName();
                        Dispose(true);
                        ExitApplication();
                    }
                    else
                    {
                        // Start the die timer, so that we'll die if timer expires while we're hidden
                        dieTimer.Interval = Convert.ToDouble(ConfigurationManager.Settings.BackgroundWaitTimeout * 1000);
                        dieTimer.Enabled = true;
                        TraceTopics.VoicemailPlayer.note("Application hidden, starting timer to kill the application after {} seconds",
                                                         ConfigurationManager.Settings.BackgroundWaitTimeout);
                    }
                }
            }
        }

        /// <summary>
        /// OnClosing handler, if we are not being shutdown, hide, if we are, force the closing.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // A normal close, from the Exit menu or the close box, saves the screen, remote number
            // and settings, then is cancelled and turned into a hide. ClearAudio runs first, which
            // stops playback and deletes a -delete file. The close only goes through once
            // _shuttingDown is set.
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnClosing"))
            {
                if (!_shuttingDown)
                {
                    SaveDeviceScreenName();
                    TraceTopics.VoicemailPlayer.note("Not shutting down, cancelling event, clearing audio, hiding form, and saving settings");
                    // The number typed in the device selector becomes both the default and the
                    // current remote number, so it is offered again the next time the window
                    // opens.
                    ConfigurationManager.Settings.DefaultRemoteNumber = playbackDeviceInfo.RemoteNumber;
                    ConfigurationManager.Settings.RemoteNumber = playbackDeviceInfo.RemoteNumber;
                    ConfigurationManager.SaveSettings();
                    e.Cancel = true;
                    ClearAudio();
                    // Hiding raises OnVisibleChanged, which arms dieTimer unless a shutdown is in
                    // progress.
                    Hide();
                }
                // Runs on both the hide and the shutdown paths. Users for whom IsMICUser is false
                // have their interactions cleared here. The others keep them until
                // ExitApplication, which uses the flag stored here.
                _isMicUser = IsMICUser();
                if (!_isMicUser)
                {
                    TraceTopics.VoicemailPlayer.verbose("Clearing interactions since user pressed exit");
                    remotePlaybackManager.ClearInteractions();
                }
            }
        }

        /// <summary>
        /// Clean-up logic. 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // File watching is switched off first so no pop event reaches a form that is being
                // torn down.
                fileSystemWatcher.EnableRaisingEvents = false;
                fileSystemWatcher.Created -= OnFileTouched;
  
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }
        /// <summary>
        /// Hides loading panel if the default device couldn't be brought online within the allotted time.
        /// </summary>
        private void OnDeviceDetectTimerTick(object sender, EventArgs e)
        {
            // Gives up waiting for the default device. The loading panel is hidden and
            // _waitingForDeviceAvailability is cleared, so if the device appears later it is
            // selected but auto-play does not start.
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnDeviceDetectTimerTick"))
            {
                // stop the timer
                detectDeviceTimer.Enabled = false;
                detectDeviceTimer.Stop();

                TraceTopics.VoicemailPlayer.verbose("The default device was not made available within the timeout window, hiding \"Loading\" panel.");
                loadingPanel.Visible = false;
                _waitingForDeviceAvailability = false;
            }
        }

        private void OnShowDisconnectTimerTick(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnShowDisconnectTimerTick"))
            {
                // Disabled on its first tick, so the timer acts as a one-shot delay each time
                // OnRemotePlaybackStartedAction enables it.
                showDisconnectTimer.Enabled = false;
            
                _showDisconnectLink = true;

                // The link only matters for server-side devices. With PC speakers it stays hidden
                // even though _showDisconnectLink is now true, and OnCurrentSettingChanged shows
                // it if the device later switches.
                if (ConfigurationManager.Settings.PlaybackDevice != PlaybackDevice.PCSpeakers)
                {
                    playControl.CloseConnectionLinkVisible = true;
                }
                else
                {
                    playControl.CloseConnectionLinkVisible = false;
                }
            }
        }

        /// <summary>
        /// Intervals are read from settings once here; OnVisibleChanged resets dieTimer's interval
        /// again. Both System.Timers timers are one-shot (AutoReset false) and raise Elapsed on the
        /// UI thread through SynchronizingObject. LoadingMaxDisplayTime 10 gives a 10000 ms device
        /// wait.
        /// </summary>
        private void CreateTimers()
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.CreateTimers"))
            {
                // Create the die timer
                TraceTopics.VoicemailPlayer.verbose("Creating dieTimer");
                dieTimer = new System.Timers.Timer();
                dieTimer.AutoReset = false;
                dieTimer.Elapsed += KillApplicationTimer;
                dieTimer.SynchronizingObject = this;
                dieTimer.Interval = Convert.ToDouble(ConfigurationManager.Settings.BackgroundWaitTimeout * 1000);
                dieTimer.Enabled = false;

                // Create the exchange mode timer
                TraceTopics.VoicemailPlayer.note("Creating cachedExchangeModeTimer");
                cachedExchangeModeTimer = new System.Timers.Timer();
                cachedExchangeModeTimer.AutoReset = false;
                cachedExchangeModeTimer.Elapsed += CachedExchangeModeUpdateMWI;
                cachedExchangeModeTimer.SynchronizingObject = this;
                cachedExchangeModeTimer.Interval = Convert.ToDouble(ConfigurationManager.Settings.UpdateMWIDelay * 1000);
                cachedExchangeModeTimer.Enabled = false;

                // Create the detectDevice timer
                TraceTopics.VoicemailPlayer.note("Creating detectDeviceTimer");
                detectDeviceTimer = new System.Windows.Forms.Timer();
                detectDeviceTimer.Enabled = false;
                detectDeviceTimer.Interval = ConfigurationManager.Settings.LoadingMaxDisplayTime * 1000;
                detectDeviceTimer.Tick+=OnDeviceDetectTimerTick;

                // Create the showDisconnectTimer
                TraceTopics.VoicemailPlayer.note("Creating showDisconnectTimer");
                showDisconnectTimer = new System.Windows.Forms.Timer();
                showDisconnectTimer.Enabled = false;
                // Fixed two-second delay before the close-connection link may appear after remote
                // playback starts.
                showDisconnectTimer.Interval = 2000;
                showDisconnectTimer.Tick += OnShowDisconnectTimerTick;
            }
        }

        /// <summary>
        /// Exits only if the form is still hidden or a shutdown is under way. If the form was shown
        /// again between arming and firing, the tick is traced as an error and ignored.
        /// </summary>
        private void KillApplicationTimer(Object sender, ElapsedEventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.KillApplicationTimer"))
            {
                // We don't want to restart, so turn off the timer
                dieTimer.Enabled = false;

                // If we aren't visible, exit the application
                if (!Visible || _shuttingDown)
                {
                    SaveDeviceScreenName();
                    TraceTopics.VoicemailPlayer.note("Form is not visible ({}) or shutting down ({}), exiting the application", !Visible, _shuttingDown);
                    Dispose(true);
                    ExitApplication();
                }
                else
                {
                    TraceTopics.VoicemailPlayer.error("dieTimer elapsed, but application is visible and the system is not shutting down. dieTimer cancelled, and not exiting application");
                }
            }
        }

        /// <summary>
        /// The delayed second MWI update. It is skipped if ControlMWI has been turned off or the
        /// connection dropped since the first update.
        /// </summary>
        private void CachedExchangeModeUpdateMWI(Object sender, ElapsedEventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.CachedExchangeModeUpdateMWI"))
            {
                cachedExchangeModeTimer.Enabled = false;
                if (ConfigurationManager.Settings.ControlMWI
                  && SessionManager.Instance.Session.ConnectionState == ConnectionState.Up)
                {
                    // -1 means use the actual number of messages
                    UpdateMWI(-1);
                }
            }
        }


        /// <summary>
        /// Creates the file system watcher, which is used to pop the form.
        /// </summary>
        private void CreateFileSystemWatcher() 
        {
            // Pop requests arrive as changes to a Voicemail.pop file in PopFilePath. The directory
            // is created first because FileSystemWatcher's constructor rejects a path that does
            // not exist. Subdirectories are not watched, and any setup failure is only traced.
            using (TraceTopics.VoicemailPlayer.scope("MainForm.CreateFileSystemWatcher"))
            {
                // Create the file watcher for popping the form
                try
                {
                    if (!Directory.Exists(VoicemailApplication.PopFilePath))
                    {
                        Directory.CreateDirectory(VoicemailApplication.PopFilePath);
                    }

                    fileSystemWatcher = new System.IO.FileSystemWatcher(VoicemailApplication.PopFilePath, "*.pop");
                    fileSystemWatcher.IncludeSubdirectories = false;
                    // Size and LastWrite are included so rewriting the pop file raises Changed,
                    // the only event this watcher handles.
                    fileSystemWatcher.NotifyFilter = NotifyFilters.FileName
                                              | NotifyFilters.DirectoryName
                                              | NotifyFilters.Attributes
                                              | NotifyFilters.Size
                                              | NotifyFilters.LastWrite;

                    // Attach event handlers
                    fileSystemWatcher.Changed += OnFileTouched;

                    // Start monitoring the filesystem
                    fileSystemWatcher.EnableRaisingEvents = true;
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                }
            }
        }

        /// <summary>
        /// Runs on a watcher thread. For a Changed event on Voicemail.pop (name compared
        /// case-insensitively) it reads one argument per line, skipping empty lines. It then brings
        /// the form forward and passes the list to Initialize, which marshals to the UI thread.
        /// ClearPopFile runs after every event, matching or not.
        /// </summary>
        private void OnFileTouched(object sender, FileSystemEventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnFileTouched"))
            {
                try
                {
                    if ((e.ChangeType == WatcherChangeTypes.Changed) &&
                        (string.Compare(e.Name, "Voicemail.pop", true, CultureInfo.InvariantCulture) == 0))
                    {
                        TraceTopics.VoicemailPlayer.always("Popping Voicemail Player");

                        // Read in the arguments from the pop file
                        ArrayList argList = new ArrayList();
                        // A read error is only traced. Any lines read before the failure are still
                        // used as arguments.
                        StreamReader reader = null;
                        try
                        {
                            reader = File.OpenText(e.FullPath);
                            string argument = reader.ReadLine();
                            while (argument != null)
                            {
                                if (argument.Length > 0)
                                {
                                    argList.Add(argument);
                                }
                                argument = reader.ReadLine();
                            }
                        }
                        catch (Exception ex) 
                        {
                            TraceTopics.VoicemailPlayer.exception(ex, "Error while reading pop file");
                        } 
                        finally 
                        {
                            if (reader != null) 
                            {
                                // Closed in finally so the file is released before ClearPopFile
                                // touches it, even after a read error.
                                reader.Close();
                            }
                        }

                        // Bring to top the application
                        Pop();

                        // Replaces _args completely. Lines "msg.wav", "" and "-delete" give a
                        // two-element array, because the empty line was skipped while reading.
                        _args = argList.ToArray(typeof(string)) as string[];
                        TraceTopics.VoicemailPlayer.note("Initializing with arguments{}{}", Environment.NewLine, _args);
                        // CreateAndInitAudio, reached through Initialize, clears the previous file
                        // first. That file is deleted only if its own -delete flag was set.
                        Initialize(_args);
                    }

                    // Clear the pop file
                    VoicemailApplication.ClearPopFile();
                } 
                catch (Exception ex) 
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                }
            }
        }

        /// <summary>
        /// Brings the form to the foreground, marshalling onto the UI thread if necessary.
        /// </summary>
        private void Pop()
        {
            // Re-queues itself on the UI thread when called from the watcher thread, then returns
            // at once.
            if (InvokeRequired)
            {
                TraceTopics.VoicemailPlayer.verbose("MainForm.Pop invoke required");
                MethodInvoker del = new MethodInvoker(Pop);
                this.BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.Pop"))
            {
                try
                {
                    // Despite their names, both values are thread ids. When this thread does not
                    // own the foreground window, its input is attached to the foreground thread so
                    // BringWindowToTop can take effect, and detached again once the form is shown.
                    uint hForegroundWindow = Win32.GetWindowThreadProcessId(Win32.GetForegroundWindow(), IntPtr.Zero);
                    uint hCurrentWindow = Win32.GetCurrentThreadId();

                    // If the current thread is not the current focus...
                    if (hForegroundWindow != hCurrentWindow)
                    {
                        TraceTopics.VoicemailPlayer.note("MainForm.Pop form is not active, showing");
                        Win32.AttachThreadInput(hForegroundWindow, hCurrentWindow, true);

                        Win32.BringWindowToTop(Handle);

                        // A minimized form is made visible and restored to Normal before being
                        // recentred, so it does not stay minimized after the pop.
                        if(WindowState == FormWindowState.Minimized)
                        {
                            if(! Visible)
                            {
                                // If form is minimized but not hidden setting WindowState directly will
                                // restore the form but have no effect on the form.Visible property
                                Visible= true;
                            }
                            WindowState = FormWindowState.Normal;
                        }

                        // The form is recentred on the remembered monitor every time it pops, not
                        // only at startup.
                        DisplayCentered();
                        Show();
                        Win32.AttachThreadInput(hForegroundWindow, hCurrentWindow, false);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex, "Exception received while popping voicemail player, attempt the bare minimum to pop, Show() and Activate()");
                    // Fallback when the thread-attach sequence throws: a plain Show and Activate.
                    Show();
                    Activate();
                }
            }
        }

        /// <summary>
        /// With more than one monitor and a remembered device name, the form is centred on that
        /// monitor's working area. With one monitor, no match, or an exception, the remembered name
        /// is cleared and CenterToScreen is used.
        /// </summary>
        private void DisplayCentered()
        {
            try
            {
                if (Screen.AllScreens.Length > 1 && ConfigurationManager.Settings.CurrentScreenDeviceName.Length > 0)
                {

                    Screen screen = null;
                    foreach (Screen s in Screen.AllScreens) 
                    {
                        string name = "";
                        // Device names are cut at the first NUL character so they compare equal to
                        // the value SaveDeviceScreenName stored, which is trimmed the same way.
                        int index = s.DeviceName.IndexOf('\0');
                        if (index == -1)
                        {
                            name = s.DeviceName;
                        }
                        else
                        {
                            name = s.DeviceName.Substring(0, index);
                        }
                        if (ConfigurationManager.Settings.CurrentScreenDeviceName == name)
                        {
                            screen = s;
                            break;
                        }
                    }

                    if (screen != null)
                    {
                        // Centres within the working area's size: a working width of 1920 and a
                        // form width of 400 give Left 760. For a non-primary screen the Bounds
                        // offset is then added, so a monitor at X=1920 moves Left to 2680.
                        Left = (screen.WorkingArea.Width / 2) - (Width / 2);
                        Top = (screen.WorkingArea.Height / 2) - (Height / 2);
                        if (!screen.Primary)
                        {
                            Left = Left + screen.Bounds.X;
                            Top = Top + screen.Bounds.Y;
                        }
                    }
                    else
                    {
                        ConfigurationManager.Settings.CurrentScreenDeviceName = "";
                        CenterToScreen();
                    }
                }
                else
                {
                    ConfigurationManager.Settings.CurrentScreenDeviceName = "";
                    CenterToScreen();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.VoicemailPlayer.exception(ex, "DisplayCentered - Exception thrown trying to center voicemail player in the last known screen");
                ConfigurationManager.Settings.CurrentScreenDeviceName = "";
                CenterToScreen();
            }
        }

        /// <summary>
        /// Records the monitor holding most of the form (Screen.FromControl), NUL-trimmed the way
        /// DisplayCentered expects. It returns early on a disposed form, which is why callers run
        /// it before Dispose(true). Only the in-memory setting changes; SaveSettings in OnClosing
        /// or ExitApplication writes it to disk.
        /// </summary>
        public void SaveDeviceScreenName()
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.SaveDeviceScreenName"))
            {
                try
                {

                    if (this == null || this.IsDisposed)
                    {
                        return;
                    }
                    Screen s = Screen.FromControl(this);
                    if (s != null)
                    {
                        int index = s.DeviceName.IndexOf('\0');
                        if (index == -1)
                        {
                            ConfigurationManager.Settings.CurrentScreenDeviceName = s.DeviceName;
                        }
                        else
                        {
                            ConfigurationManager.Settings.CurrentScreenDeviceName = s.DeviceName.Substring(0, index);
                        }
                    }
                    else
                    {
                        // An empty name makes DisplayCentered fall back to CenterToScreen on the
                        // next show.
                        ConfigurationManager.Settings.CurrentScreenDeviceName = "";
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex, "SaveDeviceScreenName - Exception thrown");
                    ConfigurationManager.Settings.CurrentScreenDeviceName = "";
                }
            }
        }

        /// <summary>
        /// Wires the control events not wired in InitializeComponent and builds the manual-login
        /// link used by the server status panel.
        /// </summary>
        private void InitializeComponentEx()
        {
            // Have to initialize to zero, so that the ValueChanged event doesn't get fired below.
            playbackLocation.Value = 0;

			#region Control Event Handling
                // Subscribed only after the Value reset above, so setting the bar to zero here
                // does not seek anything.
                playbackLocation.ValueChanged += OnPlaybackLocationChanged;
                playbackLocation.MouseDown += OnPlaybackLocationMouseDown;
                playbackLocation.MouseUp += OnPlaybackLocationMouseUp;

                playControl.Play += OnPlayControlPlay;
                playControl.Stop += OnPlayControlStop;
                playControl.Rewind += OnPlayControlRewind;
                playControl.FastForward += OnPlayControlFastForward;
                playControl.VolumeChanged += OnPlayControlVolumeChanged;
                playControl.SpeedChanged += OnPlayControlSpeedChanged;
                playControl.CloseConnectionsClicked += OnPlayControlCloseConnectionClick;

                // Not added to the form. SetServerInfo uses its Text as the server panel text and
                // turns the panel into a link whenever this label is passed in.
                manualLoginLinkLabel = new LinkLabel();
                manualLoginLinkLabel.Text = Localization.LoadString("LOGIN_FAILED_STATUS");
                manualLoginLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
                manualLoginLinkLabel.LinkClicked += OnManualLogin;

                // Lets a default device that arrives late end the loading wait and start
                // auto-play.
                playbackDeviceInfo.AvailablePlaybackDevicesChanged += OnAvailablePlaybackDevicesChanged;

            #endregion
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.playControl = new PELMEDEX.Windows.Forms.Audio.PlayControl();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.menuFile = new System.Windows.Forms.MenuItem();
            this.menuOpen = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.menuTools = new System.Windows.Forms.MenuItem();
            this.menuClearMWI = new System.Windows.Forms.MenuItem();
            this.menuOptions = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.menuItemHelpTopics = new System.Windows.Forms.MenuItem();
            this.menuItemPELMEDEX = new System.Windows.Forms.MenuItem();
            this.menuItemPELMEDEXHome = new System.Windows.Forms.MenuItem();
            this.menuItemPELMEDEXSupport = new System.Windows.Forms.MenuItem();
            this.menuItemPELMEDEXCommunity = new System.Windows.Forms.MenuItem();
            this.menuItemPELMEDEXFeedback = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.playbackLocation = new PELMEDEX.Windows.Forms.Audio.PlaybackLocation();
            this.playbackTimer = new System.Windows.Forms.Timer(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.fileInfoPanel = new System.Windows.Forms.ToolStripStatusLabel();
            this.audioInfoPanel = new System.Windows.Forms.ToolStripStatusLabel();
            this.emptyPanel = new System.Windows.Forms.ToolStripStatusLabel();
            this.serverInfoPanel = new System.Windows.Forms.ToolStripStatusLabel();
            this.playbackDeviceInfo = new PELMEDEX.Voicemail.Player.PlaybackInfo();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // playControl
            // 
            resources.ApplyResources(this.playControl, "playControl");
            this.playControl.CloseConnectionLinkVisible = false;
            this.playControl.Mute = false;
            this.playControl.Name = "playControl";
            this.playControl.PlayControlMode = PELMEDEX.Windows.Forms.Audio.PlayControlMode.Playback;
            this.playControl.Speed = PELMEDEX.Windows.Forms.Audio.SpeedLevel.Normal;
            this.playControl.Volume = 100;
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuTools,
            this.menuHelp});
            // 
            // menuFile
            // 
            this.menuFile.Index = 0;
            this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuOpen,
            this.menuExit});
            resources.ApplyResources(this.menuFile, "menuFile");
            // 
            // menuOpen
            // 
            this.menuOpen.Index = 0;
            resources.ApplyResources(this.menuOpen, "menuOpen");
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuExit
            // 
            this.menuExit.Index = 1;
            resources.ApplyResources(this.menuExit, "menuExit");
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuTools
            // 
            this.menuTools.Index = 1;
            this.menuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuClearMWI,
            this.menuOptions});
            resources.ApplyResources(this.menuTools, "menuTools");
            // 
            // menuClearMWI
            // 
            this.menuClearMWI.Index = 0;
            resources.ApplyResources(this.menuClearMWI, "menuClearMWI");
            this.menuClearMWI.Click += new System.EventHandler(this.menuClearMWI_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.Index = 1;
            resources.ApplyResources(this.menuOptions, "menuOptions");
            this.menuOptions.Click += new System.EventHandler(this.menuOptions_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Index = 2;
            this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemHelpTopics,
            this.menuItemPELMEDEX,
            this.menuItem7,
            this.menuAbout});
            resources.ApplyResources(this.menuHelp, "menuHelp");
            // 
            // menuItemHelpTopics
            // 
            this.menuItemHelpTopics.Index = 0;
            resources.ApplyResources(this.menuItemHelpTopics, "menuItemHelpTopics");
            this.menuItemHelpTopics.Click += new System.EventHandler(this.menuItemHelpTopics_Click);
            // 
            // menuItemPELMEDEX
            // 
            this.menuItemPELMEDEX.Index = 1;
            this.menuItemPELMEDEX.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemPELMEDEXHome,
            this.menuItemPELMEDEXSupport,
            this.menuItemPELMEDEXCommunity,
            this.menuItemPELMEDEXFeedback});
            resources.ApplyResources(this.menuItemPELMEDEX, "menuItemPELMEDEX");
            // 
            // menuItemPELMEDEXHome
            // 
            this.menuItemPELMEDEXHome.Index = 0;
            resources.ApplyResources(this.menuItemPELMEDEXHome, "menuItemPELMEDEXHome");
            this.menuItemPELMEDEXHome.Click += new System.EventHandler(this.menuItemPELMEDEXHome_Click);
            // 
            // menuItemPELMEDEXSupport
            // 
            this.menuItemPELMEDEXSupport.Index = 1;
            resources.ApplyResources(this.menuItemPELMEDEXSupport, "menuItemPELMEDEXSupport");
            this.menuItemPELMEDEXSupport.Click += new System.EventHandler(this.menuItemPELMEDEXSupport_Click);
            // 
            // menuItemPELMEDEXCommunity
            // 
            this.menuItemPELMEDEXCommunity.Index = 2;
            resources.ApplyResources(this.menuItemPELMEDEXCommunity, "menuItemPELMEDEXCommunity");
            this.menuItemPELMEDEXCommunity.Click += new System.EventHandler(this.menuItemPELMEDEXCommunity_Click);
            // 
            // menuItemPELMEDEXFeedback
            // 
            this.menuItemPELMEDEXFeedback.Index = 3;
            resources.ApplyResources(this.menuItemPELMEDEXFeedback, "menuItemPELMEDEXFeedback");
            this.menuItemPELMEDEXFeedback.Click += new System.EventHandler(this.menuItemPELMEDEXFeedback_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 2;
            resources.ApplyResources(this.menuItem7, "menuItem7");
            // 
            // menuAbout
            // 
            this.menuAbout.Index = 3;
            resources.ApplyResources(this.menuAbout, "menuAbout");
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "wav";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // playbackLocation
            // 
            resources.ApplyResources(this.playbackLocation, "playbackLocation");
            this.playbackLocation.BorderColor = System.Drawing.Color.DarkGray;
            this.playbackLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.playbackLocation.EndColor = System.Drawing.SystemColors.Control;
            this.playbackLocation.GradientDirection = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.playbackLocation.Maximum = ((long)(100));
            this.playbackLocation.Minimum = ((long)(0));
            this.playbackLocation.Name = "playbackLocation";
            this.playbackLocation.ShowBorder = true;
            this.playbackLocation.StartColor = System.Drawing.SystemColors.ControlDark;
            this.playbackLocation.Value = ((long)(0));
            // 
            // playbackTimer
            // 
            this.playbackTimer.Tick += new System.EventHandler(this.playbackTimer_Tick);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileInfoPanel,
            this.audioInfoPanel,
            this.emptyPanel,
            this.serverInfoPanel});
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.SizingGrip = false;
            // 
            // fileInfoPanel
            // 
            this.fileInfoPanel.Name = "fileInfoPanel";
            this.fileInfoPanel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            resources.ApplyResources(this.fileInfoPanel, "fileInfoPanel");
            // 
            // audioInfoPanel
            // 
            this.audioInfoPanel.Name = "audioInfoPanel";
            this.audioInfoPanel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            resources.ApplyResources(this.audioInfoPanel, "audioInfoPanel");
            // 
            // emptyPanel
            // 
            this.emptyPanel.Name = "emptyPanel";
            this.emptyPanel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            resources.ApplyResources(this.emptyPanel, "emptyPanel");
            this.emptyPanel.Spring = true;
            // 
            // serverInfoPanel
            // 
            resources.ApplyResources(this.serverInfoPanel, "serverInfoPanel");
            this.serverInfoPanel.Name = "serverInfoPanel";
            this.serverInfoPanel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.serverInfoPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.serverInfoPanel1_MouseDown);
            this.serverInfoPanel.Click += new System.EventHandler(this.serverInfoPanel1_Click);
            // 
            // playbackDeviceInfo
            // 
            resources.ApplyResources(this.playbackDeviceInfo, "playbackDeviceInfo");
            this.playbackDeviceInfo.Name = "playbackDeviceInfo";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.playbackDeviceInfo);
            this.Controls.Add(this.playbackLocation);
            this.Controls.Add(this.playControl);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.Name = "MainForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
            // Set the current thread name
            Thread.CurrentThread.Name = "UI";

            // Set the UI culture on the current thread
            Thread.CurrentThread.CurrentUICulture = Localization.UICulture;

            // Registered before any form exists. The handler reaches the form through the static
            // PrimeForm to clear audio on exit.
            Application.ApplicationExit += Application_ApplicationExit;

            using (VisualStyleContext.Create())
            {
                // Only the first instance creates the form. A later launch calls
                // PopRunningApplication, and then Main returns.
                if (VoicemailApplication.IsFirstInstance())
                {
                    // PrimeForm is the main window for the application
                    PrimeForm = new MainForm(args);      
                    // PrimeForm is assigned before Run so static code such as
                    // Application_ApplicationExit can reach this instance.
                    VoicemailApplication.Run(PrimeForm);
                }
                else
                {
                    VoicemailApplication.PopRunningApplication();
                }
            }
		}

		private void menuExit_Click(object sender, EventArgs e)
		{
            using (TraceTopics.VoicemailPlayer.scope("MainForm.menuExit_Click"))
            {
                TraceTopics.VoicemailPlayer.always("Closing the application by user request");
                // Close goes through OnClosing, which normally cancels and hides. Exit therefore
                // hides the window, and dieTimer ends the process later.
                Close();
            }
		}

        private void menuOpen_Click(object sender, System.EventArgs e)
        {
            // show the open file dialog
            if(openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Passing false means a missing default device does not show the loading panel.
                // The old file is cleared under its own delete flag before the flag is reset below
                // for the new file.
                CreateAndInitAudio(openFileDialog.FileName, false);
                // A file chosen by the user is never deleted when cleared
                _deleteWhenCleared = false;
            }
        }
        
		/// <summary>
		/// Brings the controls in line with _audio. The seek bar is enabled only with an open audio
		/// object. For server-side devices Play needs only the file on disk; for PC speakers it
		/// needs _audio. The current speed and volume are then pushed onto _audio, so a new audio
		/// object starts with the user's last choices.
		/// </summary>
		private void OnAudioChanged()
		{
            if(InvokeRequired)
            {
                TraceTopics.VoicemailPlayer.verbose("Mainform.OnAudioChanged - Invoke Required");
                MethodInvoker del = new MethodInvoker(OnAudioChanged);
                BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnAudioChanged"))
            {
                playbackLocation.Enabled = (_audio != null);
                if (ConfigurationManager.Settings.PlaybackDevice != PlaybackDevice.PCSpeakers)
                {
                    playControl.Enabled = File.Exists(_currentAudioFile);
                }
                else
                {
                    playControl.Enabled = (_audio != null);
                    if (_audio != null)
                    {
                        UpdatePositionDuration();
                    }
                }
                TraceTopics.VoicemailPlayer.verbose("PlaybackDevice={}, PlayControl.Enabled={}", ConfigurationManager.Settings.PlaybackDevice.ToString(), playControl.Enabled);

                if(_audio != null)
                {
                    try
                    {
                        // Speed levels map to frequency offsets: Slower -50, Normal 0, Faster 50,
                        // Fasterer 100. These are the same values OnLoad reads back from
                        // PlaybackSpeed.
                        switch(playControl.Speed)
                        {
                            case SpeedLevel.Normal:
                                _audio.Frequency = 0;
                                break;
                            case SpeedLevel.Slower:
                                _audio.Frequency = -50;
                                break;
                            case SpeedLevel.Faster:
                                _audio.Frequency = 50;
                                break;
                            case SpeedLevel.Fasterer:
                                _audio.Frequency = 100;
                                break;
                        }

                        _audio.Volume = playControl.Volume;
                    }
                    catch(ObjectDisposedException ex)
                    {
                        // An audio object that has already been disposed raises this. It is
                        // traced, and the enabled states set above stay as they are.
                        TraceTopics.VoicemailPlayer.warning("ObjectDisposedException thrown, ignoring: {}", ex.Message);
                        // Ignore
                    }
                }
            }
		}

		/// <summary>
		/// Reads an argument list. -delete or -d (any case) flags the file for deletion,
		/// -startAtMousePos moves the form to the cursor, and any existing path is opened and
		/// triggers an MWI update. If several paths are given, each replaces the previous one and
		/// the last stays open.
		/// </summary>
		private void Initialize(string[] args)
		{
			// Reached off the UI thread from OnFileTouched. The call is posted and this invocation
			// does nothing more.
			if(InvokeRequired)
			{
				InitializeDelegate del = new InitializeDelegate(Initialize);
				BeginInvoke(del, new object[] { args });
			}
			else
			{
                using (TraceTopics.VoicemailPlayer.scope("MainForm.Initialize"))
                {
                    // Check for arguments
                    if (args != null && args.Length > 0)
                    {
                        bool filePassed = false;
                        bool delete = false;
                        foreach (string arg in args)
                        {
                            if (string.Compare("-delete", arg, true, CultureInfo.InvariantCulture) == 0 ||
                                string.Compare("-d", arg, true, CultureInfo.InvariantCulture) == 0)
                            {
                                TraceTopics.VoicemailPlayer.verbose("Detected \"delete file\" argument: {}", arg);
                                delete = true;
                            }
                            else if (string.Compare("-startAtMousePos", arg, true, CultureInfo.InvariantCulture) == 0)
                            {
                                TraceTopics.VoicemailPlayer.verbose("Detected \"start at mouse position\" argument: {}", arg);
                                System.Drawing.Point p;
                                if (Win32.GetCursorPos(out p) == true)
                                {
                                    // Only applied when GetCursorPos succeeds; otherwise the
                                    // location is left unchanged.
                                    Location = p;
                                }
                            }
                            else if (File.Exists(arg))
                            {
                                TraceTopics.VoicemailPlayer.verbose("File exists, open: {}", arg);
                                CreateAndInitAudio(arg, true);
                                // Update the mailbox if necessary, and if we're connected to a meaningful environment
                                _initialMWIUpdateRequired = true;
                                // DoInitialMWIUpdate clears _initialMWIUpdateRequired only when
                                // the session is Up. Otherwise the flag stays set and
                                // OnSessionConnectionStateChangedAction retries on the next
                                // connection change.
                                DoInitialMWIUpdate();
                                filePassed = true;
                            }
                            else
                            {
                                TraceTopics.VoicemailPlayer.warning("Unrecognized command line parameter specified: {}", arg);
                            }
                        }
                        // Applied after the loop, so "-d" before or after the path has the same
                        // effect. A list without it resets the flag, so the file now open will not
                        // be deleted.
                        _deleteWhenCleared = delete;
                        if (!filePassed)
                        {
                            TraceTopics.VoicemailPlayer.note("Initialize called without specifying a file to open");
                        }
                    }
                    else {
                        TraceTopics.VoicemailPlayer.note("Initialize called without arguments");
                    }
                }
			}
		}

		/// <summary>
		/// Replaces the current file. It clears the old one, possibly deleting it, records the new
		/// path for local and remote playback, and tries to create a local audio object. It then
		/// shows the loading panel, schedules auto-play, or does neither, depending on whether the
		/// default device is available. A missing file only logs a warning, and the old audio is
		/// already cleared by then.
		/// </summary>
		private void CreateAndInitAudio(string filename, bool initialStartup)
		{
			try
			{
				// Cleanup old audio
				ClearAudio();

				// If the new file exists, open it
				if(File.Exists(filename))
				{
                    // The file panel shows only an icon; the full path is its tooltip.
                    UpdateStatusPanel(fileInfoPanel, "", filename, Icons.AudioDocument.ToBitmap());
					_currentAudioFile = filename;
                    remotePlaybackManager.CurrentFile = _currentAudioFile;
                    
                    // Create a new audio object
                    try
                    {
                        // If creation throws, _audio stays null because ClearAudio has just reset
                        // it. Local play is then disabled, but remote playback of the file still
                        // works since it only needs the file on disk.
                        _audio = AudioFactory.CreateAudio(this, _currentAudioFile);
                        TraceTopics.VoicemailPlayer.note("Audio created");
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex, "Error creating audio");
                    }

                    // Poke init audio
					OnAudioChanged();
 
					// Engine events drive the progress timer and the Play button state; ClearAudio
					// unhooks them again.
					if(_audio != null)
					{
						// Set up event handlers
						_audio.Starting += OnAudioStarting;
						_audio.Stopping += OnAudioStopping;
                        _audio.Pausing += OnAudioPausing;
					}

                    // True when the configured default device is among the devices currently
                    // available.
                    bool isCurrentDevice = false;
                    PlaybackDevice defaultDevice = ConfigurationManager.Settings.DefaultPlaybackDevice;
                    PlaybackDevice[] devices = playbackDeviceInfo.AvailablePlaybackDevices;
                    foreach (PlaybackDevice device in devices)
                    {
                        if (defaultDevice == device)
                        {
                            isCurrentDevice = true;
                            break;
                        }
                    }
                    // When the default device is available but another one is selected, the
                    // selection goes back to the default for each newly opened file.
                    if (isCurrentDevice && ConfigurationManager.Settings.PlaybackDevice != ConfigurationManager.Settings.DefaultPlaybackDevice)
                    {
                        TraceTopics.VoicemailPlayer.note("Current device not set to default device, resetting to default.");
                        ConfigurationManager.Settings.PlaybackDevice = ConfigurationManager.Settings.DefaultPlaybackDevice;
                    }

                    // Only files opened through Initialize show the loading panel when the default
                    // device is missing. detectDeviceTimer limits the wait, and
                    // OnAvailablePlaybackDevicesChangedAction ends it early if the device appears.
                    if (!isCurrentDevice && initialStartup == true)
                    {
                        TraceTopics.VoicemailPlayer.verbose("The default device is not available on initial startup, showing \"Loading\" panel.");
                        loadingPanel.Visible = true;
                        detectDeviceTimer.Enabled = true;
                        _waitingForDeviceAvailability = true;
                        detectDeviceTimer.Start();
                    }
                    else if (isCurrentDevice && ConfigurationManager.Settings.PlayAutomatically)
                    {
                        // Play the audio after a short delay
                        TraceTopics.VoicemailPlayer.verbose("The playback device is available, and PlayAutomatically is set, playing.");
                        // A one-shot 500 ms System.Timers timer with no SynchronizingObject, so it
                        // fires on a pool thread; OnPlayControlPlayAction marshals itself back to
                        // the UI thread.
                        System.Timers.Timer t = new System.Timers.Timer(500);
                        t.AutoReset = false;
                        t.Elapsed += OnAutoPlayTimerElapsed;
                        t.Start();
                    }
				}
				else
				{
					TraceTopics.VoicemailPlayer.warning("Specified filename does not exist: {}", filename);
				}

			}
			catch(Exception ex)
			{
                TraceTopics.VoicemailPlayer.exception(ex);
                // Reached only for exceptions outside the inner audio-creation try, such as one
                // from ClearAudio's callers or the device checks.
                LocalizedMessageBox.Show(Localization.LoadString("ERROR_LOADING_AUDIO"), Localization.LoadString("ERROR_CAPTION"), MessageBoxButtons.OK);
			}
        }

        private void OnAutoPlayTimerElapsed(Object sender, ElapsedEventArgs e)
        {
            // Same entry point as the Play button, so auto-play follows the local or remote route
            // that the current device requires.
            OnPlayControlPlayAction();
        }

        /// <summary>
        /// Cleanup _audio
        /// </summary>
        private void ClearAudio()
        {
            // Tears down the current file in a fixed order: stop playback, stop the progress
            // timer, unhook events, dispose, null _audio, refresh the controls. It then blanks the
            // audio panel, evicts the file from the remote cache and deletes it if flagged.
            // _currentAudioFile keeps its value afterwards.
            using (TraceTopics.VoicemailPlayer.scope("MainForm.ClearAudio"))
            {
                try
                {
                    if (_audio != null)
                    {
                        TraceTopics.VoicemailPlayer.verbose("Audio exists, stopping, unsubscribing for events, and disposing");
                        try
                        {
                            try
                            {
                                // Stop the audio (net/gateway/filestream related stuff has to be cleaned up
                                _audio.Stop();
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.VoicemailPlayer.exception(ex, "_audio.Stop() threw");
                                // Ignore
                            }

                            // StopTimer also refreshes the display once more while _audio is still
                            // set.
                            StopTimer();

                            // Handlers are detached before disposal so the disposed object no
                            // longer calls back into this form.
                            _audio.Starting -= OnAudioStarting;
                            _audio.Stopping -= OnAudioStopping;
                            _audio.Pausing -= OnAudioPausing;

                            // Close the audio
                            IDisposable disposable = _audio as IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                        }
                        catch (ObjectDisposedException ex)
                        {
                            TraceTopics.VoicemailPlayer.warning("ObjectDisposedException received while clearing audio, ignoring: {}", ex.Message);
                            // Ignore
                        }
                        finally
                        {
                            // We must always set _audio to null so that we will know that our file is no longer opened
                            _audio = null;
                        }

                        // Called after _audio is nulled so the controls show the closed state:
                        // seek bar disabled and Play enabled according to the device.
                        OnAudioChanged();
                    }

                    // #068 -- Force the location/position fields to clear
                    SetAudioInfo(string.Empty, string.Empty, null);

                    // The path is passed to the manager even when no local audio object existed,
                    // because remote playback can use the file without one.
                    remotePlaybackManager.ClearFileFromCache(_currentAudioFile);

                    // Delete if they should be deleted
                    if (_deleteWhenCleared && _currentAudioFile.Length > 0)
                    {
                        TraceTopics.VoicemailPlayer.note("Deleting existing file because the -delete argument was specified");
                        // An IOException from File.Delete lands in the IOException catch and is
                        // only traced, leaving the file on disk.
                        File.Delete(_currentAudioFile);
                    }
                    else
                    {
                        TraceTopics.VoicemailPlayer.note("Not deleting current file{}_currentAudioFile={}{}_deleteWhenCleared={}", 
                            Environment.NewLine, _currentAudioFile, Environment.NewLine, _deleteWhenCleared);
                    }
                }
                catch (IOException ex)
                {
                    // We are ok if we can't delete our temp file
                    TraceTopics.VoicemailPlayer.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                }
            }
        }

		/// <summary>
		/// Static, so it reaches the form through PrimeForm. It runs ClearAudio synchronously,
		/// using Invoke when off the UI thread, so playback stops and a -delete file is removed
		/// before the process ends.
		/// </summary>
		private static void Application_ApplicationExit(object sender, EventArgs e)
		{
            using (TraceTopics.VoicemailPlayer.scope("MainForm.Application_ApplicationExit"))
            {
                // Clear audio before exit
                if (PrimeForm != null)
                {
                    if (PrimeForm.InvokeRequired == false)
                    {
                        TraceTopics.VoicemailPlayer.note("Clearing audio before exit (invoke not required)");
                        PrimeForm.ClearAudio();
                    }
                    else
                    {
                        TraceTopics.VoicemailPlayer.note("Clearing audio before exit (invoke required)");
                        MethodInvoker del = new MethodInvoker(PrimeForm.ClearAudio);
                        PrimeForm.Invoke(del);
                    }
                } 
            }
		}
		
		private void menuOptions_Click(object sender, System.EventArgs e)
		{
            using (TraceTopics.VoicemailPlayer.scope("MainForm.menuOptions_Click"))
            {
                try
                {
                    // Display our options page, and apply settings changes if necessary
                    ConfigurationSettings uiSettings = new ConfigurationSettings(ConfigurationManager.Settings);
                    // The dialog edits a copy of the current settings. Only OK applies the copy;
                    // Cancel discards every change.
                    OptionsDialog options = new OptionsDialog(uiSettings);

                    if (options.ShowDialog(this) == DialogResult.OK)
                    {
                        ConfigurationManager.ApplySettings(uiSettings);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                }
            }
		}

        private void OnAvailablePlaybackDevicesChanged(Object sender, EventArgs e)
        {
            // Forwards to the parameterless action so the same marshalling path serves every
            // caller.
            OnAvailablePlaybackDevicesChangedAction();
        }

        /// <summary>
        /// When the default device becomes available it is made current. If a file was waiting for
        /// it, the loading panel is dismissed and, with PlayAutomatically on, playback starts.
        /// Tying auto-play to that wait means a device reappearing later does not start playback by
        /// itself.
        /// </summary>
        private void OnAvailablePlaybackDevicesChangedAction()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = new MethodInvoker(OnAvailablePlaybackDevicesChangedAction);
                this.BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnAvailablePlaybackDevicesChanged"))
            {
                bool isCurrentDevice = false;
                PlaybackDevice defaultDevice = ConfigurationManager.Settings.DefaultPlaybackDevice;
                PlaybackDevice[] devices = playbackDeviceInfo.AvailablePlaybackDevices;
                foreach (PlaybackDevice device in devices)
                {
                    if (defaultDevice == device)
                    {
                        isCurrentDevice = true;
                        break;
                    }
                }
                if (isCurrentDevice)
                {
                    // Captured before the flag is cleared below, because the auto-play decision
                    // needs the value from before the wait ended.
                    bool wasWaiting = _waitingForDeviceAvailability;
                    if (_waitingForDeviceAvailability)
                    {
                        TraceTopics.VoicemailPlayer.verbose("The default device is now available, hiding \"Loading\" panel.");
                        detectDeviceTimer.Enabled = false;
                        detectDeviceTimer.Stop();
                        loadingPanel.Visible = false;
                        _waitingForDeviceAvailability = false;
                    }
                    TraceTopics.VoicemailPlayer.verbose("The desired device ({}) has become available, selecting it.", defaultDevice.ToString());
                    ConfigurationManager.Settings.PlaybackDevice = defaultDevice;

                    if (ConfigurationManager.Settings.PlayAutomatically && wasWaiting)
                    {
                        // Play the audio
                        TraceTopics.VoicemailPlayer.verbose("PlayAutomatically is set, playing.");
                        OnPlayControlPlayAction();
                    }
                }
            }
        }

		private void playbackTimer_Tick(object sender, System.EventArgs e)
		{
			// playbackTimer keeps the WinForms default interval of 100 ms, since
			// InitializeComponent does not set one, so the display updates about ten times a
			// second while playing.
			UpdateAudioInfo();
		}

		/// <summary>
		/// Refreshes the time text and moves the seek bar to the play position as a 0–100
		/// percentage. ValueChanged is detached around the assignment so this programmatic move is
		/// not treated as a user seek. Position 240000 of 960000 bytes gives 25.
		/// </summary>
		private void UpdateAudioInfo()
		{
            using (TraceTopics.VoicemailPlayer.scope("MainForm.UpdateAudioInfo"))
            {
                // Update our position and duration info
                UpdatePositionDuration();

                try
                {
                    // If we have a playback object, update the score
                    if (_audio != null)
                    {
                        playbackLocation.ValueChanged -= OnPlaybackLocationChanged;
                        double percent = (double)_audio.CurrentPosition / (double)_audio.Duration * 100;
                        int percentInt = Convert.ToInt32(percent);
                        // Clamped to the bar's 0–100 range: a computed 100.4 rounds to 100, and a
                        // negative value becomes 0.
                        int sanitized = Math.Max(Math.Min(percentInt, 100), 0);
                        playbackLocation.Value = sanitized;
                        playbackLocation.ValueChanged += OnPlaybackLocationChanged;
                    }
                }
                catch (Exception ex)
                {
                    // Traced at note level only, because ticks can still arrive while the audio
                    // object is being torn down.
                    TraceTopics.VoicemailPlayer.note("Error updating audio information: {}", ex.Message);
                    // Swallow this in case we don't have a valid playback object anymore
                }
            }
		}

		/// <summary>
		/// Turns byte counts into whole seconds using BytesPerSecond and formats "h:mm:ss /
		/// h:mm:ss" with the culture's time separator. At 8000 bytes per second, position 480000
		/// and duration 1000000 give 60 s and 125 s, shown as 0:01:00 / 0:02:05. Hours are not
		/// padded.
		/// </summary>
		private void UpdatePositionDuration()
		{
            using (TraceTopics.VoicemailPlayer.scope("MainForm.UpdatePositionDuration"))
            {
                // Update our audio information
                if (_audio != null)
                {
                    try
                    {
                        TimeSpan position = TimeSpan.FromSeconds(Math.Round((double)_audio.CurrentPosition / _audio.BytesPerSecond));
                        TimeSpan duration = TimeSpan.FromSeconds(Math.Round((double)_audio.Duration / _audio.BytesPerSecond));

                        StringBuilder sb = new StringBuilder();
                        // Argument 0 is the separator and arguments 1–3 are hours, minutes and
                        // seconds, so the separator appears twice in each half.
                        sb.AppendFormat("{1}{0}{2}{0}{3}", Localization.Culture.DateTimeFormat.TimeSeparator,
                            position.Hours, position.Minutes.ToString("D2"), position.Seconds.ToString("D2"));
                        sb.Append(" / ");
                        sb.AppendFormat("{1}{0}{2}{0}{3}", Localization.Culture.DateTimeFormat.TimeSeparator,
                            duration.Hours, duration.Minutes.ToString("D2"), duration.Seconds.ToString("D2"));

                        SetAudioInfo(sb.ToString(), Localization.LoadString("POSITION_DURATION_TOOLTIP"), null);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.note("Error updating position/duration: {}", ex.Message);
                        // Swallow this in case we don't have a valid playback object anymore
                        SetAudioInfo(string.Empty, string.Empty, null);
                    }
                }
                else
                {
                    // With no audio the panel is blanked, so stale times never remain after a file
                    // is cleared.
                    SetAudioInfo(string.Empty, string.Empty, null);
                }
            }
		}

		private void StartTimer()
		{
			// Both methods refresh the display at once, so the position is correct without waiting
			// for the next tick.
			playbackTimer.Start();
			UpdateAudioInfo();
		}

		private void StopTimer()
		{
			playbackTimer.Stop();
			UpdateAudioInfo();
		}

        private void ChangeDevice(PlaybackDevice newDevice)
        {
            // Only change if finished with last attempt
            if (playbackDeviceInfo.Enabled)
            {
                // change the selected item in the combobox
                playbackDeviceInfo.ChangePlaybackDevice(newDevice);
            }
        }

        /// <summary>
        /// Seeks only the local audio object; server-side playback is unaffected. When playback is
        /// not running the display is refreshed immediately; while playing, the progress timer
        /// catches up on its own.
        /// </summary>
        private void ResetAudioToStart()
        {
            // added code to make this reset the audio to the beginning of the file.
            // It works in PCSpeakers mode only right now and should be thread safe
            if (this.InvokeRequired)
            {
                // rerun this method on the primary thread
                MethodInvoker del = new MethodInvoker(ResetAudioToStart);
                this.BeginInvoke(del);
                return;
            }
            // set the file seek position to zero
            if (_audio != null)
            {
                try
                {  
                    _audio.CurrentPosition = 0;  
                }
                catch (Exception e) 
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                    // Ignore
                }

                // update the UI if we're not playing
                if (!_audio.Playing)
                {
                    UpdateAudioInfo();
                }
            }
        }

        // added some key commands
        /// <summary>
        /// Pressing Enter, Tab, or Esc will cause the control with input focus to lose focus and trigger a change in the UI.
        /// This is one way to prevent that from happening.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Shortcuts are checked before the base processing, so a configured key such as Enter
            // or Esc is consumed here instead of moving focus.
            if (HandleKeyCommand(keyData) == true)
            {
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Configurable shortcuts are tried first, in a fixed order, and then built-in Ctrl
        /// combinations. Ctrl+NumPad2, Ctrl+5 and Ctrl+9 skip forward that many seconds. Ctrl+Up
        /// and Ctrl+Down change speed only with PC speakers; with other devices they fall through
        /// to false so normal key handling continues.
        /// </summary>
        private bool HandleKeyCommand(Keys keyData)
        {
                if (keyData == m_ShortcutRewind)
            {
                OnPlayControlRewindAction(ConfigurationManager.Settings.SkipTime);
                return true;
                }
                if (keyData == m_ShortcutFastForward)
                {
                OnPlayControlFastForwardAction(ConfigurationManager.Settings.SkipTime);
                    return true;
                    }
                if (keyData == m_ShortcutResetAudioToStart)
                    {
                        ResetAudioToStart();
                        return true;
                    }
                    if (keyData == m_ShortcutChangeDeviceToTelephoneHandset)
                {
                        ChangeDevice(PlaybackDevice.TelephoneHandset);
                        return true;
                    }
                    if (keyData == m_ShortcutChangeDeviceToPCSpeakers)
                    {
                        ChangeDevice(PlaybackDevice.PCSpeakers);
                        return true;
                    }
                    if (keyData == m_ShortcutChangeDeviceToRemoteTelephone)
                {
                        ChangeDevice(PlaybackDevice.RemoteTelephone);
                        return true;
                    }
                    if (keyData == m_ShortcutPlay)
                    {
                        OnPlayControlPlayAction();
                        return true;
                    }
                    if (keyData == m_ShortcutStop)
                    {
                        OnPlayControlStopAction();
                        return true;
                    }

                    // Following cannot be changed
                switch (keyData)
                {
                // Only the numeric-keypad 2 is mapped here; for 5 and 9 both the top-row and
                // keypad keys are mapped.
                case Keys.NumPad2 | Keys.Control:
                    OnPlayControlFastForwardAction(2);
                    return true;
                case Keys.D5 | Keys.Control:
                case Keys.NumPad5 | Keys.Control:
                    OnPlayControlFastForwardAction(5);
                    return true;
                case Keys.D9 | Keys.Control:
                case Keys.NumPad9 | Keys.Control:
                    OnPlayControlFastForwardAction(9);
                    return true;
                case Keys.Up | Keys.Control:
                    if (ConfigurationManager.Settings.PlaybackDevice == PlaybackDevice.PCSpeakers)
                    {
                        playControl.SpeedUp();
                        return true;
                    }
                    break;
                case Keys.Down | Keys.Control:
                    if (ConfigurationManager.Settings.PlaybackDevice == PlaybackDevice.PCSpeakers)
                    {
                        playControl.SlowDown();
                        return true;
                    }
                    break;
                }
            return false;
        }
        /// <summary>
        /// Resolves the localized help file name through HelpUtils, starting from HELP_FILE. An
        /// empty or null result means no help is available.
        /// </summary>
        private string GetHelpFile()
        {
            string helpFile;
            using (TraceTopics.VoicemailPlayer.scope( "MainForm.GetHelpFile" ))
            {
                TraceTopics.VoicemailPlayer.note( "Starting with help file name: {}", HELP_FILE );
                helpFile = HELP_FILE;
                helpFile = PELMEDEX.Windows.Forms.Help.HelpUtils.GetLocalizedHelpFile( helpFile );
            }
            return helpFile;
        }


        private void MainForm_HelpRequested( object sender, HelpEventArgs hlpevent )
        {
            ShowHelp();
            // Marked handled so the F1 request is not passed on to parent controls after the help
            // index opens.
            hlpevent.Handled = true;
        }

        private void menuItemHelpTopics_Click( object sender, EventArgs e )
        {
            ShowHelp();
        }

        /// <summary>
        /// Opens the help index only when a localized file resolves. Errors are traced as warnings
        /// and never shown to the user.
        /// </summary>
        private void ShowHelp()
        {
            using (TraceTopics.VoicemailPlayer.scope( "MainForm.ShowHelp" ))
            {
                try
                {
                    string helpFile = GetHelpFile();
                    if (helpFile != null && helpFile.Length > 0)
                    {
                        System.Windows.Forms.Help.ShowHelpIndex( this, helpFile );
                    }
                }
                catch (Exception ex1)
                {
                    TraceTopics.VoicemailPlayer.warning( "Error caught when showing help, continuing: {}", ex1.Message );
                }
            }
        }

        private void menuItemPELMEDEXHome_Click( object sender, EventArgs e )
        {
            About.GotoI3Home();
        }

        private void menuItemPELMEDEXSupport_Click( object sender, EventArgs e )
        {
            About.GotoI3Support();
        }

        private void menuItemPELMEDEXCommunity_Click( object sender, EventArgs e )
        {
            About.GotoI3Community();
        }

        private void menuItemPELMEDEXFeedback_Click( object sender, EventArgs e )
        {
            About.GotoI3Feedback();
        }

        /// <summary>
        /// Ctrl plus a left double-click opens the login dialog even when the panel is not a link,
        /// for example while the connection is up.
        /// </summary>
        private void serverInfoPanel1_MouseDown( object sender, MouseEventArgs e )
        {
            // Ctrl + double left click forces the login prompt
            if (e.Clicks == 2 && e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Control)
            {
                DoManualLogin();
            }
        }

        private void serverInfoPanel1_Click( object sender, EventArgs e )
        {
            // The panel is a link only when SetServerInfo received a visible control, which
            // happens when the connection is down or login failed.
            if (serverInfoPanel.IsLink)
            {
                DoManualLogin();
            }
        }
            
        #region Event Handling Functions

        /// <summary>
        /// Engine events may arrive off the UI thread and are re-posted with their original
        /// arguments. Starting begins the progress timer, records timerStarted so seek-bar drags
        /// resume the timer, and puts the Play button in its playing state.
        /// </summary>
        private void OnAudioStarting(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                TraceTopics.VoicemailPlayer.verbose("Mainform.OnAudioStarting - Invoke Required");
                OnAudioStateChangeDel del = new OnAudioStateChangeDel(OnAudioStarting);
                this.BeginInvoke(del, sender, e);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnAudioStarting"))
            {
                StartTimer();
                timerStarted = true;
                playControl.Playing = true;
            }
        }
        /// <summary>
        /// AudioStopped also re-enables the device selector that Play disabled.
        /// </summary>
        private void OnAudioStopping(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                TraceTopics.VoicemailPlayer.verbose("Mainform.OnAudioStopping - Invoke Required");
                OnAudioStateChangeDel del = new OnAudioStateChangeDel(OnAudioStopping);
                this.BeginInvoke(del, sender, e);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnAudioStopping"))
            {
                AudioStopped();
                playControl.Playing = false;
            }
        }

        /// <summary>
        /// Unlike stopping, pausing leaves the device selector disabled, so the device cannot be
        /// switched while playback is paused.
        /// </summary>
        private void OnAudioPausing(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                TraceTopics.VoicemailPlayer.verbose("Mainform.OnAudioPausing - Invoke Required");
                OnAudioStateChangeDel del = new OnAudioStateChangeDel(OnAudioPausing);
                this.BeginInvoke(del, sender, e);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnAudioPausing"))
            {
                StopTimer();
                timerStarted = false;
                playControl.Playing = false;
            }
        }

        /// <summary>
        /// A user seek turns the bar's 0–100 value back into a byte position. Value 40 on a
        /// 1000000-byte duration seeks to byte 400000. UpdateAudioInfo detaches this handler while
        /// it moves the bar, so only real user changes arrive here.
        /// </summary>
        private void OnPlaybackLocationChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Update the playback location in our playback object
                if (_audio != null)
                {
                    double locationPercent = playbackLocation.Value / 100.0;
                    _audio.CurrentPosition = Convert.ToInt64(_audio.Duration * locationPercent);
                }

                // Update the position info
                UpdatePositionDuration();
            }
            catch (Exception ex)
            {
                TraceTopics.VoicemailPlayer.exception(ex);
            }
        }

        /// <summary>
        /// Stops the progress timer during a drag so its ticks do not move the bar under the user's
        /// pointer.
        /// </summary>
        private void OnPlaybackLocationMouseDown(object sender, MouseEventArgs e)
        {
            // Pause the update timer if it is running
            if(playbackTimer.Enabled)
            {
                StopTimer();
            }
        }

        private void OnPlaybackLocationMouseUp(object sender, MouseEventArgs e)
        {
            // Restarts the timer only when playback was running, as recorded by the audio start
            // and stop events.
            if(timerStarted)
            {
                StartTimer();
            }
        }

        private void OnPlayControlPlay(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("OnPlayControlPlay"))
            {
                TraceTopics.VoicemailPlayer.verbose("Play pressed");
                OnPlayControlPlayAction();
            }
        }

        /// <summary>
        /// Play from the button, a shortcut, the auto-play timer or a device arrival. The device in
        /// use first becomes the new default. With PC speakers _audio plays locally. Otherwise the
        /// remote chain starts: upload, then connect, then play, each step continuing in the
        /// previous step's callback. Either way the device selector is disabled until a stop or
        /// failure path re-enables it.
        /// </summary>
        private void OnPlayControlPlayAction()
        {
            if (InvokeRequired)
            {
                MethodInvoker del = OnPlayControlPlayAction;
                BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnPlayControlPlayAction"))
            {
                // Update the default playback device in settings to match the playback device being used.
                if (ConfigurationManager.Settings.DefaultPlaybackDevice != ConfigurationManager.Settings.PlaybackDevice)
                {
                    TraceTopics.VoicemailPlayer.verbose("User pressed Play when the Default Playback Device was not selected. Updating the Default Playback Device to: {}", 
                        ConfigurationManager.Settings.PlaybackDevice.ToString());
                    ConfigurationManager.Settings.DefaultPlaybackDevice = ConfigurationManager.Settings.PlaybackDevice;
                }

                if (ConfigurationManager.Settings.PlaybackDevice == PlaybackDevice.PCSpeakers)
                {
                    TraceTopics.VoicemailPlayer.verbose("PlaybackDevice == PCSpeakers");
                    if (_audio != null)
                    {
                        try
                        {
                            TraceTopics.VoicemailPlayer.verbose("Playing audio");
                            _audio.Play();
                            playbackDeviceInfo.Enabled = false;
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.VoicemailPlayer.exception(ex, "Error playing audio - no playing happening");
                        }
                    }
                }
                else
                {
                    // For server-side devices a disabled selector means a remote operation is
                    // already under way, so a second Play does nothing.
                    if (playbackDeviceInfo.Enabled)
                    {
                        PlaybackDevice device = playbackDeviceInfo.SelectedPlaybackDevice;
                        string target = playbackDeviceInfo.Target;

                        if (device == PlaybackDevice.RemoteTelephone)
                        {
                            // Remote-telephone playback needs a number; an empty target stops here
                            // without changing any control.
                            if (target.Length == 0)
                            {
                                TraceTopics.VoicemailPlayer.note("Attempted to play back to Remote Telephone, but no number was specified. Taking no action.");
                                return;
                            }
                        }

                        if (File.Exists(_currentAudioFile))
                        {
                            TraceTopics.VoicemailPlayer.verbose("Playing to remote location, beginning upload of file");
                            remotePlaybackManager.CurrentFile = _currentAudioFile;
                            remotePlaybackManager.BeginUpload(OnRemotePlaybackUpload, null);
                            // The controls switch to the playing state right away, before the
                            // upload finishes. A cancellation or failure later reverts them.
                            OnRemotePlaybackStartedAction();
                            playbackDeviceInfo.Enabled = false;
                        }
                        else
                        {
                            TraceTopics.VoicemailPlayer.warning("Current audio file does not exist, no action taken");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// EndUpload returning false means the upload was cancelled, as the Stop path does. True
        /// moves on to making the connection, using the device and target read now on the UI
        /// thread. Exceptions show an error box and revert the controls.
        /// </summary>
        private void OnRemotePlaybackUpload(IAsyncResult result)
        {
            if (this.InvokeRequired)
            {
                // re run this method on the primary thread
                OnRemotePlaybackUploadDelegate del = OnRemotePlaybackUpload;
                this.BeginInvoke(del, result);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnRemotePlaybackUpload"))
            {
                // we are on the primary thread now
                try
                {
                    bool uploaded = remotePlaybackManager.EndUpload(result);
                    PlaybackDevice device = playbackDeviceInfo.SelectedPlaybackDevice;
                    string target = playbackDeviceInfo.Target;

                    if (uploaded)
                    {
                        TraceTopics.VoicemailPlayer.verbose("Upload complete, making connection: PlaybackDevice={}, target={}", device.ToString(), target);
                        // Make remote connection
                        remotePlaybackManager.BeginMakeConnection(device, target, OnRemotePlaybackMakeConnection, null);
                    }
                    else
                    {
                        // Upload cancelled
                        TraceTopics.VoicemailPlayer.note("Upload cancelled, stopping remote playback: PlaybackDevice={}, target={}", device.ToString(), target);
                        playbackDeviceInfo.Enabled = true;
                        SetAudioInfo(Localization.LoadString("FILE_UPLOAD_CANCELLED"), Localization.LoadString("FILE_UPLOAD_CANCELLED_TOOLTIP"), null);
                    }

                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("UPLOAD_FAILED_ERROR_TEXT"), Localization.LoadString("UPLOAD_FAILED_ERROR_CAPTION"));
                    OnRemotePlaybackStoppedAction();
                }
            }
        }

        /// <summary>
        /// Does not marshal itself. Control updates go through OnRemotePlaybackStoppedAction, which
        /// marshals on its own. Success chains straight into BeginPlay.
        /// </summary>
        private void OnRemotePlaybackMakeConnection(IAsyncResult result)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnRemotePlaybackMakeConnection"))
            {
                try
                {
                    remotePlaybackManager.EndMakeConnection(result);
                    TraceTopics.VoicemailPlayer.verbose("Remote connection made, beginning playback");
                    remotePlaybackManager.BeginPlay(OnRemotePlaybackPlay, null);
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("REMOTE_PLAY_CONNECTION_FAILED_TEXT"), Localization.LoadString("PLAYBACK_FAILED_ERROR_CAPTION"));
                    OnRemotePlaybackStoppedAction();
                }
            }
        }

        /// <summary>
        /// Last step of the remote chain. A failure here shows the starting error and reverts the
        /// controls like the earlier steps.
        /// </summary>
        private void OnRemotePlaybackPlay(IAsyncResult result)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnRemotePlaybackPlay"))
            {
                try
                {
                    remotePlaybackManager.EndPlay(result);
                    TraceTopics.VoicemailPlayer.verbose("Remote playback begun");
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("PLAYBACK_STARTING_ERROR"), Localization.LoadString("PLAYBACK_FAILED_ERROR_CAPTION"));
                    OnRemotePlaybackStoppedAction();
                }
            }
        }

        private void OnPlayControlStop(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("OnPlayControlStop"))
            {
                TraceTopics.VoicemailPlayer.verbose("Stop pressed");
                // Same entry point as the Stop shortcut.
                OnPlayControlStopAction();
            }
        }

        /// <summary>
        /// With PC speakers it stops _audio, and the Stopping event then re-enables the selector.
        /// With other devices it first cancels any upload still running and then asks the manager
        /// to stop playback. OnRemotePlaybackStop re-enables the selector whether EndStop succeeds
        /// or not.
        /// </summary>
        private void OnPlayControlStopAction()
        {
            if (InvokeRequired)
            {
                MethodInvoker del = OnPlayControlStopAction;
                BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnPlayControlStopAction"))
            {
                if (ConfigurationManager.Settings.PlaybackDevice == PlaybackDevice.PCSpeakers)
                {
                    TraceTopics.VoicemailPlayer.verbose("PlaybackDevice == PCSpeakers");
                    if (_audio != null)
                    {
                        try
                        {
                            TraceTopics.VoicemailPlayer.verbose("Audio exists, stopping");
                            _audio.Stop(); 
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.VoicemailPlayer.exception(ex);
                            // Ignore
                        }
                    }
                }
                else
                {
                    try
                    {
                        TraceTopics.VoicemailPlayer.verbose("Calling RemotePlaybackManager.CancelUpload to stop any ongoing uploads");
                        remotePlaybackManager.CancelUpload();
                        TraceTopics.VoicemailPlayer.verbose("Calling RemotePlaybackManager.BeginStop to stop audio playback to remote device");
                        remotePlaybackManager.BeginStop(OnRemotePlaybackStop, null);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex);
                        // If cancelling or starting the stop throws, the controls are reset at
                        // once because no stop callback will follow.
                        OnRemotePlaybackStoppedAction();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. The finally block re-enables the device selector even when
        /// EndStop throws, so a failed stop does not leave the selector locked.
        /// </summary>
        private void OnRemotePlaybackStop(IAsyncResult result)
        {
            if (this.InvokeRequired)
            {
                // Make this run on the main thread
                OnRemotePlaybackStopDelegate del = OnRemotePlaybackStop;
                this.BeginInvoke(del, result);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnRemotePlaybackStop"))
            {
                try
                {
                    remotePlaybackManager.EndStop(result);
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                    // Ignore
                }
                finally
                {
                    playbackDeviceInfo.Enabled = true;
                }
            }
        }

        private void OnPlayControlRewind(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("OnPlayControlRewind"))
            {
                TraceTopics.VoicemailPlayer.verbose("Rewind pressed");
                // Uses the configured SkipTime; shortcuts can pass a fixed number of seconds
                // instead.
                OnPlayControlRewindAction(ConfigurationManager.Settings.SkipTime);
            }
        }

        /// <summary>
        /// Moves the local position back by seconds times BytesPerSecond: SkipTime 5 at 16000 bytes
        /// per second moves 80000 bytes. Server-side devices only log a warning. Errors from the
        /// position setter are traced.
        /// </summary>
        private void OnPlayControlRewindAction(int seconds)
        {
            if (InvokeRequired)
            {
                OnPlayControlRewindDelegate del = OnPlayControlRewindAction;
                BeginInvoke(del, seconds);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.DoRewind"))
            {
                if (ConfigurationManager.Settings.PlaybackDevice == PlaybackDevice.PCSpeakers)
                {
                    // Not in live playback mode, handle it locally
                    if (_audio != null)
                    {
                        try
                        {
                            TraceTopics.VoicemailPlayer.verbose("Rewinding audio (PCSpeaker playback)");
                            _audio.CurrentPosition -= (seconds * _audio.BytesPerSecond);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.VoicemailPlayer.exception(ex);
                        }

                        // Update if we are not playing
                        if (!_audio.Playing)
                        {
                            UpdateAudioInfo();
                        }
                    }
                }
                else
                {
                    TraceTopics.VoicemailPlayer.warning("Rewind not implemented for server-based playback devices");
                }
            }
        }

        private void OnPlayControlFastForward(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("OnPlayControlFastForward"))
            {
                TraceTopics.VoicemailPlayer.verbose("Fast Forward pressed");
                OnPlayControlFastForwardAction(ConfigurationManager.Settings.SkipTime);
            }
        }

        /// <summary>
        /// Mirror of rewind: seconds times BytesPerSecond is added to the local position. Ctrl+9 at
        /// 8000 bytes per second skips 72000 bytes. Server-side devices only log a warning.
        /// </summary>
        private void OnPlayControlFastForwardAction(int seconds)
        {
            if (InvokeRequired)
            {
                OnPlayControlFastForwardDelegate del = OnPlayControlFastForwardAction;
                BeginInvoke(del, seconds);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnPlayControlFastForwardAction"))
            {
                if (ConfigurationManager.Settings.PlaybackDevice == PlaybackDevice.PCSpeakers)
                {
                    // Not in live playback mode, handle it locally
                    if (_audio != null)
                    {
                        try
                        {
                            TraceTopics.VoicemailPlayer.verbose("Fast forwarding audio (PCSpeaker playback)");
                            _audio.CurrentPosition += (seconds * _audio.BytesPerSecond);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.VoicemailPlayer.exception(ex);
                        }

                        // Update if we are not playing
                        if (!_audio.Playing)
                        {
                            UpdateAudioInfo();
                        }
                    }
                }
                else
                {
                    TraceTopics.VoicemailPlayer.warning("Fast forward not implemented for server-based playback devices");
                }
            }
        }

        private void OnPlayControlVolumeChanged(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("OnPlayControlVolumeChanged"))
            {
                TraceTopics.VoicemailPlayer.verbose("Volume changed");
                // The button handlers only trace and delegate to the *Action methods, which
                // keyboard shortcuts also call.
                OnPlayControlVolumeChangedAction();
            }
        }

        /// <summary>
        /// Only while a file is open is the new volume both applied and saved as PlaybackVolume.
        /// With no audio the control changes but the setting does not, and OnAudioChanged later
        /// copies the control's value onto any new audio object.
        /// </summary>
        private void OnPlayControlVolumeChangedAction()
        {
            if (InvokeRequired)
            {
                MethodInvoker del = OnPlayControlVolumeChangedAction;
                BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnPlayControlVolumeChangedAction"))
            {
                // Update the current playback option, if available
                if (_audio != null)
                {
                    try
                    {
                        TraceTopics.VoicemailPlayer.verbose("Audio exists, adjusting volume to {}", playControl.Volume);
                        _audio.Volume = playControl.Volume;
                        ConfigurationManager.Settings.PlaybackVolume = playControl.Volume;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex);
                        // Ignore
                    }
                }
            }
        }

        private void OnPlayControlSpeedChanged(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("OnPlayControlSpeedChanged"))
            {
                TraceTopics.VoicemailPlayer.verbose("Speed changed");
                OnPlayControlSpeedChangedAction();
            }
        }

        /// <summary>
        /// Uses the same level-to-offset table as OnAudioChanged and saves the offset read back
        /// from _audio as PlaybackSpeed. OnLoad converts that offset back to a level on the next
        /// start. Nothing is saved while no file is open.
        /// </summary>
        private void OnPlayControlSpeedChangedAction()
        {
            if (InvokeRequired)
            {
                MethodInvoker del = OnPlayControlSpeedChangedAction;
                BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnPlayControlSpeedChangedAction"))
            {
                // Update the current playback option, if available
                if (_audio != null)
                {
                    try
                    {
                        TraceTopics.VoicemailPlayer.verbose("Audio exists, adjusting frequency to {}", playControl.Speed);
                        switch (playControl.Speed)
                        {
                            case SpeedLevel.Normal:
                                _audio.Frequency = 0;
                                break;
                            case SpeedLevel.Slower:
                                _audio.Frequency = -50;
                                break;
                            case SpeedLevel.Faster:
                                _audio.Frequency = 50;
                                break;
                            case SpeedLevel.Fasterer:
                                _audio.Frequency = 100;
                                break;
                        }

                        ConfigurationManager.Settings.PlaybackSpeed = _audio.Frequency;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.VoicemailPlayer.exception(ex);
                        // Ignore
                    }
                }
            }

        }

        #endregion Event Handling Functions

        /// <summary>
        /// Common cleanup when local playback stops: the progress timer halts, timerStarted is
        /// cleared, and the device selector is re-enabled.
        /// </summary>
        private void AudioStopped()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = new MethodInvoker(AudioStopped);
                this.BeginInvoke(del);
                return;
            }

            StopTimer();
            timerStarted = false;
            playbackDeviceInfo.Enabled = true;
        }


        /// <summary>
        /// On WM_QUERYENDSESSION (0x11), setting _shuttingDown makes OnClosing let the close
        /// through and OnVisibleChanged exit instead of arming dieTimer. The message always
        /// continues to base.WndProc afterwards.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x11 /*WM_QUERYENDSESSION*/)
            {
                TraceTopics.VoicemailPlayer.note("WM_QUERYENDSESSION received in WndProc");
               _shuttingDown = true;
                
                // if we are not shown, we need to explictly exit now
	            // because we will not get either the kill timer or 
	            // closing event, both of which we check for in this condition
                if ( ! this.Visible )
                {
                    TraceTopics.VoicemailPlayer.note("Application is hidden, force shutdown");
		            try
			        {
                        SaveDeviceScreenName();
			            Dispose(true);
                        ExitApplication();
			        }
                    catch ( Exception ex )
                    {
                        TraceTopics.VoicemailPlayer.exception( ex, "Exception received while killing the hidden application in response to WM_QUERYENDSESSION message!" );
			        }
                }
            }

            base.WndProc (ref m);
        }

        /// <summary>
        /// Callable from any thread. When a visible control is passed, its text replaces the given
        /// text and the panel becomes a clickable link handled by serverInfoPanel1_Click; otherwise
        /// the panel is plain text.
        /// </summary>
        public void SetServerInfo(string text, string tooltip, Icon icon, Control control)
        {
            if (InvokeRequired)
            {
                SetServerInfoDelegate del = SetServerInfo;
                BeginInvoke(del, text, tooltip, icon, control);
            }
            else
            {
                using (TraceTopics.VoicemailPlayer.scope("MainForm.SetServerInfo"))
                {

                    // Change the info panel into a link if the control was passed in
                    TraceTopics.VoicemailPlayer.verbose("Setting server status panel control to: {}", control);
                    string displayText = text;
                    if (control != null && control.Visible)
                    {
                        displayText = control.Text;
                        serverInfoPanel.IsLink = true;
                    }
                    else
                    {
                        serverInfoPanel.IsLink = false;
                    }
                    UpdateStatusPanel(serverInfoPanel, displayText, tooltip, icon.ToBitmap());
                }
            }
        }

        /// <summary>
        /// Callable from any thread. A null icon leaves the panel without an image, and empty
        /// strings blank it, which the stop and clear paths rely on.
        /// </summary>
        public void SetAudioInfo(string text, string tooltip, Icon icon)
        {
            if (InvokeRequired)
            {
                // We must not inline the below line of code directly into the BeginInvoke method
                // or it will crash on Win2K (I found this out after 2 weeks of crying... peace and
                // blessings to .Net 1.1)
                SetAudioInfoDelegate del = SetAudioInfo;
                BeginInvoke(del, text, tooltip, icon);
            }
            else
            {
                Bitmap image = null;
                if (icon != null)
                {
                    image = icon.ToBitmap();
                }
                UpdateStatusPanel(audioInfoPanel, text, tooltip, image);
            }
        }

        /// <summary>
        /// Null text and tooltip become empty strings. The icon is assigned only when it differs
        /// from the current one.
        /// </summary>
        private void UpdateStatusPanel(StatusBarPanel panel, string text, string tooltip, Icon icon)
        {
            if (panel == null)
            {
                return;
            }
            panel.Text = text != null ? text : string.Empty;

            panel.ToolTipText = tooltip != null ? tooltip : string.Empty;

            if (panel.Icon != icon)
            {
                panel.Icon = icon;
            }
        }

        /// <summary>
        /// Null strings become empty. The image is reassigned only when the reference differs, so
        /// repeated calls with a null image leave the panel untouched.
        /// </summary>
        private void UpdateStatusPanel(ToolStripItem panel, string text, string tooltip, Image image)
        {
            if (panel == null)
            {
                return;
            }
            panel.Text = text ?? "";
            panel.ToolTipText = tooltip ?? "";

            if (panel.Image != image)
            {
                panel.Image = image;
            }

        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope(I3Trace.TraceLevel_Note, "MainForm.menuAbout_Click"))
            {
                PELMEDEX.Client.Common.UI.AboutDialog dlg = new PELMEDEX.Client.Common.UI.AboutDialog();
                PELMEDEX.Client.Common.IAboutImpl impl = new PELMEDEX.Client.Common.IAboutImpl();
                impl.ProductName = Localization.LoadString("PRODUCT_NAME");
                impl.ProductVersion = Localization.LoadString("PRODUCT_VERSION");
                impl.Flags = PELMEDEX.Client.Common.AboutDialogFlags.ShowCopyright | 
                    PELMEDEX.Client.Common.AboutDialogFlags.ShowClipboard | PELMEDEX.Client.Common.AboutDialogFlags.ShowStatusBar |
                    PELMEDEX.Client.Common.AboutDialogFlags.NoLayout;
                dlg.EICAboutImpl = impl;
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Keeps the controls in step with settings changed anywhere. A PlaybackDevice change
        /// switches between local mode and live mode. In local mode every button is enabled, the
        /// seek bar is shown and Play needs _audio. In live mode the seek bar is hidden, Play and
        /// Stop follow remotePlaybackManager.Playing, Play needs the file on disk, and the
        /// disconnect link comes from _showDisconnectLink. AlwaysOnTop, or a null or empty setting
        /// name, reapplies TopMost.
        /// </summary>
        private void OnCurrentSettingChanged(Object sender, ConfigurationSettingsEventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnCurrentSettingChanged"))
            {
                if (InvokeRequired)
                {
                    SettingChangedDelegate del = OnCurrentSettingChanged;
                    BeginInvoke(del, sender, e);
                    return;
                }

                try
                {
                    // Check to see if this is our playback device setting
                    if (string.Compare(e.SettingName, "PlaybackDevice") == 0)
                    {
                        TraceTopics.VoicemailPlayer.note("PlaybackDevice changed from {} to {}", e.OldValue, e.NewValue);
                        // Any device change re-enables the selector, even if the previous device
                        // was mid-operation.
                        playbackDeviceInfo.Enabled = true;
                        // The new value is compared case-sensitively with the enum name, so only
                        // an exact "PCSpeakers" string selects local mode.
                        if (string.Compare(e.NewValue, PlaybackDevice.PCSpeakers.ToString()) == 0)
                        {
                            playControl.SetButtonEnabled(PlaybackButton.All, true);
                            playControl.PlayControlMode = PlayControlMode.Playback;
                            playControl.CloseConnectionLinkVisible = false;
                            playbackLocation.Visible = true;
                            playControl.Enabled = (_audio != null);
                            UpdatePositionDuration();
                        }
                        else
                        {
                            playControl.PlayControlMode = PlayControlMode.Live;
                            playControl.SetButtonEnabled(PlaybackButton.Play, !remotePlaybackManager.Playing);
                            playControl.SetButtonEnabled(PlaybackButton.Stop, remotePlaybackManager.Playing);
                            playControl.CloseConnectionLinkVisible = _showDisconnectLink;
                            playbackLocation.Visible = false;
                            playControl.Enabled = File.Exists(_currentAudioFile);
                            SetAudioInfo(string.Empty, string.Empty, null);
                        }
                    }
                    else if (string.Compare(e.SettingName, "AlwaysOnTop", true, CultureInfo.InvariantCulture) == 0
                     || e.SettingName == null || e.SettingName.Length == 0)
                    {
                        TopMost = ConfigurationManager.Settings.AlwaysOnTop;
                    }
                }
                catch (Exception ex)
                {
                    // We don't really care if this fails
                    TraceTopics.VoicemailPlayer.exception(ex);
                }
            }
        }

        #region IceLib Session State Changing Functions

        private void OnSessionConnectionStateChanged(Object sender, ConnectionStateChangedEventArgs e)
        {
            // Forwards to the parameterless action so it can re-post itself without the event
            // arguments.
            OnSessionConnectionStateChangedAction();
        }

        /// <summary>
        /// Connection events come from the session's thread. Each change refreshes the Clear-MWI
        /// menu, retries a pending initial MWI update (which only proceeds when the state is Up),
        /// and redraws the server panel.
        /// </summary>
        private void OnSessionConnectionStateChangedAction()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = OnSessionConnectionStateChangedAction;
                this.BeginInvoke(del);
                return;
            }

            menuClearMWI.Enabled = SessionManager.Instance.Session.ConnectionState == ConnectionState.Up;
            if (_initialMWIUpdateRequired)
            {
                DoInitialMWIUpdate();
            }
            UpdateConnectionState();
        }

        /// <summary>
        /// Chooses text, tooltip and icon for the Up, Attempting and Down states. When Down, the
        /// panel text comes from manualLoginLinkLabel and the panel becomes a login link.
        /// </summary>
        private void UpdateConnectionState()
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.UpdateConnectionState"))
            {
                TraceTopics.VoicemailPlayer.note("ConnectionState={}", SessionManager.Instance.Session.ConnectionState.ToString());
                string infoMessage = string.Empty;
                string infoTooltip = string.Empty;
                Icon infoIcon = null;
                Control infoControl = null;

                // added customer SIC server at the request of our ICTC training group
                string ServerSIC = "";
                // The server name is wrapped for the tooltip: "srv1" becomes " [srv1]". An empty
                // name leaves an empty string, so the tooltip gets no suffix.
                if (SessionManager.Instance.Session.ICServer.Length > 0)
                {
                    ServerSIC = string.Format(" [{0}]", SessionManager.Instance.Session.ICServer);
                }

                switch (SessionManager.Instance.Session.ConnectionState)
                {
                    case ConnectionState.Up:
                        infoMessage = Localization.LoadString("CONN_UP_STATUS");
                        infoTooltip = string.Format(Localization.LoadString("CONN_UP_TOOLTIP"), ServerSIC);
                        infoIcon = Icons.ConnectionUp;
                        break;
                    case ConnectionState.Attempting:
                        infoMessage = Localization.LoadString("CONN_ATTEMPTING_STATUS");
                        infoTooltip = string.Format(Localization.LoadString("CONN_ATTEMPTING_TOOLTIP"), ServerSIC);
                        infoIcon = Icons.ConnectionAttempting;
                        break;
                    case ConnectionState.Down:
                        infoMessage = string.Empty;
                        infoTooltip = string.Format(Localization.LoadString("CONN_DOWN_TOOLTIP"), ServerSIC);
                        infoIcon = Icons.ConnectionDown;
                        manualLoginLinkLabel.Text = Localization.LoadString("CONN_DOWN_STATUS");
                        infoControl = manualLoginLinkLabel;
                        break;
                }
                SetServerInfo(infoMessage, infoTooltip, infoIcon, infoControl);
            }
        }

        #endregion

        
        /// <summary>
        /// ExitApplication() - Handles shutting down the application
        /// </summary>
        public void ExitApplication()
        {
            // Final shutdown. While connected, users for whom IsMICUser was true have their
            // interactions cleared here (others have them cleared in OnClosing), and the session
            // is disconnected. Settings are saved in every case before Application.Exit, which
            // also raises ApplicationExit and so clears the audio.
            using (TraceTopics.VoicemailPlayer.scope("MainForm.ExitApplication"))
            {
                if (SessionManager.Instance.Session != null &&
                    SessionManager.Instance.Session.ConnectionState == ConnectionState.Up)
                {
                    TraceTopics.VoicemailPlayer.note("Shutting down, not hiding");
                    if (_isMicUser)
                    {
                        TraceTopics.VoicemailPlayer.verbose("Clearing interactions for MIC user since timeout expired");
                        remotePlaybackManager.ClearInteractions();
                    }
                    SessionManager.Instance.Session.Disconnect();
                }

                ConfigurationManager.SaveSettings();
            }
            // We're the main app, so we should shut down
            Application.Exit();
        }

        #region Connection Functions

        private void AttemptConnect()
        {
            AttemptConnect(false);
        }

        /// <summary>
        /// Skips a new attempt while one is already Attempting. Otherwise it starts
        /// SessionManager's asynchronous connect; manualLogin is true only after the login dialog.
        /// The outcome arrives in OnConnectComplete.
        /// </summary>
        private void AttemptConnect(bool manualLogin)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.AttemptConnect"))
            {
                // Don't let this try while we are already connecting
                if (SessionManager.Instance.Session.ConnectionState == ConnectionState.Attempting )
                {
                    return;
                }

                // Start our connect cycle
                SessionManager.Instance.BeginConnect(manualLogin, OnConnectComplete, null);
            }
        }

        /// <summary>
        /// EndConnect reports the connect outcome. A ConnectionException, such as rejected
        /// credentials, turns the server panel into the login link without a dialog, while any
        /// other exception shows a generic error box. Success needs no work here because the
        /// connection-state event redraws the panel.
        /// </summary>
        private void OnConnectComplete(IAsyncResult result)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnConnectComplete"))
            {
                if (InvokeRequired)
                {
                    TraceTopics.VoicemailPlayer.verbose("InvokeRequired, invoking");
                    ConnectCompleteDel del = OnConnectComplete;
                    BeginInvoke(del, new object[] { result });
                    return;
                }

                try
                {
                    SessionManager.Instance.EndConnect(result);
                    TraceTopics.VoicemailPlayer.verbose("Connect completed");
                }
                catch (ConnectionException ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex, "Connection failed, but for valid reasons (such as invalid credentials)");
                    // Handle this little exception to supress the amazingly horrible one that makes its way to this scope
                    manualLoginLinkLabel.Text = Localization.LoadString("LOGIN_FAILED_STATUS");
                    SetServerInfo(string.Empty, Localization.LoadString("LOGIN_FAILED_TOOLTIP"), Icons.ConnectionDown, manualLoginLinkLabel);

                }
                catch(Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex);
                    LocalizedMessageBox.Show(Localization.LoadString("CONNECTION_FAILED_UNKNOWN"), Localization.LoadString("ERROR_CAPTION"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Shows the login dialog. On OK the host, authentication mode, user id, password and
        /// save-password choice are stored and saved before a manual reconnect starts. Cancel
        /// changes nothing.
        /// </summary>
        private void DoManualLogin()
        {
            // Make sure this is running on our thread first
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DoManualLogin));
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.DoManualLogin"))
            {
                // Show the login prompt
                LoginDialog login = new LoginDialog();
                // Places the dialog relative to this form.
                login.SetDialogLocation(this);
                if (login.ShowDialog() == DialogResult.OK)
                {
                    TraceTopics.VoicemailPlayer.note("Host={}, UseWinAuth={}, UserId={}, Password=**** (not traced), SavePassword={}", 
                        login.Host, login.UseWindowsAuth, login.UserId, login.SavePassword);
                    ConfigurationManager.Settings.Host = login.Host;
                    ConfigurationManager.Settings.UseWindowsAuthentication = login.UseWindowsAuth;
                    ConfigurationManager.Settings.UserId = login.UserId;
                    ConfigurationManager.Settings.Password = login.Password;
                    ConfigurationManager.Settings.SavePassword = login.SavePassword;

                    ConfigurationManager.SaveSettings();
                    // Try to connect with manual connection attempt enabled
                    AttemptConnect(true);
                }
            }
        }

        private void OnManualLogin(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DoManualLogin();
        }

        #endregion

        #region Remote Playback Event Handling

        private void OnUploadProgressChanged(Object sender, PELMEDEX.IceLib.TransferProgressChangedEventArgs e)
        {
            // Inserts the percentage into the localized UPLOADING_FORMAT string, for example 42
            // for a file that is 42 percent uploaded.
            string message = string.Format(Localization.LoadString("UPLOADING_FORMAT"), e.ProgressPercentage);
            SetAudioInfo(message,
                Localization.LoadString("UPLOADING_TOOLTIP"),
                null);
        }

        private void OnFileUploaded(Object sender, EventArgs e)
        {
            SetAudioInfo(Localization.LoadString("FILE_UPLOADED"),
                Localization.LoadString("FILE_UPLOADED_TOOLTIP"),
                null);
        }

        private void OnRemotePlaybackStarted(Object sender, EventArgs e)
        {
            OnRemotePlaybackStartedAction();
        }

        /// <summary>
        /// Puts the controls into the playing state and enables showDisconnectTimer, so the
        /// close-connection link appears two seconds later. Both Play, before the upload finishes,
        /// and the manager's PlaybackStarted event call it.
        /// </summary>
        private void OnRemotePlaybackStartedAction()
        {
            if (InvokeRequired)
            {
                MethodInvoker del = OnRemotePlaybackStartedAction;
                BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnRemotePlaybackStartedAction"))
            {
                playControl.SetButtonEnabled(PlaybackButton.Play, false);
                playControl.SetButtonEnabled(PlaybackButton.Stop, true);

                string message = string.Format(Localization.LoadString("REMOTE_PLAYBACK_STARTED"), 
                    EnumConverter.ToString(ConfigurationManager.Settings.PlaybackDevice));
                string tooltip = string.Format(Localization.LoadString("REMOTE_PLAYBACK_STARTED_TOOLTIP"),
                    EnumConverter.ToString(ConfigurationManager.Settings.PlaybackDevice));
                SetAudioInfo(message, tooltip, null);

                showDisconnectTimer.Enabled = true;
            }

        }

        private void OnRemotePlaybackStopped(Object sender, EventArgs e)
        {
            OnRemotePlaybackStoppedAction();
        }

        /// <summary>
        /// Common end point for normal stop events and for failures anywhere in the upload, connect
        /// and play chain. It restores Play, disables Stop, blanks the audio panel and re-enables
        /// the device selector.
        /// </summary>
        private void OnRemotePlaybackStoppedAction()
        {
            if (InvokeRequired)
            {
                MethodInvoker del = OnRemotePlaybackStoppedAction;
                BeginInvoke(del);
                return;
            }

            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnRemotePlaybackStopped"))
            {
                playControl.SetButtonEnabled(PlaybackButton.Play, true);
                playControl.SetButtonEnabled(PlaybackButton.Stop, false);

                SetAudioInfo(string.Empty, string.Empty, null);

                playbackDeviceInfo.Enabled = true;
            }
        }
        #endregion Remote Playback Event Handling


        #region Clear MWI functions

        private void menuClearMWI_Click(object sender, EventArgs e)
        {
            // Passes 0 instead of the -1 "actual count" value used by the automatic updates.
            UpdateMWI(0);
        }

        /// <summary>
        /// Does nothing until the session is Up, leaving _initialMWIUpdateRequired set for the
        /// connection handler to retry. Once Up, the flag is cleared even when ControlMWI is off,
        /// so each opened file causes at most one initial update attempt.
        /// </summary>
        private void DoInitialMWIUpdate()
        {
            // #90 -- Update the MWI if the setting to control MWI is enabled.
            if (SessionManager.Instance.Session.ConnectionState == ConnectionState.Up)
            {
                _initialMWIUpdateRequired = false;
                if (ConfigurationManager.Settings.ControlMWI)
                {
                    // -1 means use the actual number of messages
                    UpdateMWI(-1);

                    // #68 for exchange cached mode, it can take a while for the session to load with latest data
                    // signal another thing to save the count after time
                    cachedExchangeModeTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Starts the update asynchronously and returns at once. UpdateMWICompleted only traces an
        /// error, so failures never reach the user.
        /// </summary>
        private void UpdateMWI(int actualMessageCount)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.UpdateMWI"))
            {
                SessionManager.Instance.UnifiedMessagingManager.UpdateMessageWaitingIndicatorAsync( actualMessageCount, UpdateMWICompleted, null );
            }
        }

        private void UpdateMWICompleted(Object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	    {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.UpdateMWICompleted"))
            {
                if (e.Error != null)
                {
                    TraceTopics.VoicemailPlayer.exception(e.Error);
                }
            }
        }

        #endregion Clear MWI functions

        private void OnPlayControlCloseConnectionClick(Object sender, EventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope("MainForm.OnPlayControlCloseConnectionClick"))
            {
                // Clear interactions
                TraceTopics.VoicemailPlayer.verbose("Clearing interactions initiated by the user");
                // Clears interactions at the user's request from the close-connection link.
                remotePlaybackManager.ClearInteractions(true);

                // Stop the timer
                TraceTopics.VoicemailPlayer.verbose("Disabling showDisconnectTimer");
                // Disabled so a pending tick cannot make the link reappear after it is hidden
                // below.
                showDisconnectTimer.Enabled = false;
                
                // Hide the close connection link
                TraceTopics.VoicemailPlayer.verbose("Hiding the close connection link");
                playControl.CloseConnectionLinkVisible = false;
                _showDisconnectLink = false;
            }
        }

        /// <summary>
        /// Case-insensitive prefix test on the configured user id: "cn=someone" matches
        /// _MICCompareValue, while "someone" does not.
        /// </summary>
        private bool IsMICUser()
        {
            string currentUser = ConfigurationManager.Settings.UserId;
            // MIC users come in starting with CN=
            return currentUser.StartsWith(_MICCompareValue, StringComparison.OrdinalIgnoreCase);
        }
    }
}
