/*
 * Drives the Outlook add-in runtime through start-up, login, toolbars, the calls folder, recent
 * calls, contact pop, options pages, memos, help, install and assembly resolution, against an
 * Outlook9.Application read from an XML mail store in the temp folder. The static constructor runs
 * once for the class. It leaves one connected OCRuntime in s_app and s_addIn, and every test
 * shares it, so the tests rely on its static state (OutlookApplication, Instance, RuntimeSettings,
 * LocalSettings). Tests that change shared state such as LocalStorageSubkey, static event handlers
 * or the engine list restore it in a finally block, so later tests see the start-up values. The
 * Trace collection keeps these tests from running in parallel with other tests in that collection.
 */
extern alias outlook;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Core;
using PELMEDEX.Integrations.MSOffice.Base;
using PELMEDEX.Integrations.MSOutlook.Interfaces;
using PELMEDEX.ThinClient.Desktop;
using Xunit;
using OutlookRuntime = outlook::PELMEDEX.Integrations.MSOutlook.Runtime;
using OutlookIntegrations = outlook::PELMEDEX.Integrations;

namespace PELMEDEX.Tests.OutlookAddIn
{
    [Collection("Trace")]
    public class OutlookAddInTests
    {
        /// <summary>
        /// The Outlook application object every test reuses, built once over the XML store written
        /// by the static constructor.
        /// </summary>
        static readonly Outlook9.Application s_app;
        /// <summary>
        /// The add-in runtime connected to s_app at start-up; tests read its static members as well
        /// as calling this instance.
        /// </summary>
        static readonly OutlookRuntime.OCRuntime s_addIn;

        /// <summary>
        /// Outlook (the stand-in over a store with a root folder, as a real store has) loads the add-in; its settings
        /// are set up as the add-in's start-up does before anything else (application key, default subkey, settings).
        /// </summary>
        static OutlookAddInTests()
        {
            // The store file has a fixed name in the temp folder, so each run overwrites the last
            // one.
            string data = Path.Combine(Path.GetTempPath(), "h043-outlook-tests.xml");
            // The root Personal Folders folder holds default Inbox, Contacts and Journal folders
            // and one contact. The default-folder getters, the calls folder's parent and
            // ContactFolder all resolve against this tree, and OutlookVersion supplies
            // OutlookMajorVersion.
            File.WriteAllText(data, "<MailStore StoreID=\"T43\" OutlookVersion=\"12.0.0.6211\"><Folder Name=\"Personal Folders\" DefaultItemType=\"olMailItem\">" +
                "<Folder Name=\"Inbox\" Default=\"Inbox\" DefaultItemType=\"olMailItem\" />" +
                "<Folder Name=\"Contacts\" Default=\"Contacts\" DefaultItemType=\"olContactItem\"><Contact FullName=\"Dan Doe\" BusinessTelephoneNumber=\"3175550101\" /></Folder>" +
                "<Folder Name=\"Journal\" Default=\"Journal\" DefaultItemType=\"olJournalItem\" /></Folder></MailStore>");
            s_app = new Outlook9.Application(data);
            s_addIn = new OutlookRuntime.OCRuntime();
            // OnConnection's last parameter is by ref, so it needs a variable; an empty array is
            // passed through it.
            Array custom = new object[0];
            // With ext_cm_Startup the add-in connects as it does when Outlook launches; after this
            // call, OutlookApplication and Instance refer to s_app and s_addIn.
            s_addIn.OnConnection(s_app, Extensibility.ext_ConnectMode.ext_cm_Startup, null, ref custom);
            var before = PELMEDEX.ThinClient.ServiceLocator.Current;   // the client's services (the add-in bootstraps them)
            // A test locator is current only while settings and the call-control singleton are
            // prepared; the services the add-in bootstrapped are put back afterwards.
            PELMEDEX.ThinClient.ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            LocalSettings.StorageAppName = "Outlook";
            // Tests that change LocalStorageSubkey set it back to this default subkey in their
            // finally blocks.
            LocalSettings.LocalStorageSubkey = OutlookRuntime.OCRuntime.DEFAULT_STORAGE_SUBKEY;
            // s_configSettings is private and static, so reflection writes a fresh ConfigSettings
            // into it.
            typeof(OutlookRuntime.OCRuntime).GetField("s_configSettings", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new OutlookRuntime.ConfigSettings());
            // The call-control singleton is initialised while the test locator is still current.
            CallControlMultiBase.Instance().Initialize();
            PELMEDEX.ThinClient.ServiceLocator.Initialize(before);
        }

        [Fact]
        public void StartUp_OnConnectionTakesOutlook_AndTheVersionIsChecked()
        {
            // OnConnection stored the application both statically and on the instance, and
            // registered s_addIn as Instance.
            Assert.Same(s_app, OutlookRuntime.OCRuntime.OutlookApplication);
            Assert.Same(s_app, s_addIn.GetApp());
            Assert.Same(s_addIn, OutlookRuntime.OCRuntime.Instance);
            Assert.Equal(12, OutlookRuntime.OCRuntime.OutlookMajorVersion);       // from the store's Outlook version
            Assert.True(OutlookRuntime.OCRuntime.IsSupportedOutlookVersion);      // 10..12 are supported
            // The default folders are found by the Default attributes in the store XML.
            Assert.Equal("Inbox", s_addIn.GetInboxFolder().Name);
            Assert.Equal("Contacts", s_addIn.GetDefaultContactFolder().Name);
            Assert.Equal("Journal", s_addIn.GetDefaultJournalFolder().Name);
        }

        [Fact]
        public void Login_TheEndOfTheBackgroundAttemptIsReported_AndEnablesTheLoginButton()
        {
            int fired = 0;
            // Counts raisings of the static event. The handler is removed in finally because the
            // event outlives the test.
            EventHandler h = (s, e) => fired++;
            OutlookRuntime.OCRuntime.BackgroundLoginAttemptComplete += h;
            try
            {
                s_addIn.EndNewConnection();                 // the connection attempt ended (ConnManager's extended callback)
                Assert.Equal(1, fired);
                // The login button may be enabled once the background attempt has ended.
                Assert.True(OutlookRuntime.OCRuntime.OKToEnableLoginButton);
            }
            finally { OutlookRuntime.OCRuntime.BackgroundLoginAttemptComplete -= h; }
        }

        [Fact]
        public void Login_TheLogInButtonShowsTheConnectDialogOnScreen_AndLogsInWithWhatIsTypedThere()
        {
            // A new explorer on the Inbox gives the wrapper a window to add its toolbars to.
            Outlook9.Explorer exp = s_app.Explorers.Add(s_app.GetNamespace("MAPI").GetDefaultFolder("Inbox"));
            var ew = new OutlookRuntime.ExplorerWrapper(exp, true);
            Rectangle shown = Rectangle.Empty;
            // The WinForms timer ticks on this thread and polls every 50 ms for a visible
            // ConnectDialog. The dialog may appear from inside Execute, so only a tick can reach
            // it.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible dialog counts; a form that exists but is hidden is skipped until
                // a later tick.
                var dlg = Application.OpenForms.OfType<PELMEDEX.ThinClient.Login.ConnectDialog>().FirstOrDefault(f => f.Visible);
                if (dlg == null) return;
                // Stopping first keeps later ticks from filling in the dialog again.
                timer.Stop();
                shown = dlg.Bounds;
                // The dialog's private _connection holds the entered values. BeginSetValues and
                // EndSetValues bracket the changes, which turn off Windows authentication and
                // supply a user name, password and workstation before Accept is clicked.
                var conn = (PELMEDEX.ThinClient.Login.Connection)typeof(PELMEDEX.ThinClient.Login.ConnectDialog).GetField("_connection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
                conn.BeginSetValues(); conn.WindowsAuthentication = false; conn.Username = "alice"; conn.Password = "alice"; conn.Workstation = "Station1"; conn.EndSetValues();
                ((Button)dlg.AcceptButton).PerformClick();
            };
            LocalSettings.LocalStorageSubkey = @"alice\localhost";       // the background attempt chose the user's settings
            try
            {
                // Ending the attempt first enables the login button, which the toolbar test shows
                // is disabled until then.
                s_addIn.EndNewConnection();
                ew.SetupToolbars();
                // The login button is the first control on the main toolbar.
                var login = (CommandBarButton)exp.CommandBars[OutlookRuntime.OCRuntime.MainToolbarName].Controls.Cast<CommandBarControl>().First();
                timer.Start();
                login.Execute();
                // Pumps messages for up to 20 seconds, sleeping 20 ms each round, because the
                // connection may come up only after further messages are processed.
                for (DateTime end = DateTime.Now.AddSeconds(20); !ConnManager.Up && DateTime.Now < end; System.Threading.Thread.Sleep(20)) Application.DoEvents();
                Assert.True(ConnManager.Up);
                Assert.Equal("alice", ConnManager.User);
                Assert.True(Screen.PrimaryScreen.Bounds.Contains(shown));    // not beside the hidden prime form
            }
            finally
            {
                // Cleanup disconnects and restores the default subkey, so later tests start
                // disconnected; the options test asserts that ConnManager is down.
                timer.Dispose();
                if (ConnManager.Up) ConnManager.Disconnect();
                ew.Dispose();
                LocalSettings.LocalStorageSubkey = OutlookRuntime.OCRuntime.DEFAULT_STORAGE_SUBKEY;
            }
        }

        [Fact]
        public void HostClient_TheCallsFolderIsMadeBesideTheInbox_ShowingTheClientPage_AndRemovedAgain()
        {
            // The first call makes a Calls folder under the store root, with its web view turned
            // on and pointing at the local client page.
            Outlook9.MAPIFolder calls = OutlookRuntime.OCRuntime.GetCallsFolder(false);
            Assert.Equal("Calls", calls.Name);
            Assert.True(calls.WebViewOn);
            Assert.Equal(OutlookRuntime.OCRuntime.LocalInteractionClientURL, calls.WebViewURL);
            Assert.EndsWith("InteractionClientOutlookEdition.html", calls.WebViewURL);
            Assert.Equal("Personal Folders", ((Outlook9.MAPIFolder)calls.Parent).Name);
            Assert.Same(calls, OutlookRuntime.OCRuntime.GetCallsFolder(false));   // found again by its saved IDs
            // DeleteCallsFolder reports success, and afterwards the parent's Folders.Item returns
            // null for the name.
            Assert.True(OutlookRuntime.OCRuntime.DeleteCallsFolder());
            Assert.Null(((Outlook9.MAPIFolder)calls.Parent).Folders.Item("Calls"));
        }

        [Fact]
        public void Toolbars_TheExplorerGetsTheMainAndCallControlBars_ResetAndUninstallWork_InspectorsAreTracked()
        {
            Outlook9.Explorer exp = s_app.Explorers.Add(s_app.GetNamespace("MAPI").GetDefaultFolder("Inbox"));
            var ew = new OutlookRuntime.ExplorerWrapper(exp, true);
            try
            {
                ew.SetupToolbars();
                CommandBar main = exp.CommandBars[OutlookRuntime.OCRuntime.MainToolbarName];
                // Each control's Tag is TAG_PREFIX followed by a command name; the prefix is
                // stripped before the order is compared.
                var tags = main.Controls.Cast<CommandBarControl>().Select(c => c.Tag).ToList();
                Assert.Equal(new[] { "LOGIN", "NEW_CALL", "RECENT_CALLS", "STATUS", "CALLS_FOLDER", "CLIENT_MEMOS", "HELP" },
                    tags.Select(t => t.Substring(OutlookRuntime.ExplorerWrapper.TAG_PREFIX.Length)).ToArray());
                Assert.False(((CommandBarButton)main.Controls.Cast<CommandBarControl>().First()).Enabled);   // not connected
                // Disp_CommandBars wraps the explorer's bars so the call-control toolbar check can
                // search them.
                Assert.True(CallControlToolbar.CommandBarsContainsCallControlToolbar(new Disp_CommandBars(exp.CommandBars)));

                // With Help deleted the bar holds six controls; resetting with true restores it,
                // so the count is back to seven.
                main.Controls.Cast<CommandBarControl>().Last().Delete();          // the user removed Help
                ew.ResetICOECommandBarToDefaults(true);
                Assert.Equal(7, main.Controls.Count);

                // After the uninstall, looking up the main bar by name throws ArgumentException,
                // which shows the bar is gone.
                Assert.True(ew.UninstallICOEFromExplorer());
                Assert.Throws<ArgumentException>(() => exp.CommandBars[OutlookRuntime.OCRuntime.MainToolbarName]);
            }
            finally { ew.Dispose(); }

            // An inspector's wrapper goes when its window closes.
            var contact = (Outlook9.ContactItem)s_app.CreateItem(Outlook9.OlItemType.olContactItem);
            // Display(false) opens an inspector, so GetInspector returns a live window to wrap.
            contact.Display(false);
            var iw = new OutlookRuntime.InspectorWrapper(contact.GetInspector);
            contact.GetInspector.CloseWindow();
            // The Inspectors collection is empty once the only open window closes.
            Assert.Equal(0, s_app.Inspectors.Count);
        }

        [Fact]
        public void RecentCalls_CallsAreKeptPerKindUpToTheirCount_AndShowNumberAndName()
        {
            // The connected flag and the direction attribute place this call under the same
            // dictionary key as GetDictKey(true, true).
            var answered = new PELMEDEX.ThinClient.CallHistoryInfo { CallId = 1, Flags = PELMEDEX.ThinClient.CallHistoryInfo.CallHistItemFlags.eCallHistItem_BeenConnected };
            answered.Attributes["Eic_CallDirection"] = "I";
            answered.Attributes["Eic_RemoteId"] = "+1 317 555 0101";
            answered.Attributes["Eic_RemoteName"] = "Dan Doe";
            Assert.Equal(OutlookRuntime.CallHistory.GetDictKey(true, true), OutlookRuntime.CallHistory.GetDictKey(answered));

            // The list is created with a count of one, and AddItem returns true when it accepts
            // the call.
            var list = new OutlookRuntime.OutlookCallHistoryInfoArray(1);
            Assert.True(list.AddItem(answered));
            // AddItem stores the history entry as an OutlookCallHistoryInfo. Its display string
            // includes the remote name, and RemoteID keeps the remote id text unchanged.
            var info = (OutlookRuntime.OutlookCallHistoryInfo)list.ItemArray[0];
            Assert.Contains("Dan Doe", info.DisplayString);
            Assert.Equal("+1 317 555 0101", info.RemoteID);
        }

        /// <summary>
        /// A minimal engine that accepts every interaction and reports no configuration error,
        /// which is enough for registration to succeed.
        /// </summary>
        class Engine : ContactPopEngineRuntime
        {
            public bool Initialize(Outlook9Interface AppPtr) { return true; }
            public void Shutdown(Outlook9Interface AppPtr) { }
            public bool ProcessInboundInteraction(PELMEDEX.ThinClient.Interaction i, ContactEnginePopStatus s) { return true; }
            public bool ProcessOutboundInteraction(PELMEDEX.ThinClient.Interaction i, ContactEnginePopStatus s) { return true; }
            public void Configure(Form ParentForm) { }
            public bool ConfigurationIsInError(ref string ErrorMessage) { return false; }
        }

        [Fact]
        public void ContactPop_AnEngineRegistersThroughTheAdministration_AndIsListed()
        {
            int changes = 0;
            // Registering and then unregistering each raise ContactPopEngineListModified once, so
            // the count ends at two.
            OutlookRuntime.OCRuntime.ContactPopEnginesModifiedDelegate h = () => changes++;
            OutlookRuntime.OCRuntime.ContactPopEngineListModified += h;
            try
            {
                var admin = new OutlookRuntime.Administration();
                // Registration returns the info record the administration keeps, so the later
                // lookup returns the same instance.
                ContactPopEngineInfo info = admin.RegisterContactPopEngine("TestEngine", "Test engine", "1.0", new Engine(), false, null);
                Assert.Equal("Test engine", info.DisplayString);
                Assert.Same(info, admin.GetRegisteredContactPopEngineInfo("TestEngine"));
                Assert.True(admin.RegisteredContactPopEngines.ContainsKey("TestEngine"));
                // After unregistering, the lookup by name returns null.
                admin.UnregisterContactPopEngine("TestEngine");
                Assert.Null(admin.GetRegisteredContactPopEngineInfo("TestEngine"));
                Assert.Equal(2, changes);
            }
            finally { OutlookRuntime.OCRuntime.ContactPopEngineListModified -= h; }
        }

        [Fact]
        public void CreateContactFromScript_AContactElementBecomesANewOutlookContact()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Contact FullName=\"Zed Zee\" BusinessPhone=\"3175550199\" />");
            var helper = new OutlookRuntime.ContactHelper();
            // The new contact is expected at the end of ContactFolder.Items, one past the count
            // taken before.
            int before = OutlookRuntime.OCRuntime.ContactFolder.Items.Count;
            Assert.True(helper.CreateNewOutlookContact(doc));
            var made = (Outlook9.ContactItem)OutlookRuntime.OCRuntime.ContactFolder.Items.Item(before + 1);
            Assert.Equal("Zed Zee", made.FullName);
            // The ten BusinessPhone digits are stored with the area code in parentheses and a
            // hyphen.
            Assert.Equal("(317) 555-0199", made.BusinessTelephoneNumber);
            // Closing the inspector keeps an open window out of the Inspectors count that the
            // toolbar test checks.
            made.GetInspector.CloseWindow();
            Assert.False(helper.CreateNewOutlookContact("<Contact FullName=\"x\" />"));   // only an XML document is taken
        }

        [Fact]
        public void OptionsPages_BothPagesAreOffered_AndTheContactPageAppliesItsSetting()
        {
            var pages = new Outlook9.PropertyPages();
            // s_app_OptionsPagesAdd is a private handler; invoking it fills the PropertyPages
            // collection directly.
            typeof(OutlookRuntime.OCRuntime).GetMethod("s_app_OptionsPagesAdd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s_addIn, new object[] { pages });
            // Both pages are added, keyed in this order.
            Assert.Equal(new object[] { "MinevelOutlookClient.Config", "MinevelOutlookClient.ContactConfig" }, pages.Pages.Select(p => p.Key).ToArray());
            Assert.Equal("Contact Pop", pages.Pages[1].Value);

            using (var page = new OutlookRuntime.ContactConfigPage())
            {
                Assert.False(page.Dirty);
                bool before = OutlookRuntime.OCRuntime.RuntimeSettings.PopContactIncoming;
                // popContactIncoming is the page's private check box. Toggling it marks the page
                // dirty, and Apply writes the value to RuntimeSettings and clears Dirty.
                var box = (CheckBox)typeof(OutlookRuntime.ContactConfigPage).GetField("popContactIncoming", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                box.Checked = !before;
                Assert.True(page.Dirty);
                page.Apply();
                Assert.Equal(!before, OutlookRuntime.OCRuntime.RuntimeSettings.PopContactIncoming);
                Assert.False(page.Dirty);
                // Restores the original value, so the shared settings are unchanged for other
                // tests.
                box.Checked = before; page.Apply();
            }

            // with the connection down the page lists no engines; applying it keeps the stored engine list
            var engines = OutlookRuntime.OCRuntime.RuntimeSettings.EnabledContactPopEngineNames;
            // A known one-entry list is stored so the check below can tell whether Apply wrote
            // over it.
            OutlookRuntime.OCRuntime.RuntimeSettings.EnabledContactPopEngineNames = new System.Collections.Specialized.StringCollection { "Outlook" };
            try
            {
                // This relies on the login test having disconnected in its finally block.
                Assert.False(ConnManager.Up);
                using (var page = new OutlookRuntime.ContactConfigPage())
                {
                    Assert.False(page.Dirty);
                    page.Apply();
                }
                Assert.Equal(new[] { "Outlook" }, OutlookRuntime.OCRuntime.RuntimeSettings.EnabledContactPopEngineNames.Cast<string>().ToArray());
            }
            finally { OutlookRuntime.OCRuntime.RuntimeSettings.EnabledContactPopEngineNames = engines; }
        }

        [Fact]
        public void Memos_TheMemoIndicatorChangesOnlyOnAChange_AndTheUnsupportedVersionToastSaysWhy()
        {
            var seen = new System.Collections.Generic.List<bool>();
            OutlookRuntime.OCRuntime.ClientMemoStatusChangedDelegate h = b => seen.Add(b);
            OutlookRuntime.OCRuntime.ClientMemoStatusChanged += h;
            try
            {
                // Setting the same value twice raises the event only once, so three assignments
                // give two events, true then false.
                OutlookRuntime.OCRuntime.ClientMemoStatusIsModified = true;
                OutlookRuntime.OCRuntime.ClientMemoStatusIsModified = true;
                OutlookRuntime.OCRuntime.ClientMemoStatusIsModified = false;
                Assert.Equal(new[] { true, false }, seen.ToArray());
            }
            finally { OutlookRuntime.OCRuntime.ClientMemoStatusChanged -= h; }
            using (var toast = new OutlookRuntime.UnsupportedOutlookToast())
                Assert.Contains("not supported", toast.Message);
        }

        [Fact]
        public void Help_TheHelpFileBesideTheAddInIsFound()
        {
            // The help file is looked for next to the add-in assembly under HELP_FILE_NAME.
            string file = Path.Combine(Path.GetDirectoryName(typeof(OutlookRuntime.OCRuntime).Assembly.Location), OutlookRuntime.OCRuntime.HELP_FILE_NAME);
            Assert.Null(OutlookRuntime.OCRuntime.PrimeForm.HelpFile);              // none installed: ShowHelp says so
            // Any file at that path makes HelpFile return its full path; the file is deleted
            // afterwards so the null case still holds on later runs.
            File.WriteAllText(file, "help");
            try { Assert.Equal(Path.GetFullPath(file), OutlookRuntime.OCRuntime.PrimeForm.HelpFile); }
            finally { File.Delete(file); }
        }

        [Fact]
        public void Install_RegistrationIsAttempted_AndFailsWithoutCom()
        {
            var install = new OutlookIntegrations.InstallHelpers.Install();
            // Install names the add-in runtime's assembly as the one to register.
            Assert.Equal(typeof(OutlookRuntime.OCRuntime).Assembly.FullName, install.AssemblyName);
            // ProcessAssemblyRegistration is private on the AssemblyInstaller base class, so it is
            // looked up there and invoked on the Install instance.
            var m = typeof(OutlookIntegrations.InstallHelpers.AssemblyInstaller).GetMethod("ProcessAssemblyRegistration", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.False((bool)m.Invoke(install, new object[] { true }));   // RegistrationServices is reached; Mono has no COM registration
        }

        [Fact]
        public void AssemblyResolution_AReferencedAssemblyIsFoundByItsSimpleName()
        {
            // The requested version differs from the loaded assembly's; the handler resolves by
            // the simple name alone.
            var args = new ResolveEventArgs("PELMEDEX.Integrations.MSOutlook.Interfaces, Version=9.9.9.9");
            Assembly a = OutlookIntegrations.RemoteAssemblyResolver.ResolveAssemblyHandler(null, args);
            Assert.Equal("PELMEDEX.Integrations.MSOutlook.Interfaces", a.GetName().Name);
            // Also pins the exact text of the licence name constant.
            Assert.Equal("I3_LICENSE_AWL_INTERACTION_CLIENT_OUTLOOK_EDITION", OutlookIntegrations.Licenses.INTERACTION_CLIENT_OUTLOOK_EDITION);
        }
    }
}
