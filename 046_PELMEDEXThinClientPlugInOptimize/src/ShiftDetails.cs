using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class ShiftDetails : Form
    {
        private String m_shiftData;

        /// <summary>
        /// Creates an instance of <see cref="ShiftDetails"/>
        /// </summary>
        /// <param name="shiftData">The data to display.</param>
        public ShiftDetails(String shiftData)
        {
            // Kept until Load, because infoTextBox does not exist before InitializeComponent.
            m_shiftData = shiftData;
            InitializeComponent();
        }

        private void ShiftDetails_Load(object sender, EventArgs e)
        {
            // The text goes into a read-only box and is shown as given.
            infoTextBox.Text = m_shiftData;
        }
    }
}
