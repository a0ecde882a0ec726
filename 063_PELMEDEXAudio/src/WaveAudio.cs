/*
 * Plays a PCM WAV file by pushing its sample data to an audio output device from a background
 * thread. The constructor checks the RIFF/WAVE header, takes the format from the "fmt " chunk, and
 * keeps only the "data" chunk in memory. Play starts a feed thread that, every 50 ms, copies the
 * next slice at the shared position under a lock, scales it by Volume and writes it. Calling Play
 * again pauses, and Stop rewinds. Duration and CurrentPosition count bytes of sample data, not
 * time.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace PELMEDEX.Audio
{
    /// <summary>A PCM WAV file played to the sound output device by a thread that feeds it in real time.</summary>
    internal sealed class WaveAudio : IAudio, IDisposable
    {
        private const int TickMs = 50;
        private readonly byte[] m_Data;
        private readonly short m_Channels, m_Bits;
        private readonly int m_Rate;
        private readonly object m_Lock = new object();
        /// <summary>
        /// Byte offset into m_Data, read and written only under m_Lock, because both the feed
        /// thread and callers move it.
        /// </summary>
        private long m_Position;
        /// <summary>
        /// Volume is a percentage from 0 to 100; m_Frequency is a speed change in percent, with 0
        /// meaning normal.
        /// </summary>
        private int m_Volume = 100, m_Frequency;
        private Thread m_Thread;
        private volatile bool m_Run;

        public event EventHandler Starting, Stopping, Pausing;

        public WaveAudio(string fileName)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(fileName)))
            {
                if (new string(r.ReadChars(4)) != "RIFF") throw new InvalidDataException("Not a WAV file: " + fileName);
                r.ReadInt32();
                if (new string(r.ReadChars(4)) != "WAVE") throw new InvalidDataException("Not a WAV file: " + fileName);
                // Chunks are read in order until "data" is found. Any other chunk is skipped
                // together with its pad byte, because RIFF chunks are padded to an even length.
                while (m_Data == null)
                {
                    string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                    int size = r.ReadInt32();
                    if (id.Length < 4) throw new InvalidDataException("No sound data in " + fileName);
                    if (id == "fmt ")
                    {
                        if (r.ReadInt16() != 1) throw new InvalidDataException("Only PCM WAV files can be played.");
                        // The block-align field is read and discarded; BlockAlign is computed from
                        // channels and bits instead.
                        m_Channels = r.ReadInt16(); m_Rate = r.ReadInt32(); BytesPerSecond = r.ReadInt32(); r.ReadInt16(); m_Bits = r.ReadInt16();
                        r.ReadBytes(size - 16 + (size & 1));
                    }
                    else if (id == "data") m_Data = r.ReadBytes(size);
                    else r.ReadBytes(size + (size & 1));
                }
            }
            if (BytesPerSecond == 0) throw new InvalidDataException("No format chunk in " + fileName);
        }

        public int BytesPerSecond { get; private set; }
        public long Duration { get { return m_Data.Length; } }
        public bool Playing { get { return m_Run; } }
        /// <summary>
        /// Bytes per frame: two channels of 16 bits give 4.
        /// </summary>
        private int BlockAlign { get { return m_Channels * m_Bits / 8; } }

        public long CurrentPosition
        {
            get { lock (m_Lock) return m_Position; }
            // Rounds down to a whole frame and clamps to the data, so with 4-byte frames a value
            // of 10 becomes 8.
            set { lock (m_Lock) m_Position = Math.Max(0, Math.Min(Duration, value / BlockAlign * BlockAlign)); }
        }

        public int Volume { get { return m_Volume; } set { m_Volume = Math.Max(0, Math.Min(100, value)); } }
        /// <summary>
        /// The floor of -90 keeps the played rate at no less than 10 percent.
        /// </summary>
        public int Frequency { get { return m_Frequency; } set { m_Frequency = Math.Max(-90, value); } }

        public void Play()
        {
            // While playing, Play acts as pause: the thread stops but the position is kept.
            if (m_Run) { Halt(); Raise(Pausing); return; }
            if (CurrentPosition >= Duration) CurrentPosition = 0;
            m_Run = true;
            m_Thread = new Thread(Feed) { IsBackground = true, Name = "WaveAudio" };
            m_Thread.Start();
            Raise(Starting);
        }

        public void Stop()
        {
            Halt();
            CurrentPosition = 0;
            Raise(Stopping);
        }

        private void Halt()
        {
            m_Run = false;
            // Joining the feed thread from itself would never return, so in that case the
            // reference is only cleared.
            if (m_Thread != null && m_Thread != Thread.CurrentThread) m_Thread.Join();
            m_Thread = null;
        }

        /// <summary>Gives the device, every tick, the bytes that the (speed-changed) rate plays in that time, scaled by the volume.</summary>
        private void Feed()
        {
            using (AudioOut.AudioOutDevice device = new AudioOut.AudioOutDevice(m_Rate, m_Channels, m_Bits))
            {
                double carry = 0;
                while (m_Run)
                {
                    // Fractional bytes carry over to the next tick. At 176400 bytes a second and
                    // Frequency 50, a tick gives 13230 bytes; 13228 (whole 4-byte frames) are sent
                    // and 2 are kept.
                    carry += BytesPerSecond * (100 + m_Frequency) / 100.0 * TickMs / 1000;
                    int n = (int)carry / BlockAlign * BlockAlign;
                    carry -= n;
                    byte[] chunk;
                    lock (m_Lock)
                    {
                        n = (int)Math.Min(n, Duration - m_Position);
                        chunk = new byte[n];
                        Array.Copy(m_Data, m_Position, chunk, 0, n);
                        m_Position += n;
                    }
                    device.Write(Scale(chunk), 0, n);
                    // The end of the data is handled here rather than by Halt, and Stopping is
                    // raised on the feed thread, not the caller's thread.
                    if (CurrentPosition >= Duration) { m_Run = false; m_Thread = null; CurrentPosition = 0; Raise(Stopping); return; }
                    Thread.Sleep(TickMs);
                }
            }
        }

        private byte[] Scale(byte[] b)
        {
            // Scaling changes the chunk in place, and the chunk is always a fresh copy, never
            // m_Data itself.
            if (m_Volume == 100) return b;
            if (m_Bits == 16)
                for (int i = 0; i + 1 < b.Length; i += 2)
                {
                    // 16-bit samples are signed little-endian, so 1000 at volume 50 becomes 500.
                    short s = (short)(BitConverter.ToInt16(b, i) * m_Volume / 100);
                    b[i] = (byte)s; b[i + 1] = (byte)(s >> 8);
                }
            else if (m_Bits == 8)
                for (int i = 0; i < b.Length; i++) b[i] = (byte)(128 + (b[i] - 128) * m_Volume / 100);
            return b;
        }

        private void Raise(EventHandler h) { if (h != null) h(this, EventArgs.Empty); }

        public void Dispose() { Halt(); }
    }
}
