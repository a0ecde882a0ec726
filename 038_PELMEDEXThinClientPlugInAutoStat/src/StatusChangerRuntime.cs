/*
 * Changes the signed-in user's presence status automatically while the screen saver runs or the
 * workstation is locked, and puts it back afterwards. One shared instance reads its mode and
 * statuses from local settings on the main form's thread. In screen-saver mode it runs a one-shot
 * 5-second timer that re-arms itself after each poll. Each poll compares the current screen-saver
 * and lock state with the last state seen: entering a condition runs start processing, which
 * records the user and their prior status and sets the configured start status. Leaving it runs
 * end processing, which restores a status only if the user still has the one the plug-in set, and
 * connection callbacks drop that record when a different user connects.
 */
using PELMEDEX.ThinClient.Common.Win32;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using System.Timers;
using PELMEDEX.ThinClient.Alerting;

namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
    /// <summary>
    /// Holds both the copy of the settings and the per-user status state. Configuration writes
    /// fields on the main form's thread, while each polling pass runs on the timer's thread wholly
    /// inside the m_timerLock lock.
    /// </summary>
    public class StatusChangerRuntime : IConnManagerCallback
    {
        /// <summary>
        /// Value of the AutoStatusChanger_EndStatusMode setting that makes end processing restore
        /// the status captured at start. ProcessEndCondition compares only against this constant,
        /// so any other value, including END_STATUS_MODE_SPECIFIC or the empty string left after
        /// settings are cleared, selects the configured end status instead.
        /// </summary>
        public const string END_STATUS_MODE_PREVIOUS = "END_STATUS_MODE_PREVIOUS";
        public const string END_STATUS_MODE_SPECIFIC = "END_STATUS_MODE_SPECIFIC";

        /// <summary>
        /// Which start condition the plug-in is currently acting on. COND_NONE means nothing has
        /// started, so both the screen saver and the lock are polled; once one starts, only that
        /// one is polled until its end processing resets this to COND_NONE.
        /// </summary>
        enum Condition
        {
            COND_NONE,
            COND_SCREEN_SAVER,
            COND_WORKSTATION_LOCKED
        }

        /// <summary>
        /// Guards the lazy creation of the shared instance in Instance.
        /// </summary>
        private static readonly System.Object syncRoot = new System.Object();
        private static StatusChangerRuntime s_statusRuntime = null;
        /// <summary>
        /// One-shot polling timer, null whenever polling is off. It is created, started, stopped
        /// and nulled only while m_timerLock is held, and CheckStartCondition reads null as a sign
        /// that polling was turned off.
        /// </summary>
        private System.Timers.Timer m_timer = null;
        /// <summary>
        /// Lock object for m_timer. Both the polling pass and the timer start and stop code take
        /// it, so a poll and a reconfiguration never run at the same time.
        /// </summary>
        private string m_timerLock = string.Empty;
        /// <summary>
        /// Last seen screen-saver state; the lock state below works the same way. Only a difference
        /// from these triggers processing, and both start false, so if the screen saver is already
        /// running when polling begins, the first poll counts it as a change and runs start
        /// processing.
        /// </summary>
        private bool m_bWasScreenSaverRunning = false;
        private bool m_bWasWorkstationLocked = false;
        /// <summary>
        /// Condition whose start processing ran last; the poll reads it to decide which state to
        /// check.
        /// </summary>
        Condition m_startCondition = Condition.COND_NONE;
        /// <summary>
        /// Copies of the local settings. ConfigureFromSettings fills them while the plug-in is
        /// enabled and the mode is not disabled, and resets them to empty, false or null otherwise.
        /// </summary>
        private string m_settingPlugInStartStatus = "";
        private string m_settingPlugInEndStatus = "";
        private string m_settingStatusNotes = "";
        private string m_settingBluetoothDeviceName = "";
        private string m_settingBluetoothDeviceID = "";
        private string m_settingEndStatusProcessingMode = END_STATUS_MODE_PREVIOUS;
        private bool m_bSetStatusNotes = false;
        private bool m_bUseStatusFilterList = false;
        /// <summary>
        /// Status ids for which start processing may change the status when m_bUseStatusFilterList
        /// is set. It is null after settings are cleared; the filter loop then finds no match.
        /// </summary>
        private string[] m_settingStatusFilterList = null;
        /// <summary>
        /// Set by Initialize and cleared by Shutdown; while it is false, ConfigureFromSettings
        /// leaves the settings empty and keeps polling off.
        /// </summary>
        private bool m_bPlugInIsEnabled = false;
        /// <summary>
        /// Status id that the last start processing actually requested, or null if it requested
        /// none. It is passed to end processing, which restores only when the user still has this
        /// status.
        /// </summary>
        private string m_statusSetByStartProcessing;

        /// <summary>
        /// Operating mode parsed from AutoStatusChanger_Mode. Only MODE_SCREEN_SAVER starts the
        /// polling timer; the other modes stop it.
        /// </summary>
        public enum ChangeMode
        {
            MODE_DISABLED = 0,
            MODE_SCREEN_SAVER,
            MODE_BLUETOOTH,
        }
        ChangeMode m_settingMode = ChangeMode.MODE_DISABLED;

        /// <summary>
        /// Lazily creates one shared instance on first access; the lock makes concurrent first
        /// calls receive the same object.
        /// </summary>
        public static StatusChangerRuntime Instance
        {
            get
            {
                lock (syncRoot)
                {
                    if (StatusChangerRuntime.s_statusRuntime == null)
                    {
                        StatusChangerRuntime.s_statusRuntime = new StatusChangerRuntime();
                    }
                    return StatusChangerRuntime.s_statusRuntime;
                }
            }
        }

        /// <summary>
        /// User id and status id captured by start processing. ClearState empties both together,
        /// and end processing and SetUserStatus act only for the user held in m_ProcessUser.
        /// </summary>
        string m_PreviousStatus = "";
        string m_ProcessUser = "";

        /// <summary>
        /// People objects created once in the constructor from the connection's session and reused
        /// for every status read and update.
        /// </summary>
        private PeopleManager _peopleManager;
        private UserStatusList _userStatusList;

        /// <summary>
        /// Creates the status objects from the current session and subscribes to the settings
        /// dialog's apply event, so later saves reconfigure the plug-in. It starts with no user
        /// state, and the plug-in stays disabled until Initialize is called.
        /// </summary>
        public StatusChangerRuntime()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime ctor"))
            {
                TraceTopics.AutoStatusChanger.status("Creating IceLib status objects.");
                _peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
                _userStatusList = new UserStatusList(_peopleManager);

                TraceTopics.AutoStatusChanger.status("Registering our interest in the SettingValuesApplied callout from the config dialog.");
                PELMEDEX.ThinClient.Config.SettingsMain.SettingValuesApplied += new System.EventHandler(SettingsMain_SettingValuesApplied);

                TraceTopics.AutoStatusChanger.status("Clearing the internal state of the plugin.");
                ClearState();
            }
        }

        /// <summary>
        /// Turns the plug-in on and applies the settings. The flag must be set first because
        /// ConfigureFromSettings reads it to decide whether to load settings and start polling;
        /// exceptions are logged, not passed to the caller.
        /// </summary>
        public void Initialize()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.Initialize"))
            {
                try
                {
                    TraceTopics.AutoStatusChanger.status("Setting internal state of plugin to be enabled.");
                    m_bPlugInIsEnabled = true;

                    TraceTopics.AutoStatusChanger.status("Configuring AutoStatusChanger behavior from settings.");
                    ConfigureFromSettings();
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught during StatusChangerRuntime's initialize routine.");
                }
            }
        }
        /// <summary>
        /// Reports the flag set by Initialize and cleared by Shutdown.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_bPlugInIsEnabled;
            }
        }
        /// <summary>
        /// Turns the plug-in off, then reapplies settings. With the flag false,
        /// ConfigureFromSettings clears the copies of the settings and HandleStartConditionTimer
        /// stops and drops the timer; the recorded user state is left as it is.
        /// </summary>
        public void Shutdown()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.Shutdown"))
            {
                TraceTopics.AutoStatusChanger.status("Setting internal state of plugin to be disabled.");
                m_bPlugInIsEnabled = false;

                TraceTopics.AutoStatusChanger.status("Configuring AutoStatusChanger behavior from settings.");
                ConfigureFromSettings();
            }
        }

        /// <summary>
        /// Runs each time the settings dialog applies values. Any exception is logged here and does
        /// not propagate back into the dialog's event.
        /// </summary>
        void SettingsMain_SettingValuesApplied(object sender, System.EventArgs e)
        {
            using (TraceTopics.AutoStatusChanger.scope("SettingsMain_SettingValuesApplied.  User saved changes on config dialog.  Configure the AutoStatusChanger as appropriate."))
            {
                try
                {
                    ConfigureFromSettings();
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught processing setting values applied callout from client's configuration dialog.");
                }
            }
        }

        // Returns the current user name, or "" if the connection to the server is not up.
        private string GetUserName()
        {
            if (ConnManager.Up == true)
            {
                return ConnManager.User;
            }

            return "";
        }

        /// <summary>
        /// Win32 call used here only with SPI_GETSCREENSAVERRUNNING. It returns 0 on failure and
        /// otherwise writes a nonzero value to lpvParam when the screen saver is running.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll",
             CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SystemParametersInfo(
           int uAction, int uParam, ref int lpvParam,
           int fuWinIni);

        const int SPI_GETSCREENSAVERRUNNING = 0x0072;
        /// <summary>
        /// Asks Windows whether the screen saver is running. A failed call or an exception is
        /// logged and reported as not running, which the poll treats as a change when the last seen
        /// state was running.
        /// </summary>
        bool IsScreenSaverRunning()
        {
            using (TraceTopics.AutoStatusChanger.scope("TCStatusChanger.IsScreenSaverRunning"))
            {
                // Default to saying that the screen saver is not running
                bool bScreenSaverRunning = false;

                try
                {
                    // The starting value -1 is read only in the success branch, after the call has
                    // overwritten it.
                    int nScreenSaverRunning = -1;

                    // Ask Windows whether the screen saver is currently running.
                    if (SystemParametersInfo(SPI_GETSCREENSAVERRUNNING, 0, ref nScreenSaverRunning, 0) == 0)
                    {
                        TraceTopics.AutoStatusChanger.error("Unable to determine if screen saver is running.  SystemParametersInfo(SPI_GETSCREENSAVERRUNNING, 0, ref screenSaverRunning, 0) returned 0.");
                    }
                    else
                    {
                        // Any nonzero value counts as running.
                        bScreenSaverRunning = (nScreenSaverRunning != 0) ? true : false;
                    }
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught trying to determine if screen saver is running.");
                }

                TraceTopics.AutoStatusChanger.verbose("Return: {}", bScreenSaverRunning);

                return bScreenSaverRunning;
            }
        }

        /// <summary>
        /// Treats the workstation as locked when switching to the "Default" desktop fails, which
        /// happens while another desktop, such as the secure lock desktop, holds input. If the
        /// desktop cannot be opened or an exception occurs, the result is unlocked.
        /// </summary>
        bool IsWorkstationLocked()
        {
            using (TraceTopics.AutoStatusChanger.scope("TCStatusChanger.IsWorkstationLocked"))
            {
                bool bLocked = false;

                try
                {
#pragma warning disable 0612
                    // Opens the default desktop with switch rights only; a zero handle skips the
                    // test and leaves bLocked false.
                    System.IntPtr hDesktop = PInvoke.OpenDesktop("Default", 0, false, PInvoke.ACCESS_TYPE.DESKTOP_SWITCHDESKTOP);
#pragma warning restore 0612

                    if (hDesktop != System.IntPtr.Zero)
                    {
                        if (PInvoke.SwitchDesktop(hDesktop) == false)
                        {
                            bLocked = true;
                        }
                        // The handle is closed whether or not the switch succeeded, on the only
                        // path where it was opened.
                        PInvoke.CloseDesktop(hDesktop);
                    }
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught trying to determine if the workstation is locked.");
                }

                TraceTopics.AutoStatusChanger.verbose("Return: {}", bLocked);

                return bLocked;
            }
        }

        /// <summary>
        /// Timer callback that runs one poll. It stops the timer, checks the screen saver first and
        /// then the lock, and lets at most one of them change state per pass. The finally block
        /// restarts the timer, so each poll starts 5000 ms after the previous pass finishes, not on
        /// a fixed beat.
        /// </summary>
        void CheckStartCondition(System.Object sender, ElapsedEventArgs e)
        {
            using (TraceTopics.AutoStatusChanger.scope(99, "TCStatusChanger.CheckStartCondition"))
            {
                TraceTopics.AutoStatusChanger.note_at_level(99, "Obtaining lock.");
                // Holding the timer lock for the whole pass keeps HandleStartConditionTimer from
                // stopping or replacing the timer mid-poll.
                lock (m_timerLock)
                {
                    bool bHandleStart = false;

                    try
                    {
                        if (m_timer != null)
                        {
                            // Stop the timer since this call could take awhile (longer than
                            // the poll pause time).
                            m_timer.Stop();

                            // Post-set bHandleStart to true
                            bHandleStart = true;

                            // The screen saver is checked when nothing has started or when it is
                            // the start condition. Example: pass 1 sees it running (false to true)
                            // and calls start processing with COND_SCREEN_SAVER. Pass 2 sees no
                            // change and skips the lock check, since the condition is now
                            // COND_SCREEN_SAVER. Pass 3 sees it stopped and calls end processing
                            // with the stored status.
                            if (m_startCondition == Condition.COND_NONE || m_startCondition == Condition.COND_SCREEN_SAVER)
                            {
                                if (IsScreenSaverRunning() != m_bWasScreenSaverRunning)
                                {
                                    // The log text is built from the old flag before it is
                                    // flipped, so an old value of true logs that it is now not
                                    // running.
                                    TraceTopics.AutoStatusChanger.status("Screen saver status changed.  Now it is {}running.", (m_bWasScreenSaverRunning == true) ? ("not ") : (""));
                                    m_bWasScreenSaverRunning = !m_bWasScreenSaverRunning;
                                    // Don't need to check workstation lock as well in this timer pass
                                    bHandleStart = false;

                                    if (m_bWasScreenSaverRunning == false)
                                    {
                                        // Leaving the condition: restores from the status this
                                        // plug-in set, if any, and resets the start condition to
                                        // COND_NONE.
                                        ProcessEndCondition(m_statusSetByStartProcessing);
                                    }
                                    else
                                    {
                                        // Entering the condition: the ref field is reset to null
                                        // and is then set to the start status only if the update
                                        // request was issued.
                                        ProcessStartCondition(Condition.COND_SCREEN_SAVER, ref m_statusSetByStartProcessing);
                                    }
                                }
                            }

                            // The lock is checked only when the screen-saver check changed nothing
                            // this pass and the start condition is COND_NONE or
                            // COND_WORKSTATION_LOCKED. While the screen saver holds the start
                            // condition, a lock is not acted on, and while the lock holds it, the
                            // screen saver is not checked.
                            if (bHandleStart == true && (m_startCondition == Condition.COND_NONE || m_startCondition == Condition.COND_WORKSTATION_LOCKED))
                            {
                                // Same flip-and-dispatch pattern as the screen-saver branch, using
                                // the lock state and COND_WORKSTATION_LOCKED.
                                if (IsWorkstationLocked() != m_bWasWorkstationLocked)
                                {
                                    TraceTopics.AutoStatusChanger.status("Workstation locked status changed.  Now it is {}locked.", (m_bWasWorkstationLocked == true) ? ("not ") : (""));
                                    m_bWasWorkstationLocked = !m_bWasWorkstationLocked;
                                    // Don't need to check screen saver as well in this timer pass
                                    bHandleStart = false;

                                    if (m_bWasWorkstationLocked == false)
                                    {
                                        ProcessEndCondition(m_statusSetByStartProcessing);
                                    }
                                    else
                                    {
                                        ProcessStartCondition(Condition.COND_WORKSTATION_LOCKED, ref m_statusSetByStartProcessing);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Timer was null.  We were in the middle of shutting down.  Skip horrid polling logic
                            TraceTopics.AutoStatusChanger.note_at_level(99, "User has shut the AutoStatusChanger plug-in down.  Skipping this check.");
                        }
                    }
                    catch (System.Exception inner)
                    {
                        // An exception ends this pass but not polling, because the finally block
                        // still restarts the timer.
                        TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in TCStatusChanger.CheckStartCondition");
                    }
                    finally
                    {
                        // Restart the timer now that we've done the polling check.
                        if (m_timer != null)
                        {
                            // Null here means polling was turned off before this pass took the
                            // lock, so the timer stays off.
                            m_timer.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the recorded user and status when a different user is now connected. State is kept
        /// when no user was recorded, when the current name is empty because the connection is
        /// down, or when the names match, so a disconnect alone does not lose the status to
        /// restore.
        /// </summary>
        void CheckUserAndClearState()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.CheckUserAndClearState"))
            {
                try
                {
                    // Check to see if we're processing a user's status who is NOT who is logged in
                    // right now.

                    if (m_ProcessUser != null && m_ProcessUser.Length > 0)
                    {
                        string username = GetUserName();
                        if (username != null && username.Length > 0)
                        {
                            if (username != m_ProcessUser)
                            {
                                TraceTopics.AutoStatusChanger.status("Plug-In was holding state information for user '{}'.  This is being discarded because a new connection has been established for user '{}'", m_ProcessUser, username);
                                ClearState();
                            }
                        }
                        else
                        {
                            TraceTopics.AutoStatusChanger.status("Nothing to clear.  The user we're holding state information for ( '{}' ) is who is currently logged on.", m_ProcessUser);
                        }
                    }
                    else
                    {
                        TraceTopics.AutoStatusChanger.status("Nothing to clear.  We're not holding any state information for a user.");
                    }
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught clearing user and state.");
                }
            }
        }

        /// <summary>
        /// Empties the recorded user and prior status together. Only m_ProcessUser is tested; start
        /// processing writes a prior status only after recording a non-empty user, which keeps the
        /// two in step.
        /// </summary>
        void ClearState()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.ClearState"))
            {
                try
                {
                    if (m_ProcessUser.Length > 0)
                    {
                        TraceTopics.AutoStatusChanger.status("Clearing state for user '{}'.  Previous status was '{}'", m_ProcessUser, m_PreviousStatus);
                        m_ProcessUser = "";
                        m_PreviousStatus = "";
                    }
                    else
                    {
                        TraceTopics.AutoStatusChanger.status("No user's state to clear at this time.");
                    }
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught clearing the runtime engine's current user state.");
                }
            }
        }

        /// <summary>
        /// Starts or stops polling to match the current flags. Polling runs only when the plug-in
        /// is enabled and the mode is MODE_SCREEN_SAVER; otherwise the timer is stopped and set to
        /// null, which CheckStartCondition reads as a shutdown. Nothing happens at all when the
        /// main form is missing.
        /// </summary>
        private void HandleStartConditionTimer()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.HandleStartConditionTimer"))
            {
                if (PrimeForm.Form != null)
                {
                    if (m_bPlugInIsEnabled == true && m_settingMode == ChangeMode.MODE_SCREEN_SAVER)
                    {
                        TraceTopics.AutoStatusChanger.status("Obtaining timer lock.");

                        lock (m_timerLock)
                        {
                            TraceTopics.AutoStatusChanger.status("Ensuring start condition polling check timer is up and running.");
                            if (m_timer == null)
                            {
                                TraceTopics.AutoStatusChanger.status("Creating polling timer.");
                                m_timer = new System.Timers.Timer();
                                // With AutoReset off, each Elapsed fires once and
                                // CheckStartCondition restarts the timer itself, so two polls
                                // never overlap.
                                m_timer.AutoReset = false;
                                m_timer.Elapsed += new ElapsedEventHandler(CheckStartCondition);
                            }

                            // Start the timer every-time we register our interest because we might
                            // be restarting it after the connection went down earlier (i.e. the
                            // timer being stopped under those conditions doesn't mean that it won't
                            // be needed again)
                            TraceTopics.AutoStatusChanger.status("Starting polling timer.");
                            // The interval is set on every start, so a timer that already exists
                            // also gets the 5000 ms value.
                            m_timer.Interval = 5000;
                            m_timer.Start();
                        }
                    }
                    else
                    {
                        // No longer interested in doing anything with the timer.  Make sure it is stopped.
                        TraceTopics.AutoStatusChanger.status("Obtaining timer lock.");
                        lock (m_timerLock)
                        {
                            if (m_timer != null)
                            {
                                TraceTopics.AutoStatusChanger.status("Stopping start condition check timer.");
                                m_timer.Stop();
                                // Dropping the reference means the next enable creates a fresh
                                // timer with its own Elapsed subscription.
                                m_timer = null;
                            }
                            else
                            {
                                TraceTopics.AutoStatusChanger.status("Start condition check timer was null.  Nothing to stop.");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the settings and applies them. Calls from other threads are queued to the main
        /// form's thread with BeginInvoke and return at once, so the settings may not be applied
        /// yet when the caller continues. Settings are read only when the plug-in is enabled and
        /// the mode is not disabled, otherwise every copy is reset; in both cases the polling timer
        /// is then brought in line.
        /// </summary>
        public void ConfigureFromSettings()
        {
            if (PrimeForm.Form != null)
            {
                if (PrimeForm.Form.InvokeRequired == true)
                {
                    TraceTopics.AutoStatusChanger.note("StatusChangerRuntime.ConfigureFromSettings (invoke)");
                    // MethodInvoker re-enters this same method on the UI thread, where
                    // InvokeRequired is false and the body runs.
                    PrimeForm.Form.BeginInvoke(new System.Windows.Forms.MethodInvoker(ConfigureFromSettings), null);
                }
                else
                {
                    using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.ConfigureFromSettings"))
                    {
                        TraceTopics.AutoStatusChanger.status("AutoStatusChanger's PlugInEnabled is set to {}", m_bPlugInIsEnabled);

                        string modeString = null;
                        modeString = LocalSettings.GetValue("AutoStatusChanger_Mode", "MODE_DISABLED");
                        TraceTopics.AutoStatusChanger.status("Retrieved runtime mode of '{}'", modeString);
                        // The match ignores case: 'mode_screen_saver' selects MODE_SCREEN_SAVER,
                        // while an unknown value such as 'MODE_IDLE' falls to MODE_DISABLED.
                        switch (modeString.ToUpperInvariant())
                        {
                            case "MODE_SCREEN_SAVER":
                                m_settingMode = ChangeMode.MODE_SCREEN_SAVER;
                                TraceTopics.AutoStatusChanger.status("Setting mode to MODE_SCREEN_SAVER");
                                break;
                            case "MODE_BLUETOOTH":
                                m_settingMode = ChangeMode.MODE_BLUETOOTH;
                                TraceTopics.AutoStatusChanger.status("Setting mode to MODE_BLUETOOTH");
                                break;
                            default:
                                TraceTopics.AutoStatusChanger.status("Setting mode to MODE_DISABLED.  Value read in from settings was '{}' and is not supported.", modeString);
                                m_settingMode = ChangeMode.MODE_DISABLED;
                                break;
                        }

                        // Only do this work if the runtime is currently set to active
                        if (m_bPlugInIsEnabled == true && m_settingMode != ChangeMode.MODE_DISABLED)
                        {
                            // Start and end statuses are status ids; they are compared as plain
                            // strings with the ids read from the server in start and end
                            // processing.
                            m_settingPlugInStartStatus = LocalSettings.GetValue("AutoStatusChanger_StartStatus", "");
                            m_settingPlugInEndStatus = LocalSettings.GetValue("AutoStatusChanger_EndStatus", "");
                            m_bUseStatusFilterList = LocalSettings.GetValue("AutoStatusChanger_CheckStatusFilterList", false);
                            // Multi-value setting that defaults to an empty array; with the filter
                            // on, an empty list matches no status.
                            m_settingStatusFilterList = LocalSettings.GetValues("AutoStatusChanger_FilterStatusList", new string[0]);
                            // Defaults to restoring the previous status when no mode is stored.
                            m_settingEndStatusProcessingMode = LocalSettings.GetValue("AutoStatusChanger_EndStatusMode", END_STATUS_MODE_PREVIOUS);
                            m_bSetStatusNotes = LocalSettings.GetValue("AutoStatusChanger_SetStatusNotes", false);
                            m_settingStatusNotes = LocalSettings.GetValue("AutoStatusChanger_StatusNotes", "");

                            m_settingBluetoothDeviceName = LocalSettings.GetValue("AutoStatusChanger_Bluetooth_DeviceName", "");
                            m_settingBluetoothDeviceID = LocalSettings.GetValue("AutoStatusChanger_Bluetooth_DeviceID", "");

                            TraceTopics.AutoStatusChanger.status("StartStatus='{}', EndStatus='{}', UseFilteredStatusListForStartStatus={}, EndStatusProcessingMode='{}', SetStatusNotes={}, StatusNotesText='{}'", m_settingPlugInStartStatus, m_settingPlugInEndStatus, m_bUseStatusFilterList, m_settingEndStatusProcessingMode, m_bSetStatusNotes, m_settingStatusNotes);

                            if (m_settingStatusFilterList != null)
                            {
                                TraceTopics.AutoStatusChanger.status("There are {} status in the status filter list.", m_settingStatusFilterList.Length);
                                int nFilterIndex;
                                for (nFilterIndex = 0; nFilterIndex < m_settingStatusFilterList.Length; nFilterIndex++)
                                {
                                    TraceTopics.AutoStatusChanger.status("Filter Status {} -> '{}'", nFilterIndex, m_settingStatusFilterList[nFilterIndex]);
                                }
                            }
                            else
                            {
                                TraceTopics.AutoStatusChanger.status("No filter status list supplied.");
                            }
                        }
                        else
                        {
                            TraceTopics.AutoStatusChanger.status("Clearing AutoStatusChanger plug-in settings because we're no longer enabled.");
                            m_settingPlugInStartStatus = "";
                            m_settingPlugInEndStatus = "";
                            m_bUseStatusFilterList = false;
                            m_settingStatusFilterList = null;
                            // An empty end-status mode is not END_STATUS_MODE_PREVIOUS, so end
                            // processing run after this point would use the end status, which is
                            // also emptied here, and would restore nothing.
                            m_settingEndStatusProcessingMode = "";
                            m_settingBluetoothDeviceName = "";
                            m_settingBluetoothDeviceID = "";
                            m_bSetStatusNotes = false;
                            m_settingStatusNotes = "";
                        }

                        // Called after the flag and the mode are settled, because it reads both to
                        // decide whether polling should run.
                        HandleStartConditionTimer();
                    }
                }
            }
            else
            {
                TraceTopics.AutoStatusChanger.warning("Unable to configure the start auto status changer plug in.  PrimeForm is NULL so it won't be running.  :-(");
            }
        }

        /// <summary>
        /// Records the condition and the connected user, reads the user's current status, and sets
        /// the configured start status when the filter allows it. StatusSetByStartProcessing is
        /// reset to null first and is set to the start status only when SetUserStatus issued the
        /// request, so end processing knows whether anything needs undoing.
        /// </summary>
        bool ProcessStartCondition(Condition StartCondition, ref string StatusSetByStartProcessing)
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.ProcessStartCondition"))
            {
                bool bReturn = false;

                try
                {
                    // Record the start condition set that we are doing start-condition processing for
                    // This way the end condition processing can do error-checking and ensure it is
                    // running with a particular start condition already previously set.
                    TraceTopics.AutoStatusChanger.status("StartCondition={}", StartCondition);
                    // Set before anything can fail, so later polls check only this condition even
                    // when the status could not be changed.
                    m_startCondition = StartCondition;
                    StatusSetByStartProcessing = null;

                    // Clear our internal state information about who we were changing status for in the past.  Note
                    // that it is possible the state info could still be there if the screen saver was run twice
                    // in a row and the plug-in didn't have time to do end processing before being deactivated.
                    //
                    // Be sure to check this before checking further conditions below because this statement is doing
                    // useful state maintenance.
                    ClearState();

                    // With the connection down, no user is recorded and StatusSetByStartProcessing
                    // stays null, so the matching end processing changes nothing.
                    if (ConnManager.Up == true)
                    {
                        TraceTopics.AutoStatusChanger.status("Connection to the server is up.");

                        // Record the user who we're doing status changing for
                        m_ProcessUser = GetUserName();
                        if (m_ProcessUser != null && m_ProcessUser.Length > 0)
                        {
                            TraceTopics.AutoStatusChanger.status("Getting current user status for user '{}'", m_ProcessUser);

                            UserStatus statusToChange = null;
                            // Use IceLib API to get current status information
                            try
                            {
                                // The user is watched only around the single indexer read. A
                                // failure leaves statusToChange null, and m_PreviousStatus stays
                                // empty from ClearState.
                                _userStatusList.StartWatching(new string[] { m_ProcessUser });
                                statusToChange = _userStatusList[m_ProcessUser];
                                _userStatusList.StopWatching();
                            }
                            catch (System.Exception ex)
                            {
                                TraceTopics.AutoStatusChanger.warning("Error retrieved trying to get user status for user: {}, error: {}", m_ProcessUser, ex.Message);
                            }

                            if (statusToChange != null)
                            {
                                // The status id is kept rather than display text, because end
                                // processing may restore it and the filter below compares against
                                // it.
                                m_PreviousStatus = statusToChange.StatusMessageDetails.Id;
                                TraceTopics.AutoStatusChanger.status("Retrieved status of '{}'", m_PreviousStatus);
                            }
                            else
                            {
                                TraceTopics.AutoStatusChanger.warning("Unable to obtain user's current status.  Did the connection to the server just go down?");
                            }

                            bool bSetStatus = false;
                            // The filter uses an exact, case-sensitive id match. Example: with a
                            // filter of 'Available' and 'At Lunch', a prior status of 'Available'
                            // gets the start status, while 'Do Not Disturb' is left untouched. A
                            // status that could not be read stays empty and matches only an empty
                            // list entry.
                            if (m_bUseStatusFilterList == true)
                            {
                                TraceTopics.AutoStatusChanger.note("User has the AutoStatusChanger set up it should only do start processing for a set of statuses.  Processing to see if we're in one of the selected statuses.");
                                bSetStatus = false;

                                int nIndex;
                                if (m_settingStatusFilterList != null)
                                {
                                    for (nIndex = 0; nIndex < m_settingStatusFilterList.Length; nIndex++)
                                    {
                                        if (m_settingStatusFilterList[nIndex] == m_PreviousStatus)
                                        {
                                            TraceTopics.AutoStatusChanger.status("Found match in selected status list of '{}'", m_settingStatusFilterList[nIndex]);
                                            bSetStatus = true;
                                            break;
                                        }
                                    }
                                }

                                TraceTopics.AutoStatusChanger.status("Result to see if our status of '{}' is in the selected status list is {}", m_PreviousStatus, bSetStatus);
                            }
                            else
                            {
                                TraceTopics.AutoStatusChanger.status("User always wants the AutoStatusChanger to change their status.");
                                bSetStatus = true;
                            }

                            if (bSetStatus == true)
                            {
                                TraceTopics.AutoStatusChanger.status("Now setting status to '{}', Set status notes is {}, Status notes are '{}'", m_settingPlugInStartStatus, m_bSetStatusNotes, m_settingStatusNotes);
                                // Notes are passed only when the notes setting is on; null tells
                                // SetUserStatus to leave the notes alone. No toast is requested
                                // for the start change.
                                if (SetUserStatus(m_settingPlugInStartStatus, (m_bSetStatusNotes == true ? m_settingStatusNotes : null), false))
                                {
                                    // Set once the update request was sent, before the server
                                    // confirms it; a later rejection still leaves this value in
                                    // place.
                                    StatusSetByStartProcessing = m_settingPlugInStartStatus;
                                }
                            }
                        }
                        else
                        {
                            TraceTopics.AutoStatusChanger.warning("Could not get the user name associated with this session.  We can't set the user's status if we don't know who they are.");
                        }
                    }
                    else
                    {
                        TraceTopics.AutoStatusChanger.warning("Unable to set the user's status because connection to the server is down.");
                    }
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in processing the start condition.  Setting up the return value from this method to false.");
                    bReturn = false;
                }

                TraceTopics.AutoStatusChanger.verbose("Return: {}", bReturn);

                return bReturn;
            }
        }

        /// <summary>
        /// Undoes start processing for the condition that just ended. It resets the start
        /// condition, then restores a status only when start processing set one, the same user is
        /// still connected and the server reports that user still in exactly the status the plug-in
        /// set. A status the user picked in the meantime is left alone, and recorded state is
        /// cleared at the end on every path that does not throw.
        /// </summary>
        bool ProcessEndCondition(string StatusSetByStartConditionProcessing)
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.ProcessEndCondition"))
            {
                bool bReturn = true;

                try
                {
                    // If we have a user name then determine what processing we need to do to put their status back
                    TraceTopics.AutoStatusChanger.status("Resetting start condition to COND_NONE.");
                    // Reset first so the next poll watches both conditions again, whatever happens
                    // below.
                    m_startCondition = Condition.COND_NONE;

                    if (StatusSetByStartConditionProcessing != null && StatusSetByStartConditionProcessing.Length > 0)
                    {
                        TraceTopics.AutoStatusChanger.status("Status set by start condition processing was '{}'", StatusSetByStartConditionProcessing);

                        string UserName = GetUserName();
                        if (UserName != null && UserName.Length > 0)
                        {
                            // Ensure the user name matches the user we were doing processing for
                            TraceTopics.AutoStatusChanger.status("Current user is set to '{}'", UserName);

                            // When a different user is connected, their status is not touched; the
                            // stale state is cleared below along with the rest.
                            if (UserName == m_ProcessUser)
                            {
                                TraceTopics.AutoStatusChanger.status("End processing user check passed.  The state user name matches the user that is currently logged on of '{}'", UserName);

                                if (ConnManager.Up == true)
                                {
                                    TraceTopics.AutoStatusChanger.status("Connection to the server is up.  Getting user's status.");

                                    UserStatus StatusToChangeFrom = null;
                                    try
                                    {
                                        _userStatusList.StartWatching(new string[] { m_ProcessUser });
                                        StatusToChangeFrom = _userStatusList[m_ProcessUser];
                                        _userStatusList.StopWatching();
                                    }
                                    catch (System.Exception ex)
                                    {
                                        TraceTopics.AutoStatusChanger.warning("Error received while retrieving user status: {}", ex.Message);
                                    }

                                    if (StatusToChangeFrom != null)
                                    {
                                        TraceTopics.AutoStatusChanger.status("Retrieved status of '{}'", StatusToChangeFrom.StatusMessageDetails.Id);

                                        // Example: start processing set 'Away' over 'Available'.
                                        // If the user is still 'Away', the restore goes ahead; if
                                        // they switched to 'Busy' while locked, nothing is
                                        // changed.
                                        if (StatusSetByStartConditionProcessing == StatusToChangeFrom.StatusMessageDetails.Id)
                                        {
                                            TraceTopics.AutoStatusChanger.status("The current status of the user '{}' is '{}' which is what the auto status changer set it to during its start processing.  Time to see what the user wants their status set back to.", UserName, StatusToChangeFrom.StatusMessageDetails.Id);

                                            string StatusToSetStatusBackTo = "";
                                            // With END_STATUS_MODE_PREVIOUS the target is the
                                            // captured prior status, for example back to
                                            // 'Available'; any other mode uses the configured end
                                            // status.
                                            if (m_settingEndStatusProcessingMode == END_STATUS_MODE_PREVIOUS)
                                            {
                                                TraceTopics.AutoStatusChanger.status("User wants us to set their status to what it was before their status was auto-changed.  Status before the plug-in did it's start processing was '{}'.  Resetting to that status.", m_PreviousStatus);
                                                StatusToSetStatusBackTo = m_PreviousStatus;
                                            }
                                            else
                                            {
                                                TraceTopics.AutoStatusChanger.note("User wants the auto status changer to set their status to '{}'.", m_settingPlugInEndStatus);
                                                StatusToSetStatusBackTo = m_settingPlugInEndStatus;
                                            }

                                            // An empty target, such as a prior status that could
                                            // not be read, skips the change; a target equal to the
                                            // current status is skipped as well, so no needless
                                            // update is sent.
                                            if ((StatusToSetStatusBackTo != null) && (StatusToSetStatusBackTo.Length > 0))
                                            {
                                                if (StatusToSetStatusBackTo != StatusToChangeFrom.StatusMessageDetails.Id)
                                                {
                                                    TraceTopics.AutoStatusChanger.status("Beginning process to set user's status to '{}'.", StatusToSetStatusBackTo);
                                                    // Unlike start processing, notes are left unchanged
                                                    // and a toast is requested.
                                                    SetUserStatus(StatusToSetStatusBackTo, null, true);
                                                }
                                                else
                                                {
                                                    TraceTopics.AutoStatusChanger.status("The user's status is already set to '{}'.  The auto status changer is NOT going to try to set the user's status to a status they're already in.", StatusToChangeFrom.StatusMessageDetails.Id);
                                                }
                                            }
                                            else
                                            {
                                                TraceTopics.AutoStatusChanger.status("There is no end status for the plug-in to return to.");
                                            }
                                        }
                                        else
                                        {
                                            TraceTopics.AutoStatusChanger.status("The current status of the user '{}' is '{}' which is NOT what the auto status changer set it to during its start processing ( it was set to '{}' ).  The auto status changer is NOT going to set their status back since the user's status has changed.", UserName, StatusToChangeFrom.StatusMessageDetails.Id, StatusSetByStartConditionProcessing);
                                        }
                                    }
                                    else
                                    {
                                        TraceTopics.AutoStatusChanger.warning("Nothing was returned for the user's current status.  Aborting condition end processing.");
                                    }
                                }
                                else
                                {
                                    TraceTopics.AutoStatusChanger.warning("Connection to the server is down.  Unable to perform end condition processing.");
                                }
                            }
                            else
                            {
                                TraceTopics.AutoStatusChanger.warning("State data in the plug-in is for different user!  We don't want to set the status for the wrong user!  Clearing state.");
                            }
                        }
                        else
                        {
                            TraceTopics.AutoStatusChanger.status("No user is logged in.  We can't perform any status changing even if we wanted to!");
                        }
                    }
                    else
                    {
                        TraceTopics.AutoStatusChanger.status("The auto status changer did not change the user's status during the start condition processing.  It is not going to attempt to change their status during the end condition processing.");
                    }

                    TraceTopics.AutoStatusChanger.status("Clearing the state.");
                    // Clearing here ends the cycle; SetUserStatus then refuses further changes
                    // until start processing records a user again, since no current name equals an
                    // empty m_ProcessUser.
                    ClearState();
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in ProcessEndCondition.");
                    bReturn = false;
                }

                TraceTopics.AutoStatusChanger.verbose("Return: {}", bReturn);

                return bReturn;
            }
        }

        /// <summary>
        /// Sends an asynchronous status update for the recorded user. It acts only when the
        /// connection is up and the current user name is non-empty and equals m_ProcessUser, so it
        /// cannot change another user's status. It returns true once the request is issued; the
        /// server's answer arrives later in UpdateRequestAsyncCompleted.
        /// </summary>
        bool SetUserStatus(string StatusToSet, string Notes, bool ShowToast)
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.SetUserStatus"))
            {
                bool bReturn = false;

                try
                {
                    if (ConnManager.Up == true)
                    {
                        TraceTopics.AutoStatusChanger.status("Getting current user name.");
                        string UserName = GetUserName();
                        TraceTopics.AutoStatusChanger.status("Retrieved '{}' (m_ProcessUser='{}')", UserName, m_ProcessUser);

                        if (UserName != null && UserName.Length > 0 && UserName == m_ProcessUser)
                        {
                            TraceTopics.AutoStatusChanger.status("Setting user status for '{}' to '{}'", UserName, StatusToSet);

                            // IceLib implementation
                            try
                            {
                                // IceLib status change
                                UserStatusUpdate updatedStatus = new UserStatusUpdate(_peopleManager, UserName);
                                TraceTopics.AutoStatusChanger.status("Setting new status id='{}'", StatusToSet);
                                // The status id is turned into full status details through
                                // ConnManager before it is set on the update.
                                updatedStatus.StatusMessageDetails = ConnManager.GetStatusMessageDetails(StatusToSet);
                                // Null leaves the notes untouched, while an empty string is still
                                // assigned and so replaces them.
                                if (Notes != null)
                                {
                                    TraceTopics.AutoStatusChanger.status("Setting StatusToChangeTo.Notes='{}'", Notes);
                                    updatedStatus.Notes = Notes;
                                }
                                else
                                {
                                    TraceTopics.AutoStatusChanger.status("Not making any status note changes.");
                                }

                                // ShowToast is passed along with the request and comes back in the
                                // completion callback as its user state.
                                updatedStatus.UpdateRequestAsync(UpdateRequestAsyncCompleted, ShowToast);
                                bReturn = true;
                            }
                            catch (System.Exception inner)
                            {
                                TraceTopics.AutoStatusChanger.exception(inner, "Exception caught trying to set user status.  Unable to set status for user '{}' to '{}'", UserName, StatusToSet);
                            }
                        }
                        else
                        {
                            // User name didn't match what we were doing processing for
                            TraceTopics.AutoStatusChanger.note("Current user is blank or the current user of '{}' doesn't match our state information for the user of '{}'", UserName, m_ProcessUser);
                        }
                    }
                    else
                    {
                        TraceTopics.AutoStatusChanger.status("Connection is not up.  Can't set user status.");
                    }
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in StatusChangerRuntime.SetUserStatus");
                }

                TraceTopics.AutoStatusChanger.verbose("Return: {}", bReturn);

                return bReturn;
            }
        }

        /// <summary>
        /// Completion handler for the status update. On success it shows a toast only when the
        /// request carried true; on failure it logs the error with the user id. Exceptions here,
        /// including a failed cast, are logged.
        /// </summary>
        private void UpdateRequestAsyncCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.UpdateRequestAsyncCompleted"))
            {
                try
                {
                    UserStatusUpdate userStatusUpdate = (UserStatusUpdate)sender;
                    if (e.Error == null)
                    {
                        // Casts back the ShowToast value handed to UpdateRequestAsync; the cast
                        // needs that value to be a bool.
                        bool showToast = (bool)e.UserState;
                        TraceTopics.AutoStatusChanger.status("ShowToast={}", showToast);
                        if (showToast)
                        {
                            DisplayStatusToast(userStatusUpdate.StatusMessageDetails);
                        }
                    }
                    else // e.Error != null
                    {
                        TraceTopics.AutoStatusChanger.error("Unable to set status for user '{}'. Error: {}", userStatusUpdate.UserId, e.Error.Message);
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.AutoStatusChanger.exception(ex, "Error received displaying status toast");
                }
            }
        }

        /// <summary>
        /// Matches DisplayStatusToast so BeginInvoke can queue it with its one argument.
        /// </summary>
        private delegate void DisplayStatusToastDelegate(StatusMessageDetails StatusDetails);

        /// <summary>
        /// Shows a toast for the given status on the main form's thread, queueing itself there with
        /// BeginInvoke when called from another thread, such as the update completion. The created
        /// StatusToast is not kept; constructing it is the only step taken.
        /// </summary>
        void DisplayStatusToast(StatusMessageDetails StatusDetails)
        {
            if (PrimeForm.Form.InvokeRequired == true)
            {
                TraceTopics.AutoStatusChanger.note("DisplayStatusToast (invoke)");
                PrimeForm.Form.BeginInvoke(new DisplayStatusToastDelegate(DisplayStatusToast), new object[] { StatusDetails });
            }
            else
            {
                using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.DisplayStatusToast"))
                {
                    if (StatusDetails != null)
                    {
                        TraceTopics.AutoStatusChanger.status("Creating StatusToast instance to display to user.");
                        new StatusToast(StatusDetails);
                    }
                    else
                    {
                        TraceTopics.AutoStatusChanger.error("Status was null.  Not showing toast.");
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the connection callbacks: it always drops state that belongs to a different
        /// user, and it reloads the settings only when asked, which only NewConn does.
        /// </summary>
        void UpdateForState(bool CallConfigureFromSettings)
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.UpdateForState"))
            {
                try
                {
                    // Ensure the user we have cached state for is still the user who is currently logged in
                    CheckUserAndClearState();

                    if (CallConfigureFromSettings == true)
                    {
                        TraceTopics.AutoStatusChanger.status("Configuring from settings...");
                        ConfigureFromSettings();
                    }
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in NewConn processing.");
                }
            }
        }

        /// <summary>
        /// New connection: the user check plus a full reconfigure, which also restarts the timer if
        /// polling should be on.
        /// </summary>
        public void NewConn()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.NewConn"))
            {
                try
                {
                    UpdateForState(true);
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in NewConn processing.");
                }
            }
        }

        /// <summary>
        /// Runs only the user check and leaves the timer running; while the connection is down,
        /// start processing records no user and SetUserStatus sends nothing.
        /// </summary>
        public void ConnKilled()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.ConnKilled"))
            {
                try
                {
                    UpdateForState(false);
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in ConnKilled processing.");
                }
            }
        }

        /// <summary>
        /// Same user-only check as ConnKilled.
        /// </summary>
        public void ConnDown()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.ConnDown"))
            {
                try
                {
                    UpdateForState(false);
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in ConnDown processing.");
                }
            }
        }

        /// <summary>
        /// Same user-only check; settings are not reloaded when the connection comes back up.
        /// </summary>
        public void ConnUp()
        {
            using (TraceTopics.AutoStatusChanger.scope("StatusChangerRuntime.ConnUp"))
            {
                try
                {
                    UpdateForState(false);
                }
                catch (System.Exception inner)
                {
                    TraceTopics.AutoStatusChanger.exception(inner, "Exception caught in ConnUp processing.");
                }
            }
        }
    }
}
