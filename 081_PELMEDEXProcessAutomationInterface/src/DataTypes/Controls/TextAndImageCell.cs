/*
 * A text cell that draws an image to the left of its text. It uses its own image if set, otherwise
 * the image of its TextAndImageColumn. Painting widens the left padding by the image width so the
 * base text shifts right. It then restores the style and draws the image in the freed space.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.DataTypes.Controls
{
    /// <summary>A grid cell that shows a small image before its text.</summary>
    public class TextAndImageCell : DataGridViewTextBoxCell
    {
        private Image _image;

        public Image Image
        {
            get
            {
                // A cell's own image wins over the column's; in any other column type the cell
                // with no image of its own gets null.
                if (_image != null)
                {
                    return _image;
                }
                TextAndImageColumn column = OwningColumn as TextAndImageColumn;
                return column != null ? column.Image : null;
            }
            set { _image = value; }
        }

        public override object Clone()
        {
            TextAndImageCell clone = (TextAndImageCell)base.Clone();
            // The clone copies the image reference, so a copied cell keeps its own image instead
            // of falling back to the column's.
            clone._image = _image;
            return clone;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            Image image = Image;
            int offset = image != null ? image.Width + 4 : 0;
            Padding padding = cellStyle.Padding;
            // For example, a 16-pixel image with 2-pixel left padding gives 22: 2 plus 16 plus a
            // 4-pixel gap.
            cellStyle.Padding = new Padding(padding.Left + offset, padding.Top, padding.Right, padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // Restored so the added offset does not stay in the style object for later paints.
            cellStyle.Padding = padding;
            if (image != null)
            {
                // Drawn 2 pixels in and centred vertically: a 22-high cell with a 16-high image
                // gives a top offset of 3.
                graphics.DrawImage(image, cellBounds.Left + 2, cellBounds.Top + (cellBounds.Height - image.Height) / 2, image.Width, image.Height);
            }
        }
    }
}
