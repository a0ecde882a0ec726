using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Directory;
using Xunit;

namespace PELMEDEX.Tests.Directories  // not ".Directory": that namespace would hide System.IO.Directory from the other parts' tests
{
    /// <summary>Runs 044 as the client does: alice logged on through ConnManager to the stand-in server (a copy of the default data file).</summary>
    [Collection("Trace")]
    public class DirectoryTests : IDisposable
    {
        readonly IServiceLocator _before = ServiceLocator.Current;

        static DirectoryTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-directory-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
        }

        public DirectoryTests()
        {
            ServiceLocator.Initialize(new Desktop.Locator());
            if (PrimeForm.Form == null) new Desktop.Prime();
            Desktop.DesktopTests.Connect();
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is PrimeForm)).ToList()) f.Close();
            ServiceLocator.Initialize(_before);
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }

        static DirectoryMetadata Metadata(string name)
        {
            var conf = new DirectoryConfiguration(DirectoriesManager.GetInstance(ConnManager.IceLibSession));
            Exception error = null; bool done = false;
            conf.StartWatchingAsync((s, e) => { error = e.Error; done = true; }, null);
            Assert.True(Until(() => done)); Assert.Null(error);
            return conf.GetList().Single(m => m.Id == name);
        }

        /// <summary>The named directory of the server, watched as the directory page watches it.</summary>
        static ContactDirectory Watched(string name)
        {
            var dir = new ContactDirectory(DirectoriesManager.GetInstance(ConnManager.IceLibSession), Metadata(name));
            Exception error = null; bool done = false;
            dir.StartWatchingAsync(new ContactDirectoryWatchSettings(0, 1000, new List<ContactFilterItem>(), new List<ContactSortItem>()), (s, e) => { error = e.Error; done = true; }, null);
            Assert.True(Until(() => done)); Assert.Null(error);
            return dir;
        }
        static ContactEntry Contact(ContactDirectory dir, string lastName) { return dir.GetList().Single(c => c.LastName == lastName); }

        const System.Reflection.BindingFlags Inside = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

        /// <summary>A call from Kim Key that alice has picked up.</summary>
        static ServerInteraction PickedUpCall()
        {
            ServerInteraction call = StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice",
                new Dictionary<string, string> { { "Eic_RemoteName", "Kim Key" }, { "Eic_RemoteTn", "+1 317 555 0188" } });
            StandInServer.Instance.Pickup(call.Id, "alice");
            return call;
        }

        /// <summary>A directory page as 022 makes it, shown in a window and initialized; gives the control it hosts.</summary>
        static T ShownPage<T>(PageDescription pd) where T : Control
        {
            var page = new DirectoryPage(pd) { Dock = DockStyle.Fill };
            var form = new Form { Width = 800, Height = 500 };
            form.Controls.Add(page);
            form.Show();
            page.InitializeControl();
            return (T)typeof(DirectoryPage).GetField("_containedDirectoryCtrl", Inside).GetValue(page);
        }

        static int RowOf(DataGridView grid, string lastName)
        {
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["LastName"].Value == lastName).Index;
        }

        [Fact] // job 3: the dial link of a contact's number places a call to that number, extension included
        public void PhoneNumberControlDialsTheNumber()
        {
            using (var pn = new PhoneNumberControl())
            {
                pn.Number = new DirectoryPhoneNumber("1002", "", false);
                var dial = (LinkLabel)pn.Controls["_llblDial"];
                Assert.True(dial.Enabled);
                typeof(PhoneNumberControl).GetMethod("llblDial_LinkClicked", Inside)
                    .Invoke(pn, new object[] { dial, new LinkLabelLinkClickedEventArgs(null) });
                Assert.True(Until(() => StandInServer.Instance.QueueContents("User:bob").Any(i => i["Eic_RemoteId"] == "alice" && !i.IsDisconnected)));
            }
        }

        [Fact] // job 4: transferring the selected call to a contact's business number puts it on that user's queue
        public void TransferToContactMovesTheCall()
        {
            var bob = Contact(Watched("Company Directory"), "Baker");
            ServerInteraction call = PickedUpCall();
            var transfer = new TransferBusinessAction();
            transfer.Contact = bob;
            transfer.SetInteractionAndQueue(new Interaction(call.Id), "User:alice");
            Assert.True(Until(() => transfer.Enabled));
            transfer.PerformAction();
            Assert.True(Until(() => call.Queues.Contains("User:bob")));
        }

        [Fact] // job 9: the properties dialog shows a contact and OK writes the edited fields back to the server
        public void PropertiesDialogSavesTheEditedContact()
        {
            var customers = Watched("Customers");
            using (var dlg = new PropertiesDialog(Contact(customers, "Doe"), customers))
            {
                dlg.Show();
                var company = dlg.Controls.Find("_textCompany", true).Single();
                Assert.Equal("Doe Ltd", company.Text);
                Assert.Contains("Dan", dlg.Text);
                company.Text = "Doe Holdings";
                dlg.Controls.Find("_btOk", true).OfType<Button>().Single().PerformClick();
                Assert.True(Until(() => StandInServer.Instance.FindDirectory("Customers").Contacts.Single(c => c.Id == "c1")["CompanyName"] == "Doe Holdings"));
            }
        }

        [Fact] // job 1: the directory page lists the directory's contacts, and a double-click on one dials it
        public void DirectoryPageDialsTheDoubleClickedContact()
        {
            var dc = ShownPage<ContainedDirectoryControl>(PageDescription.CreateDirectoryPageDescription("Company Directory", false, "Company"));
            var grid = dc.DirectoryDataGridView;
            Assert.True(Until(() => grid.Rows.Count == 3));
            Assert.Equal("Status", grid.Columns["StatusStatus"].HeaderText); // headers are words, not column names
            Assert.Equal("Business Phone 2", grid.Columns["BusinessPhone2"].HeaderText);
            int row = RowOf(grid, "Baker");
            grid.CurrentCell = grid["LastName", row];
            typeof(DataGridView).GetMethod("OnCellDoubleClick", Inside).Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["LastName"].Index, row) });
            Assert.True(Until(() => StandInServer.Instance.QueueContents("User:bob").Any(i => i["Eic_RemoteId"] == "alice" && !i.IsDisconnected)));
        }

        [Fact] // job 2: a speed-dial page shows a tile for each contact linked into the user's speed-dial list
        public void SpeedDialPageShowsTheLinkedContact()
        {
            string list = StandInServer.Instance.CreateSpeedDial("alice", "Favourites " + Guid.NewGuid().ToString("N"));
            var company = Watched("Company Directory");
            Exception error = null; bool done = false;
            company.CreateSpeedDialLinkAsync(Metadata(list), Contact(company, "Baker"), ContactPrimaryNumberDesignation.BusinessPhone, (s, e) => { error = e.Error; done = true; }, null);
            Assert.True(Until(() => done)); Assert.Null(error);
            var sd = ShownPage<SpeedDialControl>(PageDescription.CreateSpeedDialPageDescription(list, false, "Favourites"));
            var tiles = (SpeedDialContactList)typeof(SpeedDialControl).GetField("m_contactControls", Inside).GetValue(sd);
            Assert.True(Until(() => tiles.Count == 1));
            Assert.Equal("Bob", tiles[0].ContactEntry.FirstName);

            // job 2, keys: with the page a little wider than one tile, moving to the end of the row selects the tile
            var panel = (Panel)typeof(SpeedDialControl).GetField("_panelBorder", Inside).GetValue(sd);
            sd.FindForm().Width += sd.ContactWidth + 3 - panel.Width;
            Assert.Equal(sd.ContactWidth + 3, panel.Width);
            Assert.True(sd.SelectContactAtIndex(0));
            Assert.True(sd.SelectLastContactOnRow());

            // job 7, default number: in a speed-dial list the contact's default number can be set, and Dial then dials it
            string mobile = "+1 317 555 " + new Random().Next(1000, 9999);
            StandInServer.Instance.UpdateContacts(list, new[] { new ServerContact { Id = tiles[0].ContactEntry.EntryId, Fields = { { "MobilePhone", mobile } } } });
            var setDefault = new SetDefaultNumberToMobilePhoneAction { Directory = sd };
            setDefault.Contact = Contact(Watched(list), "Baker");
            Assert.True(setDefault.Enabled);
            setDefault.PerformAction();
            Assert.True(Until(() => StandInServer.Instance.FindDirectory(list).Contacts.Single()["PrimaryNumberDesignation"] == "MobilePhone"));
            var dial = new DialDefaultAction { Directory = sd };
            dial.Contact = Contact(Watched(list), "Baker");
            dial.PerformAction();
            Assert.True(Until(() => StandInServer.Instance.QueueContents("User:alice").Any(i => i["Eic_RemoteTn"] == mobile)));
        }

        [Fact] // job 5: consulting a contact opens the consult window and calls the contact while the caller waits
        public void ConsultContactCallsTheContact()
        {
            ServerInteraction call = PickedUpCall();
            var consult = new ConsultDefaultAction();
            consult.Contact = Contact(Watched("Company Directory"), "Baker");
            consult.SetInteractionAndQueue(new Interaction(call.Id), "User:alice");
            Assert.True(Until(() => consult.Enabled));
            consult.PerformAction();
            Assert.True(Until(() => Application.OpenForms.OfType<PELMEDEX.ThinClient.Interactions.ConsultCallForm>().Any()));
            Assert.True(Until(() => StandInServer.Instance.QueueContents("User:bob").Any(i => i["Eic_RemoteId"] == "alice" && !i.IsDisconnected)));
        }

        [Fact] // job 6: e-mailing a contact from the workgroup opens a new e-mail addressed to the contact
        public void EmailFromWorkgroupAddressesTheContact()
        {
            ServiceLocator.Initialize(PELMEDEX.Tests.Interactions.Services.Instance); // the client's kernel, which the e-mail window's parts come from
            WorkgroupDetailsManager.MemberOf.NewConn(); // as at logon: the workgroups alice is a member of (Sales has a mailbox)
            Assert.True(Until(() => WorkgroupDetailsManager.MemberOf.Workgroups.Contains("Sales")));
            var email = new EmailBusinessFromWorkgroupAction();
            email.Contact = Contact(Watched("Company Directory"), "Baker");
            Assert.True(email.Enabled);
            email.PerformAction();
            Assert.True(Until(() => Application.OpenForms.OfType<PELMEDEX.ThinClient.Interactions.InteractionForm>().Any()));
            Assert.True(Until(() => StandInServer.Instance.QueueContents("User:alice").Any(i => i.Kind == InteractionKind.Email && i[StandInServer.ResponseTo].Contains("bob@localhost") && i[StandInServer.EmailFrom] == "sales@localhost")));
        }

        [Fact] // job 7: camping on a contact puts the contact on the camp list and checks the action
        public void CampOnContactJoinsTheCampList()
        {
            var bob = Contact(Watched("Company Directory"), "Baker");
            var camp = new CampAction();
            camp.Contact = bob;
            Assert.True(camp.Enabled);
            camp.PerformAction();
            Assert.True(PELMEDEX.ThinClient.Alerting.Campground.IsCamping(bob));
            Assert.True(camp.Checked);
            camp.PerformAction();
            Assert.False(PELMEDEX.ThinClient.Alerting.Campground.IsCamping(bob));
        }

        [Fact] // job 8: parking the selected call on a contact holds it on the contact's extension; sending one to voicemail leaves the contact a voicemail
        public void ParkOnContactHoldsTheCallOnTheirQueue()
        {
            ServerInteraction toVoicemail = PickedUpCall();
            var voicemail = new SendToVoicemailAction();
            voicemail.Contact = Contact(Watched("Company Directory"), "Clark"); // the data file gives carol's voicemail location
            voicemail.SetInteractionAndQueue(new Interaction(toVoicemail.Id), "User:alice");
            Assert.True(Until(() => voicemail.Enabled));
            voicemail.PerformAction();
            Assert.True(Until(() => StandInServer.Instance.VoicemailsOf("carol").Any(v => v.Id == "vm-" + toVoicemail.Id)));

            ServerInteraction call = PickedUpCall();
            var park = new ParkAction();
            park.Contact = Contact(Watched("Company Directory"), "Baker");
            park.SetInteractionAndQueue(new Interaction(call.Id), "User:alice");
            Assert.True(Until(() => park.Enabled));
            park.PerformAction();
            Assert.True(Until(() => call.Queues.Contains("User:bob") && call.State == "P"));
        }

        [Fact] // job 10: a call dropped on a contact's row is blind-transferred to the contact's default number
        public void CallDroppedOnContactIsTransferred()
        {
            ServerInteraction call = PickedUpCall();
            var dc = ShownPage<ContainedDirectoryControl>(PageDescription.CreateDirectoryPageDescription("Company Directory", false, "Company"));
            var grid = dc.DirectoryDataGridView;
            Assert.True(Until(() => grid.Rows.Count == 3));
            var cell = grid.GetCellDisplayRectangle(grid.Columns["LastName"].Index, RowOf(grid, "Baker"), false);
            var at = grid.PointToScreen(new System.Drawing.Point(cell.X + 2, cell.Y + 2));
            var data = new DataObject("PELMEDEX.ThinClient.Interaction", new Interaction(call.Id));
            data.SetData("ScopedQueueName", "User:alice");
            var args = new DragEventArgs(data, 1, at.X, at.Y, DragDropEffects.All, DragDropEffects.None);
            typeof(Control).GetMethod("OnDragOver", Inside).Invoke(grid, new object[] { args });
            Assert.Equal(DragDropEffects.Move, args.Effect);
            typeof(Control).GetMethod("OnDragDrop", Inside).Invoke(grid, new object[] { args });
            Assert.True(Until(() => call.Queues.Contains("User:bob")));
        }

        [Fact] // job 11: a contact's context menu holds the page's actions and the edit handler's items; its delete item removes the contact
        public void ContextMenuDeletesTheContact()
        {
            string last = "Zed" + Guid.NewGuid().ToString("N").Substring(0, 8);
            StandInServer.Instance.UpdateContacts("Customers", new[] { new ServerContact { Id = "", Fields = { { "FirstName", "Zoe" }, { "LastName", last }, { "BusinessPhone", "+1 317 555 0177" } } } });
            var dc = ShownPage<ContainedDirectoryControl>(PageDescription.CreateDirectoryPageDescription("Customers", false, "Customers"));
            var grid = dc.DirectoryDataGridView;
            Assert.True(Until(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells["LastName"].Value == last)));
            grid.CurrentCell = grid["LastName", RowOf(grid, last)];
            var args = new PELMEDEX.Client.Common.UI.DirectoryContextMenuStripNeededEventArgs(dc.SelectedContactEntry);
            typeof(ContainedDirectoryControl).GetMethod("OnDirectoryContextMenuStripNeeded", Inside).Invoke(dc, new object[] { args });
            var menu = (FullDirectoryMenu)args.ContextMenuStrip;
            menu.Show(grid, System.Drawing.Point.Empty);
            Assert.Contains(menu.Items.Cast<ToolStripItem>(), i => i.Available && i.Enabled && i.Text == Localization.LoadString("ACTION_DIAL_DEFAULT"));
            menu.Items.Cast<ToolStripItem>().Single(i => i.Available && i.Text == Localization.LoadString("DELETE_ENTRY")).PerformClick();
            Assert.True(Until(() => !StandInServer.Instance.FindDirectory("Customers").Contacts.Any(c => c["LastName"] == last)));
        }

        [Fact] // job 12: a changed column width is saved to the user's profile and the next directory control shows it
        public void ColumnWidthIsSavedAndRestored()
        {
            using (var first = new ContainedDirectoryControl("Customers"))
            {
                first.DirectoryDataGridView.Columns["Department"].Width = 173;
                Assert.True(Until(() =>
                {
                    var saved = new PELMEDEX.IceLib.Connection.Extensions.CustomProfile(ConnManager.IceLibSession).GetProfileItem("Directories.Customers", "DirectoryState");
                    return saved != null && ((PELMEDEX.Client.Common.UI.DirectoryState)saved.Value).Columns.Any(c => c.ColumnName == "Department" && c.Width == 173);
                }));
            }
            using (var second = new ContainedDirectoryControl("Customers"))
                Assert.Equal(173, second.DirectoryDataGridView.Columns["Department"].Width);
        }
    }
}
