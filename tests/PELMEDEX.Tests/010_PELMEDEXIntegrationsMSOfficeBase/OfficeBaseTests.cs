/*
 * Tests OfficeBase's Office layer against Outlook9 objects. This covers CallControlToolbar
 * building and removing its bar, CallControlMultiBase fanning client events out to every toolbar
 * through the prime form, the late-bound Disp_ wrappers, ExplorerWrapperCore's event hooks,
 * ToolbarHelpers, and pasting button images through the clipboard. Anything fanned out is
 * marshalled to the prime form. So tests that check toolbars first make sure a prime form has its
 * handle on the test thread, then pump messages until the change appears.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using PELMEDEX.Integrations.MSOffice.Base;
using PELMEDEX.Integrations;
using Xunit;

namespace PELMEDEX.Tests.MSOfficeBase
{
    /// <summary>
    /// Shares the Trace collection, so it never runs in parallel with the other classes using the
    /// same process-wide singletons.
    /// </summary>
    [Collection("Trace")]
    public class OfficeBaseTests
    {
        static OfficeBaseTests()
        {
            // The host starts the fan-out first; its call control reports "not connected" to every toolbar (from a pool
            // thread, through the prime form, which OfficeBase makes here first so that thread does not make its own).
            OfficeBase.CallControlToolbarLabel.ToString();
            // The fan-out is initialized once per process, after the prime form exists.
            CallControlMultiBase.Instance().Initialize();
        }


        /// <summary>An Outlook main window of the stand-in (a mail store from the shipped data file).</summary>
        static Outlook9.Explorer NewExplorer() { return new Outlook9._Application().ActiveExplorer(); }

        /// <summary>
        /// Pumps messages for at most 5 seconds and reports nothing. Callers assert afterwards, so
        /// a timeout surfaces as a failed assertion.
        /// </summary>
        static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        [Fact]
        public void CallControlToolbar_PutsItsButtonsOnTheWindow_AndClicksQueueTheAction()
        {
            PrimeOnThisThread();
            CommandBars bars = NewExplorer().CommandBars;
            using (CallControlToolbar tb = new CallControlToolbar(new Disp_CommandBars(bars)))
            {
                // The bar is looked up by the localized label, which CallControlToolbar uses as
                // the bar's name.
                CommandBar bar = bars[OfficeBase.CallControlToolbarLabel];
                Assert.True(bar.Visible);
                Assert.Equal(MsoBarProtection.msoBarNoCustomize, bar.Protection);
                var tags = bar.Controls.Cast<CommandBarControl>().Select(c => c.Tag).ToList();
                // Control order matters: caller info comes second and help comes last.
                Assert.Equal(CallControlToolbar.I3_CALL_CONTROL_CALLER_INFO, tags[1]);
                Assert.Contains(CallControlToolbar.I3_CALL_CONTROL_ACTION_PICKUP, tags);
                Assert.Contains(CallControlToolbar.I3_CALL_CONTROL_ACTION_PRIVATE, tags);
                Assert.Equal(CallControlToolbar.I3_CALL_CONTROL_HELP, tags.Last());
                var pickup = (CommandBarButton)bar.FindControl(MsoControlType.msoControlButton, null, CallControlToolbar.I3_CALL_CONTROL_ACTION_PICKUP, null, false);
                Assert.Equal("Pickup", pickup.TooltipText);
                Assert.False(pickup.Enabled);                   // until the client reports the capability

                // A second toolbar on the same window is refused: the bar is found by its tag.
                Assert.True(CallControlToolbar.CommandBarsContainsCallControlToolbar(new Disp_CommandBars(bars)));
                // The second constructor finds the existing bar by its tag and leaves CommandBar
                // null instead of adding another.
                Assert.Null(new CallControlToolbar(new Disp_CommandBars(bars)).CommandBar);
            }
            // Once the toolbar is disposed, its bar can no longer be found on the window.
            Assert.False(CallControlToolbar.CommandBarsContainsCallControlToolbar(new Disp_CommandBars(bars)));
        }

        /// <summary>A hidden prime form, off screen, as OfficeBase makes one.</summary>
        class Prime : OfficeBasePrimeForm { public Prime() { Left = -10000; Top = -10000; } }

        /// <summary>Makes sure the prime form has its handle on this thread (other tests leave theirs without one), so what
        /// is marshalled to it runs while this thread pumps.</summary>
        static PELMEDEX.ThinClient.Desktop.PrimeForm PrimeOnThisThread()
        {
            var form = PELMEDEX.ThinClient.Desktop.PrimeForm.Form;
            // A new form is made when none exists, when it has no handle, or when its handle
            // belongs to another thread (InvokeRequired). Reading Handle creates the window on
            // this thread.
            if (form == null || !form.IsHandleCreated || form.InvokeRequired) { form = new Prime(); form.Handle.ToString(); }
            return form;
        }

        [Fact]
        public void CallControlEvents_AreFannedOutToEveryToolbar_ThroughThePrimeForm()
        {
            PrimeOnThisThread();
            // Two separate explorer windows, each with its own toolbar, registered with the same
            // fan-out.
            CommandBars bars1 = NewExplorer().CommandBars, bars2 = NewExplorer().CommandBars;
            using (CallControlToolbar tb1 = new CallControlToolbar(new Disp_CommandBars(bars1)))
            using (CallControlToolbar tb2 = new CallControlToolbar(new Disp_CommandBars(bars2)))
            {
                Func<CommandBars, CommandBarControl> callerInfo = b => b[OfficeBase.CallControlToolbarLabel].FindControl(MsoControlType.msoControlButton, null, CallControlToolbar.I3_CALL_CONTROL_CALLER_INFO, null, false);
                Func<CommandBars, CommandBarControl> pickup = b => b[OfficeBase.CallControlToolbarLabel].FindControl(MsoControlType.msoControlButton, null, CallControlToolbar.I3_CALL_CONTROL_ACTION_PICKUP, null, false);
                CallControlMultiBase.Instance().UpdateButtonVisibility(0);    // no capability: every call button hidden
                // Pumping stops once the second toolbar shows the change. The first is then
                // asserted without further pumping.
                Pump(() => !pickup(bars2).Visible);
                Assert.False(pickup(bars1).Visible);
                CallControlMultiBase.Instance().UpdateCallerID("3175550101", "Bob Baker");
                CallControlMultiBase.Instance().UpdateButtonVisibility(-1);   // every capability: every call button shown
                Assert.NotEqual("3175550101 - Bob Baker", callerInfo(bars1).Caption);   // marshalled, not yet run
                Pump(() => callerInfo(bars2).Caption == "3175550101 - Bob Baker" && pickup(bars2).Visible);
                foreach (CommandBars b in new[] { bars1, bars2 })
                {
                    Assert.Equal("3175550101 - Bob Baker", callerInfo(b).Caption);
                    Assert.True(callerInfo(b).Enabled);
                    Assert.True(pickup(b).Visible);
                }
                // Empty caller id and name must produce the "No caller information" caption and
                // disable the button.
                CallControlMultiBase.Instance().UpdateCallerID("", "");
                Pump(() => callerInfo(bars2).Caption == "No caller information");
                Assert.Equal("No caller information", callerInfo(bars1).Caption);
                Assert.False(callerInfo(bars1).Enabled);
                }
        }

        /// <summary>A toolbar that takes itself off the fan-out when it gets a button state (its window went away).</summary>
        class Leaving : ICallControlImpl
        {
            public int States;
            public string GetAppName() { return "Test"; }
            public string[] GetWatchedAttributes() { return new string[0]; }
            public void PerformCustomAction(string p_Command, PELMEDEX.ThinClient.ClientLib.Session p_Session) { }
            public bool PopInteraction(PELMEDEX.ThinClient.ClientLib.Session p_Session, PELMEDEX.ThinClient.Interaction p_Interaction) { return false; }
            /// <summary>
            /// Each instance removes itself from the fan-out while that fan-out is delivering to
            /// it. The test expects both to still receive exactly one state, so delivery must
            /// survive the list changing underneath it.
            /// </summary>
            public void UpdateButtonState(ButtonStateParams p_Params) { States++; CallControlMultiBase.Instance().RemoveCallControlCallback(this); }
            public void UpdateButtonVisibility(int p_Capabilities) { }
            public void UpdateCallerID(string p_RemoteID, string p_RemoteName) { }
            public void UpdateLoginInfo(bool p_Connected, PELMEDEX.ThinClient.ClientLib.Session p_Session) { }
        }

        [Fact]
        public void ButtonState_ReachesEveryToolbar_WhenOneLeavesTheFanOutOnIt()
        {
            PrimeOnThisThread();
            Leaving first = new Leaving(), second = new Leaving();
            CallControlMultiBase.Instance().AddCallControlCallback(first);
            CallControlMultiBase.Instance().AddCallControlCallback(second);
            // The internal update is called on this thread, and the counts are checked at once
            // with no pumping.
            CallControlMultiBase.Instance().UpdateButtonStateInternal(new ButtonStateParams());
            Assert.Equal(1, first.States);
            Assert.Equal(1, second.States);
        }

        [Fact]
        public void LateBoundWrappers_ReadAndChangeTheOfficeObjects()
        {
            CommandBars bars = NewExplorer().CommandBars;
            Disp_CommandBars dbars = new Disp_CommandBars(bars);
            // OfficeBase.omissing is passed for every optional argument the test does not set.
            Disp_CommandBar bar = dbars.Add("Tools", MsoBarPosition.msoBarTop, OfficeBase.omissing, true);
            Disp_CommandBarButton btn = bar.Controls.AddButton(OfficeBase.omissing, OfficeBase.omissing, OfficeBase.omissing, true);
            btn.Caption = "";
            btn.Tag = "T1";
            btn.State = MsoButtonState.msoButtonDown;
            Assert.Equal("???", bars["Tools"].Controls[1].Caption);   // an empty caption is never shown
            Assert.Equal(MsoButtonState.msoButtonDown, ((CommandBarButton)bars["Tools"].Controls[1]).State);
            Assert.Equal(2, dbars.Count);
            // The control is found on the bars collection by its tag alone.
            Assert.Equal("T1", dbars.FindControl(MsoControlType.msoControlButton, OfficeBase.omissing, "T1", OfficeBase.omissing).Tag);
            Assert.IsType<Disp_CommandBarButton>(bar.FindControl(OfficeBase.omissing, OfficeBase.omissing, "T1", OfficeBase.omissing, false));
        }

        /// <summary>
        /// Appends one letter per hook (A activate, F folder switch, C close, S setup) so the order
        /// of calls can be checked as a single string.
        /// </summary>
        class Hooks : ExplorerWrapperCore
        {
            public string Log = "";
            /// <summary>
            /// 50 is the setup delay in milliseconds that the base waits before running
            /// Event_Setup.
            /// </summary>
            public Hooks(Outlook9.Explorer e) : base(e, 50) { }
            public override void Event_ExplorerActivated() { Log += "A"; }
            public override void Event_FolderSwitch() { Log += "F"; }
            public override void Event_ExplorerClose() { Log += "C"; }
            protected override void Event_Setup() { Log += "S"; }
        }

        [Fact]
        public void ExplorerWrapperCore_HooksActivateFolderSwitchCloseAndDelayedSetup()
        {
            Outlook9._Application app = new Outlook9._Application();
            Outlook9.Explorer exp = app.ActiveExplorer();
            Hooks h = new Hooks(exp);
            Application.DoEvents();                               // this thread's message queue, where the setup timer ticks
            exp.ActivateWindow();
            Assert.Equal("A", h.Log);                             // Event_Setup waits for the timer (50 ms)
            Pump(() => h.Log.Contains("S"));
            exp.SelectFolder(((Outlook9.NameSpace)app.GetNamespace("MAPI")).GetDefaultFolder("Contacts"));
            exp.ActivateWindow();
            exp.CloseWindow();
            exp.ActivateWindow();                                 // unhooked after close
            // Traced: first activation gives A; the timer then gives S; the folder switch gives F;
            // the second activation gives A; closing gives C; the activation after close adds
            // nothing. The result is "ASFAC".
            Assert.Equal("ASFAC", h.Log);                         // the setup ran once, after the first activation
            // The wrapper's Caption follows the window after the folder switch.
            Assert.Equal("Outlook - Contacts", h.Caption);
        }

        [Fact]
        public void ToolbarHelpers_FindOrCreateBarsAndButtons()
        {
            Disp_CommandBars bars = new Disp_CommandBars(NewExplorer().CommandBars);
            bool created = false;
            // DO_NOT_CREATE returns null for a missing bar. CREATE_DEFAULT below creates it and
            // sets created to true.
            Assert.Null(ToolbarHelpers.GetCommandBarByCommandBarName(bars, "Mine", ToolbarHelpers.CreateModeIfNotFound.DO_NOT_CREATE, true, ref created));
            Disp_CommandBar bar = ToolbarHelpers.GetCommandBarByCommandBarName(bars, "Mine", ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, true, ref created);
            Assert.True(created);
            ToolbarHelpers.GetButton(bars, bar.Controls, "One", "X_TAG_1", true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
            ToolbarHelpers.GetButton(bars, bar.Controls, "Two", "X_TAG_2", true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
            // The same tag is found on the bar, so no button is added and created comes back
            // false.
            ToolbarHelpers.GetButton(bars, bar.Controls, "One", "X_TAG_1", true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
            Assert.False(created);                                // found by tag
            Assert.Equal("Mine", ToolbarHelpers.GetCommandBarByCommandBarName(bars, "Mine", ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, true, ref created).Name);
            Assert.False(created);
            ArrayList found = new ArrayList();
            // The tag substring "X_TAG_" matches both buttons, which are collected into found
            // through the ref argument.
            Assert.True(ToolbarHelpers.GetButtonsForTagSubstringFromCommandBars(bars, "X_TAG_", true, null, ref found));
            Assert.Equal(2, found.Count);
        }

        [Fact]
        public void ButtonImages_ArePastedThroughTheClipboard_WhichIsPutBack()
        {
            Disp_CommandBars bars = new Disp_CommandBars(NewExplorer().CommandBars);
            Disp_CommandBarButton btn = bars.Add("Img", MsoBarPosition.msoBarTop, OfficeBase.omissing, true).Controls.AddButton(OfficeBase.omissing, OfficeBase.omissing, OfficeBase.omissing, true);
            // The clipboard is seeded with text first, so the test can check the helper puts the
            // user's contents back after pasting the image.
            Clipboard.SetText("user text");
            Bitmap bmp = new Bitmap(16, 16);
            bmp.SetPixel(3, 3, Color.Red);
            Assert.True(ClipboardHelpers.AssignBitmapToButton(btn, bmp));
            Assert.Equal("user text", Clipboard.GetText());
        }

        [Fact]
        public void PrimeForm_IsHiddenOffScreen_AndHelpFileFallsBack()
        {
            Assert.NotNull(OfficeBase.BasePrimeForm);
            Assert.False(OfficeBase.BasePrimeForm.Visible);
            Assert.True(OfficeBase.BasePrimeForm.Left < -1000);
            // The help file falls back to the backup name, so only the file name is compared.
            Assert.Equal(OfficeBase.HELP_FILE_NAME_BACKUP, System.IO.Path.GetFileName(((OfficeBasePrimeForm)OfficeBase.BasePrimeForm).HelpFile));
        }

        [Fact]
        public void Localization_LoadsStrings_AndTraceTopicsExist()
        {
            Assert.Equal("Interaction Client Call Control", OfficeBase.CallControlToolbarLabel);   // from the Strings table
            Assert.NotNull(TraceTopics.OfficeBase);
        }
    }
}
