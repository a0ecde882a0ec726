extern alias crm;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using PELMEDEX.Integrations;
using crm::PELMEDEX.Integrations.MSCRMClient;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.MSCRMClient029
{
    /// <summary>
    /// The CRM integration in this process against the CRM server stand-in (its own copy of CrmData.xml, on a free port of
    /// localhost) and the client's pieces: alice logged on to the stand-in server whose parameters point at that CRM
    /// server, the client's remoting plug-in published for the band. A small "iexplore.exe" on PATH plays the browser and
    /// writes each URL it is asked to open into a file.
    /// </summary>
    [Collection("Trace")]
    public class CrmClientTests
    {
        const string Nancy = "3b4c5d6e-7f80-4192-a3b4-c5d6e7f8091a";   // contact, (317) 555-0142
        const string Janet = "5d6e7f80-91a2-43b4-c5d6-e7f8091a2b3c";   // lead, 765.555.0123
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "pelmedex-029-" + Guid.NewGuid().ToString("N"));
        static readonly string CrmData = Path.Combine(Dir, "CrmData.xml");
        static readonly string Browsed = Path.Combine(Dir, "browsed.txt");
        static readonly CrmServerStandIn.CrmServer Crm;
        static readonly PELMEDEX.Integrations.RemotingPlugin Remoting;

        static CrmClientTests()
        {
            Directory.CreateDirectory(Dir);
            string bin = Path.GetDirectoryName(typeof(CrmServerStandIn.CrmServer).Assembly.Location);
            File.Copy(Path.Combine(bin, "CrmData.xml"), CrmData);
            Crm = new CrmServerStandIn.CrmServer(CrmData, 0);
            File.WriteAllText(Path.Combine(Dir, "iexplore.exe"), "#!/bin/sh\necho \"$1\" >> '" + Browsed + "'\n");
            Chmod(Path.Combine(Dir, "iexplore.exe"));
            Environment.SetEnvironmentVariable("PATH", Dir + ":" + Environment.GetEnvironmentVariable("PATH"));

            // the IC server's parameters name the CRM server (a copy of the shipped data)
            XmlDocument sd = new XmlDocument();
            sd.Load(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"));
            XmlElement ps = (XmlElement)sd.DocumentElement.SelectSingleNode("Parameters");
            foreach (string[] p in new[] { new[] { CRMConfig.ServerParm_CRMServerName, Crm.ServerName }, new[] { CRMConfig.ServerParm_CRMVirtualDir, "mscrm" },
                new[] { CRMConfig.ServerParm_CRMOrganizationName, "Pelmedex" }, new[] { CRMConfig.ServerParm_CRMVersion, "4.0" } })
            {
                XmlElement e = sd.CreateElement("Parameter"); e.SetAttribute("name", p[0]); e.SetAttribute("value", p[1]); ps.AppendChild(e);
            }
            string copy = Path.Combine(Dir, "ServerData.xml");
            sd.Save(copy);
            Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Dir, "xdg"));
            // the client's session-event folder exists before the client watches it, as on a machine where the client ran
            // before (Mono's file watcher can miss a file written at once into a folder created after the watch started)
            Directory.CreateDirectory(Path.Combine(PELMEDEX.ThinClient.EventSubscriber.GetBasePath(), typeof(RemoteSessionEvents).GUID.ToString()));
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            Remoting = new PELMEDEX.Integrations.RemotingPlugin();
            Remoting.Initialize();
            Remoting.NewConn();
        }

        static void Chmod(string file) { System.Diagnostics.Process.Start("chmod", "755 '" + file + "'").WaitForExit(); }

        static bool Until(Func<bool> done) { for (int i = 0; i < 300 && !done(); i++) { Application.DoEvents(); Thread.Sleep(20); } return done(); }

        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

        static void Call(object o, string name, params object[] args) { o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args); }

        /// <summary>The CRM data's version (what the version probe will find) and the settings of a 4.0 server.</summary>
        static CRMAdapter Setup(string dataVersion, string configuredVersion, string org = "Pelmedex")
        {
            XmlDocument d = new XmlDocument(); d.Load(CrmData);
            d.DocumentElement.SetAttribute("version", dataVersion); d.Save(CrmData);
            CAppContext.AppContext.CRMConfig.SetCRMInfo(Crm.ServerName, "mscrm", "", configuredVersion, org);
            Wallet.Instance.SetupAdapter();
            CRMAdapter a = Wallet.Instance.crmAdapter;
            a.StoreErrors = true; a.ClearStoredErrors();
            return a;
        }

        static XmlElement Row(string xpath) { XmlDocument d = new XmlDocument(); d.Load(CrmData); return (XmlElement)d.DocumentElement.SelectSingleNode(xpath); }

        static string LastBrowsed(int before)
        {
            Assert.True(Until(() => File.Exists(Browsed) && File.ReadAllLines(Browsed).Length > before));
            return File.ReadAllLines(Browsed).Last();
        }

        static int BrowsedCount { get { return File.Exists(Browsed) ? File.ReadAllLines(Browsed).Length : 0; } }

        [Fact] // job 1: the band registers as a desk band and unregisters; the assembly installer reports its failure text
        public void BandInstallsAndUninstalls()
        {
            CallControl.Register(typeof(CallControl));
            string key = @"Software\Classes\CLSID\" + typeof(CallControl).GUID.ToString("B");
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
                Assert.Equal("Interaction Client Microsoft CRM Toolbar", (string)k.GetValue(""));
            CallControl.Unregister(typeof(CallControl));
            Assert.Null(Registry.CurrentUser.OpenSubKey(key));
            // COM registration of the assembly is not there under Mono: the installer reports it with its own text
            var ex = Assert.ThrowsAny<Exception>(() => new MSCRMBandInstaller().Install(new Hashtable()));
            Assert.Contains("Installing the Microsoft CRM toolbar failed.", ex.Message);
        }

        [Fact] // job 2: a configured version picks its adapter; without one, the server's pages tell 1.2, 3.0 or 4.0
        public void PicksCrmVersionAndAdapter()
        {
            Assert.Equal(CRMVersion.CRMv12, Setup("4.0", "1.2").crmVersion);       // configured wins
            Assert.Equal(CRMVersion.CRMv40, Setup("4.0", "").crmVersion);          // CRMAccount.srf is 404
            Assert.Equal(CRMVersion.CRMv12, Setup("1.2", "").crmVersion);          // CRMActivity.srf is there
            Assert.Equal(CRMVersion.CRMv30, Setup("3.0", "").crmVersion);          // neither
            CAppContext.AppContext.CRMConfig.SetCRMInfo("localhost:1", "mscrm", "", "4", "Pelmedex"); // unreadable version, no server
            Assert.Equal(CRMVersion.DETECTIONERROR, CAppContext.AppContext.CRMConfig.CRM_Version);
            Assert.True(Wallet.Instance.SetupAdapter());                           // no answer from the probe: taken as 3.0
            Assert.Equal(CRMVersion.CRMv30, Wallet.Instance.crmAdapter.crmVersion);
        }

        [Fact] // job 3: the CRM settings come from the IC server's parameters of the live connection
        public void LoadsCrmSettingsFromServerParameters()
        {
            CRMConfig c = CAppContext.AppContext.CRMConfig;
            c.SetCRMInfo("", "", "", "", "");
            Assert.True(c.SetCRMInfoFromSession());
            Assert.Equal(Crm.ServerName, c.CRMServerName);
            Assert.Equal("mscrm", c.CRMVirtualDirectory);
            Assert.Equal("Pelmedex", c.CRMOrganizationName);
            Assert.Equal(CRMVersion.CRMv40, c.CRM_Version);
            c.SetCRMInfo("crmhost/AppWeb", "mscrm", "", "3.0", "");                 // a server with an added URL
            Assert.Equal("crmhost", c.CRMServerName);
            Assert.Equal("/AppWeb", c.AddedServerURL);
            c.AddedServerURL = "";
        }

        [Fact] // job 4: the settings page shows the server and tests a number: contact, lead, none
        public void SettingsPageShowsServerAndTestsNumbers()
        {
            Setup("4.0", "4.0");
            using (CRMConfigPage page = new CRMConfigPage())
            {
                Call(page, "OnFormLoad", page, EventArgs.Empty);
                Assert.Equal(Crm.ServerName, Field<Label>(page, "m_labelCRMServerName").Text);
                Assert.Equal("Organization:", Field<Label>(page, "m_labelCRMVirtDirStatic").Text);
                Assert.Equal("Pelmedex", Field<Label>(page, "m_labelCRMVirtDir").Text);
                TextBox nbr = Field<TextBox>(page, "m_editPhoneNbr"), results = Field<TextBox>(page, "m_editResults");
                Assert.False(Field<Button>(page, "m_btnTest").Enabled);
                nbr.Text = "317-555-0142";
                Assert.True(Field<Button>(page, "m_btnTest").Enabled);
                Call(page, "OnClick_BtnTest", page, EventArgs.Empty);
                Assert.Contains("<contactid>" + Nancy + "</contactid>", results.Text);
                Assert.Contains("<lastname>Davolio</lastname>", results.Text);
                nbr.Text = "(765) 555-0123";
                Call(page, "OnClick_BtnTest", page, EventArgs.Empty);
                Assert.Equal("Lead ID: " + Janet, results.Text);
                nbr.Text = "(800) 555-0000";
                Call(page, "OnClick_BtnTest", page, EventArgs.Empty);
                Assert.Equal("No contact or lead has this number.", results.Text);
            }
        }

        [Fact] // job 5: the caller's number finds the contact or the lead (4.0 and 1.2 services); unknown numbers find nothing
        public void LooksUpCallerByPhone()
        {
            foreach (string v in new[] { "4.0", "1.2" })
            {
                CRMAdapter a = Setup(v, v);
                Assert.Equal(Nancy, a.GetContactIDByPhoneNbr(Helpers.GetQueryTN(Helpers.GetRawTN("1 (317) 555-0199")))); // her mobile
                Assert.Equal("", a.GetLeadIDByPhoneNbr(Helpers.GetQueryTN(Helpers.GetRawTN("317 555 0142"))));
                Assert.Equal(Janet, a.GetLeadIDByPhoneNbr(Helpers.GetQueryTN(Helpers.GetRawTN("765-555-0123"))));
                Assert.Equal("", a.GetContactIDByPhoneNbr(Helpers.GetQueryTN(Helpers.GetRawTN("800 555 0000"))));
                Assert.Equal("", a.StoredErrors);
            }
            Assert.Equal("", Setup("4.0", "4.0", "Nowhere").GetContactIDByPhoneNbr("%3%1%7%"));        // wrong organization
            Assert.Contains("The organization 'Nowhere' does not exist.", Wallet.Instance.crmAdapter.StoredErrors);
        }

        [Fact] // job 6: a phone-call activity regarding the contact or lead is recorded in the CRM (4.0 and 1.2)
        public void CreatesPhoneCallActivity()
        {
            CRMAdapter a = Setup("4.0", "4.0");
            string id = a.CreatePhoneActivity("sip:3175550142@pbx.example", Nancy, 2, false);
            XmlElement pc = Row("phonecall[@id='" + id + "']");
            Assert.Equal("3175550142", pc.GetAttribute("phonenumber"));
            Assert.Equal("contact", pc.GetAttribute("regardingobjecttype"));
            Assert.Equal(Nancy, pc.GetAttribute("from"));                                            // incoming: the caller is From
            Assert.Equal("1f2e3d4c-5b6a-4978-8695-a4b3c2d1e0f9", pc.GetAttribute("to"));             // alice in CRM
            Assert.Equal("false", pc.GetAttribute("directioncode"));
            a = Setup("1.2", "1.2");
            id = a.CreatePhoneActivity("765.555.0123", Janet, 4, true);
            pc = Row("phonecall[@id='" + id + "']");
            Assert.Equal("lead", pc.GetAttribute("regardingobjecttype"));
            Assert.Equal("true", pc.GetAttribute("directioncode"));
            Assert.Equal(Janet, pc.GetAttribute("to"));
            Assert.Equal("", a.CreatePhoneActivity("555", Guid.NewGuid().ToString(), 2, false));    // no such contact
            Assert.Contains("does not exist", a.StoredErrors);
        }

        [Fact] // job 6: on a CRM 3.0 server the phone-call activity is recorded on the configured server
        public void CreatesPhoneCallActivityOnCrm30Server()
        {
            CRMAdapter a = Setup("3.0", "3.0");
            string id = a.CreatePhoneActivity("3175550142", Nancy, 2, true);
            Assert.Equal("", a.StoredErrors);
            Assert.Equal(Nancy, Row("phonecall[@id='" + id + "']").GetAttribute("to"));
        }

        [Fact] // job 7: the contact's or lead's CRM form opens in the browser
        public void OpensContactOrLead()
        {
            CRMAdapter a = Setup("4.0", "4.0");
            int n = BrowsedCount;
            Assert.True(a.PopContact(Nancy));
            Assert.Equal("http://" + Crm.ServerName + "/SFA/conts/edit.aspx?id=" + Nancy, LastBrowsed(n));
            Assert.True(a.PopLead(Janet));
            Assert.Equal("http://" + Crm.ServerName + "/SFA/leads/edit.aspx?id=" + Janet, LastBrowsed(n + 1));
            using (var web = new System.Net.WebClient())
                Assert.Contains("Leverling", web.DownloadString(LastBrowsed(n + 1)));
        }

        [Fact] // job 8: a call carrying a CRM pop URL and ID opens that URL
        public void ScreenPopsCrmUrlOfCall()
        {
            ServerInteraction call = StandInServer.Instance.MakeCall("alice", "3175550142");
            StandInServer.Instance.SetAttribute(call.Id, "Eic_CRMPop_BaseURL", "http://" + Crm.ServerName + "/SFA/conts/edit.aspx?id=");
            StandInServer.Instance.SetAttribute(call.Id, "Eic_CRMPop_ID", Nancy);
            using (CallControl band = new CallControl())
            {
                Field<System.Windows.Forms.Timer>(band, "m_timerInitRemoting").Stop(); // one band a process talks to the client: job 9's
                // what CallControlBase does for the licensed band: watch alice's queue with the band's attributes
                var watch = new Watch();
                Assert.True(ConnManager.Session.QueueStartWatch(watch, "System Queue:alice", band.GetWatchedAttributes()));
                string id = "";
                Assert.True(Until(() => ConnManager.Session.QueryWatchedAttribute(new Interaction(call.Id), "Eic_CRMPop_ID", out id) && id == Nancy));
                int n = BrowsedCount;
                Assert.True(band.PopInteraction(ConnManager.Session, new Interaction(call.Id)));
                Assert.Equal("http://" + Crm.ServerName + "/SFA/conts/edit.aspx?id=" + Nancy, LastBrowsed(n));
                Assert.False(band.PopInteraction(ConnManager.Session, null));                       // no interaction: nothing
                ConnManager.Session.QueueStopWatch(watch, "System Queue:alice");
            }
            StandInServer.Instance.Disconnect(call.Id);
        }

        class Watch : IQueueWatchCallback
        {
            public void InteractionAdded(Interaction p_Interaction, string p_ScopedQueueName, string[] p_AttributeNames) { }
            public void InteractionRemoved(Interaction p_Interaction, string p_ScopedQueueName) { }
            public void InteractionModified(Interaction p_Interaction, string p_ScopedQueueName, string[] p_ChangedAttributeNames) { }
            public void ConferenceItemAdded(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_Conference, int p_ConferenceID) { }
            public void ConferenceItemRemoved(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_Conference, int p_ConferenceID) { }
            public void ConferenceItemModified(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_Conference, int p_ConferenceID, string[] p_Changed) { }
            public void QueueLostRights(string p_ScopedQueueName) { }
        }

        [Fact] // job 9: the band follows the client: licence refused, settings read; behind the refusal the caller's record is found and used
        public void BandFollowsClientState()
        {
            Setup("4.0", "4.0");
            using (CallControl band = new CallControl())
            {
                Assert.NotEqual(IntPtr.Zero, band.Handle);
                Assert.True(Until(() => Field<CallControlBase>(band, "m_callControl") != null), "base");
                Assert.True(Until(() => Field<CallControlBase>(band, "m_callControl").CurrentlyConnected), "connected");
                Assert.True(Until(() => Field<ToolStripButton>(band, "_btnInfo").Enabled), "info");         // CRM settings read
                Assert.False(Field<bool>(band, "m_bLicenseOK"));                                             // licence refused
                Assert.IsType<UnlicensedCallControlImpl>(Field<CallControlProxy>(band, "m_proxy").CallControlImpl);
                ToolStripButton show = Field<ToolStripButton>(band, "_btnShowContactLead"), act = Field<ToolStripButton>(band, "_btnNewCRMActivity");
                // behind the refusal: what the licensed proxy would pass on
                band.UpdateCallerID("(317) 555-0142", "Nancy Davolio");
                Assert.True(Until(() => show.Enabled && act.Enabled && show.Text == "Show Contact"));
                int n = BrowsedCount;
                show.PerformClick();
                Assert.Equal("http://" + Crm.ServerName + "/SFA/conts/edit.aspx?id=" + Nancy, LastBrowsed(n));
                act.PerformClick();
                string url = LastBrowsed(n + 1);
                Assert.StartsWith("http://" + Crm.ServerName + "/Activities/phone/edit.aspx?id=", url);
                Assert.Equal(Nancy, Row("phonecall[@id='" + url.Substring(url.IndexOf("id=") + 3) + "']").GetAttribute("regardingobjectid"));
                band.UpdateCallerID("765.555.0123", "");
                Assert.True(Until(() => show.Enabled && show.Text == "Show Lead"));
                band.UpdateCallerID("800 555 0000", "");
                Assert.True(Until(() => !show.Enabled && !act.Enabled));
                band.UpdateCallerID("", "");                                                                 // no caller
                Application.DoEvents();
                Assert.False(show.Enabled);
            }
        }

        [Fact] // job 10: caller numbers are reduced to ten digits and turned into a "like" pattern
        public void NormalisesPhoneNumbers()
        {
            Assert.Equal("3175550142", Helpers.GetRawTN("1 (317) 555-0142"));
            Assert.Equal("3175550142", Helpers.GetRawTN("+1 317.555.0142 x12".Replace('.', '-')));
            Assert.Equal("1234", Helpers.GetRawTN("1234"));                             // no match: unchanged
            Assert.Equal("%3%1%7%5%5%5%0%1%4%2%", Helpers.GetQueryTN("13175550142"));   // leading 1 dropped
            Assert.Equal("%1%2%3%4%", Helpers.GetQueryTN("1234"));                       // short: kept
        }

        [Fact] // job 11: the plug-in identity hands out its settings page and start-up; start-up reads the settings
        public void SharedPluginBaseStartsUp()
        {
            var id = new MSCRMClientPluginIdentity();
            Assert.Equal("MSCRMClient", id.GetKeyName());
            Assert.Equal(typeof(CRMConfigPlugIn), id.GetImplementedType(typeof(ConfigPlugIn)));
            Assert.Equal(typeof(CRMCallbarStartup), id.GetImplementedType(typeof(APluginTransition)));
            Assert.Equal(new[] { "I3_LICENSE_AWL_MSCRM_INTEGRATION" }, id.GetLicenses().ToArray());
            CAppContext.AppContext.CRMConfig.SetCRMInfo("", "", "", "", "");
            var startup = new CRMCallbarStartup();
            startup.Initialize();
            Assert.True(startup.IsEnabled);
            startup.ConnUp();
            Assert.Equal(Crm.ServerName, CAppContext.AppContext.CRMConfig.CRMServerName);
            Assert.Equal(CRMVersion.CRMv40, Wallet.Instance.crmAdapter.crmVersion);
            startup.Shutdown();
            Assert.False(startup.IsEnabled);
        }
    }
}
