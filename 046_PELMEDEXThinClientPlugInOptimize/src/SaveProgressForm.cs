/*
 * Progress window whose close button is disabled through the window class style. On load, it
 * advances its bar up to the value given in StepValue.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    partial class SaveProgressForm : Form
    {
        private const int CP_NOCLOSE_BUTTON = 0x200;

        private int m_FinalValue;

        public SaveProgressForm()
        {
            InitializeComponent();
        }

        public int StepValue
        {
            get { return m_FinalValue; }
            set { m_FinalValue = value; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CP_NOCLOSE_BUTTON;

                return cp;
            }
        }

        private void SaveProgressForm_Load(object sender, EventArgs e)
        {
            this.SetProgress();
        }

        /// <summary>
        /// Calls PerformStep, which adds the bar's Step, until Value reaches StepValue. A target at
        /// or below the current value leaves the bar unchanged.
        /// </summary>
        public void SetProgress()
        {
            while (saveProgressBar.Value < m_FinalValue)
            {
                saveProgressBar.PerformStep();
            }            
        }
    }  
}
