/*
 * Exercises the browser helper object's parts inside the test process, where the object itself
 * cannot be built. The static constructor prepares one connected client and the remoting plug-in
 * before any test runs. Internal members such as the communication manager's singleton and
 * BuildContextMenu are reached through reflection. Helper objects are made with FormatterServices,
 * which skips their constructor's process check. Recorder, hooked in through CallControlBase,
 * watches what the client passes to integrations.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PELMEDEX.Integrations;
using PELMEDEX.Integrations.PlugIn.ClientBHO;
using PELMEDEX.Integrations.Windows.Base;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common.Win32;
using PELMEDEX.ThinClient.Desktop;
using Xunit;

namespace PELMEDEX.Tests.ClientBHO030
{
    /// <summary>Another integration on the same client: records the caller IDs it is told.</summary>
    class Recorder : ICallControlImpl
    {
        /// <summary>
        /// Caller keeps the last caller ID pushed. Login appends U for each up and D for each down
        /// notification, so a test can wait on the latest state with EndsWith.
        /// </summary>
        public string Caller = "", Login = "";
        public string GetAppName() { return "Recorder"; }
        public string[] GetWatchedAttributes() { return new string[0]; }
        public void PerformCustomAction(string c, Session s) { }
        public bool PopInteraction(Session s, Interaction i) { return false; }
        public void UpdateButtonState(ButtonStateParams p) { }
        public void UpdateButtonVisibility(int c) { }
        public void UpdateCallerID(string id, string name) { Caller = id; }
        public void UpdateLoginInfo(bool up, Session s) { Login += up ? "U" : "D"; }
    }

    /// <summary>
    /// The browser helper object's pieces against the client's pieces in this process (alice logged on, 034's remoting
    /// plug-in on localhost). The helper object itself runs only in the browser's process (IEXPLORE, see stubs/ClientBHOExample).
    /// </summary>
    [Collection("Trace")]
    public class ClientBHOTests
    {
        /// <summary>
        /// Runs once before the first test: gives XDG_DATA_HOME a fresh temporary folder, copies
        /// ServerData.xml from beside StandInServer's assembly unless PELMEDEX_SERVER_DATA is
        /// already set, and sets up the service locator only if none exists. It then connects and
        /// starts the remoting plug-in with a new connection, giving the manager a client to reach.
        /// </summary>
        static ClientBHOTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "pelmedex-030-" + Guid.NewGuid().ToString("N")));
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-030-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(PELMEDEX.IceLib.Server.StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            var remoting = new PELMEDEX.Integrations.RemotingPlugin();
            remoting.Initialize();
            remoting.NewConn();
        }

        /// <summary>
        /// Polls up to 500 times at 20 ms, about 10 seconds, pumping the message loop each time so
        /// window and remoting callbacks can run. The final call to done means a condition met on
        /// the last try still passes.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) { Application.DoEvents(); Thread.Sleep(20); } return done(); }

        /// <summary>
        /// The manager type is not public, so it is found by name in the helper object's assembly;
        /// Shared reads its static Instance property.
        /// </summary>
        static Type Manager { get { return typeof(PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO).Assembly.GetType("PELMEDEX.Integrations.PlugIn.ClientBHO.ClientCommunicationManager"); } }
        static object Shared { get { return Manager.GetProperty("Instance").GetValue(null); } }

        /// <summary>A helper object as the browser would have made it (its constructor refuses this process).</summary>
        static PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO Unconstructed() { return (PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO)FormatterServices.GetUninitializedObject(typeof(PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO)); }

        [Fact] // job 1: outside a supported browser the helper object refuses to start
        public void HelperObjectRefusesAProcessThatIsNotTheBrowser()
        {
            // The message is read from InnerException when there is one, so the test passes
            // whether the refusal is thrown directly or wrapped.
            var refused = Assert.ThrowsAny<Exception>(() => new PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO());
            Assert.Contains("only runs in Internet Explorer", (refused.InnerException ?? refused).Message);
        }

        [Fact] // job 2: the popup goes above-left of the selection when it fits in the browser window, else nowhere
        public void PopupShowsBesideSelectionInsideTheBrowser()
        {
            using (var popup = new BrowserSelectionPopup())
            {
                popup.Location = new Point(-2000, -2000); // as the helper object readies it: shown once off screen
                popup.Visible = true;
                popup.Hide();
                // With an 800 by 600 window and the selection at 400,300, the popup's bottom-right
                // corner lands on the selection point, giving 400 minus width by 300 minus height.
                var window = new RECT { left = 0, top = 0, right = 800, bottom = 600 };
                Assert.True(popup.ShowPopupInBrowser(window, new Point(400, 300), Point.Empty));
                Assert.True(Until(() => popup.Visible));
                Assert.Equal(new Point(400 - popup.Width, 300 - popup.Height), popup.Location);
                // At 5,5 there is no room above-left of the point inside the window, so nothing is
                // shown and the call returns false.
                Assert.False(popup.ShowPopupInBrowser(window, new Point(5, 5), Point.Empty));
            }
        }

        [Fact] // jobs 3, 5: one shared client connection for all browser windows; the popup's dial menu dials the selection
        public void SharedConnectionDialsSelectedText()
        {
            var recorder = new Recorder();
            using (var watcher = new CallControlBase(recorder))
            {
                Assert.True(Until(() => recorder.Login.EndsWith("U")));
                object shared = Shared;
                Assert.Same(shared, Shared);
                var first = Unconstructed();
                // Two helper objects register with the one manager instance and both adds succeed,
                // as two browser windows sharing one connection would.
                Assert.True((bool)Manager.GetMethod("AddClientBHO").Invoke(shared, new object[] { first }));
                Assert.True((bool)Manager.GetMethod("AddClientBHO").Invoke(shared, new object[] { Unconstructed() }));
                var control = (CallControlBase)Manager.GetProperty("ClientCallControlBase").GetValue(shared);
                Assert.NotNull(control);
                Assert.True(Until(() => (bool)Manager.GetProperty("ConnectedToClient").GetValue(shared)));

                // The random last block makes the number differ between runs, so a Caller left
                // from an earlier run cannot satisfy the final wait.
                string number = "317 555 " + new Random().Next(1000, 9999);
                using (var popup = new BrowserSelectionPopup(first))
                {
                    Assert.NotEqual(IntPtr.Zero, popup.Handle);
                    // Fields the helper object would normally set are written directly, then the
                    // private BuildContextMenu is invoked so the menu reflects them. Its first
                    // item is the dial entry.
                    popup.ConnectedToClient = true;
                    popup.BrowserSelectedText = number;
                    typeof(BrowserSelectionPopup).GetMethod("BuildContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, null);
                    ToolStripItem dial = popup.ContextMenuStrip.Items[0];
                    Assert.Equal("Dial " + number, dial.Text);
                    dial.PerformClick();
                }
                // Recorder receiving the dialled number as its caller ID shows the click went
                // through the shared connection to the client and back out to integrations.
                Assert.True(Until(() => recorder.Caller == number));
            }
        }

        [Fact] // job 4: with the setting on, the phone number is cut out of the selected text by the recognizer expression
        public void SelectedTextIsReducedToThePhoneNumber()
        {
            var bho = Unconstructed();
            // Unconstructed leaves every field at its default, so the recognizer expression is
            // written into the private field by hand.
            typeof(PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO).GetField("m_phoneNumberRegEx", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(bho, new Regex(WindowsHelpersConfig.PhoneNumberRecognizerExpression));
            string text = "Call our desk on +1 (317) 555-0142 before noon";
            bho.PreProcessSelectedText(ref text);
            Assert.Equal("+1 (317) 555-0142", text);
            string none = "no number here";
            bho.PreProcessSelectedText(ref none);
            Assert.Equal("no number here", none);
        }

        [Fact] // job 6: the client's settings dialog gets the helper object's page (label, icons); its ticked check box saves the registry value
        public void ConfigPluginOffersSettingPage()
        {
            var identity = new ClientBHOIdentity();
            Assert.Equal(typeof(ClientBHOConfig), identity.GetImplementedType(typeof(PELMEDEX.ThinClient.Config.ConfigPlugIn2)));
            Assert.Equal("Internet Explorer", ClientBHOConfigSettingPage.PageLabel);
            Assert.Equal(32, ClientBHOConfigSettingPage.Icon32.Width);
            using (var page = new ClientBHOConfigSettingPage())
            {
                Assert.NotEqual(IntPtr.Zero, page.Handle);
                // Find searches child controls recursively, and Single requires exactly one check
                // box with that name. Flipping the loaded value makes the save store something
                // different from before.
                var cb = (PELMEDEX.ThinClient.Config.I3SettingCheckBox)page.Controls.Find("useRegularExpressionMatch", true).Single();
                cb.LoadInitialValue();
                cb.Checked = !cb.Checked;
                Assert.True(cb.SaveCurrentValue());
                bool saved;
                // LoadValue gets the opposite of the check box as its default, so the read-back
                // cannot pass by falling back to that default.
                Assert.True(PELMEDEX.ThinClient.Config.DataManager.RegistryBoolValueManager.LoadValue(WindowsHelpersConfig.INTERACTION_CLIENT_INTEGRATION_REGISTRY_KEY,
                    PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO.RegistryUseRegularExpressionValue, !cb.Checked, out saved));
                Assert.Equal(cb.Checked, saved);
            }
        }

        [Fact] // jobs 7, 8: registration lists the helper object for the browser; install-time COM registration (refused by Mono); dependent DLLs resolve
        public void RegistrationAndResolver()
        {
            Type type = typeof(PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO);
            // The subkey is the class GUID in braces form under the helper object key, checked in
            // the current user hive after registering and after unregistering.
            string key = BrowserHelperObject.BHO_REGISTRY_KEY + @"\" + type.GUID.ToString("B");
            PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO.RegisterBrowserHelperObject(type);
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(key));
            PELMEDEX.Integrations.PlugIn.ClientBHO.ClientBHO.UnregisterBrowserHelperObject(type);
            Assert.Null(Registry.CurrentUser.OpenSubKey(key));

            var installer = new ClientBrowserHelperInstaller { Context = new InstallContext(null, new string[0]) };
            // Record.Exception captures any throw without failing the test. The message is checked
            // only when the Mono.Runtime type exists, where COM registration is refused.
            Exception failure = Record.Exception(() => installer.Install(new Hashtable()));
            if (Type.GetType("Mono.Runtime") != null)
                Assert.Equal("The Internet Explorer integration could not be registered.", failure.Message);

            MethodInfo resolve = type.Assembly.GetType("PELMEDEX.Integrations.RemoteAssemblyResolver").GetMethod("ResolveAssemblyHandler");
            // Asked for the Windows.Base assembly by name with a version field, the resolver must
            // return the already loaded assembly that holds CallControlBase.
            Assert.Same(typeof(CallControlBase).Assembly, resolve.Invoke(null, new object[] { null, new ResolveEventArgs("PELMEDEX.Integrations.Windows.Base, Version=42.0.0.0") }));
        }
    }
}
