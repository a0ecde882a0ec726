/*
 * Consecutive integer codes 36 to 42 for lookup entry kinds; they are plain values rather than bit
 * flags, and none of them is zero.
 */
namespace PELMEDEX.ThinClient
{
    public class LookupEntryType
    {
        public const int LookupEntryTypeNone = 36;
        public const int LookupEntryTypeUser = 37;
        public const int LookupEntryTypeStandalonePhone = 38;
        public const int LookupEntryTypeStation = 39;
        public const int LookupEntryTypeStationGroup = 40;
        public const int LookupEntryTypeAttendantProfile = 41;
        public const int LookupEntryTypeWorkgroup = 42;
    }
}
