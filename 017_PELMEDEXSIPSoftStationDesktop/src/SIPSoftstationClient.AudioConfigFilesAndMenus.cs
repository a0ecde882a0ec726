/*
 * Collects the main window's audio, network, configuration-file, shutdown and menu handling for
 * the softphone station. Device and adapter changes go to the softphone engine as single-valued
 * named properties, sent against the station or line handles the form holds. Audio choices are
 * also saved in the current user's registry. Configuration and provisioning data are
 * XML-serialized under the user's application-data folder, and a failed write shows a localized
 * warning. Closing the form confirms active calls and connected remote clients, relabeling a
 * message box button through a one-shot CBT hook, before it quits the station and releases its
 * resources.
 */
namespace PELMEDEX.SIPSoftStation.Desktop
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using PELMEDEX.Client.Common;
    using PELMEDEX.Client.Common.UI;
    using PELMEDEX.SIPSoftStation.Internal;
    using PELMEDEX.SIPSoftStation.Provision;
    using PELMEDEX.Windows.Forms;
    using PELMEDEX.Interop.SoftphoneEngine;
    using System.Runtime.InteropServices;
    using PELMEDEX.Interop.Windows;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.IO;

    public partial class SIPSoftstationClient : Form
    {
        /// <summary>
        /// Applies an input and an output device to the running engine with one
        /// spe_set_current_device call per direction. On Windows Vista or later a device is
        /// identified by its GUID; on older systems it is identified by its friendly name. An input
        /// failure is logged and the output change is still attempted. While no station handle
        /// exists, only a warning is written.
        /// </summary>
        private void ChangeAudioDevices(AudioDeviceSettings audioInputDevice, AudioDeviceSettings audioOutputDevice)
        {
            SpeErrorInfo errorInfo;
            Collection<SpeProperty> props;
            SpeProperty prop;

            using (TraceTopics.Application.scope())
            {
                try
                {
                    if (_StationHandle != IntPtr.Zero)
                    {
                        errorInfo = null;

                        props = new Collection<SpeProperty>();
                        prop = new SpeProperty();

                        prop.Name = "deviceIds";
                        prop.Values = Array.AsReadOnly<string>(new string[1] { (IsWindowsVistaOrGreater() ? audioInputDevice.DeviceGuid : audioInputDevice.DeviceFriendlyName) });

                        props.Add(prop);

                        TraceTopics.Application.status("Changing audio input device to {}.", audioInputDevice.ToString());
                        SoftphoneEngine.spe_set_current_device(_StationHandle, SpeDeviceMask.InputDevice, new ReadOnlyCollection<SpeProperty>(props), out errorInfo);

                        // The engine reports failures through errorInfo, not through exceptions.
                        // The variable is reset so the output call's result is read on its own.
                        if (errorInfo != null)
                        {
                            TraceTopics.Station.error("An error occurred setting the input audio device ({}). Error = {}", audioInputDevice.ToString(), errorInfo.ErrorMessage);
                            errorInfo = null;
                        }

                        // The collection is emptied and the same SpeProperty object is refilled
                        // for the output call. This is done only after the input call has
                        // returned.
                        props.Clear();

                        prop.Name = "deviceIds";
                        prop.Values = Array.AsReadOnly<string>(new string[1] { (IsWindowsVistaOrGreater() ? audioOutputDevice.DeviceGuid : audioOutputDevice.DeviceFriendlyName) });

                        props.Add(prop);

                        TraceTopics.Application.status("Changing audio output device to {}.", audioOutputDevice.ToString());
                        SoftphoneEngine.spe_set_current_device(_StationHandle, SpeDeviceMask.OutputDevice, new ReadOnlyCollection<SpeProperty>(props), out errorInfo);

                        if (errorInfo != null)
                        {
                            TraceTopics.Station.error("An error occurred setting the output audio device ({}). Error = {}", audioOutputDevice.ToString(), errorInfo.ErrorMessage);
                            errorInfo = null;
                        }
                    }
                    else
                    {
                        TraceTopics.Application.warning("The station handle is (null). We cannot set the audio devices at this time.");
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }

        /// <summary>
        /// Sets the engine's local RTP address to the IP address of the selected RTP adapter
        /// through spe_configure_station. The returned property collection is not read, and engine
        /// errors are logged. Nothing is done while the station has not been created.
        /// </summary>
        private void SetAudioNetworkAdapter()
        {
            using (TraceTopics.Application.scope())
            {
                SpeErrorInfo errorInfo;
                SpeProperty prop;
                Collection<SpeProperty> props;
                ReadOnlyCollection<SpeProperty> result;

                if (_StationHandle != IntPtr.Zero)
                {
                    try
                    {
                        props = new Collection<SpeProperty>();

                        prop = new SpeProperty();
                        prop.Values = Array.AsReadOnly<string>(new string[1] { _RTPAdapterInfo.IPAddress });
                        prop.Name = "rtpAddressLocal";

                        props.Add(prop);

                        SoftphoneEngine.spe_configure_station(_StationHandle, new ReadOnlyCollection<SpeProperty>(props), out result, out errorInfo);

                        if (errorInfo != null)
                        {
                            TraceTopics.Application.error("Error reported by spe_configure_station. Error = ({}) - {}", errorInfo.ErrorCode, errorInfo.ErrorMessage);
                            errorInfo = null;
                        }

                        props.Clear();
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Application.exception(e);
                    }
                }
                else
                {
                    TraceTopics.Application.status("Our station has not yet been created so there is no work to do here.");
                }
            }
        }

        /// <summary>
        /// Moves SIP signalling to the selected adapter by tearing down every line and rebuilding
        /// the set. Each line is destroyed with a networkInterface property that names the SIP
        /// adapter. An error on one line is logged and the loop goes on. The table is then emptied
        /// and CreateLines repopulates it. If an exception escapes the loop, the table is neither
        /// cleared nor rebuilt.
        /// </summary>
        private void SetSIPNetworkAdapter()
        {
            SpeProperty prop;
            SpeErrorInfo error = null; ;
            Collection<SpeProperty> props;
            ReadOnlyCollection<SpeProperty> propResult;

            using (TraceTopics.Application.scope())
            {
                try
                {
                    prop = new SpeProperty();

                    props = new Collection<SpeProperty>();

                    prop.Name = "networkInterface";
                    prop.Values = Array.AsReadOnly<string>(new string[1] { _SIPAdapterInfo.Name });

                    props.Add(prop);

                    // Clearing waits until this loop ends, because standard collections throw when
                    // they are changed during enumeration.
                    foreach (var line in _Lines)
                    {
                        SoftphoneEngine.spe_destroy_line(line.Value, new ReadOnlyCollection<SpeProperty>(props), out propResult, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_configure_line returns an error: ({}) - {}.", error.ErrorCode, error.ErrorMessage);
                            error = null;
                        }
                    }

                    _Lines.Clear();

                    CreateLines();
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }
        /// <summary>
        /// Applies the devices to the engine first, then records each device's string form under
        /// the current station's subkey in the current user's hive. Values are written only when
        /// both the application key and the station subkey already exist; neither key is created
        /// here.
        /// </summary>
        private void SetAudioDevices(AudioDeviceSettings audioInputDevice, AudioDeviceSettings audioOutputDevice)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    ChangeAudioDevices(audioInputDevice, audioOutputDevice);

                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;

                    // Opening with true asks for write access. OpenSubKey returns null for an
                    // absent key, which is why each level is checked before use.
                    Microsoft.Win32.RegistryKey softwareKey = key.OpenSubKey("Software\\Interactive Intelligence\\SIP Soft Phone", true);

                    if (softwareKey != null)
                    {
                        TraceTopics.Application.verbose("Station Key: {}", softwareKey.ToString());

                        Microsoft.Win32.RegistryKey stationKey = softwareKey.OpenSubKey(_StationId, true);

                        if (stationKey != null)
                        {
                            stationKey.SetValue("Selected Audio Input Device", audioInputDevice.ToString());
                            stationKey.SetValue("Selected Audio Output Device", audioOutputDevice.ToString());
                            stationKey.Close();
                        }

                        softwareKey.Close();
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }
        /// <summary>
        /// Shows the audio tuning wizard on the UI thread. A call from another thread is re-posted
        /// with BeginInvoke and returns at once, without waiting for the dialog. The wizard opens
        /// preset to the current microphone and speakers by friendly name. On OK, the names it
        /// returns are turned back into device settings, element 0 of each result becomes the new
        /// selection, and SetAudioDevices applies and saves them. Cancel changes nothing.
        /// </summary>
        internal void DisplayAudioTuningWizard(IntPtr hwndParent)
        {
            if (InvokeRequired == false)
            {
                using (TraceTopics.Application.scope())
                {
                    try
                    {
                        PELMEDEX.Interop.AudioTuningWizard.AudioTuningWizardDialog audioTuningWizard = new PELMEDEX.Interop.AudioTuningWizard.AudioTuningWizardDialog();
                        string selectedInputDevice;
                        string selectedOutputDevice;
                        ReadOnlyCollection<AudioDeviceSettings> inputDevice;
                        ReadOnlyCollection<AudioDeviceSettings> outputDevice;

                        audioTuningWizard.ClientApplicationType = PELMEDEX.Interop.AudioTuningWizard.ClientApplicationType.CIC;
                        audioTuningWizard.AudioInputDeviceName = _SelectedMicrophone.DeviceFriendlyName;
                        audioTuningWizard.AudioOutputDeviceName = _SelectedSpeakers.DeviceFriendlyName;

                        if (audioTuningWizard.ShowDialog(hwndParent) == System.Windows.Forms.DialogResult.OK)
                        {
                            selectedInputDevice = audioTuningWizard.AudioInputDeviceName;
                            selectedOutputDevice = audioTuningWizard.AudioOutputDeviceName;

                            TraceTopics.Application.verbose("AudioTuningWizard returns input device ({}).", selectedInputDevice);
                            TraceTopics.Application.verbose("AudioTuningWizard returns output device ({}).", selectedOutputDevice);

                            // Each lookup gets a one-element array and only element 0 is read. If
                            // a result is empty, the indexing below throws and the catch logs it
                            // before SetAudioDevices runs.
                            inputDevice = AudioDeviceSettings.GetDevicesFromStrings(new string[1] { selectedInputDevice });
                            outputDevice = AudioDeviceSettings.GetDevicesFromStrings(new string[1] { selectedOutputDevice });

                            _SelectedMicrophone = inputDevice[0];
                            _SelectedSpeakers = outputDevice[0];

                            SetAudioDevices(_SelectedMicrophone, _SelectedSpeakers);
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Application.exception(e);
                    }
                }
            }
            else
            {
                this.BeginInvoke(new DisplayAudioTuningWizardDelegate(DisplayAudioTuningWizard), hwndParent);
            }
        }
        /// <summary>
        /// Opens the wizard owned by the desktop window, for callers such as the menu item that
        /// have no window handle to pass.
        /// </summary>
        internal void DisplayAudioTuningWizard()
        {
            DisplayAudioTuningWizard(Win32.GetDesktopWindow());
        }
        /// <summary>
        /// Reads the station configuration from the application-data folder, SIPStationFoldername,
        /// then SIPStationConfigFileName. This is the same path WriteConfigurationFile writes, and
        /// the deserialized object replaces _Config. A missing file leaves _Config as it was. A
        /// read or XML error is logged and also leaves _Config untouched.
        /// </summary>
        public void LoadConfigurationFile()
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    StringBuilder builder = new StringBuilder();
                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SIPStationConfig));

                    builder.Append(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                        .Append(Path.DirectorySeparatorChar).Append(SIPStationFoldername).Append(Path.DirectorySeparatorChar).Append(SIPStationConfigFileName);

                    if (File.Exists(builder.ToString()))
                    {
                        TextReader reader = new StreamReader(builder.ToString());
                        if (reader != null)
                        {
                            _Config = (SIPStationConfig)xmlSerializer.Deserialize(reader);

                            reader.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);

                }
            }

        }
        private void CreateProvisionFile()
        {
        }
        /// <summary>
        /// Serializes _Provision as XML to a file named after the station id with the i3sipcfg
        /// extension, inside SIPStationFoldername under application data. A station id X gives
        /// X.i3sipcfg in that folder. The folder is created first if needed. A failure produces the
        /// same localized write-error box as the configuration save, not a trace entry.
        /// </summary>
        private void WriteProvisionFile()
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Provision));

                builder.Append(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                    .Append(Path.DirectorySeparatorChar).Append(SIPStationFoldername).Append(Path.DirectorySeparatorChar).Append(_StationId).Append(".").Append("i3sipcfg");

                // GetDirectoryName strips the file name, leaving the folder to check.
                // CreateDirectory also builds any missing parent folders.
                string directory = Path.GetDirectoryName(builder.ToString());

                if (Directory.Exists(directory) == false)
                {
                    Directory.CreateDirectory(directory);
                }

                TextWriter writer = new StreamWriter(builder.ToString());

                if (writer != null)
                {
                    xmlSerializer.Serialize(writer, _Provision);

                    writer.Close();
                }

            }
            catch (Exception)
            {
                // Both the message and the title come from the Strings resources embedded in this
                // assembly, so the user sees localized text.
                ResourceManager curResourceManager = new ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", Assembly.GetExecutingAssembly());
                string curMessage = curResourceManager.GetString("strWriteConfigError");
                string curAppName = curResourceManager.GetString("strAppName");

                LocalizedMessageBox.Show(this, curMessage, curAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Serializes _Config to the same path LoadConfigurationFile reads, so a save followed by a
        /// load gives back the same configuration. StreamWriter overwrites any existing file.
        /// Failures show a localized warning box owned by this form.
        /// </summary>
        private void WriteConfigurationFile()
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SIPStationConfig));

                builder.Append(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                    .Append(Path.DirectorySeparatorChar).Append(SIPStationFoldername).Append(Path.DirectorySeparatorChar).Append(SIPStationConfigFileName);

                string directory = Path.GetDirectoryName(builder.ToString());

                if (Directory.Exists(directory) == false)
                {
                    Directory.CreateDirectory(directory);
                }

                TextWriter writer = new StreamWriter(builder.ToString());

                if (writer != null)
                {
                    xmlSerializer.Serialize(writer, _Config);

                    writer.Close();
                }

            }
            catch (Exception)
            {
                ResourceManager curResourceManager = new ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", Assembly.GetExecutingAssembly());
                string curMessage = curResourceManager.GetString("strWriteConfigError");
                string curAppName = curResourceManager.GetString("strAppName");

                LocalizedMessageBox.Show(this, curMessage, curAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Reports whether remote clients hold connections to the station, as the station
        /// implementation answers. Returns false when no implementation exists or when the query
        /// throws, so a failed check does not hold up closing.
        /// </summary>
        private bool HasRemoteClientConnections()
        {
            bool result = false;

            try
            {
                using (TraceTopics.Application.scope())
                {
                    if (_SIPStationImpl != null)
                    {
                        result = _SIPStationImpl.GetConnections();
                    }
                }
            }
            catch (Exception e)
            {
                TraceTopics.Application.exception(e);
            }

            return result;
        }
        /// <summary>
        /// CBT hook callback that OnClosing installs just before the connected-applications box is
        /// shown. On the activation notification, wParam is the message box window. Its OK button
        /// gets the localized exit text, message 1025 is sent to the box with the Cancel result as
        /// wParam, and the hook removes itself so later windows on this thread are untouched. Other
        /// notifications are passed on with CallNextHookEx.
        /// </summary>
        private IntPtr OnMessageBox(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == Win32.HCBT_ACTIVATE)
            {
                IntPtr hwndMsgBox = wParam;
                IntPtr hwndItem1 = Win32.GetDlgItem(hwndMsgBox, (Int32)DialogResult.OK);

                if (hwndItem1 != IntPtr.Zero)
                {
                    string buttonText = Localization.Instance().GetString("strMenuItemExit");

                    Win32.SetWindowText(hwndItem1, buttonText);
                }

                Win32.SendMessage(hwndMsgBox, 1025u, new IntPtr((Int32)DialogResult.Cancel), IntPtr.Zero);
                Win32.UnhookWindowsHookEx(_MessageBoxHook);
            }
            else
            {
                Win32.CallNextHookEx(_MessageBoxHook, nCode, wParam, lParam);
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Follows the same one-shot pattern as OnMessageBox for a two-button box. OK gets the
        /// restart text and Cancel gets the exit text, and message 1025 is sent with the OK result
        /// as wParam. The hook is removed through the shared _MessageBoxHook field, which tracks
        /// one hook at a time.
        /// </summary>
        private IntPtr OnPromptExitMessageBox(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == Win32.HCBT_ACTIVATE)
            {
                IntPtr hwndMsgBox = wParam;
                IntPtr hwndItem1 = Win32.GetDlgItem(hwndMsgBox, (Int32)DialogResult.OK);

                if (hwndItem1 != IntPtr.Zero)
                {
                    string buttonText = Localization.Instance().GetString("strMenuItemRestart");

                    Win32.SetWindowText(hwndItem1, buttonText);
                }

                IntPtr hwndItem2 = Win32.GetDlgItem(hwndMsgBox, (Int32)DialogResult.Cancel);

                if (hwndItem2 != IntPtr.Zero)
                {
                    string buttonText = Localization.Instance().GetString("strMenuItemExit");

                    Win32.SetWindowText(hwndItem2, buttonText);
                }

                Win32.SendMessage(hwndMsgBox, 1025u, new IntPtr((Int32)DialogResult.OK), IntPtr.Zero);
                Win32.UnhookWindowsHookEx(_MessageBoxHook);
            }
            else
            {
                Win32.CallNextHookEx(_MessageBoxHook, nCode, wParam, lParam);
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Set once closing has called Application.Exit. Because it is static, it stays set for
        /// every instance for the rest of the process.
        /// </summary>
        private static bool _Exiting;
        /// <summary>
        /// Runs the shutdown sequence, which offers two chances to cancel. While a call is active,
        /// No keeps the window open and Yes disconnects all calls. When remote clients are
        /// connected, a box whose OK button reads as exit is shown, and Cancel keeps the window
        /// open. Otherwise the station quits, all connections are dropped, Shutdown runs, the
        /// object leaves the running object table and the USB listener's window is released, and
        /// then the application exits.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.CallInProgress())
            {
                string message = Localization.Instance().GetString("strPromptBeforeExit");
                string appName = Localization.Instance().GetString("strAppName");

                // Answering No cancels the close and returns before any teardown, so calls and
                // connections stay up.
                if (LocalizedMessageBox.Show(this, message, appName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    e.Cancel = true;
                    base.OnClosing(e);
                    return;
                }
                else
                {
                    this.DisconnectAllCalls();
                }
            }

            bool connections = this.HasRemoteClientConnections();

            if (connections)
            {
                string message = Localization.Instance().GetString("strConnectedApplications");
                string appName = Localization.Instance().GetString("strAppName");

                // The hook must exist before Show, because the box is activated inside that call.
                // It is bound to the current thread id, so only windows on the UI thread trigger
                // it.
                _MessageBoxHook = Win32.SetWindowsHookEx((Int32)CBT.HCBT_ACTIVATE, OnMessageBox, IntPtr.Zero, Win32.GetCurrentThreadId());
                DialogResult result = LocalizedMessageBox.Show(this, message, appName, MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);

                // Cancel stops the close. By this point the hook has already removed itself on
                // activation, so nothing stays installed.
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;

                    return;

                }
            }

            // If we have a station implementation we need to start shutting down
            // all of the lines and calls.
            if (_SIPStationImpl != null)
            {
                try
                {
                    // DoQuit can throw COMException when a connected client has already exited.
                    // That case is logged as expected and closing continues. The finally block
                    // drops every connection whatever the outcome.
                    _SIPStationImpl.DoQuit();
                }
                catch (COMException ce)
                {
                    TraceTopics.Application.exception(ce, "It appears an application that was connected to us has exited. Just continue on with exiting.");
                }
                catch (Exception except)
                {
                    TraceTopics.Application.exception(except);
                }
                finally
                {
                    _SIPStationImpl.DisconnectAllConnections();
                }

            }

            // Reached only when neither prompt was cancelled; from here on the window is not kept
            // open.
            Shutdown();

            RemoveFromRunningObjectTable();
            _USBDeviceListener.ReleaseHandle();
            _USBDeviceListener.DestroyHandle();

            // .NET ignores an Application.Exit nested in the closing that Exit raises; Mono would re-enter here without end.
            if (!_Exiting) { _Exiting = true; Application.Exit(); }

            base.OnClosing(e);
        }
        /// <summary>
        /// Close routes the menu exit through OnClosing, so the same prompts and teardown apply.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Opens the provisioning wizard seeded with the current station id, provisioning data,
        /// adapters, certificates and audio devices. On OK it takes back the provisioning data,
        /// configuration URL and both adapters, and reapplies the adapters with SetNetworkAdapters.
        /// It then stores the chosen devices and calls CreateStation. Cancel changes nothing. A
        /// failure anywhere, including loading the embedded icon, is logged and the wizard's result
        /// is dropped.
        /// </summary>
        private void _ProvisionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ProvisioningWizardForm provisionForm = new ProvisioningWizardForm();

                provisionForm.SIPSoftPhoneId = _StationId;
                provisionForm.StartPosition = FormStartPosition.CenterScreen;
                provisionForm.ProvisionData = _Provision;
                provisionForm.SIPAdapterInfo = _SIPAdapterInfo;
                provisionForm.RTPAdapterInfo = _RTPAdapterInfo;
                provisionForm.Certificates = _Certificates;
                provisionForm.SelectedMicrophoneDevice = _SelectedMicrophone;
                provisionForm.SelectedSpeakersDevice = _SelectedSpeakers;

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.configuration.ico");
                provisionForm.Icon = new Icon(stream);

                if (provisionForm.ShowDialog(this) == DialogResult.OK)
                {
                    _Provision = provisionForm.ProvisionData;
                    _ConfigurationUrl = provisionForm.ConfigurationUrl;

                    TraceTopics.Application.status("Setting SIP Network adapter to {}.", _SIPAdapterInfo.ToString());
                    TraceTopics.Application.status("Setting RTP Network adapter to {}.", _RTPAdapterInfo.ToString());

                    _SIPAdapterInfo = provisionForm.SIPAdapterInfo;
                    _RTPAdapterInfo = provisionForm.RTPAdapterInfo;

                    SetNetworkAdapters();

                    _SelectedMicrophone = provisionForm.SelectedMicrophoneDevice;
                    _SelectedSpeakers = provisionForm.SelectedSpeakersDevice;

                    CreateStation();
                }
            }
            catch (Exception except)
            {
                TraceTopics.Application.exception(except);
            }
        }
        /// <summary>
        /// Uses the parameterless overload, so the desktop window owns the wizard rather than this
        /// form.
        /// </summary>
        private void _AudioTuningWizardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisplayAudioTuningWizard();
        }
        private void _HelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisplayHelpDialog();
        }
        private void makeCallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MakeCall();
        }

        /// <summary>
        /// Ends every call through DisconnectAllCalls, not a single one, inside a trace scope.
        /// </summary>
        internal void DisconnectActiveCall()
        {
            using (TraceTopics.Application.scope())
            {
                this.DisconnectAllCalls();
            }
        }

        /// <summary>
        /// Places an outgoing call and returns true once the engine accepts the invite. A call is
        /// created on the first line the _Lines enumeration yields and tagged with a callId from
        /// CallForm._CallId. An invite carrying the target in an address property is then sent to
        /// it. Returns false when there is no line, on an engine error at either step, or on an
        /// exception.
        /// </summary>
        internal bool DialCall(string strTarget)
        {
            SpeErrorInfo error;
            Collection<SpeProperty> props;
            SpeProperty prop;
            ReadOnlyCollection<SpeProperty> results;
            IntPtr lineHandle;
            IntPtr callHandle;
            SpeProperty address;
            StringBuilder addr;

            using (TraceTopics.Application.scope())
            {
                try
                {
                    props = new Collection<SpeProperty>();
                    prop = new SpeProperty();

                    prop.Name = "callId";
                    // Post-increment: with _CallId at 7, the call is tagged "7" and the counter
                    // moves to 8. The counter advances even if the dial later fails, so ids are
                    // not reused.
                    prop.Values = Array.AsReadOnly<string>(new string[1] { string.Format("{0:D}",CallForm._CallId++) });

                    props.Add(prop);
                    TraceTopics.Application.status("Dialing call to {}", strTarget);

                    lineHandle = System.IntPtr.Zero;

                    if (_Lines.Count > 0)
                    {
                        // The loop breaks on its first pass. With several lines, the one that
                        // enumeration order places first always carries outgoing calls.
                        foreach (var item in _Lines)
                        {
                            lineHandle = item.Value;
                            break;
                        }

                        callHandle = SoftphoneEngine.spe_create_call(lineHandle, new ReadOnlyCollection<SpeProperty>(props), out results, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_create_call error: {}", error.ErrorMessage);
                            error = null;
                            return false;
                        }

                        // spe_create_call has used the callId property. Clearing lets the same
                        // collection carry only the address for the invite.
                        props.Clear();

                        address = new SpeProperty();
                        addr = new StringBuilder();

                        // The target string is passed through unchanged as the address value.
                        addr.Append(strTarget);

                        address.Name = "address";
                        address.Values = Array.AsReadOnly<string>(new string[1] { addr.ToString() });
                        props.Add(address);

                        SoftphoneEngine.spe_control_call(callHandle, "invite", new ReadOnlyCollection<SpeProperty>(props), out results, out error);

                        if (error != null)
                        {
                            TraceTopics.Application.error("spe_create_call error: {}", error.ErrorMessage);
                            error = null;
                            return false;
                        }
                    }
                    else
                    {
                        TraceTopics.Application.warning("There are no available SIP lines to make this call.");
                        return false;
                    }

                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Opens the shared call dialog in one of three modes. With no active call it pops an empty
        /// dialog for dialing. With an active call, the first handle GetActiveCallHandles returns
        /// is shown as an existing call with its start time or as an incoming call, depending on
        /// _ExistingCall.
        /// </summary>
        private void MakeCall()
        {
            ReadOnlyCollection<IntPtr> callHandles;
            IntPtr activeCallHandle = IntPtr.Zero;

            using (TraceTopics.Application.scope())
            {
                try
                {
                    CallForm.Instance.StartPosition = FormStartPosition.CenterScreen;

                    // Get the active call handle
                    activeCallHandle = IntPtr.Zero;
                    callHandles = GetActiveCallHandles();

                    if (callHandles.Count > 0) {
                        activeCallHandle = callHandles[0];
                    }

                    // The remembered active line is used only when a call is active and that
                    // handle is set; otherwise the first entry of _Lines is used. With no lines at
                    // all, LineHandle keeps whatever value the dialog already had.
                    if (callHandles.Count > 0 && _ActiveLineHandle != IntPtr.Zero) {
                        CallForm.Instance.LineHandle = _ActiveLineHandle;
                    }
                    else
                    {
                        foreach (var item in _Lines)
                        {
                            CallForm.Instance.LineHandle = item.Value;
                            break;
                        }
                    }

                    // Copied on every open, so the dialog holds the form's current station handle
                    // rather than one from an earlier open.
                    CallForm.Instance.StationHandle = this._StationHandle;

                    if (activeCallHandle == IntPtr.Zero)
                    {

                        CallForm.Instance.Pop(this);
                    }
                    else
                    {
                        if (_ExistingCall)
                        {
                            CallForm.Instance.PopExistingCall(this, activeCallHandle, _IncomingCallId, _CallStartTime);
                        }
                        else
                        {
                            CallForm.Instance.PopIncomingCall(this, activeCallHandle, _IncomingCallId);
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }
    }
}
