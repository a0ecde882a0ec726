using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using PELMEDEX.Audio;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Voicemail.Player;
using Xunit;

namespace PELMEDEX.Tests.VoicemailPlayer
{
    using MainForm = PELMEDEX.Voicemail.Player.MainForm; // PELMEDEX.Tests.MainForm (022 tests) would hide it
    [Collection("VoicemailPlayer")]
    public class VoicemailPlayerTests
    {
        /// <summary>A mono 16-bit 8 kHz WAV of the given length, full-scale amplitude 10000.</summary>
        static string Wav(double seconds)
        {
            string f = Path.Combine(Path.GetTempPath(), "vmp-" + Guid.NewGuid().ToString("N") + ".wav");
            int n = (int)(8000 * seconds);
            using (BinaryWriter w = new BinaryWriter(File.Create(f)))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + 2 * n); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
                w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(2 * n);
                for (int i = 0; i < n; i++) w.Write((short)(i % 2 == 0 ? 10000 : -10000));
            }
            return f;
        }

        /// <summary>Connects the player's session (its own connect path) as alice, on a copy of the stand-in company.</summary>
        static SessionManager Connect(string password = "alice")
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "vmp-ServerData.xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy, true);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (MainForm.TheIceLibSession == null) MainForm.TheIceLibSession = new Session();
            SessionManager m = SessionManager.Instance;
            if (m.Session.ConnectionState == ConnectionState.Up && password == "alice") return m;
            if (m.Session.ConnectionState == ConnectionState.Up) m.Session.Disconnect();
            ConfigurationSettings s = ConfigurationManager.Settings;
            s.Host = "localhost"; s.UseWindowsAuthentication = false; s.UserId = "alice"; s.Password = password;
            m.EndConnect(m.BeginConnect(true, null, null));
            return m;
        }

        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        [Fact] // job 1: local play at double speed and half volume; skipping is clamped to the file
        public void PlaysWavLocallyWithSpeedVolumeAndSeek()
        {
            string wav = Wav(0.5), rec = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("PELMEDEX_AUDIO_OUT", rec);
            try
            {
                IAudio a = AudioFactory.CreateAudio(null, wav);
                Assert.Equal(8000, a.Duration);
                a.CurrentPosition += 5 * a.BytesPerSecond;
                Assert.Equal(a.Duration, a.CurrentPosition);
                a.CurrentPosition -= 5 * a.BytesPerSecond;
                Assert.Equal(0, a.CurrentPosition);
                ManualResetEvent stopped = new ManualResetEvent(false);
                a.Stopping += delegate { stopped.Set(); };
                a.Frequency = 100; a.Volume = 50;
                DateTime t = DateTime.Now;
                a.Play();
                Assert.True(stopped.WaitOne(3000));
                Assert.InRange((DateTime.Now - t).TotalMilliseconds, 150, 600);
                Thread.Sleep(100);
                byte[] r = File.ReadAllBytes(rec);
                Assert.Equal(44 + 8000, r.Length);
                Assert.Equal(5000, BitConverter.ToInt16(r, 44));
            }
            finally { Environment.SetEnvironmentVariable("PELMEDEX_AUDIO_OUT", null); }
        }

        [Fact] // job 3: a wrong password is refused with the player's login error; the right one connects
        public void LogonRefusesWrongPassword()
        {
            ConnectionException e = Assert.Throws<ConnectionException>(() => Connect("wrong"));
            Assert.Equal(Localization.LoadString("DEFAULT_LOGIN_ERROR"), e.Message);
            Assert.Equal("alice", Connect().Session.UserId);
        }

        [Fact] // job 2: remote playback uploads the file, calls the number and plays it into the call until it ends
        public void PlaysThroughRemoteTelephone()
        {
            Connect();
            RemotePlaybackManager rpm = new RemotePlaybackManager();
            ManualResetEvent stopped = new ManualResetEvent(false);
            rpm.PlaybackStopped += delegate { stopped.Set(); };
            rpm.CurrentFile = Wav(0.3);
            Assert.True(rpm.EndUpload(rpm.BeginUpload(null, null)));
            CallInteraction call = (CallInteraction)rpm.EndMakeConnection(rpm.BeginMakeConnection(PlaybackDevice.RemoteTelephone, "5551234", null, null));
            Assert.Equal("5551234", call.GetWatchedStringAttribute("Eic_RemoteTn"));
            rpm.EndPlay(rpm.BeginPlay(null, null));
            WaitFor(() => call.GetWatchedStringAttribute(CallInteraction.PlayingAudioAttribute).Length > 0);
            Assert.True(File.Exists(RemoteFileHelper.ServerPath(call.GetWatchedStringAttribute(CallInteraction.PlayingAudioAttribute))));
            Assert.True(stopped.WaitOne(3000));
            Assert.False(rpm.Playing);
            rpm.ClearInteractions(true);
            Assert.True(call.IsDisconnected);
        }

        [Fact] // job 4: the indicator is set from the unplayed voicemails and cleared with 0
        public void MessageWaitingIndicator()
        {
            SessionManager m = Connect();
            ServerUser alice = StandInServer.Instance.FindUser("alice");
            AutoResetEvent done = new AutoResetEvent(false);
            m.UnifiedMessagingManager.UpdateMessageWaitingIndicatorAsync(-1, delegate { done.Set(); }, null);
            Assert.True(done.WaitOne(3000));
            Assert.Equal(StandInServer.Instance.VoicemailsOf("alice").Count(v => !v.Played), alice.MessageWaitingCount);
            m.UnifiedMessagingManager.UpdateMessageWaitingIndicatorAsync(0, delegate { done.Set(); }, null);
            Assert.True(done.WaitOne(3000));
            Assert.Equal(0, alice.MessageWaitingCount);
        }

        [Fact] // job 5: a station the user logs on to is offered as the telephone handset and becomes the target
        public void ChoosesDeviceAndStation()
        {
            SessionManager m = Connect();
            WaitFor(() => m.UserStations != null && m.UserStations.Contains("Station1"));
            PlaybackInfo info = new PlaybackInfo();
            info.ChangePlaybackDevice(PlaybackDevice.TelephoneHandset); // offered at once: the station list is filled with it (it stayed empty)
            Assert.Equal("Station1", info.Target);
            StandInServer.Instance.FindUser("alice").Stations = new List<string> { "Station2" };
            StandInServer.Instance.SetUserStatus("alice", "Available");
            WaitFor(() => m.UserStations.Contains("Station2") && info.AvailablePlaybackDevices.Contains(PlaybackDevice.TelephoneHandset));
            info.ChangePlaybackDevice(PlaybackDevice.TelephoneHandset);
            Assert.Equal(PlaybackDevice.TelephoneHandset, ConfigurationManager.Settings.PlaybackDevice);
            Assert.Equal("Station2", info.Target);
            m.Session.Disconnect();   // the phone options go with the server, and playback falls back to the speakers
            WaitFor(() => !info.AvailablePlaybackDevices.Contains(PlaybackDevice.TelephoneHandset));
            Assert.Equal(PlaybackDevice.PCSpeakers, info.SelectedPlaybackDevice);
            Assert.Equal(PlaybackDevice.PCSpeakers, ConfigurationManager.Settings.PlaybackDevice);
        }

        [Fact] // job 6: associating takes .wav over and keeps the previous player; unassociating gives it back
        public void AssociatesAndUnassociatesWav()
        {
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(".wav")) k.SetValue("", "OldPlayer");
            PELMEDEX.Voicemail.Player.Registry.AssociateWAV();
            Assert.True(PELMEDEX.Voicemail.Player.Registry.IsAssociatedWithWAV());
            PELMEDEX.Voicemail.Player.Registry.UnassociateWAV();
            Assert.False(PELMEDEX.Voicemail.Player.Registry.IsAssociatedWithWAV());
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(".wav")) Assert.Equal("OldPlayer", k.GetValue(""));
        }

        [Fact] // job 7: the saved password is encrypted in the settings file and read back; altered cipher text is refused, the other settings still load
        public void SettingsKeepPasswordProtected()
        {
            ConfigurationSettings s = new ConfigurationSettings { SavePassword = true, UserId = "bob", Password = "s3cret" };
            XmlSerializer x = new XmlSerializer(typeof(ConfigurationSettings));
            StringWriter w = new StringWriter();
            x.Serialize(w, s);
            Assert.DoesNotContain("s3cret", w.ToString());
            ConfigurationSettings back = (ConfigurationSettings)x.Deserialize(new StringReader(w.ToString()));
            Assert.Equal("s3cret", back.Password);
            Assert.Equal("bob", back.UserId);
            string tampered = System.Text.RegularExpressions.Regex.Replace(w.ToString(), "(name=\"Password\">)(.)", m => m.Groups[1].Value + (m.Groups[2].Value == "A" ? "B" : "A"));
            ConfigurationSettings altered = (ConfigurationSettings)x.Deserialize(new StringReader(tampered));
            Assert.Equal("", altered.Password);
            Assert.Equal("bob", altered.UserId);
        }

        [Fact] // job 8: the about text names the product and version from the player's strings, with the copyright
        public void AboutShowsProductAndCopyright()
        {
            string text = PELMEDEX.Client.Common.UI.AboutDialog.Describe(new PELMEDEX.Client.Common.IAboutImpl
            {
                ProductName = Localization.LoadString("PRODUCT_NAME"), ProductVersion = Localization.LoadString("PRODUCT_VERSION"),
                Flags = PELMEDEX.Client.Common.AboutDialogFlags.ShowCopyright
            });
            Assert.StartsWith("Voicemail Player" + Environment.NewLine + "Version 1.0", text);
        }

        [Fact] // job 9: a second launch writes its arguments, one a line, to the pop file that the first one watches
        public void SecondLaunchWritesPopFile()
        {
            VoicemailApplication.PopRunningApplication();
            string[] args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            Assert.Equal(args, File.ReadAllLines(VoicemailApplication.PopFile).Where(l => l.Length > 0));
            VoicemailApplication.ClearPopFile();
            Assert.False(File.Exists(VoicemailApplication.PopFile));
        }
    }
}
