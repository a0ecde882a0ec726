/*
 * Supplies the contact resolution strip's colors: the border and all three overflow-button
 * gradient stops return one light gray, so the overflow button paints flat in the border color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
    public class ContactResolutionColorTable : ProfessionalColorTable
    {
        Color borderColor = Color.LightGray;
        public override Color ToolStripBorder
        {
            get
            {
                return borderColor;
            }
        }

        public override Color OverflowButtonGradientBegin { get { return borderColor; } }
        public override Color OverflowButtonGradientEnd { get { return borderColor; } }
        public override Color OverflowButtonGradientMiddle { get { return borderColor; } }
    }

}
