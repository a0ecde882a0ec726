using System;
using System.Windows.Forms;

namespace PELMEDEX.Audio
{
    /// <summary>Opens sound files for playing on this PC.</summary>
    public static class AudioFactory
    {
        private static bool s_Initialized;

        /// <summary>Checks that a sound output device can be opened.</summary>
        public static void InitAudioEngine()
        {
            new AudioOut.AudioOutDevice(8000, 1, 16).Dispose();
            s_Initialized = true;
        }

        /// <summary>Opens a PCM WAV file; the owner is the window the sound belongs to.</summary>
        public static IAudio CreateAudio(Control owner, string fileName)
        {
            if (!s_Initialized) InitAudioEngine();
            return new WaveAudio(fileName);
        }
    }
}
