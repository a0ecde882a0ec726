/*
 * Tests for the thin client's shared library, driving real WinForms controls with no message loop
 * except where a form is shown. The tests cover actions and their collections, the toolbar and
 * check button that follow an action's state, and the toolbar customize dialog. They also cover
 * the clipboard menus, panel closing, list sorting, and the form that reacts to a connection going
 * down. Two global settings, the service locator and the thread's UI culture, are swapped inside a
 * test and put back in a finally block so later tests see them unchanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Controls;
using PELMEDEX.ThinClient.Services;
using PELMEDEX.Windows.Forms.Help;
using Xunit;
using Action = PELMEDEX.ThinClient.Common.Action;
using ConnectionState = PELMEDEX.ThinClient.Services.ConnectionState;

namespace PELMEDEX.Tests.ThinClientCommon
{
    /// <summary>
    /// xUnit runs all tests in the "Trace" collection one after another, never in parallel with
    /// each other.
    /// </summary>
    [Collection("Trace")]
    public class CommonTests
    {
        /// <summary>
        /// The image matters: the toolbar test shows that an action with no Image24 never appears
        /// among the shown buttons.
        /// </summary>
        static SimpleAction Button(string title)
        {
            return new SimpleAction(title) { Image24 = new Bitmap(24, 24) };
        }

        [Fact]
        public void ActionsNotifyOnlyRealChangesAndCollectionsReportAddRemove()
        {
            var a = new SimpleAction("Hold");
            int changes = 0, added = 0, removed = 0;
            a.EnabledChanged += (s, e) => changes++;
            // The action starts enabled, so only the second assignment is a real change; that is
            // why the expected count is 1.
            a.Enabled = true; a.Enabled = false;
            var list = new ActionCollection();
            list.ItemAdded += (s, e) => added++;
            list.ItemRemoved += (s, e) => removed++;
            // One Add call with two actions raises ItemAdded twice, and Clear raises ItemRemoved
            // once per action, giving the expected 2 and 2.
            list.Add(a, new SimpleAction("Mute"));
            list.Clear();
            Assert.Equal(new[] { 1, 2, 2 }, new[] { changes, added, removed });
            // Through the non-generic IList view the collection type-checks items and rejects
            // anything that is not an action.
            Assert.Throws<ArgumentException>(() => ((IList)list).Add("not an action"));
        }

        [Fact]
        public void ToolStripShowsActionButtonsAndFollowsTheirState()
        {
            var strip = new ActionsToolStrip();
            Action hold = Button("Hold"), mute = Button("Mute");
            strip.Actions.Add(hold, mute, new SimpleAction("NoImage"));
            // The requested order is kept and the imageless "NoImage" is dropped, so the result is
            // Mute then Hold.
            strip.SetShownButtons(new[] { "Mute", "NoImage", "Hold" });
            Assert.Equal(new[] { "Mute", "Hold" }, strip.GetShownButtons());
            hold.Enabled = false;
            // Each toolbar item carries its action in Tag, which is how the disabled item is
            // found.
            Assert.False(strip.Items.Cast<ToolStripItem>().Single(i => i.Tag == hold).Enabled);
        }

        [Fact]
        public void CheckButtonFollowsADisabledActionWithoutEnablingIt()
        {
            // The action is disabled before the button exists, so the asserts check that building
            // the button leaves it disabled.
            var listen = new SimpleAction("Listen") { CanCheck = true, Enabled = false };
            var button = new ActionCheckButton(listen);
            Assert.False(listen.Enabled);
            Assert.False(button.Enabled);
            listen.Enabled = true;
            Assert.True(button.Enabled);
        }

        [Fact]
        public void CheckButtonStartsCheckedForACheckedAction()
        {
            var record = new SimpleAction("Record") { CanCheck = true, Checked = true };
            var button = new ActionCheckButton(record);
            Assert.True(button.Checked);
        }

        [Fact]
        public void RoundButtonWithAGradientStepOfZeroStillPaints()
        {
            var host = new Panel();
            var button = new RoundButton { Size = new Size(40, 40), ColorStepGradient = 0 };
            host.Controls.Add(button);
            var bmp = new Bitmap(40, 40);
            // OnPaint is protected, so it is invoked through reflection. It runs on a background
            // thread so that painting which never returns fails the Join after ten seconds instead
            // of hanging the run.
            var paint = new Thread(() =>
            {
                using (var g = Graphics.FromImage(bmp))
                    typeof(RoundButton).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(button, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 40, 40)) });
            }) { IsBackground = true };
            paint.Start();
            Assert.True(paint.Join(10000));
        }

        [Fact]
        public void CustomizeDialogAddsTheSelectedButtonToTheToolbar()
        {
            var form = new Form();
            var strip = new ActionsToolStrip();
            form.Controls.Add(strip);
            strip.Actions.Add(Button("Hold"), Button("Mute"));
            strip.SetShownButtons(new[] { "Hold" });
            // The first context-menu item opens the customize dialog. PerformClick returns, so the
            // dialog is modeless and can be found among the open forms.
            strip.ContextMenuStrip.Items[0].PerformClick();
            var dlg = Application.OpenForms.OfType<ActionsToolbarCustomizeDialog>().Single();
            // The dialog's controls are looked up by their field names.
            var available = (ListBox)dlg.Controls["_listboxAvailableBtns"];
            // Selecting "Mute" in the available list and pressing Add is what moves it onto the
            // toolbar.
            available.SelectedIndex = available.Items.Cast<IconListBoxItem>().ToList().FindIndex(i => i.Text == "Mute");
            ((Button)dlg.Controls["_btnAdd"]).PerformClick();
            dlg.Close();
            Assert.Contains("Mute", strip.GetShownButtons());
        }

        [Fact]
        public void ClipboardMenuEnablesByControlStateAndDeletesSelection()
        {
            var form = new Form();
            var box = new TextBox { Text = "hello world" };
            form.Controls.Add(box);
            var menu = new ClipboardContextMenuStrip(box);
            box.CreateControl();
            // Selecting characters 0 to 6 selects "hello " including the space, so deleting the
            // selection leaves "world".
            box.Select(0, 6);
            menu.Show(form, Point.Empty);
            var items = menu.Items.Cast<ToolStripItem>().Where(i => !(i is ToolStripSeparator)).ToList();
            // Separators are skipped, leaving six items: only the first is disabled for this box
            // and selection.
            Assert.Equal(new[] { false, true, true, true, true, true }, items.Select(i => i.Enabled));
            items[4].PerformClick(); // Delete
            menu.Close();
            Assert.Equal("world", box.Text);
        }

        [Fact]
        public void EditMenuOfAFormActsOnItsFocusedBox()
        {
            var form = new Form();
            var box = new TextBox { Text = "hello world" };
            var strip = new MenuStrip();
            var edit = new ToolStripMenuItem("Edit");
            strip.Items.Add(edit);
            form.Controls.Add(box);
            form.Controls.Add(strip);
            // The constructor wires the clipboard items into the Edit drop-down; the instance
            // itself is not kept.
            new ClipboardToolStripMenuItems(edit, form);
            form.Show();
            // The form is shown and the box focused because these items act on the form's focused
            // box rather than on a fixed control.
            box.Focus();
            box.Select(0, 6);
            edit.ShowDropDown();
            var items = edit.DropDownItems.Cast<ToolStripItem>().Where(i => !(i is ToolStripSeparator)).ToList();
            Assert.True(items[4].Enabled);
            items[4].PerformClick(); // Delete
            edit.HideDropDown();
            form.Close();
            Assert.Equal("world", box.Text);
        }

        [Fact]
        public void ClosingAPanelReportsThePanelThatClosed()
        {
            var host = new Panel();
            var panel = new Panel { Dock = DockStyle.Top };
            var buttons = new PanelButtons();
            panel.Controls.Add(buttons);
            host.Controls.Add(panel);
            object closed = null;
            buttons.PanelClosed += (s, e) => closed = s;
            // Close raises PanelClosed with the containing panel, not the buttons, as sender, and
            // takes that panel out of its host.
            buttons.Close();
            Assert.Same(panel, closed);
            Assert.Empty(host.Controls);
        }

        /// <summary>
        /// Compares the text of the list's current sort column and negates the result when the list
        /// sorts descending.
        /// </summary>
        class ByText : IComparer
        {
            readonly SortableListView _list;
            public ByText(SortableListView list) { _list = list; }
            public int Compare(object a, object b)
            {
                int c = string.Compare(((ListViewItem)a).SubItems[_list.SortColumn].Text, ((ListViewItem)b).SubItems[_list.SortColumn].Text);
                return _list.Sorting == SortOrder.Descending ? -c : c;
            }
        }

        [Fact]
        public void SortableListViewSortsByClickedColumnAndIconListRaisesEvents()
        {
            var list = new SortableListView { View = View.Details };
            list.Columns.Add("Name");
            list.Items.Add("b"); list.Items.Add("a"); list.Items.Add("c");
            list.CreateControl();
            list.SortColumn = 0;
            list.ListViewItemSorter = new ByText(list);
            // After the first SortColumn assignment the items read c, b, a, so the order starts
            // descending.
            Assert.Equal("cba", string.Concat(list.Items.Cast<ListViewItem>().Select(i => i.Text)));
            // Assigning the same column again flips the order to ascending, and the items re-sort
            // to a, b, c.
            list.SortColumn = 0;
            Assert.Equal(SortOrder.Ascending, list.Sorting);
            Assert.Equal("abc", string.Concat(list.Items.Cast<ListViewItem>().Select(i => i.Text)));
            var icons = new IconListBox();
            int added = 0;
            icons.ItemAdded += (s, e) => added++;
            var x = new IconListBoxItem("x");
            // The same item added twice raises ItemAdded only once.
            icons.AddItem(x); icons.AddItem(x);
            Assert.Equal(1, added);
        }

        /// <summary>
        /// Stub link: setting ConnectionState raises nothing, so tests call Raise by hand after
        /// changing it.
        /// </summary>
        class Link : IConnectionState
        {
            public ConnectionState ConnectionState { get; set; }
            public event EventHandler ConnectionStateChanged;
            public void Raise() { ConnectionStateChanged(this, EventArgs.Empty); }
            public void Dispose() { }
        }

        /// <summary>
        /// Runs every action at once on the caller's thread and answers every service lookup with
        /// itself, so the form's reaction happens before the asserts.
        /// </summary>
        class Inline : IUserInterfaceContext, IServiceLocator
        {
            public void Execute<T>(Action<T> action, T state) where T : class { action(state); }
            public void ExecuteAndBlock<T>(Action<T> action, T state) where T : class { action(state); }
            public TService GetInstance<TService>() { return (TService)(object)this; }
            public TService GetInstance<TService>(IDictionary arguments) { return GetInstance<TService>(); }
            public TService GetInstance<TService>(string key) { return GetInstance<TService>(); }
            public TService GetInstance<TService>(string key, IDictionary arguments) { return GetInstance<TService>(); }
            public object GetService(Type t) { return this; }
        }

        [Fact]
        public void ConnectedFormDisablesOnLinkDownOrClosesInCloseMode()
        {
            var before = ServiceLocator.Current;
            // The locator is global; the previous one is restored in finally.
            ServiceLocator.Initialize(new Inline());
            try
            {
                var link = new Link { ConnectionState = ConnectionState.Up };
                var form = new ConnectedForm(link);
                form.Show();
                // With the default behaviour a link going down disables the form; the second form,
                // in Close mode, ends up disposed instead.
                link.ConnectionState = ConnectionState.Down; link.Raise();
                Assert.False(form.Enabled);
                var link2 = new Link { ConnectionState = ConnectionState.Up };
                var form2 = new ConnectedForm(link2) { DisconnectedBehavior = DisconnectedBehavior.Close };
                form2.Show();
                link2.ConnectionState = ConnectionState.Down; link2.Raise();
                Assert.True(form2.IsDisposed);
            }
            finally { ServiceLocator.Initialize(before); }
        }

        [Fact]
        public void AboutBoxFitsItsHeightToTheLicensingText()
        {
            var about = new I3About { AppName = "Client", Licensing = "one line" };
            int designed = about.Height;
            about.Show();
            // A one-line licensing text makes the shown box shorter than its designed height.
            Assert.True(about.Height < designed);
            about.Close();
        }

        [Fact]
        public void HelpFileIsFoundInTheUiCultureFolderFirst()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pmxhelp_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "de"));
            File.WriteAllText(Path.Combine(dir, "client.chm"), "");
            File.WriteAllText(Path.Combine(dir, "de", "client.chm"), "");
            var saved = Thread.CurrentThread.CurrentUICulture;
            // With the UI culture set to de-DE, the copy in the "de" subfolder is chosen over the
            // root copy.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            try { Assert.Equal(Path.Combine(dir, "de", "client.chm"), HelpUtils.GetLocalizedHelpFile(Path.Combine(dir, "client.chm"))); }
            finally { Thread.CurrentThread.CurrentUICulture = saved; }
            // The folder-and-name overload returns null when no such file exists.
            Assert.Null(HelpUtils.GetLocalizedHelpFile(dir, "none.chm"));
            // Showing help for a missing file must not throw; the test passes only if this call
            // returns normally.
            InteractionHelp.ShowHelp(null, Path.Combine(dir, "none.chm"), InteractionHelp.HelpIds.ChatForm);
        }

        [Fact]
        public void HostDetectionSeesThisProcessAndAConsoleSession()
        {
            // The test process's own name is reported as running, while the interaction client is
            // not, since tests run outside it.
            Assert.Equal(ProcessInfo.RIPResult.YES, ProcessInfo.RunningInProcess(ProcessInfo.GetProcessName()));
            Assert.Equal(ProcessInfo.RIPResult.NO, ProcessInfo.RunningInInteractionClient());
            // The client directory is the folder of the assembly that defines Action.
            Assert.Equal(Path.GetDirectoryName(typeof(Action).Assembly.Location), ProcessInfo.GetInteractionClientDirectory());
            Assert.Equal(EnvironmentHelpers.TerminalServicesSessionType.Console, EnvironmentHelpers.SessionType);
            Assert.Equal(SystemInformation.ComputerName, EnvironmentHelpers.SessionComputerName);
        }

        [Fact]
        public void BundledDingLoadsAndPlaysAndFlasherIgnoresUncreatedForms()
        {
            byte[] wav;
            Assert.True(WinMM.LoadWavResource("Sounds.Ding.wav", out wav));
            // SND_MEMORY plays the WAV from the byte array and SND_SYNC returns only after
            // playback.
            Assert.True(WinMM.PlaySound(wav, IntPtr.Zero, WinMM.SoundFlags.SND_MEMORY | WinMM.SoundFlags.SND_SYNC));
            Assert.False(WinMM.LoadWavResource("Sounds.None.wav", out wav));
            // A missing resource gives false and a null array.
            Assert.Null(wav);
            var form = new Form();
            new WindowFlasher(form).Flash();
            // Flashing a form that has no window handle leaves it without one.
            Assert.False(form.IsHandleCreated);
        }

        [Fact]
        public void SmallHelpersFormatDurationsAndRoundTripSettings()
        {
            string sep = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
            // One day, 2 hours, 5 minutes and 9 seconds reads "1 day 2:05:09", with the culture's
            // own separator in place of ':'.
            Assert.Equal("1 day 2" + sep + "05" + sep + "09", DateTimeHelpers.FormatDuration(new TimeSpan(1, 2, 5, 9)));
            // A negative span of minus five seconds is shown as zero, "0:00:00".
            Assert.Equal("0" + sep + "00" + sep + "00", DateTimeHelpers.FormatDuration(TimeSpan.FromSeconds(-5)));
            var c = new SerializableNameValueCollection();
            c.Add("auto", "true"); c.Add("n", "42");
            var back = new SerializableNameValueCollection();
            // Round-trips through the XML string. The typed getters then parse "true" and "42",
            // and a missing key returns the given default.
            back.FromXmlString(c.ToXmlString());
            Assert.True(back.GetValueAsBool("auto", false));
            Assert.Equal(42, back.GetValueAsInt32("n", 0));
            Assert.Equal("d", back.GetValueAsString("missing", "d"));
        }
    }
}
