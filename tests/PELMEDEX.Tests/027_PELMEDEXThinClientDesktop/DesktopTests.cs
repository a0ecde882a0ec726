using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using PELMEDEX.Client.Common.UI.DynamicGridView;
using PELMEDEX.Collections;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Desktop.Addin;
using Xunit;
using IceSession = PELMEDEX.IceLib.Connection.Session;

namespace PELMEDEX.Tests.Desktop
{
    /// <summary>Hands 027 the one IceLib session (as the client's kernel does) and the licence service of ConnManager.</summary>
    class Locator : IServiceLocator
    {
        /// <summary>
        /// Static and created once, so every Locator and every test hands out the same session;
        /// tests read AutoReconnectInterval and IsReadyForInteractions on it directly through this
        /// field.
        /// </summary>
        public static readonly IceSession Session = new IceSession();
        public T GetInstance<T>() { return (T)GetService(typeof(T)); }
        /// <summary>
        /// The key and argument overloads ignore their extra parameters and resolve by type alone.
        /// </summary>
        public T GetInstance<T>(IDictionary a) { return GetInstance<T>(); }
        public T GetInstance<T>(string k) { return GetInstance<T>(); }
        public T GetInstance<T>(string k, IDictionary a) { return GetInstance<T>(); }
        /// <summary>
        /// Only the session, licence and interactions types resolve; every other type yields null.
        /// </summary>
        public object GetService(Type t) { return t == typeof(IceSession) ? Session : t == typeof(ILicense) ? ConnManager.License : t == typeof(IInteractions) ? (object)ConnManager.Interactions : null; }
    }

    /// <summary>
    /// Records connection callbacks as one letter each, in order (N new connection, U up, D down, K
    /// killed), so a test can check the sequence with a single string.
    /// </summary>
    class Calls : IConnManagerCallback
    {
        /// <summary>
        /// Starts empty for each recorder; the subscription made in Connect is never removed.
        /// </summary>
        public string Log = "";
        public void NewConn() { Log += "N"; }
        public void ConnUp() { Log += "U"; }
        public void ConnDown() { Log += "D"; }
        public void ConnKilled() { Log += "K"; }
    }

    /// <summary>Clicks Connect again while the first connect is still running.</summary>
    class ConnectAgain : IConnManangerCallbackExtended
    {
        public bool InProgressAfterwards;
        /// <summary>
        /// Runs inside the outer connect's start notification, so it calls Connect re-entrantly and
        /// captures ConnectionInProgress right after that nested call returns.
        /// </summary>
        public void StartNewConnection() { ConnManager.Connect(ConnManagerConnectOptions.Quiet); InProgressAfterwards = ConnManager.ConnectionInProgress; }
        public void EndNewConnection() { }
        public void StartEndConnection() { }
        public void EndEndConnection() { }
    }

    /// <summary>
    /// Exit only counts calls and never calls the base, so a test can create a main form without
    /// anything being shut down.
    /// </summary>
    class Prime : PrimeForm { public int Exits; public override void Exit() { Exits++; } }

    class Settings : IConfigManagerImpl
    {
        public string Asked;
        public ConfigManager.ShowSettingsResult ShowSettingsDialog(Form f, string module, string page, ConfigPageCustomAttribute[] a, bool modal)
        { Asked = module + "/" + page + "/" + modal; return ConfigManager.ShowSettingsResult.SUCCESS; }
    }

    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, which these tests need because
    /// they share ConnManager, the session and other static state.
    /// </summary>
    [Collection("Trace")]
    public class DesktopTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so this captures the locator
        /// that was current before this test replaced it.
        /// </summary>
        readonly IServiceLocator _before = ServiceLocator.Current;
        public DesktopTests() { ServiceLocator.Initialize(new Locator()); } // ConnManager's static instance asks it for the session
        public void Dispose() { ServiceLocator.Initialize(_before); }

        static DesktopTests()
        {
            // The copy is made only when the variable is unset, so an existing value is kept and
            // every test class in the process shares one data file.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-desktop-" + Guid.NewGuid().ToString("N") + ".xml");
                // Copies to a random temporary name so the ServerData.xml beside the assembly is
                // never modified by the tests.
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
        }

        /// <summary>
        /// Polls up to 100 times, 50 ms apart (about five seconds), and returns a final check so a
        /// condition met on the last try still passes; it pumps no messages, so callers that need
        /// them call DoEvents inside the predicate.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50); return done(); }

        /// <summary>Logs alice on through ConnManager (the client's connect path) unless she is on already (other parts' tests share it).</summary>
        internal static void Connect(Calls calls = null)
        {
            // The shortcut applies only without a recorder; a recorder must see a fresh connect,
            // so passing one always forces a disconnect and a new log-on.
            if (calls == null && ConnManager.Up && ConnManager.User == "alice") return;
            if (ConnManager.Up) ConnManager.Disconnect();
            // Subscribed before Connect so the recorder sees the callbacks raised by this log-on.
            if (calls != null) ConnManager.Subscribe(calls);
            var doc = ConnManager.DocSettings;
            // Windows login is turned off so that the username and password are used; Quiet
            // connect returns an empty string on success.
            doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
            Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
        }

        [Fact]
        public void ConnectionManagerLogsOnHandsOutSessionAndCallsBack()
        {
            var calls = new Calls();
            Connect(calls);
            Assert.True(ConnManager.Up);
            Assert.Equal("alice", ConnManager.User);
            // Polled because the callbacks do not arrive synchronously with Connect.
            Assert.True(Until(() => calls.Log.StartsWith("N"))); // ConnUp follows through the main form's message loop
            // ConnManager exposes the same session object under both names.
            Assert.Same(ConnManager.Session, ConnManager.Connection);
        }
        [Fact]
        public void AutoReconnectStaysPausedUntilTheLastPauserLeaves()
        {
            Connect();
            Autoreconnect.CreateInstance().NewConn();
            // NewConn sets the interval on the shared session; the test accepts anything from 20
            // to 40.
            Assert.InRange(Locator.Session.AutoReconnectInterval, 20, 40);
            object a = new object(), b = new object();
            // Pausers are counted per object: after unpausing a, b still holds the pause, and
            // auto-reconnect returns only when b leaves too.
            Autoreconnect.PauseReconnect(a); Autoreconnect.PauseReconnect(b);
            Autoreconnect.UnpauseReconnect(a);
            Assert.False(ConnManager.Session.AutoReconnect);
            Autoreconnect.UnpauseReconnect(b);
            Assert.True(ConnManager.Session.AutoReconnect);
        }

        [Fact]
        public void AutoReconnectStaysPausedWhenTheConnectionComesUp()
        {
            Connect();
            object a = new object();
            Autoreconnect.PauseReconnect(a);
            try
            {
                // A connection coming up while paused must not turn auto-reconnect back on; the
                // finally unpauses so later tests start unpaused.
                Autoreconnect.CreateInstance().ConnUp();
                Assert.False(ConnManager.Session.AutoReconnect);
            }
            finally { Autoreconnect.UnpauseReconnect(a); }
        }

        [Fact]
        public void ReadyForInteractionsIsSentWhenAllConditionsHold()
        {
            Connect();
            // Creating a Prime replaces the static main form, so the private _primeform field is
            // read by reflection to put the previous form back afterwards.
            var field = typeof(PrimeForm).GetField("_primeform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var before = PrimeForm.Form;
            using (var prime = new Prime()) // the notice is posted to the main form's thread: pumped here
            {
                // Reading Handle forces the window to be created, so messages posted to the form's
                // thread exist and DoEvents can deliver them.
                Assert.NotEqual(IntPtr.Zero, prime.Handle);
                try
                {
                    ReadyForInteractionsNotifier.Instance.Status = ReadyForInteractionsStatus.All;
                    // Each poll pumps messages, because the notice reaches the session only
                    // through the form's message loop.
                    Assert.True(Until(() => { Application.DoEvents(); return Locator.Session.IsReadyForInteractions; }));
                }
                finally { field.SetValue(null, before); }
            }
        }

        [Fact]
        public void ConnectingAgainDuringAConnectLeavesItInProgress()
        {
            // Starting disconnected makes Connect run the full connect path and raise
            // StartNewConnection.
            if (ConnManager.Up) ConnManager.Disconnect();
            var again = new ConnectAgain();
            ConnManager.SubscribeExtendedEvents(again);
            try { Connect(); }
            finally { ConnManager.UnsubscribeExtendedEvents(again); }
            // The nested connect saw the outer connect still in progress, and once the outer one
            // finished the flag was cleared.
            Assert.True(again.InProgressAfterwards);
            Assert.False(ConnManager.ConnectionInProgress);
        }

        [Fact]
        public void ReadyForInteractionsIsSentAgainAfterAReconnect()
        {
            Connect();
            var field = typeof(PrimeForm).GetField("_primeform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var before = PrimeForm.Form;
            using (var prime = new Prime())
            {
                Assert.NotEqual(IntPtr.Zero, prime.Handle);
                try
                {
                    var notifier = ReadyForInteractionsNotifier.Instance;
                    // Marking the form loaded and raising Idle completes the conditions; the
                    // disconnect and reconnect then have to bring the status back to All and send
                    // the notification again.
                    notifier.Status |= ReadyForInteractionsStatus.MainFormLoaded; // as the main form does once loaded
                    Application.RaiseIdle(EventArgs.Empty); // the client has idled once
                    ConnManager.Disconnect();
                    Connect();
                    Application.RaiseIdle(EventArgs.Empty);
                    Assert.Equal(ReadyForInteractionsStatus.All, notifier.Status);
                    Assert.True(notifier.HasSentNotification);
                    Application.DoEvents();
                }
                finally { field.SetValue(null, before); }
            }
        }

        [Fact]
        public void ConnectionSettingsFileKeepsThePasswordProtected()
        {
            // A random file name keeps runs from reading each other's files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".i3client");
            var doc = new DocSettings { Username = "bob", SavePassword = true, Password = "secret", Host = "localhost" };
            Assert.True(doc.WriteFile(file, true));
            // The password must not appear as plain text in the file, yet must read back
            // unchanged; reading a missing file returns false.
            Assert.DoesNotContain("secret", File.ReadAllText(file));
            var back = new DocSettings();
            Assert.True(back.ReadFile(file, true));
            Assert.Equal("bob", back.Username);
            Assert.Equal("secret", back.Password);
            Assert.False(new DocSettings().ReadFile(file + ".missing", true));
        }

        [Fact]
        public void UiCultureFollowsTheSystemWithoutALanguageSetting()
        {
            var before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            // With no language set, the UI culture follows the thread's current culture, here
            // en-GB.
            try { Assert.Equal("en-GB", new DocSettings().UICulture.Name); }
            finally { Thread.CurrentThread.CurrentCulture = before; }
        }

        [Fact]
        public void LocalAndProfileSettingsRoundTrip()
        {
            // Local settings are kept under this per-user subkey, so it is set before any value is
            // written.
            LocalSettings.LocalStorageSubkey = "alice@localhost";
            LocalSettings.SetValue("DesktopTest", 42);
            Assert.Equal(42, LocalSettings.GetValue("DesktopTest", 0));
            // The profile manager works through the server session, so alice is connected before
            // it is initialized.
            Connect();
            ProfileManager.Initialize("DesktopTests");
            Assert.True(ProfileManager.SetValue("Page", "Color", "blue"));
            Assert.True(ProfileManager.GetValue("Page", "Color", out string v));
            Assert.Equal("blue", v);
        }

        [Fact]
        public void FormPositionIsSavedAndRestored()
        {
            LocalSettings.LocalStorageSubkey = "alice@localhost";
            // A unique name per run keeps a position saved by an earlier run from satisfying the
            // check.
            string name = "DesktopTestForm" + Guid.NewGuid().ToString("N");
            // A manual start position keeps the given bounds from being overridden when the form
            // is shown.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new System.Drawing.Rectangle(120, 90, 400, 300) })
            using (var again = new Form())
            {
                form.Show();
                LocalSettings.SaveFormPosition(form, name);
                LocalSettings.LoadFormPosition(again, name);
                Assert.Equal(form.Bounds, again.Bounds);
            }
        }

        [Fact]
        public void MainWindowBaseIsTheSingletonForm()
        {
            var f = new Prime();
            // Constructing the form registers it as the static main form.
            Assert.Same(f, PrimeForm.Form);
        }

        [Fact]
        public void PageDescriptionsAndHotKeys()
        {
            var pd = PageDescription.CreateMyInteractionsPageDescription();
            Assert.Equal("My Interactions", pd.Label);
            QuickKeyManager.Add(Keys.Control | Keys.D1, pd);
            // The manager answers lookups in both directions, from key to page and from page to
            // key.
            Assert.Same(pd, QuickKeyManager.Get(Keys.Control | Keys.D1));
            Assert.Equal(Keys.Control | Keys.D1, QuickKeyManager.Get(pd));
        }

        [Fact]
        public void HotKeysKeepFunctionKeysAndMoveToAnotherPage()
        {
            // Function keys pass through unchanged, while number-pad digits map to top-row digits:
            // Control+NumPad3 becomes Control+D3.
            Assert.Equal(Keys.Control | Keys.F5, QuickKeyManager.TranslateKeys(Keys.Control | Keys.F5));
            Assert.Equal(Keys.Control | Keys.D3, QuickKeyManager.TranslateKeys(Keys.Control | Keys.NumPad3));
            var first = new PageDescription { Category = "Test", PageID = "HotKeyFirst" };
            var second = new PageDescription { Category = "Test", PageID = "HotKeySecond" };
            QuickKeyManager.Add(first, Keys.Control | Keys.F9);
            // Assigning a key already in use moves it to the new page; Remove clears the static
            // manager's entry for later tests.
            QuickKeyManager.Add(second, Keys.Control | Keys.F9);
            Assert.Same(second, QuickKeyManager.Get(Keys.Control | Keys.F9));
            QuickKeyManager.Remove(Keys.Control | Keys.F9);
        }

        [Fact]
        public void GridCellsShowTodayAndSortDurations()
        {
            var today = new PELMEDEX.ThinClient.Desktop.FilterGrid.DateOrTime(DateTime.Today.AddHours(9), true, true);
            // A time on today's date is shown with a "Today " prefix.
            Assert.StartsWith("Today ", today.ToString());
            var longer = new PELMEDEX.ThinClient.Desktop.FilterGrid.GridTimeSpan(TimeSpan.FromMinutes(5));
            // Durations compare by length: five minutes sorts after one minute.
            Assert.True(longer.CompareTo(new PELMEDEX.ThinClient.Desktop.FilterGrid.GridTimeSpan(TimeSpan.FromMinutes(1))) > 0);
        }

        /// <summary>
        /// Three rows with Calls 3, 1 and 5, and a Sum summary over Calls; the Busy filter compares
        /// against the user value Min, which defaults to 2.
        /// </summary>
        const string View = "<ViewDefinition><Column Name='Agent' /><Column Name='Calls' Type='System.Int32' Summary='Sum' />"
            + "<UserValue Name='Min' Default='2' /><Subview Name='Agents'><Filter Name='All' Expression='' /><Filter Name='Busy' Expression='Calls &gt;= {Min}' /></Subview>"
            + "<Row Agent='alice' Calls='3' /><Row Agent='bob' Calls='1' /><Row Agent='carol' Calls='5' /></ViewDefinition>";

        [Fact]
        public void ServerDefinedGridViewShowsFiltersSummarisesAndExports()
        {
            // The grid page needs a main form, so one is created if none exists yet.
            if (PrimeForm.Form == null) new Prime();
            LocalSettings.LocalStorageSubkey = "alice@localhost"; // set at logon; the grid keeps its layouts below it
            var page = new DynamicGridViewDockPage(new PageDescription(), Locator.Session, "Grids" + Guid.NewGuid().ToString("N"), "Calls");
            page.Initialize(View);
            var grid = page.Controls.OfType<SplitContainer>().Single().Panel1.Controls.OfType<UltraGrid>().Single();
            Assert.Equal(3, grid.Rows.Count);
            // The Sum summary over all rows is 3 + 1 + 5 = 9.
            Assert.Equal("9", grid.DisplayLayout.Bands[0].Summaries.Single().Value.ToString());
            // Text filtering keeps bob and carol, who contain "o", and drops alice, so the maximum
            // of the remaining 1 and 5 is 5.
            grid.FilterText = "o";
            Assert.Equal(2, grid.Rows.Count);
            var s = grid.AddSummary(grid.DisplayLayout.Bands[0].Columns[1], SummaryType.Maximum);
            Assert.Equal("Max = 5", s.DisplayText); // bob and carol contain "o"
            string xls = Path.GetTempFileName();
            new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter().Export(grid, xls);
            // The exported file is read back as text only to confirm that row data reached it.
            Assert.Contains("carol", File.ReadAllText(xls));
        }

        [Fact]
        public void MonitoredQueueRoundTripsItsStoredForm()
        {
            var q = new MonitoredQueue { QueueType = MonitoredQueueType.Workgroup, QueueName = "Sales" };
            // Rebuilding a queue from its stored string must reproduce the same string and the
            // scoped name "Workgroup Queue:Sales".
            var back = new MonitoredQueue(q.GetDSString());
            Assert.Equal(q.GetDSString(), back.GetDSString());
            Assert.Equal("Workgroup Queue:Sales", back.ScopedQueueName);
        }

        [Fact]
        public void DialServicePlacesTheCallThroughTheSession()
        {
            Connect();
            new PELMEDEX.ThinClient.Desktop.AddIn.DialService().Dial("1002");
            Assert.True(Until(() => StandInServer.Instance.QueueContents("User:bob").Count > 0));
        }

        [Fact]
        public void OutboundMailboxIsRememberedAcrossHelpers()
        {
            AdvancedOutboundEmailHelper.Instance.UpdateLastUsed("Sales", "sales@localhost", "Sales");
            // Later reads of the helper return the mailbox most recently recorded as used.
            var last = AdvancedOutboundEmailHelper.Instance.GetLastUsed();
            Assert.Equal("sales@localhost", last.WorkgroupMailAddress);
        }

        [Fact]
        public void WorkgroupMembershipAndActivationComeFromTheServer()
        {
            Connect();
            // NewConn starts the membership fetch, which completes asynchronously, hence the poll.
            WorkgroupDetailsManager.MemberOf.NewConn();
            Assert.True(Until(() => WorkgroupDetailsManager.MemberOf.Workgroups.Contains("Sales")));
            ActivatedWorkgroupsManager.Instance.StartOrChangeWatching();
            Assert.Contains("Sales", ActivatedWorkgroupsManager.Instance.ActivatedWorkgroups);
        }

        [Fact]
        public void LicencesAreRefusedCachedAndGateAddInTypes()
        {
            Connect();
            var validator = new LicenseValidator(Locator.Session);
            Assert.False(validator.Validate(new[] { "I3_FEATURE_ANY" }));
            var filter = new AddinTypeFilter(validator);
            Assert.False(filter.Allow(typeof(IceSession)));
            Assert.True(filter.Allow(typeof(PELMEDEX.InteractionClient.AddIn.IDialService)));
        }

        [Fact]
        public void SettingsDialogGoesThroughTheRegisteredImplementation()
        {
            var impl = new Settings();
            ConfigManager.SetImplementationCallback(impl);
            // With an implementation registered, the dialog request is routed to it rather than
            // shown.
            Assert.Equal(ConfigManager.ShowSettingsResult.SUCCESS, ConfigManager.ShowSettingsDialog(null, "I3", "ALERTING"));
            Assert.StartsWith("I3/ALERTING", impl.Asked);
        }

        [Fact]
        public void ReminderRepositoryFindsTheNextFutureReminder()
        {
            var repo = new PELMEDEX.ThinClient.Desktop.Reminders.ReminderRepository();
            var now = DateTime.Now;
            repo.Add(new PELMEDEX.ThinClient.Services.Reminder("past", "a", now, now.AddMinutes(-5), null, r => { }));
            repo.Add(new PELMEDEX.ThinClient.Services.Reminder("soon", "b", now, now.AddMinutes(5), null, r => { }));
            // With true only a reminder due after now qualifies, giving "soon"; with false the
            // past reminder is returned.
            Assert.Equal("soon", repo.GetNextReminder(now, true).Id);
            Assert.Equal("past", repo.GetNextReminder(now, false).Id);
        }

        [Fact]
        public void ReminderRepositoryTakesAClearedReminderBack()
        {
            var repo = new PELMEDEX.ThinClient.Desktop.Reminders.ReminderRepository();
            var now = DateTime.Now;
            repo.Add(new PELMEDEX.ThinClient.Services.Reminder("call", "a", now, now.AddMinutes(5), null, r => { }));
            // Clear empties the repository, so a new reminder may reuse the same id.
            repo.Clear();
            Assert.Null(repo["call"]);
            var again = new PELMEDEX.ThinClient.Services.Reminder("call", "b", now, now.AddMinutes(5), null, r => { });
            repo.Add(again);
            Assert.Same(again, repo["call"]);
        }

        [Fact]
        public void RingSoundsShipBesideTheProgram()
        {
            // Backslashes are turned into forward slashes so the existence check also works where
            // backslash is not a path separator.
            Assert.True(File.Exists(RingSoundHelper.DefaultCallRingSound.Replace('\\', '/')));
        }

        [Fact]
        public void DesktopModuleBindsSingletons()
        {
            var kernel = new Ninject.Core.StandardKernel(new DesktopModule());
            // Two requests return the same repository instance, and the dial service interface
            // resolves to the desktop implementation.
            Assert.Same(kernel.Get<PELMEDEX.ThinClient.Services.IReminderRepository>(), kernel.Get<PELMEDEX.ThinClient.Services.IReminderRepository>());
            Assert.IsType<PELMEDEX.ThinClient.Desktop.AddIn.DialService>(kernel.Get<PELMEDEX.InteractionClient.AddIn.IDialService>());
        }

        [Fact]
        public void DropDownTreeFillsTheExtendedCombo()
        {
            // With the parent shown, the combo text joins parent and child as "Sales -
            // sales@localhost".
            var tree = new DropDownTreeView { ShowParentInDisplayText = true };
            var combo = new ComboBoxExtended();
            int committed = 0;
            combo.SelectionChangeCommitted += (o, e) => committed++;
            combo.AddControl(tree);
            tree.CreateControl();
            tree.SelectedNode = tree.Nodes.Add("Sales").Nodes.Add("sales@localhost");
            // Selecting a node commits the combo's selection exactly once.
            Assert.Equal(1, committed);
            Assert.Equal("Sales - sales@localhost", combo.Text);
        }
        [Fact]
        public void AccountCodesComeSortedFromUserSettings()
        {
            Connect();
            // Codes are stored as "code|name" out of order; they come back sorted by code, and
            // each shows as "code - name".
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue(Permissions.ACCOUNT_CODE_LIST, new[] { "200|Support", "100|Sales" }));
            var codes = AccountCodeControlManager.GetAccountCodes().Cast<AccountCodeItem>().ToArray();
            Assert.Equal(new[] { "100", "200" }, codes.Select(c => c.Code));
            Assert.Equal("100 - Sales", codes[0].ToString());
        }

        [Fact]
        public void AboutBoxShowsTheApplication()
        {
            About.Display();
            // The box is found among open forms and closed afterwards so no window outlives the
            // test.
            var about = Application.OpenForms.OfType<About>().Single();
            Assert.Equal("PELMEDEX Interaction Client", about.AppName);
            about.Close();
        }

        [Fact]
        public void OfflineSessionAnswersWithoutAServer()
        {
            // The type is internal, so a non-public constructor is allowed; it reports no
            // connection state and the NoOp class of service without any server.
            var noop = (IConnection)Activator.CreateInstance(typeof(ConnManager).Assembly.GetType("PELMEDEX.ThinClient.Desktop.NoOpSession"), true);
            Assert.Equal(PELMEDEX.ThinClient.ConnectionState.None, noop.ConnectionState);
            Assert.Equal(ClassOfService.NoOp, noop.ClassOfService);
        }
    }
}
