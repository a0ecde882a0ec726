/*
 * Toolstrip renderer that paints a background only for drop-down menus and a border only for
 * drop-downs; other toolstrips get neither. Colors come from the table passed to the second
 * constructor, or from the default professional table.
 */
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class RelatedInteractionsRenderer : ToolStripProfessionalRenderer
    {
        public RelatedInteractionsRenderer()
        {
        }

        public RelatedInteractionsRenderer(ProfessionalColorTable colorTable) : base(colorTable)
        {
        }

        protected override void Initialize(ToolStrip toolStrip)
        {
            base.Initialize(toolStrip);
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDownMenu)
            {
                base.OnRenderToolStripBackground(e);
            }
        }

        /// <summary>
        /// ToolStripDropDownMenu derives from ToolStripDropDown. So a drop-down menu gets both a
        /// background and a border, while a plain drop-down gets only the border.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                base.OnRenderToolStripBorder(e);
            }
        }
    }
}
