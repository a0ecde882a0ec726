using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.Table
{
    /// <summary>A link column whose cells show an image before the link text (DataGridViewLinkWithImageCell).</summary>
    public class DataGridViewLinkWithImageColumn : DataGridViewLinkColumn
    {
        public DataGridViewLinkWithImageColumn()
        {
            CellTemplate = new DataGridViewLinkWithImageCell();
        }
    }
}
