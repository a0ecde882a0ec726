/*
 * Detects audio devices being plugged in or removed by polling the device lists reported by the
 * native audio tuning wizard. A query object derived from AQueryAudioDevice does the comparison.
 * QueryNewDeviceAdded compares against a snapshot taken when it was built. QueryOldDeviceRemoved
 * checks whether the selected input and output devices are still listed.
 * ChangeStationAudioDelayJob drives a query from a Win32 timer on its own native window. Start
 * arms a 100 ms timer and each WM_TIMER runs the query. Polling stops once the query raises
 * DeviceNotify or 30 seconds have passed.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using PELMEDEX.Collections;
using PELMEDEX.Interop.Windows;
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;

using AudioTuningWizard = PELMEDEX.Interop.AudioTuningWizard;
using Timer = System.Windows.Forms.Timer;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    #region -- Enums --

    /// <summary>
    /// QueryOldDeviceRemoved combines these two values with OR, giving 3 when both devices are
    /// gone.
    /// </summary>
    public enum DeviceRemoved
    {
        MicrophoneRemoved = 1,
        SpeakersRemoved = 2,
    }

    /// <summary>
    /// The code ORs 1 and 2 into 3 to mean both kinds of device. QueryNewDeviceAdded tests the
    /// setting for exact equality with 3, 2 or 1, so any other value never produces a notification.
    /// </summary>
    public enum DeviceAdded
    {
        MicrophoneAdded = 1,
        SpeakersAdded = 2,
    }

    #endregion

    #region DeviceQueryEventArgs

    /// <summary>
    /// Payload of DeviceNotify. It carries the changed device on each side, with null for a side
    /// that did not trigger the notification.
    /// </summary>
    class DeviceQueryEventArgs : EventArgs
    {
        AudioDeviceSettings _ChangedInputDevice;
        AudioDeviceSettings _ChangedOutputDevice;

        public DeviceQueryEventArgs(
            AudioDeviceSettings changedInputDevice,
            AudioDeviceSettings changedOutputDevice)
            : base()
        {
            _ChangedInputDevice = changedInputDevice;
            _ChangedOutputDevice = changedOutputDevice;
        }

        /// <summary>
        /// Leaves both devices null.
        /// </summary>
        public DeviceQueryEventArgs()
            : base()
        {
        }

        public AudioDeviceSettings ChangedInputDevice
        {
            get { return _ChangedInputDevice; }
            set { _ChangedInputDevice = value; }
        }
        
        public AudioDeviceSettings ChangedOutputDevice
        {
            get { return _ChangedOutputDevice; }
            set { _ChangedOutputDevice = value; }
        }
    }

    #endregion

    #region AQueryAudioDevice

    /// <summary>
    /// Base for the device queries. It holds the selected devices and the DeviceNotify event.
    /// OnTimerTick runs once per poll and returns true after the query has raised its notification,
    /// which tells ChangeStationAudioDelayJob to stop its timer.
    /// </summary>
    abstract class AQueryAudioDevice
    {
        AudioDeviceSettings _SelectedInputDevice;
        AudioDeviceSettings _SelectedOutputDevice;
        
        public abstract bool OnTimerTick();

        /// <summary>
        /// Starts from new AudioDeviceSettings objects rather than null, so the removal checks
        /// always have a value to look up.
        /// </summary>
        public AQueryAudioDevice()
        {
            _SelectedOutputDevice = new AudioDeviceSettings();
            _SelectedInputDevice = new AudioDeviceSettings();
        }

        public AQueryAudioDevice(AudioDeviceSettings inputDevice, AudioDeviceSettings outputDevice)
        {
            _SelectedInputDevice = inputDevice;
            _SelectedOutputDevice = outputDevice;
        }

        #region -- Properties --

        public AudioDeviceSettings SelectedInputDevice
        {
            get { return _SelectedInputDevice; }
            set { _SelectedInputDevice = value; }
        }

        public AudioDeviceSettings SelectedOutputDevice
        {
            get { return _SelectedOutputDevice; }
            set { _SelectedOutputDevice = value; }
        }

        #endregion //-- Properties --

        #region Events

        public event DeviceNotifyHandler DeviceNotify;

        /// <summary>
        /// Passes the query itself as sender. A handler's exception propagates to the caller; each
        /// subclass catches it and logs it.
        /// </summary>
        protected void FireDeviceNotify(AudioDeviceSettings changedInputDevice,
                    AudioDeviceSettings changedOutputDevice)
        {
            if (null != DeviceNotify)
                DeviceNotify(this, new DeviceQueryEventArgs(changedInputDevice, changedOutputDevice));
        }

        #endregion //Events
    }

    #endregion

    #region QueryNewDeviceAdded

    /// <summary>
    /// <seealso cref="DeviceAdded"/>
    /// </summary>
    class QueryNewDeviceAdded : AQueryAudioDevice
    {
        DeviceAdded _DeviceAdded;
        ReadOnlyCollection<AudioDeviceSettings> _InitialInputDevices;
        ReadOnlyCollection<AudioDeviceSettings> _InitialOutputDevices;

        #region -- Properties --

        public DeviceAdded WhichDeviceAdded
        {
            get { return _DeviceAdded; }
            set { _DeviceAdded = value; }
        }

        #endregion

        #region -- Constructors --

        public QueryNewDeviceAdded()
            : base()
        {
            // The value 3 means a notification needs both a new input and a new output device,
            // found on the same poll.
            _DeviceAdded = DeviceAdded.MicrophoneAdded | DeviceAdded.SpeakersAdded;
            InitializeDeviceLists();
        }

        public QueryNewDeviceAdded(
            AudioDeviceSettings inputDevice, 
            AudioDeviceSettings outputDevice, 
            DeviceAdded flags)
            : base(inputDevice, outputDevice)
        {
            _DeviceAdded = flags;
            InitializeDeviceLists();
        }

        #endregion // -- Constructors --

        /// <summary>
        /// Takes the baseline at construction, so devices already present then are never reported
        /// as added. Each native call fills a 512-character buffer, whose capacity is passed as the
        /// limit, with entries separated by '|'.
        /// </summary>
        private void InitializeDeviceLists()
        {
            using (var scope = TraceTopics.Application.scope())
            {
                System.Text.StringBuilder initialInputDevices = new System.Text.StringBuilder(512);
                System.Text.StringBuilder initialOutputDevices = new System.Text.StringBuilder(512);

                AudioTuningWizard.AudioTuningWizardDialog.GetAvailableAudioInputDevices(
                    initialInputDevices, 
                    initialInputDevices.Capacity);

                AudioTuningWizard.AudioTuningWizardDialog.GetAvailableAudioOutputDevices(
                    initialOutputDevices, 
                    initialOutputDevices.Capacity);

                // For example, a buffer holding A|B splits into two strings, which
                // GetDevicesFromStrings turns into the baseline list.
                _InitialInputDevices = AudioDeviceSettings.GetDevicesFromStrings(
                    initialInputDevices.ToString().Split(new char[] { '|' })
                );

                _InitialOutputDevices = AudioDeviceSettings.GetDevicesFromStrings(
                    initialOutputDevices.ToString().Split(new char[] { '|' })
                );
            }
        }

        /// <summary>
        /// Reads the lists the same way as the snapshot, collects every current device the snapshot
        /// lacks, and notifies with the first addition on each side the flags require. Returns true
        /// once a notification was attempted, even if the handler threw. Returns false when nothing
        /// qualifying was found or reading the lists failed.
        /// </summary>
        public override bool OnTimerTick()
        {
            bool bRet = false;

            using (var scope = TraceTopics.Application.scope())
            {
                try
                {
                    System.Text.StringBuilder curInputDevices = new System.Text.StringBuilder(512);
                    System.Text.StringBuilder curOutputDevices = new System.Text.StringBuilder(512);

                    AudioTuningWizard.AudioTuningWizardDialog.GetAvailableAudioInputDevices(
                        curInputDevices, curInputDevices.Capacity);

                    AudioTuningWizard.AudioTuningWizardDialog.GetAvailableAudioOutputDevices(
                        curOutputDevices,
                        curOutputDevices.Capacity);

                    var CurInputDevices = AudioDeviceSettings.GetDevicesFromStrings(curInputDevices.ToString().Split(new char[] { '|' }));
                    var CurOutputDevices = AudioDeviceSettings.GetDevicesFromStrings(curOutputDevices.ToString().Split(new char[] { '|' }));

                    // Collections to hold the new additions
                    Collection<AudioDeviceSettings> AddInputDevices = new Collection<AudioDeviceSettings>();
                    Collection<AudioDeviceSettings> AddOutputDevices = new Collection<AudioDeviceSettings>();

                    // Only devices absent from the snapshot count as additions.
                    foreach (var newInputDevice in CurInputDevices)
                    {
                        // Contains uses AudioDeviceSettings equality, so a device equal to a
                        // snapshot entry is not counted as new.
                        if (_InitialInputDevices.Contains(newInputDevice))
                            continue;
                        TraceTopics.Application.verbose("New input device '{}'.", newInputDevice);
                        AddInputDevices.Add(newInputDevice);
                    }

                    foreach (var newOutputDevice in CurOutputDevices)
                    {
                        if (_InitialOutputDevices.Contains(newOutputDevice))
                            continue;
                        TraceTopics.Application.verbose("New output device '{}'.", newOutputDevice);
                        AddOutputDevices.Add(newOutputDevice);
                    }

                    if (null != AddInputDevices) TraceTopics.Application.verbose("There are {} new audio input devices.", AddInputDevices.Count);
                    if (null != AddOutputDevices) TraceTopics.Application.verbose("There are {} new audio output devices.", AddOutputDevices.Count);

                    // Example with both flags set: one new microphone and no new speaker give
                    // counts of 1 and 0, so nothing fires and polling continues. Once a speaker
                    // also appears, the first entry from each side is sent together.
                    if ((DeviceAdded.MicrophoneAdded | DeviceAdded.SpeakersAdded) == _DeviceAdded)
                    {
                        if ((AddInputDevices.Count > 0) && (AddOutputDevices.Count > 0))
                        {
                            try
                            {
                                FireDeviceNotify(AddInputDevices[0], AddOutputDevices[0]);
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.Application.exception(ex);
                            }
                            finally
                            {
                                // Set in finally so that a throwing handler still ends polling
                                // instead of being notified again on the next tick.
                                bRet = true;
                            }
                        }
                    }
                    else if (DeviceAdded.SpeakersAdded == _DeviceAdded)
                    {
                        // Speakers only: the input side of the event is passed as null.
                        if (AddOutputDevices.Count > 0)
                        {
                            try { FireDeviceNotify(null, AddOutputDevices[0]); }
                            catch (Exception ex) { TraceTopics.Application.exception(ex); }
                            finally
                            {
                                bRet = true;
                            }
                        }
                    }
                    else if (DeviceAdded.MicrophoneAdded == _DeviceAdded)
                    {
                        if (AddInputDevices.Count > 0)
                        {
                            try { FireDeviceNotify(AddInputDevices[0], null); }
                            catch (Exception ex) { TraceTopics.Application.exception(ex); }
                            finally
                            {
                                bRet = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures while reading or parsing the lists are logged and reported as no
                    // change, so the job retries on each tick until its time limit.
                    TraceTopics.Application.exception(ex);
                }
            }
            return bRet;
        }
    }

    #endregion

    #region QueryOldDeviceRemoved

    /// <summary>
    /// <seealso cref="DeviceRemoved"/>
    /// </summary>
    class QueryOldDeviceRemoved : AQueryAudioDevice
    {
        /// <summary>
        /// Zero until a removal is found. It is set to 1, 2 or 3 just before the notification, so a
        /// handler reading WhichDeviceRemoved during DeviceNotify sees the current case.
        /// </summary>
        DeviceRemoved _WhichDeviceRemoved;

        public QueryOldDeviceRemoved()
            : base()
        {
        }

        public QueryOldDeviceRemoved(AudioDeviceSettings inputDevice, AudioDeviceSettings outputDevice)
            : base(inputDevice, outputDevice)
        {
        }

        #region -- Properties --

        public DeviceRemoved WhichDeviceRemoved
        {
            get { return _WhichDeviceRemoved; }
        }

        #endregion

        /// <summary>
        /// Re-reads both device lists on every tick and checks whether SelectedInputDevice and
        /// SelectedOutputDevice are still among them. At most one notification fires per tick, and
        /// the return value tells the job to stop.
        /// </summary>
        public override bool OnTimerTick()
        {
            bool bRet = false;

            using (var scope = TraceTopics.Application.scope())
            {
                try
                {
                    System.Text.StringBuilder curInputDevices = new System.Text.StringBuilder(512);
                    System.Text.StringBuilder curOutputDevices = new System.Text.StringBuilder(512);

                    AudioTuningWizard.AudioTuningWizardDialog.GetAvailableAudioInputDevices(
                        curInputDevices, curInputDevices.Capacity);

                    AudioTuningWizard.AudioTuningWizardDialog.GetAvailableAudioOutputDevices(
                        curOutputDevices,
                        curOutputDevices.Capacity);

                    var CurInputDevices = curInputDevices.ToString().Split(new char[] { '|' });
                    var CurOutputDevices = curOutputDevices.ToString().Split(new char[] { '|' });

                    // Check the current device list against what we already know.
                    ReadOnlyCollection<AudioDeviceSettings> newInputDevices =
                        AudioDeviceSettings.GetDevicesFromStrings(CurInputDevices);

                    ReadOnlyCollection<AudioDeviceSettings> newOutputDevices =
                        AudioDeviceSettings.GetDevicesFromStrings(CurOutputDevices);

                    // When both devices are gone, both values are recorded and both devices
                    // are passed to the handler.
                    if (!(newInputDevices.Contains(SelectedInputDevice))
                        && !(newOutputDevices.Contains(SelectedOutputDevice)))
                    {
                        _WhichDeviceRemoved = DeviceRemoved.MicrophoneRemoved | DeviceRemoved.SpeakersRemoved;

                        try { FireDeviceNotify(SelectedInputDevice, SelectedOutputDevice); }
                        catch (Exception ex) { TraceTopics.Application.exception(ex); }
                        finally
                        {
                            bRet = true;
                        }
                    }
                    else if (!(newInputDevices.Contains(SelectedInputDevice)))
                    {
                        // Reached only while the selected output is still listed, because the case
                        // where both are gone is checked first. The output side is passed as null.
                        _WhichDeviceRemoved = DeviceRemoved.MicrophoneRemoved;

                        try { FireDeviceNotify(SelectedInputDevice, null); }
                        catch (Exception ex) { TraceTopics.Application.exception(ex); }
                        finally
                        {
                            bRet = true;
                        }
                    }
                    else if (!(newOutputDevices.Contains(SelectedOutputDevice)))
                    {
                        // Reached only while the selected input is still listed. The input side is
                        // passed as null.
                        _WhichDeviceRemoved = DeviceRemoved.SpeakersRemoved;

                        try { FireDeviceNotify(null, SelectedOutputDevice); }
                        catch (Exception ex) { TraceTopics.Application.exception(ex); }
                        finally
                        {
                            bRet = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged and treated as no removal, so polling continues on the next tick.
                    TraceTopics.Application.exception(ex);
                }
            }
            return bRet;
        }
    }
    #endregion

    #region ChangeStationAudioDelayJob<T>

    /// <summary>
    /// Runs a device query on a timer. The class is a NativeWindow so that WM_TIMER messages arrive
    /// in WndProc. T supplies the check, and this class only decides when to poll and when to stop.
    /// </summary>
    class ChangeStationAudioDelayJob<T> : NativeWindow, IDisposable where T : AQueryAudioDevice
    {
        AudioDeviceSettings _SelectedInputDevice;
        AudioDeviceSettings _SelectedOutputDevice;
        T _QueryDeviceTraits;
        /// <summary>
        /// A static field in a generic class exists once per T. QueryNewDeviceAdded jobs and
        /// QueryOldDeviceRemoved jobs therefore draw ids from separate counters.
        /// </summary>
        static uint sTimerId = 1000;
        /// <summary>
        /// current timer id
        /// </summary>
        uint _TimerId = 1;
        /// <summary>
        /// This is the start time. When we are looking for new audio devices we need to
        /// stop the process after a certain amount of time.
        /// </summary>
        DateTime _StartTime;

        /// <summary>
        /// Set by Stop. Once it is true, any WM_TIMER still queued is ignored.
        /// </summary>
        bool _IsStopped;
        /// <summary>
        /// Polling budget in milliseconds. At the 100 ms interval set in Start, that is about 300
        /// polls.
        /// </summary>
        int MAX_TIME = 30000; // corresponds to 30 seconds

        #region -- Constructors --

        public ChangeStationAudioDelayJob(T QueryDeviceTraits)
            : base()
        {
            _QueryDeviceTraits = QueryDeviceTraits;
            _IsStopped = false;
        }

        #endregion

        #region Windows Timer
        /// <summary>
        /// Called for each WM_TIMER carrying this job's id. It stops the timer when the query
        /// reports a change or when 30000 ms have passed since Start. Exceptions are logged so they
        /// do not escape into the message loop.
        /// </summary>
        private void OnTimerTick()
        {
            using (var scope = TraceTopics.Application.scope())
            {
                try
                {
                    if (_IsStopped == true)
                        return;

                    TimeSpan elapsed = DateTime.Now.Subtract(_StartTime);

                    TraceTopics.Application.verbose("{} milliseconds have elapsed since starting this timer.",
                        elapsed.TotalMilliseconds);

                    // check elapsed time, if beyond our limit stop polling
                    if (elapsed.TotalMilliseconds < MAX_TIME)
                    {
                        // Poll the device
                        if (_QueryDeviceTraits.OnTimerTick() == true)
                        {
                            TraceTopics.Application.verbose("Stopping timer {}", _TimerId);
                            Stop();
                        }
                    }
                    else
                    {
                        TraceTopics.Application.status("Stopping timer because {} seconds have elapsed.", elapsed.Seconds);
                        Stop();
                    }
                } // try
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            } // using
        }
        #endregion

        #region -- Properties --
        public AudioDeviceSettings SelectedInputDevice
        {
            get { return _SelectedInputDevice; }
            set { _SelectedInputDevice = value; }
        }

        public AudioDeviceSettings SelectedOutputDevice
        {
            get { return _SelectedOutputDevice; }
            set { _SelectedOutputDevice = value; }
        }
        #endregion

        #region -- Window Messages --
        /// <summary>
        /// Only timer messages whose wParam equals this job's current id run a poll. Every message,
        /// handled or not, is then passed on to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_TIMER = 0x0113;
            int iMsg = m.Msg;

            switch (iMsg)
            {
                case WM_TIMER:
                    if (m.WParam.ToInt32() == _TimerId)
                    {
                        m.Result = new IntPtr(0);
                        OnTimerTick();
                    }
                    break;
                default:
                    break;
            } // switch

            base.WndProc(ref m);


        }

        #endregion

        /// <summary>
        /// SetTimer sends WM_TIMER to this.Handle, and NativeWindow reports IntPtr.Zero until a
        /// handle is created or assigned, so the window must exist before Start. The start time is
        /// taken after SetTimer, and the first tick arrives through the message loop about 100 ms
        /// later.
        /// </summary>
        public void Start()
        {
            // need different IDs for timer if we are going to be seeing multiple
            // events. Could collide with events that have gone through.
            _TimerId = ++sTimerId;

            // Wraparound example: ids run 1001, 1002 and so on up to 1999. The next increment
            // gives 2000, which is divisible by 1000, so the counter and this job's id both become
            // 1000, and the following Start yields 1001 again.
            if (((sTimerId % 1000) == 0))
                sTimerId = _TimerId = 1000;

            TraceTopics.Application.verbose("Starting timer {}.", _TimerId);

            // SetTimer(window handle, identifier of timer, timeout in milliseconds, ptr to function (null))
            Win32.SetTimer(this.Handle, _TimerId, 100, IntPtr.Zero);

            _StartTime = DateTime.Now;
        }

        /// <summary>
        /// KillTimer uses the current _TimerId. A second Start on the same job replaces that id, so
        /// Stop then kills only the newer timer.
        /// </summary>
        public void Stop()
        {
            Win32.KillTimer(this.Handle, _TimerId);

            _IsStopped = true;
        }

        /// <summary>
        /// This function is responsible for cleaning up used resources.
        /// </summary>
        public void Dispose()
        {
            // Releases and then destroys the window handle. It does not call KillTimer itself.
            this.ReleaseHandle();
            this.DestroyHandle();
        }
    }

    #endregion
}
