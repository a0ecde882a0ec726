/*
 * Bit flags for media kinds, one bit each, so one support mask can hold several; MEDIA_NONE is the
 * empty mask.
 */
namespace PELMEDEX.ThinClient
{
    public class MediaSupport
    {
        public const int MEDIA_NONE = 0;
        public const int MEDIA_CALL = 0x0001;
        public const int MEDIA_CHAT = 0x0002;
        public const int MEDIA_EMAIL = 0x0004;
        public const int MEDIA_GENERIC = 0x0008;

        public const int MEDIA_BROWSER_SYNC = 0x0010;
        public const int MEDIA_CALLBACK = 0x0020;
        public const int MEDIA_DUAL_FORM = 0x0040;
        public const int MEDIA_INSTANT_QUESTION = 0x0080;
        public const int MEDIA_SMS_MESSAGE = 0x0100;
        /// <summary>
        /// Bit 0x0200 has no constant, so this flag sits at 0x0400.
        /// </summary>
        public const int MEDIA_WORK_ITEM = 0x0400;
    }
}
