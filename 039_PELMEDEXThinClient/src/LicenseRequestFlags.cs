/*
 * Bit flags for license requests; eLicenseQuery is zero, meaning no flag, and
 * eLicenseRequestReplace combines request and replace into 3.
 */
namespace PELMEDEX.ThinClient
{
    public class LicenseRequestFlags
    {
        public const int eLicenseQuery          = 0;
        public const int eLicenseRequest        = 0x00000001;
        public const int eLicenseReplace        = 0x00000002;
        public const int eLicenseRequestReplace = eLicenseRequest | eLicenseReplace;
        public const int eLicenseRelease        = 0x00000004;
    }
}
