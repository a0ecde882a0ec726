/*
 * Tests the Session client against StandInServer: logon, call control, cancelled actions, station
 * changes, queue watches, user settings, directories, speed dials, voicemail and licences. The
 * static constructor fixes which data file the server loads before any test runs. LogOn builds
 * each session through SessionFactory over a fresh bridge client. Until is the polling wait that
 * every asynchronous check relies on. The small watcher classes implement the callback interfaces
 * and record only what their test needs.
 */
using System;
using System.IO;
using System.Threading;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;
using Xunit;
using Session = PELMEDEX.ThinClient.ClientLib.Session;
using DirectoryInfo = PELMEDEX.ThinClient.DirectoryInfo;

namespace PELMEDEX.Tests.ClientLib
{
    /// <summary>Drives part 050's Session over the bridge against the stand-in server (a copy of its data file).</summary>
    public partial class SessionTests
    {
        /// <summary>
        /// Runs once, before the first test of this class; if PELMEDEX_SERVER_DATA is already set,
        /// that file is used unchanged and nothing is copied.
        /// </summary>
        static SessionTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") != null) return;
            // A GUID in the temp file name keeps concurrent runs from sharing or overwriting one
            // copy.
            string copy = Path.Combine(Path.GetTempPath(), "pelmedex-clientlib-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
            Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
        }

        static Session LogOn(string user, string password)
        {
            // Every call opens a new session on its own bridge client, all on Station1; the
            // as-cast makes a refused logon give null instead of throwing.
            return SessionFactory.GetFactory().CreateSession(StandInServer.Instance.CreateBridgeClient(), new NotifierAuthParameters(user, password),
                new SessionParameters(), new StationParameters("Station1", 1)) as Session;
        }

        /// <summary>
        /// Polls done up to 100 times, 50 ms apart (about five seconds), then returns one final
        /// check, so a condition that turns true on the last sleep still passes.
        /// </summary>
        static bool Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
            return done();
        }

        [Fact]
        public void LogonChecksPassword()
        {
            Session s = LogOn("bob", "bob");
            Assert.NotNull(s);
            Assert.Equal("bob", s.UserId);
            Assert.True(s.IsConnectionUp());
            // A wrong password makes the factory return no session, and the reason is then read
            // from its last error text.
            Assert.Null(LogOn("bob", "wrong"));
            Assert.Contains("password", ((SessionFactory)SessionFactory.GetFactory()).GetLastErrorText());
        }

        [Fact]
        public void MakeCallPickupHoldDisconnect()
        {
            Session alice = LogOn("alice", "alice"), carol = LogOn("carol", "carol");
            Interaction call;
            // Alice dials 1003; the far leg in carol's queue is found by matching its PeerId to
            // the WireID of alice's call.
            Assert.True(alice.EndMakeCall(out call, alice.BeginMakeCall("1003", null, 0, null, null)));
            ServerInteraction far = StandInServer.Instance.QueueContents("User:carol").Find(i => i.PeerId == call.WireID);
            Assert.Equal("A", far.State);
            // Carol acts on the far leg by building an Interaction from its server id; its state
            // then moves from A to C, and to H once held.
            Assert.True(carol.Pickup(new Interaction((uint)far.Id)));
            Assert.Equal("C", far.State);
            Assert.True(carol.Hold(new Interaction((uint)far.Id), true));
            Assert.Equal("H", far.State);
            Assert.True(alice.Disconnect(call));
            Assert.True(far.IsDisconnected);
            // Once alice has disconnected, carol can no longer take the far leg off hold, so the
            // call returns false.
            Assert.False(carol.Hold(new Interaction((uint)far.Id), false));
        }

        [Fact]
        public void ActionCancelledBeforeItIsSentReturnsFalse()
        {
            Session alice = LogOn("alice", "alice"), carol = LogOn("carol", "carol");
            Interaction call;
            Assert.True(alice.EndMakeCall(out call, alice.BeginMakeCall("1003", null, 0, null, null)));
            ServerInteraction far = StandInServer.Instance.QueueContents("User:carol").Find(i => i.PeerId == call.WireID);
            carol.BeforeAction += (o, a) => a.Cancel = true;   // as the client's confirm prompt does when the user answers No
            bool? picked = null;
            // Pickup runs on a background thread, and Join waits up to five seconds, so a pickup
            // that never returns fails the test instead of hanging it.
            Thread t = new Thread(() => picked = carol.Pickup(new Interaction((uint)far.Id))) { IsBackground = true };
            t.Start();
            Assert.True(t.Join(5000));
            // If picked were still null the assertion would fail, so this checks that Pickup
            // actually returned false; the call stays in state A.
            Assert.False(picked);
            Assert.Equal("A", far.State);
            Assert.True(alice.Disconnect(call));
        }

        /// <summary>
        /// Records only the station id from StationChanged; Changed stays null until a change is
        /// announced.
        /// </summary>
        class StationWatcher : IConnectionCallback
        {
            public string Changed;
            public void ConnectionDown(PELMEDEX.ThinClient.ConnectionState p_DownState, string p_Msg) { }
            public void ConnectionUp(bool newConn) { }
            public void StationChanged(PELMEDEX.IceLib.Connection.StationSettings p_Settings) { Changed = p_Settings.StationId; }
            public void SessionChanged(SessionParameters p_Parameters) { }
        }

        [Fact]
        public void RefusedStationChangeIsNotAnnounced()
        {
            Session s = LogOn("bob", "bob");
            StationWatcher w = new StationWatcher();
            s.WatchConnectionState(w, true);
            // The change to an unknown station is refused, and the assertion after it shows that
            // no StationChanged callback fired.
            Assert.False(s.ChangeStation(new PELMEDEX.IceLib.Connection.WorkstationSettings("NoSuchStation", PELMEDEX.IceLib.Connection.SupportedMedia.Call)));
            Assert.Null(w.Changed);
            Assert.True(s.ChangeStation(new PELMEDEX.IceLib.Connection.WorkstationSettings("Station2", PELMEDEX.IceLib.Connection.SupportedMedia.Call)));
            Assert.Equal("Station2", w.Changed);
        }

        /// <summary>
        /// Keeps the scoped queue name from the last InteractionAdded; the other callbacks do
        /// nothing.
        /// </summary>
        class QueueWatcher : IQueueWatchCallback
        {
            public string Added;
            public void InteractionAdded(Interaction p_Interaction, string p_ScopedQueueName, string[] p_AttributeNames) { Added = p_ScopedQueueName; }
            public void InteractionModified(Interaction p_Interaction, string p_ScopedQueueName, string[] p_AttributeNames) { }
            public void InteractionRemoved(Interaction p_Interaction, string p_ScopedQueueName) { }
            public void ConferenceItemAdded(Interaction i, string q, Interaction c, int id) { }
            public void ConferenceItemRemoved(Interaction i, string q, Interaction c, int id) { }
            public void ConferenceItemModified(Interaction i, string q, Interaction c, int id, string[] names) { }
            public void QueueLostRights(string q) { }
        }

        [Fact]
        public void WatchQueueSeesItsCalls()
        {
            Session s = LogOn("bob", "bob");
            QueueWatcher w = new QueueWatcher();
            // Eic_State and Eic_RemoteName are the attributes to watch; the watch reports the
            // queue's existing items through InteractionAdded.
            Assert.True(s.QueueStartWatch(w, "Workgroup:Sales", "Eic_State", "Eic_RemoteName"));
            Assert.True(Until(() => w.Added != null));
            Interaction[] items;
            Assert.True(s.QueueGetContents("Workgroup:Sales", out items));
            string name;
            // Reads an attribute the watch asked for, on the first item in the Sales queue; this
            // relies on the queue holding at least one item.
            Assert.True(s.QueryWatchedAttribute(items[0], "Eic_RemoteName", out name));
            Assert.Equal("Dan Doe", name);
            // Watching a workgroup that does not exist returns false.
            Assert.False(s.QueueStartWatch(w, "Workgroup:Nobody"));
        }

        [Fact]
        public void UserSettingsReadAndWrite()
        {
            Session s = LogOn("alice", "alice");
            string value;
            Assert.True(s.UserSettingsGetValue("Signature", out value));
            Assert.Equal("Alice, Sales", value);
            // Setting a multi-value setting and reading it back must keep both values in their
            // order.
            Assert.True(s.UserSettingsSetValue("ClientLibTest", new[] { "a", "b" }));
            string[] values;
            Assert.True(s.UserSettingsGetValue("ClientLibTest", out values));
            Assert.Equal(new[] { "a", "b" }, values);
        }

        [Fact]
        public void ListDirectory()
        {
            Session s = LogOn("alice", "alice");
            DirectoryInfo[] dirs;
            Assert.True(s.GetAvailableDirectories(out dirs));
            DirectoryInfo customers = Array.Find(dirs, d => d.IdentityName == "Customers");
            DirectoryResult result;
            DirectoryContact[] rows;
            bool more;
            // With these parameters exactly one row comes back, c1, and more reports that there
            // are further rows.
            Assert.True(s.GetDirectoryRows(new GetRowsParameters("Customers", 0, 1, -1L, null, false), out result, out rows, out more));
            Assert.Equal(DirectoryResult.Contacts, result);
            Assert.Equal("c1", Assert.Single(rows).Key);
            Assert.True(more);
            Assert.Equal(6, customers.Schema.Columns.Length); // the attributes of the contacts in the data file
        }

        [Fact]
        public void NewSpeedDialListReachesTheWatchedDirectoryList()
        {
            Session s = LogOn("alice", "alice");
            new DirectoryCache(s); // watches the directory list: GetAvailableDirectories then serves its cached list
            DirectoryInfo[] dirs;
            Assert.True(s.GetAvailableDirectories(out dirs));
            string id;
            Assert.True(s.DirectoryCreateSpeedDial("Favourites", 0, out id));
            // Re-queries the directory list on every call and returns the entry whose IdentityName
            // is the new speed-dial id, or null.
            Func<DirectoryInfo> list = () => { s.GetAvailableDirectories(out dirs); return Array.Find(dirs, d => d.IdentityName == id); };
            // The new list reaches the cached directory list asynchronously, so its arrival is
            // polled and so is its removal after the delete.
            Assert.True(Until(() => list() != null));
            Assert.Equal(DirectoryCategoryType.eDirectoryCategorySpeedDial, list().Category);
            Assert.Equal("alice", list().Owner);
            Assert.True(s.DirectoryDeleteSpeedDial(id));
            Assert.True(Until(() => list() == null));
        }

        [Fact]
        public void PlayAndDeleteVoicemail()
        {
            Session s = LogOn("alice", "alice");
            VoiceMessageResult played = null;
            s.MessagePlayResult += r => played = r;
            // Play returns at once, and the result arrives later through MessagePlayResult.
            Assert.True(s.VoiceMessagePlay("vm1", "vm1.wav", true));
            Assert.True(Until(() => played != null));
            Assert.Equal("vm1", played.MessageID);
            Assert.True(s.VoiceMessageDelete("vm1"));
            Assert.DoesNotContain(StandInServer.Instance.VoicemailsOf("alice"), v => v.Id == "vm1");
            // A second delete of the same message returns false because it is already gone.
            Assert.False(s.VoiceMessageDelete("vm1"));
        }

        [Fact]
        public void LicenceIsRefused()
        {
            Session s = LogOn("alice", "alice");
            bool[] granted;
            // The request itself succeeds; the single entry in granted shows the licence was not
            // given.
            Assert.True(s.RequestLicenses(new[] { new LicenseRequest("I3_ACCESS_CLIENT", true, false, false) }, out granted));
            Assert.False(Assert.Single(granted));
        }
    }
}
