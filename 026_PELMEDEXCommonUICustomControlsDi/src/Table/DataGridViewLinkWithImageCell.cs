/*
 * Link cell that takes either a plain value or a TextWithImageCellData. GetFormattedValue hands
 * only the text to the base link formatting, and Paint widens the left padding by the image width
 * so the base draws the link clear of the image, then draws the image in that gap.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.Table
{
    /// <summary>A link cell whose value is a TextWithImageCellData: the image is drawn at the left, the link text after it.</summary>
    public class DataGridViewLinkWithImageCell : DataGridViewLinkCell
    {
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            TextWithImageCellData data = value as TextWithImageCellData;
            // Any other value, null included, is formatted unchanged by the base cell.
            return base.GetFormattedValue(data != null ? data.Text : value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            TextWithImageCellData data = value as TextWithImageCellData;
            Image image = data == null ? null : data.Image;
            if (image != null)
            {
                // The style is copied before Padding changes so the style object passed in is left
                // unaltered.
                cellStyle = new DataGridViewCellStyle(cellStyle);
                // Example: left padding 3 and a 16-pixel image give 3 + 16 + 2 = 21 pixels before
                // the text.
                cellStyle.Padding = new Padding(cellStyle.Padding.Left + image.Width + 2, cellStyle.Padding.Top, cellStyle.Padding.Right, cellStyle.Padding.Bottom);
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // Drawn after base.Paint so the background does not cover it, and only when the
            // content foreground is being painted; it sits 2 pixels in and is centred vertically.
            if (image != null && (paintParts & DataGridViewPaintParts.ContentForeground) != 0)
                graphics.DrawImage(image, cellBounds.Left + 2, cellBounds.Top + (cellBounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }
}
