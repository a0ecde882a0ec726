using System;
using System.Net.NetworkInformation;
using i3.ClientFramework;
using PELMEDEX.Interop.Windows;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.Interop.Dhcpcsvc;
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;
using PELMEDEX.SIPSoftStation.Provision.Helpers;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// Stands apart from the DeviceAdded and DeviceRemoved flag enums, which share names with two
    /// of its members.
    /// </summary>
    enum DeviceEventType
    {
        DeviceAdded,
        DeviceRemoved
    }

    /// <summary>
    /// Indicates that these notification events have a new device added.
    /// </summary>
    [Flags]
    internal enum DeviceAdded
    {
        /// <summary>
        /// These two values are distinct bits and can be combined, for example 0x03 for both
        /// devices.
        /// </summary>
        MicrophoneAdded = 0x01,
        SpeakersAdded = 0x02,
    }

    /// <summary>
    /// Indicates that these notification events have removed a device.
    /// </summary>
    [Flags]
    internal enum DeviceRemoved
    {
        /// <summary>
        /// These values are implicitly 0 and 1, so MicrophoneRemoved has no set bit and cannot be
        /// tested as a flag.
        /// </summary>
        MicrophoneRemoved,
        SpeakersRemoved
    }    

    /// <summary>
    /// Occurs when an audio device has changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The event data.</param>
    internal delegate void DeviceChanged(object sender, DeviceChangedArgs args);

    /// <summary>
    /// Occurs when a device notification is queried.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event data.</param>
    internal delegate void DeviceNotifyHandler(object sender, DeviceQueryEventArgs e);
}
