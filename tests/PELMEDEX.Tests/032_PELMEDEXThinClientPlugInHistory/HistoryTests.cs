using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Rules;
using Xunit;

namespace PELMEDEX.Tests.History
{
    [Collection("Trace")]
    public class HistoryTests
    {
        static HistoryTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-history-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            LocalSettings.LocalStorageSubkey = "alice@localhost"; // set at logon
            PluginManager.Instance().LoadPlugins();
            Started = Plugin<APluginTransition>();
        }

        /// <summary>The plug-in's implementation of a host base type, as 031's plug-in manager creates it from the built-in list.</summary>
        static T Plugin<T>() where T : class
        {
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.PlugIn.History");
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }

        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

        static DataTable Table(DockPage page) { return (DataTable)page.Controls[0].GetType().GetField("m_dt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page.Controls[0]); }

        /// <summary>The started plug-in's page, its grid loaded with alice's call history as on connect.</summary>
        static readonly APluginTransition Started; // one started plug-in, as the client keeps it

        static DockPage OpenPage()
        {
            Started.Initialize();
            var page = Plugin<ADockPageFactory>().Create(Description);
            page.InitializeControl();
            Assert.NotEqual(IntPtr.Zero, page.Handle);
            ((IConnManagerCallback)page.Controls[0]).NewConn();
            Assert.True(Until(() => Table(page).Rows.Count >= 3));
            return page;
        }

        /// <summary>Right-clicks (selects) the row of the named caller, as the grid's context menu does.</summary>
        static Control Select(DockPage page, string name)
        {
            Control grid = page.Controls[0];
            int row = Table(page).DefaultView.Cast<DataRowView>().ToList().FindIndex(v => v["Name"].ToString() == name);
            grid.GetType().GetField("m_selectedRow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(grid, row);
            return grid;
        }

        static PageDescription Description { get { return new PageDescription { Category = "HISTORY", PageID = "I3HistoryMain" }; } }

        [Fact] // job 2: the config plug-in registers the History category
        public void ConfigRegistersHistoryCategory()
        {
            Type t = typeof(ConfigPlugIn).Assembly.GetType("PELMEDEX.ThinClient.Config.DataHelper.RegistrationManager");
            var cfg = (ISettingConfiguration2)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.Instance, null, new object[] { false }, null);
            Plugin<ConfigPlugIn>().RegisterPages(cfg);
            var category = cfg.GetClientPageCategory("HISTORY", null);
            Assert.Equal("History", category.CategoryLabel);
            Assert.Equal("HISTORYPAGE", category.ContainedItemIdentifier);
            Assert.Contains(category.CategoryClientPages.Cast<IConfigClientPageInfo2>(), p => p.ClientPageDescription.PageID == "I3HistoryMain");
        }

        [Fact] // job 3: the factory creates the call history page for its description only
        public void FactoryCreatesHistoryPageForItsDescriptionOnly()
        {
            var factory = Plugin<ADockPageFactory>();
            Assert.Null(factory.Create(new PageDescription { Category = "OTHER", PageID = "Other" }));
            using (var page = factory.Create(Description)) Assert.Equal("PELMEDEX.ThinClient.PlugIn.History.InteractionHistoryDirectory", page.GetType().FullName);
        }

        [Fact] // job 4: with the plug-in started, the page's grid loads alice's calls from the server's call history on connect
        public void GridLoadsCallHistoryFromServer()
        {
            var plugin = Plugin<APluginTransition>();
            plugin.Initialize();
            using (var page = Plugin<ADockPageFactory>().Create(Description))
            {
                page.InitializeControl();
                Assert.NotEqual(IntPtr.Zero, page.Handle);
                object grid = page.Controls[0];
                ((IConnManagerCallback)grid).NewConn();
                Func<DataTable> table = () => (DataTable)grid.GetType().GetField("m_dt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
                Assert.True(Until(() => table() != null && table().Rows.Count >= 3));
                Assert.Contains(table().Rows.Cast<DataRow>(), r => r["Name"].ToString() == "Dan Doe");
            }
            plugin.Shutdown();
        }

        [Fact] // job 4: history that comes back before the grid has a handle waits for it, then fills the grid once on its thread
        public void HistoryWaitsForTheGridsHandle()
        {
            Started.Initialize();
            using (var page = Plugin<ADockPageFactory>().Create(Description))
            {
                page.InitializeControl();
                ((IConnManagerCallback)page.Controls[0]).NewConn();
                for (int i = 0; i < 40; i++) { Application.DoEvents(); Thread.Sleep(25); }
                Assert.Equal(0, Table(page).Rows.Count);
                Assert.NotEqual(IntPtr.Zero, page.Handle);
                Assert.True(Until(() => Table(page).Rows.Count >= 3));
                for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(25); }
                Assert.Equal(Table(page).Rows.Count, Table(page).Rows.Cast<DataRow>().Select(r => r["CallID"]).Distinct().Count()); // loaded once
            }
        }

        [Fact] // job 1: a first-time user's dock area, once configured, gets the call history page from the started plug-in
        public void FirstTimersDockAreaGetsTheHistoryPage()
        {
            if (PrimeForm.Form == null) new PELMEDEX.Tests.Desktop.Prime();
            var before = ServiceLocator.Current;
            ServiceLocator.Initialize(PELMEDEX.Tests.Interactions.Services.Instance); // the client's services, for its My Interactions page
            ClientDockArea.ClientPageSupport = PageManager.Instance; // the main client's page support, which asks the plug-ins' factories
            LocalSettings.SetValue("RunOnceHistory", false);
            Started.Initialize();
            using (var area = new ClientDockArea())
            {
                area.ConfigureFromSettings();
                Assert.True(Until(() => area.ContainsDockZoneItemForTag(Description)));
                Assert.True(LocalSettings.GetValue("RunOnceHistory", false));
            }
            ServiceLocator.Initialize(before);
        }

        [Fact] // job 5: a call of alice's that ends while the page is open comes in as a new row
        public void EndedCallArrivesAsANewRow()
        {
            using (var page = OpenPage())
            {
                var call = StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice", new Dictionary<string, string> { { "Eic_RemoteName", "Fay Fox" }, { "Eic_RemoteId", "5550199" }, { "Eic_RemoteAddress", "5550199" } });
                StandInServer.Instance.Disconnect(call.Id);
                Assert.True(Until(() => Table(page).Rows.Cast<DataRow>().Any(r => r["Name"].ToString() == "Fay Fox" && r["Number"].ToString() == "5550199")));
            }
        }

        [Fact] // job 6: double-clicking Bob Baker's row calls his number back
        public void DoubleClickCallsTheEntryBack()
        {
            using (var page = OpenPage())
            {
                var before = StandInServer.Instance.QueueContents("User:bob").Select(i => i.Id).ToList();
                Control grid = Select(page, "Bob Baker");
                Call(grid, "PerformDefaultActionForRow", (int)grid.GetType().GetField("m_selectedRow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid));
                ServerInteraction call = null;
                Assert.True(Until(() => (call = StandInServer.Instance.QueueContents("User:bob").FirstOrDefault(i => !before.Contains(i.Id) && i["Eic_RemoteId"] == "alice")) != null));
                StandInServer.Instance.Disconnect(call.Id);
            }
        }

        [Fact] // job 7: "Properties" on Dan Doe's row opens the properties form of call 501
        public void PropertiesOpensTheCallsForm()
        {
            using (var page = OpenPage())
            {
                Call(Select(page, "Dan Doe"), "showNotes_click", null, EventArgs.Empty);
                var form = Application.OpenForms.OfType<PropertiesForm>().Single();
                Assert.Equal("501", ((ToolStripItem)typeof(PropertiesForm).GetField("_panelID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text);
                form.Close();
            }
        }

        [Fact] // job 9: "add to directory" on Eve Evans' row opens the new-entry form for the Customers directory filled from the call; OK adds her on the server
        public void AddToDirectoryCreatesTheContactOnTheServer()
        {
            using (var page = OpenPage())
            {
                Control grid = Select(page, "Eve Evans");
                var dirs = (PELMEDEX.IceLib.Directories.DirectoriesManager)Field(grid, "_directoriesManager");   // as the grid's context menu builds its items
                var config = (PELMEDEX.IceLib.Directories.DirectoryConfiguration)Field(grid, "_directoryConfiguration");
                Assert.True(Until(() => config.IsWatching()));
                var customers = new PELMEDEX.IceLib.Directories.ContactDirectory(dirs, config.GetList().Single(m => m.DisplayName == "Customers"));
                var item = (ToolStripMenuItem)Activator.CreateInstance(grid.GetType().Assembly.GetType("PELMEDEX.ThinClient.PlugIn.History.DirectoryToolStripMenuItem"), customers);
                int before = StandInServer.Instance.FindDirectory("Customers").Contacts.Count;
                Call(grid, "createICDirectoryEntry_click", item, EventArgs.Empty);
                var dlg = Application.OpenForms.OfType<PELMEDEX.ThinClient.Directory.PropertiesDialog>().Single();
                Call(dlg, "OnOk", null, EventArgs.Empty);
                Assert.True(Until(() => StandInServer.Instance.FindDirectory("Customers").Contacts.Count == before + 1));
                var added = StandInServer.Instance.FindDirectory("Customers").Contacts.Last();
                Assert.Equal("+1 317 555 0102", added.Fields["BusinessPhone"]);
            }
        }

        [Fact] // job 10: the quick call rule "always send to voicemail" on Eve Evans' row stores a voicemail rule for her number
        public void QuickCallRuleSendsTheCallerToVoicemail()
        {
            var unused = PELMEDEX.ThinClient.Alerting.Toaster.Instance; // made at start-up by the main form
            Assert.True(new PersonalRules { Rules = new PELMEDEX.ThinClient.Rules.Rule[0] }.UploadToServer()); // alice's rules file, without which the rule asks on screen
            using (var page = OpenPage())
            using (var menu = new ContextMenuStrip())
            {
                Call(Select(page, "Eve Evans"), "AddQuickCallRulesMenu", menu);
                var rules = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(i => i.Text == QuickCallRule.FeatureName);
                rules.DropDownItems[0].PerformClick();
                Assert.True(Until(() => (PersonalRules.DownloadFromServer(Catalog.CreateDefaultCatalog()).Rules ?? new PELMEDEX.ThinClient.Rules.Rule[0]).Any(r => r.HasAction("routeVoicemail") && r.Label.Contains("555 0102"))));
            }
        }
    }
}
