using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>
    /// A class representation of the Win32 multimedia dll.
    /// </summary>
    public class WinMM
    {
        #region Enums

        /// <summary>
        /// An enum of sound flags.
        /// </summary>
        [Flags]
        public enum SoundFlags : int
        {
            SND_SYNC = 0,
            /// <summary>
            /// These are bit flags and are combined with OR. SND_SYNC is zero, so it is simply the
            /// absence of SND_ASYNC.
            /// </summary>
            SND_ASYNC = 1,
            SND_NODEFAULT = 2,
            SND_MEMORY = 4,
            SND_LOOP = 8,
            SND_NOSTOP = 16,
            SND_NOWAIT = 8192,
            SND_ALIAS = 65536,
            /// <summary>
            /// 1114112 is 0x110000, which is SND_ALIAS (0x10000) plus the 0x100000 bit.
            /// </summary>
            SND_ALIAS_ID = 1114112,
            SND_FILENAME = 131072,
            /// <summary>
            /// 262148 is 0x40004, so this value already contains the SND_MEMORY bit (4).
            /// </summary>
            SND_RESOURCE = 262148,
            SND_PURGE = 64,
            SND_APPLICATION = 128,
        }
        #endregion /Enums

        #region Functions

        /// <summary>
        /// SetLastError is set, so after a false return Marshal.GetLastWin32Error can read the
        /// failure code. With this overload, pass IntPtr.Zero for a null pointer.
        /// </summary>
        [DllImport("WinMM.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(IntPtr sndResource, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// Play a .wav file that is a resource bundled with the assembly.
        /// </summary>
        /// <returns></returns>
        [DllImport("WinMM.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(byte[] sndData, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// Play a .wav file.
        /// </summary>
        /// <param name="sndFilename">Full file path to the .wav file.</param>
        /// <param name="hMod">Should always be NULL unless playing resource.</param>
        /// <param name="sf">Flags for playing the .wav</param>
        /// <returns></returns>
        [DllImport("WinMM.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string sndFilename, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// Loads a .wav file that is bundled in the executing assembly.
        /// </summary>
        /// <param name="wavResourceName">The file path of the wav file to be loaded as a resource.</param>
        /// <param name="wavBytes">A byte array that holds the contents of the .wav file loaded.</param>
        /// <returns></returns>
        public static bool LoadWavResource(string wavResourceName, out byte[] wavBytes)
        {
            // GetExecutingAssembly is the assembly holding this class, not the caller's. For
            // assembly name A and resource name Sounds.Ding.wav, the lookup is
            // "A.Sounds.Ding.wav".
            string resourceNameSpace = Assembly.GetExecutingAssembly().GetName().Name.ToString();

            //Load the .wav from the Resource Path
            Stream resourceFile = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceNameSpace + "." + wavResourceName); //Load the Wav from the Resources

            //If the file is missing, there was an error Loading the Resource
            if (resourceFile == null)
            {
                wavBytes = null;
                return false;
            }

            //Fill Out Array with Resource Length, read from Resource Stream, return true
            wavBytes = new byte[resourceFile.Length];
            // The buffer is sized from the stream length cast to int, so the whole resource is
            // read into memory at once.
            resourceFile.Read(wavBytes, 0, (int)resourceFile.Length);
            return true;
        }
        #endregion /Functions
    }//End Class
}//End NameSpace
