namespace PELMEDEX.LogViewer
{
    /// <summary>How log times are shown: in UTC, in this machine's zone, or in the zone of the log.</summary>
    public enum TimeZoneViewOption
    {
        eTimeZoneUTC,
        eTimeZoneMyLocal,
        eTimeZoneLogLocal
    }
}
