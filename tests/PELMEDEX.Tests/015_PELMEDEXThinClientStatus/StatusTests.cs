/*
 * Drives the thin-client status controls and forms against the shared StandInServer. Each test
 * changes a status through a panel, combo, tray item or form, then polls the server's user record
 * with Until until the change shows. Server state carries over between tests, so a test sets any
 * starting status it relies on. Changes made without naming a user are checked on alice.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Tests.LoginUi;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Status;
using Xunit;

namespace PELMEDEX.Tests.StatusUi
{
    [Collection("Trace")]
    public class StatusTests : UiTest
    {
        static ServerUser FindUser(string id) { return StandInServer.Instance.FindUser(id); }

        /// <summary>
        /// Waits until the combo holds more than one item, since its list fills some time after the
        /// control is created. It then selects the first item whose text equals status; FindIndex
        /// gives -1 when none matches, which clears the selection.
        /// </summary>
        static void Pick(StatusCombo combo, string status)
        {
            Assert.True(Until(() => combo.Items.Count > 1));
            combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == status);
        }

        [Fact]
        public void StatusStripSetsTheUsersStatusOnTheServer()
        {
            var panel = new StatusPanel();
            panel.CreateControl();
            Pick(Find<StatusCombo>(panel, "_status"), "Do Not Disturb");
            Assert.True(Until(() => FindUser("alice").StatusId == "Do Not Disturb"));
        }

        [Fact]
        public void SetStatusFormNeedsAForwardNumberForAForwardStatus()
        {
            // Gives bob a known non-forward status before the form opens, so picking Forward is a
            // real change.
            StandInServer.Instance.SetUserStatus("bob", "At Lunch");
            var f = SetStatusForm.ShowCommonForm("bob", "Bob Baker");
            Pick(Find<StatusCombo>(f, "_status"), "Forward");
            // Forward with an empty forward number shows the error label and disables OK. Filling
            // in the number re-enables OK.
            Assert.True(Until(() => Find<Label>(f, "_lbErrorText").Visible));
            Assert.False(Find<Button>(f, "_btOK").Enabled);
            Find<TextBox>(f, "_textForward").Text = "5551234";
            Find<TextBox>(f, "_textExtraText").Text = "back at 3";
            Assert.True(Until(() => Find<Button>(f, "_btOK").Enabled));
            Find<Button>(f, "_btOK").PerformClick();
            Assert.True(Until(() => FindUser("bob").StatusId == "Forward"));
            Assert.Equal("5551234", FindUser("bob").ForwardNumber);
            Assert.Equal("back at 3", FindUser("bob").Notes);
        }

        [Fact]
        public void ClosingTheSetStatusFormStopsItsStatusWatch()
        {
            var f = SetStatusForm.ShowCommonForm("carol", "Carol Clark");
            // Reads the form's private status list by reflection, because the test needs to know
            // whose status it is watching.
            var list = (UserStatusList)typeof(SetStatusForm).GetField("_userStatusList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
            Assert.True(Until(() => list.IsWatching("carol")));
            f.Close();
            // After Close the list should watch nobody at all, not just stop watching carol.
            Assert.False(list.IsWatching());
        }

        [Fact]
        public void TrayMenuSetsTheStatus()
        {
            using (var tray = new TrayStatus())
            {
                // Calls the menu handler directly with a hand-built item instead of opening the
                // tray menu.
                tray.StatusMenuSelect(new TrayStatus.StatusMenuItem(new StatusMessageDetails { Id = "Gone Home", MessageText = "Gone Home" }, tray), EventArgs.Empty);
                Assert.True(Until(() => FindUser("alice").StatusId == "Gone Home"));
            }
        }

        [Fact]
        public void QueueActivationActivatesTheAgentInAWorkgroup()
        {
            // Stores alice's "Activate Self" setting as newline-separated workgroup names. The
            // managers are then initialised and MemberOf is read, and the session is dropped and
            // brought back up before the form is shown.
            StandInServer.Instance.SetSetting("alice", "Activate Self", "Sales\nSupport");
            ActivatedWorkgroupsManager.Initialize();
            WorkgroupDetailsManager.MemberOf.ToString();
            ConnManager.Disconnect(); Up();
            QueueActivation.ShowMe();
            var q = Application.OpenForms.OfType<QueueActivation>().Single();
            CheckBox support = null;
            // Keeps polling until an enabled Support box exists. The lambda assigns it to support,
            // which is used below.
            Assert.True(Until(() => (support = q.Controls.Find("_checkbox", true).OfType<CheckBox>().FirstOrDefault(c => c.Text == "Support" && c.Enabled)) != null));
            Assert.False(support.Checked);
            // Invokes the protected OnClick by reflection, so the box's click handling runs as it
            // would for a user click.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(support, new object[] { EventArgs.Empty });
            Assert.True(Until(() => StandInServer.Instance.FindWorkgroup("Support").ActiveMembers.Contains("alice")));
            q.Close();
        }

        [Fact]
        public void StatusSquareFollowsAnotherUsersStatus()
        {
            var square = new StatusSquare();
            square.CreateControl();
            square.UserID = "carol";
            StandInServer.Instance.SetUserStatus("carol", "At Lunch");
            Assert.True(Until(() => Find<TextBox>(square, "_textStatus").Text == "At Lunch"));
        }

        [Fact]
        public void UntilFormSetsHowLongTheStatusLasts()
        {
            // A bare Button serves as the control the form opens under.
            var until = new UntilForm(new Button());
            until.Show();
            until.SetStatus(new StatusMessageDetails { Id = "At Lunch", MessageText = "At Lunch" });
            Find<CheckBox>(until, "_checkDate").Checked = true;
            Find<DateTimePicker>(until, "_date").Value = new DateTime(2030, 1, 2);
            Find<Button>(until, "_btOK").PerformClick();
            Assert.True(Until(() => FindUser("alice").UntilDate == new DateTime(2030, 1, 2) && FindUser("alice").StatusId == "At Lunch"));
        }

        [Fact]
        public void UntilFormOpensUnderItsControl()
        {
            var host = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(20, 30), ClientSize = new Size(400, 300) };
            var link = new Button { Location = new Point(150, 60) };
            host.Controls.Add(link);
            host.Show();
            // Expected position is 100 pixels left of the link's left edge and level with its
            // bottom, in screen coordinates. With the link at (150, 60) in the host's client area,
            // that is client point (50, 60 + link height) mapped to the screen.
            using (host)
            using (var until = new UntilForm(link))
                Assert.Equal(link.PointToScreen(new Point(-100, link.Height)), until.Location);
        }

        [Fact]
        public void StatusDetailsWithoutAStatusLockTheTextBoxesUntilTheStatusComesBack()
        {
            var details = new StatusDetailsControl();
            details.CreateControl();
            var forward = new StatusMessageDetails { Id = "Forward", MessageText = "Forward", IsForwardStatus = true };
            // Forward, then null, then forward again. Null must lock both text boxes, and the
            // returning forward status must unlock them and the date box.
            details.SetDetails(forward, null);
            details.SetDetails((StatusMessageDetails)null, null);
            Assert.False(Find<TextBox>(details, "_textForward").Enabled);
            Assert.False(Find<TextBox>(details, "_textExtraText").Enabled);
            details.SetDetails(forward, null);
            Assert.True(Find<CheckBox>(details, "_checkDate").Enabled);
            Assert.True(Find<TextBox>(details, "_textForward").Enabled);
        }

        [Fact]
        public void AvailabilityIconsComeInTwoSizesAndColours()
        {
            // Shared icon cache. The large available icon is 32 wide and the small ones are 16.
            // The centre pixel (8, 8) must differ between the available and unavailable icons.
            var cache = StatusImageCache.Instance;
            Assert.Equal(32, cache.GetAvailableImage32().Width);
            var on = (Bitmap)cache.GetAvailableImageAsImage();
            var off = (Bitmap)cache.GetUnavailableImageAsImage();
            Assert.Equal(16, on.Width);
            Assert.NotEqual(on.GetPixel(8, 8), off.GetPixel(8, 8));
        }
    }
}
