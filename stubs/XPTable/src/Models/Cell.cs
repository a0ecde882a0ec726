// Stand-in for the XPTable grid control (third-party, not served by any registry): Cell, the text, data and image one row shows in one column.
using System.Drawing;

namespace XPTable.Models
{
    public class Cell
    {
        private string m_Text;
        private object m_Data;
        private Image m_Image;
        private bool m_Enabled = true;

        public Cell(string text) { m_Text = text; }
        public Cell(object data) { m_Data = data; }
        public Cell(string text, object data) { m_Text = text; m_Data = data; }
        public Cell(string text, Image image) { m_Text = text; m_Image = image; }

        /// <summary>The row that holds the cell (set when the row is made).</summary>
        public Row Row { get; internal set; }

        public string Text { get { return m_Text; } set { m_Text = value; Changed(); } }
        public object Data { get { return m_Data; } set { m_Data = value; Changed(); } }
        public Image Image { get { return m_Image; } set { m_Image = value; Changed(); } }
        public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; Changed(); } }

        private void Changed() { if (Row != null) Row.Invalidate(); }
    }
}
