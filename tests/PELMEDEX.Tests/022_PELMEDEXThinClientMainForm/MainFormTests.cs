/*
 * Drives the desktop client's main program and main window in-process against the local server.
 * Start runs MainApp.Startup on its own STA thread while the test thread pumps messages and closes
 * each newly shown form that the callback picks, so startup paths can run through to their exit
 * code: install only, missing settings file, forced password change, refused logon and a second
 * instance. Settings writes a throwaway settings file for Start to be given. The other tests build
 * single pieces directly: main window, plug-in menu, dock area, status-bar items, hibernation and
 * problem report. Tests that edit the server's data put it back in a finally block, so later tests
 * in the shared Trace collection see the usual data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Tests.LoginUi;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.MainForm;
using Xunit;

namespace PELMEDEX.Tests.MainForm
{
    /// <summary>The test locator, plus QueueNameService (the client's Ninject kernel self-binds it).</summary>
    class QueueNames : PELMEDEX.ThinClient.IServiceLocator
    {
        /// <summary>
        /// Every type except QueueNameService is resolved through this wrapped BrokerLocator.
        /// </summary>
        readonly PELMEDEX.ThinClient.IServiceLocator _inner = new BrokerLocator();
        public T GetInstance<T>() { return (T)GetService(typeof(T)); }
        /// <summary>
        /// The key and argument overloads ignore both and fall back to the plain type lookup, so a
        /// keyed lookup returns the same as an unkeyed one.
        /// </summary>
        public T GetInstance<T>(System.Collections.IDictionary a) { return GetInstance<T>(); }
        public T GetInstance<T>(string k) { return GetInstance<T>(); }
        public T GetInstance<T>(string k, System.Collections.IDictionary a) { return GetInstance<T>(); }
        /// <summary>
        /// A new QueueNameService is made on each request, so no instance is shared between
        /// lookups.
        /// </summary>
        public object GetService(Type t) { return t == typeof(PELMEDEX.ThinClient.Interactions.QueueNameService) ? new PELMEDEX.ThinClient.Interactions.QueueNameService() : _inner.GetService(t); }
    }

    /// <summary>A plug-in whose identity names a main-menu handler (the server's plug-in list names it).</summary>
    public class MenuPlugInIdentity : PELMEDEX.ThinClient.Plugins.APluginIdentity
    {
        /// <summary>
        /// Matches the key-name that the plug-in menu test writes into the server's plug-in list.
        /// </summary>
        public override string GetKeyName() { return "MenuTestPlugin"; }
        public override string GetDescription() { return "Menu test"; }
        public override string GetLongDescription() { return "Adds a main menu"; }
        /// <summary>
        /// Only a request for AMainMenuHandler is answered, with MenuHandler; every other type gets
        /// null.
        /// </summary>
        public override Type GetImplementedType(Type t) { return t == typeof(AMainMenuHandler) ? typeof(MenuHandler) : null; }
        public override bool ShouldBeRequired() { return true; }
        public override System.Collections.ObjectModel.ReadOnlyCollection<string> GetLicenses() { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[0]); }
    }

    public class MenuHandler : AMainMenuHandler
    {
        /// <summary>
        /// Returns the top-level &amp;Reports item plus a null entry; the plug-in test looks for
        /// &amp;Reports and then for the Daily child that AddSubMenuItems adds.
        /// </summary>
        public override ToolStripMenuItem[] AddMainMenuItems() { return new[] { new ToolStripMenuItem("&Reports"), null }; }
        public override void AddSubMenuItems(ToolStripMenuItem top) { top.DropDownItems.Add("Daily"); }
        public override void Update() { }
    }

    [Collection("Trace")]
    public class MainFormTests : UiTest
    {
        /// <summary>
        /// All types of the client's main-form assembly, read once, so that New can build internal
        /// types such as OtherInstance or VoicemailStripItem by their simple name.
        /// </summary>
        static readonly Type[] Internal = typeof(MainApp).Assembly.GetTypes();
        /// <summary>
        /// Single throws if no type, or more than one, has that name; the true argument lets a
        /// non-public constructor be used.
        /// </summary>
        static object New(string type) { return Activator.CreateInstance(Internal.Single(t => t.Name == type), true); }

        /// <summary>Runs MainApp.Startup on an STA thread (as the launcher does); close(form) answers the dialogs it shows.</summary>
        int Start(Func<Form, bool> close, params string[] args)
        {
            // Startup may replace the connection settings, so they are saved here and put back
            // once it returns.
            DocSettings before = ConnManager.DocSettings;
            PELMEDEX.Client.Common.UI.SplashScreen.Kill(); // a main window built by an earlier test left its splash on this thread
            int rc = -1;
            var t = new Thread(() => rc = new MainApp().Startup(null, args, new string[0]));
            // Windows Forms needs a single-threaded apartment for the dialogs that Startup shows.
            t.SetApartmentState(ApartmentState.STA);
            var seen = new System.Collections.Generic.HashSet<Form>(Application.OpenForms.Cast<Form>()); // the test's own forms stay
            t.Start();
            // Joins in 50 ms steps; after each round of pumping, the iterator checks the 90 s
            // deadline and fails with the type names and titles of every form seen if Startup has
            // not returned.
            for (DateTime end = DateTime.Now.AddSeconds(90); !t.Join(50); Assert.True(DateTime.Now < end, "Startup did not return: " + string.Join(", ", seen.Select(f => f.GetType().Name + " '" + f.Text + "'"))))
            {
                Application.DoEvents(); // calls that Startup marshals onto this thread's prime form
                // A copy of OpenForms is walked because closing forms changes the collection. Each
                // form is offered to the callback at most once, through seen.Add, and only after
                // its handle exists. The close is posted with BeginInvoke so that it runs on the
                // form's own thread.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.IsHandleCreated && seen.Add(f) && close(f)) try { f.BeginInvoke(new Action(f.Close)); } catch (InvalidOperationException) { } // closed meanwhile
            }
            ConnManager.DocSettings = before;
            Up();
            return rc;
        }

        /// <summary>
        /// Writes a settings file for alice on localhost, with the given password saved and no
        /// splash screen, to a unique temp path and returns that path; the write must report
        /// success.
        /// </summary>
        static string Settings(string password)
        {
            var ds = new DocSettings { WindowsLoginAuthentication = false, Host = "localhost", Username = "alice", SavePassword = true, Password = password, Workstation = "Station1", ShowSplashScreen = false };
            string file = Path.Combine(Path.GetTempPath(), "pmx-" + Guid.NewGuid().ToString("N") + ".i3client");
            Assert.True(ds.WriteFile(file, true));
            return file;
        }

        [Fact]
        public void InstallOnlyStartRegistersTheSettingsFileTypeAndExits()
        {
            // The callback declines every form; with -install, Startup still returns 1.
            Assert.Equal(1, Start(f => false, "-install"));
            Assert.Equal("InteractionClient.Settings", Registry.ClassesRoot.OpenSubKey(".i3client").GetValue(""));
            Assert.Contains("-edit", (string)Registry.ClassesRoot.OpenSubKey(@"InteractionClient.Settings\shell\edit\command").GetValue(""));
            // the program's path is quoted, so a path with spaces can't start another program
            Assert.StartsWith("\"" + Application.ExecutablePath + "\" ", (string)Registry.ClassesRoot.OpenSubKey(@"InteractionClient.Settings\shell\open\command").GetValue(""));
        }

        [Fact]
        public void MissingSettingsFileOpensTheEditorAndCancelExits()
        {
            string shown = null;
            // The settings path does not exist. Because shown is overwritten on each form, it
            // holds the last form closed, which must be the settings editor.
            Assert.Equal(1, Start(f => { shown = f.GetType().Name; return true; }, Path.Combine(Path.GetTempPath(), "none-" + Guid.NewGuid().ToString("N") + ".i3client")));
            Assert.Equal("DocEditor", shown);
        }

        [Fact]
        public void PasswordThatMustChangeAsksAtStartAndCancelExits()
        {
            // Marks alice so that the server demands a new password at logon; the finally block
            // removes the attribute again.
            EditData(r => User(r, "alice").SetAttributeValue("mustChangePassword", "true"));
            try
            {
                string shown = null;
                // shown keeps only the first form seen, so the password dialog must come before
                // any other form.
                Assert.Equal(1, Start(f => { shown = shown ?? f.GetType().Name; return true; }, Settings("alice")));
                Assert.Equal("ChangePasswordDialog", shown);
            }
            finally { EditData(r => User(r, "alice").SetAttributeValue("mustChangePassword", null)); }
        }

        [Fact] // job 3: a refused logon shows the connect-failed dialog; Retry opens the settings editor again
        public void RefusedConnectOffersRetryWhichOpensTheEditorAgain()
        {
            var shown = new System.Collections.Generic.List<string>();
            ConnManager.Disconnect(); // else the session is still up and any password "logs in"
            Assert.Equal(1, Start(f =>
            {
                shown.Add(f.GetType().Name);
                // Retry on the connect-failed dialog leads Startup back to the settings editor;
                // closing the editor like any other form then ends startup with 1.
                if (f.GetType().Name == "ConnectFailedDialog") f.DialogResult = DialogResult.Retry;
                return true;
            }, Settings("wrong")));
            // Exactly these two forms, in this order: closing the editor brings no further
            // connect-failed dialog.
            Assert.Equal(new[] { "ConnectFailedDialog", "DocEditor" }, shown);
        }

        [Fact] // job 6: the first instance holds the single-instance lock; a second start asks it over remoting and
                // hands it its file only if it answers, else carries on alone (InstanceRunning)
        public void SecondStartThatCannotReachTheFirstInstanceCarriesOnAlone()
        {
            string got = null;
            var shown = new System.Collections.Generic.List<string>();
            myRemoteObject.MessageFromOtherAppEventHandler h = (s, e) => got = e.FileName;
            myRemoteObject.MessageFromOtherApp += h;
            using (var first = (IDisposable)New("OtherInstance"))
            {
                // From here on this object plays the first instance and watches for later starts.
                first.GetType().GetMethod("WatchForOtherInstances").Invoke(first, null);
                // The second start gets a settings path that does not exist, plus a file argument
                // that a reachable first instance would receive through MessageFromOtherApp.
                Assert.Equal(1, Start(f => { shown.Add(f.GetType().Name); return true; },
                    Path.Combine(Path.GetTempPath(), "none-" + Guid.NewGuid().ToString("N") + ".i3client"), "report.csv"));
            }
            myRemoteObject.MessageFromOtherApp -= h;
            // Mono's TCP channel is not securable, so CreateObject's RegisterChannel(channel, true) throws and the
            // first instance counts as unreachable: this start carries on to the settings editor and hands nothing over.
            Assert.Contains("DocEditor", shown);
            Assert.Null(got);
        }

        [Fact] // job 15: a plug-in on the server's plug-in list whose identity names an AMainMenuHandler adds its menu
        public void PlugInMainMenuHandlerAddsItsMenuToTheMainWindow()
        {
            // Picks out this test's plug-in entry; it is used both to wait for the entry and to
            // remove it afterwards.
            Func<XElement, bool> ours = p => (string)p.Attribute("key-name") == "MenuTestPlugin";
            EditData(r => r.Element("Plugins").Add(new XElement("plugin", new XAttribute("key-name", "MenuTestPlugin"),
                new XAttribute("assembly-dll", Path.GetFileName(typeof(MenuPlugInIdentity).Assembly.Location)),
                new XAttribute("identity-type", typeof(MenuPlugInIdentity).FullName), new XAttribute("required", "true"))));
            try
            {
                // Waits, under the server's lock, until the server's data holds the new entry,
                // before the client reloads its plug-in list.
                Assert.True(Until(() => { lock (StandInServer.Instance.SyncRoot) return StandInServer.Instance.Data.Plugins.Any(ours); }));
                PELMEDEX.ThinClient.Plugins.PluginPermissions.Instance(new PELMEDEX.ThinClient.Plugins.PluginSocket()).NewConn(); // a new connection reloads the list
                using (var form = new PELMEDEX.ThinClient.MainForm.MainForm(null))
                {
                    form.Show(); // OnLoad: client core, plug-ins, then the main-menu hook
                    var strip = form.Controls.OfType<MenuStrip>().Single();
                    // The menu may be added after Show returns, so the test waits for &Reports
                    // before checking its first child.
                    Assert.True(Until(() => strip.Items.OfType<ToolStripMenuItem>().Any(i => i.Text == "&Reports")));
                    Assert.Equal("Daily", strip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Reports").DropDownItems[0].Text);
                }
            }
            finally { EditData(r => r.Element("Plugins").Elements("plugin").Where(ours).Remove()); Up(); }
        }

        [Fact]
        public void MainWindowHasItsMenusAndNoProcessesMenuWithoutTheLicence()
        {
            using (var form = new PELMEDEX.ThinClient.MainForm.MainForm(null))
            {
                // Only NewConn is called here; the window is never shown before its menu strip is
                // read.
                form.NewConn();
                var menus = form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text).ToList();
                Assert.Contains("&File", menus);
                // alice's connection lacks the IPA licence, as checked below, so no top-level menu
                // text may contain Process.
                Assert.DoesNotContain(menus, m => m.Contains("Process"));
                Assert.False(ConnManager.IsLicensedForIPA);
            }
        }

        [Fact]
        public void ClientCoreBuildsTheClientServicesAndLetsThemGo()
        {
            // Creating the core is what makes PageManager.Instance non-null; the core is disposed
            // afterwards.
            var core = new ClientCore(PELMEDEX.ThinClient.ServiceLocator.Current, false);
            Assert.NotNull(PageManager.Instance);
            core.Dispose();
        }

        [Fact]
        public void MyInteractionsFactoryBuildsTheMyInteractionsPage()
        {
            // Replaces the current locator so that QueueNameService can be resolved while the My
            // Interactions page is built; this test does not put the old locator back.
            PELMEDEX.ThinClient.ServiceLocator.Initialize(new QueueNames());
            var factory = new MyInteractionsFactory();
            // The factory answers only its own page description; a dial-pad description gives
            // null.
            Assert.Null(factory.Create(PageDescription.CreateDialPadPageDescription()));
            DockPage page = factory.Create(PageDescription.CreateMyInteractionsPageDescription());
            Assert.False(string.IsNullOrEmpty(page.Text));
            page.Dispose();
        }

        [Fact]
        public void DockAreaLaysOutWithTheClientDockLayout()
        {
            var area = new DotNetClientDockArea();
            // GetNewCoreDockLayout is non-public, so it is called through reflection; the dock
            // area must return a DotNetClientDockLayout.
            Assert.IsType<DotNetClientDockLayout>(area.GetType().GetMethod("GetNewCoreDockLayout", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(area, null));
            Assert.False(area.SetFocusToMakeCall()); // no make-call zone until the layout holds one
        }

        [Fact]
        public void StatusStripShowsTheVoicemailLightAndTheServersMemo()
        {
            var form = new Form();
            var strip = new StatusStrip { Parent = form };
            // Both status items are internal types, built by name with New.
            var vm = (ToolStripItem)New("VoicemailStripItem");
            var memo = (ToolStripItem)New("MemoStripItem");
            strip.Items.Add(vm); strip.Items.Add(memo);
            form.Show();   // the memo item shows memos only once it has been painted
            ((IConnManagerCallback)vm).NewConn(); ((IConnManagerCallback)memo).NewConn(); // the main window builds them before the connection
            Assert.True(Until(() => vm.Enabled), "light"); // alice has an unplayed voicemail
            StandInServer.Instance.PostMemo(new ServerMemo { Name = "drill", Text = "Fire drill at 3 pm." });
            // Until is tried twice so that the wait can cover the memo item's refresh period.
            Assert.True(Until(() => memo.Text == "Fire drill at 3 pm.") || Until(() => memo.Text == "Fire drill at 3 pm."), "memo"); // shown on the 5 s refresh
            // The memo is deleted so that later tests do not see it.
            StandInServer.Instance.DeleteMemo("drill");
            form.Dispose();
        }

        [Fact]
        public void IdleHibernationFiresAfterTheServersTimeout()
        {
            // Sets the suspend delay to 1 and turns suspension on in the server's parameters; the
            // finally block restores 30 and false.
            EditData(r => { foreach (var p in r.Element("Parameters").Elements()) if ((string)p.Attribute("name") == "ClientPageSuspendDelay") p.SetAttributeValue("value", "1"); else if ((string)p.Attribute("name") == "ClientPageSuspendEnabled") p.SetAttributeValue("value", "true"); });
            try
            {
                // Waits until the connection reports the new delay, so that the service built
                // below reads 1 and not the old value.
                Assert.True(Until(() => { string v; return ConnManager.ServerParameters.GetServerParameter("ClientPageSuspendDelay", out v) && v == "1"; }));
                int fired = 0;
                var service = new HibernationService(null);
                service.Hibernate += delegate { fired++; };
                // With a delay of 1, Hibernate must fire exactly once within Until's wait.
                Assert.True(Until(() => fired == 1));
                // a delay of 0 is not usable by the timer: the service falls back to its default instead of failing
                EditData(r => r.Element("Parameters").Elements().Single(p => (string)p.Attribute("name") == "ClientPageSuspendDelay").SetAttributeValue("value", "0"));
                Assert.True(Until(() => { string v; return ConnManager.ServerParameters.GetServerParameter("ClientPageSuspendDelay", out v) && v == "0"; }));
                new HibernationService(null).Hibernate += delegate { fired++; };
                // The sleep is longer than the wait that let the first service fire; fired staying
                // at 1 shows that the service with delay 0 has not fired in that time.
                Thread.Sleep(1500);
                Assert.Equal(1, fired);
            }
            finally { EditData(r => { foreach (var p in r.Element("Parameters").Elements()) if ((string)p.Attribute("name") == "ClientPageSuspendDelay") p.SetAttributeValue("value", "30"); else if ((string)p.Attribute("name") == "ClientPageSuspendEnabled") p.SetAttributeValue("value", "false"); }); }
        }

        [Fact]
        public void ProblemReportIsZippedIntoTheServersPersonalStorage()
        {
            if (PrimeForm.Form == null) new PrimeForm();   // the screenshot topic captures the main window
            var report = new ProblemReport() { Summary = "Crash", Description = "It fell over" };   // the reporter form's topics, e-mail among them (no mail client here)
            bool done = false;
            report.SubmitCompleted += delegate { done = true; };
            // IntializeReport gathers the report's topics before SubmitAsync sends them;
            // SubmitCompleted sets done.
            report.IntializeReport();
            report.SubmitAsync();
            Assert.True(Until(() => done));
            // The zipped report lands in the server's PersonalStorage folder beside its data file,
            // with a name that starts with the user name alice.
            string folder = Path.Combine(Path.GetDirectoryName(StandInServer.Instance.DataFile), "ServerFiles", "PersonalStorage");
            Assert.Contains(Directory.GetFiles(folder), f => Path.GetFileName(f).StartsWith("ProblemReport_alice_"));
        }
    }
}
