/*
 * These tests run the IM-integration plug-in against a scripted IM client and the StandInServer.
 * They cover status sync in both directions, the ring-sound registry value, toast placement, the
 * contacts dock page, directory actions, config registration and the wrapper around the IM client.
 * The static constructor prepares shared state once: a private copy of the server data, a
 * connected session, loaded plug-ins, data edits that enable the integration, and registry values
 * pointing at a fake install folder and custom-states file. Integrate finishes the plug-in's
 * start-up and keeps one status watcher in a static field. Every test after the first reuses that
 * signed-in state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CommunicatorAPI;
using Interop.CommunicatorAPI;
using Microsoft.Win32;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.PlugIn.Ocs;
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.Ocs
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel. These tests share static fields,
    /// registry keys and the message loop, so they must run one at a time.
    /// </summary>
    [Collection("Trace")]
    public class OcsTests
    {
        /// <summary>
        /// The constructor writes the install folder under the first key (local machine) and the
        /// custom-states address under the second (current user). The ProcessExit handler deletes
        /// both trees.
        /// </summary>
        const string InstallKey = @"Software\Microsoft\Communicator", PolicyKey = @"SOFTWARE\Policies\Microsoft\Communicator";
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no hyphens, so each run gets its own folder
        /// and leftovers from earlier runs cannot collide.
        /// </summary>
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "pelmedex-ocs-" + Guid.NewGuid().ToString("N"));

        static OcsTests()
        {
            // The shipped ServerData.xml is copied only if no other test class has set the
            // variable yet. All classes in the process then edit the same copy, and the original
            // is never changed.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-ocs-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            // The locator and the main form are process-wide, so both are created only when
            // absent. Connect runs every time.
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            if (PrimeForm.Form == null) new PELMEDEX.Tests.Desktop.Prime();
            // Plug-ins must be loaded before Plugin<T> looks up the transition further down.
            PluginManager.Instance().LoadPlugins();
            // alice is set up for the IM integration, Gil Gray of the company directory has an IM address (the server's data file)
            var doc = XDocument.Load(StandInServer.Instance.DataFile);
            // Single throws if the user element is missing or appears twice. The added setting is
            // what enables the integration for the test user.
            doc.Root.Element("Users").Elements("User").Single(u => (string)u.Attribute("id") == "alice").Add(new XElement("Setting", new XAttribute("name", "ExternalSystemConfigurations"), new XAttribute("value", "OCS")));
            // A fresh GUID in the contact id keeps repeated runs against one shared data file from
            // adding duplicate ids.
            doc.Root.Element("Directories").Elements("Directory").Single(d => (string)d.Attribute("name") == "Company Directory").Add(new XElement("Contact",
                new XAttribute("id", "ocs-" + Guid.NewGuid().ToString("N")), new XAttribute("FirstName", "Gil"), new XAttribute("LastName", "Gray"), new XAttribute("OCSPresenceId", "gil@example.com")));
            doc.Save(StandInServer.Instance.DataFile);
            // The check polls rather than asserting once, so the server is not assumed to see the
            // saved file at once.
            Assert.True(Until(() => StandInServer.Instance.GetSetting("alice", "ExternalSystemConfigurations") == "OCS"));
            // the IM client is installed (its program a script that ends at once) and its custom states are published
            Directory.CreateDirectory(Folder);
            // The client program is a shell script that exits straight away. WaitForExit makes
            // sure chmod has set the execute bit before anything tries to start it.
            File.WriteAllText(Path.Combine(Folder, "communicator.exe"), "#!/bin/sh\nexit 0\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(Folder, "communicator.exe") + "\"").WaitForExit();
            // The file holds one custom state with two activity texts, one per LCID. The test that
            // pushes statuses to the IM client expects both texts in document order.
            File.WriteAllText(Path.Combine(Folder, "states.xml"), "<customStates xmlns=\"http://schemas.microsoft.com/09/2005/communicator/customStates\"><customState ID=\"1\" availability=\"busy\"><activity LCID=\"1033\">Training</activity><activity LCID=\"1031\">Schulung</activity></customState></customStates>");
            using (var k = Registry.LocalMachine.CreateSubKey(InstallKey)) k.SetValue("InstallationDirectory", Folder);
            using (var k = Registry.CurrentUser.CreateSubKey(PolicyKey)) k.SetValue("CustomStateURL", new Uri(Path.Combine(Folder, "states.xml")).AbsoluteUri);
            // The cast throws InvalidCastException if the single transition in the plug-in's
            // namespace is not an OcsPluginTransition.
            Transition = (OcsPluginTransition)Plugin<APluginTransition>();
            // Cleanup runs once at process exit, not after each test. Passing false means a key
            // that is already gone raises no error.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { Registry.LocalMachine.DeleteSubKeyTree(InstallKey, false); Registry.CurrentUser.DeleteSubKeyTree(PolicyKey, false); };
        }

        /// <summary>
        /// Plugin&lt;T&gt; keeps only objects whose runtime type lives in the IM plug-in's
        /// namespace. Single throws when none or several match, so each lookup pins down exactly
        /// one implementation.
        /// </summary>
        static T Plugin<T>() where T : class
        {
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.PlugIn.Ocs");
        }

        /// <summary>
        /// Until tries at most 200 times with 25 ms sleeps, about five seconds plus handler time.
        /// It pumps the Forms message queue on each try so callbacks marshalled to the UI thread
        /// run. done() is checked once more at the end, so a condition that turns true during the
        /// last sleep still passes.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        /// <summary>
        /// Field and Call look up non-public instance members on the runtime type. A wrong name
        /// gives null from GetField or GetMethod, and the next call then throws
        /// NullReferenceException.
        /// </summary>
        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        /// <summary>
        /// Arguments are passed by position. The alerting handler, for example, is called with two
        /// nulls for sender and event args.
        /// </summary>
        static object Call(object o, string name, params object[] a) { return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a); }

        static readonly OcsPluginTransition Transition; // the started plug-in, as the client keeps it
        /// <summary>
        /// Watcher stays null until Integrate first runs; every later test reuses the same
        /// instance.
        /// </summary>
        static IceLibStatusWatcher Watcher;

        /// <summary>The plug-in started as the client starts it (it stops at the licence the stand-in server refuses),
        /// then the rest of its start-up run from behind that refusal: the IM client signed in, statuses watched.</summary>
        static void Integrate()
        {
            // This early return makes Integrate run once per process, so the handlers are never
            // attached twice. The registration test switches the flag off only briefly and
            // restores it in a finally block to keep this guard working.
            if (OcsPlugin.IsOCSIntegrationEnabled) return;
            // Initialize leaves the flag false and the wrapper null. The flag is then set by hand
            // so that InitializeCommunicator gets past that check.
            Transition.Initialize();
            Assert.False(OcsPlugin.IsOCSIntegrationEnabled);
            Assert.Null(OcsPlugin.Communicator);
            OcsPlugin.IsOCSIntegrationEnabled = true;
            Call(Transition, "InitializeCommunicator");
            Assert.True(OcsPlugin.IsOCSIntegrationEnabled);
            // The custom states are parsed from the address the constructor wrote under the policy
            // key.
            Transition.GetType().GetField("m_CustomStates", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Transition, OcsCustomStateParser.ParseStatesFromRegistryAddress());
            Watcher = new IceLibStatusWatcher(ConnManager.IceLibSession, ConnManager.User);
            Transition.GetType().GetField("m_LocalStatusWatcher", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Transition, Watcher);
            // CreateDelegate binds the transition's private OnICStatusChanged. It is subscribed
            // before the lambda below, and multicast delegates run in subscription order, so Told
            // changes only after the plug-in has handled the event.
            Watcher.StatusChanged += (EventHandler<LocalStatusChangedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<LocalStatusChangedEventArgs>), Transition, "OnICStatusChanged");
            Watcher.StatusChanged += (s, e) => Told = e.NewStatus.Id;   // after the plug-in's handler: it has passed the status on to the IM client
            // Events are switched on last, so none arrives before both handlers are attached.
            Watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// volatile makes each Until check read a fresh value rather than one cached by an earlier
        /// read.
        /// </summary>
        static volatile string Told;   // the last status of alice's that the watcher reported
        /// <summary>
        /// AliceStatus returns null until the watcher holds a status for the user.
        /// </summary>
        static string AliceStatus() { return Watcher.MyStatus == null ? null : Watcher.MyStatus.StatusMessageDetails.Id; }

        [Fact] // job 1: the licence check refuses the integration; behind it the IM client is started, checked and signed in
        public void IntegrationStopsAtLicenceAndSignsInBehindIt()
        {
            Assert.True(CommunicatorHelper.IsCommunicatorInstalled);
            Integrate();
            Assert.NotNull(OcsPlugin.Communicator);
            Assert.False(OcsPlugin.Communicator.CommunicatorXPSP3Bug);
            Assert.True(ImClient.Current.SignedIn);
            Assert.NotEqual(ClientStatus.Offline, OcsPlugin.Communicator.MyStatus);
        }

        [Fact] // job 2: a status change of alice's on the server reaches the IM client as its availability
        public void ClientStatusIsPushedToIm()
        {
            Integrate();
            // The parsed list must hold exactly one state, and its activities keep the file's
            // order.
            Assert.Equal(new[] { "Training", "Schulung" }, ((IList<OcsCustomState>)Field(Transition, "m_CustomStates")).Single().Activities.Select(a => a.Text));
            Watcher.SetStatus("Do Not Disturb");
            Assert.True(Until(() => ImClient.Current.Self.Status == MISTATUS.MISTATUS_DO_NOT_DISTURB));
            Watcher.SetStatus("Available");
            Assert.True(Until(() => ImClient.Current.Self.Status == MISTATUS.MISTATUS_ONLINE));
            // The range relies on the order of the enum: any availability from Available up to
            // just below Inactive passes.
            Assert.InRange(OcsPlugin.Communicator.MyAvailability, Availability.Available, Availability.Inactive - 1);
        }

        [Fact] // job 3: a status the user picks in the IM client becomes alice's status on the server
        public void ImStatusIsPushedBackToClient()
        {
            Integrate();
            // The test waits for the first report so that Told holds a status before the IM
            // client's status is changed.
            Assert.True(Until(() => Told != null));
            ImClient.Current.SetMyStatus(MISTATUS.MISTATUS_DO_NOT_DISTURB);
            // Both the watcher's report and the server's view of the user must show the new status
            // before the test moves on.
            Assert.True(Until(() => Told == "Do Not Disturb" && AliceStatus() == Told));
            ImClient.Current.SetMyStatus(MISTATUS.MISTATUS_ONLINE);
            Assert.True(Until(() => Told == "Available" && AliceStatus() == Told));
        }

        [Fact] // job 4: the IM client's ring sound is blanked and given back
        public void RingingSoundIsSilencedAndRestored()
        {
            const string key = @"AppEvents\Schemes\Apps\Communicator\COMMUNICATOR_ringing\.Current";
            // The key's default (unnamed) value is the sound file. The finally block below removes
            // the whole app subtree so nothing is left behind.
            using (var k = Registry.CurrentUser.CreateSubKey(key)) k.SetValue("", "ring.wav");
            try
            {
                // DisableRingingSound returns the old value and then blanks it; that returned
                // value is what gets handed back to EnableRingingSound.
                Assert.Equal("ring.wav", CommunicatorHelper.DisableRingingSound());
                using (var k = Registry.CurrentUser.OpenSubKey(key)) Assert.Equal("", k.GetValue(""));
                CommunicatorHelper.EnableRingingSound("ring.wav");
                using (var k = Registry.CurrentUser.OpenSubKey(key)) Assert.Equal("ring.wav", k.GetValue(""));
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(@"AppEvents\Schemes\Apps\Communicator", false); }
        }

        [Fact] // job 5: client toasts keep out of the IM toasts' way, and an alerting call closes the IM client's call toast
        public void ImToastsAreAvoidedAndCallToastClosesOnAlert()
        {
            Integrate();
            ImToast call = ImClient.Current.ShowToast("Incoming call", "Bob Baker"), message = ImClient.Current.ShowToast("Bob Baker", "Hello");
            try
            {
                Assert.True(Until(() => call.IsHandleCreated && message.IsHandleCreated));
                // The rectangle copies the call toast's bounds. The assertion below needs the
                // moved toast's bottom at or above the IM toast's top; for example, with top 600
                // and height 100, moved.Y must be 500 or less.
                var toast = new Rectangle(call.Left, call.Top, call.Width, call.Height);
                var moved = (Point)Call(Toaster.Instance, "AdjustForAvoidanceAreas", toast);
                Assert.True(moved.Y + toast.Height <= call.Top);
                // The private alerting handler is called directly with null sender and null args,
                // as if a call had started alerting.
                Call(Transition, "OnInteractionAlerting", null, null);
                // A closed toast may end up disposed or just hidden, so either counts. The message
                // toast must stay visible.
                Assert.True(Until(() => call.IsDisposed || !call.Visible));
                Assert.True(message.Visible);
            }
            finally { message.Close(); call.Close(); }
        }

        [Fact] // job 6: the external contacts page lists the IM contacts and follows additions, presence and removals
        public void ContactsPageFollowsTheImContactList()
        {
            Integrate();
            ImClient.Current.AddContact("carol@example.com", "Clark, Carol");
            using (var form = new Form())
            {
                // The factory builds a page only for this category and page ID. Any other pair
                // gives null, as the last check in this test shows.
                var page = Plugin<ADockPageFactory>().Create(new PageDescription { Category = "OcsExternalContacts", PageID = "OcsExternalContactsPage" });
                Assert.IsType<OcsContactDockPage>(page);
                page.Dock = DockStyle.Fill;
                form.Controls.Add(page);
                form.Show();
                // The ListView sits two private fields deep: the page's persona list, then that
                // list's view.
                var list = (ListView)Field(Field(page, "personaList"), "personaListView");
                // Rows are keyed by sign-in name. The ContainsKey guard returns null for rows that
                // are absent or already removed.
                Func<string, ListViewItem> row = name => list.Items.ContainsKey(name) ? list.Items[name] : null;
                Assert.True(Until(() => row("carol@example.com") != null));
                // A row's text is the display name followed by the presence state in parentheses,
                // and it changes when presence changes.
                Assert.Equal("Clark, Carol (Available)", row("carol@example.com").Text);
                ImClient.Current.AddContact("dave@example.com", "Dunn, Dave");
                ImClient.Current.Find("carol@example.com").SetPresence(MISTATUS.MISTATUS_AWAY, null);
                Assert.True(Until(() => row("dave@example.com") != null && row("carol@example.com").Text == "Clark, Carol (Away)"));
                ImClient.Current.RemoveContact("dave@example.com");
                Assert.True(Until(() => row("dave@example.com") == null));
                Assert.Null(Plugin<ADockPageFactory>().Create(new PageDescription { Category = "OTHER", PageID = "Other" }));
            }
        }

        [Fact] // job 7: next to a directory's chat action come "instant message" and "video call", which open IM windows with the contact
        public void DirectoryGetsImAndVideoActions()
        {
            Integrate();
            var added = new List<PELMEDEX.ThinClient.Common.Action>();
            bool allow = true;
            // The callback records each action the handler adds next to the chat action and
            // returns null for it. The assertion then checks that exactly the IM and video actions
            // were added, in that order.
            Plugin<DirectoryActionHandler>().OnAddingNewAction(new CreateChatAction(), ActionContext.Menu | ActionContext.Toolbar, ref allow, (a, c) => { added.Add(a); return null; });
            Assert.Equal(new[] { "OCS_CHAT", "OCS_VIDEO_CALL" }, added.Select(a => a.ID));
            var dirs = new PELMEDEX.IceLib.Directories.DirectoryConfiguration(PELMEDEX.IceLib.Directories.DirectoriesManager.GetInstance(ConnManager.IceLibSession));
            bool done = false;
            // Each watch is started asynchronously, and its completion callback sets done. The
            // list is read only after Until sees that flag.
            dirs.StartWatchingAsync((s, e) => done = true, null);
            Assert.True(Until(() => done));
            var directory = new PELMEDEX.IceLib.Directories.ContactDirectory(PELMEDEX.IceLib.Directories.DirectoriesManager.GetInstance(ConnManager.IceLibSession), dirs.GetList().Single(m => m.Id == "Company Directory"));
            done = false;
            directory.StartWatchingAsync(new PELMEDEX.IceLib.Directories.ContactDirectoryWatchSettings(0, 1000, new List<PELMEDEX.IceLib.Directories.ContactFilterItem>(), new List<PELMEDEX.IceLib.Directories.ContactSortItem>()), (s, e) => done = true, null);
            Assert.True(Until(() => done && directory.GetList().Any(c => c.LastName == "Gray")));
            // The conversation count is noted first, so the windows these actions open are the
            // ones after that index.
            int before = ImClient.Current.Conversations.Count;
            foreach (DirectoryAction action in added.Cast<DirectoryAction>())
            {
                action.Contact = directory.GetList().Single(c => c.LastName == "Clark");
                Assert.False(action.Enabled); // no IM address
                action.Contact = directory.GetList().First(c => c.LastName == "Gray");
                Assert.True(action.Enabled);
                // Each action is tried on a contact without an IM address (disabled) and then on
                // one with an address (enabled), which opens a window.
                Assert.True(action.PerformAction());
            }
            var opened = ImClient.Current.Conversations.Skip(before).ToList();
            Assert.Equal(new[] { CONVERSATION_TYPE.CONVERSATION_TYPE_IM, CONVERSATION_TYPE.CONVERSATION_TYPE_VIDEO }, opened.Select(w => w.Type).ToArray());
            // Contacts is walked through the non-generic IEnumerable. Single requires each window
            // to have exactly one participant, the directory contact's IM address.
            Assert.All(opened, w => Assert.Equal("gil@example.com", ((ImContact)((IEnumerable<object>)((System.Collections.IEnumerable)w.Contacts).Cast<object>()).Single()).SigninName));
        }

        [Fact] // job 8: the contacts page's category is registered only while the integration is on
        public void CategoryIsRegisteredWhileIntegrated()
        {
            // The internal manager type is looked up by name and built through its public
            // constructor with false as its only argument. Each call to config gives a fresh,
            // empty registration.
            Type t = typeof(ConfigPlugIn).Assembly.GetType("PELMEDEX.ThinClient.Config.DataHelper.RegistrationManager");
            Func<ISettingConfiguration2> config = () => (ISettingConfiguration2)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.Instance, null, new object[] { false }, null);
            Integrate();
            var cfg = config();
            Plugin<ConfigPlugIn2>().RegisterPluginConfig(cfg, false, true); // as 018's plug-in loader registers a 2.0 config plug-in
            var category = cfg.GetClientPageCategory("OcsExternalContacts", null);
            Assert.Equal("Communicator", category.CategoryLabel);
            Assert.Contains(category.CategoryClientPages.Cast<IConfigClientPageInfo2>(), p => p.ClientPageDescription.PageID == "OcsExternalContactsPage");
            // With the flag off, a second registration must leave the category out. The finally
            // block turns the flag back on for the other tests.
            OcsPlugin.IsOCSIntegrationEnabled = false;
            try
            {
                cfg = config();
                Plugin<ConfigPlugIn2>().RegisterPluginConfig(cfg, false, true);
                Assert.Null(cfg.GetClientPageCategory("OcsExternalContacts", null));
            }
            finally { OcsPlugin.IsOCSIntegrationEnabled = true; }
        }

        [Fact] // job 9: the wrapper reads the IM client's contacts and presence, follows its events and drives its windows
        public void WrapperDrivesTheImClient()
        {
            Integrate();
            var im = OcsPlugin.Communicator;
            var added = new List<string>();
            // Each add event is recorded as its result code and the contact's sign-in name, so a
            // successful add shows as S_OK.
            im.ContactListAdd += (e, c) => added.Add(e + " " + c.SigninName);
            im.AddContact("erin@example.com");
            Assert.Equal(new[] { "S_OK erin@example.com" }, added);
            ImClient.Current.Find("erin@example.com").Rename("Evans, Erin");
            ImClient.Current.Find("erin@example.com").SetPhoneNumber(MPHONE_TYPE.MPHONE_TYPE_WORK, "5550123");
            var erin = im.GetContact("erin@example.com");
            // The display name in "Last, First" form comes back split: the part after the comma as
            // FirstName, the part before as LastName. The work number is read back unchanged.
            Assert.Equal(new[] { "Erin", "Evans", "5550123" }, new[] { erin.FirstName, erin.LastName, erin.GetPhoneNumber(PhoneType.Work) });
            Assert.Contains(im.MyContacts, c => c.Equals(erin));
            Assert.Equal(im.MySigninName, im.Myself.SigninName);
            Assert.True(im.Myself.IsSelf);
            var window = im.StartConversation(ConversationType.InstantMessage, erin);
            window.SendText("Hello Erin");
            Assert.Contains("Hello Erin", window.History);
            Assert.Equal(new[] { erin }, window.Contacts);
            var group = ImClient.Current.AddGroup("Partners");
            im.MyGroups.Single(g => g.Name == "Partners").AddContact(erin);
            Assert.Equal(new[] { erin }, im.MyGroups.Single(g => g.Name == "Partners").Contacts);
            // Blocking through the wrapper shows up in the contact's presence properties read
            // afterwards.
            erin.Blocked = true;
            Assert.True(erin.PresenceProperties.IsBlocked);
        }

        [Fact] // job 9: two wrappers of the same contact are one entry in a set
        public void WrappersOfOneContactAreOneSetEntry()
        {
            Integrate();
            var im = OcsPlugin.Communicator;
            // Both entries wrap the same contact, so the set keeps one. This relies on the
            // wrapper's Equals and GetHashCode matching for the same contact.
            Assert.Single(new HashSet<Contact> { im.Myself, im.Myself });
        }

        [Fact] // job 9: a contact who is out of office gives the presence note as the out-of-office message
        public void OutOfOfficeContactGivesItsMessage()
        {
            Integrate();
            var im = OcsPlugin.Communicator;
            ImClient.Current.AddContact("olaf@example.com", "Olsen, Olaf");
            // The raw presence array carries the note in its fourth entry and true in its fifth.
            // The wrapper reports that note as OutOfOfficeMessage.
            ImClient.Current.Find("olaf@example.com").PresenceProperties = new object[] { null, null, null, "Away until Monday", true };
            Assert.Equal("Away until Monday", im.GetContact("olaf@example.com").PresenceProperties.OutOfOfficeMessage);
        }
    }
}
