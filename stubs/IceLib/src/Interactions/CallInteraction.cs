// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a call; the stand-in server "plays" a WAV file from its file store into the
// call: attribute Eic_PlayingAudio names the file for as long as the file lasts, then PlayWaveAudioComplete is raised.
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class CallInteraction : Interaction
    {
        public const string PlayingAudioAttribute = "Eic_PlayingAudio";
        private Timer m_Timer;

        internal CallInteraction(InteractionsManager manager, InteractionId id) : base(manager, id) { }

        public event EventHandler PlayWaveAudioComplete;

        /// <param name="fileName">A server file (see <see cref="RemoteFileHelper"/>).</param>
        /// <param name="stopCurrentAudio">Stop what is playing first; otherwise a playing call refuses.</param>
        /// <param name="raiseComplete">Raise <see cref="PlayWaveAudioComplete"/> when the file has played to its end.</param>
        public void PlayWaveAudioAsync(string fileName, bool stopCurrentAudio, bool raiseComplete, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { PlayWaveAudio(fileName, stopCurrentAudio, raiseComplete); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        private void PlayWaveAudio(string fileName, bool stopCurrentAudio, bool raiseComplete)
        {
            InteractionsManager.Session.CheckSession();
            if (IsDisconnected) throw new IceLibException("The call is disconnected.");
            string path = RemoteFileHelper.ServerPath(fileName);
            if (!File.Exists(path)) throw new IceLibException("The server has no file '" + fileName + "'.");
            if (GetWatchedStringAttribute(PlayingAudioAttribute).Length > 0)
            {
                if (!stopCurrentAudio) throw new IceLibException("Audio is already playing to the call.");
                StopAllWaveAudio();
            }
            TimeSpan length = WaveLength(path);
            StandInServer.Instance.SetAttribute(InteractionId.Id, PlayingAudioAttribute, fileName);
            Tracing.TraceStatus("Playing " + fileName + " (" + length.TotalSeconds + " s) to call " + InteractionId);
            m_Timer = new Timer(delegate
            {
                if (!IsDisconnected) StandInServer.Instance.SetAttribute(InteractionId.Id, PlayingAudioAttribute, string.Empty);
                EventHandler h = PlayWaveAudioComplete;
                if (raiseComplete && h != null) h(this, EventArgs.Empty);
            }, null, length, Timeout.InfiniteTimeSpan);
        }

        public void StopAllWaveAudio()
        {
            InteractionsManager.Session.CheckSession();
            Timer t = Interlocked.Exchange(ref m_Timer, null);
            if (t != null) t.Dispose();
            if (!IsDisconnected) StandInServer.Instance.SetAttribute(InteractionId.Id, PlayingAudioAttribute, string.Empty);
        }

        private static TimeSpan WaveLength(string path)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
            {
                r.ReadBytes(12);
                int bytesPerSecond = 0;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                    int size = r.ReadInt32();
                    if (id == "fmt ") { r.ReadBytes(8); bytesPerSecond = r.ReadInt32(); r.ReadBytes(size - 12); }
                    else if (id == "data" && bytesPerSecond > 0) return TimeSpan.FromSeconds((double)size / bytesPerSecond);
                    else r.ReadBytes(size + (size & 1));
                }
            }
            throw new IceLibException("The server file is not a WAV file.");
        }
    }
}
