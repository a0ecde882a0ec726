// Stand-in for the XPTable grid control (third-party, not served by any registry): ButtonColumn, a column whose cells are push buttons labelled with the cell's text; a click on an enabled one
// raises the table's CellButtonClicked.
using System.Drawing;
using System.Windows.Forms;

namespace XPTable.Models
{
    public class ButtonColumn : Column
    {
        public ButtonColumn() { Alignment = ColumnAlignment.Center; }

        internal override void Paint(Graphics g, Rectangle r, Cell cell, Font font, Color fore)
        {
            Rectangle b = Rectangle.Inflate(r, -2, -2);
            ButtonRenderer.DrawButton(g, b, cell.Enabled ? System.Windows.Forms.VisualStyles.PushButtonState.Normal : System.Windows.Forms.VisualStyles.PushButtonState.Disabled);
            DrawText(g, b, cell.Text ?? string.Empty, font, cell.Enabled ? SystemColors.ControlText : SystemColors.GrayText);
        }
    }
}
