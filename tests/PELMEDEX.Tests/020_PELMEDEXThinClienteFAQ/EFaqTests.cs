using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.EFaq;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.eFAQ;
using Xunit;

namespace PELMEDEX.Tests.EFaq
{
    /// <summary>Runs 020 as the main client does: alice logged on; the stand-in server's data file has e-FAQ server kb1.</summary>
    [Collection("Trace")]
    public class EFaqTests
    {
        static EFaqTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") != null) return;
            string copy = Path.Combine(Path.GetTempPath(), "pelmedex-efaq-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
            Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
        }

        public EFaqTests()
        {
            PELMEDEX.ThinClient.ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            if (!ConnManager.Up)
            {
                var doc = ConnManager.DocSettings;
                doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
            eFAQActions.Initialize();
        }

        [Fact] // jobs 1, 2 and 6: the server's topics load; a question on the chosen topic returns its best entry, which inserts as Q and A
        public void QueryChosenTopicAndInsertAnswer()
        {
            Assert.True(eFAQActions.HaveFaqTopics());
            List<FAQTopic> topics = eFAQActions.FAQTopics["kb1"];
            Assert.Equal(new[] { "Billing", "Shipping" }, topics.Select(t => t.Faq.Name).ToArray());
            Assert.Equal(QueryEFaqErrors.NoSelectedFAQs, eFAQActions.QueryEFaq("billing address", null));
            topics.ForEach(t => t.Selected = t.Faq.Name == "Billing");
            EFaqQueryCompletedEventArgs got = null;
            eFAQActions.QueryCompletedEventHandler h = (s, e) => got = e;
            eFAQActions.QueryCompleted += h;
            try { Assert.Equal(QueryEFaqErrors.None, eFAQActions.QueryEFaq("  change billing address ", null)); }
            finally { eFAQActions.QueryCompleted -= h; }
            EFaqEntry best = got.EFaqQueryResults.Entries.Single();
            Assert.Equal("B1", best.Id);
            string text = new eFAQObject(best, EFaqInsertType.QuestionAndAnswer).GetInsertText(EFaqInsertType.QuestionAndAnswer);
            Assert.Contains(best.QuestionAsPlainText, text);
            Assert.Contains(best.AnswerAsPlainText, text);
            Assert.Equal(QueryEFaqErrors.NoQuestion, eFAQActions.QueryEFaq("   ", null));
        }
            static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
        static void Call(object o, string name, params object[] a) { o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, a); }

        /// <summary>The panel as an interaction form embeds it: created for the form's type, docked in a shown form (its Load loads the topics).</summary>
        static AskEFaqControl Panel(eFAQInteractionFormType type)
        {
            AskEFaqControl ask = AskEFaqControl.CreateAskEFaqControl(type);
            Form f = new Form();
            f.Controls.Add(ask);
            f.Show();
            Application.DoEvents();
            return ask;
        }

        static ListView Topics(AskEFaqControl ask) { return Field<FAQsDropDownControl>(ask, "_faqsDropDownControl").FAQs; }

        [Fact] // jobs 3, 5 and 6: Enter in an e-mail form's Ask panel lists the answers best first; the chosen card is inserted into the interaction
        public void AskPanelShowsBestAnswerFirstAndInsertsIt()
        {
            AskEFaqControl ask = Panel(eFAQInteractionFormType.Email);
            foreach (ListViewItem i in Topics(ask).Items) i.Checked = true;
            eFAQSearchForTextBox box = Field<eFAQSearchForTextBox>(ask, "_eFAQSearchForTextBox");
            box.Text = "when is the billing address";
            Call(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            QueryResultsControl results = Field<QueryResultsControl>(ask, "_queryResultsControl");
            for (int n = 0; n < 100 && results.NumberQAResults < 2; n++) { Application.DoEvents(); Thread.Sleep(20); }
            QAResult[] cards = Field<FlowLayoutPanel>(results, "_flowLayoutPanel").Controls.Cast<QAResult>().ToArray();
            Assert.Equal(new[] { "B1", "B2" }, cards.Select(c => c.FAQEntry.Entry.Id).ToArray()); // of "when", "the", "billing", "address" B1 holds three, B2 two
            eFAQSelectedEventArgs got = null;
            ask.eFAQEntrySelected += (s, e) => got = e;
            Call(cards[0], "QAResult_Click", cards[0], EventArgs.Empty);
            Assert.True(Field<Button>(ask, "_btInsert").Enabled);
            Call(ask, "btInsert_Click", null, EventArgs.Empty);
            Assert.Contains("Open your account page", got.EFAQResult.GetInsertText(got.Type));
            Assert.False(Field<Button>(Panel(eFAQInteractionFormType.Callback), "_btInsert").Visible); // a callback form has no Insert
        }

        [Fact] // job 4: the topics checked in one panel are remembered in the user's profile and checked in the next panel
        public void ChosenTopicsAreRememberedForTheNextPanel()
        {
            AskEFaqControl first = Panel(eFAQInteractionFormType.Chat);
            foreach (ListViewItem i in Topics(first).Items) i.Checked = i.Text == "Shipping";
            Call(first, "DropDownButton_DropDownClosed", null, EventArgs.Empty);
            AskEFaqControl next = Panel(eFAQInteractionFormType.Generic);
            Assert.Equal(new[] { "Shipping" }, Topics(next).Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Text).ToArray());
            Assert.Equal(2, Topics(next).Items.Count);
            // A restarted client holds no profile items in memory: the server's kept profile brings the choice back.
            var held = (System.Collections.IDictionary)typeof(PELMEDEX.IceLib.Connection.Extensions.CustomProfile).GetField("s_Items", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (held) held.Clear();
            Assert.Equal(new[] { "Shipping" }, Topics(Panel(eFAQInteractionFormType.Chat)).Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Text).ToArray());
        }

        [Fact] // job 1: after the connection drops and comes back, an open panel lists each topic once
        public void ReconnectLeavesEachTopicListedOnce()
        {
            AskEFaqControl ask = Panel(eFAQInteractionFormType.Generic);
            Assert.Equal(2, Topics(ask).Items.Count);
            ConnManager.Disconnect();
            Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            for (int n = 0; n < 100 && !eFAQActions.FAQTopics.ContainsKey("kb1"); n++) { Application.DoEvents(); Thread.Sleep(20); }
            for (int n = 0; n < 10; n++) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.Equal(2, Topics(ask).Items.Count);
        }

        [Fact] // job 7: the panel's options button opens the eFAQ page of the settings dialog
        public void OptionsButtonOpensTheEFaqSettingsPage()
        {
            var settings = new PELMEDEX.Tests.Desktop.Settings();
            ConfigManager.SetImplementationCallback(settings);
            try { Call(Panel(eFAQInteractionFormType.Generic), "btOptions_Click", null, EventArgs.Empty); }
            finally { ConfigManager.SetImplementationCallback(null); }
            Assert.StartsWith("I3/EFAQCONFIG", settings.Asked);
        }
    }
}
