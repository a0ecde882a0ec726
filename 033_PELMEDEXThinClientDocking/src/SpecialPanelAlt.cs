using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.Docking
{
    // This class is a custom panel that doesn't take the focus when it is shown, so we don't get LostFocus events for dialog's when
    // a popup shows up.
    internal class SpecialPanelAlt : Panel
    {
        private bool m_bDrawWithBorder;

        public bool DrawWithBorder
        {
            get { return m_bDrawWithBorder; }
            set 
            { 
                // Refresh only when the value really changes, so setting the same value does not
                // force a repaint.
                if(value != m_bDrawWithBorder)
                {
                    m_bDrawWithBorder = value;
                    this.Refresh();
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            if(m_bDrawWithBorder)
            {
                Rectangle clientRect = this.ClientRectangle;
                // DrawRectangle draws a pen one pixel wider and taller than the rectangle, so a
                // full client rectangle would put the right and bottom edges just outside the
                // panel.
                clientRect.Width -= 1; // otherwise it doesn't appear on the right hand side
                clientRect.Height -= 1; // otherwise it doesn't appear on the bottom

                pevent.Graphics.DrawRectangle(Pens.Black, clientRect);
            }
        }

        /// <summary>
        /// Shows or hides the panel without activating it, so an open dialog keeps focus and gets
        /// no LostFocus.
        /// </summary>
        public void ShowNoActivate(bool ShowIt)
        {
            WindowHelper.ShowNoActivate(this, ShowIt);
        }
    }
}
