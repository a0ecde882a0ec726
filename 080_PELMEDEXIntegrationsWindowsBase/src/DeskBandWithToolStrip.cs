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
            set { m_ToolStrip = value; }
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
