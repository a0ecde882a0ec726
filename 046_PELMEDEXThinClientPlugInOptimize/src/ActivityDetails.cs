using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// class ActivityDetails.
    /// 
    /// Displays the Description and BarColor for a personal activity
    /// </summary>
    /// 
    public partial class ActivityDetails : Form
    {
        public ActivityDetails()
        {
            InitializeComponent();

            // Selected after InitializeComponent so that the button exists and holds focus.
            // Together with AcceptButton, Enter closes the dialog.
            okButton.Select();
        }



        // NOTE: would be better not to expose the underlying textbox property
        // but we have only one call for this and insulating it any further
        // would provide a lot of overhead.
        public string ActivityType
        {
            get
            {
                return activityTypeTextBox.Text;
            }
            set
            {
                activityTypeTextBox.Text = value;
            }
        }
        public string StartTime
        {
            get
            {
                return startTimeTextBox.Text;
            }
            set
            {
                startTimeTextBox.Text = value;
            }
        }
        public string EndTime
        {
            get
            {
                return endTimeTextBox.Text;
            }
            set
            {
                endTimeTextBox.Text = value;
            }
        }

        public System.Drawing.Color BarColor
        {
            get
            {
                return barColorTextBox.BackColor;
            }
            set
            {
                // A read-only TextBox is used only as a color swatch. Setting BackColor explicitly
                // overrides its read-only gray. A color that is not opaque throws
                // ArgumentException.
                barColorTextBox.BackColor = value;
            }
        }

        public string Description
        {
            get
            {
                return descriptionTextBox.Text;
            }
            set
            {
                descriptionTextBox.Text = value;
            }
        }


        private void okButton_Click(object sender, EventArgs e)
        {
            // okButton has no DialogResult, so closing a modal dialog here yields
            // DialogResult.Cancel.
            Close();
        }
    }
}
