/*
 * Wraps the Remote Desktop Services call WTSQuerySessionInformation to read the current session's
 * ID and window station name. Each getter asks for one info class, reads the returned buffer, and
 * frees it with WTSFreeMemory in a finally block. Any exception yields a default: -1 for the
 * session and an empty string for the name.
 */
using System; 
using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient
{
    public class WTSHelper
    {
        /// <summary>
        /// The members are passed to the native call as their integer values, so their order must
        /// stay as declared; for example, WTSSessionId is 4 and WTSWinStationName is 6.
        /// </summary>
        public enum WTSInfoClass
        {
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType
        }

        /// <summary>
        /// Without ExactSpelling and with the default ANSI character set, this binds to the ANSI
        /// form of the function, which is why the name is read with PtrToStringAnsi.
        /// </summary>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformation")]
        public extern static bool WTSQuerySessionInformation(IntPtr hServer,
            int sessionId, WTSInfoClass wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);

        [DllImport("wtsapi32.dll", ExactSpelling = true)]
        public extern static void WTSFreeMemory(IntPtr memory);

        /// <summary>
        /// Together with the zero server handle below, this targets the calling process's own
        /// session on the local server.
        /// </summary>
        public const int WTS_CURRENT_SESSION = -1;

        public static IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        public static string GetWindowStationName()
        {
            IntPtr buffer = IntPtr.Zero;

            uint bufferLen;

            // Returned as the empty string when the query or the copy throws.
            string winStaName = string.Empty;

            try
            {
                // Query WTS
                WTSQuerySessionInformation(WTS_CURRENT_SERVER_HANDLE, WTS_CURRENT_SESSION, WTSInfoClass.WTSWinStationName, out buffer, out bufferLen);

                // Copy result to a string
                winStaName = Marshal.PtrToStringAnsi(buffer);
            }
            catch
            {
                // Presently, just hide the exception
            }
            finally
            {
                // Cleanup
                WTSFreeMemory(buffer);
                buffer = IntPtr.Zero;
            }

            return winStaName;
        }

        public static int GetSessionID()
        {
            IntPtr buffer = IntPtr.Zero;

            uint bufferLen;

            // Stays -1 when the query or the read throws. EventSubscriber then uses unsuffixed
            // file names, as it does for session 0.
            int sessionID = -1;

            try
            {
                // Query WTS
                WTSQuerySessionInformation(WTS_CURRENT_SERVER_HANDLE, WTS_CURRENT_SESSION, WTSInfoClass.WTSSessionId, out buffer, out bufferLen);

                // Read the result as an integer
                sessionID = Marshal.ReadInt32(buffer);
            }
            catch
            {
                // Presently, just hide the exception
            }
            finally
            {
                // Cleanup
                WTSFreeMemory(buffer);
                buffer = IntPtr.Zero;
            }

            return sessionID;
        }
    }
}
