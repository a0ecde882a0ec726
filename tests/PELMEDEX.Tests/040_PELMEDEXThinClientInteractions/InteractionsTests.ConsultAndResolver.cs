/*
 * Drives real WinForms forms of the thin client against StandInServer. Each test first has the
 * server create and pick up an interaction for alice, then opens the client form for that
 * interaction id. It then polls with Until until the UI reaches the state asserted, because the
 * forms update asynchronously. Named and Part find controls by name, so a renamed control fails
 * these tests. Every form opened is closed at the end, so later lookups through
 * Application.OpenForms see only their own windows.
 */
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using Xunit;

namespace PELMEDEX.Tests.Interactions
{
    public partial class InteractionsTests
    {
        [Fact] // job 4: in the consult window the agent's first click on Caller speaks to the caller again
        public void ConsultWindowsFirstClickSwitchesBackToTheCaller()
        {
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Kit Kerr");
            // The call is picked up for alice before the consult form opens, so the form has a
            // caller it can switch back to.
            StandInServer.Instance.Pickup(call.Id, "alice");
            var mgr = PELMEDEX.IceLib.Interactions.InteractionsManager.GetInstance(ConnManager.IceLibSession);
            ConsultCallForm.ShowCommonConsultCallForm(null, mgr.CreateInteraction(new PELMEDEX.IceLib.Interactions.InteractionId(call.Id.ToString())), "1002", "System Queue:alice");
            // Single throws if an earlier test left another visible consult form open, which is
            // why the form is closed at the end.
            var form = Application.OpenForms.OfType<ConsultCallForm>().Single(f => f.Visible);
            var caller = Named<RadioButton>(form, "_rbSpeakCaller");
            // The Caller button becomes enabled only after the form finishes setting up, so
            // clicking it at once could do nothing.
            Assert.True(Until(() => caller.Enabled));
            caller.PerformClick();
            Assert.True(Until(() => Named<Label>(form, "_lbSpeakingWith").Text == "Speaking with Kit Kerr"));
            form.Close();
        }

        [Fact] // job 7: in the address resolver a double click on the no-match entry adds nothing while the typed text is no e-mail address
        public void ResolverAddsNoInvalidAddressOnDoubleClick()
        {
            ServerInteraction mail = FromFile("<Interaction type='Email' queue='User:alice' remoteName='Pia Pond' remoteAddress='pia@pond.example' subject='Hi' emailTo='Alice &lt;alice@localhost&gt;' emailBody='Hello' />");
            StandInServer.Instance.Pickup(mail.Id, "alice");
            var form = InteractionForm.ShowCommonForm(new Interaction(mail.Id), "System Queue:alice");
            Assert.True(Until(() => Actions(form).Single(a => a.ID == "SEND_EMAIL").Enabled)); // the reply is ready
            Control email = Part(form, "EmailForm"), to = Named<Control>(email, "_tokenTextBoxTo");
            bool doubleClicked = false;
            // The test expects the _btTo click to return only after the resolver has closed, so
            // the resolver is driven from a WinForms timer whose ticks run on the UI thread while
            // that window is up.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form resolver = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "EmailAddressResolverForm" && f.Visible);
                if (resolver == null) return;
                var list = Named<ListBox>(resolver, "_listMatches");
                // The first tick types "nobody" and presses Check, then returns so that the match
                // list can refresh before a later tick looks at it.
                if (Named<TextBox>(resolver, "_textAddress").Text != "nobody") { Named<TextBox>(resolver, "_textAddress").Text = "nobody"; Named<Button>(resolver, "_btCheck").PerformClick(); return; }
                // Ticks keep returning until the check has finished and the list is enabled with
                // an entry selected.
                if (!list.Enabled || list.SelectedIndex < 0) return;
                // The timer stops before the double click so that no further tick re-enters while
                // the resolver is closing.
                timer.Stop();
                // OnDoubleClick is protected on Control, so reflection is used to raise the list's
                // DoubleClick just as a user double click would.
                typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { System.EventArgs.Empty });
                doubleClicked = true;
                resolver.Close();
            };
            timer.Start();
            Named<Button>(email, "_btTo").PerformClick();
            timer.Dispose();
            Assert.True(doubleClicked);
            // "nobody" has no at sign, so the To box must not gain it.
            Assert.DoesNotContain("nobody", to.Text);
        }
    }
}
