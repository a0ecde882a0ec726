// Stand-in for the third-party Zalvevik scheduling controls: a column of the list at the left of a schedule (its header and width).
using System.Drawing;

namespace Zalvevik.WinControl
{
    public class zalvevikColumnItem
    {
        private readonly zalvevikColumnFormat m_Format = new zalvevikColumnFormat();

        public zalvevikColumnItem() { Text = string.Empty; Width = 100; }

        public string Text { get; set; }
        public int Width { get; set; }
        public Color BackColor { get; set; }
        public Color BackColorTo { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>Colours of the column's cells (the header uses BackColor/ForeColor).</summary>
        public zalvevikColumnFormat Format { get { return m_Format; } }
    }
}
