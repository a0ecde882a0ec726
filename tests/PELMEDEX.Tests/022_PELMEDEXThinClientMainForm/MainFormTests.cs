using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Tests.LoginUi;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.MainForm;
using Xunit;

namespace PELMEDEX.Tests.MainForm
{
    class NoteTopic : IProblemTopic
    {
        public void Initialize() { }
        public string ConstructTopic(Incident incident)
        {
            string f = Path.Combine(Path.GetTempPath(), "pmx-note-" + incident.Number + ".txt");
            File.WriteAllText(f, incident.Summary + ": " + incident.Description);
            return f;
        }
    }

    /// <summary>The test locator, plus QueueNameService (the client's Ninject kernel self-binds it).</summary>
    class QueueNames : PELMEDEX.ThinClient.IServiceLocator
    {
        readonly PELMEDEX.ThinClient.IServiceLocator _inner = new BrokerLocator();
        public T GetInstance<T>() { return (T)GetService(typeof(T)); }
        public T GetInstance<T>(System.Collections.IDictionary a) { return GetInstance<T>(); }
        public T GetInstance<T>(string k) { return GetInstance<T>(); }
        public T GetInstance<T>(string k, System.Collections.IDictionary a) { return GetInstance<T>(); }
        public object GetService(Type t) { return t == typeof(PELMEDEX.ThinClient.Interactions.QueueNameService) ? new PELMEDEX.ThinClient.Interactions.QueueNameService() : _inner.GetService(t); }
    }

    [Collection("Trace")]
    public class MainFormTests : UiTest
    {
        static readonly Type[] Internal = typeof(MainApp).Assembly.GetTypes();
        static object New(string type) { return Activator.CreateInstance(Internal.Single(t => t.Name == type), true); }

        /// <summary>Runs MainApp.Startup on an STA thread (as the launcher does); close(form) answers the dialogs it shows.</summary>
        int Start(Func<Form, bool> close, params string[] args)
        {
            DocSettings before = ConnManager.DocSettings;
            int rc = -1;
            var t = new Thread(() => rc = new MainApp().Startup(null, args, new string[0]));
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            for (DateTime end = DateTime.Now.AddSeconds(90); !t.Join(100); Assert.True(DateTime.Now < end, "Startup did not return"))
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.IsHandleCreated && close(f)) f.BeginInvoke(new Action(f.Close));
            ConnManager.DocSettings = before;
            Up();
            return rc;
        }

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
            Assert.Equal(1, Start(f => false, "-install"));
            Assert.Equal("InteractionClient.Settings", Registry.ClassesRoot.OpenSubKey(".i3client").GetValue(""));
            Assert.Contains("-edit", (string)Registry.ClassesRoot.OpenSubKey(@"InteractionClient.Settings\shell\edit\command").GetValue(""));
        }

        [Fact]
        public void MissingSettingsFileOpensTheEditorAndCancelExits()
        {
            string shown = null;
            Assert.Equal(1, Start(f => { shown = f.GetType().Name; return true; }, Path.Combine(Path.GetTempPath(), "none-" + Guid.NewGuid().ToString("N") + ".i3client")));
            Assert.Equal("DocEditor", shown);
        }

        [Fact]
        public void PasswordThatMustChangeAsksAtStartAndCancelExits()
        {
            EditData(r => User(r, "alice").SetAttributeValue("mustChangePassword", "true"));
            try
            {
                string shown = null;
                Assert.Equal(1, Start(f => { shown = shown ?? f.GetType().Name; return true; }, Settings("alice")));
                Assert.Equal("ChangePasswordDialog", shown);
            }
            finally { EditData(r => User(r, "alice").SetAttributeValue("mustChangePassword", null)); }
        }

        [Fact]
        public void MainWindowHasItsMenusAndNoProcessesMenuWithoutTheLicence()
        {
            using (var form = new PELMEDEX.ThinClient.MainForm.MainForm(null))
            {
                form.NewConn();
                var menus = form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text).ToList();
                Assert.Contains("&File", menus);
                Assert.DoesNotContain(menus, m => m.Contains("Process"));
                Assert.False(ConnManager.IsLicensedForIPA);
            }
        }

        [Fact]
        public void ClientCoreBuildsTheClientServicesAndLetsThemGo()
        {
            var core = new ClientCore(PELMEDEX.ThinClient.ServiceLocator.Current, false);
            Assert.NotNull(PageManager.Instance);
            core.Dispose();
        }

        [Fact]
        public void MyInteractionsFactoryBuildsTheMyInteractionsPage()
        {
            PELMEDEX.ThinClient.ServiceLocator.Initialize(new QueueNames());
            var factory = new MyInteractionsFactory();
            Assert.Null(factory.Create(PageDescription.CreateDialPadPageDescription()));
            DockPage page = factory.Create(PageDescription.CreateMyInteractionsPageDescription());
            Assert.False(string.IsNullOrEmpty(page.Text));
            page.Dispose();
        }

        [Fact]
        public void DockAreaLaysOutWithTheClientDockLayout()
        {
            var area = new DotNetClientDockArea();
            Assert.IsType<DotNetClientDockLayout>(area.GetType().GetMethod("GetNewCoreDockLayout", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(area, null));
            Assert.False(area.SetFocusToMakeCall()); // no make-call zone until the layout holds one
        }

        [Fact]
        public void StatusStripShowsTheVoicemailLightAndTheServersMemo()
        {
            var form = new Form();
            var strip = new StatusStrip { Parent = form };
            var vm = (ToolStripItem)New("VoicemailStripItem");
            var memo = (ToolStripItem)New("MemoStripItem");
            strip.Items.Add(vm); strip.Items.Add(memo);
            form.Show();   // the memo item shows memos only once it has been painted
            ((IConnManagerCallback)vm).NewConn(); ((IConnManagerCallback)memo).NewConn(); // the main window builds them before the connection
            Assert.True(Until(() => vm.Enabled), "light"); // alice has an unplayed voicemail
            StandInServer.Instance.PostMemo(new ServerMemo { Name = "drill", Text = "Fire drill at 3 pm." });
            Assert.True(Until(() => memo.Text == "Fire drill at 3 pm.") || Until(() => memo.Text == "Fire drill at 3 pm."), "memo"); // shown on the 5 s refresh
            StandInServer.Instance.DeleteMemo("drill");
            form.Dispose();
        }

        [Fact]
        public void IdleHibernationFiresAfterTheServersTimeout()
        {
            EditData(r => { foreach (var p in r.Element("Parameters").Elements()) if ((string)p.Attribute("name") == "ClientPageSuspendDelay") p.SetAttributeValue("value", "1"); });
            try
            {
                Assert.True(Until(() => { string v; return ConnManager.ServerParameters.GetServerParameter("ClientPageSuspendDelay", out v) && v == "1"; }));
                int fired = 0;
                var service = new HibernationService(null);
                service.Hibernate += delegate { fired++; };
                Assert.True(Until(() => fired == 1));
            }
            finally { EditData(r => { foreach (var p in r.Element("Parameters").Elements()) if ((string)p.Attribute("name") == "ClientPageSuspendDelay") p.SetAttributeValue("value", "30"); }); }
        }

        [Fact]
        public void ProblemReportIsZippedIntoTheServersPersonalStorage()
        {
            var report = new ProblemReport(new NoteTopic()) { Summary = "Crash", Description = "It fell over" };
            bool done = false;
            report.SubmitCompleted += delegate { done = true; };
            report.IntializeReport();
            report.SubmitAsync();
            Assert.True(Until(() => done));
            string folder = Path.Combine(Path.GetDirectoryName(StandInServer.Instance.DataFile), "ServerFiles", "PersonalStorage");
            Assert.Contains(Directory.GetFiles(folder), f => Path.GetFileName(f).StartsWith("ProblemReport_alice_"));
        }
    }
}
