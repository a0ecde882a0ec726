using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.DataBuffer;
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;
using Xunit;

namespace PELMEDEX.Tests.Config
{
    [Collection("Trace")]
    public class ConfigTests : IDisposable, IClassFixture<PELMEDEX.Tests.Plugins.PluginFixture>   // the fixture loads the plug-ins with a test plug-in
    {
        readonly IServiceLocator _before = ServiceLocator.Current;
        public ConfigTests() { ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator()); }
        public void Dispose() { SettingsMain.ForceClose(); ServiceLocator.Initialize(_before); }

        static ConfigTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-config-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
        }

        /// <summary>Logs alice on through ConnManager unless a session is up, and sets her "Customize Client" right.</summary>
        static void Connect(string customize)
        {
            if (!ConnManager.Up)
            {
                var doc = ConnManager.DocSettings;
                doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue(Permissions.CUSTOMIZE_CLIENT, new[] { customize }));
        }

        static SettingsMain Show()
        {
            Connect("Yes");
            Assert.Equal(ConfigManager.ShowSettingsResult.SUCCESS, new ConfigManagerImpl().ShowSettingsDialog(null, "", "", null, false));
            return SettingsMain.MainWindow;
        }

        [Fact] // jobs 1 and 3: the dialog opens with the built-in pages registered
        public void ShowsDialogWithBuiltInPages()
        {
            var dlg = Show();
            Assert.True(dlg.Visible);
            foreach (var page in new[] { "ALERTING", "GENERAL", "PLUGIN" })
                Assert.NotNull(dlg.GetSettingPage("I3", page));
        }

        [Fact] // job 1: without the right the dialog is refused
        public void RefusesDialogWithoutCustomizeRight()
        {
            Connect("No");
            Assert.Equal(ConfigManager.ShowSettingsResult.PERMISSIONS_DENIED_CONFIG, SettingsMain.ShowSettingsDialog(null, "", "", null, false));
        }

        [Fact] // job 2: a page that nobody registered is not found, a category registers once
        public void RegistrationApiFindsOnlyRegisteredPages()
        {
            ISettingConfiguration2 cfg = Show();
            Assert.Null(cfg.GetSettingPage("I3", "NO_SUCH_PAGE"));
            cfg.RegisterClientPageCategory("Tests", "TEST_CAT", "Test page", "TEST_ITEM", false, null, null);
            Assert.Equal("TEST_CAT", cfg.GetClientPageCategory("TEST_CAT", null).CategoryIdentifier);
        }

        [Fact] // jobs 4 and 5: a check box bound to a server setting saves "Yes" there and loads it back
        public void SettingCheckBoxSavesToServerSetting()
        {
            Connect("Yes");
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Test Bool", new[] { "No" }));
            var cb = new I3SettingCheckBox { SettingName = "Test Bool", SettingType = ControlSettingType.DSAttribute, DefaultValue = false };
            Assert.True(cb.LoadInitialValue());
            Assert.False(cb.Checked);
            cb.Checked = true;
            string why = null;
            Assert.True(cb.IsModified(ref why));
            Assert.True(cb.SaveCurrentValue());
            string v; ConnManager.UserSettings.UserSettingsGetValue("Test Bool", out v);
            Assert.Equal("Yes", v);
        }

        [Fact] // job 5: a not-saved manager keeps its default; job 11: FixDataManager picks the back-end by setting type
        public void DataManagerFollowsSettingType()
        {
            IDataManager dm = null;
            SettingControlStaticHelpers.FixDataManager(ControlSettingType.LocalSetting, 5, ref dm);
            Assert.IsType<LocalSettingIntManager>(dm);
            SettingControlStaticHelpers.FixDataManager(ControlSettingType.StringSource, 5, ref dm);
            Assert.Null(dm);
            var nosave = new NoSaveBoolManager(true);
            object value;
            Assert.True(nosave.LoadValue(new BoolSettingData(), out value));
            Assert.Equal(true, value);
        }

        [Fact] // job 7: speed-dial pages may be created only while connected
        public void SpeedDialCreateNeedsConnection()
        {
            Connect("Yes");
            Assert.True(new SpeedDialPageManager().AllowCategoryClientPageCreate());
        }

        [Fact] // jobs 1, 4, 5: OK stores a check box changed on a page though its server setting was not yet stored
        public void OkStoresChangedSettingNotYetStored()
        {
            Connect("Yes");
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Auto Play Voicemail", new string[0]));   // removes it
            var dlg = Show();
            var page = ((CWinFormUserSettingControlPageInfo)dlg.GetSettingPage("I3", "GENERAL")).SettingControl;
            var cb = (I3SettingCheckBox)page.Controls.Find("autoPlayVoicemail", true).Single();
            Assert.False(cb.Checked);   // the default shows
            cb.Checked = true;
            using (var t = new Timer { Interval = 100 })   // answers "No" (save anyway) to the settings-errors prompt
            {
                t.Tick += (s, e) => { foreach (var f in Application.OpenForms.OfType<ConfigErrorsPresent>().ToArray()) f.DialogResult = DialogResult.No; };
                t.Start();
                typeof(SettingsMain).GetMethod("ok_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
            }
            string v; ConnManager.UserSettings.UserSettingsGetValue("Auto Play Voicemail", out v);
            Assert.Equal("Yes", v);
        }
        [Fact] // jobs 1, 4, 5: OK stores a number changed with the spinner arrows (Mono reports a new Value only through ValueChanged)
        public void OkStoresNumberChangedWithSpinner()
        {
            Connect("Yes");
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Offering Call Timeout", new[] { "15" }));
            var dlg = Show();
            var page = ((CWinFormUserSettingControlPageInfo)dlg.GetSettingPage("I3", "ALERTING")).SettingControl;
            var ud = (I3SettingInt32NumericUpDown)page.Controls.Find("timeoutForIncomingCalls", true).Single();
            Assert.Equal(15, (int)ud.Value);
            ud.UpButton(); ud.UpButton();
            using (var t = new Timer { Interval = 100 })   // answers "No" (save the other pages) to the settings-errors prompt
            {
                t.Tick += (s, e) => { foreach (var f in Application.OpenForms.OfType<ConfigErrorsPresent>().ToArray()) f.DialogResult = DialogResult.No; };
                t.Start();
                typeof(SettingsMain).GetMethod("ok_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
            }
            string v; ConnManager.UserSettings.UserSettingsGetValue("Offering Call Timeout", out v);
            Assert.Equal("17", v);
        }
        [Fact] // job 8: ticking a plug-in on the PLUGIN page and saving activates and starts it; unticking turns it off
        public void PluginPageActivatesPlugin()
        {
            LocalSettings.SetValues("Plugins_ia_imposed_enabled_list", new string[0]);   // no server-imposed list left by other tests
            var lv = (I3SettingPluginListView)((CWinFormUserSettingControlPageInfo)Show().GetSettingPage("I3", "PLUGIN")).SettingControl.Controls.Find("pluginListview", true).Single();
            var item = lv.Items.Cast<ListViewItem>().Single(i => i.Text == "Test plug-in");
            int started = PELMEDEX.Tests.Plugins.Starter.Started, stopped = PELMEDEX.Tests.Plugins.Starter.Stopped;
            item.Checked = true;
            Assert.True(lv.SaveCurrentValue());
            Assert.True(LocalSettings.GetValue("Plugin.TestPlugin", false));
            Assert.Equal(started + 1, PELMEDEX.Tests.Plugins.Starter.Started);
            Assert.True(lv.LoadInitialValue());   // reopened: the enabled plug-in is listed ticked
            item = lv.Items.Cast<ListViewItem>().Single(i => i.Text == "Test plug-in");
            Assert.True(item.Checked);
            item.Checked = false;
            Assert.True(lv.SaveCurrentValue());
            Assert.False(LocalSettings.GetValue("Plugin.TestPlugin", true));
            Assert.Equal(stopped + 1, PELMEDEX.Tests.Plugins.Starter.Stopped);
        }

        static void CloseMessageBoxes(object s, EventArgs e) { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) f.Close(); }

        [Fact] // job 9: the monitored-queue form fills in a picked user queue and refuses it a second time
        public void MonitoredQueueFormAddsQueueOnceOnly()
        {
            Show();
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Modify User Queue List", new[] { "alice", "bob", "carol" }));   // the queues she may monitor
            MonitoredQueuesData.Instance.NewConn();   // as on logon: reads the lists
            var list = new MonitoredQueuesArrayList();
            var ok = typeof(I3PageMonitoredQueueModify).GetMethod("OnOK", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int n = 0; n < 2; n++)
            {
                var q = new MonitoredQueue();
                using (var f = new I3PageMonitoredQueueModify(ref q, ref list))
                using (var t = new Timer { Interval = 100 })
                {
                    var queues = (ComboBox)f.Controls.Find("m_queues", true).Single();
                    Assert.DoesNotContain("alice", queues.Items.Cast<string>());   // her own queue is left out
                    queues.SelectedItem = "bob";
                    f.Controls.Find("m_label", true).Single().Text = "Bob";   // the name it is shown under
                    f.DialogResult = DialogResult.OK;
                    t.Tick += CloseMessageBoxes; t.Start();
                    ok.Invoke(f, new object[] { null, EventArgs.Empty });
                    Assert.Equal(n == 0 ? DialogResult.OK : DialogResult.None, f.DialogResult);
                }
                Assert.Equal(MonitoredQueueType.User, q.QueueType);
                Assert.Equal("bob", q.QueueName);
                Assert.Equal("Bob", q.FriendlyName);
                if (n == 0) list.Add(q);
            }
            // shown modally, as the page shows it: OK with no queue picked (the mistake) keeps the form open; OK with a queue closes it with OK
            var q2 = new MonitoredQueue();
            using (var f = new I3PageMonitoredQueueModify(ref q2, ref list))
            using (var t = new Timer { Interval = 200 })
            using (var closer = new Timer { Interval = 100 })
            {
                var button = (Button)f.Controls.Find("ok", true).Single();
                int step = 0; bool openAfterMistake = false;
                closer.Tick += CloseMessageBoxes; closer.Start();
                t.Tick += (s, e) =>
                {
                    int now = step++;
                    if (now == 0) button.PerformClick();
                    else if (now == 3)
                    {
                        openAfterMistake = f.Visible;
                        ((ComboBox)f.Controls.Find("m_queues", true).Single()).SelectedItem = "carol";
                        f.Controls.Find("m_label", true).Single().Text = "Carol";
                        button.PerformClick();
                    }
                    else if (now > 15) f.Close();
                };
                t.Start();
                Assert.Equal(DialogResult.OK, f.ShowDialog());
                Assert.True(openAfterMistake);
                Assert.Equal("carol", q2.QueueName);
            }
        }

        [Fact] // jobs 4, 5: a pager ID changed alone on the VOICEMAILFAX page is saved inside the pager setting as "number|id"
        public void PagerIdChangedAloneIsSaved()
        {
            Connect("Yes");
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Alert Type", new[] { "Pager" }));
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Alert Pager", new[] { "5551234|77" }));
            var page = ((CWinFormUserSettingControlPageInfo)Show().GetSettingPage("I3", "VOICEMAILFAX")).SettingControl;
            ((I3SettingTextBox)page.Controls.Find("pagerID", true).Single()).Text = "88";
            Assert.True(page.SaveCurrentSettingValues(null));   // what OK and Apply do for the page
            string v; ConnManager.UserSettings.UserSettingsGetValue("Alert Pager", out v);
            Assert.Equal("5551234|88", v);
        }

        [Fact] // jobs 4, 10: a follow-me list whose stored timeout is not a number loads on the FOLLOWME page and is reported invalid
        public void FollowMePageLoadsUnreadableTimeoutAsInvalid()
        {
            Connect("Yes");
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Follow Me Telephone Numbers", new[] { "5551234" }));
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Follow Me Alert Timeout", new[] { "soon" }));
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue("Follow Me Pin Authentication", new[] { "No" }));
            var page = ((CWinFormUserSettingControlPageInfo)Show().GetSettingPage("I3", "FOLLOWME")).SettingControl;
            var fm = page.Controls.Find("I3SettingFollowMe1", true).Cast<IUserSettingControlCallback>().Single();   // not the blank page put in place of one that threw
            string why = "";
            Assert.False(fm.ValueIsValid(ref why));
            Assert.NotEqual("", why);
        }

        [Fact] // job 10: a ring sound picked on the RINGSOUNDS page is stored in the user's server setting
        public void RingSoundPageStoresPickedSoundFile()
        {
            var page = ((CWinFormUserSettingControlPageInfo)Show().GetSettingPage("I3", "RINGSOUNDS")).SettingControl;
            var pick = (I3SettingUserPickSoundFile)page.Controls.Find("callSoundFile", true).Single();
            string wav = Path.GetTempFileName();
            pick.Text = wav;
            string why = "";
            Assert.True(pick.IsModified(ref why));
            Assert.True(pick.SaveCurrentValue());
            File.Delete(wav);
            string v; ConnManager.UserSettings.UserSettingsGetValue("Call Sound", out v);
            Assert.Equal(wav, v);
        }
            [Fact] // job 6: the page-management dialog lists the built-in page categories; ticking a page not yet shown marks it to be added
        public void ClientPageDialogListsCategoriesAndMarksPageToAdd()
        {
            Connect("Yes");
            using (var dlg = new ClientPageDlg(ClientDockArea.DockAreas.Count > 0 ? ClientDockArea.DockAreas.Item(0) : new ClientDockArea(), null))
            {
                var tree = (TreeView)dlg.Controls.Find("categories", true).Single();
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text.Trim() == "Dial pad");
                var page = ((ListView)dlg.Controls.Find("pages", true).Single()).Items.Cast<ListViewItem>().Single(i => i.Text == "Dial Pad");
                Assert.False(page.Checked);
                page.Checked = true;
                Assert.True(dlg.Controls.Find("apply", true).Single().Enabled);
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text.Trim() == "Workgroup queue");
                Assert.Contains(((ListView)dlg.Controls.Find("pages", true).Single()).Items.Cast<ListViewItem>(), i => i.Text == "Sales");   // from alice's View Workgroup Queue List
            }
        }
    }
}
