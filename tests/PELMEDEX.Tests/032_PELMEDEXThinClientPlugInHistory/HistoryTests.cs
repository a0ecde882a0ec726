using System;
using System.Data;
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
using Xunit;

namespace PELMEDEX.Tests.History
{
    [Collection("Trace")]
    public class HistoryTests
    {
        static HistoryTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-history-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            PluginManager.Instance().LoadPlugins();
        }

        /// <summary>The plug-in's implementation of a host base type, as 031's plug-in manager creates it from the built-in list.</summary>
        static T Plugin<T>() where T : class
        {
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.ThinClient.PlugIn.History");
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }

        static PageDescription Description { get { return new PageDescription { Category = "HISTORY", PageID = "I3HistoryMain" }; } }

        [Fact] // job 2: the config plug-in registers the History category
        public void ConfigRegistersHistoryCategory()
        {
            Type t = typeof(ConfigPlugIn).Assembly.GetType("PELMEDEX.ThinClient.Config.DataHelper.RegistrationManager");
            var cfg = (ISettingConfiguration2)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.Instance, null, new object[] { false }, null);
            Plugin<ConfigPlugIn>().RegisterPages(cfg);
            Assert.Equal("History", cfg.GetClientPageCategory("HISTORY", null).CategoryLabel);
        }

        [Fact] // job 3: the factory creates the call history page for its description only
        public void FactoryCreatesHistoryPageForItsDescriptionOnly()
        {
            var factory = Plugin<ADockPageFactory>();
            Assert.Null(factory.Create(new PageDescription { Category = "OTHER", PageID = "Other" }));
            using (var page = factory.Create(Description)) Assert.Equal("PELMEDEX.ThinClient.PlugIn.History.InteractionHistoryDirectory", page.GetType().FullName);
        }

        [Fact] // job 4: with the plug-in started, the page's grid loads alice's calls from the server's call history on connect
        public void GridLoadsCallHistoryFromServer()
        {
            var plugin = Plugin<APluginTransition>();
            plugin.Initialize();
            using (var page = Plugin<ADockPageFactory>().Create(Description))
            {
                page.InitializeControl();
                Assert.NotEqual(IntPtr.Zero, page.Handle);
                object grid = page.Controls[0];
                ((IConnManagerCallback)grid).NewConn();
                Func<DataTable> table = () => (DataTable)grid.GetType().GetField("m_dt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
                Assert.True(Until(() => table() != null && table().Rows.Count >= 3));
                Assert.Contains(table().Rows.Cast<DataRow>(), r => r["Name"].ToString() == "Dan Doe");
            }
            plugin.Shutdown();
        }
    }
}
