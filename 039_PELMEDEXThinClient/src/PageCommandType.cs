/*
 * Page command codes. Save (0x03) has the same bits as Submit and Cancel together, so a mask test
 * for Submit or Cancel also matches Save.
 */
namespace PELMEDEX.ThinClient
{
    public class PageCommandType
    {
        public const int PageCommandTypeNone = 0;
        public const int PageCommandTypeSubmit = 0x01;
        public const int PageCommandTypeCancel = 0x02;
        public const int PageCommandTypeSave = 0x03;
        public const int PageCommandTypeHold = 0x04;
        public const int PageCommandTypeError = 0x08;
    }
}
