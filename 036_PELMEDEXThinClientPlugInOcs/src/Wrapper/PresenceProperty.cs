/*
 * Presence properties numbered consecutively from zero. Max comes last and equals the count of the
 * real properties, so it can serve as a loop or array bound.
 */
namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    using System;

    [Serializable]
    internal enum PresenceProperty
    {
        ComputerState = 0x00000000,
        Availability = 0x00000001,
        IsBlocked = 0x00000002,
        PresenceNote = 0x00000003,
        IsOof = 0x00000004,
        ToolTip = 0x00000005,
        CustomStatusString = 0x00000006,
        DeviceType = 0x00000007,
        CurrentCalendarState = 0x00000008,
        NextCalendarState = 0x00000009,
        NextCalendarStateTime = 0x0000000A,
        Max = 0x0000000B,
    }
}
