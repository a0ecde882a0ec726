/*
 * Tests the thin client's process automation code against sessions logged on as alice, with
 * interactions created and changed through StandInServer.Instance. ProcessAutomationTests drives
 * controllers, the repository, forms, page services and the association helper on fresh sessions.
 * It swaps the global ServiceLocator per test and restores it in Dispose.
 * ProcessAutomationClientTests runs inside a client built by ClientServices, a Ninject kernel kept
 * for the whole process: ConnManager connected as alice, her queue monitored, toaster and main
 * window created once. Tests poll with WaitFor, which pumps Windows messages so callbacks posted
 * to the UI thread run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ProcessAutomation.Forms.Types;
using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ProcessAutomation;
using PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses;
using Ninject.Core;
using Xunit;

namespace PELMEDEX.Tests.ProcessAutomation
{
    public class ProcessAutomationTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the locator in place
        /// before the constructor installs the Desktop Locator; Dispose puts it back for later
        /// tests.
        /// </summary>
        readonly PELMEDEX.ThinClient.IServiceLocator _before = PELMEDEX.ThinClient.ServiceLocator.Current;
        public ProcessAutomationTests() { PELMEDEX.ThinClient.ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator()); } // ConnManager asks it for its session
        public void Dispose() { PELMEDEX.ThinClient.ServiceLocator.Initialize(_before); }

        /// <summary>
        /// Each call opens a new Session, authenticated as alice/alice and stationless, so a test's
        /// session state is its own.
        /// </summary>
        static Session Alice()
        {
            var s = new Session();
            s.Connect(new SessionSettings(), new HostSettings(), new ICAuthSettings("alice", "alice"), new StationlessSettings());
            return s;
        }

        /// <summary>
        /// Polls up to 100 rounds of 50 ms, about 5 seconds, pumping messages each round; the final
        /// Assert re-checks, so a condition met on the last round still passes.
        /// </summary>
        static void WaitFor(Func<bool> done) { for (int i = 0; i < 100 && !done(); i++) { Application.DoEvents(); Thread.Sleep(50); } Assert.True(done()); }

        [Fact] // job 11: viewable definitions follow the server's list for the user
        public void ViewableProcessesAreTrackedPerSession()
        {
            var c = new ViewableProcessesController(Alice());
            c.StartWatching();
            // Two is the number of definitions the server data lists as viewable for alice; the
            // count fills in asynchronously after StartWatching.
            WaitFor(() => c.ViewableProcesses.Count == 2);
            // Ids are ordered before comparing so the server's order does not matter.
            Assert.Equal(new[] { "complaint", "loan" }, c.ViewableProcesses.Processes.Select(p => p.Id).OrderBy(x => x));
            c.StopWatching();
            Assert.Equal(0, c.ViewableProcesses.Count);
        }

        [Fact] // job 2: launching stays behind the IPA licence, which the stand-in server refuses; the list and MRU work behind it
        public void StartProcessIsRefusedWithoutLicenceAndListsLaunchableProcesses()
        {
            var c = new AvailableProcessesController(Alice());
            // Called before StartWatching, so the refusal does not depend on the list having
            // loaded.
            Assert.Throws<UserNotLicensedException>(() => c.StartProcess("loan"));
            c.StartWatching();
            WaitFor(() => c.AvailableProcesses.Count == 2);
            IceLib.ProcessAutomation.ProcessDefinition d;
            // True with the definition for a known id; false for an unknown one, as the next
            // assert checks.
            Assert.True(c.RecentProcesses.BringProcessToTop("complaint", out d));
            Assert.Equal("Complaint", d.Name);
            Assert.False(c.RecentProcesses.BringProcessToTop("nope", out d));
        }

        [Fact] // job 4: search behind the licence check, through the repository
        public void RepositorySearchesInstancesByTextAndRange()
        {
            var repo = new ProcessRepository(Alice());
            bool limited;
            // A custom range with explicit bounds plus the text "Dan" matches exactly one
            // instance; the limited flag is not checked.
            var found = repo.SearchProcesses(null, ProcessInstanceSearchDateRangeType.Custom, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31), "Dan", out limited);
            Assert.Equal("pi-1001", Assert.Single(found).ProcessInstanceId);
            // MinValue for both bounds and no text yields no instances.
            Assert.Empty(repo.SearchProcesses(null, ProcessInstanceSearchDateRangeType.Custom, DateTime.MinValue, DateTime.MinValue, null, out limited));
            Assert.Equal("Completed", repo.GetProcess("pi-1002").Status);
            // An unknown instance id gives null rather than an exception.
            Assert.Null(repo.GetProcess("pi-none"));
        }

        [Fact] // job 4: the grid sorts the results by a column with equal and empty values: the bound rows are reset, the list reports sorted
        public void SearchResultsSortByAColumnWithEqualAndEmptyValues()
        {
            var list = new SortableBindingList<ProcessInstanceData>();
            // Five rows, two with a null status and two equal "Running" values, so the sort must
            // order nulls and keep duplicates.
            foreach (string status in new[] { "Running", null, "Completed", null, "Running" }) list.Add(new ProcessInstanceData { Status = status });
            int resets = 0;
            list.ListChanged += (o, e) => { if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset) resets++; };
            System.ComponentModel.IBindingList grid = list; // as a DataGridView sorts its data source
            // Ascending by Status turns Running, null, Completed, null, Running into null, null,
            // Completed, Running, Running; the descriptor is fetched by name from TypeDescriptor
            // as a grid would.
            grid.ApplySort(System.ComponentModel.TypeDescriptor.GetProperties(typeof(ProcessInstanceData))["Status"], System.ComponentModel.ListSortDirection.Ascending);
            Assert.Equal(new[] { null, null, "Completed", "Running", "Running" }, list.Select(p => p.Status));
            Assert.True(grid.IsSorted);
            // The whole sort raises exactly one Reset, not one event per moved row.
            Assert.Equal(1, resets);
        }

        [Fact] // job 3: the Starting form is replaced by the Started one, re-keyed to the instance id
        public void ProcessStartedFormTracksItsProcess()
        {
            var s = Alice();
            using (var prime = new Form())
            {
                var id = Guid.NewGuid();
                var c = new AvailableProcessesController(s);
                c.StartWatching();
                WaitFor(() => c.AvailableProcesses.Count == 2);
                IceLib.ProcessAutomation.ProcessDefinition loan;
                // The loan definition comes from the recent list once watching has loaded it; the
                // returned bool is not checked.
                c.RecentProcesses.BringProcessToTop("loan", out loan);
                // The Starting form is registered under the Guid's string, as the next assert
                // looks it up.
                ProcessStartedForm.ShowProcessStartingForm(s, prime, id, loan);
                Assert.True(ProcessStartedForm.IsProcessStartedFormShowing(s, id.ToString()));
                var pi = new ProcessRepository(s).GetProcess("pi-1001").ProcessInstance;
                // On success the form is re-keyed: the Guid key no longer finds it, the instance
                // id does.
                ProcessStartedForm.ShowProcessStartSucceededForm(s, prime, id, pi);
                Assert.False(ProcessStartedForm.IsProcessStartedFormShowing(s, id.ToString()));
                Assert.True(ProcessStartedForm.IsProcessStartedFormShowing(s, "pi-1001"));
                // CloseForm returns true when a form was registered under that key and is closed.
                Assert.True(ProcessStartedForm.CloseForm(s, "pi-1001"));
            }
        }

        [Fact] // job 7 and 8: a picked-up work item pops its page; the hold command saves the page and hides it
        public void WorkItemPagePopsAndHoldHidesIt()
        {
            var s = Alice();
            // Uses the first work item already in alice's queue in the server data.
            ServerInteraction wi = StandInServer.Instance.QueueContents("User:alice").First(i => i.Kind == InteractionKind.WorkItem);
            var services = ScripterServices.GetInstance(s, new InteractionId(wi.Id));
            int shown = 0, hidden = 0;
            // Handlers are attached before Pickup so the ShowPage that the pickup raises is
            // counted.
            services.PageServices.PagePops.ShowPage += (o, e) => shown++;
            services.PageServices.PagePops.HidePage += (o, e) => hidden++;
            StandInServer.Instance.Pickup(wi.Id, "alice");
            WaitFor(() => shown == 1);
            IScriptPageData page;
            // The page data comes back through the out parameter; the returned collection is
            // expected to be empty.
            Assert.Empty(services.PageServices.CurrentPage.GetScriptPage(out page));
            // The page instance id joins the process instance id and page name with "/".
            Assert.Equal("pi-1001/Review", page.PageInstanceId);
            var viewer = new ScriptPageViewer { Page = (PELMEDEX.ProcessAutomation.Forms.Interface.IScriptPageControl)page.Children[0] };
            // "12x" is non-empty yet not valid for Amount, so the page reports an invalid control
            // that is not an empty required field.
            viewer.Controls[0].Controls["Amount"].Text = "12x";
            Assert.True(services.PageServices.CurrentPage.HasInvalidControlsThatAreNotEmptyRequiredFields);
            // A valid amount is set before hold, because hold saves the page's values back to the
            // process.
            viewer.Controls[0].Controls["Amount"].Text = "7000";
            services.PageServices.Commands.SendHold();
            // Waits both for the page to hide and for the command to stop pending before reading
            // the item's state and the saved variable.
            WaitFor(() => hidden == 1 && !services.PageServices.Commands.CommandPending);
            Assert.Equal("H", wi.State);
            Assert.Equal("7000", ServerProcesses.Instance.FindInstance("pi-1001").Variables["Amount"]);
        }

        [Fact] // job 6: the details window stays behind the IPA licence; behind it, the window lists the instance
        public void ProcessDetailsWindowIsRefusedWithoutLicenceAndListsTheInstance()
        {
            var s = Alice();
            // Going through the controller meets the licence check; building ProcessDetails
            // directly does not.
            Assert.Throws<UserNotLicensedException>(() => new ProcessDetailsFormSingleInstanceController(s).ShowForm("pi-1002"));
            using (var f = new ProcessDetails("pi-1002", s))
                Assert.Contains(((ListView)f.Controls[0]).Items.Cast<ListViewItem>(), i => i.Text == "Status" && i.SubItems[1].Text == "Completed");
        }

        [Fact] // job 5: linking sets the instance attributes on the interaction, unlinking clears them
        public void AssociationHelperLinksAndUnlinks()
        {
            var s = Alice();
            ServerInteraction call = StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice", null);
            AssociationHelper done = null;
            // Go starts the helper; the callback hands back the same helper once it finishes.
            AssociationHelper.Associate(null, s, new InteractionId(call.Id), null, null, "pi-1002", h => done = h).Go();
            WaitFor(() => done != null);
            Assert.True(done.CompletedSuccessfully);
            // Linking sets the display name attribute from the instance's name.
            Assert.Equal("Complaint from Eve Evans", call["Eic_ProcessInstanceDisplayName"]);
            // Reset so the second wait is not satisfied by the first callback.
            done = null;
            AssociationHelper.Disssociate(null, s, new InteractionId(call.Id), "pi-1002", h => done = h).Go();
            WaitFor(() => done != null);
            // Unlinking leaves the instance id attribute as an empty string.
            Assert.Equal("", call["Eic_ProcessInstanceId"]);
        }
    }

    /// <summary>The client's kernel as 023's bootstrapper builds it: core, desktop, interactions (040) and this part's module.</summary>
    class ClientServices : PELMEDEX.ThinClient.IServiceLocator
    {
        /// <summary>
        /// Built once at type initialization; the kernel and its singletons last for the rest of
        /// the process.
        /// </summary>
        public static readonly ClientServices Instance = new ClientServices();
        readonly PELMEDEX.ThinClient.IServiceLocator _inner;
        ClientServices()
        {
            // WindowsFormsSynchronizationContext posts to the thread that creates it, so the
            // thread that first touches Instance is where UI callbacks go.
            PELMEDEX.ThinClient.Globals.UISynchronizationContext = new WindowsFormsSynchronizationContext();
            // CoreModule gets this locator and the Desktop Locator's session, so kernel code
            // asking for the locator receives ClientServices itself.
            var kernel = new StandardKernel(new ProcessAutomationModule(), new DesktopModule(), new PELMEDEX.ThinClient.Interactions.InteractionsModule(), new PELMEDEX.ThinClient.CoreModule(this, PELMEDEX.Tests.Desktop.Locator.Session));
            // Lets the kernel build a concrete type that has no binding of its own.
            kernel.Options.ImplicitSelfBinding = true;
            _inner = new PELMEDEX.ThinClient.NinjectServiceLocator(kernel);
        }
        /// <summary>
        /// Every member forwards to the Ninject-backed locator.
        /// </summary>
        public T GetInstance<T>() { return _inner.GetInstance<T>(); }
        public T GetInstance<T>(System.Collections.IDictionary a) { return _inner.GetInstance<T>(a); }
        public T GetInstance<T>(string k) { return _inner.GetInstance<T>(k); }
        public T GetInstance<T>(string k, System.Collections.IDictionary a) { return _inner.GetInstance<T>(k, a); }
        public object GetService(Type t) { return _inner.GetService(t); }
    }

}

// A namespace of its own, so that build.sh runs these in a test host of their own: the client's toaster, queue monitor
// and reminders that they start stay alive for the rest of the process.
namespace PELMEDEX.Tests.ProcessAutomationClient
{
    using PELMEDEX.Tests.ProcessAutomation;

    /// <summary>035 inside the running client: alice logged on through ConnManager, her queue monitored, the toaster up.</summary>
    [Collection("Trace")]
    public class ProcessAutomationClientTests : IDisposable
    {
        readonly PELMEDEX.ThinClient.IServiceLocator _before = PELMEDEX.ThinClient.ServiceLocator.Current;

        public ProcessAutomationClientTests()
        {
            // The client kernel stays installed for the test; Dispose restores the earlier
            // locator.
            PELMEDEX.ThinClient.ServiceLocator.Initialize(ClientServices.Instance);
            // Reading Handle forces the window handle to be created; the null check keeps later
            // tests from making a second main window.
            if (PrimeForm.Form == null) new PELMEDEX.Tests.Desktop.Prime().Handle.ToString();
            // Only touches the toaster so it exists before any alert is raised.
            PELMEDEX.ThinClient.Alerting.Toaster.Instance.ToString();
            // The connection lasts for the process, so only the first test connects; Connect's
            // result must be the empty string.
            if (!ConnManager.Up)
            {
                var doc = ConnManager.DocSettings;
                // Password logon rather than Windows logon, on localhost, with a workstation, as
                // alice.
                doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
            MonitoredQueuesEvents.Instance.ToString();
            // MyInteractions appears only after the queue monitor has started; alerts can be
            // enabled only then.
            WaitFor(() => MonitoredQueuesData.Instance.MyInteractions != null);
            MonitoredQueuesData.Instance.MyInteractions.DisplayDesktopAlerts = true;
            ScripterServices.StaticInitialize(() => ConnManager.IceLibSession, () => PrimeForm.Form); // as 022's ClientCore does
        }

        public void Dispose()
        {
            // ToList copies OpenForms first, since closing a form changes that collection; the
            // main window is kept for the next test.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is PrimeForm)).ToList()) f.Close();
            // Clears the statics set in the constructor.
            ScripterServices.StaticInitialize(null, null);
            PELMEDEX.ThinClient.ServiceLocator.Initialize(_before);
        }

        /// <summary>
        /// 200 rounds of 25 ms, about 5 seconds, pumping messages each round.
        /// </summary>
        static void WaitFor(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } Assert.True(done()); }
        static ServerInteraction WorkItem(params string[] attrs)
        {
            var a = new Dictionary<string, string>();
            // Arguments are name/value pairs; ("A","1","B") gives {A: "1"}, with the unpaired last
            // name dropped, and a repeated name keeps its last value.
            for (int i = 0; i + 1 < attrs.Length; i += 2) a[attrs[i]] = attrs[i + 1];
            return StandInServer.Instance.CreateInteraction(InteractionKind.WorkItem, "User:alice", a);
        }

        [Fact] // job 1: My Work Items lists the user's work items with a button per category; a category button filters the list
        public void MyWorkItemsFiltersByCategory()
        {
            ServerInteraction claim = WorkItem("Eic_WorkItemCategory", "Claims", "Eic_WorkItemDescription", "Check claim");
            ServerInteraction loan = WorkItem("Eic_WorkItemCategory", "Loans", "Eic_WorkItemDescription", "Check loan");
            var page = new WorkItems(PageDescription.CreateWorkItemsPageDescription("alice"));
            // The page is hosted in a shown form so its controls get handles before
            // InitializeControl and SetUp.
            new Form { Controls = { page } }.Show();
            page.InitializeControl();
            var lv = page.Controls.OfType<PELMEDEX.ThinClient.Interactions.QueueListView>().Single();
            lv.SetUp();
            // Reads the interaction ids currently listed, for comparison with the server's ids.
            Func<IEnumerable<long>> shown = () => lv.Items.Cast<PELMEDEX.ThinClient.Interactions.QueueListItem>().Select(i => i.ID.ID);
            WaitFor(() => shown().Contains(claim.Id) && shown().Contains(loan.Id));
            WorkItemCategoryRadioButton claims = null;
            // Category buttons appear asynchronously inside panels and carry the category name in
            // Tag.
            WaitFor(() => (claims = page.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<WorkItemCategoryRadioButton>()).FirstOrDefault(b => "Claims".Equals(b.Tag))) != null);
            claims.Checked = true;
            // Checking the Claims button must drop the loan item and keep the claim item.
            WaitFor(() => shown().Contains(claim.Id) && !shown().Contains(loan.Id));
        }

        [Fact] // job 1: the tool bar offers the page's default buttons (they had joined only the menu); a page out of every dock zone takes an alert without a throw
        public void MyWorkItemsToolbarHasItsButtonsAndAPageOutOfItsZoneTakesAlerts()
        {
            var page = new WorkItems(PageDescription.CreateWorkItemsPageDescription("alice"));
            var bar = page.Controls.OfType<PELMEDEX.ThinClient.Common.ActionsToolStrip>().Single();
            string[] want = { "PICKUP", "SendScriptHoldCommand", "VIEWPROCESSDETAILSACTION" }; // the saved defaults, laid out by the page once connected; Remove has no image, so no button
            // The bar is rebuilt while the page lays out, so enumeration can throw
            // InvalidOperationException and the poll just retries; only the first three items'
            // Action IDs are compared, and an item without an Action gives null.
            WaitFor(() => { try { return bar.Items.Cast<ToolStripItem>().Select(i => (i.Tag as PELMEDEX.ThinClient.Common.Action)?.ID).Take(3).SequenceEqual(want); } catch (InvalidOperationException) { return false; } });
            // The private method is invoked on a page never docked anywhere; the test passes if it
            // returns without an exception.
            typeof(WorkItems).GetMethod("ReconcileWorkItemCategoryGrouping", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, null); // as on an alert
        }

        [Fact] // job 9: the toast of a work item whose process is already on screen (its started form) is cancelled, others pop
        public void ToastIsSuppressedForAProcessAlreadyOnScreen()
        {
            ProcessClientServices services;
            // The client's process services must already exist, created by the kernel's modules.
            Assert.True(ProcessClientServices.TryGetInstance(out services));
            var seen = new Dictionary<long, bool>();
            // Records each toast's Cancel flag by interaction id, the last report winning.
            EventHandler<EventArgs> record = (o, e) => { var t = (PELMEDEX.ThinClient.Alerting.InteractionToastEventArgs)e; seen[t.Interaction.ID] = t.Cancel; };
            var broker = ClientServices.Instance.GetInstance<PELMEDEX.ThinClient.Services.IEventBroker>();
            broker.Subscribe(PELMEDEX.ThinClient.ClientHelpers.Events.Toast.PoppingToast, record); // after the filter
            try
            {
                var s = ConnManager.IceLibSession;
                var id = Guid.NewGuid();
                // Shows the started form for pi-1002 directly; the Guid only serves as the unused
                // starting key.
                ProcessStartedForm.ShowProcessStartSucceededForm(s, PrimeForm.Form, id, new ProcessRepository(s).GetProcess("pi-1002").ProcessInstance);
                WaitFor(() => ProcessStartedForm.IsProcessStartedFormShowing(s, "pi-1002"));
                ServerInteraction dup = WorkItem("Eic_ProcessInstanceId", "pi-1002", "Eic_WorkItemCategory", "Claims");
                ServerInteraction other = WorkItem("Eic_ProcessInstanceId", "pi-1001", "Eic_WorkItemCategory", "Loans");
                WaitFor(() => seen.ContainsKey(dup.Id) && seen.ContainsKey(other.Id));
                // Same instance as the form on screen, so its toast is cancelled.
                Assert.True(seen[dup.Id]);
                // A different instance, so its toast is not cancelled.
                Assert.False(seen[other.Id]);
            }
            finally { broker.Unsubscribe(PELMEDEX.ThinClient.ClientHelpers.Events.Toast.PoppingToast, record); }
        }

        [Fact] // jobs 7 and 8: after the watches stop and start again (connection down and up), the same work item is watched again
        public void WorkItemIsWatchedAgainAfterTheWatchesRestart()
        {
            ProcessClientServices services;
            Assert.True(ProcessClientServices.TryGetInstance(out services));
            var id = new InteractionId(StandInServer.Instance.CreateInteraction(InteractionKind.WorkItem, "User:bob", new Dictionary<string, string>()).Id); // on no queue that the client lists
            // The prior setting is restored in finally, since the services are shared by the whole
            // process.
            bool enabled = services.WatchesEnabled;
            services.WatchesEnabled = true;
            try
            {
                Assert.True(services.AddInteractionId(id));
                services.WatchesEnabled = false;
                services.WatchesEnabled = true;
                // A second AddInteractionId for the same id must succeed again, which the test
                // expects only because turning watches off cleared the first registration.
                Assert.True(services.AddInteractionId(id));
            }
            finally { services.RemoveInteractionId(id); services.WatchesEnabled = enabled; }
        }

        [Fact] // job 10: a work item with a due-date reminder gets a reminder; dismissing it clears the item's reminder time and removes it
        public void WorkItemReminderFollowsTheItem()
        {
            var controller = ClientServices.Instance.GetInstance<WorkItemReminderController>();
            var reminders = ClientServices.Instance.GetInstance<PELMEDEX.ThinClient.Services.IReminderRepository>();
            // Unload in finally stops the controller watching queues after the test.
            controller.Load(ClientServices.Instance); // as 022's ClientCore does
            try
            {
                ServerInteraction wi = WorkItem("Eic_WorkItemCategory", "Claims", "Eic_WorkItemDescription", "Call back Eve", "Eic_DueDate", "20260301120000Z", "Eic_DueDateReminder", "20260301110000Z");
                // Reminder ids are "interaction:" plus the numeric interaction id, so id 42 gives
                // "interaction:42".
                string rid = "interaction:" + wi.Id;
                WaitFor(() => reminders[rid] != null);
                // The description joins category and description with ": ".
                Assert.Equal("Claims: Call back Eve", reminders[rid].Description);
                // Compared in UTC because RemindOn may be in local time; it is taken from the
                // reminder attribute, not the due date.
                Assert.Equal(new DateTime(2026, 3, 1, 11, 0, 0, DateTimeKind.Utc), reminders[rid].RemindOn.ToUniversalTime());
                reminders[rid].Dismiss();
                WaitFor(() => reminders[rid] == null);
                // Dismissing clears the server's reminder attribute to the empty string.
                Assert.Equal("", wi["Eic_DueDateReminder"]);
            }
            finally { controller.Unload(); }
        }

        [Fact] // job 10: a later change of the item's due date and reminder time moves its existing reminder
        public void WorkItemReminderFollowsAChangedDueDate()
        {
            var controller = ClientServices.Instance.GetInstance<WorkItemReminderController>();
            var reminders = ClientServices.Instance.GetInstance<PELMEDEX.ThinClient.Services.IReminderRepository>();
            controller.Load(ClientServices.Instance);
            try
            {
                ServerInteraction wi = WorkItem("Eic_WorkItemCategory", "Claims", "Eic_WorkItemDescription", "Call back Fay", "Eic_DueDate", "20260301120000Z", "Eic_DueDateReminder", "20260301110000Z");
                string rid = "interaction:" + wi.Id;
                WaitFor(() => reminders[rid] != null);
                // Due date and reminder change in two separate attribute updates, so the wait
                // below needs both values to match.
                StandInServer.Instance.SetAttribute(wi.Id, "Eic_DueDate", "20260302120000Z");
                StandInServer.Instance.SetAttribute(wi.Id, "Eic_DueDateReminder", "20260302113000Z");
                WaitFor(() => reminders[rid].RemindOn.ToUniversalTime() == new DateTime(2026, 3, 2, 11, 30, 0, DateTimeKind.Utc)
                    && reminders[rid].DueOn.ToUniversalTime() == new DateTime(2026, 3, 2, 12, 0, 0, DateTimeKind.Utc));
                // Clearing the reminder attribute alone removes the reminder.
                StandInServer.Instance.SetAttribute(wi.Id, "Eic_DueDateReminder", "");
                WaitFor(() => reminders[rid] == null);
            }
            finally { controller.Unload(); }
        }

        [Fact] // job 10: two queue callbacks that report the same work item at once leave one reminder and no error
        public void SameWorkItemAddedByTwoCallbacksAtOnceGetsOneReminder()
        {
            var reminders = ClientServices.Instance.GetInstance<PELMEDEX.ThinClient.Services.IReminderRepository>();
            // Built by hand with the queue below as its service provider, so only this test's
            // items reach it.
            var controller = new WorkItemReminderController(reminders, null);
            var queue = new TwoCallbackQueue();
            controller.Load(queue);
            var errors = new List<Exception>();
            for (int n = 0; n < 200; n++)
            {
                var item = new WorkItemStub("race" + n);
                // Barrier(2) releases both threads together, so both Add calls raise
                // InteractionAdded for the same item at once.
                var start = new Barrier(2);
                var threads = Enumerable.Range(0, 2).Select(_ => new Thread(() => { start.SignalAndWait(); try { queue.Add(item); } catch (Exception e) { lock (errors) errors.Add(e); } })).ToList();
                threads.ForEach(t => t.Start());
                threads.ForEach(t => t.Join());
                // Pumps messages between rounds so work posted to the UI thread runs.
                Application.DoEvents();
            }
            controller.Unload();
            Assert.Empty(errors);
            // Exactly one reminder per item: 200 rounds give 200 reminders.
            Assert.Equal(200, reminders.Count(r => r.Id.StartsWith("interaction:race")));
            // The repository is a kernel service shared with other tests, so these reminders are
            // removed.
            foreach (var r in reminders.Where(r => r.Id.StartsWith("interaction:race")).ToList()) reminders.Remove(r);
        }

        /// <summary>My Interactions as the add-in API hands it out, raising its added event on whatever thread calls Add.</summary>
        class TwoCallbackQueue : IServiceProvider, PELMEDEX.InteractionClient.AddIn.IQueueService, PELMEDEX.InteractionClient.AddIn.IQueue
        {
            /// <summary>
            /// Hands itself out only as IQueueService, null for any other type.
            /// </summary>
            public object GetService(Type t) { return t == typeof(PELMEDEX.InteractionClient.AddIn.IQueueService) ? this : null; }
            public string MyInteractionsQueueName { get { return "My Interactions"; } }
            /// <summary>
            /// Every queue getter returns this same object, whatever name or attributes are asked
            /// for.
            /// </summary>
            public PELMEDEX.InteractionClient.AddIn.IQueue GetQueue(string n, IEnumerable<string> a) { return this; }
            public PELMEDEX.InteractionClient.AddIn.IQueue GetQueue(string n, IEnumerable<string> a, IEnumerable<string> s) { return this; }
            public PELMEDEX.InteractionClient.AddIn.IQueue GetMyInteractions(IEnumerable<string> a) { return this; }
            public PELMEDEX.InteractionClient.AddIn.IQueue GetMyInteractions(IEnumerable<string> a, IEnumerable<string> s) { return this; }
            public string Name { get { return MyInteractionsQueueName; } }
            /// <summary>
            /// Empty, so items reach the controller only through Add.
            /// </summary>
            public ICollection<PELMEDEX.InteractionClient.AddIn.IInteraction> Interactions { get { return new PELMEDEX.InteractionClient.AddIn.IInteraction[0]; } }
            public event EventHandler<PELMEDEX.InteractionClient.AddIn.InteractionEventArgs> InteractionAdded, InteractionChanged, InteractionRemoved;
            /// <summary>
            /// Raises InteractionAdded synchronously on the caller's thread, which is what lets two
            /// threads report one item at once.
            /// </summary>
            public void Add(PELMEDEX.InteractionClient.AddIn.IInteraction i) { InteractionAdded(this, new PELMEDEX.InteractionClient.AddIn.InteractionEventArgs(i)); }
            public void Dispose() { }
        }

        class WorkItemStub : PELMEDEX.InteractionClient.AddIn.IInteraction
        {
            /// <summary>
            /// A work item in state "A" with category, description, due date and reminder time,
            /// enough for the controller to make a reminder.
            /// </summary>
            readonly Dictionary<string, string> _a = new Dictionary<string, string> { { "Eic_ObjectType", "Work Item" }, { "Eic_State", "A" }, { "Eic_WorkItemCategory", "Claims" },
                { "Eic_WorkItemDescription", "Check" }, { "Eic_DueDate", "20260301120000Z" }, { "Eic_DueDateReminder", "20260301110000Z" } };
            public WorkItemStub(string id) { InteractionId = id; }
            public string InteractionId { get; private set; }
            /// <summary>
            /// A missing attribute reads as "" rather than null.
            /// </summary>
            public string GetAttribute(string n) { string v; return _a.TryGetValue(n, out v) ? v : ""; }
            /// <summary>
            /// Writes go to the same dictionary, so a cleared reminder time is seen by later reads.
            /// </summary>
            public void SetAttribute(string n, string v) { _a[n] = v; }
            public string this[string n] { get { return GetAttribute(n); } }
        }
    }
}
