using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Empty desktop page that only carries the page description it was created with.
    /// </summary>
    public class FilteredDirectoryPage : DockPage
    {
        /// <summary>
        /// Required designer variables.
        /// </summary>
        private System.ComponentModel.Container components;

        public FilteredDirectoryPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Stores the description after InitializeComponent so the designer setup runs first.
        /// </summary>
        public FilteredDirectoryPage(PageDescription pd)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            PageDescription = pd;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only release child components on an explicit dispose; on finalization they may
            // already be gone.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FilteredDirectoryPage
            // 
            this.Name = "FilteredDirectoryPage";
            this.ResumeLayout(false);
        }
    }
}
