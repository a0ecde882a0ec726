/*
 * Lists the presence states a contact can have. The desktop states carry Description text, and the
 * attached type converter can use it for display. The remaining SDK states have no description.
 */
namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    using System;
    using System.ComponentModel;

    [Serializable]
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum ComputerState
    {
        #region Desktop
        [Description("Available")]
        Online = 0x00000002,

        [Description("Be right back")]
        BeRightBack = 0x0000000E,

        [Description("Away")]
        Away = 0x00000022,

        [Description("Busy")]
        Busy = 0x0000000A,

        [Description("In meeting")]
        InAMeeting = 0x00000052,

        /// <summary>
        /// Invisible uses the same Offline description as Offline, so both show the same text even
        /// though their values differ.
        /// </summary>
        [Description("Offline")]
        Invisible = 0x00000006,

        [Description("Offline")]
        Offline = 0x00000001,

        [Description("Idle")]
        Idle = 0x00000012,

        Custom = 0x000000B2,
		#endregion

		
		#region Other sdk states (not seen in client).
        DoNotDisturb = 0x00000072,
        AllowUrgentInterruptions = 0x00000092,
        InAConference = 0x00000082,
        ConnectingToServer = 0x00000200,
        DisconnectingFromServer = 0x00000400,
        FindingServer = 0x00000100,
        SynchronizingWithServer = 0x00000300,
        MayBeAvailable = 0x000000A2,
        OnThePhone = 0x00000032,
        OutOfOffice = 0x00000062,
        OutToLunch = 0x00000042,
        /// <summary>
        /// Zero is the default of any uninitialized ComputerState, so such a value reads as
        /// Unknown.
        /// </summary>
        Unknown = 0x00000000,
        #endregion
    }
}
