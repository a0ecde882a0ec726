/*
 * xUnit tests that drive the Tracker plug-in through its public classes and, through reflection,
 * its private members, against the server data in ServerData.xml. The static constructor runs once
 * for the class and builds all shared state in order: server data file, service locator, desktop
 * connection, main form, loaded plug-ins, plug-in initialization and then the private Tracker data
 * load. Every test reads the same static Tracker data and the same server, so records one test
 * adds stay visible to the others. The helpers find the Tracker plug-in object, pump the WinForms
 * message loop while waiting, and read private fields or call private methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Server;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.PlugIn.Tracker;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using Xunit;

namespace PELMEDEX.Tests.Tracker
{
    /// <summary>
    /// The Tracker plug-in, loaded from the client's built-in plug-in list. The stand-in server refuses the Tracker licence,
    /// so the plug-in stops there in the client; each job is then driven from behind that check through the plug-in's own classes.
    /// </summary>
    [Collection("Trace")]
    public class TrackerTests
    {
        static TrackerTests()
        {
            // When PELMEDEX_SERVER_DATA is unset, it is pointed at a temp copy of the
            // ServerData.xml that sits beside the StandInServer assembly. The copy gets a GUID in
            // "N" form (32 hex digits, no hyphens) so each copy has its own name; a value already
            // set in the process is left as it is.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-tracker-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            // Order matters: PluginManager must load the plug-ins before Plugin<T> can find the
            // Tracker object, and that object's Initialize must run before the private data load
            // below.
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            if (PrimeForm.Form == null) new Prime();
            PluginManager.Instance().LoadPlugins();
            Plugin<APluginTransition>().Initialize();
            // The licence is refused, so the plug-in did not read its Tracker data; the tests go on from behind that check.
            typeof(TrackerPlugIn).GetMethod("InitializeTrackerData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// Exit is overridden to do nothing, so a call to it while the tests run has no effect.
        /// </summary>
        class Prime : PrimeForm { public override void Exit() { } }

        static T Plugin<T>() where T : class
        {
            // Several plug-ins may supply objects of type T, so the namespace picks the Tracker
            // one; Single throws when none or more than one match.
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.PlugIn.Tracker");
        }

        /// <summary>
        /// Polls up to 200 times with a 25 ms sleep, about 5 seconds in all, and calls DoEvents
        /// each time so queued UI messages and callbacks can run. It returns one last check of the
        /// condition, which callers may assert on or ignore.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(o); }
        /// <summary>
        /// Takes the type to search explicitly so a private method can be found on a declaring
        /// type; a passes its items as the method's arguments.
        /// </summary>
        static object Call(Type t, object o, string name, params object[] a) { return t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(o, a); }

        [Fact]
        public void MainMenuStopsAtTheRefusedLicenceAndHoldsTheTrackerEntries()
        {
            Assert.IsType<TrackerPlugIn>(Plugin<APluginTransition>());
            Assert.False(TrackerPlugIn.HasTrackerLicense());   // the stand-in server refuses every licence
            object menu = typeof(TrackerPlugIn).GetField("_TrackerMenu", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Null(Field(menu, "_TrackerItem"));          // so no Tracker menu was added
            Call(menu.GetType(), menu, "CreateMenuItems");     // behind the check: the entries the menu holds
            // The five private menu fields are read in a fixed order, so the assertion checks both
            // the texts and their order.
            var items = new[] { "_FindContactItem", "_AddContactItem", "_FindOrganizationItem", "_AddOrganizationItem", "_AddLocationItem" }
                .Select(n => ((ToolStripMenuItem)Field(menu, n)).Text).ToArray();
            Assert.Equal(new[] { "Find Contact...", "Add Contact...", "Find Organization...", "Add Organization...", "Add Location..." }, items);
        }

        [Fact]
        public void AddContactWizardAddsTheContactWithItsBusinessPhone()
        {
            var wizard = new AddContactWizardForm();
            wizard.Individual.FirstName = "Erin";
            wizard.Individual.LastName = "Example";
            // The business phone is set on the wizard as an interaction address of the plug-in's
            // phone type and marked as the default.
            wizard.BusinessPhone = new IndividualInteractionAddress { Value = "3175550199", InteractionAddressTypeId = TrackerPlugIn.PhoneInteractionAddressTypeId, IsDefault = true };
            var complete = wizard.Pages.OfType<AddContactCompletePage>().Single();
            wizard.Show();
            // The completion page is activated directly rather than reached by paging through the
            // wizard; activating it is what adds the contact.
            complete.OnSetActive(new CancelEventArgs());
            Assert.True(wizard.ContactWasAdded);
            // The search must return exactly one contact with this last name, and its interaction
            // address value must be the phone set above.
            var found = TrackerPlugIn.FindTrackerContact(new SearchIndividualsFilter { LastName = "Example", Active = ActiveType.Active, Private = PrivateType.Public });
            Assert.Equal("3175550199", found.Single().InteractionAddressValue);
            wizard.Close();
        }

        [Fact]
        public void FindContactSearchesByNameAndOrganization()
        {
            var found = TrackerPlugIn.FindTrackerContact(new SearchIndividualsFilter { LastName = "Cust", Active = ActiveType.Active, Private = PrivateType.Public });
            var carla = found.Single();
            Assert.Equal("Carla", carla.FirstName);
            Assert.Equal("Acme Supplies", carla.OrganizationName);
            Assert.Equal("3175550123", carla.InteractionAddressValue);
            // Adding an organization name that does not match the contact's organization leaves no
            // results, so the filters combine.
            Assert.Empty(TrackerPlugIn.FindTrackerContact(new SearchIndividualsFilter { LastName = "Cust", OrganizationName = "North", Active = ActiveType.Active, Private = PrivateType.Public }));
        }

        [Fact]
        public void FindContactResultsFormatALocalNumberWithItsExtension()
        {
            // The formatter is looked up by name on the plug-in assembly and invoked by
            // reflection.
            var format = typeof(TrackerPlugIn).Assembly.GetType("PELMEDEX.ThinClient.PlugIn.Tracker.InteractionAddressFormatter").GetMethod("FormatInteractionAddress");
            // The text after "^" becomes the extension: the ten digits split 3-3-4 with the first
            // three in parentheses, then " Ext. " and the suffix.
            Assert.Equal("(317) 555-0123 Ext. 42", format.Invoke(null, new object[] { "3175550123^42" }));
        }

        [Fact]
        public void ContactPropertiesShowTheContactAndItsInteractions()
        {
            // Individual "3" is the contact found by the "Cust" search; the title is first and
            // last name followed by " - Contact Properties".
            var details = TrackerPlugIn.TrackerUser.GetIndividualDetails("3");
            using (var form = new ContactPropertiesForm(details))
            {
                Assert.Equal("Carla Customer - Contact Properties", form.Text);
                var tabs = (TabControl)Field(form, "_TabControl");
                Assert.Contains(tabs.TabPages.Cast<TabPage>(), p => p.Text == "Interactions");
            }
        }

        [Fact]
        public void AttributeTypesAreListedPerEntity()
        {
            // Type 2 appears in both lists, while the individual list has one more type, so each
            // list holds only the types that apply to its entity, in the order asserted.
            Assert.Equal("Priority", TrackerPlugIn.AttributeTypeNameFromId(2));
            Assert.Equal(new[] { "Priority" }, TrackerPlugIn.InteractionAttributeTypes.Select(t => t.Name));
            Assert.Equal(new[] { "Account manager", "Priority" }, TrackerPlugIn.IndividualAttributeTypes.Select(t => t.Name));
        }

        /// <summary>
        /// Records each tab the code under test offers, in call order, so tests can count tabs
        /// without a properties window.
        /// </summary>
        class Manager : IContactPropertiesManager
        {
            public readonly List<KeyValuePair<string, ContactPropertiesControl>> Tabs = new List<KeyValuePair<string, ContactPropertiesControl>>();
            public void AddUserControl(string title, ContactPropertiesControl control) { Tabs.Add(new KeyValuePair<string, ContactPropertiesControl>(title, control)); }
        }

        [Fact]
        public void AddOrganizationWizardOffersFinishOnceTheOrganizationIsAdded()
        {
            var wizard = new AddOrganizationWizardForm("Finish Co");
            wizard.Show();
            // Steps forward at most 10 times until the completion page is current; Until's result
            // is ignored, so a step that does not change the page still counts toward the cap.
            for (int i = 0; i < 10 && !(wizard.CurrentPage is AddOrgCompletePage); i++) { var before = wizard.CurrentPage; wizard.GotoNextPage(); Until(() => wizard.CurrentPage != before); }
            // m_Finish is declared on WizardSheet, so it is read through that type and not through
            // Field.
            var finish = (Button)typeof(WizardSheet).GetField("m_Finish", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
            // The organization is added and Finish enabled after the page shows, so the test waits
            // for both.
            Assert.True(Until(() => wizard.OrganizationAdded && finish.Enabled));
            wizard.Close();
        }

        [Fact]
        public void AddOrganizationWizardKeepsABusinessPhoneWithoutExtension()
        {
            using (var wizard = new AddOrganizationWizardForm("Phone Co"))
            {
                var page = wizard.Pages.OfType<AddOrgDefaultInfoPage>().Single();
                ((PhoneNumberFormat)Field(page, "_phoneNumberFormat")).PhoneNumberText = "3175550142";
                page.OnWizardNext(new WizardPageEventArgs(null));
                Assert.NotNull(wizard.BusinessPhone);
                // Only a non-empty value is checked, not its exact format.
                Assert.False(string.IsNullOrEmpty(wizard.BusinessPhone.Value));
            }
        }

        [Fact]
        public void AddressEditLeftBlankKeepsTheStoredAddress()
        {
            var address = new PELMEDEX.ThinClient.PlugIn.Tracker.Address { StreetAddress = "1 Market Street", City = "Springfield" };
            var form = new AddressPropertiesForm(new Collection<AddressType> { TrackerPlugIn.GetAddressType(1) }, address);
            ((TextBox)Field(form, "_StreetAddressTextBox")).Text = "";
            ((TextBox)Field(form, "_CityTextBox")).Text = "";
            // The private OK handler is invoked with the form as sender, just as a click would
            // raise it.
            Call(typeof(AddressPropertiesForm), form, "_OkButton_Click", form, EventArgs.Empty);
            // With street and city left blank, the form ends with Cancel and the address object
            // keeps its stored values.
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            Assert.Equal("1 Market Street", address.StreetAddress);
            Assert.Equal("Springfield", address.City);
        }

        [Fact]
        public void AttributeListLoadsAgainAfterReset()
        {
            var list = new AttributeListControl(AppliesToTypes.Individual);
            var views = TrackerPlugIn.TrackerUser.GetIndividualDetails("3").IndividualTrackerAttributeViews;
            list.AddAttributes(views);
            // Reset returns true here; loading the same attribute views again afterwards must not
            // mark the list as changed.
            Assert.True(list.Reset());
            list.AddAttributes(views);
            Assert.False(list.IsDirty);
        }

        [Fact]
        public void PickersShowTheNewlyChosenEntryWhenResolvedAgain()
        {
            var contacts = new IndividualSelectorToolstrip();
            var carla = TrackerPlugIn.FindTrackerContact(new SearchIndividualsFilter { LastName = "Customer", Active = ActiveType.Active, Private = PrivateType.Public }).Single();
            var dan = TrackerPlugIn.FindTrackerContact(new SearchIndividualsFilter { LastName = "Dealer", Active = ActiveType.Active, Private = PrivateType.Public }).Single();
            contacts.Resolve(carla);
            // A second Resolve replaces the first choice; the contact text only has to contain the
            // last name.
            contacts.Resolve(dan);
            Assert.True(contacts.IsResolved);
            Assert.Contains("Dealer", contacts.Text);
            Assert.Same(dan, contacts.Individual);

            var organizations = new OrganizationSelectorToolstrip();
            var found = TrackerPlugIn.TrackerSearch.SearchOrganizations(new SearchOrganizationsFilter { Active = ActiveType.Active });
            organizations.Resolve(found.Single(o => o.Name == "Acme Supplies"));
            organizations.Resolve(found.Single(o => o.Name == "Northwind Traders"));
            Assert.True(organizations.IsResolved);
            Assert.Equal("Northwind Traders", organizations.Text);
        }

        [Fact]
        public void TrackerDirectoryContactsGetTheTrackerTabs()
        {
            // Rows of type Address and Connection for individual 3, carried in the contact's
            // VoicemailLocation field; TypeID 1 is the "Business" address type and the phone
            // interaction type.
            string xml = "<rows><row Type=\"Address\" IndivID=\"3\" StreetAddress=\"1 Market Street\" City=\"Springfield\" TypeID=\"1\" IsDefault=\"True\" AddrInstID=\"1\" />"
                + "<row Type=\"Connection\" IndivID=\"3\" Value=\"3175550123\" TypeID=\"1\" SubTypeID=\"1\" IsDefault=\"True\" /></rows>";
            var server = new ServerContact { Id = "c1" };
            server.Fields["VoicemailLocation"] = xml;
            // ContactEntry has no public constructor taking a ServerContact, so its non-public one
            // is invoked.
            var contact = (ContactEntry)typeof(ContactEntry).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ServerContact) }, null).Invoke(new object[] { server });
            var manager = new Manager();
            var tracker = new TrackerContactProperties();
            tracker.LoadContact(contact, new DirectoryMetadata("Company", "Company", DirectoryMetadataCategory.Custom), manager);
            // The Tracker tabs depend on the directory's DisplayType being Tracker, not on the
            // directory's name.
            Assert.Empty(manager.Tabs);   // not a tracker directory
            tracker.LoadContact(contact, new DirectoryMetadata("Tracker", "Tracker", DirectoryMetadataCategory.Custom) { DisplayType = DirectoryMetadataDisplayType.Tracker }, manager);
            Assert.Equal(3, manager.Tabs.Count);
            // The parsed rows are read back from static properties of TrackerContactProperties, so
            // later loads of other contacts share them.
            Assert.Equal("1 Market Street", TrackerContactProperties.IndividualAddresses.Single().StreetAddress);
            Assert.Equal("3175550123", TrackerContactProperties.IndividualInteractionAddresses.Single().Value);
        }

        [Fact]
        public void TrackerTabsOpenWhenAConnectionHasAShortInsertDate()
        {
            // A single Connection row whose InsertDate holds only four characters; loading must
            // still add all three tabs.
            string xml = "<rows><row Type=\"Connection\" IndivID=\"3\" Value=\"3175550123\" TypeID=\"1\" SubTypeID=\"1\" IsDefault=\"True\" InsertDate=\"2024\" /></rows>";
            var server = new ServerContact { Id = "c2" };
            server.Fields["VoicemailLocation"] = xml;
            var contact = (ContactEntry)typeof(ContactEntry).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ServerContact) }, null).Invoke(new object[] { server });
            var manager = new Manager();
            new TrackerContactProperties().LoadContact(contact, new DirectoryMetadata("Tracker", "Tracker", DirectoryMetadataCategory.Custom) { DisplayType = DirectoryMetadataDisplayType.Tracker }, manager);
            Assert.Equal(3, manager.Tabs.Count);
        }

        [Fact]
        public void ResolvingAnInteractionToAContactRecordsItOnTheServer()
        {
            // MakeCall adds a call on the server; its id ties the resolution to that call.
            var call = StandInServer.Instance.MakeCall("alice", "3175550123");
            var carla = TrackerPlugIn.TrackerUser.GetIndividualDetails("3").Individual;
            var resolver = new ContactInteractionResolver(call.Id, carla);
            ResolutionCompletedEventArgs done = null;
            resolver.ResolutionCompleted += (s, e) => done = e;
            // ResolveAsync returns before the work finishes, so the test pumps messages until
            // ResolutionCompleted sets done.
            resolver.ResolveAsync();
            Assert.True(Until(() => done != null));
            // The resolved individual's id is stored on the call as the
            // Eic_TrackerResolvedIndividualId attribute.
            Assert.Equal("3", StandInServer.Instance.Find(call.Id).Attributes["Eic_TrackerResolvedIndividualId"]);
        }

        [Fact]
        public void OrganizationPickerShowsTheChosenOrganizationAsALink()
        {
            var picker = new OrganizationSelectorToolstrip();
            // Reading Handle creates the control's native window before the picker is used.
            Assert.NotEqual(IntPtr.Zero, picker.Handle);
            bool? resolved = null;
            // resolved stays null unless ResolutionStateChanged fires, so Assert.True(resolved)
            // also fails when no event is raised.
            picker.ResolutionStateChanged += (s, e) => resolved = e.IsResolved;
            var acme = TrackerPlugIn.TrackerSearch.SearchOrganizations(new SearchOrganizationsFilter { Name = "Acme", Active = ActiveType.Active }).Single();
            picker.Resolve(acme);
            Assert.True(picker.IsResolved);
            Assert.True(resolved);
            Assert.Equal("Acme Supplies", picker.Text);
            Assert.Same(acme, picker.Organization);
        }

        [Fact]
        public void TrackerDirectoryPagesAreCreatedAsDirectoryPages()
        {
            var pd = new PageDescription { Category = "Directory", CategoryEx = "eDirectoryCategoryTracker", PageID = "TrackerDir1", Label = "My contacts" };
            // The Directory category together with the Tracker CategoryEx value is what marks the
            // page as belonging to the Tracker plug-in.
            Assert.True(TrackerPageManager.IsPageOurs(pd));
            Assert.IsType<DirectoryPage>(Plugin<ADockPageFactory>().Create(pd));
        }

        [Fact]
        public void LookupListsComeFromTheTrackerAndAreKept()
        {
            Assert.Equal(new[] { "Customer", "IC User" }, TrackerPlugIn.IndividualTypes.Select(t => t.Name));
            // Reading IndividualTypes twice returns the same instance, so the list is loaded once
            // and then reused.
            Assert.Same(TrackerPlugIn.IndividualTypes, TrackerPlugIn.IndividualTypes);
            Assert.Equal(1, TrackerPlugIn.PhoneInteractionAddressTypeId);
            // Phone and email are interaction address types 1 and 3; address type 1 is "Business".
            Assert.Equal(3, TrackerPlugIn.EmailInteractionAddressTypeId);
            Assert.Equal("Business", TrackerPlugIn.GetAddressType(1).Name);
            Assert.Equal(new[] { "Mr.", "Ms.", "Dr." }, TrackerPlugIn.Titles.Select(t => t.Name));
        }
    }
}
