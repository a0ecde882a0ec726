/*
 * Bit flags, one per status info field, that mark which fields are set; zero means no field, and
 * the flags combine.
 */
namespace PELMEDEX.ThinClient
{
    public class StatusInfoFieldsSet
    {
        public const int FIELDS_SET_NONE = 0;
        public const int FIELDS_SET_DATE = 1;
        public const int FIELDS_SET_TIME = 2;
        public const int FIELDS_SET_NOTES = 4;
        public const int FIELDS_SET_FORWARD_NUMBER = 8;
        public const int FIELDS_SET_STATUS_STALE = 16;
    }
}
