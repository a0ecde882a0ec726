// Stand-in for the Infragistics controls (Infragistics.Win.Printing): a form that previews a print document's pages
// (whole page or page width, as the preview settings say) and prints them.
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.Printing
{
    public class UltraPrintPreviewDialog : Form
    {
        private readonly PrintPreviewControl m_Preview = new PrintPreviewControl();
        private readonly PreviewSettings m_Settings = new PreviewSettings();
        private readonly ToolbarsManager m_Toolbars = new ToolbarsManager();

        public UltraPrintPreviewDialog()
        {
            Text = Resources.Customizer.GetCustomizedString("PrintPreview_DialogCaption", "Print Preview");
            Width = 700;
            Height = 800;
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(new ToolStripButton(Resources.Customizer.GetCustomizedString("PrintPreview_Tool_Print", "Print"), null, delegate { if (Document != null) Document.Print(); }));
            bar.Items.Add(new ToolStripButton(Resources.Customizer.GetCustomizedString("PrintPreview_Tool_ClosePreview", "Close"), null, delegate { Close(); }));
            m_Preview.Dock = DockStyle.Fill;
            Controls.Add(m_Preview);
            Controls.Add(bar);
        }

        public PrintDocument Document
        {
            get { return m_Preview.Document; }
            set { m_Preview.Document = value; }
        }

        public PreviewSettings PreviewSettings { get { return m_Settings; } }
        /// <summary>
        /// This is only stored. The stub draws no thumbnail pane, unlike the Infragistics dialog,
        /// which shows page thumbnails with a view box.
        /// </summary>
        public ViewBoxDisplayStyle ThumbnailViewBoxDisplayStyle { get; set; }
        /// <summary>
        /// This is a fresh manager that is not tied to the form's ToolStrip, so changing it leaves
        /// the dialog's tools as they are, unlike Infragistics, where it holds the dialog's
        /// toolbars.
        /// </summary>
        public ToolbarsManager ToolbarsManager { get { return m_Toolbars; } }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_Preview.AutoZoom = m_Settings.ZoomMode == ZoomMode.WholePage || m_Settings.ZoomMode == ZoomMode.Standard;
            m_Preview.InvalidatePreview();
        }
    }
}
