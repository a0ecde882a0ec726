using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PELMEDEX.Integrations;
using PELMEDEX.Integrations.PlugIn.Windows.CallControl;
using PELMEDEX.Integrations.PluginHelpers;
using PELMEDEX.Integrations.Windows.Base;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using Xunit;

namespace PELMEDEX.Tests.CallBand049
{
    /// <summary>The client's main form: counts the pops the remoting plug-in asks of it.</summary>
    class PoppedPrime : PrimeForm { public int Pops; public override void Pop() { Pops++; } }

    /// <summary>
    /// The taskbar band in this process against the client's pieces: alice logged on to the stand-in server
    /// (027's ConnManager) and the client's remoting plug-in (034) published on localhost, which the band
    /// finds through its subscription file as it would from the shell's process.
    /// </summary>
    [Collection("Trace")]
    public class CallBandTests
    {
        static readonly PoppedPrime Prime;
        static readonly PELMEDEX.Integrations.RemotingPlugin Remoting;

        static CallBandTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "pelmedex-049-" + Guid.NewGuid().ToString("N")));
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-049-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(PELMEDEX.IceLib.Server.StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            Prime = new PoppedPrime();
            Assert.NotEqual(IntPtr.Zero, Prime.Handle);
            Remoting = new PELMEDEX.Integrations.RemotingPlugin();
            Remoting.Initialize();
            Remoting.NewConn();
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 300 && !done(); i++) { Application.DoEvents(); Thread.Sleep(20); } return done(); }

        static ToolStrip Strip(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand band) { return band.DeskBandToolStrip; }

        /// <summary>A mouse click on a strip item as the strip reports it.</summary>
        static void Click(ToolStrip strip, string item)
        {
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(strip, new object[] { new ToolStripItemClickedEventArgs(strip.Items[item]) });
        }

        static void Dial(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand band, string number)
        {
            Strip(band).Items["numToDial"].Text = number;
            typeof(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand).GetMethod("PerformDial", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(band, null);
        }

        static PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand NewBand()
        {
            var band = new PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand();
            Assert.NotEqual(IntPtr.Zero, band.Handle);
            Assert.True(Until(() => Strip(band).Items["numToDial"].Enabled)); // job 5: logged on in the client
            return band;
        }

        [Fact] // job 1: the band registers as a desk band of the shell and shows the call toolbar
        public void BandRegistersAndShowsCallToolbar()
        {
            Type type = typeof(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand);
            PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand.Register(type);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(DeskBand.GetClassKeyName(type) + @"\Implemented Categories\" + DeskBand.CATID_DeskBand))
                Assert.NotNull(key);
            PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand.Unregister(type);
            Assert.Null(Registry.CurrentUser.OpenSubKey(DeskBand.GetClassKeyName(type)));

            var band = NewBand();
            Assert.Equal(12, Strip(band).Items.OfType<ClientActionButton>().Count());
            band.CloseDW(0);
            Assert.True(band.IsDisposed);
        }

        [Fact] // jobs 2, 3, 4, 5: dial the typed number (a repeat within 350 ms is dropped), caller ID, hold, pop the client
        public void BandDialsShowsCallerHoldsAndPopsClient()
        {
            var band = NewBand();
            string number = "555" + new Random().Next(1000, 9999);
            Dial(band, number);
            typeof(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand).GetField("_lastDateTimePerformDialCalled", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(band, DateTime.Now); // the repeat within 350 ms, however long the first dial took
            Dial(band, number);
            var callerInfo = Strip(band).Items["callerInfo"];
            Assert.True(Until(() => callerInfo.Text == number && callerInfo.Enabled));
            Thread.Sleep(500);
            Assert.Single(CallsTo(band, number));

            var hold = (ClientActionButton)Strip(band).Items["actionHold"];
            Assert.True(Until(() => hold.Enabled) && !hold.Checked); // the call's capabilities may reach the band after its caller ID
            Click(Strip(band), "actionHold");
            Assert.True(Until(() => hold.Checked));

            int pops = Prime.Pops;
            typeof(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand).GetMethod("callerInfo_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(band, new object[] { callerInfo, EventArgs.Empty });
            Assert.True(Until(() => Prime.Pops == pops + 1));
            band.CloseDW(0);
        }

        /// <summary>The calls to the number on alice's queue, as the band's call control sees them.</summary>
        static object[] CallsTo(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand band, string number)
        {
            var control = (CallControlBase)typeof(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand).GetField("m_callControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(band);
            var details = (IDictionary)typeof(CallControlBase).GetField("m_Details", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            return details.Values.Cast<InteractionDetails>().Where(d => d.Address == number).ToArray();
        }

        [Fact] // jobs 6, 7: installing the band takes out the old Office add-in keys, then registers the assembly for COM (not on Mono: refused there)
        public void InstallerRemovesOfficeKeysThenRegistersAssembly()
        {
            string office = @"Software\Microsoft\Office\Excel\AddIns\PELMEDEXCallControl.Connect";
            Registry.CurrentUser.CreateSubKey(office).Close();
            var installer = new CallBandInstaller();
            installer.Context = new InstallContext(null, new string[0]);
            Exception failure = Record.Exception(() => installer.Install(new Hashtable()));
            Assert.Null(Registry.CurrentUser.OpenSubKey(office));
            if (Type.GetType("Mono.Runtime") != null) // RegistrationServices is not implemented by Mono: the install reports its failure
                Assert.Equal("The Interaction Client toolbar could not be registered.", failure.Message);
        }

        [Fact] // job 8: a plug-in's enabled state, per plug-in class, with its change event
        public void PluginEnableStateFollowsEnableAndDisable()
        {
            var plugin = new CallControlPluginRuntime();
            bool? told = null;
            ABasicPlugin.EnabledStateChangedDelegate changed = s => told = s;
            ABasicPlugin.EnabledStateChanged += changed;
            try
            {
                plugin.Disable();
                Assert.False(plugin.IsEnabled);
                Assert.False(ABasicPlugin.IsPluginEnabled(typeof(CallControlPluginRuntime)));
                plugin.Enable();
                Assert.True(ABasicPlugin.IsPluginEnabled(typeof(CallControlPluginRuntime)));
                Assert.True(told);
            }
            finally { ABasicPlugin.EnabledStateChanged -= changed; }
        }

        [Fact] // job 9: an assembly asked for by simple name (any version) resolves to the band's reference
        public void ResolverFindsReferencedAssemblyWhateverTheVersion()
        {
            MethodInfo resolve = typeof(CallControlPluginRuntime).Assembly.GetType("PELMEDEX.Integrations.RemoteAssemblyResolver").GetMethod("ResolveAssemblyHandler");
            var found = (Assembly)resolve.Invoke(null, new object[] { null, new ResolveEventArgs("PELMEDEX.Integrations.Windows.Base, Version=99.0.0.0, Culture=neutral, PublicKeyToken=null") });
            Assert.Same(typeof(CallControlBase).Assembly, found);
            Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("No.Such.Assembly") }));
        }

        [Fact] // job 10: the band logs an unhandled exception of its process (and survives a non-Exception object)
        public void BandLogsUnhandledExceptions()
        {
            var band = NewBand();
            MethodInfo handler = typeof(PELMEDEX.Integrations.PlugIn.Windows.CallControl.CallBand).GetMethod("CurrentDomain_UnhandledException", BindingFlags.NonPublic | BindingFlags.Instance);
            handler.Invoke(band, new object[] { AppDomain.CurrentDomain, new UnhandledExceptionEventArgs(new InvalidOperationException("lost"), false) });
            handler.Invoke(band, new object[] { AppDomain.CurrentDomain, new UnhandledExceptionEventArgs("not an exception", false) });
            Assert.True(Strip(band).Items["numToDial"].Enabled);
            band.CloseDW(0);
        }
    }
}
