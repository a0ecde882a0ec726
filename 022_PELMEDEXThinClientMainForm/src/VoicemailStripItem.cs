/*
 * Shows a voice-mail waiting indicator as a fixed 24-pixel, image-only status label, and uses
 * Enabled to carry the waiting state: OnPaint draws the image greyed while disabled and in full
 * while enabled. The item subscribes to the connection manager when constructed. NewConn hooks the
 * waiting-changed event and asks the server for those events, ConnKilled and ConnUp reset the
 * light to off, and Dispose undoes the subscription. VoicemailWaitingChanged moves itself onto the
 * parent's thread before it touches the item.
 */
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.MainForm
{
    //{ Reflect the Voicemail waiting light in a panel.
    internal sealed class VoicemailStripItem : ToolStripStatusLabel, IConnManagerCallback
    {
        //{ Image for Voicemail button.
        private Image _voicemailImage;

        public VoicemailStripItem() :
            base()
        {
            this.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.RightToLeftChanged += new EventHandler(VoicemailStripItemRightToLeftChanged);
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AutoSize = false;
            this.Width = 24;
            // Starting disabled gives the greyed "off" look until the first waiting change
            // arrives.
            this.Enabled = false;
            this.ToolTipText = Localization.LoadString("VOICEMAIL_INDICATOR_OFF");
            _voicemailImage = ActionIcons.GetImage(eActnType.eVoicemail, eActnSize.e16);

            ConnManager.Subscribe(this);
        }

        private void VoicemailStripItemRightToLeftChanged(object sender, EventArgs e)
        {
            // Under a right-to-left layout the etched border moves to the left side, mirroring the
            // default right border.
            this.BorderSides = (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes) ? System.Windows.Forms.ToolStripStatusLabelBorderSides.Left : System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
        }
        //{ Unhook from the connection manager.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ConnManager.Unsubscribe(this);

                // The event unhook runs only while ConnManager.Valid holds, but the unsubscribe
                // above always runs.
                if (ConnManager.Valid)
                {
                    ConnManager.GeneralEvents.VoicemailWaitingChanged -= new VoicemailWaitingChangedEvent(VoicemailWaitingChanged);
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rectDraw = this.ContentRectangle;
            // The image is nudged 1 pixel right, or 3 pixels in total under right-to-left.
            rectDraw.X += 1;

            if (this.RightToLeft == RightToLeft.Yes)
            {
                rectDraw.X += 2;
            }

            if (_voicemailImage != null)
            {
                // Draw the image.
                if (!this.Enabled)
                {
                    // Drawn greyed against the label's back colour at the content origin, with no
                    // scaling.
                    ControlPaint.DrawImageDisabled(e.Graphics, _voicemailImage, rectDraw.X, rectDraw.Y, this.BackColor);
                }
                else
                {
                    e.Graphics.DrawImageUnscaled(_voicemailImage, rectDraw);
                }
            }
        }

        //{ Need to look for MWI changes.
        public void NewConn()
        {
            ConnManager.GeneralEvents.VoicemailWaitingChanged += new VoicemailWaitingChangedEvent(VoicemailWaitingChanged);
            ConnManager.GeneralEvents.WatchVoicemailWaitingEvents(true);
        }
        //{ Forget MWI, lost Connection.
        public void ConnKilled()
        {
            // Passing false clears the light and sets the "off" tooltip.
            VoicemailWaitingChanged(false);
        }

        public void ConnDown()
        {
        }

        //{ Reset MWI and watch it again on the restored connection.
        public void ConnUp()
        {
            // Clears the stale state first, then asks again for waiting events on the new
            // connection.
            VoicemailWaitingChanged(false);
            ConnManager.GeneralEvents.WatchVoicemailWaitingEvents(true);
        }
        //{ Handle MWI changes.
        private void VoicemailWaitingChanged(bool imageOn)
        {
            // With no parent the update runs directly on the calling thread. Otherwise BeginInvoke
            // queues this same method with the same flag, and that second call takes the else
            // branch on the UI thread.
            if (this.Parent != null && this.Parent.InvokeRequired)
            {
                VoicemailWaitingChangedEvent voicemailWaitingChangedDelegate = new VoicemailWaitingChangedEvent(VoicemailWaitingChanged);
                this.Parent.BeginInvoke(voicemailWaitingChangedDelegate, new object[] { imageOn });
            }
            else
            {
                TraceTopics.ThinClient.note("VoicemailPanel VoicemailWaitingChanged mwi:{}", imageOn);
                this.Enabled = imageOn;
                this.ToolTipText = imageOn
                                    ? Localization.LoadString("VOICEMAIL_INDICATOR_ON")
                                    : Localization.LoadString("VOICEMAIL_INDICATOR_OFF");
                this.Text = String.Empty; // so no border displays
                // The parent is repainted so OnPaint picks up the new Enabled state.
                if (this.Parent != null)
                    this.Parent.Invalidate();
            }
        }
    }
}
