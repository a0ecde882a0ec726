/*
 * Integer codes for file transfer packet kinds; the 0x1000 value's bit does not overlap the values
 * 0 to 2.
 */
namespace PELMEDEX.ThinClient
{
    public class FileTransferPacketType
    {
        public const int eFileTransferPacketData = 0;
        public const int eFileTransferPacketBegin = 1;
        public const int eFileTransferPacketEnd = 2;
        public const int eFileTransferPacketConvertToMuLaw = 0x1000;
    }
}
