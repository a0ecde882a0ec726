using Interop.CommunicatorAPI;

namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    /// <summary>
    /// Values are explicit so that they stay stable when stored or compared; the Local values are
    /// powers of 256.
    /// </summary>
    public enum ClientStatus
    {
        /// <summary>Represents an unknown status.</summary>
        Unknown = 0,
        /// <summary>Disconnected from the server.</summary>
        Offline = 1,
        /// <summary>Connected to the server.</summary>
        Online = 2,
        /// <summary>Invisible to others.</summary>
        Invisible = 6,
        /// <summary>Busy doing something else.</summary>
        Busy = 10,
        /// <summary>Operator will be right back.</summary>
        BeRightBack = 14,
        /// <summary>Operator is idle.</summary>
        Idle = 18,
        /// <summary>Operator is away.</summary>
        Away = 34,
        /// <summary>Operator is on the telephone.</summary>
        OnThePhone = 50,
        /// <summary>Operator is out to lunch.</summary>
        OutToLunch = 66,
        /// <summary>Operator is in a meeting.</summary>
        InAMeeting = 82,
        /// <summary>Operator is out of office.</summary>
        OutOfOffice = 98,
        /// <summary>Operator is do not disturb status.</summary>
        DoNotDisturb = 114,
        /// <summary>Operator is in a conference.</summary>
        InAConference = 130,
        /// <summary>Operator is set to allow urgent interruptions.</summary>
        AllowUrgentInterruptions = 146,
        /// <summary>Operator may be available.</summary>
        MayBeAvailable = 162,
        /// <summary>Operator has a custom status.</summary>
        Custom = 178,
        /// <summary>Local client is finding a server.</summary>
        LocalFindingServer = 256,
        /// <summary>Local client is connecting to a server.</summary>
        LocalConnectingToServer = 512,
        /// <summary>Local client is synchronizing with a server.</summary>
        LocalSynchronizingWithServer = 768,
        /// <summary>Local client is disconnecting from a server.</summary>
        LocalDisconnectingFromServer = 1024
    }

    /// <summary>
    /// Describes the calendar state of the contact.
    /// </summary>
    public enum CalendarState
    {
        /// <summary>Indicates the contact's calendar's state is not specified or not available.</summary>
        NotAvailable = 0,
        /// <summary>The contact's calendar's state is free.</summary>
        Free = 1,
        /// <summary>The contact's calendar's state is tentative.</summary>
        Tenative = 2,
        /// <summary>The contact's calendar's state is not working.</summary>
        NotWorking = 3,
        /// <summary>The contact's calendar's state is busy.</summary>
        Busy = 4,
        /// <summary>The contact's calendar's state is out of office.</summary>
        OutOfOffice = 5
    }

    /// <summary>
    /// Values are explicit thresholds; UpdateStatusIcon maps the ranges between them to icons, and
    /// the comparer sorts by them with Unknown last.
    /// </summary>
    public enum Availability
    {
        Unknown = 0,
        /// <summary>
        /// Values from 1 to 2999 fall below Available and show the unknown icon.
        /// </summary>
        Available = 3000,
        Inactive = 4500,
        Busy = 6000,
        DoNotDisturb = 9000,
        BeRightBack = 12000,
        Away = 15000,
        AppearOffline = 18000
    }
}
