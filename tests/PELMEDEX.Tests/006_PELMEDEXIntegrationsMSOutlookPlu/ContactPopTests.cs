using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Integrations.MSOutlook.Interfaces;
using PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.ContactPop
{
    /// <summary>The client's main window (the events of the monitored queues come through its message loop).</summary>
    class Prime : PrimeForm { public override void Exit() { } public void Release() { DestroyHandle(); } }

    /// <summary>Plays the Outlook side (043's runtime): hands the engine the Outlook stand-in over the test's mail store.</summary>
    class OutlookHost : Outlook9Interface
    {
        readonly Outlook9._Application _app;
        public OutlookHost(string dataFile) { _app = new Outlook9._Application(dataFile); }
        Outlook9.MAPIFolder Default(string kind) { return _app.GetNamespace("MAPI").GetDefaultFolder(kind); }
        public Outlook9.MAPIFolder GetInboxFolder() { return Default("Inbox"); }
        public Outlook9.MAPIFolder GetDefaultContactFolder() { return Default("Contacts"); }
        public Outlook9.MAPIFolder GetDefaultJournalFolder() { return Default("Journal"); }
        public Outlook9._Application GetApp() { return _app; }
    }

    /// <summary>Plays the Outlook client's administration object that the configuration page is handed.</summary>
    class Admin : OutlookClientAdministration
    {
        public Hashtable RegisteredContactPopEngines { get; } = new Hashtable();
        public ContactPopEngineInfo RegisterContactPopEngine(string Name, string DisplayString, string Version, ContactPopEngineRuntime Engine, bool IsConfigurable, UserCancelledContactPopLookupDelegate CancelDelegate) { return null; }
        public void UnregisterContactPopEngine(string EngineName) { }
        public ContactPopEngineInfo GetRegisteredContactPopEngineInfo(string EngineName) { return null; }
        public bool IsInboundContactPopEnabled() { return true; }
        public bool IsOutboundContactPopEnabled() { return true; }
    }

    /// <summary>The lookup toast of the Outlook client: records the progress lines; OnLine may act on one.</summary>
    class Progress : ContactEnginePopStatus
    {
        public readonly List<string> Lines = new List<string>();
        public Action<string> OnLine;
        public void UpdateLookupProgress(string LookupState) { Lines.Add(LookupState); if (OnLine != null) OnLine(LookupState); }
    }

    /// <summary>
    /// Runs the contact-pop plug-in as the Outlook-hosted client does: alice logged on with her queue monitored, the engine
    /// of the plug-in initialized with the Outlook stand-in over a mail store of the test (Contacts with 7 contacts and a
    /// Partners sub-folder, Journal). Calls come from the server stand-in; the UI thread is the test thread.
    /// </summary>
    [Collection("Trace")]
    public class ContactPopTests : IDisposable
    {
        const string Store = @"<MailStore StoreID=""POPSTORE"">
  <Folder Name=""Inbox"" Default=""Inbox"" DefaultItemType=""olMailItem"" />
  <Folder Name=""Contacts"" Default=""Contacts"" DefaultItemType=""olContactItem"">
    <Contact FullName=""Bob Baker"" CompanyName=""Baker Ltd"" BusinessTelephoneNumber=""(317) 555-0101"" MobileTelephoneNumber=""317-555-0199"" />
    <Contact FullName=""Ann Ames"" BusinessTelephoneNumber=""(317) 555-0102"" />
    <Contact FullName=""Cid Cole"" BusinessTelephoneNumber=""(317) 555-0103"" />
    <Contact FullName=""Dee Dunn"" HomeTelephoneNumber=""(317) 555-0104"" />
    <Contact FullName=""Eve Enns"" HomeTelephoneNumber=""(317) 555-0105"" />
    <Contact FullName=""Fay Fox"" MobileTelephoneNumber=""(317) 555-0106"" />
    <Contact FullName=""Gus Gray"" MobileTelephoneNumber=""(317) 555-0107"" />
    <Folder Name=""Partners"" DefaultItemType=""olContactItem"">
      <Contact FullName=""Dan Drake"" CompanyName=""Drake GmbH"" BusinessTelephoneNumber=""(415) 555-0123"" />
      <Contact FullName=""Flower Shop"" BusinessTelephoneNumber=""800-FLOWERS"" />
    </Folder>
  </Folder>
  <Folder Name=""Journal"" Default=""Journal"" DefaultItemType=""olJournalItem"" />
</MailStore>";
        static readonly OutlookHost Host;
        static ContactPopEngine Engine { get { return PlugInSupport.EngineInstance; } }
        readonly IServiceLocator _before = ServiceLocator.Current;
        readonly Prime _form;
        readonly List<long> _calls = new List<long>();

        static ContactPopTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-contactpop-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            string store = Path.Combine(Path.GetTempPath(), "pelmedex-outlook-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(store, Store);
            Host = new OutlookHost(store);
        }

        public ContactPopTests()
        {
            ServiceLocator.Initialize(new Desktop.Locator());
            _form = new Prime();
            _form.Handle.ToString();
            if (!ConnManager.Up)
            {
                var doc = ConnManager.DocSettings;
                doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
            if (string.IsNullOrEmpty(LocalSettings.LocalStorageSubkey)) LocalSettings.SetDefaultLocalStorageSubKey(ConnManager.DocSettings);   // as at logon
            MonitoredQueuesEvents.Instance.ToString();
            Assert.True(Until(() => MonitoredQueuesData.Instance.MyInteractions != null));
            Assert.True(Engine.Initialize(Host));   // what the Outlook client does with the registered engine
            SelectFolders("Contacts");
        }

        public void Dispose()
        {
            foreach (long id in _calls) StandInServer.Instance.Disconnect(id);
            ConnManager.DocSettings.SetValue("PerformExtendedContactPopLookup", "false");
            SelectFolders("Contacts");
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _form).ToList()) f.Close();
            _form.Release();
            ServiceLocator.Initialize(_before);
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        static void Pump(int ms) { for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents(); }
        /// <summary>The caption and message of a message box (Mono's box paints its message from a field of its own).</summary>
        static string BoxText(Form box) { return box.Text + "|" + string.Join("|", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))); }
        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        static T Control<T>(Control parent, string name) where T : Control { return (T)parent.Controls.Find(name, true).Single(); }
        /// <summary>Brings a tab of the page to the front (a button on a hidden tab does not click).</summary>
        static void Tab(Form page, string name) { Control<TabControl>(page, "contactPopEngineConfig").SelectedTab = Control<TabPage>(page, name); }

        static Outlook9.MAPIFolder Folder(string name)
        {
            Outlook9.MAPIFolder contacts = Host.GetDefaultContactFolder();
            return name == contacts.Name ? contacts : contacts.Folders.Item(1);
        }
        static Outlook9.ContactItem Contact(string fullName) { return (Outlook9.ContactItem)Folder(fullName == "Dan Drake" || fullName == "Flower Shop" ? "Partners" : "Contacts").Items.Find("[FullName]=\"" + fullName + "\""); }
        static List<Outlook9.JournalItem> Journal() { return Host.GetDefaultJournalFolder().Items.Cast<Outlook9.JournalItem>().ToList(); }

        /// <summary>Saves the folders the engine searches, as the configuration page does.</summary>
        static void SelectFolders(params string[] names)
        {
            var list = new MAPIFolderWrapperArrayList();
            foreach (string n in names) list.Add(Folder(n));
            PlugInSupport.Config.SearchFoldersXML = list.GetXmlStr();
        }

        /// <summary>A call to alice from the number; returns the client's interaction once her queue shows it.</summary>
        Interaction Call(string number)
        {
            var call = StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice", new Dictionary<string, string> { { "Eic_RemoteName", "Caller " + number }, { "Eic_RemoteId", number } });
            _calls.Add(call.Id);
            var intc = new Interaction(call.Id);
            Assert.True(Until(() => ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_ObjectType", out string type) && type == "Call"));
            return intc;
        }

        static void CloseInspector(Outlook9.OutlookItem item) { Assert.NotNull(item.GetInspector); item.GetInspector.CloseWindow(); }

        [Fact] // job 1: the plug-in is required and registers its engine only inside Outlook; outside it Initialize and Shutdown leave things be
        public void PluginRegistersTheEngineOnlyInsideOutlook()
        {
            var identity = new ContactPopPluginIdentity();
            Assert.Equal("ContactPop", identity.GetKeyName());
            Assert.True(identity.ShouldBeRequired());
            Assert.Equal("Outlook Contact Pop", identity.GetDescription());
            Assert.Equal(typeof(PlugInSupport), identity.GetImplementedType(typeof(APluginTransition)));
            Assert.False(InterfaceHelpers.RunningInOutlook);          // this process is not OUTLOOK.EXE
            var plugin = new PlugInSupport();
            plugin.Initialize();                                       // traces "not running in the Outlook executable"
            plugin.Shutdown();
            Assert.NotNull(ContactPopEngine.LookupCancelDelegate);     // what Initialize hands Outlook with the engine
            Assert.Same(Engine, ContactPopEngine.Instance);
        }

        [Fact] // job 2: a call from Bob Baker's number pops his contact; a number that matches no contact pops nothing and says so
        public void CallPopsTheMatchingContactOrReportsNoMatch()
        {
            var found = new Progress();
            Assert.True(Engine.ProcessInboundInteraction(Call("+1 317 555 0101"), found));
            Assert.Contains("Found Outlook contact Bob Baker for +1 317 555 0101", found.Lines);
            CloseInspector(Contact("Bob Baker"));

            var missed = new Progress();
            Assert.False(Engine.ProcessOutboundInteraction(Call("3175550999"), missed));
            Assert.Equal("No Outlook contact found for 3175550999", missed.Lines.Last());
        }

        [Fact] // job 3: with journal entries "only for recognized callers", the connected call from Bob gets an entry linked to him; the unknown number gets none
        public void ConnectedCallsGetJournalEntriesForRecognizedCallers()
        {
            PlugInSupport.Config.CreateJournalEntryForConnectedInbound = true;
            PlugInSupport.Config.CreateJournalEntryForConnectedInboundMode = ConfigSettings.CreateMode.CreateForRecognized;
            try
            {
                int before = Journal().Count;
                Interaction bob = Call("3175550101"), unknown = Call("3175550998");
                Assert.True(Engine.ProcessInboundInteraction(bob, null));
                Assert.False(Engine.ProcessInboundInteraction(unknown, null));
                CloseInspector(Contact("Bob Baker"));
                StandInServer.Instance.Pickup(_calls[0], "alice");
                // the entry joins the folder before its fields are set (on the event thread); it is done once shown
                Assert.True(Until(() => Journal().Count == before + 1 && Journal().Last().GetInspector != null));
                Outlook9.JournalItem entry = Journal().Last();
                Assert.Equal("Inbound call from Bob Baker (3175550101)", entry.Subject);
                Assert.Equal("Phone Call", entry.Type);
                Assert.Same(Contact("Bob Baker"), entry.Links.Item(1));
                CloseInspector(entry);

                StandInServer.Instance.Pickup(_calls[1], "alice");
                Assert.True(Until(() => StandInServer.Instance.Find(_calls[1]).State == "C"));
                Pump(1000);                                            // let the connect event through
                Assert.Equal(before + 1, Journal().Count);
            }
            finally
            {
                PlugInSupport.Config.CreateJournalEntryForConnectedInbound = false;
            }
        }

        [Fact] // job 4: the configuration page shows the journal options, looks up a test number, and OK saves the options
        public void ConfigurationPageLooksUpATestNumberAndSavesTheOptions()
        {
            PlugInSupport.Config.CreateJournalEntryForConnectedOutbound = false;
            using (var page = new ContactPopConfigPage(new Admin()))
            {
                page.Show();
                Assert.False(Control<CheckBox>(page, "createOutboundJournalEntries").Checked);
                Assert.True(Control<RadioButton>(page, "createOnlyForRecognizedContactsOutgoing").Checked);

                Tab(page, "tabPageSimulateLookup");
                Control<TextBox>(page, "samplePhoneNumber").Text = "(317) 555-0101";
                Button lookup = Control<Button>(page, "testNumberLookup");
                Assert.True(lookup.Enabled);
                ListView results = Control<ListView>(page, "results");
                // The button runs PerformLookup on a thread of its own, which ends with a message box; here it runs on this
                // thread (Mono's X11 driver can hang with a second thread's modal box), the box closed from a timer.
                using (var t = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    t.Tick += (s, e) => { foreach (Form b in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox") && f.Visible).ToList()) b.BeginInvoke(new MethodInvoker(b.Close)); };
                    t.Start();
                    typeof(ContactPopConfigPage).GetMethod("PerformLookup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
                }
                Assert.Equal("Look Up", lookup.Text);
                var lines = results.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
                Assert.Contains("Searching contact folder 'Contacts'", lines);
                Assert.Contains("        Full name: Bob Baker", lines);
                Assert.Equal("Contact found: Bob Baker", lines.Last());

                Control<CheckBox>(page, "createOutboundJournalEntries").Checked = true;
                Control<RadioButton>(page, "createForAllCallsOutgoing").Checked = true;
                Control<Button>(page, "okButton").PerformClick();
            }
            var saved = new ConfigSettings();                          // read back from the local settings
            Assert.True(saved.CreateJournalEntryForConnectedOutbound);
            Assert.Equal(ConfigSettings.CreateMode.AlwaysCreate, saved.CreateJournalEntryForConnectedOutboundMode);
            PlugInSupport.Config.CreateJournalEntryForConnectedOutbound = false;
            PlugInSupport.Config.CreateJournalEntryForConnectedOutboundMode = ConfigSettings.CreateMode.CreateForRecognized;
        }

        [Fact] // job 5: the folder picker offers the contact folders; moving Partners over and OK makes the engine search it too
        public void FolderPickerAddsPartnersToTheSearchedFolders()
        {
            var missed = new Progress();
            Assert.False(Engine.ProcessInboundInteraction(Call("4155550123"), missed));
            using (var page = new ContactPopConfigPage(new Admin()))
            {
                page.Show();
                ListBox available = Control<ListBox>(page, "availableContactFolders"), selected = Control<ListBox>(page, "selectedContactFolders");
                Assert.Equal(new[] { "Partners" }, available.Items.Cast<object>().Select(o => o.ToString()).ToArray());
                Assert.Equal(new[] { "Contacts" }, selected.Items.Cast<object>().Select(o => o.ToString()).ToArray());
                available.SelectedIndex = 0;
                Assert.Equal("Contacts : Partners", Control<Label>(page, "folderPath").Text);
                Control<Button>(page, "moveRight").PerformClick();
                Assert.Equal(2, selected.Items.Count);
                Assert.False(Control<Label>(page, "noSelectedFoldersError").Visible);
                Control<Button>(page, "okButton").PerformClick();
            }
            var saved = new MAPIFolderWrapperArrayList();
            Assert.True(saved.PopulateFromLocalSetting(Host, ConfigSettings.SELECTED_CONTACT_SEARCH_FOLDERS, null));
            Assert.Equal(new[] { "Contacts", "Partners" }, saved.Cast<object>().Select(o => o.ToString()).ToArray());
            var found = new Progress();
            Assert.True(Engine.ProcessInboundInteraction(Call("4155550123"), found));
            Assert.Contains("Found Outlook contact Dan Drake for 4155550123", found.Lines);
            CloseInspector(Contact("Dan Drake"));
        }

        [Fact] // job 6: the mapping dialog refuses a letter that another digit has, takes new characters, and Reset brings the defaults back
        public void CharacterMappingsAreEditedCheckedAndReset()
        {
            ConnManager.DocSettings.SetValue("PerformExtendedContactPopLookup", "true");   // else the page has no mappings tab
            using (var page = new ContactPopConfigPage(new Admin()))
            {
                page.Show();
                Tab(page, "tabPageCharacterMappings");
                ListBox mappings = Control<ListBox>(page, "lstCharacterMappings");
                Assert.Equal(10, mappings.Items.Count);
                var said = new List<string>();
                // Each modal dialog is answered from a timer on this thread (the modal loops pump it); a step is taken
                // off the list before it acts, so a dialog that its action opens is answered by the next step.
                var steps = new List<Tuple<string, Action<Form>>>();
                int next = 0, idle = 0;
                Func<string, Form> open = type => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name.Contains(type) && f.Visible);
                using (var t = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    t.Tick += (s, e) =>
                    {
                        Form f = next < steps.Count ? open(steps[next].Item1) : null;
                        if (f != null) { idle = 0; Action<Form> act = steps[next++].Item2; f.BeginInvoke(new MethodInvoker(() => act(f))); }   // acts outside the tick (a timer does not tick again inside its own handler)
                        else if (++idle > 50)   // a dialog no step expects: close it rather than hang
                            foreach (Form x in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList()) x.Close();
                    };
                    t.Start();

                    // digit 0 gets "Oo": 'O' is 6's (the refused OK leaves the dialog under Mono, whose OK button closes it; the guard would cancel it elsewhere)
                    steps.Add(Tuple.Create<string, Action<Form>>("CharacterMappingDlg", d => { Control<TextBox>(d, "txtSourceChars").Text = "Oo"; Control<Button>(d, "okButton").PerformClick(); }));
                    steps.Add(Tuple.Create<string, Action<Form>>("MessageBox", b => { said.Add(BoxText(b)); b.Close(); }));
                    mappings.SelectedIndex = 0;
                    Control<Button>(page, "editMapping").PerformClick();
                    Assert.Contains(said, x => x.Contains("The character 'O' cannot be mapped to '0' because it is already mapped to '6'."));
                    Assert.Equal("", ((CharacterMappings)mappings.Items[0]).SourceChars);

                    // digit 1 gets "+*", sorted
                    steps.Add(Tuple.Create<string, Action<Form>>("CharacterMappingDlg", d => { Control<TextBox>(d, "txtSourceChars").Text = "+*"; Control<Button>(d, "sort").PerformClick(); Control<Button>(d, "okButton").PerformClick(); }));
                    mappings.SelectedIndex = 1;
                    Control<Button>(page, "editMapping").PerformClick();
                    Assert.Equal("*+", ((CharacterMappings)mappings.Items[1]).SourceChars);

                    // Reset, answered Yes
                    steps.Add(Tuple.Create<string, Action<Form>>("MessageBox", b => b.DialogResult = DialogResult.Yes));
                    Control<Button>(page, "resetMappings").PerformClick();
                    Assert.Equal("", ((CharacterMappings)mappings.Items[1]).SourceChars);
                    Assert.Equal("PQRSpqrs", ((CharacterMappings)mappings.Items[7]).SourceChars);
                    Assert.Equal(steps.Count, next);
                }
            }
        }

        [Fact] // job 7: cancelling from the lookup toast stops the character-mapped scan (800-FLOWERS is not reached); a saved folder that is gone shows an error toast
        public void LookupIsCancelledAndMissingFoldersAreReported()
        {
            ConnManager.DocSettings.SetValue("PerformExtendedContactPopLookup", "true");   // the character-mapped scan of every contact
            SelectFolders("Contacts", "Partners");
            var found = new Progress();
            Assert.True(Engine.ProcessInboundInteraction(Call("8003569377"), found));
            Assert.Contains("Found Outlook contact Flower Shop for 8003569377", found.Lines);
            CloseInspector(Contact("Flower Shop"));

            Interaction cancelled = Call("8003569377");
            var toast = new Progress();
            toast.OnLine = line => { if (line == "Searching Outlook contacts...") ContactPopEngine.LookupCancelDelegate(cancelled); };   // the toast's Cancel
            Assert.False(Engine.ProcessInboundInteraction(cancelled, toast));
            Assert.Equal("No Outlook contact found for 8003569377", toast.Lines.Last());

            // the saved selection names a folder that no longer exists
            string xml = PlugInSupport.Config.SearchFoldersXML;
            PlugInSupport.Config.SearchFoldersXML = xml.Replace(Folder("Partners").EntryID, "POPSTORE-999999");
            Assert.False(Engine.ProcessInboundInteraction(Call("3175550101"), null));
            Form error = null;
            Assert.True(Until(() => (error = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "ErrorToast")) != null));
            Assert.Equal("The Outlook contact folders could not be searched. Check the contact pop configuration.", ((Label)Field(error, "info")).Text);
            error.Close();
        }
    }
}
