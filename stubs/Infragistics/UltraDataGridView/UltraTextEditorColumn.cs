// Stand-in for the Infragistics controls (Infragistics.Win.UltraDataGridView): a text column of a Windows Forms
// DataGridView; its cell appearance is applied to the column's cell style.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraDataGridView
{
    public class UltraTextEditorColumn : DataGridViewTextBoxColumn
    {
        private Appearance m_CellAppearance;

        public UltraTextEditorColumn() { }

        public UltraTextEditorColumn(IContainer container) : this() { }

        /// <summary>The value a new row's cell starts with.</summary>
        public object DefaultNewRowValue { get; set; }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        /// <summary>Colours of the column's cells (those set win over the default cell style).</summary>
        public Appearance CellAppearance
        {
            get { return m_CellAppearance; }
            set
            {
                m_CellAppearance = value;
                if (value == null) return;
                if (!value.BackColor.IsEmpty) DefaultCellStyle.BackColor = value.BackColor;
                if (!value.ForeColor.IsEmpty) DefaultCellStyle.ForeColor = value.ForeColor;
            }
        }

        public override object Clone()
        {
            UltraTextEditorColumn c = (UltraTextEditorColumn)base.Clone();
            c.DefaultNewRowValue = DefaultNewRowValue;
            c.DisplayStyle = DisplayStyle;
            c.m_CellAppearance = m_CellAppearance;
            return c;
        }
    }
}
