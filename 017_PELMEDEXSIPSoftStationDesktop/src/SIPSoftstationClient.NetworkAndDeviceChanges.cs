/*
 * Reacts to network and audio-device changes for the softphone form, and also covers the
 * single-instance "pop" signal and station teardown. Adapter loss, from either pair of adapter
 * handlers, reaches HandleNetworkAdapterUnavailable, which tears the station down through
 * DestroyStation when the lost adapter is the SIP or RTP one. Address changes rescan the
 * interfaces and push a new IPv4 address into _SIPAdapterInfo or _RTPAdapterInfo before
 * re-applying that adapter. Audio device arrivals and removals start a ChangeStationAudioDelayJob
 * around a query object. The query's DeviceNotify event later lands in
 * changeAudioJob_DevicesAvailable or oldDeviceRemoved_DeviceNotify, which update
 * _SelectedMicrophone and _SelectedSpeakers, call ChangeAudioDevices and tell the user through the
 * tray balloon or a toast.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using PELMEDEX.Interop.AudioTuningWizard;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.Interop.Windows;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;
// using PELMEDEX.Client.Common.UI.CustomControls;  // binds nothing in the tree
// using PELMEDEX.Client.Common.UI.CustomControls.DialPad;  // binds nothing in the tree
using PELMEDEX.SIPSoftStation;
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;
// using PELMEDEX.Windows.Forms.Controls;  // binds nothing in the tree

namespace PELMEDEX.SIPSoftStation.Desktop
{
    public partial class SIPSoftstationClient : Form
    {
        /// <summary>
        /// Acts only when the lost adapter's description matches the SIP or the RTP adapter, using
        /// the default case-sensitive string.Compare. A match on either adapter shuts down the
        /// whole station. For example, losing the RTP adapter while SIP runs over another adapter
        /// still destroys every line.
        /// </summary>
        private void HandleNetworkAdapterUnavailable(string strAdapter)
        {
            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("The network adapter {} is now unavailable.", strAdapter);
                TraceTopics.Application.verbose("The SIP Network adapter is '{}'.", _SIPAdapterInfo.Description);
                TraceTopics.Application.verbose("The RTP Network adapter is '{}'.", _RTPAdapterInfo.Description);

                if (string.Compare(_SIPAdapterInfo.Description, strAdapter) == 0 ||
                    string.Compare(_RTPAdapterInfo.Description, strAdapter) == 0)
                {
                    // The call is disconnected before the station is destroyed, so the dial pad
                    // updates its UI while the call still exists.
                    TraceTopics.Application.status("Disconnect any on-going call in the dial pad so it can update its UI.");
                    CallForm.Instance.Disconnect();

                    TraceTopics.Application.always("Lost our network connection on {}, shutting down station and lines.", strAdapter);

                    string strTitle = Localization.Instance().GetString("strNetworkAdapterTitle");

                    string strText = Localization.Instance().GetString("strNetworkAdapterUnavailable");
                    // The localized text carries a %1 placeholder that receives the adapter
                    // description.
                    strText = strText.Replace("%1", strAdapter);

                    // The balloon timeout is given in milliseconds, so 10000 asks for ten seconds.
                    _NotifyIcon.ShowBalloonTip(10000, strTitle, strText, ToolTipIcon.Error);
                    // The station and all lines are destroyed after the user is told. The tray
                    // text is then switched to the disconnected string, so hovering the icon shows
                    // the new state.
                    DestroyStation();
                    _NotifyIcon.Text = Localization.Instance().GetString("strDisconnected");
                }
            }
        }

        /// <summary>
        /// Has the same body as OnNetworkAdapterArrival. Any exception from the handling is logged
        /// here, so it never propagates back to the code that raised the event.
        /// </summary>
        private void SIPSoftstationClient_NetworkAdapterConnected(object sender, NetworkAdapterConnectedEventArgs args)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    HandleNetworkAdapterAvailable(args.AdapterDescription, args.AdapterIPAddress);
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }

        /// <summary>
        /// Has the same body as OnNetworkAdapterRemoval. Exceptions are logged and swallowed, so a
        /// failed teardown does not escape into the event source.
        /// </summary>
        private void SIPSoftstationClient_NetworkAdapterDisconnected(object sender, NetworkAdapterDisconnectedEventArgs args)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    HandleNetworkAdapterUnavailable(args.AdapterDescription);
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }


        /// <summary>
        /// Handles the network adapter events that are triggered by the device.
        /// </summary>
        private void OnNetworkAdapterArrival(object sender, NetworkAdapterConnectedEventArgs args)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    HandleNetworkAdapterAvailable(args.AdapterDescription, args.AdapterIPAddress);
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }

        /// <summary>
        /// Handles the network adapter events that are triggered by the device.
        /// </summary>
        private void OnNetworkAdapterRemoval(object sender, NetworkAdapterDisconnectedEventArgs args)
        {
            using (TraceTopics.Application.scope())
            {

                try
                {
                    HandleNetworkAdapterUnavailable(args.AdapterDescription);
                }
                catch (Exception e)
                {
                    TraceTopics.Application.exception(e);
                }
            }
        }

        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (NetworkInterface nic in interfaces)
                    {
                        /* Skip adapters that are inactive and/or loopback. */
                        if (nic.OperationalStatus != OperationalStatus.Up ||
                            nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        {
                            // Down and loopback interfaces are never compared, so their addresses
                            // cannot replace a stored one.
                            continue;
                        }

                        /* Find the IPv4 address for this interface. */
                        IPInterfaceProperties ipProps = nic.GetIPProperties();
                        foreach (UnicastIPAddressInformation ipAddrInfo in ipProps.UnicastAddresses)
                        {
                            // IPv6 addresses are ignored; only InterNetwork (IPv4) entries are
                            // compared with the stored string.
                            if (ipAddrInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                if (string.Compare(nic.Name, _SIPAdapterInfo.Name, StringComparison.OrdinalIgnoreCase) == 0 &&
                                    string.Compare(ipAddrInfo.Address.ToString(), _SIPAdapterInfo.IPAddress, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    TraceTopics.Application.status("The IP Address of our selected SIP Network Adatper changed to {}. Re-register with the SIP Engine.", ipAddrInfo.Address.ToString());
                                    // The field is updated before SetSIPNetworkAdapter runs, so
                                    // anything that method reads from _SIPAdapterInfo already
                                    // holds the new address.
                                    _SIPAdapterInfo.IPAddress = ipAddrInfo.Address.ToString();
                                    SetSIPNetworkAdapter();
                                }

                                // Checked independently of the SIP test. When the same interface
                                // serves both SIP and RTP, one change re-applies both adapters.
                                if (string.Compare(nic.Name, _RTPAdapterInfo.Name, StringComparison.OrdinalIgnoreCase) == 0 &&
                                    string.Compare(ipAddrInfo.Address.ToString(), _RTPAdapterInfo.IPAddress, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    _RTPAdapterInfo.IPAddress = ipAddrInfo.Address.ToString();
                                    TraceTopics.Application.status("The IP Address of our selected RTP Network Adapter changed to {}. Re-create our station audio.", ipAddrInfo.Address.ToString());
                                    SetAudioNetworkAdapter();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Arrivals start a delayed job only when the current audio settings differ from the
        /// selected devices. Any event type other than DeviceAdded is treated as a removal. Jobs
        /// report back later through their DeviceNotify event rather than here.
        /// </summary>
        private void deviceListener_DeviceChanged(object sender, DeviceChangedArgs args)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    ReadOnlyCollection<string> devices = args.DeviceNames;

                    if (args.EventType == DeviceEventType.DeviceAdded)
                    {
                        // The read-only collection is copied into an array only to build a
                        // pipe-separated log line.
                        string[] file = new string[devices.Count];
                        devices.CopyTo(file, 0);

                        TraceTopics.Application.verbose("Added devices = {}.", string.Join("|", file));

                        AudioDeviceSettings newMicDevice;
                        AudioDeviceSettings newSpeakerDevice;
                        // Supplies the microphone and speaker the current audio settings point at,
                        // which are compared with the devices this form has selected.
                        GetAudioDeviceSettings(out newMicDevice, out newSpeakerDevice);

                        // Needs both devices to differ. When only one differs, one of the
                        // following branches handles it. When neither differs, no job starts.
                        if (newMicDevice != _SelectedMicrophone &&
                            newSpeakerDevice != _SelectedSpeakers)
                        {
                            TraceTopics.Application.status("Kicking off a job to see if the device being added is our selected USB headset.");

                            QueryNewDeviceAdded query = new QueryNewDeviceAdded(newMicDevice, newSpeakerDevice,
                                DeviceAdded.MicrophoneAdded | DeviceAdded.SpeakersAdded);
                            query.DeviceNotify += changeAudioJob_DevicesAvailable;
                            ChangeStationAudioDelayJob<QueryNewDeviceAdded> newJob = new ChangeStationAudioDelayJob<QueryNewDeviceAdded>(query);
                            // The job is bound to this form's window handle before it is started.
                            newJob.AssignHandle(this.Handle);
                            newJob.Start();
                        }
                        else if (newSpeakerDevice != _SelectedSpeakers)
                        {
                            TraceTopics.Application.status("Kicking off a job to see if the device being added is our selected speakers.");
                            // Keeps the currently selected microphone and offers only the new
                            // speakers, flagged as SpeakersAdded.
                            QueryNewDeviceAdded query = new QueryNewDeviceAdded(_SelectedMicrophone, newSpeakerDevice, DeviceAdded.SpeakersAdded);
                            query.DeviceNotify += changeAudioJob_DevicesAvailable;
                            ChangeStationAudioDelayJob<QueryNewDeviceAdded> newJob = new ChangeStationAudioDelayJob<QueryNewDeviceAdded>(query);
                            newJob.AssignHandle(this.Handle);
                            newJob.Start();
                        }
                        else if (newMicDevice != _SelectedMicrophone)
                        {
                            TraceTopics.Application.status("Kicking off a job to see if the device being added is our microphone.");
                            // Keeps the currently selected speakers and offers only the new
                            // microphone, flagged as MicrophoneAdded.
                            QueryNewDeviceAdded query = new QueryNewDeviceAdded(newMicDevice, _SelectedSpeakers, DeviceAdded.MicrophoneAdded);
                            query.DeviceNotify += changeAudioJob_DevicesAvailable;
                            ChangeStationAudioDelayJob<QueryNewDeviceAdded> newJob = new ChangeStationAudioDelayJob<QueryNewDeviceAdded>(query);
                            newJob.AssignHandle(this.Handle);
                            newJob.Start();
                        }
                    }
                    else
                    {
                        // The query receives the devices in use now, so that it can tell which of
                        // them has gone. Its answer arrives in oldDeviceRemoved_DeviceNotify.
                        QueryOldDeviceRemoved query = new QueryOldDeviceRemoved(_SelectedMicrophone, _SelectedSpeakers);
                        query.DeviceNotify += oldDeviceRemoved_DeviceNotify;
                        ChangeStationAudioDelayJob<QueryOldDeviceRemoved> newJob = new ChangeStationAudioDelayJob<QueryOldDeviceRemoved>(query);
                        newJob.AssignHandle(this.Handle);
                        newJob.Start();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// Replaces whichever selected device was removed with the first device still present,
        /// switches the engine through ChangeAudioDevices and reports it in a balloon. If sender is
        /// not a QueryOldDeviceRemoved, the cast gives null, and the first property access throws
        /// into the catch below. When no removal flag matches, notify stays false and nothing is
        /// shown.
        /// </summary>
        private void oldDeviceRemoved_DeviceNotify(object sender, DeviceQueryEventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                try
                {
                    string title = Localization.Instance().GetString("strUSBDeviceTitle");
                    string strtext = Localization.Instance().GetString("strUSBDeviceRemoved");
                    string notificationStr = string.Empty;
                    bool notify = false;
                    StringBuilder sb = new StringBuilder();

                    QueryOldDeviceRemoved deviceRemoved = sender as QueryOldDeviceRemoved;

                    StringBuilder availableInputDevices = new StringBuilder(512);
                    StringBuilder availableOutputDevices = new StringBuilder(512);
                    // The 512 passed here matches the capacity given to each StringBuilder, and
                    // the lists come back as one pipe-separated string.
                    AudioTuningWizardDialog.GetAvailableAudioInputDevices(availableInputDevices, 512);
                    AudioTuningWizardDialog.GetAvailableAudioOutputDevices(availableOutputDevices, 512);
                    // Splitting on '|' gives one entry per device. For example, "Headset
                    // Mic|Internal Mic" yields two settings, and index 0 (Headset Mic) becomes the
                    // replacement.
                    ReadOnlyCollection<AudioDeviceSettings> availableInputs =
                        AudioDeviceSettings.GetDevicesFromStrings(availableInputDevices.ToString().Split('|'));
                    ReadOnlyCollection<AudioDeviceSettings> availableOutputs =
                        AudioDeviceSettings.GetDevicesFromStrings(availableOutputDevices.ToString().Split('|'));

                    TraceTopics.Application.verbose("The remaining audio input devices are {}.", availableInputDevices.ToString());
                    TraceTopics.Application.verbose("The remaining audio output devices are {}.", availableOutputDevices.ToString());

                    // The equality checks come first and catch the combined value and the exact
                    // microphone-only value. The later bitwise test therefore sees the
                    // speakers-only removal, which is handled as a speaker change alone.
                    if (deviceRemoved.WhichDeviceRemoved == (DeviceRemoved.MicrophoneRemoved | DeviceRemoved.SpeakersRemoved))
                    {
                        // In this combined case, %1 receives the new input device's name, while
                        // the "removed" line names the old speakers.
                        string strDefaultDevice = Localization.Instance().GetString("strUseDefaultDevice");
                        // This combined case needs both an input and an output device; it
                        // replaces both, taking the first entry of each list.
                        if (availableInputs.Count > 0 &&
                            availableOutputs.Count > 0)
                        {
                            string oldDevice = _SelectedSpeakers.DeviceFriendlyName;
                            strDefaultDevice = strDefaultDevice.Replace("%1", availableInputs[0].DeviceFriendlyName);
                            _SelectedMicrophone = availableInputs[0];
                            // Both fields are replaced before ChangeAudioDevices is called, so
                            // they already describe the devices being applied.
                            _SelectedSpeakers = availableOutputs[0];

                            TraceTopics.Application.status("Changing the speakers to {} and the microphone to {}.", _SelectedMicrophone.ToString(), _SelectedSpeakers.ToString());
                            ChangeAudioDevices(availableInputs[0], availableOutputs[0]);
                            sb.Append(strtext).Append(" ").Append(oldDevice).Append(Environment.NewLine).Append(strDefaultDevice);
                        }
                        else
                        {
                            string noDevices = Localization.Instance().GetString("strNoAvailableAudioDevices");
                            sb.Append(noDevices);
                        }
                        // notify is set in both branches, so the "no available devices" text is
                        // still shown when nothing can replace the removed devices.
                        notify = true;
                    }
                    else if (deviceRemoved.WhichDeviceRemoved == DeviceRemoved.MicrophoneRemoved)
                    {
                        // Handles only the exact microphone-only value. The speakers stay as they
                        // are and are passed unchanged to ChangeAudioDevices.
                        string strDefaultDevice = Localization.Instance().GetString("strUseMicrophoneDefaultDevice");
                        if (availableInputs.Count > 0)
                        {
                            string oldDevice = _SelectedMicrophone.DeviceFriendlyName;
                            _SelectedMicrophone = availableInputs[0];

                            TraceTopics.Application.status("Changing the microphone to {}.", _SelectedMicrophone.ToString());
                            ChangeAudioDevices(availableInputs[0], _SelectedSpeakers);
                            strDefaultDevice = strDefaultDevice.Replace("%1", availableInputs[0].DeviceFriendlyName);
                            sb.Append(strtext).Append(" ").Append(oldDevice).Append(Environment.NewLine).Append(strDefaultDevice);
                        }
                        else
                        {
                            string noDevices = Localization.Instance().GetString("strNoAvailableAudioDevices");
                            sb.Append(noDevices);
                        }
                        notify = true;
                    }
                    else if ((deviceRemoved.WhichDeviceRemoved & DeviceRemoved.SpeakersRemoved) > 0)
                    {
                        string strDefaultDevice = Localization.Instance().GetString("strUseSpeakerDefaultDevice");
                        if (availableOutputs.Count > 0)
                        {
                            string oldDevice = _SelectedSpeakers.DeviceFriendlyName;
                            _SelectedSpeakers = availableOutputs[0];

                            TraceTopics.Application.status("Changing the speakers to {}.", _SelectedSpeakers.ToString());
                            ChangeAudioDevices(_SelectedMicrophone, availableOutputs[0]);
                            strDefaultDevice = strDefaultDevice.Replace("%1", availableOutputs[0].DeviceFriendlyName);
                            sb.Append(strtext).Append(" ").Append(oldDevice).Append(Environment.NewLine).Append(strDefaultDevice);
                        }
                        else
                        {
                            string noDevices = Localization.Instance().GetString("strNoAvailableAudioDevices");
                            // When no output device is left, the selection is kept, and the
                            // message still names the removed speakers before the "no devices"
                            // text.
                            sb.Append(strtext).Append(" ").Append(_SelectedSpeakers).Append(Environment.NewLine).Append(noDevices);
                        }
                        notify = true;
                    }

                    // The balloon shows for ten seconds with the Info icon and the text built by
                    // whichever branch ran.
                    if (notify)
                    {
                        notificationStr = sb.ToString();
                        TraceTopics.Application.verbose("Displaying {} in the balloon tip.", notificationStr);
                        _NotifyIcon.ShowBalloonTip(10000, title, notificationStr, ToolTipIcon.Info);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Application.exception(ex);
                }
            }
        }

        /// <summary>
        /// May be raised from a thread other than the form's. In that case it re-posts itself onto
        /// the UI thread. When an added device equals the one the query recorded, the method
        /// selects it, shows a balloon and applies it through ChangeAudioDevices. When the added
        /// device differs, the user gets a toast offering the Audio Tuning Wizard instead.
        /// </summary>
        private void changeAudioJob_DevicesAvailable(object sender, DeviceQueryEventArgs e)
        {
            if (this.InvokeRequired == false)
            {
                using (TraceTopics.Application.scope())
                {
                    try
                    {
                        // Gives null when sender is not a QueryNewDeviceAdded, which leads to the
                        // error log at the end rather than an exception.
                        QueryNewDeviceAdded deviceAdded = sender as QueryNewDeviceAdded;
                        bool notify = false;
                        bool promptUser = false;
                        string title = Localization.Instance().GetString("strUSBDeviceTitle");
                        string strtext = Localization.Instance().GetString("strUSBDeviceAdded");
                        string notificationStr = string.Empty;
                        StringBuilder sb = new StringBuilder();
                        string tempText = Localization.Instance().GetString("strNewAudioDevice");

                        if (deviceAdded != null)
                        {
                            switch (deviceAdded.WhichDeviceAdded)
                            {
                                case DeviceAdded.MicrophoneAdded:
                                {
                                    string strDefaultDevice = Localization.Instance().GetString("strRestoreMicrophoneDevice");
                                    // Restores only when the changed input matches the device the
                                    // query was built with. A null changed input sets neither
                                    // flag, so nothing is shown.
                                    if (e.ChangedInputDevice != null &&
                                        e.ChangedInputDevice == deviceAdded.SelectedInputDevice)
                                    {
                                        strDefaultDevice = strDefaultDevice.Replace("%1", e.ChangedInputDevice.DeviceFriendlyName);
                                        _SelectedMicrophone = e.ChangedInputDevice;

                                        TraceTopics.Application.status("Changing the microphone to {}.", e.ChangedInputDevice.ToString());
                                        sb.Append(strtext).Append(" ").Append(e.ChangedInputDevice.DeviceFriendlyName).Append(Environment.NewLine).Append(strDefaultDevice);
                                        notify = true;
                                    }
                                    else if (e.ChangedInputDevice != null)
                                    {
                                        TraceTopics.Application.status("A new microphone has become available. Prompt the user " +
                                                    "to select it in the Audio Tuning Wizard.");
                                        tempText = tempText.Replace("%1", e.ChangedInputDevice.DeviceFriendlyName);
                                        sb.Append(tempText);
                                        promptUser = true;
                                    }
                                }
                                break;
                                case DeviceAdded.SpeakersAdded:
                                {
                                    // A null output returns early, so nothing is shown and no
                                    // device changes.
                                    if (e.ChangedOutputDevice == null)
                                    {
                                        TraceTopics.Application.warning("The changed speaker device is null, this should not happen.");
                                        return;
                                    }

                                    string strDefaultDevice = Localization.Instance().GetString("strRestoreSpeakerDevice");
                                    // Matching output restores the query's recorded speakers. Any
                                    // other output device is offered through the toast instead.
                                    if (e.ChangedOutputDevice == deviceAdded.SelectedOutputDevice)
                                    {
                                        strDefaultDevice = strDefaultDevice.Replace("%1", deviceAdded.SelectedOutputDevice.DeviceFriendlyName);
                                        _SelectedSpeakers = deviceAdded.SelectedOutputDevice;

                                        TraceTopics.Application.status("Changing the speakers to {}.", deviceAdded.SelectedOutputDevice.ToString());
                                        sb.Append(strtext).Append(" ").Append(deviceAdded.SelectedOutputDevice.DeviceFriendlyName).Append(Environment.NewLine).Append(strDefaultDevice);
                                        notify = true;
                                    }
                                    else
                                    {
                                        TraceTopics.Application.status("A new speaker device has become available. Prompt the user " +
                                                    "to select it in the Audio Tuning Wizard.");
                                        tempText = tempText.Replace("%1", e.ChangedOutputDevice.DeviceFriendlyName);
                                        sb.Append(tempText);
                                        promptUser = true;
                                    }
                                }
                                break;
                                case (DeviceAdded.MicrophoneAdded | DeviceAdded.SpeakersAdded):
                                {
                                    // Either device being null ends the method early, even though
                                    // only one of them may be missing.
                                    if (e.ChangedOutputDevice == null ||
                                        e.ChangedInputDevice == null)
                                    {
                                        TraceTopics.Application.warning("Both the changed speakers and microphone devices are null, this should not happen.");
                                        return;
                                    }

                                    // Restores only when both devices match the query. If only one
                                    // matches, the user is prompted instead.
                                    if (e.ChangedInputDevice == deviceAdded.SelectedInputDevice &&
                                        e.ChangedOutputDevice == deviceAdded.SelectedOutputDevice)
                                    {
                                        string strDefaultDevice = Localization.Instance().GetString("strRestoreDevice");

                                        // The combined message names only the output device, both
                                        // in the %1 text and in the "added" line.
                                        strDefaultDevice = strDefaultDevice.Replace("%1", e.ChangedOutputDevice.DeviceFriendlyName);
                                        _SelectedSpeakers = e.ChangedOutputDevice;
                                        _SelectedMicrophone = e.ChangedInputDevice;

                                        TraceTopics.Application.status("Changing the speakers to {} and the microphone to {}.", 
                                                                               e.ChangedOutputDevice.ToString(),
                                                                               deviceAdded.SelectedInputDevice.ToString());
                                        
                                        sb.Append(strtext).Append(" ").Append(e.ChangedOutputDevice.DeviceFriendlyName).Append(Environment.NewLine).Append(strDefaultDevice);
                                        notify = true;
                                    }
                                    else
                                    {
                                        TraceTopics.Application.status("New speakers = {}, New microphone = {}.", e.ChangedOutputDevice.DeviceFriendlyName,
                                                                                                                        e.ChangedInputDevice.DeviceFriendlyName);

                                        tempText = tempText.Replace("%1", e.ChangedOutputDevice.DeviceFriendlyName);
                                        sb.Append(tempText);
                                        promptUser = true;
                                    }
                                }
                                break;
                            }

                            // A restore takes precedence over a prompt. ChangeAudioDevices
                            // receives both devices from the event arguments rather than the
                            // stored fields.
                            if (notify)
                            {
                                notificationStr = sb.ToString();
                                _NotifyIcon.ShowBalloonTip(10000, title, notificationStr, ToolTipIcon.Info);
                                ChangeAudioDevices(e.ChangedInputDevice, e.ChangedOutputDevice);
                            }
                            else if (promptUser)
                            {
                                // The toast's command opens the Audio Tuning Wizard from this
                                // form, with the wizard's menu text as its label.
                                Toast toast = new Toast();
                                string commandText = Localization.Instance().GetString("strMenuItemAudioTuningWizard");

                                toast.MessageText = sb.ToString();
                                toast.Text = title;
                                toast.Command = new AudioTuningWizardToastCommand(this, commandText);
                                toast.NotificationType = NotificationClass.Information;
                                toast.Show();
                            }
                        }
                        else
                        {
                            TraceTopics.Application.error("Selected input device and selected output device are null!");
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Application.exception(ex);
                    }
                }
            }
            else
            {
                // BeginInvoke queues this same method on the thread that owns the form's handle,
                // with the original sender and arguments, and returns without waiting.
                DeviceNotifyHandler newHandle = new DeviceNotifyHandler(changeAudioJob_DevicesAvailable);
                this.BeginInvoke(newHandle, sender, e);
            }
        }


        /// <summary>
        /// Flash the main window when we receive notification that
        /// another instance of SIP Softphone has been launched.
        /// </summary>
        private void AnimateWindow()
        {
            //Animate the form to indicate that it has been popped.
            PELMEDEX.Interop.Windows.FLASHWINFO info = new PELMEDEX.Interop.Windows.FLASHWINFO();
            // The flash is driven through FlashWindowEx, which needs cbSize set to the struct
            // size.
            info.hwnd = this.Handle;
            info.cbSize = (uint)Marshal.SizeOf(typeof(FLASHWINFO));
            // dwTimeout is the flash interval in milliseconds. With uCount set to 5, the caption
            // and taskbar button each flash five times.
            info.dwTimeout = 500;
            info.dwFlags = (uint)(FlashFlags.FLASHW_CAPTION | FlashFlags.FLASHW_TRAY);
            info.uCount = 5;
            Win32.FlashWindowEx(ref info);

            string title = Localization.Instance().GetString("strAppName");
            // Repeats the current tray text in a short balloon, titled with the application name.
            _NotifyIcon.ShowBalloonTip(500, title, _NotifyIcon.Text, ToolTipIcon.Info);
        }

        /// <summary>
        /// BeginInvoke runs AnimateWindow on the thread that owns the form's handle, whatever
        /// thread raised the pop event.
        /// </summary>
        private void RemoteObject_Pop(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("Popping the one and only instance of the SIP Soft Phone.");
                this.BeginInvoke((MethodInvoker)AnimateWindow);
            }
        }

        /// <summary>
        /// The name must be the full manifest resource name. If no resource has that name the
        /// stream is null and the icon is left as it was.
        /// </summary>
        private void SetApplicationIcon(string strResourceName)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResourceName);
            if (stream != null)
            {
                this.Icon = new System.Drawing.Icon(stream);
            }
        }

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
        }

        /// <summary>
        /// Destroys every line, then the station, and resets the stored handles. Engine errors are
        /// logged and do not stop the loop. _Lines is cleared whatever the outcome. A second call
        /// finds no lines and a zero handle, so it does nothing.
        /// </summary>
        private void DestroyStation()
        {
            //Destroy all lines in the collection.
            ReadOnlyCollection<SpeProperty> properties = null;
            Collection<SpeProperty> inputProp = new Collection<SpeProperty>();
            SpeErrorInfo eo = null;
            foreach (KeyValuePair<string, IntPtr> pair in _Lines)
            {
                // Each line receives an empty input property collection; the output properties are
                // not used.
                SoftphoneEngine.spe_destroy_line(pair.Value, new ReadOnlyCollection<SpeProperty>(inputProp), out properties, out eo);
                if (eo != null)
                {
                    TraceTopics.Application.error("An error occurred calling spe_destroy_line. \nError = {} [{}]", eo.ErrorCode, eo.ErrorMessage);
                    eo = null;
                }
            }
            // Cleared after the loop, because removing entries while enumerating the dictionary
            // would throw.
            _Lines.Clear();

            if (_StationHandle != IntPtr.Zero)
            {
                //Destroy the station. 
                SoftphoneEngine.spe_destroy_station(_StationHandle, null, out properties, out eo);
                if (eo != null)
                {
                    TraceTopics.Application.error("An error occurred calling spe_destroy_station. \nError = {} [{}]", eo.ErrorCode, eo.ErrorMessage);
                    eo = null;
                }

                if (properties != null)
                {
                    properties = null;
                }


                if (eo != null)
                {
                    TraceTopics.Application.error("spe_shutdown: Error = {} [{}].", eo.ErrorCode, eo.ErrorMessage);
                    eo = null;
                }


                // Zeroing the handle makes the IntPtr.Zero test above skip the station on any
                // later call.
                _StationHandle = IntPtr.Zero;
            }
        }
    }
}
