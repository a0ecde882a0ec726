using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.Cafe.Shell;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Interop.DataBlobs;
using PELMEDEX.ProcessAutomation.Workflow.Main;
using PELMEDEX.ProcessAutomation.Workspace;
using Xunit;

namespace PELMEDEX.Tests.Workspace
{
    /// <summary>
    /// 013's jobs through its own classes, inside the designer-shell stand-in started once with both modules (013 and 047)
    /// over alice's session, as the example program does (the shell's window is made but not shown).
    /// </summary>
    [Collection("Trace")]
    public class WorkspaceTests
    {
        private static ShellForm s_Shell;
        private static Session s_Session;

        private static ProcessAutomationService Pas
        {
            get { return ServicesManager.Get<ProcessAutomationService>(); }
        }

        private static PELMEDEX.ProcessAutomation.Workspace.Workspace TheWorkspace
        {
            get { return (PELMEDEX.ProcessAutomation.Workspace.Workspace)Pas.Workspace; }
        }

        /// <summary>
        /// Starts the shell with the modules (once for all tests) on a thread of its own that runs the window's message loop,
        /// as the example program does, and lets the workspace connect and lock.
        /// </summary>
        private static void Designer()
        {
            lock (typeof(WorkspaceTests))
            {
                if (s_Shell == null)
                {
                    Thread ui = new Thread(() =>
                    {
                        Session session = new Session();
                        session.Connect(new SessionSettings(), new HostSettings(), new ICAuthSettings("alice", "alice"), new StationlessSettings());
                        ModuleInit[] modules = { new ModuleInfo().CreateModule(), new PELMEDEX.ProcessAutomation.Workflow.Main.Module() };
                        ShellForm shell = CafeShell.Start("PELMEDEX.Tests.Designer", "Designer", session, new string[0], modules);
                        s_Session = session;
                        ScripterServices.StaticInitialize(() => s_Session, () => s_Shell);
                        s_Shell = shell;
                        Application.Run(shell);
                    });
                    ui.IsBackground = true;
                    ui.SetApartmentState(ApartmentState.STA);
                    ui.Start();
                    WaitFor(() => s_Shell != null);
                }
                // the designer's window work runs on the shell's thread (other tests may have pointed this elsewhere)
                ScripterServices.StaticInitialize(() => s_Session, () => s_Shell);
                WaitFor(() => Pas.Workspace != null && TheWorkspace.IsLoaded);
            }
        }

        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(done());
        }

        /// <summary>A new process made by the workspace (as File > New does, without the dialog), then named.</summary>
        private static WorkspaceMember NewFlow(string name)
        {
            IDesignableObject flow = TheWorkspace.CreateNewWorkspaceItemSupressUI(WorkflowData.DESIGNABLE_OBJECT_DEFINITION.Id, null);
            Assert.IsType<WorkflowData>(flow);
            WaitFor(() => TheWorkspace.GetWorkspaceMemberById(flow.Id) != null && TheWorkspace.GetWorkspaceMemberById(flow.Id).IsLoaded);
            WorkspaceMember member = (WorkspaceMember)TheWorkspace.GetWorkspaceMemberById(flow.Id);
            member.Name = name;
            return member;
        }

        [Fact] // job 1: module start-up and services
        public void ModuleStartUp_RegistersServicesCommandsMenusAndItsContentGroup()
        {
            Designer();
            Assert.NotNull(ServicesManager.Get<IProcessAutomationService>());
            Assert.NotNull(ServicesManager.Get<IFlowCache>());
            // the designers (data-schema tab) look the designable-object service up in the shell, which cleared it on start
            Assert.Same(ProcessAutomationEnvironment.GetInstance().DesignableObjectService, ServicesManager.Get<IDesignableObjectService>());
            ICommandManagerService cms = ServicesManager.Get<ICommandManagerService>();
            Assert.True(cms.Commands.Contains(Constants.Menus.CheckIn));
            Assert.True(cms.MenuBar.SiteItems.Contains(Constants.Menus.Process));
            Assert.NotNull(ServicesManager.Get<IContentSpaceService>().ContentGroups[MyContentGroups.Workflow]);
            Assert.Contains(ServicesManager.Get<INavigationService>().ExplorerBar.Groups, g => g.Id == MyContentGroups.Workflow);
        }

        [Fact] // job 2: connect and lock the workspace
        public void Connect_LocksAliceWorkspaceAgainstAnotherComputer()
        {
            Designer();
            ServerWorkspace workspace;
            string lockedBy;
            Assert.False(ServerFlows.Instance.LockWorkspace("alice", "another-computer", out workspace, out lockedBy));
            Assert.False(string.IsNullOrEmpty(lockedBy));     // the computer that holds it
            Assert.NotEqual("another-computer", lockedBy);
        }

        [Fact] // job 3: flow commands (save, check in, check out, rename, delete)
        public void FlowCommands_SaveCheckInCheckOutRenameAndDelete()
        {
            Designer();
            WorkspaceMember member = NewFlow("Test Orders");
            Assert.True(member.Save(), "save");
            member.Name = "Test Orders Renamed";
            Assert.True(member.Save(), "save renamed");
            Assert.True(member.CheckIn(), "check in");
            ServerFlowItem onServer = ServerFlows.Instance.Get(member.Id);
            Assert.Equal("Test Orders Renamed", onServer.DisplayName);
            Assert.False(string.IsNullOrEmpty(onServer.CheckedInVersion));
            Assert.False(member.IsCheckedOut);

            Assert.True(member.CheckOut(false), "check out");
            Assert.True(member.IsCheckedOut);
            Assert.True(member.Delete(), "delete");
            Assert.True(ServerFlows.Instance.Get(member.Id) == null || ServerFlows.Instance.Get(member.Id).IsDeleted);
        }

        [Fact] // job 3: save all in the background reports whether the members were saved
        public void SaveAllAsync_ReportsTheSaveOfTheCheckedOutMembers()
        {
            Designer();
            NewFlow("Test Save All Flow");
            Assert.True(TheWorkspace.SaveAllAsync());
        }

        [Fact] // job 4: the revision dialog opens for an object past revision 100
        public void OpenRevisionPrompt_OpensForARevisionAboveOneHundred()
        {
            Designer();
            using (OpenPrompt prompt = new OpenPrompt(WorkflowData.DESIGNABLE_OBJECT_DEFINITION))
            {
                List<IWorkspaceMember> selected = (List<IWorkspaceMember>)typeof(OpenPrompt).GetField("_SelectedObjects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(prompt);
                selected.Add(new WorkspaceMember(FlowItemCategory.WORKFLOW, Guid.NewGuid().ToString(), "150"));
                using (OpenRevisionPrompt dialog = new OpenRevisionPrompt(prompt))
                {
                    Assert.Equal("150", dialog.Revision);
                }
            }
        }

        [Fact] // job 4: browse the catalog and open flows
        public void Catalog_ListsTheDataFileFlowsAndOpensOne()
        {
            Designer();
            IFlowCache cache = ServicesManager.Get<IFlowCache>();
            FlowItem returns = cache.GetFlowItemByName(FlowItemCategory.WORKFLOW, "Returns");
            Assert.NotNull(returns);
            Assert.NotNull(cache.GetFlowItemByName(FlowItemCategory.WORKFLOW, "Customer Onboarding"));

            WorkspaceMember member = new WorkspaceMember(returns, FlowItemVersion.Latest);
            Assert.True(TheWorkspace.Add(member, false));
            WaitFor(() => member.IsLoaded);
            WorkflowData flow = (WorkflowData)member.RevisionedDesignableObject;
            Assert.Equal("Received", flow.StateList[0].Name);   // version 1 (checked in); version 2 holds "Inspected"
            Assert.False(member.IsCheckedOut);
            TheWorkspace.Remove(member);
        }
            [Fact] // job 5: create designable objects (a process and a state in it; the new-object dialog refuses no name)
        public void CreateObjects_MakesAProcessAndAStateAndTheDialogRefusesAnEmptyName()
        {
            Designer();
            WorkspaceMember member = NewFlow("Test Created Flow");
            WorkflowData created = (WorkflowData)member.RevisionedDesignableObject;
            int states = created.StateList.Count;
            Assert.IsType<StateData>(TheWorkspace.CreateNewWorkspaceItemSupressUI(StateData.DESIGNABLE_OBJECT_DEFINITION.Id, created));
            Assert.Equal(states + 1, created.StateList.Count);

            WorkflowData workflow = new WorkflowData("Dialog Flow", string.Empty);
            using (NewDesignableObjectDialog dialog = new NewDesignableObjectDialog(StateData.DESIGNABLE_OBJECT_DEFINITION, workflow.StateList))
            {
                dialog.Show();
                Button ok = (Button)dialog.AcceptButton;
                dialog.DisplayName = "   ";
                Assert.False(ok.Enabled);                  // the harmless mistake: no name
                dialog.DisplayName = " Shipped ";
                Assert.True(ok.Enabled);
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Shipped", dialog.DisplayName);
            }
        }

        [Fact] // job 6: host designers and navigation
        public void OpeningAFlow_ShowsItsDesignerTabAndItsNavigationItem()
        {
            Designer();
            IContentGroup group = ServicesManager.Get<IContentSpaceService>().ContentGroups[MyContentGroups.Workflow];
            IExplorerBar explorer = ServicesManager.Get<INavigationService>().ExplorerBar;
            int before = ShellThread.Run(() => group.Views.Count(v => v.View is DesignerControllerHost));
            WorkspaceMember member = NewFlow("Test Designer Flow");
            TheWorkspace.Open(member.RevisionedDesignableObject);
            // read on the shell's thread, where the designer adds its tabs and tree items
            WaitFor(() => ShellThread.Run(() => group.Views.Count(v => v.View is DesignerControllerHost) > before && explorer.FindNavItem(member.Id) != null));
        }

        [Fact] // job 6: going back past several entries leaves the skipped ones on the forward list in visiting order
        public void NavBar_BackToAnOlderEntryKeepsTheForwardOrder()
        {
            Designer();
            WorkflowData[] flows = { new WorkflowData("A", string.Empty), new WorkflowData("B", string.Empty), new WorkflowData("C", string.Empty), new WorkflowData("D", string.Empty) };
            object selected = null;
            object[] forwardTags = ShellThread.Run(() =>
            {
                // made and clicked on the shell's thread, where the designer keeps its bars
                using (DesignerNavBar bar = new DesignerNavBar())
                {
                    bar.ItemSelected += (s, e) => selected = s;
                    foreach (WorkflowData flow in flows) bar.SetCurrentItem(flow);
                    System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    ToolStripSplitButton back = (ToolStripSplitButton)typeof(DesignerNavBar).GetField("_backButton", own).GetValue(bar);
                    ToolStripSplitButton forward = (ToolStripSplitButton)typeof(DesignerNavBar).GetField("_forwardButton", own).GetValue(bar);
                    typeof(DesignerNavBar).GetMethod("OnBackItemSelected", own).Invoke(bar, new object[] { back, new ToolStripItemClickedEventArgs(back.DropDownItems[2]) });
                    return forward.DropDownItems.Cast<ToolStripItem>().Select(i => i.Tag).ToArray();
                }
            });
            Assert.Same(flows[0], selected);
            Assert.Equal(new object[] { flows[1], flows[2], flows[3] }, forwardTags);
        }

        [Fact] // job 7: export a flow (File > Export, its save dialog answered), then import the .paa (the silent -import path: read the package, then publish)
        public void ExportThenImportPaa_ReadsTheFlowBackAndPublishIsRefusedWithItsStatesError()
        {
            Designer();
            WorkspaceMember exported = NewFlow("Test Imported Flow");
            exported.RevisionedDesignableObject.AddSubDesignableObject(new StateData("Arrived", string.Empty));
            string file = Path.Combine(Path.GetTempPath(), "hR-import-" + Guid.NewGuid().ToString("N") + ".paa");
            bool done = false;
            s_Shell.BeginInvoke(new MethodInvoker(() => { ExportImport.Export(exported); done = true; }));
            Form dialog = null;
            WaitFor(() => (dialog = ShellThread.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Export"))) != null);
            Func<Control, IEnumerable<Control>> all = null;
            all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            s_Shell.BeginInvoke(new MethodInvoker(() =>
            {
                all(dialog).OfType<ComboBox>().First(c => c.Text.EndsWith(".paa")).Text = file;
                all(dialog).OfType<Button>().First(c => c.Text.Replace("&", "") == "Save").PerformClick();
            }));
            WaitFor(() => done);
            List<IWorkspaceMember> imported;
            Assert.True(ExportImport.ImportPAA(file, out imported), "import");
            WorkspaceMember member = (WorkspaceMember)imported.Single();
            Assert.Equal("Test Imported Flow", member.Name);
            Assert.Equal("Arrived", ((WorkflowData)member.RevisionedDesignableObject).StateList.Last().Name);
            Assert.False(member.Publish());                // the silent import publishes; a state without actions is refused
            Assert.Contains("One or more states have errors.", member.Errors);
            Assert.NotNull(ServerFlows.Instance.Get(member.Id));
            File.Delete(file);
        }

        [Fact] // job 8: workspace member state
        public void MemberState_FollowsSaveAndCheckIn()
        {
            Designer();
            WorkspaceMember member = NewFlow("Test State Flow");
            List<string> changed = new List<string>();
            member.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.True(member.IsNew);
            Assert.True(member.IsCheckedOut);
            Assert.True(member.Save());
            Assert.True(member.IsNew);                     // saved, but never checked in or published
            Assert.True(member.CheckIn());
            Assert.False(member.IsNew);
            Assert.False(member.IsCheckedOut);
            Assert.Contains(WorkspaceMember.PROPERTY_IS_CHECKED_OUT, changed);
        }

        [Fact] // job 9: local caches (a member's XML kept on this computer; the flow cache of the catalog)
        public void LocalCache_KeepsAMembersXmlAndTheCatalogKnowsSavedFlows()
        {
            Designer();
            WorkspaceMember member = NewFlow("Test Cached Flow");
            byte[] xml = DoXmlHelper.Serialize(member.RevisionedDesignableObject, "urn:pelmedex:processautomation");
            Assert.True(LocalPersistence.SaveMemberLocally(member, xml));
            Assert.True(LocalPersistence.DoesLocalMemberExist(member));
            byte[] back;
            Assert.True(LocalPersistence.LoadLocalMember(member, out back));
            Assert.Equal(xml, back);

            Assert.True(member.Save());
            WaitFor(() => ServicesManager.Get<IFlowCache>().DoesFlowItemExistWithName(FlowItemCategory.WORKFLOW, "Test Cached Flow"));
        }

        [Fact] // job 10: edit details (the details line and its expression from the chosen variables)
        public void Details_BuildPreviewAndExpressionFromTheManifest()
        {
            Designer();
            WorkflowData workflow = new WorkflowData("Test Details Flow", string.Empty);
            PELMEDEX.ProcessAutomation.DataTypes.StringDataType customer = new PELMEDEX.ProcessAutomation.DataTypes.StringDataType();
            customer.Name = "CustomerName";
            workflow.SchemaList.Add(customer);
            DetailsManifest details = new DetailsManifest(workflow.SearchManifest);
            details.AddDetailsItem(new DetailsItem(customer.Id, true, true));

            Assert.Equal("Customer Name: [value]", DynamicDetailsHelper.BuildDetailsPreview(workflow, details));
            Assert.Contains("CustomerName]", DynamicDetailsHelper.BuildDetailsExpression(workflow, details));
            Assert.Equal(customer, DynamicDetailsHelper.FindDataItemById(customer.Id, workflow));
        }

        [Fact] // job 11: deferred background tasks (one on the scheduler's thread, one handed to the window's thread)
        public void TaskScheduler_RunsBackgroundTasksOffTheCallersThread()
        {
            Designer();
            Assert.True(PELMEDEX.ProcessAutomation.Workspace.TaskScheduler.IsStarted);
            int caller = Thread.CurrentThread.ManagedThreadId, background = 0, foreground = 0;
            PELMEDEX.ProcessAutomation.Workspace.TaskScheduler.Schedule(new Task("test-bg", x => background = Thread.CurrentThread.ManagedThreadId, true));
            PELMEDEX.ProcessAutomation.Workspace.TaskScheduler.Schedule(new Task("test-ui", x => foreground = 1, false));
            WaitFor(() => background != 0 && foreground != 0);
            Assert.NotEqual(caller, background);
        }

        [Fact] // job 11: a task that throws ends neither the scheduler's thread nor the tasks queued behind it
        public void TaskScheduler_RunsTheNextTaskAfterOneThrows()
        {
            Designer();
            bool after = false;
            PELMEDEX.ProcessAutomation.Workspace.TaskScheduler.Schedule(new Task("test-throws", x => { throw new InvalidOperationException("test task fails"); }, true));
            PELMEDEX.ProcessAutomation.Workspace.TaskScheduler.Schedule(new Task("test-after", x => after = true, true));
            WaitFor(() => after);
        }
    }
}
