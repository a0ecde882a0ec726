using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography;
using PELMEDEX.Interop.Windows;
// using i3.ClientFramework;  // binds nothing in the tree
using PELMEDEX.SIPSoftStation.Internal;

#pragma warning disable 1591

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// The SIP Soft Phones notification types.
    /// </summary>
    public enum NotificationClass
    {
        /// <summary>
        /// The order matters: the first member, Information, is the default value of a
        /// NotificationClass field.
        /// </summary>
        Information,
        Warning,
        Error
    };


    /// <summary>
    /// A potentially off-thread callback for any application notifications (toast messages).
    /// This callback will marshal the request back onto the main GUI thread to display <see cref="Toast"/>
    /// messages on the system tray.
    /// </summary>
    public delegate void CallErrorToastDelegate(String strCaption, String strErrorText);

    /// <summary>
    /// Takes a raw window handle, matching the int hwndParent that the COM interface accepts.
    /// </summary>
    internal delegate void DisplayAudioTuningWizardDelegate(IntPtr hwndParent);

    /// <summary>
    /// Takes an IWin32Window, so a raw handle must be wrapped before this delegate is called.
    /// </summary>
    internal delegate void DisplayAutoProvisionWizardDelegate(IWin32Window parentWindow);

    /// <summary>
    /// Provides an interface for the completion of network discovery.
    /// </summary>
    public interface IDiscoveryService
    {
        /// <summary>
        /// Start a network location service discovery.
        /// </summary>
        /// <param name="networkInterfaceId">The network interface to query for discovery.</param>
        /// <returns>True if the discovery completed successfully.</returns>
        bool Discover(String networkInterfaceId);

        /// <summary>
        /// Gets the discovered URI.
        /// </summary>
        Uri DiscoveredUri { get; }

        /// <summary>
        /// Gets the discovered raw string.
        /// </summary>
        String DiscoveredRawResult { get; }
    }

    /// <summary>
    /// Defines events provided by the SIPSoftStationDesktop object class.
    /// </summary>
    [Guid("92ADC5EA-FC69-4280-83F1-7E3EFB76EEE4")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]	
    public interface ISIPSoftPhoneEvents
    {
        /// <summary>
        /// Occurs when the SIP Soft Phone is existing.
        /// </summary>
        [DispId(1)]
        [Description("Invoked when the SIP Soft Phone exits.")]
        void OnQuit();

        /// <summary>
        /// Occurs when the SIP Soft Phone is registering to a station.
        /// </summary>
        /// <param name="strStationName">The name of the station.</param>
        [DispId(2)]
        [Description("Invoked when the SIP Soft Phone completes a station registration.")]
        void OnStationRegistrationComplete([MarshalAs(UnmanagedType.BStr)]String strStationName);

        /// <summary>
        /// Occurs when a call's state changes.
        /// </summary>
        /// <param name="strCallInfo">The information for the call.</param>
        [DispId(3)]
        [Description("Invoked when a call on the SIP Soft Phone's station changes state.")]
        void OnCallStateChange([MarshalAs(UnmanagedType.BStr)]String strCallInfo);
    }

    /// <summary>
    /// Defines methods provided by the SIPSoftStationDesktop object class.
    /// </summary>
    [Guid("5FBE7F86-DF77-4eb3-A232-4A6BEA187B4B")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]	
    public interface ISIPSoftStation
    {
        /// <summary>
        /// Gets the IC station name for the SIP Soft Phone.
        /// </summary>
        /// <returns>The station name.</returns>
        [DispId(4)]
        [Description("Gets the IC station name to which the soft phone is registered.")]
        String GetStationName();

        /// <summary>
        /// Sends DTMF signaling to the peer through the SIP Soft Phone.
        /// </summary>
        /// <param name="strDTMF">The string of characters to send. They can be digits, or other special 
        /// characters, '*' and '#'. For example, valid inputs are "123", "*123#", "#123*123".</param>
        [DispId( 5 )]
        [Description("Sends a DTMF tone to the SIP Soft Phone.")]
        void SendDTMF(String strDTMF);

        /// <summary>
        /// Launches the auto provision wizard.
        /// </summary>
        [DispId(6)]
        [Description("Launches the Auto Provision Wizard.")]
        void LaunchAutoProvisionWizard();

        /// <summary>
        /// Convenience method for launching the auto provision wizard utilizing SetParent.
        /// </summary>
        /// <param name="hwndParent">The window handle to set the parent for the wizard.</param>
        [DispId(7)]
        [Description("Launches the Auto Provision Wizard centering it on the parent's window handle.")]
        void LaunchAutoProvisionWizardCentered(int hwndParent);

        /// <summary>
        /// Launches the audio tuning wizard.
        /// </summary>
        [DispId(8)]
        [Description("Launches the Audio Tuning Wizard to set audio device parameters.")]
        void LaunchAudioTuningWizard();

        /// <summary>
        /// Convenience method for launching the audio tuning wizard with parental window handle.
        /// </summary>
        /// <param name="hwndParent">The window handle to set the parent for the wizard as a child.</param>
        [DispId(9)]
        [Description("Launches the Audio Tuning Wizard to set audio device parameters. The wizard is a child window centered on the parent window handle.")]
        void LaunchAudioTuningWizardCentered(int hwndParent);

        /// <summary>
        /// Determines if the SIP Soft Phone is tied up in an active call.
        /// </summary>
        /// <returns>True if a call is in progress, false otherwise.</returns>
        [DispId(10)]
        [Description("Returns true if there is a call in progress on the station, false otherwise.")]
        bool CallInProgress();

        /// <summary>
        /// Dials a call from the SIP Soft Phone.
        /// </summary>
        /// <param name="strTargetNumber">The target of the number.</param>
        [DispId(11)]
        [Description("Dials a call on the SIP Soft Phone.")]
        void DialCall(String strTargetNumber);

        /// <summary>
        /// Disconnects the active call for the SIP Soft Phone.
        /// </summary>
        [DispId(12)]
        [Description("Disconnects the active call in the SIP Soft Phone.")]
        void DisconnectActiveCall();
    }
}

#pragma warning restore 1591
