/*
 * Renders tool strips so that only drop-downs are painted: drop-down menus get the base background
 * and drop-downs get the base border, while other strips get neither. The color table returns one
 * light-gray value for the strip border and for all three overflow-button gradient stops.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class EntitySelectorRenderer : ToolStripProfessionalRenderer
    {
        public EntitySelectorRenderer()
            : base()
        {
        }

        public EntitySelectorRenderer(ProfessionalColorTable colorTable)
            : base(colorTable)
        {
        }

        protected override void Initialize(ToolStrip toolStrip)
        {
            base.Initialize(toolStrip);
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Any other strip skips the background call, so whatever lies behind it shows through.
            if (e.ToolStrip is ToolStripDropDownMenu)
                base.OnRenderToolStripBackground(e);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                base.OnRenderToolStripBorder(e);
            }
        }
    }

    public class EntitySelectorColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// This is the only color the four overrides return, so changing it recolors the border and
        /// the overflow button together, keeping that gradient flat.
        /// </summary>
        private Color borderColor = Color.LightGray;

        public EntitySelectorColorTable()
        {
        }

        public override Color ToolStripBorder
        {
            get
            {
                return borderColor;
            }
        }

        public override Color OverflowButtonGradientBegin
        {
            get
            {
                return borderColor;
            }
        }

        public override Color OverflowButtonGradientEnd
        {
            get
            {
                return borderColor;
            }
        }

        public override Color OverflowButtonGradientMiddle
        {
            get
            {
                return borderColor;
            }
        }
    }
}
