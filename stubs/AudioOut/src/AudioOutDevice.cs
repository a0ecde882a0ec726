// Stand-in for the PC's sound output device (speakers). It takes the PCM samples written to it and counts them; when the
// environment variable PELMEDEX_AUDIO_OUT names a file, it records what it was given there as a WAV file (header completed on Close).
using System;
using System.IO;
using System.Text;

namespace AudioOut
{
    public class AudioOutDevice : IDisposable
    {
        private FileStream m_Record;

        public AudioOutDevice(int samplesPerSecond, short channels, short bitsPerSample)
        {
            SamplesPerSecond = samplesPerSecond; Channels = channels; BitsPerSample = bitsPerSample;
            string file = Environment.GetEnvironmentVariable("PELMEDEX_AUDIO_OUT");
            if (!string.IsNullOrEmpty(file)) { m_Record = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read); m_Record.Write(new byte[44], 0, 44); }
        }

        public int SamplesPerSecond { get; private set; }
        public short Channels { get; private set; }
        public short BitsPerSample { get; private set; }
        /// <summary>Bytes of samples the device has been given.</summary>
        public long BytesWritten { get; private set; }

        public void Write(byte[] buffer, int offset, int count)
        {
            BytesWritten += count;
            if (m_Record != null) { m_Record.Write(buffer, offset, count); m_Record.Flush(); }
        }

        public void Dispose()
        {
            if (m_Record == null) return;
            int align = Channels * BitsPerSample / 8;
            m_Record.Position = 0;
            BinaryWriter w = new BinaryWriter(m_Record, Encoding.ASCII);
            w.Write("RIFF".ToCharArray()); w.Write((int)(36 + BytesWritten)); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1);
            w.Write(Channels); w.Write(SamplesPerSecond); w.Write(SamplesPerSecond * align); w.Write((short)align); w.Write(BitsPerSample);
            w.Write("data".ToCharArray()); w.Write((int)BytesWritten);
            m_Record.Close();
            m_Record = null;
        }
    }
}
