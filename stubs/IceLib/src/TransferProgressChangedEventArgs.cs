// Stand-in for the vendor client SDK (PELMEDEX.IceLib): progress of a file upload or download.
using System.ComponentModel;

namespace PELMEDEX.IceLib
{
    public class TransferProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public TransferProgressChangedEventArgs(long bytesTransferred, long totalBytes, object userState)
            : base(totalBytes == 0 ? 100 : (int)(bytesTransferred * 100 / totalBytes), userState)
        {
            BytesTransferred = bytesTransferred;
            TotalBytes = totalBytes;
        }

        public long BytesTransferred { get; private set; }
        public long TotalBytes { get; private set; }
    }
}
