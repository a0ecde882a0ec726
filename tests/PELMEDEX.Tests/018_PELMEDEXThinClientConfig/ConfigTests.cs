using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.DataBuffer;
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX.ThinClient.Desktop;
using Xunit;

namespace PELMEDEX.Tests.Config
{
    [Collection("Trace")]
    public class ConfigTests : IDisposable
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
                Assert.NotNull(dlg.GetSettingPage("TELBERO", page));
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
            Assert.Null(cfg.GetSettingPage("TELBERO", "NO_SUCH_PAGE"));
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
    }
}
