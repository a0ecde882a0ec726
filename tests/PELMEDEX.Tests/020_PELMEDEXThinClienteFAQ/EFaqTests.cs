using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    }
}
