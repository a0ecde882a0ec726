using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.DataTypes.Controls
{
    /// <summary>A grid column of TextAndImageCell cells; Image is the image of cells that have none of their own.</summary>
    public class TextAndImageColumn : DataGridViewTextBoxColumn
    {
        public TextAndImageColumn()
        {
            CellTemplate = new TextAndImageCell();
        }

        public Image Image { get; set; }

        public override object Clone()
        {
            TextAndImageColumn clone = (TextAndImageColumn)base.Clone();
            clone.Image = Image;
            return clone;
        }
    }
}
