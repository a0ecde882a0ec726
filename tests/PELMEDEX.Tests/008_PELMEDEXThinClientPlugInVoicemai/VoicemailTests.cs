/*
 * Exercises the voicemail plug-in's page against StandInServer. Each test edits the server's XML
 * data file, waits until the server has picked up the change, then pumps messages until the page's
 * grid reflects it. A single VMViewPage is built in the static constructor and shared by all
 * tests. Private fields and methods of the page and its player are reached by reflection.
 * Downloads go through the DownloadManager singleton, and each completion event is matched back to
 * the container that was enqueued.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using PELMEDEX.IceLib.Server;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.Voicemail;
using PELMEDEX.ThinClient.Plugins;
using XPTable.Models;
using Xunit;

namespace PELMEDEX.Tests.Voicemail
{
    /// <summary>
    /// Tests in one xunit collection never run in parallel with each other, so this class does not
    /// run alongside the other Trace classes that share the same server and connection.
    /// </summary>
    [Collection("Trace")]
    public class VoicemailTests
    {
        static readonly VMViewPage Page;

        static VoicemailTests()
        {
            // This is the same shared data-file setup as in the other test classes: the file is
            // copied only if no class has set it yet.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-vm-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            // Plugins must be loaded before Plugin<T> can find the voicemail page factory and
            // config plug-in.
            PluginManager.Instance().LoadPlugins();
            // one page for the class, as the client keeps it: disposing it stops the shared download manager
            Page = (VMViewPage)Plugin<ADockPageFactory>().Create(VMViewPage.Description);
            // InitializeControl runs before the handle is created. NewConn then tells the page
            // that a connection exists, which is when it starts listing.
            Page.InitializeControl();
            Assert.NotEqual(IntPtr.Zero, Page.Handle);
            ((IConnManagerCallback)Page).NewConn();
        }

        static T Plugin<T>() where T : class
        {
            // Single throws if the voicemail namespace supplies no object of type T, or more than
            // one.
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.PlugIn.Voicemail");
        }

        /// <summary>
        /// Polls up to 400 times, 25 ms apart, pumping messages on each pass. It returns a fresh
        /// check at the end.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 400 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        /// <summary>
        /// Only non-public instance members are found. A wrong name leaves GetField or GetMethod
        /// returning null, and the call then throws.
        /// </summary>
        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        static void Call(object o, string name, params object[] a) { o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a); }
        static Table Grid { get { return (Table)Field(Page, "vmTable"); } }
        /// <summary>
        /// Rows are matched on the subject in Cells[3]. The result is null when no row has that
        /// subject yet, or any longer.
        /// </summary>
        static Row Row(string subject) { return Grid.TableModel.Rows.Cast<Row>().FirstOrDefault(r => r.Cells[3].Text == subject); }
        /// <summary>
        /// Returns null once the voicemail is no longer in alice's list on the server, which is how
        /// deletions are detected.
        /// </summary>
        static ServerVoicemail OnServer(string id) { return StandInServer.Instance.VoicemailsOf("alice").Find(v => v.Id == id); }

        /// <summary>A new voicemail for alice, added to the server's data file; its row, if it gets one, becomes the selection.</summary>
        static string AddVoicemail(string subject, string file = null)
        {
            // The id is "vm-" followed by the first 8 hex digits of a new GUID, so runs and tests
            // do not collide.
            string id = "vm-" + Guid.NewGuid().ToString("N").Substring(0, 8), data = StandInServer.Instance.DataFile;
            var doc = XDocument.Load(data);
            var e = new XElement("Voicemail", new XAttribute("id", id), new XAttribute("user", "alice"), new XAttribute("from", "Eve Evans"),
                new XAttribute("subject", subject), new XAttribute("received", DateTime.Now.ToString("s")), new XAttribute("duration", "2"));
            // The file attribute is written only when a name is given; otherwise the element has
            // no file attribute at all.
            if (file != null) e.Add(new XAttribute("file", file));
            doc.Root.Element("Voicemails").Add(e);
            doc.Save(data);
            // The method returns only after the server lists the new id, so the page's own polling
            // can then find it.
            Assert.True(Until(() => OnServer(id) != null));
            return id;
        }

        static VoicemailAttachmentContainer Select(string subject)
        {
            Assert.True(Until(() => Row(subject) != null));
            // The row is looked up again on each use rather than kept. Its Tag is the attachment
            // container that download calls take.
            Grid.TableModel.Selections.SelectCell(Row(subject).Index, 0);
            return (VoicemailAttachmentContainer)Row(subject).Tag;
        }

        static bool Download(VoicemailAttachmentContainer c)
        {
            var done = new ManualResetEvent(false);
            // Starts as cancelled, so success requires a completion event for this exact container
            // reporting Cancelled false.
            bool cancelled = true;
            // Events for other containers are ignored, because the singleton also reports
            // downloads the page starts itself.
            DownloadEventHandler h = (s, e) => { if (e.VoicemailAttachmentContainer.Equals(c)) { cancelled = e.Cancelled; done.Set(); } };
            DownloadManager.Instance.DownloadCompleted += h;
            DownloadManager.Instance.Enqueue(c);
            // WaitOne(0) checks without blocking, so Until keeps pumping messages while the
            // download runs.
            Assert.True(Until(() => done.WaitOne(0)));
            // The handler is detached so later downloads in other tests do not reach this closure.
            DownloadManager.Instance.DownloadCompleted -= h;
            return !cancelled;
        }

        [Fact] // job 1: the registrar adds the voicemail category and its page to the settings registration
        public void RegistrarRegistersVoicemailCategory()
        {
            Type t = typeof(ConfigPlugIn).Assembly.GetType("PELMEDEX.ThinClient.Config.DataHelper.RegistrationManager");
            // RegistrationManager is created through its public constructor with false as its only
            // argument.
            var cfg = (ISettingConfiguration2)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.Instance, null, new object[] { false }, null);
            Plugin<ConfigPlugIn>().RegisterPages(cfg);
            var category = cfg.GetClientPageCategory("VOICEMAIL", null);
            Assert.Equal("Voicemail", category.CategoryLabel);
        }

        [Fact] // job 2: the page lists alice's voicemails (unread in bold) and new ones as they arrive; a recording that is not .wav gets no row
        public void PageListsWavVoicemailsAndNewOnes()
        {
            Assert.True(Until(() => Row("Voicemail from +1 317 555 0101") != null));
            Assert.Equal("Dan Doe", Row("Voicemail from +1 317 555 0101").Cells[2].Text);
            AddVoicemail("Greeting", "greeting.mp3");
            AddVoicemail("Call me back");
            Assert.True(Until(() => Row("Call me back") != null));
            Assert.True(Row("Call me back").Font.Bold);
            // The .mp3 voicemail exists on the server but must never get a row.
            Assert.Null(Row("Greeting"));
        }

        [Fact] // job 3: a download writes the recording (a WAV) into the cache and its name into mapping.xml; a missing recording puts the row back to Download
        public void DownloadCachesRecording()
        {
            AddVoicemail("To cache");
            var c = Select("To cache");
            Assert.True(Download(c));
            string local = DownloadManager.Instance[c];
            // The cached file must be exactly 44 + 2 * 8000 * 2 = 32044 bytes long.
            Assert.Equal(44 + 2 * 8000 * 2, new FileInfo(local).Length);
            Assert.Equal("RIFF", new string(File.ReadAllBytes(local).Take(4).Select(b => (char)b).ToArray()));
            // Data is an object, so the static Equals compares the boxed value with 100 rather
            // than comparing references.
            Assert.True(Until(() => Equals(Row("To cache").Cells[4].Data, 100)));
            // SaveState is called explicitly so that mapping.xml under LocalBasePath is written
            // before it is read.
            DownloadManager.Instance.SaveState();
            Assert.Contains(Path.GetFileName(local), File.ReadAllText(Path.Combine(DownloadManager.LocalBasePath, "mapping.xml")));

            AddVoicemail("Lost recording", "missing.wav");
            var lost = Select("Lost recording");
            Assert.False(Download(lost));
            // The failed download must put Cells[5] back to an enabled "Download".
            Assert.True(Until(() => Row("Lost recording").Cells[5].Text == "Download" && Row("Lost recording").Cells[5].Enabled));
        }

        [Fact] // job 4: Play on the PC downloads and plays the recording and marks it played; on a station the server plays it; a remote telephone without a number is refused
        public void PlaysOnPcAndOnPhone()
        {
            string id = AddVoicemail("To play");
            Select("To play");
            var player = (VMPlayer)Field(Page, "vmPlayerControls");
            var info = (PlaybackInfo)Field(player, "playbackInfo");
            var devices = (ComboBox)Field(info, "cmbPlaybackDevice");
            // Devices are chosen by their display text in the combo box.
            devices.SelectedItem = "PC Speakers";
            Call(player, "Play");
            Assert.True(Until(() => OnServer(id).Played));
            Assert.NotNull(Field(player, "_audio"));
            Call(player, "StopPlaying");

            // "Remote Telephone" is awaited because the device list may fill in after the first
            // play.
            Assert.True(Until(() => devices.Items.Contains("Remote Telephone")));
            devices.SelectedItem = "Remote Telephone";
            ((TextBox)Field(info, "txtRemoteNumber")).Text = string.Empty;
            Call(player, "Play");
            // An empty remote number must stop playback with a status message instead of a call.
            Assert.StartsWith("Enter the number", ((Label)Field(player, "lblStatus")).Text);

            // The failure message lists the offered devices and alice's stations, which is what
            // decides whether the handset entry appears.
            Assert.True(Until(() => devices.Items.Contains("Telephone Handset")), string.Join(",", devices.Items.Cast<object>()) + " / " + string.Join(",", SessionManager.Instance.UserStations));
            devices.SelectedItem = "Telephone Handset";
            Call(player, "Play");
            Assert.True(Until(() => OnServer(id).PlayedTo == "Station1"), OnServer(id).PlayedTo + " / " + ((Label)Field(player, "lblStatus")).Text);
        }

        [Fact] // job 5: deleting the selected voicemail removes it on the server and its row
        public void DeleteRemovesVoicemailOnServerAndRow()
        {
            string id = AddVoicemail("To delete");
            Select("To delete");
            // Both the server record and the row are awaited, because deletion reaches them
            // separately.
            Call(Page, "DeleteSelectedItems");
            Assert.True(Until(() => OnServer(id) == null));
            Assert.True(Until(() => Row("To delete") == null));
        }

        [Fact] // job 6: "remove local copy" deletes the cached file and re-offers the download; "save as" copies the recording to the chosen file
        public void RemoveLocalCopyAndSaveAs()
        {
            AddVoicemail("To keep");
            var c = Select("To keep");
            Assert.True(Download(c));
            string local = DownloadManager.Instance[c];
            // The click handler is invoked with a null sender and empty arguments.
            Call(Page, "menuItemRemoveLocal_Click", null, EventArgs.Empty);
            Assert.False(File.Exists(local));
            Assert.True(Until(() => Row("To keep").Cells[5].Text == "Download"));

            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
            ((Hashtable)Field(Page, "_downloadVoicemailToSave"))[c] = target;   // what SaveVoicemail records after the dialog
            // Enqueuing again starts a new download. On completion the page copies the recording
            // to the path recorded for c, which the test waits for by its exact length.
            DownloadManager.Instance.Enqueue(c);
            Assert.True(Until(() => File.Exists(target) && new FileInfo(target).Length == 44 + 2 * 8000 * 2));
            File.Delete(target);
        }

        [Fact] // job 7: the session manager follows the stations alice is logged on to
        public void SessionManagerTracksUserStations()
        {
            // alice starts on Station1 only, as set in the shipped data file.
            Assert.True(Until(() => SessionManager.Instance.UserStations.SequenceEqual(new[] { "Station1" })));
            string data = StandInServer.Instance.DataFile;
            var doc = XDocument.Load(data);
            var alice = doc.Root.Element("Users").Elements("User").Single(u => (string)u.Attribute("id") == "alice");
            alice.SetAttributeValue("stations", "Station1,Station2");
            doc.Save(data);
            // The finally block restores the stations attribute so later tests see one station
            // again. Its wait result is ignored so a slow update cannot mask the original failure.
            try
            {
                Assert.True(Until(() => SessionManager.Instance.UserStations.SequenceEqual(new[] { "Station1", "Station2" })));
            }
            finally
            {
                alice.SetAttributeValue("stations", "Station1");
                doc.Save(data);
                Until(() => SessionManager.Instance.UserStations.Length == 1);
            }
        }
    }
}
