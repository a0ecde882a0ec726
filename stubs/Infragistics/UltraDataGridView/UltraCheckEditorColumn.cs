// Stand-in for the Infragistics controls (Infragistics.Win.UltraDataGridView): a check-box column of a Windows Forms
// DataGridView.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraDataGridView
{
    public class UltraCheckEditorColumn : DataGridViewCheckBoxColumn
    {
        public UltraCheckEditorColumn() { }

        public UltraCheckEditorColumn(IContainer container) : this() { }

        /// <summary>The value a new row's cell starts with.</summary>
        public object DefaultNewRowValue { get; set; }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        /// <summary>Look of checked, hot-tracked and indeterminate boxes (the Windows Forms check box draws its own).</summary>
        public Appearance CheckedAppearance { get; set; }
        public Appearance HotTrackingAppearance { get; set; }
        public Appearance IndeterminateAppearance { get; set; }

        public override object Clone()
        {
            UltraCheckEditorColumn c = (UltraCheckEditorColumn)base.Clone();
            c.DefaultNewRowValue = DefaultNewRowValue;
            c.DisplayStyle = DisplayStyle;
            c.CheckedAppearance = CheckedAppearance;
            c.HotTrackingAppearance = HotTrackingAppearance;
            c.IndeterminateAppearance = IndeterminateAppearance;
            return c;
        }
    }
}
