using System;
using System.Net.NetworkInformation;
// using i3.ClientFramework;  // binds nothing in the tree
using PELMEDEX.Interop.Windows;
using PELMEDEX.Interop.SoftphoneEngine;
// using PELMEDEX.Interop.Dhcpcsvc;  // binds nothing in the tree
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;
// using PELMEDEX.SIPSoftStation.Provision.Helpers;  // binds nothing in the tree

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

#if DEVICE_ENUMS_OF_INTERNAL // kept out: ToastMonitor.cs holds DeviceAdded/DeviceRemoved as bit values (1, 2) that callers combine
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

#endif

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
