using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions;
using Xunit;

namespace PELMEDEX.Tests.RelatedInteractions
{
    /// <summary>The related-interactions panel over the stand-in server's tracker records (alice is tracker individual 1).</summary>
    [Collection("Trace")]
    public class RelatedInteractionsTests
    {
        /// <summary>
        /// Runs once, before the first test. If PELMEDEX_SERVER_DATA is already set, that value is
        /// kept. Otherwise the variable is pointed at a fresh copy of the ServerData.xml beside the
        /// StandInServer assembly, with a GUID in the copy's name so separate runs never share one
        /// file.
        /// </summary>
        static RelatedInteractionsTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-ri-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            // Initializes only when no locator exists yet, so a locator set earlier in the same
            // process is kept.
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
        }

        /// <summary>
        /// Exit is overridden with an empty body, so closing this form runs none of PrimeForm's
        /// exit steps.
        /// </summary>
        class Prime : PrimeForm { public override void Exit() { } }

        /// <summary>
        /// Tries at most 200 times with a 25 ms sleep each, about 5 seconds, and calls DoEvents
        /// each round so handlers posted to the UI thread can run. The last done() after the loop
        /// gives the result, so a condition met during the final sleep still passes.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }

        /// <summary>
        /// Searches as individual "1" for the contact's interactions from five years ago to
        /// tomorrow. includeOthers is passed straight through, and the assertions below show that
        /// false limits the list to the user's own interactions.
        /// </summary>
        static Collection<RelatedInteraction> Search(string contactId, bool includeOthers)
        {
            return new TrackerI3DBTran(ConnManager.IceLibSession).GetEntityInteractions(contactId, null, null, "1", RelatedInteractionsEntityType.Contact,
                DateTime.Now.AddYears(-5), DateTime.Now.AddDays(1), 50, false, includeOthers, false);
        }

        [Fact]
        public void ListsTheInteractionsOfAContactThatTheUserMaySee()
        {
            var all = Search("3", true);
            // Sorted before comparing, so the test does not depend on the order the server
            // returns.
            Assert.Equal(new[] { "100001", "100002" }, all.Select(i => i.InteractionId).OrderBy(s => s));
            var first = all.Single(i => i.InteractionId == "100001");
            Assert.Equal("Carla Customer", first.ExternalParty.DisplayName);
            Assert.Equal("Alice Anders", first.InternalParty.DisplayName);
            Assert.Equal("Acme Supplies", first.ExternalParty.OrganizationName);
            Assert.True(first.HasNotes);
            Assert.Equal(340, first.Duration);
            // without the right to see other users' interactions only alice's own one is listed
            Assert.Equal(new[] { "100001" }, Search("3", false).Select(i => i.InteractionId));
        }

        [Fact]
        public void ASurveyedInteractionCarriesItsScoreRange()
        {
            // Single fails both when 100003 is missing and when it appears twice.
            var surveyed = Search("4", true).Single(i => i.InteractionId == "100003");
            Assert.Equal(8L, surveyed.SurveyScore);
            Assert.Equal(0L, surveyed.SurveyScoreMin);
            Assert.Equal(10L, surveyed.SurveyScoreMax);
        }

        [Fact]
        public void ShowsTheDetailsAndNotesOfTheSelectedInteraction()
        {
            // RetrieveCompleted sets result, so the wait below ends on the first completion,
            // whether it succeeded or failed.
            var retriever = new InteractionDetailsRetriever(ConnManager.IceLibSession, "1");
            RetrieveInteractionDetailsEventArgs result = null;
            retriever.RetrieveCompleted += (s, e) => result = e;
            retriever.RetrieveAsync("100001");
            Assert.True(Until(() => result != null));
            // Error is checked first, so a failed retrieval shows up as that failure and not as a
            // null reference on InteractionDetails.
            Assert.Null(result.Error);
            Assert.Equal("100001", result.InteractionDetails.InteractionSegment.Id);
            Assert.Equal("Ordered 20 boxes.", result.InteractionDetails.AnnotationViews.Single().Text);
        }

        [Fact]
        public void AddsEditsAndDeletesANote()
        {
            var ops = new InteractionNoteOperations(ConnManager.IceLibSession);
            // deleted starts at 0 and the wait compares it with id, so only a delete event that
            // reports this same note ends the wait.
            Annotation added = null, updated = null; long deleted = 0;
            ops.AddNoteCompleted += (s, e) => added = e.Note;
            ops.UpdateNoteCompleted += (s, e) => updated = e.Note;
            ops.DeleteNoteCompleted += (s, e) => deleted = e.Data;
            ops.AddNoteAsync(new Annotation { InteractionId = "100002", IndividualId = "1", Text = "Call back on Monday.", IsPrivate = false, Version = 1 });
            Assert.True(Until(() => added != null));
            // Id is given by the server on add; Value throws if the note came back without one.
            long id = added.Id.Value;
            // The note is read back through a separate TrackerUser call rather than taken from the
            // event. This also checks that it is stored under alice, the session's user.
            var notes = new PELMEDEX.IceLib.Tracker.TrackerUser(ConnManager.IceLibSession).GetInteractionDetails("100002", "1").AnnotationViews;
            Assert.Contains(notes, n => n.AnnotationId == id && n.Text == "Call back on Monday." && n.ICUserId == "alice");

            ops.UpdateNoteAsync(new Annotation { Id = id, InteractionId = "100002", IndividualId = "1", Text = "Called back.", IsPrivate = true, Version = 2 });
            Assert.True(Until(() => updated != null));
            Assert.Equal("Called back.", StandInServer.Instance.TrackerRecord("Annotation", id.ToString()).Attribute("Text").Value);

            ops.DeleteNoteAsync(id);
            Assert.True(Until(() => deleted == id));
            // TrackerRecord gives null once the record is gone.
            Assert.Null(StandInServer.Instance.TrackerRecord("Annotation", id.ToString()));
        }

        static RelatedInteractionsListView ListWith(Collection<RelatedInteraction> rows)
        {
            // Reading Handle creates the window handle, so the control exists as a window before
            // its rows are set.
            var list = new RelatedInteractionsListView();
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            list.Interactions = rows;
            return list;
        }

        static DataGridView Grid(RelatedInteractionsListView list)
        {
            // Reads the private grid by field name; if that field is renamed, GetValue is called
            // on null and throws.
            return (DataGridView)typeof(RelatedInteractionsListView).GetField("_DataGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
        }

        [Fact]
        public void LinksAndDoubleClicksRaiseTheListsEvents()
        {
            var list = ListWith(Search("3", true));
            var grid = Grid(list);
            string contact = null, organization = null, doubleClicked = null;
            list.ContactLinkClicked += (s, e) => contact = e.Data;
            list.OrganizationLinkClicked += (s, e) => organization = e.Data;
            list.InteractionDoubleClicked += (s, e) => doubleClicked = e.Data;
            // The row is found through its Tag, because the test does not assume the order of the
            // rows.
            int row = grid.Rows.Cast<DataGridViewRow>().First(r => ((RelatedInteraction)r.Tag).InteractionId == "100001").Index;
            MethodInfo click = typeof(RelatedInteractionsListView).GetMethod("_DataGridView_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // The private click handler is called directly with the column and row of the cell,
            // instead of sending real mouse input.
            click.Invoke(list, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns["ExternalPartyColumn"].Index, row) });
            click.Invoke(list, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns["OrganizationColumn"].Index, row) });
            // Column 2's rectangle on screen, taken without cutting for overflow. The point 2
            // pixels inside its corner makes the two-click MouseEventArgs land on the same row.
            var cell = grid.GetCellDisplayRectangle(2, row, false);
            typeof(RelatedInteractionsListView).GetMethod("_DataGridView_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { grid, new MouseEventArgs(MouseButtons.Left, 2, cell.X + 2, cell.Y + 2, 0) });
            Assert.Equal("3", contact);
            Assert.Equal("1", organization);
            Assert.Equal("100001", doubleClicked);
        }

        [Fact]
        public void ColumnMenuHidesAndShowsColumns()
        {
            var list = ListWith(Search("3", true));
            var grid = Grid(list);
            var menu = (ContextMenuStrip)typeof(RelatedInteractionsListView).GetField("_ColumnHeaderContextMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            var item = menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == grid.Columns["WrapupCodeColumn"].HeaderText);
            bool before = grid.Columns["WrapupCodeColumn"].Visible;
            // Clicking twice must toggle the column and then restore it, and comparing with before
            // makes the test pass whichever way the column starts.
            item.PerformClick();
            Assert.NotEqual(before, grid.Columns["WrapupCodeColumn"].Visible);
            item.PerformClick();
            Assert.Equal(before, grid.Columns["WrapupCodeColumn"].Visible);
        }

        [Fact]
        public void FollowsTheInteractionTheUserSelects()
        {
            // The watcher type is looked up by name in the plug-in's assembly, and the true
            // argument lets Activator use a non-public constructor.
            Type watcherType = typeof(RelatedInteractionsControl).Assembly.GetType("PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions.MyInteractionsWatcher");
            object watcher = Activator.CreateInstance(watcherType, true);
            PELMEDEX.ThinClient.Interaction selected = null;
            EventHandler<InteractionEventArgs> onSelect = (s, e) => selected = e.Interaction;
            watcherType.GetEvent("InteractionSelectionChange").AddEventHandler(watcher, onSelect);
            // A Prime is created only when no PrimeForm exists; the created form is not kept in a
            // variable.
            if (PrimeForm.Form == null) new Prime();
            var call = StandInServer.Instance.MakeCall("alice", "3175550123");
            // The selection is sent with an interaction built only from the new call's id and an
            // empty MonitoredQueue. The wait below passes only if the watcher reports that same
            // id.
            MonitoredQueuesEvents.Instance.SelectInteraction(new PELMEDEX.ThinClient.Interaction(call.Id), new MonitoredQueue());
            Assert.True(Until(() => selected != null));
            Assert.Equal(call.Id, selected.ID);
        }

        [Fact]
        public void ThePanelShowsHowManyInteractionsWereFound()
        {
            var rights = new UserTrackerRightsSettings(PELMEDEX.IceLib.People.PeopleManager.GetInstance(ConnManager.IceLibSession));
            var panel = new RelatedInteractionsControl(rights, "1");
            Assert.NotEqual(IntPtr.Zero, panel.Handle);
            ((ICountView)panel).Count = 2;
            // The search covers all nested controls, and Single requires exactly one strip with
            // that name.
            var strip = (ToolStrip)panel.Controls.Find("_ConfigurationToolStrip", true).Single();
            Assert.Equal("2 interactions found", strip.Items["_NumberInteractionsToolStripLabel"].Text);
        }
    }
}
