/*
 * Exercises the thin client's queue statistics plug-in against StandInServer. The static
 * constructor runs once for the class: it points the server at a private copy of its data file,
 * gives alice the settings the page and panels read, connects, and loads the plug-ins. Each test
 * then gets plug-in objects through PluginManager and builds either a page hosted in a shown form
 * or a bare panel. Tests reach private fields and handlers by reflection to act on the controls as
 * a user would. Server-side effects are polled with Until, which keeps pumping window messages
 * while it waits.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.QueueStats;
using Xunit;

namespace PELMEDEX.Tests.QueueStats
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters here because every test
    /// shares one server, one connection and one plug-in manager.
    /// </summary>
    [Collection("Trace")]
    public class QueueStatsTests
    {
        /// <summary>
        /// The setup order matters: settings are stored before connecting, and plug-ins are loaded
        /// only after the connection is up.
        /// </summary>
        static QueueStatsTests()
        {
            // An existing data file set by an earlier class is kept. Otherwise a copy with a
            // unique name is made, so writes made by tests never reach the file beside the
            // assembly, and File.Copy never meets an existing target.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-queuestats-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            // The locator is initialized only when none exists yet, because another test class may
            // already have set one up.
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            // alice may see the statistics page and the two workgroups' queues, and may activate herself in Sales
            StandInServer.Instance.SetSetting("alice", "Show Workgroups Statistics Page", "Yes");
            // The queue list names several workgroups in one value, separated by a newline.
            StandInServer.Instance.SetSetting("alice", "View Workgroup Queue List", "Sales\nSupport");
            StandInServer.Instance.SetSetting("alice", "Activate Self", "Sales");
            // Any open connection is dropped first, so the connection made next starts after the
            // settings above are in place.
            if (ConnManager.Up) ConnManager.Disconnect();
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            PluginManager.Instance().LoadPlugins();
        }

        /// <summary>
        /// Single throws when no matching object or more than one is found. A plug-in that failed
        /// to load therefore fails the test here instead of further on.
        /// </summary>
        static T Plugin<T>() where T : class
        {
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.QueueStats");
        }

        /// <summary>
        /// Checks up to 200 times, 25 ms apart, which is about five seconds. It pumps messages
        /// before each sleep and returns the last result so the caller can assert on it.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        /// <summary>
        /// Reads a private instance field by name. An unknown name makes GetField return null, and
        /// the call then throws instead of yielding a wrong value.
        /// </summary>
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        /// <summary>
        /// Invokes a private instance method with the given arguments, for example a handler's
        /// sender and EventArgs.
        /// </summary>
        static void Call(object o, string name, params object[] a) { o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a); }

        static QueueStatsPage Page()
        {
            // The description carries only the page ID, which is enough for the factory to make
            // the page.
            var page = (QueueStatsPage)Plugin<ADockPageFactory>().Create(new PageDescription { PageID = "QueueStatsPageID" });
            var tab = new PELMEDEX.ThinClient.Docking.DockTabPage();
            var tabs = new TabControl { Dock = DockStyle.Fill };
            var host = new Form();
            // Awake's Hibernate event never fires, so the page is not put to sleep during a test.
            page.HibernationService = new Awake();
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            tabs.TabPages.Add(tab);
            host.Controls.Add(tabs);
            host.Show();            // the page's Load subscribes it to the connection
            tab.Selected = true;    // a shown tab wakes the page, which sets it up
            // Closing the host when the page is disposed means a using block on the page removes
            // the whole window.
            page.Disposed += delegate { host.Close(); };
            return page;
        }

        /// <summary>The host's hibernation service (the main form's), which the page wakes when its tab is shown.</summary>
        class Awake : IHibernationService { public event EventHandler Hibernate { add { } remove { } } public void Activate() { } }

        static QueueStatPanel Panel(string workgroup)
        {
            var panel = new QueueStatPanel(workgroup);
            // Forces the panel's control to be created without placing it on a form.
            panel.CreateControl();
            return panel;
        }

        /// <summary>
        /// The value the panel's waiting statistic is expected to match: the Sales or Support queue
        /// items in state "O" or "A".
        /// </summary>
        static int Waiting(string workgroup) { return StandInServer.Instance.QueueContents("Workgroup:" + workgroup).Count(i => i.State == "O" || i.State == "A"); }

        [Fact] // job 1: with the page permission the config plug-in registers the page among the general pages
        public void ConfigPluginRegistersThePageWithPermission()
        {
            // The registration manager is fetched by its full name and built through reflection
            // with the argument false.
            Type t = typeof(ConfigPlugIn).Assembly.GetType("PELMEDEX.ThinClient.Config.DataHelper.RegistrationManager");
            var cfg = (ISettingConfiguration)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.Instance, null, new object[] { false }, null);
            Plugin<ConfigPlugIn>().RegisterPages(cfg);
            object general = cfg.GetGeneralPageCategory();
            // The page list of the general category is read by reflection as well.
            var pages = ((IEnumerable)general.GetType().GetProperty("CategoryClientPages").GetValue(general)).Cast<object>();
            object page = pages.Single(p => (string)p.GetType().GetProperty("PageIdentifier").GetValue(p) == "QueueStatsPageID");
            Assert.Equal("Queue statistics", page.GetType().GetProperty("PageLabel").GetValue(page));
        }

        [Fact] // job 2: the factory makes the page from its saved description only
        public void FactoryCreatesThePageForItsDescriptionOnly()
        {
            var factory = Plugin<ADockPageFactory>();
            // A description with another category and ID gives null rather than a page.
            Assert.Null(factory.Create(new PageDescription { Category = "OTHER", PageID = "Other" }));
            // The ID here is lower case, yet the page is still made, so the factory compares IDs
            // without regard to case.
            using (var page = factory.Create(new PageDescription { PageID = "queuestatspageid" })) Assert.IsType<QueueStatsPage>(page);
        }

        [Fact] // job 3: adding a queue makes its panel, takes it off the list and saves the panels; closing puts it back
        public void AddingAndClosingPanelsIsSaved()
        {
            using (var page = Page())
            {
                var combo = Field<ComboBox>(page, "_cbQueues");
                var border = Field<Panel>(page, "_panelBorder");
                Func<QueueStatPanel> support = () => border.Controls.OfType<QueueStatPanel>().FirstOrDefault(p => p.WorkgroupName == "Support");
                // Panels are saved in the profile, so a Support panel left open by another test is
                // closed first to make this test independent of order.
                if (support() != null) support().PanelButtons.Close();
                Assert.True(Until(() => combo.Items.Contains("Support")));
                combo.SelectedItem = "Support";
                // The add handler is called with a null sender; the workgroup to add comes from
                // the combo's selected item.
                Call(page, "OnAddQueue", null, EventArgs.Empty);
                Assert.NotNull(support());
                Assert.DoesNotContain("Support", combo.Items.Cast<string>());
                string[] saved;
                Assert.True(ProfileManager.GetValues("QueueStats", "Workgroups", out saved));
                Assert.Contains("Support", saved);

                support().PanelButtons.Close();
                Assert.Null(support());
                Assert.Contains("Support", combo.Items.Cast<string>());
                string closed;
                // Closing a panel stores "False" under Workgroup:Support in the QueueStats
                // section.
                Assert.True(ProfileManager.GetValue("QueueStats", "Workgroup:Support", out closed));
                Assert.Equal("False", closed);
            }
        }

        [Fact] // job 4: the panel shows the server's statistics of the workgroup and follows a new waiting call
        public void PanelShowsLiveWorkgroupStatistics()
        {
            using (var panel = Panel("Sales"))
            {
                var waiting = Field<StatItem>(panel, "_statInteractionsWaiting");
                var loggedIn = Field<StatItem>(panel, "_statAgentsLoggedIn");
                // The baseline count is taken from the server before the panel's value is compared
                // with it.
                int before = Waiting("Sales");
                Assert.True(Until(() => waiting.StatValue == before.ToString()));
                Assert.Equal(StandInServer.Instance.FindWorkgroup("Sales").Members.Count(m => StandInServer.Instance.FindUser(m).LoggedIn).ToString(), loggedIn.StatValue);

                // A new call queued to Sales should raise the waiting count by exactly one, for
                // example from 2 to 3.
                var call = StandInServer.Instance.CreateInteraction(InteractionKind.Call, "Workgroup:Sales", new System.Collections.Generic.Dictionary<string, string> { { "Eic_RemoteName", "Hal Hill" } });
                try
                {
                    Assert.True(Until(() => waiting.StatValue == (before + 1).ToString()));
                    // The longest wait is shown as hours, then two-digit minutes and seconds, such
                    // as 0:00:04.
                    Assert.Matches(@"^\d+:\d\d:\d\d$", Field<StatItem>(panel, "_statLongestInteractionWaiting").StatValue);
                }
                finally { StandInServer.Instance.Disconnect(call.Id); }
                // Once the call is disconnected in the finally block, the count must return to the
                // baseline.
                Assert.True(Until(() => waiting.StatValue == before.ToString()));
            }
        }

        [Fact] // job 5: ticking "active" activates (or deactivates) alice in the workgroup on the server
        public void ActiveBoxActivatesTheAgentInTheWorkgroup()
        {
            using (var panel = Panel("Sales"))
            {
                var box = Field<CheckBox>(panel, "_chkActivated");
                // The box is usable only after the panel has set itself up, shown by the box
                // having a parent and being enabled.
                Assert.True(Until(() => box.Parent != null && box.Enabled));
                Func<bool> active = () => StandInServer.Instance.FindWorkgroup("Sales").ActiveMembers.Contains("alice", StringComparer.OrdinalIgnoreCase);
                // Aiming at the opposite of alice's current state on the server makes the test
                // work whichever state it starts in.
                bool want = !active();
                box.Checked = want;
                Call(panel, "OnActiveClicked", box, EventArgs.Empty);
                Assert.True(Until(() => active() == want));
                // Toggling back checks the other direction as well and leaves alice as she was
                // found.
                box.Checked = !want;
                Call(panel, "OnActiveClicked", box, EventArgs.Empty);
                Assert.True(Until(() => active() == !want));
            }
        }

        [Fact] // job 6: the shift and period window shows alice's figures against the workgroup's
        public void ShiftPeriodWindowShowsAgentAndWorkgroupFigures()
        {
            using (var panel = Panel("Sales"))
            {
                // Waiting for the first statistics means the shift and period window opens on a
                // panel that has its data.
                Assert.True(Until(() => Field<StatItem>(panel, "_statInteractionsWaiting").StatValue != ""));
                Call(panel, "OnLinkShiftPeriodStats", null, null);
                var form = Field<Form>(panel, "_formShiftPeriodStats");
                try
                {
                    var shift = Field<UserControl>(form, "_shiftstats");
                    // IntcReceived is a public field of the shift statistics control and holds
                    // both an agent value and a workgroup value.
                    var received = (DoubleStatItem)shift.GetType().GetField("IntcReceived").GetValue(shift);
                    Assert.True(Until(() => received.AgentValue.Length > 0 && received.WorkgroupValue.Length > 0));
                    Assert.Equal("Sales", form.Text);
                    Assert.Matches(@"^\d+$", received.AgentValue);
                    Assert.Matches(@"^\d+$", received.WorkgroupValue);
                }
                finally { form.Close(); }
            }
        }

        [Fact] // job 7: a disposed panel no longer follows the connection or the user's settings
        public void DisposedPanelLeavesTheConnectionCallbacks()
        {
            var panel = Panel("Support");
            // A newly built panel is already subscribed to the connection, and disposing it must
            // remove that subscription.
            Assert.True(ConnManager.IsSubscribed(panel));
            panel.Dispose();
            Assert.False(ConnManager.IsSubscribed(panel));
        }

        [Fact] // job 7: losing the connection clears the page and disables adding; a new connection builds the saved panels again
        public void PageFollowsTheConnection()
        {
            using (var page = Page())
            {
                var combo = Field<ComboBox>(page, "_cbQueues");
                var border = Field<Panel>(page, "_panelBorder");
                // A Sales panel is added only if an earlier test did not leave one, so that there
                // is a saved panel to rebuild later.
                if (!border.Controls.OfType<QueueStatPanel>().Any(p => p.WorkgroupName == "Sales"))
                {
                    Assert.True(Until(() => combo.Items.Contains("Sales")));
                    combo.SelectedItem = "Sales";
                    Call(page, "OnAddQueue", null, EventArgs.Empty);
                }
                // ConnKilled empties the page's panel area straight away.
                page.ConnKilled();
                Assert.Empty(border.Controls);
                ConnManager.Disconnect();
                // ConnDown is called by hand after disconnecting; it must disable the combo so no
                // queue can be added.
                page.ConnDown();
                Assert.False(combo.Enabled);
                PELMEDEX.Tests.Desktop.DesktopTests.Connect();
                // After reconnecting, the page re-enables adding and rebuilds the saved Sales
                // panel from the profile.
                Assert.True(Until(() => combo.Enabled && border.Controls.OfType<QueueStatPanel>().Any(p => p.WorkgroupName == "Sales")));
            }
        }
    }
}
