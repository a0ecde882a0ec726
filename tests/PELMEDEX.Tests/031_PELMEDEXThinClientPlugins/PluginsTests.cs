/*
 * Checks the plug-in system from loading to shutdown. A shared fixture writes a local plug-in list
 * naming TestIdentity, plus a Widget entry under a built-in key, and turns on use of that file. It
 * then loads plug-ins once through the PluginManager singleton. Tests read the merged component
 * list and the configurations PluginSocket builds from loaded identities. They count starts and
 * stops through Starter and follow the user and server enabled lists. Because the manager, socket
 * and LocalSettings are shared, each test restores what it changes.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Xml.Linq;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.Plugins
{
    public class Widget { }
    public class Starter : APluginTransition
    {
        /// <summary>
        /// Static counters outlive instances and tests, so tests compare against values read before
        /// acting rather than against zero.
        /// </summary>
        public static int Started, Stopped;
        public override void Initialize() { Started++; }
        public override void Shutdown() { Stopped++; }
    }
    // An optional plug-in offering a start/stop object and a Widget.
    public class TestIdentity : APluginIdentity
    {
        public override string GetKeyName() { return "TestPlugin"; }
        public override string GetDescription() { return "Test plug-in"; }
        public override string GetLongDescription() { return "Starts and offers a widget"; }
        /// <summary>
        /// Offers Starter for the start/stop contract and Widget for itself; any other requested
        /// type gets null.
        /// </summary>
        public override Type GetImplementedType(Type t) { return t == typeof(APluginTransition) ? typeof(Starter) : t == typeof(Widget) ? typeof(Widget) : null; }
        public override bool ShouldBeRequired() { return false; }
        public override ReadOnlyCollection<string> GetLicenses() { return null; }
    }

    /// <summary>Writes PluginConfigFile.xml (the local plug-in list) beside the client and loads once.</summary>
    public class PluginFixture : IDisposable
    {
        static string File_ { get { return Path.Combine(PELMEDEX.ThinClient.Common.ProcessInfo.GetInteractionClientDirectory(), "PluginConfigFile.xml"); } }
        public readonly PluginSocket Socket = new PluginSocket();
        public static string Dll { get { return Path.GetFileName(typeof(TestIdentity).Assembly.Location); } }
        /// <summary>
        /// Server data, service locator, the written list, the UsePluginConfigFile setting and the
        /// LocalSettings subkey are all set up before LoadPlugins runs. The plug-in is stored as
        /// deselected, so the enabled-list test starts from empty.
        /// </summary>
        public PluginFixture()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-plugins-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            var list = new PluginComponentsXML();
            list.Add(new PluginComponentsXML.Component("TestPlugin", Dll, typeof(TestIdentity).FullName, false));
            list.Add(new PluginComponentsXML.Component("Call History", Dll, typeof(Widget).FullName, false));   // duplicate key of a built-in
            PluginComponentsXML.StoreXMLFile(File_, list);
            ConnManager.DocSettings.SetValue("UsePluginConfigFile", "true");   // GetConfigValue reads the connection settings file
            LocalSettings.LocalStorageSubkey = "PluginsTests";   // as the client does once it knows user and host
            LocalSettings.SetValue("Plugin.TestPlugin", false);
            PluginManager.Instance().LoadPlugins();
        }
        /// <summary>
        /// Removes the written list file and the UsePluginConfigFile entry so other test classes do
        /// not see them.
        /// </summary>
        public void Dispose() { File.Delete(File_); ConnManager.DocSettings.GetDictionary().Remove("UsePluginConfigFile"); }
    }

    public class PluginsTests : IClassFixture<PluginFixture>
    {
        readonly PluginSocket socket;
        public PluginsTests(PluginFixture f) { socket = f.Socket; }
        /// <summary>
        /// Keeps only entries whose GroupID is TestPlugin, so built-in plug-ins in the same list do
        /// not affect the counts.
        /// </summary>
        static PluginConfiguration[] Test(PluginConfigurations l) { return l.Cast<PluginConfiguration>().Where(p => p.GroupID == "TestPlugin").ToArray(); }

        [Fact]
        public void ListMergesBuiltinAndLocalFileDroppingDuplicates()
        {
            // The merged list lives in a private field of the manager singleton. Keys must be
            // distinct, and Call History must still name the built-in assembly, which shows the
            // local file's duplicate was dropped rather than used.
            var xml = (PluginComponentsXML)typeof(PluginManager).GetField("_ComponentsXML", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PluginManager.Instance());
            var keys = xml.Components.Select(c => c.KeyName).ToList();
            Assert.Contains("Call History", keys);
            Assert.Contains("QueueStatsPlugin", keys);
            Assert.Contains("TestPlugin", keys);
            Assert.Equal(keys.Count, keys.Distinct().Count());
            Assert.Equal("PELMEDEX.ThinClient.PlugIn.History.dll", xml.Components.First(c => c.KeyName == "Call History").AssemblyDll);
        }

        [Fact]
        public void LoadedIdentitiesBecomeConfigurations()
        {
            var test = Test(socket.GetUserSelectablePlugins()).Single();
            Assert.Equal("Test plug-in", test.Name);
            Assert.Equal(PluginFixture.Dll, test.Path);
            Assert.False(test.Required);
        }

        [Fact]
        public void ImplementationsComeFromPluginsListedInTheLocalFile()
        {
            // A type no identity implements yields an empty collection, not null, since
            // Assert.Empty would throw on null.
            Assert.Single(PluginManager.Instance().GetObjectsByType(typeof(Widget)));
            Assert.Empty(PluginManager.Instance().GetObjectsByType(typeof(Random)));
        }

        [Fact]
        public void PluginsStartOnceAndStop()
        {
            var set = new PluginConfigurations();
            set.Add(Test(socket.GetUserSelectablePlugins()).Single());
            int started = Starter.Started, stopped = Starter.Stopped;
            // Calling initialize twice and shutdown twice must each reach Starter once, so repeats
            // on an already started or stopped configuration are skipped.
            socket.InitializePlugins(set);
            socket.InitializePlugins(set);
            Assert.Equal(started + 1, Starter.Started);
            Assert.True(Test(socket.GetUserSelectablePlugins()).Single().TransitionInitialized);
            socket.ShutdownPlugins(set);
            socket.ShutdownPlugins(set);
            Assert.Equal(stopped + 1, Starter.Stopped);
        }

        [Fact]
        public void EnabledListsFollowTheUsersChoice()
        {
            // The fixture stored Plugin.TestPlugin as false, so the selected list starts empty;
            // the finally block puts that value back.
            Assert.Empty(Test(socket.GetUserSelectedPlugins()));
            LocalSettings.SetValue("Plugin.TestPlugin", true);
            try
            {
                Assert.Single(Test(socket.GetUserSelectedPlugins()));
                Assert.Single(Test(socket.GetEnabledPlugins()));
            }
            finally { LocalSettings.SetValue("Plugin.TestPlugin", false); }
        }

        [Fact]
        public void ServerEnabledListTurnsPluginOnLocally()
        {
            // Connects as a fixed test user only when no connection exists, and disconnects at the
            // end only in that case, leaving a connection opened elsewhere alone.
            bool mine = !ConnManager.Up;
            if (mine)
            {
                var d = ConnManager.DocSettings;
                d.WindowsLoginAuthentication = false; d.Host = "localhost"; d.Username = "alice"; d.Password = "alice"; d.Workstation = "Station1";
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
            string file = StandInServer.Instance.DataFile, name = UserSettings.PLUGINS_ENABLED_LIST;
            var data = XDocument.Load(file);   // the user's enabled list, set in the server's data file
            XElement user = data.Root.Element("Users").Elements("User").First(u => (string)u.Attribute("id") == ConnManager.User);
            user.Elements("Setting").Where(e => (string)e.Attribute("name") == name).Remove();   // the data file may enable other plug-ins already
            user.Add(new XElement("Setting", new XAttribute("name", name), new XAttribute("value", "TestPlugin")));
            data.Save(file);
            string[] v = null;
            // Polls up to 100 times, 50 ms apart, until the server reports the edited setting
            // containing TestPlugin; v keeps the last value read and is passed on below.
            for (int i = 0; i < 100 && !(ConnManager.UserSettings.UserSettingsGetValue(name, out v) && v.Contains("TestPlugin")); i++) Thread.Sleep(50);
            // Clears the recorded imposed list so the check below sees only what this change adds.
            LocalSettings.SetValues("Plugins_ia_imposed_enabled_list", new string[0]);
            new PrimeForm();
            try
            {
                // Delivers the change straight to the permissions object, which must switch
                // Plugin.TestPlugin on and record TestPlugin as imposed.
                PluginPermissions.Instance(socket).UserSettingsValuesChanged(new[] { name }, new[] { v });
                Assert.True(LocalSettings.GetValue("Plugin.TestPlugin", false));
                Assert.Equal(new[] { "TestPlugin" }, LocalSettings.GetValues("Plugins_ia_imposed_enabled_list", null));
                Assert.Single(Test(socket.GetUserSelectedPlugins()));
            }
            finally
            {
                ConnManager.UserSettings.WatchUserSettingsChanges(PluginPermissions.Instance(socket), false, false);   // else the restore below reaches the plug-ins during a later test
                // Clears the server setting, resets the local choice and shuts the plug-in down,
                // so later tests find it as before.
                StandInServer.Instance.SetSetting(ConnManager.User, name, null);
                LocalSettings.SetValue("Plugin.TestPlugin", false);
                socket.ShutdownPlugins(new PluginConfigurations { Test(socket.GetUserSelectablePlugins()).Single() });
                if (mine) ConnManager.Disconnect();
            }
        }

        [Fact]
        public void ComponentXmlIsWrittenInThinComponentsFormat()
        {
            string file = Path.GetTempFileName();
            var list = new PluginComponentsXML();
            list.Add(new PluginComponentsXML.Component("K", "K.dll", "N.KIdentity", true));
            PluginComponentsXML.StoreXMLFile(file, list);
            var plugin = XDocument.Load(file).Root.Element("plugins").Element("plugin");
            File.Delete(file);
            Assert.Equal("thin-components", plugin.Parent.Parent.Name.LocalName);
            // Attributes are compared in written order, key, the boolean, assembly and identity
            // type name, on a plugin under plugins under a root named thin-components.
            Assert.Equal(new[] { "K", "true", "K.dll", "N.KIdentity" }, plugin.Attributes().Select(a => a.Value).ToArray());
        }

        [Fact]
        public void InitializationExceptionKeepsPluginAndFailureThroughSerialization()
        {
            // Round-trips the exception through BinaryFormatter; PluginName and Failure must both
            // survive.
            var f = new BinaryFormatter();
            var ms = new MemoryStream();
            f.Serialize(ms, new PluginInitializationException("TestPlugin", "no licence"));
            ms.Position = 0;
            var e = (PluginInitializationException)f.Deserialize(ms);
            Assert.Equal("TestPlugin", e.PluginName);
            Assert.Equal("no licence", e.Failure);
            // Starter does not override AcceptParameter, so this checks the inherited behaviour
            // returns false.
            Assert.False(new Starter().AcceptParameter("x"));
        }
    }
}
