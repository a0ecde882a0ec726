/*
 * Integer client version numbers; a larger value is a later version, and eClientVersionCurrent
 * names the one in use.
 */
namespace PELMEDEX.ThinClient
{
    public class ThinClientVersion
    {
        public const int eClientVersionFire         = 20302000;

        public const int eClientVersionRed          = 20400000;

        public const int eClientVersionVermillion   = 20401000;

        /// <summary>
        /// 0x01C9C380 is 30000000 in decimal, so it is larger than the three versions above and
        /// orders after them in numeric comparisons.
        /// </summary>
        public const int eClientVersionRum          = 0x01C9C380;

        /// <summary> This is the current version. </summary>
        public const int eClientVersionCurrent      = eClientVersionRum;
    }
}
