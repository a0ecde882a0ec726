/*
 * Exercises the thin client's alerting against StandInServer with a real logged-on session. It
 * covers toasts for calls, work items, parked calls, server memos, camping and add-in
 * notifications, along with their placement and actions. The constructor installs the desktop
 * locator, creates the main window and the toaster, logs on if needed, waits for the monitored
 * queue data and enables desktop alerts. Dispose closes every other form and restores the previous
 * locator. Forms live on the test thread, so Until pumps messages while it polls, and the static
 * constructor points PELMEDEX_SERVER_DATA at a private copy of ServerData.xml unless a path is
 * already set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ninject.Core;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Server;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.Desktop;
using Xunit;

namespace PELMEDEX.Tests.Alerting
{
    /// <summary>The client's main window; records what the client was asked to pop.</summary>
    class Prime : PrimeForm { public List<Interaction> Popped = new List<Interaction>(); public override void Exit() { } public override void Pop(Interaction i) { Popped.Add(i); } public void Release() { DestroyHandle(); } }

    /// <summary>Runs 019 as the main client does: alice logged on, her queue monitored, the toaster up; the UI thread is the test thread (pumped while waiting).</summary>
    [Collection("Trace")]
    public class AlertingTests : IDisposable
    {
        /// <summary>
        /// Saved so that Dispose can restore whatever locator was active before this test.
        /// </summary>
        readonly IServiceLocator _before = ServiceLocator.Current;
        readonly Prime _form;

        public AlertingTests()
        {
            ServiceLocator.Initialize(new Desktop.Locator()); // 027's: the one IceLib session of ConnManager
            _form = new Prime();
            // Reading Handle forces the window handle to be created on this thread.
            _form.Handle.ToString();
            // Touching Toaster.Instance creates the toaster now, on the test thread, before any
            // alert arrives.
            Toaster.Instance.ToString();
            // The connection is shared across tests; logon happens only when none is up, so later
            // tests reuse it.
            if (!ConnManager.Up)
            {
                var doc = ConnManager.DocSettings;
                doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
                // Connect returns an empty string on success; anything else fails the assertion
                // with that text.
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
            MonitoredQueuesEvents.Instance.ToString();
            // Until allows at most 200 polls of 25 ms, about five seconds, for MyInteractions to
            // appear before desktop alerts are turned on for it.
            Assert.True(Until(() => MonitoredQueuesData.Instance.MyInteractions != null));
            MonitoredQueuesData.Instance.MyInteractions.DisplayDesktopAlerts = true;
        }

        public void Dispose()
        {
            // ToList copies the open forms first, because closing a form changes
            // Application.OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _form).ToList()) f.Close();
            _form.Release(); // PrimeForm.Form stays, without a handle bound to this thread (later tests marshal to it)
            ServiceLocator.Initialize(_before);
        }

        static AlertingTests()
        {
            // The copy has a unique temp name, so tests never edit the ServerData.xml beside the
            // StandInServer assembly; the variable is process-wide, so later test classes see it
            // set and share the same copy.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-alerting-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
        }

        /// <summary>
        /// Polls at most 200 times with 25 ms sleeps, pumping messages each time, and returns the
        /// final check, so false means the condition did not hold after about five seconds.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        static T Open<T>(Func<T, bool> which = null) where T : Form
        {
            T found = null;
            // The form is returned as soon as one of type T satisfies which (any T when which is
            // null), or null once the wait runs out.
            Until(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => which == null || which(f))) != null);
            return found;
        }
        /// <summary>
        /// Matches forms by type name, so toast classes can be found without referencing their
        /// type; text, when given, must appear in the form's text or in any descendant's text.
        /// </summary>
        static Form OpenNamed(string type, string text = null) { Form f = null; Until(() => (f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == type && (text == null || Texts(x).Contains(text)))) != null); return f; }
        /// <summary>
        /// Joins a control's Text with its descendants' texts, depth first, with "|" separators,
        /// for substring checks.
        /// </summary>
        static string Texts(Control c) { return c.Text + "|" + string.Concat(c.Controls.Cast<Control>().Select(Texts)); }
        static ServerInteraction Call(string from, params string[] attrs)
        {
            var a = new Dictionary<string, string> { { "Eic_RemoteName", from }, { "Eic_RemoteTn", "+1 317 555 0101" } };
            // attrs is read as name/value pairs; an odd trailing name is ignored, and a pair may
            // overwrite the remote name or number set above.
            for (int i = 0; i + 1 < attrs.Length; i += 2) a[attrs[i]] = attrs[i + 1];
            return StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice", a);
        }
        /// <summary>
        /// A toast is found by its exact title and by the caller's name appearing anywhere in its
        /// texts.
        /// </summary>
        static Form ToastFor(string from, string title = "Incoming Interaction") { return Open<Form>(t => t.Text == title && Texts(t).Contains(from)); }
        /// <summary>
        /// The Interaction property is read by reflection, since the toast's concrete type is not
        /// referenced here.
        /// </summary>
        static Interaction IntcOf(Form toast) { return (Interaction)toast.GetType().GetProperty("Interaction").GetValue(toast); }
        /// <summary>
        /// OnAction is non-public, so it is invoked by reflection with no arguments.
        /// </summary>
        static void Act(ToastAction a) { typeof(ToastAction).GetMethod("OnAction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, null); }

        [Fact]
        public void MemoToastsStackUpwardAndAvoidAskedRectangles()
        {
            Toaster.PopInformationMemoToast("First memo", 0);
            Form first = OpenNamed("ClientMemoToast", "First memo");
            var avoid = new System.Drawing.Rectangle(first.Left, first.Top - 40, first.Width, 30);
            // The handler offers a 30-pixel strip ending 10 pixels above the first toast as an
            // area to avoid; it applies only to toasts raised while it is attached.
            EventHandler<AvoidRectangleEventArgs> h = (s, e) => e.Add(avoid, PreferredAlignment.None);
            Toaster.Instance.NewToast += h;
            try { Toaster.PopErrorMemoToast("Second memo", 0); } finally { Toaster.Instance.NewToast -= h; }
            Form second = OpenNamed("ClientMemoToast", "Second memo");
            // Right edges line up; with the first toast at Top 700 and a 100-pixel second toast,
            // the expected Top is 700 - 40 - 100 - 5 = 555.
            Assert.Equal(first.Right, second.Right);
            Assert.Equal(avoid.Top - second.Height - 5, second.Top); // stacked above the first, then lifted over the avoided strip
        }

        [Fact]
        public void AlertingCallPopsAToastWhosePickUpAnswersIt()
        {
            ServerInteraction call = Call("Dan Doe", "Eic_ClientMsg", "Returning customer");
            Form toast = ToastFor("Dan Doe");
            // The Eic_ClientMsg text may appear after the toast itself does, hence the wait.
            Assert.True(Until(() => Texts(toast).Contains("Returning customer")));
            Assert.True(toast.Bottom <= SystemInformation.WorkingArea.Bottom); // the message made the shown toast taller: it grew upward
            // The actions sit in the toast's first child control, and exactly one of them must
            // read "Pick Up".
            ToastAction pickup = toast.Controls[0].Controls.OfType<ToastAction>().Single(a => Texts(a).Contains("Pick Up"));
            Act(pickup);
            // The server record's state must become "C" after Pick Up.
            Assert.True(Until(() => StandInServer.Instance.Find(call.Id).State == "C"));
        }

        [Fact]
        public void RingSoundIsTheInteractionsOwnAlertSoundWhenItExists()
        {
            string wav = Path.Combine(Path.GetTempPath(), "alert-" + Guid.NewGuid().ToString("N") + ".wav");
            // Only the existence of the file matters to the sound lookup here, not its content.
            File.WriteAllBytes(wav, new byte[44]);
            Call("Ringer", "Eic_AlertSound", wav);
            Interaction intc = IntcOf(ToastFor("Ringer"));
            // While the file exists, GetRingSoundPath returns true and hands back the
            // interaction's own file.
            Assert.True(Ringing.GetRingSoundPath(intc, out string sound));
            Assert.Equal(wav, sound);
            File.Delete(wav);
            Ringing.GetRingSoundPath(intc, out sound); // a missing file is passed over for the user's call sound or the default one
            Assert.NotEqual(wav, sound);
        }

        [Fact]
        public void AlertingCallBringsTheClientForwardUnlessAnotherApplicationPopsIt()
        {
            MonitoredQueuesData.Instance.MyInteractions.PopClient = true;
            using (new Popping())
            {
                // Eic_PopApplication names another application for this call, so the client must
                // not pop for it.
                Call("Other App", "Eic_PopApplication", "CRM");
                Interaction other = IntcOf(ToastFor("Other App"));
                Call("Pop Me");
                Interaction mine = IntcOf(ToastFor("Pop Me"));
                Assert.True(Until(() => _form.Popped.Contains(mine)));
                // Checked only after the second call has popped, so the first call has had at
                // least as long to do so.
                Assert.DoesNotContain(other, _form.Popped);
            }
        }

        [Fact]
        public void WorkItemWithoutDescriptionOrCategoryShowsBothFallbacks()
        {
            foreach (ServerInteraction w in StandInServer.Instance.QueueContents(StandInServer.Instance.ResolveQueue("User:alice")).Where(i => i.Kind == InteractionKind.WorkItem && !i.IsDisconnected))
                StandInServer.Instance.Disconnect(w.Id);                 // the data file's work item: the new one alerts alone
            // Waits until no work item is alerting, so the new item's toast is the only "Work
            // Item" toast.
            Assert.True(Until(() => MonitoredQueuesEvents.Instance.AlertingWorkItems.Count == 0));
            // An empty attribute set gives the work item neither a description nor a category.
            StandInServer.Instance.CreateInteraction(InteractionKind.WorkItem, "User:alice", new Dictionary<string, string>());
            Form toast = Open<Form>(t => t.Text == "Work Item");
            Assert.Contains("(no description)", Texts(toast));
            Assert.Contains("(no category)", Texts(toast));
        }

        [Fact]
        public void ParkedCallPopsAParkedInteractionToast()
        {
            // The user's park pop-up setting is turned on in the server before the call exists.
            StandInServer.Instance.SetSetting("alice", UserSettings.ALERTING_PARK_POP_MSG, UserSettings.VALUE_TRUE);
            ServerInteraction call = Call("Parker");
            // The incoming-call toast is closed so that the later search finds only the parked
            // one.
            ToastFor("Parker").Close();
            using (new ParkedAlerting())
            {
                StandInServer.Instance.Park(call.Id, "alice");
                Assert.NotNull(ToastFor("Parker", "Parked Interaction"));
            }
        }

        [Fact]
        public void CampingOnAContactShowsItsToastUntilStopped()
        {
            // Opens the "Company Directory" through the directories manager of the shared session.
            var dir = new ContactDirectory(DirectoriesManager.GetInstance(ConnManager.IceLibSession), new DirectoryMetadata("Company Directory", "Company Directory", default(DirectoryMetadataCategory)));
            bool loaded = false;
            // The completion callback sets loaded, which Until then waits on before the list is
            // read.
            dir.StartWatchingAsync(new ContactDirectoryWatchSettings(0, 10, null, null), (s, e) => loaded = true, null);
            Assert.True(Until(() => loaded));
            ContactEntry bob = dir.GetList().Single(c => c.FirstName == "Bob");
            Assert.Equal("bob", bob.StatusUri);
            Campground.AddCampee(bob);
            Assert.True(Campground.IsCamping(bob));
            // Adding a campee must show a CampToast; once camping stops, the toast is closed,
            // possibly later, hence the wait.
            Assert.NotNull(OpenNamed("CampToast"));
            Campground.StopCampee(bob);
            Assert.False(Campground.IsCamping(bob));
            Assert.True(Until(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "CampToast")));
        }

        [Fact]
        public void ServerMemoPopsAToastAndItsDeletionClosesIt()
        {
            // Popup true asks the server to pop the memo for the user as a toast.
            StandInServer.Instance.PostMemo(new ServerMemo { Name = "drill", Text = "Fire drill at 3 pm", User = "alice", Popup = true });
            Form memo = OpenNamed("ClientMemoToast", "Fire drill at 3 pm");
            Assert.NotNull(memo);
            StandInServer.Instance.DeleteMemo("drill");
            // Either disposal or hiding counts as the toast having been closed.
            Assert.True(Until(() => memo.IsDisposed || !memo.Visible));
        }

        [Fact]
        public void ComponentInstallToastReportsTheOutcomeAndNeedsAName()
        {
            // false builds the failure form, whose title and text name the component.
            using (var t = new ComponentInstallToast("Fax viewer", false))
            {
                Assert.Equal("Installation Failed", t.Text);
                Assert.Contains("Fax viewer could not be installed.", Texts(t));
            }
            // An empty component name must be rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => ComponentInstallToast.RunInstallationToast("", 5, true));
        }

        [Fact]
        public void AddInNotificationServiceFromTheModuleShowsARoundedTimeoutToast()
        {
            // Resolving INotificationService from a kernel built on AlertingModule must yield
            // NotificationService.
            var service = new StandardKernel(new AlertingModule()).Get<INotificationService>();
            Assert.IsType<NotificationService>(service);
            service.Notify("Report is ready", "Reports", NotificationType.Info, TimeSpan.FromSeconds(2.6));
            ImageTextToast toast = Open<ImageTextToast>(t => t.Text == "Reports");
            Assert.Contains("Report is ready", Texts(toast));
            // The 2.6-second timeout is rounded to a whole 3 seconds.
            Assert.Equal(3, toast.DissolveTimeoutInSecs);
        }
    }
}
