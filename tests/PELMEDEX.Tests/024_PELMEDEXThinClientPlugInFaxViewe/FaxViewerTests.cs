/*
 * Drives the fax viewer plug-in against the StandInServer. The static constructor points the
 * server at a private copy of its data file, installs a locator if none is set, connects the test
 * user and loads the plug-ins, so every test starts connected. Helpers add a fax by editing the
 * server's XML data file, fetch the matching FaxMessage through unified messaging events, and run
 * a download through DownloadManager, polling while pumping the Windows message loop. The tests
 * check settings registration, page creation, listing, viewing, saving, deleting, caching, the
 * attachment filter and the start and stop trace entries.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using PELMEDEX.IceLib.Server;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.FaxViewer;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.FaxViewer
{
    [Collection("Trace")]
    public class FaxViewerTests
    {
        static FaxViewerTests()
        {
            // The variable is set only when absent, so a file chosen by the environment or by
            // another test class is reused; writing to a copy leaves the shipped ServerData.xml
            // unchanged while tests add faxes.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-fax-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            // A locator has to exist before connecting; one already set by another test class is
            // kept.
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            PluginManager.Instance().LoadPlugins();
        }

        /// <summary>The plug-in's implementation of a host base type, as 031's plug-in manager creates it from the built-in list.</summary>
        static T Plugin<T>() where T : class
        {
            // Several plug-ins can implement the same host base type, so the one from the fax
            // viewer namespace is chosen; Single throws if there is none or more than one.
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.PlugIn.FaxViewer");
        }

        /// <summary>
        /// Polls up to 200 times, 25 ms apart, about five seconds in all, pumping messages each
        /// time; it returns the final check so callers can assert on it.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        /// <summary>
        /// Field and Call reach non-public instance members by reflection, so renaming those
        /// members makes them fail at run time.
        /// </summary>
        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        static void Call(object o, string name, params object[] a) { o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a); }

        /// <summary>A new fax for alice, added to the server's data file (text page, no file).</summary>
        static string AddFax(string subject)
        {
            // The id is "fx-" plus the first eight hex digits of a new GUID, which keeps each
            // test's fax apart from the others.
            string id = "fx-" + Guid.NewGuid().ToString("N").Substring(0, 8), file = StandInServer.Instance.DataFile;
            var doc = XDocument.Load(file);
            // The page text is the element's content; after saving, the loop below waits until the
            // server lists the new id.
            doc.Root.Element("ReceivedFaxes").Add(new XElement("Fax", new XAttribute("id", id), new XAttribute("user", "alice"), new XAttribute("from", "Eve Evans"),
                new XAttribute("subject", subject), new XAttribute("received", DateTime.Now.ToString("s")), "Page text of " + subject));
            doc.Save(file);
            Assert.True(Until(() => StandInServer.Instance.ReceivedFaxesOf("alice").Exists(f => f.Id == id)));
            return id;
        }

        static FaxViewerViewPage Page()
        {
            // Reading Handle forces the page's window to be created, which the list updates need.
            var page = (FaxViewerViewPage)Plugin<ADockPageFactory>().Create(FaxViewerViewPage.Description);
            Assert.NotEqual(IntPtr.Zero, page.Handle);
            return page;
        }

        static ListViewItem Row(FaxViewerViewPage page, string subject)
        {
            // Rows are matched on their third column, the subject; the second column holds the
            // sender.
            return ((ListView)Field(page, "faxListView")).Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[2].Text == subject);
        }

        static FaxAttachmentContainer Fax(string id)
        {
            var done = new ManualResetEvent(false);
            FaxMessage m = null;
            // Both new and updated fax events are handled because a refresh may report the fax
            // either way.
            EventHandler<FaxEventArgs> h = (s, e) => { if (e.Message.Id == id) { m = e.Message; done.Set(); } };
            var um = UnifiedMessagingManager.GetInstance(ConnManager.IceLibSession);
            um.NewFax += h; um.FaxUpdated += h;
            um.RefreshFaxCacheAsync(int.MaxValue, null, null);
            Assert.True(Until(() => done.WaitOne(0)));   // the events come through the UI thread's message loop
            um.NewFax -= h; um.FaxUpdated -= h;
            return new FaxAttachmentContainer(m, m.Attachments[0]);
        }

        static bool Download(FaxAttachmentContainer c)
        {
            var done = new ManualResetEvent(false);
            // Starts true, so the result is false unless a matching completion reports that the
            // download was not cancelled.
            bool cancelled = true;
            DownloadEventHandler h = (s, e) => { if (e.FaxAttachmentContainer.Equals(c)) { cancelled = e.Cancelled; done.Set(); } };
            DownloadManager.Instance.DownloadCompleted += h;
            // DownloadManager.Instance is shared by all tests, so the handler is detached again
            // once the wait ends.
            DownloadManager.Instance.Startup();
            DownloadManager.Instance.Enqueue(c);
            Assert.True(Until(() => done.WaitOne(0)));
            DownloadManager.Instance.DownloadCompleted -= h;
            return !cancelled;
        }

        [Fact] // job 1: the registrar adds the fax viewer category to the settings registration
        public void RegistrarRegistersFaxCategoryAndPage()
        {
            // The registration manager is internal, so it is built by reflection through its
            // public constructor that takes one bool, here false.
            Type t = typeof(ConfigPlugIn).Assembly.GetType("PELMEDEX.ThinClient.Config.DataHelper.RegistrationManager");
            var cfg = (ISettingConfiguration2)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.Instance, null, new object[] { false }, null);
            Plugin<ConfigPlugIn>().RegisterPages(cfg);
            var category = cfg.GetClientPageCategory("FAXVIEWER", null);
            Assert.Equal("Faxes", category.CategoryLabel);
            Assert.Equal("FAXVIEWER", category.CategoryIdentifier);
        }

        [Fact] // job 2: the factory creates the fax page for its description only
        public void FactoryCreatesFaxPageForItsDescriptionOnly()
        {
            var factory = Plugin<ADockPageFactory>();
            // A description from another category yields null rather than an exception.
            Assert.Null(factory.Create(new PageDescription { Category = "OTHER", PageID = "Other" }));
            using (var page = factory.Create(FaxViewerViewPage.Description)) Assert.IsType<FaxViewerViewPage>(page);
        }

        [Fact] // job 3: the page lists alice's faxes from the server and shows a new one as it arrives
        public void PageListsReceivedFaxesAndNewOnes()
        {
            using (var page = Page())
            {
                // The seeded fax must appear once the page has loaded from the server, and a newly
                // added fax must then appear without reopening the page.
                Assert.True(Until(() => Row(page, "Order 4711") != null));
                Assert.Equal("Dan Doe", Row(page, "Order 4711").SubItems[1].Text);
                AddFax("Price list");
                Assert.True(Until(() => Row(page, "Price list") != null));
            }
        }

        [Fact] // job 4: viewing downloads the fax page (a TIFF) into the cache and marks the fax read on the server
        public void ViewDownloadsFaxAndMarksItRead()
        {
            string id = AddFax("To view");
            var fax = Fax(id);
            Assert.False(fax.Message.HasBeenRead);
            Assert.True(Download(fax));
            // The indexer maps a container to the path of its cached local file.
            byte[] head = File.ReadAllBytes(DownloadManager.Instance[fax]).Take(4).ToArray();
            // The cached file must start with the little-endian TIFF signature.
            Assert.Equal(new byte[] { (byte)'I', (byte)'I', 42, 0 }, head);
            Assert.True(StandInServer.Instance.ReceivedFaxesOf("alice").Single(f => f.Id == id).Read);
        }

        [Fact] // job 5: a fax downloaded for "save as" is copied to the chosen file
        public void SaveAsCopiesDownloadedFaxToChosenFile()
        {
            var fax = Fax(AddFax("To save"));
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tif");
            using (var page = Page())
            {
                ((Hashtable)Field(page, "_downloadFaxToSave"))[fax] = target;   // what SaveFaxFile records after the dialog
                // The target is written only after the page reacts to the completed download, so
                // the test polls for the file on its own.
                Download(fax);
                Assert.True(Until(() => File.Exists(target)));
            }
            // The saved file must equal the cached download byte for byte.
            Assert.Equal(File.ReadAllBytes(DownloadManager.Instance[fax]), File.ReadAllBytes(target));
            File.Delete(target);
        }

        [Fact] // job 6: deleting the selected fax removes it on the server and from the list
        public void DeleteRemovesFaxOnServerAndFromList()
        {
            string id = AddFax("To delete");
            using (var page = Page())
            {
                Assert.True(Until(() => Row(page, "To delete") != null));
                // DeleteSelectedFax acts on the selected row; removal is then awaited separately
                // on the server and in the list.
                Row(page, "To delete").Selected = true;
                Call(page, "DeleteSelectedFax");
                Assert.True(Until(() => !StandInServer.Instance.ReceivedFaxesOf("alice").Exists(f => f.Id == id)));
                Assert.True(Until(() => Row(page, "To delete") == null));
            }
        }

        [Fact] // job 7: the cache keeps the file map in mapping.xml and removes a local copy on request
        public void CacheKeepsMapAndRemovesLocalCopy()
        {
            var fax = Fax(AddFax("To cache"));
            Download(fax);
            string local = DownloadManager.Instance[fax];
            // SaveState writes the file map to mapping.xml under LocalBasePath, and the cached
            // file's name must appear in it.
            DownloadManager.Instance.SaveState();
            Assert.Contains(Path.GetFileName(local), File.ReadAllText(Path.Combine(DownloadManager.LocalBasePath, "mapping.xml")));
            DownloadManager.Instance.RemoveLocalCopy(fax);
            Assert.False(File.Exists(local));
            // After RemoveLocalCopy the file is gone and the indexer returns an empty string, not
            // null.
            Assert.Equal("", DownloadManager.Instance[fax]);
        }

        [Fact] // job 8: only fax attachments (.i3f, .tif, .tiff, any case) are allowed
        public void OnlyFaxAttachmentsAreAllowed()
        {
            var filter = new FaxAttachmentFilter();
            // Extensions match ignoring case, a name without an extension is refused, and a null
            // attachment returns false instead of throwing.
            Assert.True(filter.IsAllowed(new FaxAttachment("1", "page.TIFF")));
            Assert.True(filter.IsAllowed(new FaxAttachment("1", "page.i3f")));
            Assert.False(filter.IsAllowed(new FaxAttachment("1", "page.pdf")));
            Assert.False(filter.IsAllowed(new FaxAttachment("1", "page")));
            Assert.False(filter.IsAllowed(null));
        }

        [Fact] // job 9: the plug-in's start and stop hooks write their trace entries
        public void TransitionHooksWriteTrace()
        {
            var t = Plugin<APluginTransition>();
            t.Initialize();
            t.Shutdown();
            string file = ixvazo_interop.get_current_sink_filename();
            // Shared read and write access is needed because the trace sink keeps the file open.
            using (var s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                string log = new StreamReader(s).ReadToEnd();
                Assert.Contains("FaxViewerTransitioner::Initialize", log);
                Assert.Contains("FaxViewerTransitioner::Shutdown", log);
            }
        }
    }
}
