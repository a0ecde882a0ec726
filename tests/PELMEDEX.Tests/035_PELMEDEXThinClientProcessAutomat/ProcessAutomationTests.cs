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
using Xunit;

namespace PELMEDEX.Tests.ProcessAutomation
{
    public class ProcessAutomationTests : IDisposable
    {
        readonly PELMEDEX.ThinClient.IServiceLocator _before = PELMEDEX.ThinClient.ServiceLocator.Current;
        public ProcessAutomationTests() { PELMEDEX.ThinClient.ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator()); } // ConnManager asks it for its session
        public void Dispose() { PELMEDEX.ThinClient.ServiceLocator.Initialize(_before); }

        static Session Alice()
        {
            var s = new Session();
            s.Connect(new SessionSettings(), new HostSettings(), new ICAuthSettings("alice", "alice"), new StationlessSettings());
            return s;
        }

        static void WaitFor(Func<bool> done) { for (int i = 0; i < 100 && !done(); i++) { Application.DoEvents(); Thread.Sleep(50); } Assert.True(done()); }

        [Fact] // job 11: viewable definitions follow the server's list for the user
        public void ViewableProcessesAreTrackedPerSession()
        {
            var c = new ViewableProcessesController(Alice());
            c.StartWatching();
            WaitFor(() => c.ViewableProcesses.Count == 2);
            Assert.Equal(new[] { "complaint", "loan" }, c.ViewableProcesses.Processes.Select(p => p.Id).OrderBy(x => x));
            c.StopWatching();
            Assert.Equal(0, c.ViewableProcesses.Count);
        }

        [Fact] // job 2: launching stays behind the IPA licence, which the stand-in server refuses; the list and MRU work behind it
        public void StartProcessIsRefusedWithoutLicenceAndListsLaunchableProcesses()
        {
            var c = new AvailableProcessesController(Alice());
            Assert.Throws<UserNotLicensedException>(() => c.StartProcess("loan"));
            c.StartWatching();
            WaitFor(() => c.AvailableProcesses.Count == 2);
            IceLib.ProcessAutomation.ProcessDefinition d;
            Assert.True(c.RecentProcesses.BringProcessToTop("complaint", out d));
            Assert.Equal("Complaint", d.Name);
            Assert.False(c.RecentProcesses.BringProcessToTop("nope", out d));
        }

        [Fact] // job 4: search behind the licence check, through the repository
        public void RepositorySearchesInstancesByTextAndRange()
        {
            var repo = new ProcessRepository(Alice());
            bool limited;
            var found = repo.SearchProcesses(null, ProcessInstanceSearchDateRangeType.Custom, new DateTime(2026, 1, 1), new DateTime(2026, 1, 31), "Dan", out limited);
            Assert.Equal("pi-1001", Assert.Single(found).ProcessInstanceId);
            Assert.Empty(repo.SearchProcesses(null, ProcessInstanceSearchDateRangeType.Custom, DateTime.MinValue, DateTime.MinValue, null, out limited));
            Assert.Equal("Completed", repo.GetProcess("pi-1002").Status);
            Assert.Null(repo.GetProcess("pi-none"));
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
                c.RecentProcesses.BringProcessToTop("loan", out loan);
                ProcessStartedForm.ShowProcessStartingForm(s, prime, id, loan);
                Assert.True(ProcessStartedForm.IsProcessStartedFormShowing(s, id.ToString()));
                var pi = new ProcessRepository(s).GetProcess("pi-1001").ProcessInstance;
                ProcessStartedForm.ShowProcessStartSucceededForm(s, prime, id, pi);
                Assert.False(ProcessStartedForm.IsProcessStartedFormShowing(s, id.ToString()));
                Assert.True(ProcessStartedForm.IsProcessStartedFormShowing(s, "pi-1001"));
                Assert.True(ProcessStartedForm.CloseForm(s, "pi-1001"));
            }
        }

        [Fact] // job 7 and 8: a picked-up work item pops its page; the hold command saves the page and hides it
        public void WorkItemPagePopsAndHoldHidesIt()
        {
            var s = Alice();
            ServerInteraction wi = StandInServer.Instance.QueueContents("User:alice").First(i => i.Kind == InteractionKind.WorkItem);
            var services = ScripterServices.GetInstance(s, new InteractionId(wi.Id));
            int shown = 0, hidden = 0;
            services.PageServices.PagePops.ShowPage += (o, e) => shown++;
            services.PageServices.PagePops.HidePage += (o, e) => hidden++;
            StandInServer.Instance.Pickup(wi.Id, "alice");
            WaitFor(() => shown == 1);
            IScriptPageData page;
            Assert.Empty(services.PageServices.CurrentPage.GetScriptPage(out page));
            Assert.Equal("pi-1001/Review", page.PageInstanceId);
            var viewer = new ScriptPageViewer { Page = (PELMEDEX.ProcessAutomation.Forms.Interface.IScriptPageControl)page.Children[0] };
            viewer.Controls[0].Controls["Amount"].Text = "12x";
            Assert.True(services.PageServices.CurrentPage.HasInvalidControlsThatAreNotEmptyRequiredFields);
            viewer.Controls[0].Controls["Amount"].Text = "7000";
            services.PageServices.Commands.SendHold();
            WaitFor(() => hidden == 1 && !services.PageServices.Commands.CommandPending);
            Assert.Equal("H", wi.State);
            Assert.Equal("7000", ServerProcesses.Instance.FindInstance("pi-1001").Variables["Amount"]);
        }

        [Fact] // job 5: linking sets the instance attributes on the interaction, unlinking clears them
        public void AssociationHelperLinksAndUnlinks()
        {
            var s = Alice();
            ServerInteraction call = StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice", null);
            AssociationHelper done = null;
            AssociationHelper.Associate(null, s, new InteractionId(call.Id), null, null, "pi-1002", h => done = h).Go();
            WaitFor(() => done != null);
            Assert.True(done.CompletedSuccessfully);
            Assert.Equal("Complaint from Eve Evans", call["Eic_ProcessInstanceDisplayName"]);
            done = null;
            AssociationHelper.Disssociate(null, s, new InteractionId(call.Id), "pi-1002", h => done = h).Go();
            WaitFor(() => done != null);
            Assert.Equal("", call["Eic_ProcessInstanceId"]);
        }
    }
}
