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

        /// <summary>The named directory of the server, watched as the directory page watches it.</summary>
        static ContactDirectory Watched(string name)
        {
            var mgr = DirectoriesManager.GetInstance(ConnManager.IceLibSession);
            var conf = new DirectoryConfiguration(mgr);
            Exception error = null; bool done = false;
            conf.StartWatchingAsync((s, e) => { error = e.Error; done = true; }, null);
            Assert.True(Until(() => done)); Assert.Null(error);
            var dir = new ContactDirectory(mgr, conf.GetList().Single(m => m.Id == name));
            done = false;
            dir.StartWatchingAsync(new ContactDirectoryWatchSettings(0, 1000, new List<ContactFilterItem>(), new List<ContactSortItem>()), (s, e) => { error = e.Error; done = true; }, null);
            Assert.True(Until(() => done)); Assert.Null(error);
            return dir;
        }
        static ContactEntry Contact(ContactDirectory dir, string lastName) { return dir.GetList().Single(c => c.LastName == lastName); }

        [Fact] // job 3: the dial link of a contact's number places a call to that number, extension included
        public void PhoneNumberControlDialsTheNumber()
        {
            using (var pn = new PhoneNumberControl())
            {
                pn.Number = new DirectoryPhoneNumber("1002", "", false);
                var dial = (LinkLabel)pn.Controls["_llblDial"];
                Assert.True(dial.Enabled);
                typeof(PhoneNumberControl).GetMethod("llblDial_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(pn, new object[] { dial, new LinkLabelLinkClickedEventArgs(null) });
                Assert.True(Until(() => StandInServer.Instance.QueueContents("User:bob").Any(i => i["Eic_RemoteId"] == "alice" && !i.IsDisconnected)));
            }
        }

        [Fact] // job 4: transferring the selected call to a contact's business number puts it on that user's queue
        public void TransferToContactMovesTheCall()
        {
            var bob = Contact(Watched("Company Directory"), "Baker");
            ServerInteraction call = StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice",
                new Dictionary<string, string> { { "Eic_RemoteName", "Kim Key" }, { "Eic_RemoteTn", "+1 317 555 0188" } });
            StandInServer.Instance.Pickup(call.Id, "alice");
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
    }
}
