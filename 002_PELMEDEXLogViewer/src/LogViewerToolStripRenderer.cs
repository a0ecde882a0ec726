using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// The viewer's menu renderer. With FixMenuColorBug set, menu item text is drawn in the
    /// system menu text colour, for themes where highlighted items otherwise become unreadable.
    /// </summary>
    public class LogViewerToolStripRenderer : ToolStripProfessionalRenderer
    {
        public bool FixMenuColorBug;

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (FixMenuColorBug && e.Item is ToolStripMenuItem)
                e.TextColor = e.Item.Selected ? SystemColors.HighlightText : SystemColors.MenuText;
            base.OnRenderItemText(e);
        }
    }
}
