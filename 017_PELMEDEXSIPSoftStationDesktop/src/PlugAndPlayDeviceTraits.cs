/*
 * Types describing Plug and Play devices: a base class holding one device GUID, three subclasses
 * fixing it to the USB device interface, media class or Bluetooth class GUID, and an event-args
 * class reporting which named devices changed and how.
 */
using System;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// The GUID is set once in the constructor and exposed read-only.
    /// </summary>
    internal class PlugAndPlayDeviceTraits
    {
        private Guid   _DeviceGuid;

        public System.Guid DeviceGuid
        {
            get { return _DeviceGuid; }
        }

        public PlugAndPlayDeviceTraits(Guid deviceGuid)
        {
            _DeviceGuid = deviceGuid;
        }
    }

    /// <summary>
    /// Uses the numeric Guid constructor; the media and Bluetooth subclasses pass the same kind of
    /// value as strings.
    /// </summary>
    internal class USBPlugAndPlayDeviceTraits : PlugAndPlayDeviceTraits
    {
        // GUID_DEVINTERFACE_USB_DEVICE
        public USBPlugAndPlayDeviceTraits()
            : base(new Guid( 0xA5DCBF10, 0x6530, 0x11D2, 0x90, 0x1F, 0x00, 0xC0, 0x4F, 0xB9, 0x51, 0xED ))
            {
                
            }
    }

    internal class MediaPlugAndPlayDeviceTraits : PlugAndPlayDeviceTraits
    {
        // GUID_DEVCLASS_MEDIA
        public MediaPlugAndPlayDeviceTraits()
            : base(new Guid("4d36e96c-e325-11ce-bfc1-08002be10318"))
        {

        }
    }

    internal class BluetoothPlugAndPlayDeviceTraits : PlugAndPlayDeviceTraits
    {
        // GUID_DEVCLASS_BLUETOOTH
        public BluetoothPlugAndPlayDeviceTraits()
            : base(new Guid("e0cbf06c-cd8b-4647-bb8a-253b43f0f974"))
        {
            
        }
    }

    /// <summary>
    /// Both members can be set through the constructor or later through setters; the parameterless
    /// constructor leaves DeviceNames null and EventType at its default value.
    /// </summary>
    internal class DeviceChangedArgs : EventArgs
    {
        #region Private Instance Variables

        private System.Collections.ObjectModel.ReadOnlyCollection<string> _DeviceNames;
        private DeviceEventType _EventType;

        #endregion

        #region Constructor and NonPublic Methods

        public DeviceChangedArgs()
        {
        }

        public DeviceChangedArgs(System.Collections.ObjectModel.ReadOnlyCollection<string> DeviceNames, DeviceEventType eventType)
        {
            _DeviceNames = DeviceNames;
            _EventType = eventType;
        }

        #endregion

        #region Public Methods

        public System.Collections.ObjectModel.ReadOnlyCollection<string> DeviceNames
        {
            get { return _DeviceNames; }
            set { _DeviceNames = value; }
        }

        public DeviceEventType EventType
        {
            get { return _EventType; }
            set { _EventType = value; }
        }

        #endregion

    }
}
