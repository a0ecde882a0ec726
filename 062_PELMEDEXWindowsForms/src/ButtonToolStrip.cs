using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>A tool strip of command buttons beside a list (add, remove, move): no grip, system look, no background.</summary>
    public class ButtonToolStrip : ToolStrip
    {
        public ButtonToolStrip()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            RenderMode = ToolStripRenderMode.System;
            CanOverflow = false;
        }
    }
}
