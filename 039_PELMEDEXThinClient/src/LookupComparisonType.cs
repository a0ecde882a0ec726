/*
 * Single-bit comparison modes for lookups, with zero meaning none, so a mask test separates each
 * mode.
 */
namespace PELMEDEX.ThinClient
{
    public class LookupComparisonType
    {
        public const int LookupComparisonTypeNone = 0;
        public const int LookupComparisonTypeExact = 0x01;
        public const int LookupComparisonTypeStartsWith = 0x02;
        public const int LookupComparisonTypeContains = 0x04;
    }
}
