using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.Rules.UI;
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
            const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        static object Call(object o, string name, params object[] a) { return o.GetType().GetMethod(name, Any).Invoke(o, a); }
        static object CallStatic(string type, string name, params object[] a) { return typeof(Rule).Assembly.GetType("PELMEDEX.ThinClient.Rules." + type).GetMethod(name, Any).Invoke(null, a); }

        static Rule NumberToVoicemail(Catalog c, string label, string number)
        {
            Rule r = Template(c, "Send calls from a number to voicemail").CreateRule();
            r.Label = label;
            r.Conditions[0].Parameters = new[] { new Parameter(c.GetConditionDef("matchNumber").ParameterDefs[0], new ParameterValue(number)) };
            return r;
        }

        static void Store(params Rule[] rules)
        {
            PersonalRules p = new PersonalRules { Rules = rules };
            Assert.True(p.UploadToServer());
        }

        static string[] Listed(RulesMain dlg) { return Field<ListView>(dlg, "userRules").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }

        [Fact] // jobs 1 and 8: the dialog lists the user's stored rules and shows a rule added elsewhere (a quick call rule) at the top
        public void RulesDialogListsStoredRulesAndFollowsRulesAddedElsewhere()
        {
            Catalog c = Catalog.CreateDefaultCatalog();
            Store(NumberToVoicemail(c, "Screen 5551111", "5551111"));
            using (RulesMain dlg = RulesMain.CreateRulesMain())
            {
                Assert.Equal(new[] { "Screen 5551111" }, Listed(dlg));
                Assert.True(Field<Button>(dlg, "okButton").Enabled);
                Button add = Field<Button>(dlg, "newRule"); // laid out from the dialog's resources: the list, then its buttons, inside the window
                Assert.True(add.Text == "New..." && Field<ListView>(dlg, "userRules").Right < add.Left && add.Right <= dlg.ClientSize.Width);
                new PersonalRules().Add(NumberToVoicemail(c, "Screen 5552222", "5552222"));
                Assert.Equal(new[] { "Screen 5552222", "Screen 5551111" }, Listed(dlg));
            }
        }

        [Fact] // job 2: the rule builder offers the catalog's templates; choosing one builds its rule, to which the catalog's parts can be added
        public void RuleBuilderBuildsTheChosenTemplatesRule()
        {
            Catalog c = Catalog.CreateDefaultCatalog();
            using (var b = new RuleTemplateBuilder(c, RuleTemplateBuilder.BuildMode.Rule, null, RuleTemplateBuilder.InitialPage.Name))
            {
                Field<ListBox>(b, "templates").SelectedIndex = 1;
                Assert.Equal("Forward calls out of hours", b.ClientRule.Label);
                Call(b, "AddPart", Field<ComboBox>(b, "parts").Items.Cast<object>().Single(i => i.ToString().StartsWith("Except if my status is")));
                Assert.True(b.ClientRule.Conditions.Last().Negative);
                Assert.Equal(new[] { "timeOfDay", "userStatus" }, b.ClientRule.Conditions.Select(x => x.Name).ToArray());
            }
        }

        [Fact] // job 3: of two parts of one kind, the selected one is moved up (the first of that name was moved, and Insert threw)
        public void MovesTheSelectedOfTwoLikeParts()
        {
            Catalog c = Catalog.CreateDefaultCatalog();
            using (var b = new RuleTemplateBuilder(c, RuleTemplateBuilder.BuildMode.Rule, null, RuleTemplateBuilder.InitialPage.Name))
            {
                Field<ListBox>(b, "templates").SelectedIndex = 1;
                object part = Field<ComboBox>(b, "parts").Items.Cast<object>().Single(i => i.ToString().StartsWith("Except if my status is"));
                Call(b, "AddPart", part);
                Call(b, "AddPart", part);
                Condition second = b.ClientRule.Conditions.Last();
                object details = Field<object>(b, "details");
                ListBox box = Field<ListBox>(details, "UserRule");
                box.SelectedIndex = box.Items.Cast<object>().ToList().FindIndex(o => ReferenceEquals(Field<object>(o, "m_rulePart"), second));
                Call(details, "Up_Click", null, EventArgs.Empty);
                Assert.Same(second, b.ClientRule.Conditions[b.ClientRule.Conditions.Length - 2]);
            }
        }

        [Fact] // job 3: a clicked parameter opens the editor the catalog names: the template's end time shows, a typed number is stored normalized
        public void ParameterEditorsShowAndStoreValues()
        {
            Rule r = Template(Catalog.CreateDefaultCatalog(), "Forward calls out of hours").CreateRule();
            object box = Activator.CreateInstance(typeof(Rule).Assembly.GetType("PELMEDEX.ThinClient.Rules.UI.RuleListBox"));
            Func<ParameterDef, Form> editor = d => (Form)Call(box, "GetEditorForParameterDef", d, "");
            string err = "";
            Form time = editor(r.Conditions[0].Def.ParameterDefs[1]);
            Assert.True((bool)Call(time, "Initialize", r, PELMEDEX.ThinClient.Rules.UI.Interfaces.EditPart.EditCondition, 1, r.Conditions[0].AllParameters[1].Clone(), err));
            Assert.Equal(new TimeSpan(8, 0, 0), Field<DateTimePicker>(time, "dateTimeValue").Value.TimeOfDay);
            Form number = editor(r.Actions[0].Def.ParameterDefs[0]);
            Parameter p = (Parameter)r.Actions[0].AllParameters[0].Clone();
            Call(number, "Initialize", r, PELMEDEX.ThinClient.Rules.UI.Interfaces.EditPart.EditAction, 0, p, err);
            Field<TextBox>(number, "stringValue").Text = "(555) 123-4567";
            Assert.True((bool)Call(number, "ClickOK"));
            Assert.Equal("5551234567", p.ParameterValues.Single().Value);
        }

        [Fact] // job 3: numbers added one after another to a number list are stored apart (the box kept the added number and the next was typed onto it)
        public void NumberListTakesNumbersOneAfterAnother()
        {
            Rule r = NumberToVoicemail(Catalog.CreateDefaultCatalog(), "Screen three", "5550001");
            object box = Activator.CreateInstance(typeof(Rule).Assembly.GetType("PELMEDEX.ThinClient.Rules.UI.RuleListBox"));
            Form editor = (Form)Call(box, "GetEditorForParameterDef", r.Conditions[0].Def.ParameterDefs[0], "");
            Parameter p = (Parameter)r.Conditions[0].AllParameters[0].Clone();
            Call(editor, "Initialize", r, PELMEDEX.ThinClient.Rules.UI.Interfaces.EditPart.EditCondition, 0, p, "");
            foreach (string typed in new[] { "5550002", "5550003" })
            {
                Field<TextBox>(editor, "stringValue").SelectedText = typed; // a typed number takes the place of the selection
                editor.GetType().GetMethod("add_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, EventArgs.Empty }); // the Add button's handler (not the Click event's)
            }
            Assert.Equal(new[] { "5550001", "5550002", "5550003" }, p.ParameterValues.Select(v => v.Value).ToArray());
        }

        [Fact] // job 4: a stored rule with a blank exception keeps OK and Apply off, and the dialog says which rule and why
        public void InvalidStoredRuleCannotBeSaved()
        {
            Catalog c = Catalog.CreateDefaultCatalog();
            Rule r = NumberToVoicemail(c, "Screen unless away", "5553333");
            r.Conditions = r.Conditions.Concat(new[] { new Condition(c.GetConditionDef("userStatus")) { Negative = true } }).ToArray();
            Store(r);
            using (RulesMain dlg = RulesMain.CreateRulesMain())
            {
                Button ok = Field<Button>(dlg, "okButton");
                Assert.False(ok.Enabled || Field<Button>(dlg, "applyButton").Enabled);
                string shown = Field<ErrorProvider>(dlg, "m_errProvider").GetError(ok);
                Assert.Contains("Screen unless away", shown);
                Assert.Contains("the exception", shown);
            }
            string err = "";
            r.Conditions = new[] { r.Conditions[0] };
            r.Actions = null;
            Assert.False(RuleHelpersAccess.IsValid(r, ref err));
            Assert.Equal("The rule has no actions.", err);
        }

        [Fact] // job 6: an audio file uploaded to the user's storage is listed for the play action; an empty upload of its name removes it
        public void StoredAudioFilesAreListedAndRemoved()
        {
            string wav = Path.Combine(Path.GetTempPath(), "greet" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".wav");
            File.WriteAllBytes(wav, new byte[] { 82, 73, 70, 70, 0, 0, 0, 0 });
            Assert.True((bool)CallStatic("RuleHelpers", "UploadAudioFileToServer", wav, null));
            Func<string[]> listed = () =>
            {
                ListView lv = new ListView();
                Assert.True((bool)CallStatic("UI.PickPersonalStorageWavFile", "LoadAudioFilesFromServerPersonalStorage", lv, null));
                return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
            };
            Assert.Contains(Path.GetFileName(wav), listed());
            File.WriteAllBytes(wav, new byte[0]);
            Assert.True((bool)CallStatic("RuleHelpers", "UploadAudioFileToServer", wav, null));
            Assert.DoesNotContain(Path.GetFileName(wav), listed());
        }

        [Fact] // job 7: "always send to voicemail" on a caller stores an active rule for the caller's number at the top of the user's rules
        public void QuickCallRuleStoresAVoicemailRuleForTheCaller()
        {
            Catalog c = Catalog.CreateDefaultCatalog();
            Store(NumberToVoicemail(c, "Screen 5554444", "5554444"));
            var unused = PELMEDEX.ThinClient.Alerting.Toaster.Instance; // made at start-up by the main form
            Assert.True(new AlwaysSendDirectlyToVoicemailQuickCallRule().Execute(null, "Bob Smith", "(555) 987-6543"));
            Rule[] back = null;
            for (int n = 0; n < 100 && (back == null || back.Length < 2); n++) { Thread.Sleep(50); back = PersonalRules.DownloadFromServer(c).Rules; }
            Assert.Equal(2, back.Length);
            Assert.True(back[0].Active && back[0].HasAction("routeVoicemail"));
            Assert.Contains("Bob Smith", back[0].Label);
            Assert.Equal("5559876543", back[0].Conditions[0].Parameters[0].ParameterValues[0].Value);
            Assert.Contains("Bob Smith", back[0].Conditions[0].ToString());
        }
        class Prime : PrimeForm { public override void Exit() { } public override void Pop(PELMEDEX.ThinClient.Interaction i) { } public void Release() { DestroyHandle(); } }

        static bool Pumped(Func<bool> done, int times = 200) { for (int n = 0; n < times; n++) { Application.DoEvents(); if (done()) return true; Thread.Sleep(50); } return false; }

        [Fact] // job 7: stored rules that cannot be read, and No to going on without them: nothing is stored, an error toast says so (the client used to die of the throw)
        public void QuickCallRuleStopsWhenTheStoredRulesCannotBeRead()
        {
            byte[] broken = System.Text.Encoding.UTF8.GetBytes("<PersonalRules><Rules>");
            StandInServer.Instance.PutFile("alice", "PersonalRules.xml", broken);
            var prime = new Prime(); // the toasts show on the main form's thread: this one, pumped while waiting
            prime.Handle.ToString();
            var unused = PELMEDEX.ThinClient.Alerting.Toaster.Instance;
            Func<Control, bool> says = null;
            says = c => c.Text.Contains("Always send Zed Zane to voicemail\" could not be made") || c.Controls.Cast<Control>().Any(says);
            try
            {
                Assert.Equal("Quick Call Rules", QuickCallRule.FeatureName);
                Assert.True(new AlwaysSendDirectlyToVoicemailQuickCallRule().Execute(null, "Zed Zane", "(555) 111-2222"));
                Form box = null;
                Assert.True(Pumped(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null));
                box.BeginInvoke(new System.Action(() => box.DialogResult = DialogResult.No));
                Assert.True(Pumped(() => Application.OpenForms.Cast<Form>().ToList().Any(says)));
                Assert.Equal(broken, StandInServer.Instance.GetFile("alice", "PersonalRules.xml"));
            }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != prime).ToList()) f.Close();
                prime.Release();
            }
        }

        [Fact] // job 7: a caller without a usable number: the error toast names the rule for the caller (it showed the unformatted "{0}")
        public void QuickCallRuleWithoutANumberNamesTheRuleInItsErrorToast()
        {
            var prime = new Prime();
            prime.Handle.ToString();
            var unused = PELMEDEX.ThinClient.Alerting.Toaster.Instance;
            Func<Control, bool> says = null;
            says = c => c.Text.Contains("Always send Amy Ash to voicemail\" could not be made") || c.Controls.Cast<Control>().Any(says);
            try
            {
                Assert.True(new AlwaysSendDirectlyToVoicemailQuickCallRule().Execute(null, "Amy Ash", ""));
                Assert.True(Pumped(() => Application.OpenForms.Cast<Form>().ToList().Any(says)));
                Assert.True(new CreateCustomQuickCallRule().Execute(null, "Amy Ash", "")); // "Create a rule for this caller...": its second toast names the rule too
                says = c => c.Text.Contains("Calls from Amy Ash\" could not be made") || c.Controls.Cast<Control>().Any(says);
                Assert.True(Pumped(() => Application.OpenForms.Cast<Form>().ToList().Any(says)));
                says = c => c.Text.Contains("{0}") || c.Controls.Cast<Control>().Any(says);
                Assert.False(Pumped(() => Application.OpenForms.Cast<Form>().ToList().Any(says), 20));
            }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != prime).ToList()) f.Close();
                prime.Release();
            }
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
