/*
 * Tests the server-side services of Session beyond calls: forced logoff, memos, screen pops and
 * call history, profiles, workgroup statistics, server parameters and presence mapping, chats,
 * plugins, settings files and the directory cache. Each test logs on through the shared LogOn
 * helper and drives StandInServer.Instance both ways. Server calls change server state directly,
 * and the session's events or queries then confirm what it learned. Events arrive asynchronously,
 * so every event check polls with Until instead of asserting at once. All tests share one server,
 * so a test that changes shared data puts it back before it ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;
using Xunit;
using Session = PELMEDEX.ThinClient.ClientLib.Session;

namespace PELMEDEX.Tests.ClientLib
{
    /// <summary>The other jobs of part 050's Session against the stand-in server.</summary>
    public partial class SessionTests
    {
        /// <summary>
        /// Shorthand for the single StandInServer instance, which every test in this partial class
        /// shares.
        /// </summary>
        static StandInServer Server { get { return StandInServer.Instance; } }

        [Fact]
        public void ForcedLogoutTakesTheSessionDown()
        {
            Session s = LogOn("carol", "carol");
            Server.ForceLogoff("carol", "Maintenance");
            // The session learns of the logoff through its connection, not from the ForceLogoff
            // call itself, so the check polls until the connection reports down.
            Assert.True(Until(() => !s.IsConnectionUp()));
        }

        [Fact]
        public void MemoArrivesAndIsDeleted()
        {
            Session s = LogOn("bob", "bob");
            ClientMemoStruct memo = null;
            string deleted = null;
            // Both handlers are attached before the memo is posted, so the new-memo and deleted
            // events cannot fire before anything is listening.
            s.NewClientMemo += m => memo = m;
            s.ClientMemoDeleted += n => deleted = n;
            // The memo is addressed to bob, the user logged on above, which is why this session
            // receives it.
            Server.PostMemo(new ServerMemo { Name = "m1", Text = "Team meeting at 3", User = "bob" });
            Assert.True(Until(() => memo != null));
            Assert.Equal("Team meeting at 3", memo.MessageText);
            Server.DeleteMemo("m1");
            Assert.True(Until(() => deleted == "m1"));
        }

        [Fact]
        public void ScreenPopAndCallHistory()
        {
            Session s = LogOn("carol", "carol");
            string uri = null;
            CallHistoryInfo added = null;
            s.ScreenPopReceived += (id, location, u, comment, name, parts) => uri = u;
            s.CallHistoryItemAdded += i => added = i;
            // Both watches must be on before the call is created; otherwise the screen pop and the
            // history item would go out with no subscriber to receive them.
            Assert.True(s.WatchScreenPopEvents(true) && s.WatchCallHistoryEvents(true));
            // The Eic_ScreenPop attribute is the URI the screen-pop event should carry, and
            // Eic_RemoteName is the name the history item should keep.
            ServerInteraction call = Server.CreateInteraction(InteractionKind.Call, "User:carol", new Dictionary<string, string> { { "Eic_ScreenPop", "http://crm/1" }, { "Eic_RemoteName", "Dan Doe" } });
            Assert.True(Until(() => uri != null));
            Assert.Equal("http://crm/1", uri);
            // Disconnecting the call is what adds it to carol's call history, so the history event
            // is awaited only after this.
            Server.Disconnect(call.Id);
            Assert.True(Until(() => added != null));
            Assert.Equal("Dan Doe", added.Attributes["Eic_RemoteName"]);
            CallHistoryInfo[] items;
            // The history is queried from a fresh alice session, so these items come from the
            // server's data rather than from anything carol's session cached.
            Assert.True(LogOn("alice", "alice").QueryCallHistory(new CallHistoryFilterCriteria { MaxMissedCount = 0 }, out items));
            Assert.Contains(items, i => i.CallId == 501 && i.Flags == CallHistoryInfo.CallHistItemFlags.eCallHistItem_BeenConnected);
            Assert.DoesNotContain(items, i => i.CallId == 502); // missed, and no missed calls were asked for
        }

        [Fact]
        public void ProfileSetGetAndDelete()
        {
            Session s = LogOn("alice", "alice");
            string value;
            // GetProfileInfo loads a profile into the session, and ProfileGetValue then reads from
            // it; the Client profile already has Layout set to Docked.
            Assert.True(s.GetProfileInfo("Client", false));
            Assert.True(s.ProfileGetValue("Client", "Layout", out value));
            Assert.Equal("Docked", value);
            Assert.True(s.ProfileSetValue("Test", "Color", "Blue"));
            // A second session is used so that the value it reads comes from the server and not
            // from the first session's local copy.
            Session other = LogOn("alice", "alice");
            string[] values;
            Assert.True(other.GetProfileInfo("Test", false));
            Assert.True(other.ProfileGetValues("Test", "Color", out values));
            Assert.Equal(new[] { "Blue" }, values);
            Assert.True(s.DeleteProfile("Test"));
            // A third, fresh session shows the delete reached the server: the profile still loads,
            // but Color now reads back as null.
            Session third = LogOn("alice", "alice");
            Assert.True(third.GetProfileInfo("Test", false));
            Assert.True(third.ProfileGetValues("Test", "Color", out values));
            Assert.Null(values);
        }

        [Fact]
        public void WorkgroupStatisticsAndActivation()
        {
            Session s = LogOn("bob", "bob");
            WorkgroupStats stats = null;
            // End is called on the result of Begin straight away, so it waits until the watch has
            // started; the callback then fills stats asynchronously.
            Assert.True(s.EndWorkgroupStatsStartWatch(s.BeginWorkgroupStatsStartWatch("Sales", (g, a) => stats = a.WorkgroupStats, null, null)));
            Assert.True(Until(() => stats != null));
            // The waiting count must equal the Sales queue items whose state is O or A.
            Assert.Equal(Server.QueueContents("Workgroup:Sales").Count(i => i.State == "O" || i.State == "A"), stats.InteractionsWaiting);
            Assert.True(stats.AgentsLoggedIn >= 1);
            AgentWorkgroupStats mine;
            Session alice = LogOn("alice", "alice");
            // Agent statistics are read for alice, who is not the session that started the
            // workgroup watch above.
            Assert.True(alice.EndGetAgentWorkgroupStats(out mine, alice.BeginGetAgentWorkgroupStats("Sales", null, null)));
            Assert.True(mine.ShiftStats.InteractionsAnswered >= 1); // call 501 of the data file
            // The two arrays pair each workgroup with its activation flag, so this asks for
            // Support to be activated.
            Assert.True(alice.EndWorkgroupActivateSelf(alice.BeginWorkgroupActivateSelf(new[] { "Support" }, new[] { true }, null, null)));
            Assert.Contains("alice", Server.FindWorkgroup("Support").ActiveMembers);
        }

        [Fact]
        public void ServerParameterAndPresenceMapping()
        {
            Session s = LogOn("alice", "alice");
            string value;
            // Server parameter values come back as strings, so the delay is compared as "30" and
            // not as a number.
            Assert.True(s.GetServerParameter("ClientPageSuspendDelay", out value));
            Assert.Equal("30", value);
            OcsStatus ocs;
            Assert.True(s.GetOcsStatusForICStatus("Do Not Disturb", out ocs));
            Assert.Equal(9500, ocs.Availability);
            Assert.True(s.GetICStatusForOcsStatus(7000, out value));
            Assert.Equal("Follow Up", value); // the busiest presence at or below 7000 is Busy (6500)
        }

        [Fact]
        public void ChatPluginListAndFiles()
        {
            Session s = LogOn("alice", "alice");
            Interaction chat;
            // The chat is created by alice toward bob; the check below finds it in bob's user
            // queue by matching the peer id to the chat's WireID.
            Assert.True(s.EndCreateChat(out chat, s.BeginCreateChat("bob", null, null)));
            Assert.Contains(Server.QueueContents("User:bob"), i => i.Kind == InteractionKind.Chat && i.PeerId == chat.WireID);
            // PluginInfo works on the IceLib session that underlies the client session, and
            // GetPluginsXML fills PluginsXML.
            PluginInfo plugins = new PluginInfo(s.IceLibSession);
            plugins.GetPluginsXML();
            Assert.Contains("key-name=\"Call History\"", plugins.PluginsXML);
            // A 5000-byte payload is written through a BinaryReader and read back through a
            // BinaryWriter; the bytes must match exactly.
            byte[] data = Encoding.UTF8.GetBytes(new string('x', 5000));
            Assert.True(s.UserSettingsPutFile("PersonalStorage\\Rules.xml", new BinaryReader(new MemoryStream(data))));
            MemoryStream back = new MemoryStream();
            Assert.True(s.UserSettingsGetFile("PersonalStorage\\Rules.xml", new BinaryWriter(back)));
            Assert.Equal(data, back.ToArray());
            // Reading a file that does not exist returns false instead of throwing.
            Assert.False(s.UserSettingsGetFile("NoSuchFile", new BinaryWriter(new MemoryStream())));
        }

        [Fact]
        public void DirectoryCacheFollowsContactUpdate()
        {
            Session s = LogOn("alice", "alice");
            DirectoryCache cache = new DirectoryCache(s);
            DataTable table = new DataTable("Customers");
            // GetAllRows fills the empty table with the Customers rows and adds the key column
            // that eve's select uses below.
            Assert.True(cache.GetAllRows(table, -1L, true));
            // Finds contact c2 by key each time it is called; Single throws if the row is missing
            // or duplicated.
            Func<DataRow> eve = () => table.Select(DirectoryCache.KeyColumnName + " = 'c2'").Single();
            Assert.True(s.DirectoryUpdateContacts("Customers", new[] { new DirectoryContact("c2", new[] { 1L }, new[] { "Evie" }) }));
            // The cache updates asynchronously once the contact update is announced, so the name
            // is polled; a column name comes from a field id through ColumnInfo.
            Assert.True(Until(() => (eve()[new ColumnInfo(1L).Name] as string) == "Evie")); // field 1: FirstName
            // Deleting a key that does not exist returns false.
            Assert.False(s.DirectoryDeleteContacts("Customers", new[] { "nobody" }));
            s.DirectoryUpdateContacts("Customers", new[] { new DirectoryContact("c2", new[] { 1L }, new[] { "Eve" }) }); // other tests share the server
        }
    }
}
