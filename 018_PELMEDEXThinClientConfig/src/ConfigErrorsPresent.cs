/*
 * Shows a warning dialog about one settings page, and lets the user either jump to that page or
 * dismiss the dialog. The constructor inserts the page's label into two label texts loaded from
 * resources. Yes selects the page in the main window, makes its setting control flash its errors,
 * and closes the dialog. No only closes it. Because AcceptButton is the No button, pressing Enter
 * dismisses the dialog without navigating.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;

namespace PELMEDEX.ThinClient.Config
{
    public class ConfigErrorsPresent : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button noButton;
        private System.Windows.Forms.Button yesButton;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panelErrPage;
        private System.Windows.Forms.Panel panelQuickOverview;
        private System.Windows.Forms.Panel panelYesNo;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label errPageLabel;
        private System.Windows.Forms.Label likeToShow;
        private System.Windows.Forms.Label label7;

        /// <summary>
        /// Page named in the message text and selected when the user answers Yes.
        /// </summary>
        private CWinFormUserSettingControlPageInfo m_errPage;

        public ConfigErrorsPresent(CWinFormUserSettingControlPageInfo ErrPage)
        {
            InitializeComponent();

            m_errPage = ErrPage;

            try
            {
                // The texts loaded by InitializeComponent serve as format strings, so
                // InitializeComponent must run first. A bad format string or a null page throws
                // into the catch, which leaves the resource text unchanged.
                errPageLabel.Text = string.Format(errPageLabel.Text, m_errPage.PageLabel);
                likeToShow.Text = string.Format(likeToShow.Text, m_errPage.PageLabel);
            }
            catch (Exception exc)
            {
                TraceTopics.UserSettings.exception(exc, "Exception caught in ConfigErrorsPresent ctor");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigErrorsPresent));
            this.panelErrPage = new System.Windows.Forms.Panel();
            this.errPageLabel = new System.Windows.Forms.Label();
            this.panelQuickOverview = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panelYesNo = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.likeToShow = new System.Windows.Forms.Label();
            this.noButton = new System.Windows.Forms.Button();
            this.yesButton = new System.Windows.Forms.Button();
            this.panelErrPage.SuspendLayout();
            this.panelQuickOverview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelYesNo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelErrPage
            // 
            this.panelErrPage.Controls.Add(this.errPageLabel);
            resources.ApplyResources(this.panelErrPage, "panelErrPage");
            this.panelErrPage.Name = "panelErrPage";
            // 
            // errPageLabel
            // 
            resources.ApplyResources(this.errPageLabel, "errPageLabel");
            this.errPageLabel.Name = "errPageLabel";
            // 
            // panelQuickOverview
            // 
            this.panelQuickOverview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelQuickOverview.Controls.Add(this.label9);
            this.panelQuickOverview.Controls.Add(this.label8);
            this.panelQuickOverview.Controls.Add(this.pictureBox1);
            this.panelQuickOverview.Controls.Add(this.label3);
            this.panelQuickOverview.Controls.Add(this.label5);
            this.panelQuickOverview.Controls.Add(this.pictureBox2);
            this.panelQuickOverview.Controls.Add(this.label4);
            resources.ApplyResources(this.panelQuickOverview, "panelQuickOverview");
            this.panelQuickOverview.Name = "panelQuickOverview";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panelYesNo
            // 
            this.panelYesNo.Controls.Add(this.label7);
            this.panelYesNo.Controls.Add(this.likeToShow);
            this.panelYesNo.Controls.Add(this.noButton);
            this.panelYesNo.Controls.Add(this.yesButton);
            resources.ApplyResources(this.panelYesNo, "panelYesNo");
            this.panelYesNo.Name = "panelYesNo";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // likeToShow
            // 
            resources.ApplyResources(this.likeToShow, "likeToShow");
            this.likeToShow.Name = "likeToShow";
            // 
            // noButton
            // 
            this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.noButton, "noButton");
            this.noButton.Name = "noButton";
            this.noButton.Click += new System.EventHandler(this.noButton_Click);
            // 
            // yesButton
            // 
            this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.yesButton, "yesButton");
            this.yesButton.Name = "yesButton";
            this.yesButton.Click += new System.EventHandler(this.yesButton_Click);
            // 
            // ConfigErrorsPresent
            // 
            this.AcceptButton = this.noButton;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panelYesNo);
            this.Controls.Add(this.panelQuickOverview);
            this.Controls.Add(this.panelErrPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigErrorsPresent";
            this.panelErrPage.ResumeLayout(false);
            this.panelQuickOverview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelYesNo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Selects the page before asking its control to flash, so the flashing happens on the page
        /// now chosen. The button's DialogResult is Yes, and that is what the caller of the dialog
        /// sees.
        /// </summary>
        private void yesButton_Click(object sender, EventArgs e)
        {
            SettingsMain.MainWindow.SelectPageFromUserSettingControl(m_errPage);
            m_errPage.SettingControl.FlashErrors();
            Close();
        }

        /// <summary>
        /// Only closes the dialog, with DialogResult No. Enter also lands here, because this button
        /// is the AcceptButton.
        /// </summary>
        private void noButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
