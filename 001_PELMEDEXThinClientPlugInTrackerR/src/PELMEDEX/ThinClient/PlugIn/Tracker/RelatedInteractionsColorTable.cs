/*
 * Toolstrip color table that returns the same light gray for the toolstrip border and for all
 * three overflow-button gradient stops. The border and the overflow button therefore render as one
 * flat color. All other colors come from ProfessionalColorTable.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class RelatedInteractionsColorTable : ProfessionalColorTable
    {
        Color borderColor = Color.LightGray;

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
