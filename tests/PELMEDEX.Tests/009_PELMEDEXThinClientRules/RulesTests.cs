using System;
using System.IO;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Rules;
using Xunit;

namespace PELMEDEX.Tests.Rules
{
    /// <summary>Runs 009 as the main client does: alice logged on to the stand-in server; the catalog is out/RuleCatalog.xml.</summary>
    [Collection("Trace")]
    public class RulesTests
    {
        static RulesTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") != null) return;
            string copy = Path.Combine(Path.GetTempPath(), "pelmedex-rules-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
            Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
        }

        public RulesTests()
        {
            PELMEDEX.ThinClient.ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            if (ConnManager.Up) return;
            var doc = ConnManager.DocSettings;
            doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
            Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
        }

        static RuleTemplate Template(Catalog c, string label) { return Array.Find(c.RuleTemplates, t => t.Label == label); }

        [Fact] // jobs 2 and 4: a template's rule has its template values; a blank parameter makes it invalid until filled
        public void TemplateRuleIsValidatedOnItsParameters()
        {
            Catalog c = Catalog.CreateDefaultCatalog();
            Rule r = Template(c, "Forward calls out of hours").CreateRule();
            Assert.Equal("18:00", r.Conditions[0].Parameters[0].ToString());
            string err = "";
            Assert.False(RuleHelpersAccess.IsValid(r, ref err));
            Assert.Contains("forward the call to", err);
            r.Actions[0].Parameters = new[] { new Parameter(c.GetActionDef("forwardCall").ParameterDefs[0], new ParameterValue("5551234")) };
            Assert.True(RuleHelpersAccess.IsValid(r, ref err));
            Assert.Contains("then forward the call to 5551234", r.ToString());
        }

        [Fact] // jobs 1, 5 and 8: rules saved to the user's server storage come back bound to the catalog; listeners hear of the upload
        public void RulesRoundTripThroughServerStorage()
        {
            Catalog c = Catalog.CreateDefaultCatalog();
            Rule r = Template(c, "Send calls from a number to voicemail").CreateRule();
            r.Conditions[0].Parameters = new[] { new Parameter(c.GetConditionDef("matchNumber").ParameterDefs[0], new ParameterValue("5550000")) };
            PersonalRules rules = new PersonalRules();
            rules.Add(r);
            string err;
            Assert.True(rules.UploadToServer(out err), err);
            PersonalRules back = PersonalRules.DownloadFromServer(c);
            Assert.Single(back.Rules);
            Assert.True(back.Rules[0].Equals(r));
            Assert.True(back.Rules[0].HasAction("routeVoicemail"));
            Assert.Same(c.GetConditionDef("matchNumber"), back.Rules[0].Conditions[0].Def);
        }
    }

    static class RuleHelpersAccess
    {
        public static bool IsValid(Rule r, ref string err)
        {
            Type h = typeof(Rule).Assembly.GetType("PELMEDEX.ThinClient.Rules.RuleHelpers");
            object[] a = { r, Enum.Parse(h.GetNestedType("RuleCheck"), "CheckAll"), err };
            bool ok = (bool)h.GetMethod("IsRuleValid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, a);
            err = (string)a[2];
            return ok;
        }
    }
}
