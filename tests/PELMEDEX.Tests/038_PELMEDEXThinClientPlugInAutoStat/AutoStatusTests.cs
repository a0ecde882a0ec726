using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.AutoStatusChanger;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.AutoStatus
{
    [Collection("Trace")]
    public class AutoStatusTests : IDisposable
    {
        /// <summary>The desktop stand-in's state file (stubs/native/desktop): "screensaver" and "locked" while they are on.</summary>
        static readonly string Desktop = Path.Combine(Path.GetTempPath(), "pelmedex-desktop-" + Guid.NewGuid().ToString("N"));

        static AutoStatusTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-autostatus-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            Environment.SetEnvironmentVariable("PELMEDEX_DESKTOP", Desktop);
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            if (PrimeForm.Form == null) Assert.NotEqual(IntPtr.Zero, new PELMEDEX.Tests.Desktop.Prime().Handle);   // the main window's handle, as the client has it: toasts from the server's threads are marshalled to it
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            LocalSettings.LocalStorageSubkey = "alice@localhost";   // set at logon; the plug-in's settings are kept below it
            PluginManager.Instance().LoadPlugins();
        }

        public AutoStatusTests()
        {
            File.WriteAllText(Desktop, "");
            StandInServer.Instance.SetUserStatus("alice", "Available");
        }

        public void Dispose()
        {
            File.WriteAllText(Desktop, "");
            LocalSettings.SetValue("AutoStatusChanger_Mode", "MODE_DISABLED");
            Plugin<APluginTransition>().Shutdown();
        }

        static T Plugin<T>() where T : class
        {
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.PlugIn.AutoStatusChanger");
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

        /// <summary>The screen saver or lock mode, going away to <paramref name="start"/> and coming back as <paramref name="endMode"/> says; started through the plug-in's transition.</summary>
        static void Start(string start, string endMode, string end = "")
        {
            LocalSettings.SetValue("AutoStatusChanger_Mode", "MODE_SCREEN_SAVER");
            LocalSettings.SetValue("AutoStatusChanger_StartStatus", start);
            LocalSettings.SetValue("AutoStatusChanger_EndStatusMode", endMode);
            LocalSettings.SetValue("AutoStatusChanger_EndStatus", end);
            LocalSettings.SetValue("AutoStatusChanger_CheckStatusFilterList", false);
            Plugin<APluginTransition>().Initialize();
            Application.DoEvents();
        }

        /// <summary>The desktop raises or ends the screen saver or the lock; the runtime's poll (its timer's handler) then sees it.</summary>
        static void Desk(string state)
        {
            File.WriteAllText(Desktop, state);
            typeof(StatusChangerRuntime).GetMethod("CheckStartCondition", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(StatusChangerRuntime.Instance, new object[] { null, null });
        }

        static string Status() { return StandInServer.Instance.FindUser("alice").StatusId; }

        [Fact] // job 1: the plug-in's transition starts the runtime (polling the desktop in screen saver mode) and stops it
        public void TransitionStartsAndStopsTheRuntime()
        {
            Start("Away from desk", StatusChangerRuntime.END_STATUS_MODE_PREVIOUS);
            Assert.True(StatusChangerRuntime.Instance.Enabled);
            Assert.NotNull(Field(StatusChangerRuntime.Instance, "m_timer"));
            Plugin<APluginTransition>().Shutdown();
            Assert.False(StatusChangerRuntime.Instance.Enabled);
            Assert.Null(Field(StatusChangerRuntime.Instance, "m_timer"));
        }

        [Fact] // jobs 2 and 3: the screen saver sets the away status, and coming back restores the previous one
        public void ScreenSaverSetsAwayStatusAndReturnRestoresIt()
        {
            Start("Away from desk", StatusChangerRuntime.END_STATUS_MODE_PREVIOUS);
            Desk("screensaver");
            Assert.True(Until(() => Status() == "Away from desk"));
            Desk("");
            Assert.True(Until(() => Status() == "Available"));
        }

        [Fact] // jobs 2 and 3: locking the workstation sets the away status; unlocking sets the chosen return status
        public void LockSetsAwayStatusAndUnlockSetsTheChosenStatus()
        {
            Start("At Lunch", StatusChangerRuntime.END_STATUS_MODE_SPECIFIC, "Follow Up");
            Desk("locked");
            Assert.True(Until(() => Status() == "At Lunch"));
            Desk("");
            Assert.True(Until(() => Status() == "Follow Up"));
        }

        [Fact] // job 4: the status set on return is announced in a toast
        public void ReturnShowsAStatusToast()
        {
            Start("Gone Home", StatusChangerRuntime.END_STATUS_MODE_PREVIOUS);
            Desk("screensaver");
            Assert.True(Until(() => Status() == "Gone Home"));
            Desk("");
            Func<Form> toast = () => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "StatusToast"
                && f.Controls.Find("changeStatusLabel", true).Single().Text == "Welcome back. Your status was changed back to Available.");
            Assert.True(Until(() => toast() != null));
            toast().Close();
        }

        [Fact] // job 5: the settings dialog shows the page; choosing "screen saver" there and OK stores the mode, which the runtime reads back
        public void SettingsPageStoresTheModeAndTheRuntimeReadsItBack()
        {
            LocalSettings.SetValue("AutoStatusChanger_Mode", "MODE_DISABLED");
            Plugin<APluginTransition>().Initialize();
            Assert.Null(Field(StatusChangerRuntime.Instance, "m_timer"));
            Assert.True(ConnManager.UserSettings.UserSettingsSetValue(Permissions.CUSTOMIZE_CLIENT, new[] { "Yes" }));
            Assert.Equal(ConfigManager.ShowSettingsResult.SUCCESS, new ConfigManagerImpl().ShowSettingsDialog(null, "", "", null, false));
            try
            {
                var dlg = SettingsMain.MainWindow;
                var page = ((PELMEDEX.ThinClient.Config.WinConfig.Pages.CWinFormUserSettingControlPageInfo)dlg.GetSettingPage("I3", "AUTOSTATUSCHANGER")).SettingControl;
                Assert.IsType<AutoStatusConfigPage>(page);
                ((RadioButton)page.Controls.Find("modeScreenSaver", true).Single()).Checked = true;
                using (var t = new System.Windows.Forms.Timer { Interval = 100 })   // answers "No" (save anyway) to a settings-errors prompt, closes the dialog's notice
                {
                    t.Tick += (s, e) => { foreach (var f in Application.OpenForms.OfType<ConfigErrorsPresent>().ToArray()) f.DialogResult = DialogResult.No;
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) f.Close(); };
                    t.Start();
                    typeof(SettingsMain).GetMethod("ok_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
                }
                Assert.Equal("MODE_SCREEN_SAVER", LocalSettings.GetValue("AutoStatusChanger_Mode", ""));
                Assert.True(Until(() => Field(StatusChangerRuntime.Instance, "m_timer") != null));
            }
            finally { SettingsMain.ForceClose(); }
        }
    }
}
