/*
 * Tests the thin client's settings-file editor. Each test writes a settings file to its own temp
 * path with DocSettings and opens the editor on it, in edit or connect mode. It then drives
 * private controls and the OK and Cancel handlers by reflection and reads the file back to see
 * what was saved. Dispose deletes the file after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Login;
using Xunit;
using Editor = PELMEDEX.ThinClient.DocEditor.DocEditor;

namespace PELMEDEX.Tests.DocEditor
{
    public class DocEditorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".i3client");

        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        /// <summary>
        /// Handlers are invoked with a null sender.
        /// </summary>
        static void Click(Editor e, string handler) { typeof(Editor).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(e, new object[] { null, EventArgs.Empty }); }

        /// <summary>Writes a settings file as the client keeps it and opens the editor on it, as MainApp does with -edit.</summary>
        Editor Open(bool connectMode, Action<DocSettings> set = null)
        {
            var ds = new DocSettings { WindowsLoginAuthentication = false, Username = "bob", Password = "bob", SavePassword = true, Host = "localhost", Workstation = "Station2" };
            // The callback can change any setting before the file is written.
            if (set != null) set(ds);
            // Asserting the write shows a failure here instead of as wrong values in the editor.
            Assert.True(ds.WriteFile(file, true));
            return new Editor(file, connectMode);
        }

        public void Dispose() { File.Delete(file); }

        [Fact]
        public void ConnectionSettingsComeFromTheFileIntoThePanel()
        {
            using (var e = Open(false))
            {
                // The connection panel is filled from the file's values.
                var panel = Field<Connection>(e, "_connectionpanel");
                Assert.Equal("bob", panel.Username);
                Assert.Equal("localhost", panel.Host);
                Assert.Equal("Station2", panel.Workstation);
                Assert.Equal(file, e.FileName);
            }
        }

        [Fact]
        public void OkSavesTheEditsToTheOpenFileAndCancelGivesNoSettings()
        {
            using (var e = Open(false))
            {
                // After an edit and OK, GetDocSettings returns the edited values and the file
                // holds them; Cancel on a fresh editor gives null.
                Field<Connection>(e, "_connectionpanel").Username = "carol";
                Click(e, "OnOk");
                Assert.Equal("carol", e.GetDocSettings().Username);
            }
            Assert.Equal("carol", new DocSettings(file).Username);
            using (var e = new Editor(file, false))
            {
                Click(e, "OnCancel");
                Assert.Null(e.GetDocSettings());
            }
        }

        [Fact] // OK on a file that cannot be saved (its folder is gone) keeps the editor open: the OK result is taken back (closing the window then counted as OK and the client connected)
        public void FailedSaveTakesBackTheOkResult()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Assert.True(new DocSettings { WindowsLoginAuthentication = false, Username = "bob", Password = "bob", Host = "localhost", Workstation = "Station2" }.WriteFile(Path.Combine(folder, "a.i3client"), true));
            // The editor opens on a file in a fresh folder, and the folder is deleted so the save
            // fails.
            using (var e = new Editor(Path.Combine(folder, "a.i3client"), true))
            {
                Directory.Delete(folder, true);
                Field<Connection>(e, "_connectionpanel").Username = "carol";
                e.DialogResult = DialogResult.OK; // what the button sets before its Click handler runs
                using (var t = new Timer { Interval = 100 })
                {
                    // Every 100 ms any visible message box is closed through BeginInvoke, so the
                    // error box shown by OnOk cannot block the test.
                    t.Tick += (s, a) => { foreach (Form b in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox") && f.Visible).ToList()) b.BeginInvoke(new MethodInvoker(b.Close)); };
                    t.Start();
                    Click(e, "OnOk");
                }
                Assert.Equal(DialogResult.None, e.DialogResult);
            }
        }

        [Fact]
        public void ConnectModeEnablesConnectOnlyForValidSettings()
        {
            // An empty password leaves the Connect button disabled; entering one enables it at
            // once.
            using (var e = Open(true, ds => ds.Password = ""))
            {
                var ok = Field<Button>(e, "_btOK");
                Assert.Equal("&Connect", ok.Text);
                Assert.False(ok.Enabled);
                Field<Connection>(e, "_connectionpanel").Password = "bob";
                Assert.True(ok.Enabled);
            }
        }

        [Fact]
        public void LanguageIsPickedFromInstalledLanguagePacksAndRemembered()
        {
            const string packs = @"SOFTWARE\Interactive Intelligence\InteractionClient\1.0\Languages", last = @"Software\Interactive Intelligence\InteractionClient\1.0";
            // A de-DE language pack key gives the combo a choice; finally removes the packs key
            // and resets the remembered language to an empty name.
            Registry.LocalMachine.CreateSubKey(packs + @"\de-DE").Close();
            try
            {
                using (var e = Open(false))
                {
                    var combo = Field<InstalledLanguagesComboBox>(e, "_cmbLanguages");
                    Assert.True(combo.Enabled);
                    // Selects the entry by culture name.
                    combo.SelectedIndex = combo.Items.Cast<System.Globalization.CultureInfo>().ToList().FindIndex(c => c.Name == "de-DE");
                    Click(e, "OnOk");
                }
                // The language is saved in the file and remembered as the last culture.
                Assert.Equal("de-DE", new DocSettings(file).Language);
                Assert.Equal("de-DE", RegistrySettings.GetLastCulture(last).Name);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(packs);
                RegistrySettings.SaveLastUsedLanguage(last, "");
            }
        }

        [Fact]
        public void OtherSettingsKeepUnknownNamesAndRefuseKnownOnes()
        {
            using (var e = Open(false, ds => ds.SetValue("UsePluginConfigFile", "true")))
            {
                Click(e, "OnOk");
            }
            // A setting the editor has no field for survives OK unchanged.
            Assert.Equal("true", new DocSettings(file).GetValue("UsePluginConfigFile"));
            var editorType = typeof(Editor).Assembly.GetType("PELMEDEX.ThinClient.DocEditor.SettingEditor");
            // SettingEditor is built with the known settings; OK stays off for "host" and turns on
            // for "MyKey".
            using (var se = (Form)Activator.CreateInstance(editorType, new object[] { DocSettings.KnownSettings }))
            {
                var ok = Field<Button>(se, "_btOk");
                editorType.GetProperty("SettingName").SetValue(se, "host");
                Assert.False(ok.Enabled);
                editorType.GetProperty("SettingName").SetValue(se, "MyKey");
                Assert.True(ok.Enabled);
            }
        }

        [Fact]
        public void ActivatingTheRunningClientTurnsOffTheMultipleInstanceQuestion()
        {
            using (var e = Open(false))
            {
                // Ticking activate-existing must both uncheck and disable the confirm box.
                Field<CheckBox>(e, "_chkActivateExisting").Checked = true;
                var confirm = Field<CheckBox>(e, "_chkConfirmInstance");
                Assert.False(confirm.Checked || confirm.Enabled);
                Click(e, "OnOk");
            }
            var saved = new DocSettings(file);
            Assert.True(saved.ActivateExistingInstance);
            Assert.False(saved.ConfirmMultipleInstances);
            // With HideOptions set before Show, the options tab is not in the tab control.
            using (var e = new Editor(file, false) { HideOptions = true })
            {
                e.Show();
                Assert.False(Field<TabControl>(e, "_tabcontrol").TabPages.Contains(Field<TabPage>(e, "_tabOptions")));
            }
        }
    }
}
