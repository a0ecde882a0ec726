/*
 * Drives the thin client's login UI through its real forms against StandInServer. It covers the
 * connect, reconnect, change-station, change-password and password-expiry dialogs, the credential
 * and station editors, and the connection and station status-strip items. UiTest gives each test a
 * locator with an event broker, a main window, a logged-on session and a timer that closes message
 * boxes and records their captions. Tests find controls by name, click them and pump messages
 * until ConnManager reaches the expected state. Tests that change the workstation, a password or
 * the data file set them back, because the connection and data file are shared by the whole
 * process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using PELMEDEX.IceLib.Connection.Extensions;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Login;
using PELMEDEX.ThinClient.Services;
using Xunit;

namespace PELMEDEX.Tests.LoginUi
{
    /// <summary>The desktop tests' locator plus the event broker that the tray icon asks for.</summary>
    class BrokerLocator : IServiceLocator
    {
        /// <summary>
        /// Static, so every locator instance hands out the same broker and subscriptions made in
        /// one test stay visible to later ones.
        /// </summary>
        static readonly EventBroker Broker = new EventBroker();
        readonly IServiceLocator _inner = new PELMEDEX.Tests.Desktop.Locator();
        public T GetInstance<T>() { return (T)GetService(typeof(T)); }
        public T GetInstance<T>(IDictionary a) { return GetInstance<T>(); }
        public T GetInstance<T>(string k) { return GetInstance<T>(); }
        public T GetInstance<T>(string k, IDictionary a) { return GetInstance<T>(); }
        /// <summary>
        /// Only IEventBroker is answered here; every other type comes from the desktop tests'
        /// locator, and the keyed and argument overloads ignore their extra parameters.
        /// </summary>
        public object GetService(Type t) { return t == typeof(IEventBroker) ? Broker : _inner.GetService(t); }
    }

    /// <summary>Logs alice on through ConnManager on a copy of the stand-in company; pumps messages while waiting; closes message boxes and keeps their captions.</summary>
    public abstract class UiTest : IDisposable
    {
        readonly IServiceLocator _before = ServiceLocator.Current;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread and only while messages are pumped, which
        /// Until does.
        /// </summary>
        readonly System.Windows.Forms.Timer _boxes = new System.Windows.Forms.Timer { Interval = 100 };
        protected readonly List<string> Boxes = new List<string>();

        static UiTest()
        {
            // The first class to run makes the copy; later ones find the variable set and share
            // it.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") != null) return;
            string copy = Path.Combine(Path.GetTempPath(), "pelmedex-login-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
            Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
        }

        protected UiTest()
        {
            ServiceLocator.Initialize(new BrokerLocator());
            // A main window is created only when none exists, because PrimeForm.Form is
            // process-wide.
            if (PrimeForm.Form == null) new PELMEDEX.Tests.Desktop.Prime();
            _boxes.Tick += delegate
            {
                // Forms whose type name contains "MessageBox" are closed and their captions kept
                // in Boxes; ToList keeps OpenForms from changing during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) { Boxes.Add(f.Text); f.Close(); }
            };
            _boxes.Start();
            Up();
        }

        /// <summary>
        /// Dispose stops the message-box timer and restores the locator but leaves the connection
        /// as it is.
        /// </summary>
        public virtual void Dispose() { _boxes.Dispose(); ServiceLocator.Initialize(_before); }

        protected static void Up()
        {
            // Reuses an existing connection; a test that disconnects relies on the next test's
            // constructor to log on again.
            if (ConnManager.Up) return;
            var doc = ConnManager.DocSettings;
            doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
            Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
        }

        protected static bool Until(Func<bool> done)
        {
            // At most 100 polls 50 ms apart, about five seconds, with messages pumped between
            // checks.
            for (int i = 0; i < 100 && !done(); i++) { Application.DoEvents(); Thread.Sleep(50); }
            return done();
        }

        /// <summary>
        /// Searches all descendants by control name and throws unless exactly one matches.
        /// </summary>
        protected static T Find<T>(Control c, string name) where T : Control { return (T)c.Controls.Find(name, true).Single(); }

        /// <summary>The item on a status strip with a handle, as the main window has it: connection callbacks from other threads are posted to the strip's thread, and disposing the strip unsubscribes the item.</summary>
        protected static StatusStrip OnStrip(ToolStripItem item)
        {
            var strip = new StatusStrip();
            strip.Items.Add(item);
            strip.Handle.ToString();
            return strip;
        }

        /// <summary>
        /// LastOrDefault picks the most recently opened form of T, or null when there is none.
        /// </summary>
        protected static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().LastOrDefault(); }

        protected static void EditData(Action<XElement> change)
        {
            string file = StandInServer.Instance.DataFile;
            // Load, edit and save are retried 100 ms apart while the file is busy; the twelfth
            // IOException (i = 11) is rethrown.
            for (int i = 0; ; i++)
                try { var doc = XDocument.Load(file); change(doc.Root); doc.Save(file); return; }
                catch (IOException) { if (i > 10) throw; Thread.Sleep(100); }
        }

        /// <summary>
        /// Throws unless exactly one User element carries the given id.
        /// </summary>
        protected static XElement User(XElement root, string id) { return root.Element("Users").Elements("User").Single(u => (string)u.Attribute("id") == id); }
    }

    [Collection("Trace")]
    public class LoginTests : UiTest
    {
        [Fact]
        public void ConnectDialogLogsOnOnlyWithTheRightPassword()
        {
            // Starts disconnected so that the dialog performs a real logon.
            ConnManager.Disconnect();
            ConnectDialog.CreateCommonInstance(true, null);
            var d = Open<ConnectDialog>();
            Find<TextBox>(d, "_textPassword").Text = "wrong";
            Find<Button>(d, "_btOk").PerformClick();
            // A wrong password must end the attempt with a down reason containing "not valid".
            Assert.True(Until(() => !ConnManager.ConnectionInProgress && ConnManager.DownStateReason.Contains("not valid")));
            Assert.False(ConnManager.Up);
            ConnectDialog.CreateCommonInstance(true, null);
            d = Open<ConnectDialog>();
            Find<TextBox>(d, "_textPassword").Text = "alice";
            Find<Button>(d, "_btOk").PerformClick();
            // DownStateReason is the assertion message if the logon does not come up in time.
            Assert.True(Until(() => ConnManager.Up), ConnManager.DownStateReason);
            Assert.Equal("alice", ConnManager.User);
        }

        [Fact]
        public void ReconnectDialogConnectsAgain()
        {
            ConnManager.Disconnect();
            ReconnectDialog.CreateCommonInstance();
            Find<Button>(Open<ReconnectDialog>(), "_btOk").PerformClick();
            Assert.True(Until(() => ConnManager.Up));
        }

        [Fact]
        public void ChangeStationMovesTheSessionToTheNewStation()
        {
            ChangeStationDialog.CreateCommonInstance();
            var d = Open<ChangeStationDialog>();
            Find<TextBox>(d, "_textWorkstation").Text = "Station2";
            Find<Button>(d, "_btOk").PerformClick();
            // Waits until the session's station settings mention Station2.
            Assert.True(Until(() => ConnManager.IceLibSession.GetStationSettings().ToString().Contains("Station2")));
            Assert.Equal("Station2", ConnManager.DocSettings.Workstation);
            // Puts the workstation back so later logons use Station1.
            ConnManager.DocSettings.Workstation = "Station1";
        }

        [Fact]
        public void ChangePasswordIsCheckedByTheServerAndKeptInItsDataFile()
        {
            // Marks the user in the server's data file as required to change the password.
            EditData(r => User(r, "alice").SetAttributeValue("mustChangePassword", "true"));
            Assert.Equal(ChangePasswordDialog.ChangePasswordType.MustChange, ChangePasswordDialog.IsChangePasswordRequired());
            ChangePasswordDialog.CreateCommonInstance(ChangePasswordDialog.ChangePasswordType.MustChange, false);
            var d = Open<ChangePasswordDialog>();
            Find<TextBox>(d, "txOldPasswd").Text = "bad";
            Find<TextBox>(d, "txNewPasswd").Text = Find<TextBox>(d, "txConfirmNewPasswd").Text = "alice22";
            Find<Button>(d, "btChangePasswd").PerformClick();
            // A wrong old password is refused with a "Password Not Changed" box, which the timer
            // closes and records.
            Assert.True(Until(() => Boxes.Contains("Password Not Changed")));
            Find<TextBox>(d, "txOldPasswd").Text = "alice";
            Find<Button>(d, "btChangePasswd").PerformClick();
            // The dialog disposing signals success; the new password is then read back from the
            // data file.
            Assert.True(Until(() => d.IsDisposed));
            Assert.Equal("alice22", (string)User(XDocument.Load(StandInServer.Instance.DataFile).Root, "alice").Attribute("password"));
            Assert.Equal(ChangePasswordDialog.ChangePasswordType.NoChange, ChangePasswordDialog.IsChangePasswordRequired());
            // The old password must no longer log on.
            Assert.Throws<PELMEDEX.IceLib.IceLibException>(() => StandInServer.Instance.Logon("alice", "alice"));
            // Sets the password back so that other tests can log on with the original one.
            ServerPasswords.Instance.SetPassword("alice", "alice22", "alice");
        }

        [Fact]
        public void PasswordCloseToExpiryPromptsForAChange()
        {
            // Passwords expire after 90 days with a 14-day warning period; one set 80 days ago is
            // 10 days from expiry, inside that period, which the dialog's message must show.
            EditData(r => { r.Add(new XElement("PasswordPolicy", new XAttribute("maximumAge", "90"), new XAttribute("nagPeriod", "14")));
                User(r, "alice").SetAttributeValue("passwordSet", DateTime.Today.AddDays(-80).ToString("yyyy-MM-dd")); });
            try
            {
                Assert.True(PasswordExpiredDialog.CheckPasswordExpiredEnteredNagPeriod(new Security(ConnManager.IceLibSession), true, PrimeForm.Form));
                var d = Open<PasswordExpiredDialog>();
                Assert.Contains("10 days", Find<Label>(d, "_lbMesssage").Text);
                // Answering yes must open the change-password dialog, which is then closed.
                Find<Button>(d, "_btYes").PerformClick();
                Assert.NotNull(Open<ChangePasswordDialog>());
                Open<ChangePasswordDialog>().Close();
            }
            finally { EditData(r => { r.Elements("PasswordPolicy").Remove(); User(r, "alice").SetAttributeValue("passwordSet", null); }); }
        }

        [Fact]
        public void CredentialsEditorIsValidOnlyWithUserPasswordAndANumericPort()
        {
            var c = new Connection();
            // Values are set as one batch between BeginSetValues and EndSetValues.
            c.BeginSetValues(); c.Username = "alice"; c.Password = "alice"; c.Host = "localhost"; c.Workstation = "Station1"; c.EndSetValues();
            Find<TextBox>(c, "_textPassword").Text = "x";
            Assert.True(c.ValidSettings);
            // A non-numeric port after the host makes the settings invalid.
            Find<TextBox>(c, "_text").Text = "localhost:abc";
            Assert.False(c.ValidSettings);
            Find<TextBox>(c, "_text").Text = "localhost:3952";
            Find<CheckBox>(c, "_chkUseWindowsLogin").Checked = true;
            // Choosing Windows login clears the password, and the settings stay valid without one.
            Assert.Equal("", c.Password);
            Assert.True(c.ValidSettings);
            c.Port = 4000;                                                  // a port other than the default is kept and shown
            Assert.Equal(4000, c.Port);
            Assert.Equal("localhost:4000", Find<TextBox>(c, "_text").Text);
        }

        [Fact]
        public void StationEditorDerivesTheStationTypeFromItsValues()
        {
            var s = new StationSettings();
            s.BeginSetValues(); s.RemoteStation = true; s.PhoneNumber = "5551234"; s.Workstation = ""; s.EndSetValues();
            Assert.Equal(3, Find<ComboBox>(s, "_cbStationType").SelectedIndex); // remote number, no workstation
            // Setting a workstation overrides the remote flag: the number is cleared and
            // RemoteStation reads false even though true was set.
            s.BeginSetValues(); s.RemoteStation = true; s.Workstation = "localhost"; s.EndSetValues();
            Assert.Equal("localhost", s.Workstation);
            Assert.Equal("", s.PhoneNumber);
            Assert.False(s.RemoteStation);
        }

        [Fact]
        public void ConnectionIndicatorShowsTheServerAndOpensTheConnectDialogWhenDown()
        {
            // While connected the item shows the host; after Disconnect it must start with "Not
            // connected", and a click then opens the connect dialog.
            using (var strip = OnStrip(new ConnectionStripItem()))
            {
                var item = strip.Items[0];
                Assert.True(Until(() => item.Text == "localhost"));
                ConnManager.Disconnect();
                Assert.True(Until(() => item.Text.StartsWith("Not connected")));
                item.PerformClick();
                Assert.NotNull(Open<ConnectDialog>());
                Open<ConnectDialog>().Close();
            }
        }

        [Fact]
        public void StationIndicatorShowsTheStationAndOpensChangeStation()
        {
            // The item shows the current workstation name, and a click opens the change-station
            // dialog.
            using (var strip = OnStrip(new StationStripItem()))
            {
                var item = strip.Items[0];
                Assert.True(Until(() => item.Text == ConnManager.DocSettings.Workstation));
                item.PerformClick();
                Assert.NotNull(Open<ChangeStationDialog>());
                Open<ChangeStationDialog>().Close();
            }
        }
    }
}
