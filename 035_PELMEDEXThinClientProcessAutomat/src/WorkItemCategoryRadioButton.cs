/*
 * Draws a radio button as a push-style toggle used for work item categories. Checking it lightens
 * the background and flattens the 3D border, while unchecked buttons show the normal control color
 * with a raised border. OnPaint draws the background, border and text itself. It clips the text
 * inside the border and follows TextAlign. Text that does not fit on one line ends in an ellipsis.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    public class WorkItemCategoryRadioButton : RadioButton
    {
        public WorkItemCategoryRadioButton()
        {
            // Layout is suspended while the appearance changes and the handler is attached;
            // ResumeLayout(false) skips an immediate layout pass.
            this.SuspendLayout();
            this.Appearance = Appearance.Button;
            CheckedChanged += new System.EventHandler(WorkItemCategoryRadioButton_CheckedChanged);
            this.ResumeLayout(false);
        }

        private void WorkItemCategoryRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // When CheckedChanged is raised off the UI thread, the handler reposts itself with
            // BeginInvoke and returns. The posted call then runs this same method on the control's
            // thread.
            if (this.InvokeRequired)
            {
                EventHandler d = new EventHandler(WorkItemCategoryRadioButton_CheckedChanged);
                object [] args = {sender,e};
                this.BeginInvoke(d, args);
            }
            else
            {
                // The lighter color marks the checked button; OnPaint reads BackColor to clear the
                // background.
                if (Checked)
                    BackColor = SystemColors.ControlLightLight;
                else
                    BackColor = SystemColors.Control;

                // Forces a repaint so OnPaint picks up the new color and border style.
                this.Invalidate();

            }

        }

        /// <summary>
        /// Replaces the base painting entirely, since base.OnPaint is not called; everything
        /// visible comes from the steps below.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            Rectangle rcFrame = this.ClientRectangle;
            // The frame shrinks by the system 3D border size on each side, so the clip set later
            // keeps text off the border lines.
            rcFrame.Inflate(-SystemInformation.Border3DSize.Width,
                -SystemInformation.Border3DSize.Height);

            // Init a default background in a base color.
            pevent.Graphics.Clear(BackColor);

            Border3DStyle style;
            style = Border3DStyle.Raised;

            // Checked buttons get a flat border, which with the lighter BackColor forms the
            // pressed look.
            if (Checked)
                style = Border3DStyle.Flat;
                
            ControlPaint.DrawBorder3D(pevent.Graphics,
                this.ClientRectangle,
                style,
                Border3DSide.Left|Border3DSide.Top|Border3DSide.Right|Border3DSide.Bottom);

            // Setup a clipping region so the text does not interfere with the border.
            Region oldRegion = pevent.Graphics.Clip;
            pevent.Graphics.Clip = new Region(rcFrame);

            // Init the text rectangle.
            Rectangle rcText = this.ClientRectangle;
            // The text area keeps 3 pixels on each side: a control 100 pixels wide gives X 3 and
            // width 94.
            rcText.X += 3;
            rcText.Width -= 6;

            // Controls 6 pixels wide or narrower leave no room and draw no text. Text is also
            // skipped when the area being repainted does not touch the text rectangle.
            if (rcText.Width > 0)
            {
                // If the rectangle needs to draw...
                if (pevent.ClipRectangle.IntersectsWith(rcText))
                {
                    // Text stays on one line; text too long for the rectangle is cut and ends in
                    // an ellipsis.
                    StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                    sf.Trimming = StringTrimming.EllipsisCharacter;

                    // LineAlignment sets the vertical position and Alignment the horizontal one.
                    // Near means top or left, Center means middle, and Far means bottom or right.
                    // A value that matches no case keeps the StringFormat defaults.
                    switch (this.TextAlign)
                    {
                        case ContentAlignment.TopLeft:
                            sf.LineAlignment = StringAlignment.Near;
                            sf.Alignment = StringAlignment.Near;

                            break;

                        case ContentAlignment.TopCenter:
                            sf.LineAlignment = StringAlignment.Near;
                            sf.Alignment = StringAlignment.Center;
                            break;

                        case ContentAlignment.TopRight:
                            sf.LineAlignment = StringAlignment.Near;
                            sf.Alignment = StringAlignment.Far;
                            break;

                        case ContentAlignment.MiddleLeft:
                            sf.LineAlignment = StringAlignment.Center;
                            sf.Alignment = StringAlignment.Near;
                            break;

                        case ContentAlignment.MiddleCenter:
                            sf.LineAlignment = StringAlignment.Center;
                            sf.Alignment = StringAlignment.Center;
                            break;

                        case ContentAlignment.MiddleRight:
                            sf.LineAlignment = StringAlignment.Center;
                            sf.Alignment = StringAlignment.Far;
                            break;

                        case ContentAlignment.BottomLeft:
                            sf.LineAlignment = StringAlignment.Far;
                            sf.Alignment = StringAlignment.Near;
                            break;

                        case ContentAlignment.BottomCenter:
                            sf.LineAlignment = StringAlignment.Far;
                            sf.Alignment = StringAlignment.Center;
                            break;

                        case ContentAlignment.BottomRight:
                            sf.LineAlignment = StringAlignment.Far;
                            sf.Alignment = StringAlignment.Far;
                            break;
                    }
                    // Text is drawn in the full inset rectangle, but the clip set above keeps it
                    // inside the border frame.
                    pevent.Graphics.DrawString(this.Text,
                        this.Font,
                        new SolidBrush(ForeColor),
                        rcText,
                        sf);

                }
            }
            // Restore the old clipping region.
            pevent.Graphics.Clip = oldRegion;
        }
    }
}
