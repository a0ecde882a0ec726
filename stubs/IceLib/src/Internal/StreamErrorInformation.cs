// Stand-in for the vendor client SDK (PELMEDEX.IceLib): reads the error block (int code, text when negative) that starts a server reply.
using PELMEDEX.ThinBridge;

namespace PELMEDEX.IceLib.Internal
{
    public static class StreamErrorInformation
    {
        public static void ReadAndThrowIfError(NotifierReader reader)
        {
            int code = reader.ReadInt32();
            if (code < 0)
                throw new IceLibException(reader.ReadString());
        }
    }
}
