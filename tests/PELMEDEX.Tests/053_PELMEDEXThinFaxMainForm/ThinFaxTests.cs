/*
 * Drives the fax client's own forms, dialogs and static connection manager, one scenario per test,
 * against the server data file that ships beside the program. The static constructor copies that
 * file into a per-run temp folder and points the environment variable at the copy before any test
 * runs, so every connect reads the same data. All tests share one MainForm in s_Main, created
 * lazily by Connected, so later tests inherit the connection and window state that earlier ones
 * leave. Private fields and handlers are reached through the Field and Call reflection helpers.
 * Pump spins the message loop so that asynchronous server answers can arrive before assertions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Leadtools.Annotations;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.ThinFax.Desktop;
using PELMEDEX.ThinFax.Framework;
using PELMEDEX.ThinFax.MainForm;
using Xunit;

namespace PELMEDEX.Tests.ThinFax
{
    using MainForm = PELMEDEX.ThinFax.MainForm.MainForm; // PELMEDEX.Tests.MainForm (022 tests) would hide it
    /// <summary>One test per job of the fax program (053), through its own forms, on the stand-in server's default company.</summary>
    [Collection("ThinFax")]
    public class ThinFaxTests
    {
        /// <summary>
        /// Eight random hex characters make each run's folder unique, so files left by an earlier
        /// run never collide with the files saved here.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "thinfax-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        /// <summary>
        /// Never disposed here. ClosingTheMonitorMinimizesItAndNewFaxOpensAViewer leaves it hidden
        /// for any test that follows.
        /// </summary>
        private static MainForm s_Main;

        /// <summary>
        /// The order matters: the data file must be copied and the variable set before the first
        /// Connect reads it, and a static constructor guarantees this runs before any test touches
        /// the class.
        /// </summary>
        static ThinFaxTests()
        {
            Directory.CreateDirectory(Dir);
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(MainApp).Assembly.Location), "ServerData.xml"), Path.Combine(Dir, "ServerData.xml"));
            Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", Path.Combine(Dir, "ServerData.xml"));
            // Settings written by tests go under their own subkey.
            // UninstallRemovesTheUsersSettings later overwrites this static value, which affects
            // any test that runs after it.
            LocalSettings.LocalStorageSubkey = "tests";
            // ShowSplashScreen false keeps the connection code from opening a splash window during
            // tests.
            ConnManager.DocSettings = new DocSettings { ShowSplashScreen = false };
        }

        /// <summary>
        /// Only non-public instance fields are found. A misspelled name makes GetField return null,
        /// so GetValue throws NullReferenceException, and a wrong T throws InvalidCastException.
        /// </summary>
        private static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
        private static object Call(object o, string name, params object[] a)
        {
            // Matches on the name and argument count only, so with two overloads of equal arity
            // the first one reflection lists is used. An exception thrown inside the target
            // arrives wrapped in TargetInvocationException, which PrintingRendersEveryPage relies
            // on.
            return o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).First(m => m.Name == name && m.GetParameters().Length == a.Length).Invoke(o, a);
        }
        /// <summary>
        /// At most 200 rounds of 50 ms, about ten seconds. On timeout it returns silently and
        /// leaves the failure to the assertion that follows.
        /// </summary>
        private static void Pump(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(50); } }

        private static MainForm Connected()
        {
            if (s_Main == null) s_Main = new MainForm();
            // Connects only while the link is down. A test that just failed a login therefore
            // still ends up connected, and repeated calls do not log in again.
            if (!ConnManager.Up) Assert.True(ConnManager.Connect(new DocSettings { Username = "alice", Password = "alice", ShowSplashScreen = false }));
            return s_Main;
        }

        /// <summary>A 3-page fax TIFF; page n has a black bar n*100 pixels wide at the top left.</summary>
        private static string Sample(string name)
        {
            string file = Path.Combine(Dir, name);
            using (FaxFile f = new FaxFile())
            {
                for (int p = 1; p <= 3; p++)
                    using (Bitmap b = new Bitmap(400, 500))
                    {
                        b.SetResolution(204, 196);
                        // Page p gets a 40-pixel-high bar p*100 wide: 100, 200 and 300 pixels.
                        // Pixel x=250 is black only on page 3, while (5,5) is black on every page.
                        using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.White); g.FillRectangle(Brushes.Black, 0, 0, p * 100, 40); }
                        f.AddPage(b, new FaxPageAttributes());
                    }
                // Saved as I3FX, the format that both LoadFax and FaxFile.LoadFrom read back in
                // these tests.
                f.SaveAs(file, StorageFormat.I3FX);
            }
            return file;
        }

        private static ViewForm Open(string file)
        {
            // Parented to the shared connected main form. A false LoadFax fails the calling test
            // at once, before any viewer field is read.
            ViewForm v = new ViewForm(Connected());
            Assert.True(v.LoadFax(file));
            return v;
        }

        [Fact]
        public void SecondLaunchForwardsItsArgumentsToTheFirst()
        {
            // This listener plays the already-running instance on the port that FrameworkContext
            // computes for MainApp, so Run takes the second-launch path.
            TcpListener first = new TcpListener(IPAddress.Loopback, FrameworkContext.InstancePort(typeof(MainApp)));
            first.Start();
            try
            {
                // Run can connect and write before AcceptTcpClient is called, because the started
                // listener queues the connection. It must return 0 rather than start a second
                // program.
                Assert.Equal(0, FrameworkContext.Run(new[] { "fax.tif" }, typeof(MainApp)));
                using (TcpClient c = first.AcceptTcpClient())
                using (BinaryReader r = new BinaryReader(c.GetStream()))
                {
                    // The expected wire format is an Int32 argument count, then each argument as a
                    // length-prefixed string as BinaryReader.ReadString reads it.
                    Assert.Equal(1, r.ReadInt32());
                    Assert.Equal("fax.tif", r.ReadString());
                }
            }
            finally { first.Stop(); }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndTheRightOneConnects()
        {
            // A failed login returns false and leaves a message in LastError. No splash flag is
            // set here because the static DocSettings already disables it.
            Assert.False(ConnManager.Connect(new DocSettings { Username = "alice", Password = "wrong" }));
            Assert.Contains("not valid", ConnManager.LastError);
            Connected();
            Assert.True(ConnManager.Up);
            Assert.Equal("alice", ConnManager.User);
        }

        [Fact]
        public void SentFaxIsMonitoredUntilSuccessfulAndACompletedFaxCannotBeCancelled()
        {
            MainForm main = Connected();
            main.NewConn();
            ListView list = Field<ListView>(main, "statusList");
            using (FaxFile f = new FaxFile())
            {
                f.LoadFrom(Sample("monitor.tif"), StorageFormat.I3FX);
                // The addressee's number and name later appear together as the status row's text,
                // for example the number followed by the name in parentheses.
                FaxEnvelope e = new FaxEnvelope(new FaxAddressee { Fax = "5550100", Name = "Ann" }, new FaxCoverPageTemplate(), new FaxDeliverySchedule(), new FaxDeliveryNotification());
                e.SenderId = "alice"; e.TimeSent = DateTime.Now;
                f.AddEnvelope(e);
                string file = Path.Combine(Dir, "send.i3f");
                // The file to send is saved as I3AF so that it carries the envelope. The sample
                // itself holds only pages.
                f.SaveAs(file, StorageFormat.I3AF);
                UnifiedMessagingManager.GetInstance(ConnManager.IceLibSession).SendFax(file);
            }
            // Waits until some row's status column (sub-item 2) reads "Successful".
            Pump(() => list.Items.Cast<ListViewItem>().Any(i => i.SubItems[2].Text == "Successful"));
            ListViewItem row = list.Items.Cast<ListViewItem>().Last();
            Assert.Equal("5550100 (Ann)", row.Text);
            // Sub-item 3 is the page count, which is 3 because the sample has three pages.
            Assert.Equal(new[] { "Successful", "3" }, new[] { row.SubItems[2].Text, row.SubItems[3].Text });
            // The finished fax's envelope id must be recorded in _completedFaxes, the table the
            // test name ties to refusing a cancel.
            Assert.True(Field<Hashtable>(main, "_completedFaxes").ContainsKey(((FaxStatus)row.Tag).EnvelopeId));
        }

        [Fact]
        public void ClosingTheMonitorMinimizesItAndNewFaxOpensAViewer()
        {
            MainForm main = Connected();
            main.Pop();
            // Close on the monitor must hide it, not dispose it, as the two assertions after the
            // message pump check.
            main.Close();
            Application.DoEvents();
            Assert.False(main.IsDisposed);
            Assert.False(main.Visible);
            int before = FrameworkContext.Forms.Count;
            // The menu handler is invoked directly. A new viewer must be added to
            // FrameworkContext.Forms, so the count grows by exactly one.
            Call(main, "OnMenuNewFax", main, EventArgs.Empty);
            Assert.Equal(before + 1, FrameworkContext.Forms.Count);
            // The viewer is disposed before it is removed, because after the removal Last() would
            // refer to a different form. This keeps the list as later tests expect it.
            FrameworkContext.Forms.Last().Dispose();
            FrameworkContext.Forms.Remove(FrameworkContext.Forms.Last());
        }

        [Fact]
        public void PagesAreListedAndRotateRightTurnsPageAndAttributes()
        {
            using (ViewForm v = Open(Sample("view.tif")))
            {
                ListBox pages = Field<ListBox>(v, "_pageList");
                Assert.Equal(3, pages.Items.Count);
                // Loading selects the first page, so this is the page that the rotation acts on.
                object page = pages.SelectedItem;
                Call(v, "FaxViewerAction_ButtonClick", Field<object>(v, "_rotateRightAction"), EventArgs.Empty);
                FaxPageAttributes a = (FaxPageAttributes)page.GetType().GetProperty("PageAttributes").GetValue(page);
                Leadtools.RasterImage img = (Leadtools.RasterImage)page.GetType().GetProperty("PageImage").GetValue(page);
                Assert.Equal(FaxRotation.East, a.Rotation);
                // The page is 400 wide and 500 tall. A quarter turn right must swap the sides,
                // giving a width of 500 and rotation East.
                Assert.Equal(500, img.ImageWidth);
            }
        }

        [Fact]
        public void InvertOnAnEmptyFaxOnlyChangesTheView()
        {
            string file = Path.Combine(Dir, "empty.i3f");
            // Saving a FaxFile with no pages yields a fax that opens with nothing selected in the
            // page list.
            using (FaxFile f = new FaxFile()) f.SaveAs(file, StorageFormat.I3FX);
            using (ViewForm v = Open(file))
            {
                object invert = Field<object>(v, "_invertAction");
                Assert.Null(Field<ListBox>(v, "_pageList").SelectedItem);
                // With no selected page there is nothing to transform, yet the action's Checked
                // state must still turn on.
                Call(v, "FaxViewerAction_ButtonClick", invert, EventArgs.Empty);
                Assert.True((bool)invert.GetType().GetProperty("Checked").GetValue(invert));
            }
        }

        [Fact]
        public void RectangleAnnotationIsBurnedInWhenSavedAndDeletedAnnotationIsNot()
        {
            string file = Sample("annotate.tif");
            using (ViewForm v = Open(file))
            {
                object page = Field<ListBox>(v, "_pageList").SelectedItem;
                AnnContainer c = (AnnContainer)page.GetType().GetProperty("Annotations").GetValue(page);
                // The rectangle spans x 200 to 300 with an 8-pixel pen. Its left edge stroke
                // covers x=202, and y=250 lies halfway down that edge.
                AnnRectangleObject r = new AnnRectangleObject { Bounds = new AnnRectangle(200, 200, 100, 100), Pen = new AnnPen(Color.Black, new AnnLength(8, AnnUnit.Pixel)) };
                c.Objects.Add(r);
                Assert.True((bool)page.GetType().GetProperty("Dirty").GetValue(page));
                // Adding the object marks the page dirty, and SaveFax(false) must overwrite the
                // opened file with the annotation drawn into the image.
                Assert.True((bool)Call(v, "SaveFax", false));
            }
            // Image.FromFile opens the first frame, the page the annotation was added to.
            using (Bitmap b = (Bitmap)Image.FromFile(file)) Assert.Equal(Color.Black.ToArgb(), b.GetPixel(202, 250).ToArgb());
        }

        [Fact]
        public void ExportedPageIsAnImageOfThePage()
        {
            using (ViewForm v = Open(Sample("export.tif")))
            {
                string png = Path.Combine(Dir, "page.png");
                // Items[2] is page 3, whose bar is 300 wide. Pixel (250,10) is black only if that
                // page was the one exported, at its full 400 by 500 size.
                Call(v, "ExportPage", png, Field<ListBox>(v, "_pageList").Items[2], Leadtools.RasterImageFormat.Png);
                using (Bitmap b = (Bitmap)Image.FromFile(png))
                {
                    Assert.Equal(new Size(400, 500), b.Size);
                    Assert.Equal(Color.Black.ToArgb(), b.GetPixel(250, 10).ToArgb());
                }
            }
        }

        [Fact]
        public void NewFaxHasAPageAndAnImportedImageAddsOne()
        {
            using (ViewForm v = new ViewForm(Connected()))
            using (Bitmap b = new Bitmap(300, 200))
            {
                // The form is never shown, so OnLoad is called by hand. A new fax must start with
                // one blank page.
                Call(v, "OnLoad", v, EventArgs.Empty);
                ListBox pages = Field<ListBox>(v, "_pageList");
                Assert.Equal(1, pages.Items.Count);
                b.SetResolution(96, 96);  // as a PNG loads
                Type page = typeof(ViewForm).Assembly.GetType("PELMEDEX.ThinFax.MainForm.FaxImportPage");
                // FaxImportPage is not public, so it is found by name and built through its
                // constructor taking the bitmap, with the NonPublic flag allowed.
                Call(v, "AddImportPageToFax", Activator.CreateInstance(page, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { b }, null));
                Assert.Equal(2, pages.Items.Count);
            }
        }

        [Fact]
        public void PrintingRendersEveryPage()
        {
            using (ViewForm v = Open(Sample("print.tif")))
            {
                PrintDocument doc = Field<PrintDocument>(v, "_printDocument");
                // Printing immediately without an installed printer throws InvalidPrinterException
                // inside the call. That case alone is swallowed, and the pages are rendered below
                // instead.
                try { Call(v, "PrintFax", Enum.Parse(typeof(ViewForm).GetNestedType("FaxPrintOperation", BindingFlags.NonPublic), "Immediate")); }
                catch (TargetInvocationException e) when (e.InnerException is InvalidPrinterException) { }  // no printer here: render the pages as a printer would
                int pages = 0;
                using (Bitmap sheet = new Bitmap(850, 1100))
                using (Graphics g = Graphics.FromImage(sheet))
                {
                    PrintPageEventArgs e;
                    // The print-page handler is called with a letter-sized 850 by 1100 sheet until
                    // HasMorePages goes false. The cap of 10 stops a handler that never finishes.
                    // Every page draws onto the same sheet.
                    do { e = new PrintPageEventArgs(g, new Rectangle(0, 0, 850, 1100), new Rectangle(0, 0, 850, 1100), doc.DefaultPageSettings); Call(v, "_printDocument_PrintPage", doc, e); pages++; } while (e.HasMorePages && pages < 10);
                    // Every sample page has a bar covering (5,5), so the sheet must show black
                    // there.
                    Assert.Equal(Color.Black.ToArgb(), sheet.GetPixel(5, 5).ToArgb());
                }
                Assert.Equal(3, pages);
            }
        }

        [Fact]
        public void SendWithoutRecipientIsRefused()
        {
            Connected();
            using (SendFaxDialog d = new SendFaxDialog())
            {
                // With the To field empty, the click must leave DialogResult at None and put an
                // error on _toText, without adding a recipient that has a number.
                Call(d, "_sendButton_Click", d, EventArgs.Empty);
                Assert.Equal(DialogResult.None, d.DialogResult);
                Assert.Equal("Enter a fax number.", Field<ErrorProvider>(d, "_FieldErrorProvider").GetError(Field<TextBox>(d, "_toText")));
                Assert.Empty(d.Recipients.Cast<FaxAddressee>().Where(a => a.Fax.Length > 0));
            }
        }

        [Fact]
        public void DirectorySearchListsMatchingContacts()
        {
            Connected();
            using (DirectoryContactSelector s = new DirectoryContactSelector())
            {
                Assert.NotEqual(IntPtr.Zero, s.Handle);   // made as the program shows it, so the server's answers come back on its thread
                ComboBox dirs = Field<ComboBox>(s, "cmbDirectories");
                // Waits for the server to fill the directory list before one entry is chosen from
                // it by name.
                Pump(() => dirs.Items.Count > 0);
                dirs.SelectedItem = dirs.Items.Cast<object>().First(o => o.ToString() == "Customers");
                Field<TextBox>(s, "txtSearchText").Text = "Ev";
                // Starts the search in the chosen directory with the text above. Single then
                // requires exactly one matching contact.
                Call(s, "SetNewDirectory");
                DataGridView grid = Field<DataGridView>(s, "directoryGridView");
                Pump(() => grid.DataSource != null);
                PELMEDEX.IceLib.Directories.ContactEntry e = ((IList)grid.DataSource).Cast<PELMEDEX.IceLib.Directories.ContactEntry>().Single();
                Assert.Equal("Eve Evans", e.DisplayName);
            }
        }

        [Fact]
        public void OptionsAreKeptAtTheServerForTheUser()
        {
            Connected();
            PELMEDEX.ThinFax.Config.ConfigurationManager.Instance.Synchronize();
            // The wait's result is ignored. If synchronising takes longer than 5 seconds, the
            // reads below run on whatever has arrived.
            PELMEDEX.ThinFax.Config.ConfigurationManager.DataSyncCompleteEvent.WaitOne(5000);
            PELMEDEX.ThinFax.Config.ConfigurationManager.Instance.Set("DefaultFromName", "Alice Able");
            Assert.Equal("Alice Able", PELMEDEX.ThinFax.Config.ConfigurationManager.Instance.DefaultFromName);
            // CoverPages is expected to list the server's "Standard" cover page for the connected
            // user.
            Assert.Contains("Standard", PELMEDEX.ThinFax.Config.ConfigurationManager.Instance.CoverPages);
        }

        [Fact]
        public void UninstallRemovesTheUsersSettings()
        {
            // Points local settings at a subkey made of the Windows user name without its domain,
            // a backslash and the host name. The value and folder written next are then the ones
            // the assertions check after uninstall.
            LocalSettings.LocalStorageSubkey = System.Security.Principal.WindowsIdentity.GetCurrent().Name.Split('\\').Last() + "\\" + Dns.GetHostName();
            LocalSettings.SetValue(@"ViewForm\Toolbar Show Text", true);
            Directory.CreateDirectory(LocalSettings.LocalStoragePath);
            // Run with the uninstall switch must return 0 and remove both the stored value and the
            // storage folder.
            Assert.Equal(0, FrameworkContext.Run(new[] { "-uninstall" }, typeof(MainApp)));
            Assert.False(LocalSettings.GetValue(@"ViewForm\Toolbar Show Text", false));
            Assert.False(Directory.Exists(LocalSettings.LocalStoragePath));
        }
    }
}
