using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.WizardTemplate
{
    /// <summary>A first or last wizard page: a picture down the left side, the page's controls to its right.</summary>
    public class ExternalWizardPage : WizardPage
    {
        protected PictureBox Sidebar;

        public ExternalWizardPage()
        {
            BackColor = SystemColors.Window;
            Sidebar = new PictureBox();
            Sidebar.Name = "Sidebar";
            Sidebar.Dock = DockStyle.Left;
            Sidebar.Width = 164;
            Sidebar.BackColor = SystemColors.ActiveCaption;
            Sidebar.SizeMode = PictureBoxSizeMode.StretchImage;
            Controls.Add(Sidebar);
        }
    }
}
