// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the recordings of voicemails and their playing on phones.
// A voicemail's recording is its file (beside the data file) or, without one, a tone of its duration kept in <data file>.voicemails/.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        private ServerVoicemail Voicemail(string userId, string id)
        {
            return Data.Voicemails.Find(v => v.Id == id && Same(v.UserId, userId)) ?? Fail<ServerVoicemail>("Unknown voicemail '" + id + "'.");
        }

        /// <summary>The file of the voicemail's recording.</summary>
        public string VoicemailRecording(string userId, string id)
        {
            return Run(() =>
            {
                ServerVoicemail v = Voicemail(userId, id);
                if (!string.IsNullOrEmpty(v.File)) return v.File;
                string file = Path.Combine(DataFile + ".voicemails", v.Id + ".wav");
                if (!File.Exists(file)) WriteTone(file, Math.Max(1, v.Duration));
                return file;
            });
        }

        /// <summary>Marks the voicemail played; a target (one of the stations, or a telephone number) is the phone the server plays it on.</summary>
        public void PlayVoicemailTo(string userId, string id, string target)
        {
            Run(() =>
            {
                ServerVoicemail v = Voicemail(userId, id);
                if (!string.IsNullOrEmpty(target) && FindStation(target) == null && !(target.Any(char.IsDigit) && target.All(c => char.IsDigit(c) || "+-() ".IndexOf(c) >= 0)))
                    Fail<object>("'" + target + "' is neither a station nor a telephone number.");
                v.PlayedTo = target;
                Tracing.TraceStatus("Voicemail " + v.Id + " played " + (string.IsNullOrEmpty(target) ? "on the PC" : "to " + target));
                if (!v.Played) { v.Played = true; Raise(ServerChange.VoicemailChanged, v.UserId, v); }
            });
        }

        public void DeleteVoicemail(string userId, string id)
        {
            Run(() => { ServerVoicemail v = Voicemail(userId, id); Data.Voicemails.Remove(v); Raise(ServerChange.VoicemailRemoved, v.UserId, v); });
        }

        /// <summary>A PCM WAV (8 kHz, 16 bit, mono) of a 440 Hz tone.</summary>
        private static void WriteTone(string file, int seconds)
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(file));
            int samples = 8000 * seconds;
            using (BinaryWriter w = new BinaryWriter(File.Create(file), Encoding.ASCII))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + samples * 2); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
                w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(samples * 2);
                for (int i = 0; i < samples; i++) w.Write((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / 8000)));
            }
        }
    }
}
