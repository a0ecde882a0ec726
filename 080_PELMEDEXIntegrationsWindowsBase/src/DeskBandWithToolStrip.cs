using System.Windows.Forms;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>A desk band whose content is one tool strip that follows the band's shape.</summary>
    public class DeskBandWithToolStrip : DeskBand
    {
        private ToolStrip m_ToolStrip;

        /// <summary>The band's tool strip.</summary>
        public ToolStrip DeskBandToolStrip
        {
            get { return m_ToolStrip; }
            set
            {
                m_ToolStrip = value;
                if (value != null) value.GotFocus += OnToolStripGotFocus;
            }
        }

        /// <summary>
        /// The click that gives the band the focus is not passed to the item under the mouse; the item is clicked here when
        /// ShouldClickBecauseMouseIsOverItem says so.
        /// </summary>
        private void OnToolStripGotFocus(object sender, System.EventArgs e)
        {
            ToolStripItem item = m_ToolStrip.GetItemAt(m_ToolStrip.PointToClient(Control.MousePosition));
            if (item != null && item.Enabled && (Control.MouseButtons & MouseButtons.Left) != 0 && ShouldClickBecauseMouseIsOverItem(item))
                item.PerformClick();
        }

        /// <summary>Whether the item under the mouse is clicked when the strip gets the focus by a mouse click.</summary>
        protected virtual bool ShouldClickBecauseMouseIsOverItem(ToolStripItem tsi)
        {
            return true;
        }

        /// <summary>Fills the band with the strip, without grip or border, in the band's colours.</summary>
        protected void FixDeskBandUIForToolstrip(ToolStrip p_ToolStrip)
        {
            p_ToolStrip.Dock = DockStyle.Fill;
            p_ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            p_ToolStrip.RenderMode = ToolStripRenderMode.System;
            p_ToolStrip.BackColor = BackColor;
            p_ToolStrip.CanOverflow = true;
        }

        /// <summary>On a vertical taskbar (taller than wide) the strip stacks vertically, else horizontally.</summary>
        protected ToolStripLayoutStyle GetToolStripLayoutForDeskBand()
        {
            return Height > Width ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
        }
    }
}
