/*
 * Provides the Perforce tab of the options dialog. LoadConfig copies the perforceConfig section of
 * a Configuration into the tab's controls, and SaveConfig copies the controls back into it.
 * Changing the mode combo box runs on_new_perforce_mode, which shows the group boxes for the
 * chosen mode and moves the legacy search path box up or down to close any gap. It also moves the
 * tier label and text box between the client and web special groups. The designer layout already
 * matches client mode, so m_currentPerforceMode starts at 1 and the handler does nothing when
 * client mode is selected first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public class optionsPerforce : System.Windows.Forms.TabPage, IOptionsPage
    {
        #region comp_init
        private IContainer components;
        private System.Windows.Forms.Label labelPerforceMode;
        private System.Windows.Forms.ComboBox comboPerforceMode;
        private System.Windows.Forms.GroupBox groupBoxSpecial;
        private System.Windows.Forms.Label labelSpecialTiers;
        private System.Windows.Forms.Label labelSpecialPort;
        private System.Windows.Forms.Label labelSpecialClient;
        private System.Windows.Forms.Label labelSpecialUser;
        private System.Windows.Forms.TextBox textSpecialTiers;
        private System.Windows.Forms.TextBox textSpecialPort;
        private System.Windows.Forms.TextBox textSpecialClient;
        private System.Windows.Forms.TextBox textSpecialUser;
        private System.Windows.Forms.GroupBox groupBoxDefault;
        private System.Windows.Forms.Label labelDefaultPort;
        private System.Windows.Forms.Label labelDefaultClient;
        private System.Windows.Forms.Label labelDefaultUser;
        private System.Windows.Forms.TextBox textDefaultClient;
        private System.Windows.Forms.TextBox textDefaultUser;
        private System.Windows.Forms.TextBox textDefaultPort;
        private System.Windows.Forms.GroupBox groupBoxWebSpecial;
        private System.Windows.Forms.Label labelWebSpecialPrefix;
        private System.Windows.Forms.TextBox textWebSpecialPrefix;
        private System.Windows.Forms.GroupBox groupBoxWebDefault;
        private System.Windows.Forms.Label labelWebDefaultPrefix;
        private System.Windows.Forms.TextBox textWebDefaultPrefix;
        private System.Windows.Forms.GroupBox groupBoxLegacyPaths;
        private System.Windows.Forms.Label labelLegacyLabel;
        private System.Windows.Forms.TextBox textLegacySearchPaths;
       
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the client-mode layout: both client group boxes are visible, both web group boxes
        /// are hidden and placed over the same area, and the legacy box sits at Top 310.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPerforceMode = new System.Windows.Forms.Label();
            this.comboPerforceMode = new System.Windows.Forms.ComboBox();
            this.groupBoxSpecial = new System.Windows.Forms.GroupBox();
            this.labelSpecialTiers = new System.Windows.Forms.Label();
            this.textSpecialTiers = new System.Windows.Forms.TextBox();
            this.labelSpecialUser = new System.Windows.Forms.Label();
            this.labelSpecialClient = new System.Windows.Forms.Label();
            this.labelSpecialPort = new System.Windows.Forms.Label();
            this.textSpecialPort = new System.Windows.Forms.TextBox();
            this.textSpecialUser = new System.Windows.Forms.TextBox();
            this.textSpecialClient = new System.Windows.Forms.TextBox();
            this.groupBoxDefault = new System.Windows.Forms.GroupBox();
            this.labelDefaultPort = new System.Windows.Forms.Label();
            this.labelDefaultClient = new System.Windows.Forms.Label();
            this.labelDefaultUser = new System.Windows.Forms.Label();
            this.textDefaultPort = new System.Windows.Forms.TextBox();
            this.textDefaultUser = new System.Windows.Forms.TextBox();
            this.textDefaultClient = new System.Windows.Forms.TextBox();
            this.groupBoxWebSpecial = new System.Windows.Forms.GroupBox();
            this.labelWebSpecialPrefix = new System.Windows.Forms.Label();
            this.textWebSpecialPrefix = new System.Windows.Forms.TextBox();
            this.groupBoxWebDefault = new System.Windows.Forms.GroupBox();
            this.labelWebDefaultPrefix = new System.Windows.Forms.Label();
            this.textWebDefaultPrefix = new System.Windows.Forms.TextBox();
            this.groupBoxLegacyPaths = new System.Windows.Forms.GroupBox();
            this.labelLegacyLabel = new System.Windows.Forms.Label();
            this.textLegacySearchPaths = new System.Windows.Forms.TextBox();
            this.groupBoxSpecial.SuspendLayout();
            this.groupBoxDefault.SuspendLayout();
            this.groupBoxWebSpecial.SuspendLayout();
            this.groupBoxWebDefault.SuspendLayout();
            this.groupBoxLegacyPaths.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelPerforceMode
            // 
            this.labelPerforceMode.AutoSize = true;
            this.labelPerforceMode.Location = new System.Drawing.Point(10, 10);
            this.labelPerforceMode.Name = "labelPerforceMode";
            this.labelPerforceMode.Size = new System.Drawing.Size(316, 13);
            this.labelPerforceMode.Text = "Perforce Mode:";
            // 
            // comboPerforceMode
            // 
            this.comboPerforceMode.Name = "comboPerforceMode";
            this.comboPerforceMode.DropDownHeight = 100;
            this.comboPerforceMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPerforceMode.FormattingEnabled = true;
            this.comboPerforceMode.IntegralHeight = false;
            this.comboPerforceMode.Left = 100;
            this.comboPerforceMode.Top = this.labelPerforceMode.Top - 3;
            this.comboPerforceMode.Name = "comboPerforceMode";
            this.comboPerforceMode.Size = new System.Drawing.Size(156, 21);
            this.comboPerforceMode.Sorted = false;
            this.comboPerforceMode.TabIndex = 0;
            // 
            // groupBoxSpecial
            // 
            this.groupBoxSpecial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSpecial.Controls.Add(this.textSpecialClient);
            this.groupBoxSpecial.Controls.Add(this.textSpecialUser);
            this.groupBoxSpecial.Controls.Add(this.textSpecialPort);
            this.groupBoxSpecial.Controls.Add(this.labelSpecialPort);
            this.groupBoxSpecial.Controls.Add(this.labelSpecialClient);
            this.groupBoxSpecial.Controls.Add(this.labelSpecialUser);
            this.groupBoxSpecial.Controls.Add(this.labelSpecialTiers);
            this.groupBoxSpecial.Controls.Add(this.textSpecialTiers);
            this.groupBoxSpecial.Location = new System.Drawing.Point(10, 37);
            this.groupBoxSpecial.Name = "groupBoxSpecial";
            this.groupBoxSpecial.Size = new System.Drawing.Size(635, 144);
            this.groupBoxSpecial.TabIndex = 1;
            this.groupBoxSpecial.TabStop = false;
            this.groupBoxSpecial.Text = "Special Perforce Server";
            // 
            // labelSpecialTiers
            // 
            this.labelSpecialTiers.AutoSize = true;
            this.labelSpecialTiers.Location = new System.Drawing.Point(6, 22);
            this.labelSpecialTiers.Name = "labelSpecialTiers";
            this.labelSpecialTiers.Size = new System.Drawing.Size(316, 13);
            this.labelSpecialTiers.TabIndex = 2;
            this.labelSpecialTiers.Text = "Semi-colon separated list of \'tiers\' that use these perforce settings:";
            // 
            // textSpecialTiers
            // 
            this.textSpecialTiers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textSpecialTiers.Location = new System.Drawing.Point(328, 19);
            this.textSpecialTiers.Name = "textSpecialTiers";
            this.textSpecialTiers.Size = new System.Drawing.Size(298, 20);
            this.textSpecialTiers.TabIndex = 3;
            // 
            // labelSpecialPort
            // 
            this.labelSpecialPort.AutoSize = true;
            this.labelSpecialPort.Location = new System.Drawing.Point(6, 58);
            this.labelSpecialPort.Name = "labelSpecialPort";
            this.labelSpecialPort.Size = new System.Drawing.Size(56, 13);
            this.labelSpecialPort.TabIndex = 4;
            this.labelSpecialPort.Text = "$P4PORT";
            // 
            // textSpecialPort
            // 
            this.textSpecialPort.Location = new System.Drawing.Point(81, 55);
            this.textSpecialPort.Name = "textSpecialPort";
            this.textSpecialPort.Size = new System.Drawing.Size(189, 20);
            this.textSpecialPort.TabIndex = 5;
            // 
            // labelSpecialUser
            // 
            this.labelSpecialUser.AutoSize = true;
            this.labelSpecialUser.Location = new System.Drawing.Point(6, 84);
            this.labelSpecialUser.Name = "labelSpecialUser";
            this.labelSpecialUser.Size = new System.Drawing.Size(56, 13);
            this.labelSpecialUser.TabIndex = 6;
            this.labelSpecialUser.Text = "$P4USER";
            // 
            // textSpecialUser
            // 
            this.textSpecialUser.Location = new System.Drawing.Point(81, 81);
            this.textSpecialUser.Name = "textSpecialUser";
            this.textSpecialUser.Size = new System.Drawing.Size(189, 20);
            this.textSpecialUser.TabIndex = 7;
            // 
            // labelSpecialClient
            // 
            this.labelSpecialClient.AutoSize = true;
            this.labelSpecialClient.Location = new System.Drawing.Point(6, 110);
            this.labelSpecialClient.Name = "labelSpecialClient";
            this.labelSpecialClient.Size = new System.Drawing.Size(64, 13);
            this.labelSpecialClient.TabIndex = 8;
            this.labelSpecialClient.Text = "$P4CLIENT";
            // 
            // textSpecialClient
            // 
            this.textSpecialClient.Location = new System.Drawing.Point(81, 107);
            this.textSpecialClient.Name = "textSpecialClient";
            this.textSpecialClient.Size = new System.Drawing.Size(189, 20);
            this.textSpecialClient.TabIndex = 9;
            // 
            // groupBoxDefault
            // 
            this.groupBoxDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDefault.Controls.Add(this.textDefaultClient);
            this.groupBoxDefault.Controls.Add(this.textDefaultUser);
            this.groupBoxDefault.Controls.Add(this.textDefaultPort);
            this.groupBoxDefault.Controls.Add(this.labelDefaultPort);
            this.groupBoxDefault.Controls.Add(this.labelDefaultClient);
            this.groupBoxDefault.Controls.Add(this.labelDefaultUser);
            this.groupBoxDefault.Location = new System.Drawing.Point(10, 187);
            this.groupBoxDefault.Name = "groupBoxDefault";
            this.groupBoxDefault.Size = new System.Drawing.Size(635, 117);
            this.groupBoxDefault.TabIndex = 10;
            this.groupBoxDefault.TabStop = false;
            this.groupBoxDefault.Text = "Default Perforce Server";
            // 
            // labelDefaultPort
            // 
            this.labelDefaultPort.AutoSize = true;
            this.labelDefaultPort.Location = new System.Drawing.Point(6, 30);
            this.labelDefaultPort.Name = "labelDefaultPort";
            this.labelDefaultPort.Size = new System.Drawing.Size(56, 13);
            this.labelDefaultPort.TabIndex = 11;
            this.labelDefaultPort.Text = "$P4PORT";
            // 
            // textDefaultPort
            // 
            this.textDefaultPort.Location = new System.Drawing.Point(81, 27);
            this.textDefaultPort.Name = "textDefaultPort";
            this.textDefaultPort.Size = new System.Drawing.Size(189, 20);
            this.textDefaultPort.TabIndex = 12;
            // 
            // labelDefaultUser
            // 
            this.labelDefaultUser.AutoSize = true;
            this.labelDefaultUser.Location = new System.Drawing.Point(6, 56);
            this.labelDefaultUser.Name = "labelDefaultUser";
            this.labelDefaultUser.Size = new System.Drawing.Size(56, 13);
            this.labelDefaultUser.TabIndex = 13;
            this.labelDefaultUser.Text = "$P4USER";
            // 
            // textDefaultUser
            // 
            this.textDefaultUser.Location = new System.Drawing.Point(81, 53);
            this.textDefaultUser.Name = "textDefaultUser";
            this.textDefaultUser.Size = new System.Drawing.Size(189, 20);
            this.textDefaultUser.TabIndex = 14;
            // 
            // labelDefaultClient
            // 
            this.labelDefaultClient.AutoSize = true;
            this.labelDefaultClient.Location = new System.Drawing.Point(6, 82);
            this.labelDefaultClient.Name = "labelDefaultClient";
            this.labelDefaultClient.Size = new System.Drawing.Size(64, 13);
            this.labelDefaultClient.TabIndex = 15;
            this.labelDefaultClient.Text = "$P4CLIENT";
            // 
            // textDefaultClient
            // 
            this.textDefaultClient.Location = new System.Drawing.Point(81, 79);
            this.textDefaultClient.Name = "textDefaultClient";
            this.textDefaultClient.Size = new System.Drawing.Size(189, 20);
            this.textDefaultClient.TabIndex = 16;
            // 
            // groupBoxWebSpecial
            // 
            this.groupBoxWebSpecial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxWebSpecial.Controls.Add(this.labelWebSpecialPrefix);
            this.groupBoxWebSpecial.Controls.Add(this.textWebSpecialPrefix);
            this.groupBoxWebSpecial.Location = new System.Drawing.Point(10, 37);
            this.groupBoxWebSpecial.Name = "groupBoxWebSpecial";
            this.groupBoxWebSpecial.Size = new System.Drawing.Size(635, 85);
            this.groupBoxWebSpecial.TabIndex = 1;
            this.groupBoxWebSpecial.TabStop = false;
            this.groupBoxWebSpecial.Text = "Perforce Special Web Settings";
            this.groupBoxWebSpecial.Visible = false;
            // 
            // labelWebSpecialPrefix
            // 
            this.labelWebSpecialPrefix.AutoSize = true;
            this.labelWebSpecialPrefix.Location = new System.Drawing.Point(6, 58);
            this.labelWebSpecialPrefix.Name = "labelWebSpecialPrefix";
            this.labelWebSpecialPrefix.Size = new System.Drawing.Size(64, 13);
            this.labelWebSpecialPrefix.TabIndex = 4;
            this.labelWebSpecialPrefix.Text = "URL:";
            // 
            // textWebSpecialPrefix
            // 
            this.textWebSpecialPrefix.Location = new System.Drawing.Point(61, 55);
            this.textWebSpecialPrefix.Name = "textDefaultClient";
            this.textWebSpecialPrefix.Size = new System.Drawing.Size(230, 20);
            this.textWebSpecialPrefix.TabIndex = 5;
            // 
            // groupBoxWebDefault
            // 
            this.groupBoxWebDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxWebDefault.Controls.Add(this.labelWebDefaultPrefix);
            this.groupBoxWebDefault.Controls.Add(this.textWebDefaultPrefix);
            this.groupBoxWebDefault.Location = new System.Drawing.Point(10, 135);
            this.groupBoxWebDefault.Name = "groupBoxWebDefault";
            this.groupBoxWebDefault.Size = new System.Drawing.Size(635, 54);
            this.groupBoxWebDefault.TabIndex = 2;
            this.groupBoxWebDefault.TabStop = false;
            this.groupBoxWebDefault.Text = "Perforce Default Web Settings";
            this.groupBoxWebDefault.Visible = false;
            // 
            // labelWebDefaultPrefix
            // 
            this.labelWebDefaultPrefix.AutoSize = true;
            this.labelWebDefaultPrefix.Location = new System.Drawing.Point(6, 22);
            this.labelWebDefaultPrefix.Name = "labelWebDefaultPrefix";
            this.labelWebDefaultPrefix.Size = new System.Drawing.Size(64, 13);
            this.labelWebDefaultPrefix.TabIndex = 4;
            this.labelWebDefaultPrefix.Text = "URL:";
            // 
            // textWebDefaultPrefix
            // 
            this.textWebDefaultPrefix.Location = new System.Drawing.Point(61, 19);
            this.textWebDefaultPrefix.Name = "textWebDefaultPrefix";
            this.textWebDefaultPrefix.Size = new System.Drawing.Size(230, 20);
            this.textWebDefaultPrefix.TabIndex = 5;
            // 
            // groupBoxLegacyPaths
            // 
            this.groupBoxLegacyPaths.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxLegacyPaths.Controls.Add(this.labelLegacyLabel);
            this.groupBoxLegacyPaths.Controls.Add(this.textLegacySearchPaths);
            this.groupBoxLegacyPaths.Location = new System.Drawing.Point(10, 310);
            this.groupBoxLegacyPaths.Name = "groupBoxLegacyPaths";
            this.groupBoxLegacyPaths.Size = new System.Drawing.Size(635, 65);
            this.groupBoxLegacyPaths.TabIndex = 17;
            this.groupBoxLegacyPaths.TabStop = false;
            this.groupBoxLegacyPaths.Text = "Legacy Search Drives";
            // 
            // labelLegacyLabel
            // 
            this.labelLegacyLabel.AutoSize = true;
            this.labelLegacyLabel.Location = new System.Drawing.Point(6, 22);
            this.labelLegacyLabel.Name = "labelLegacyLabel";
            this.labelLegacyLabel.Size = new System.Drawing.Size(316, 13);
            this.labelLegacyLabel.TabIndex = 18;
            this.labelLegacyLabel.Text = "Semi-colon list of search paths (typically only search drives are necessary):";
            // 
            // textLegacySearchPaths
            // 
            this.textLegacySearchPaths.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textLegacySearchPaths.Location = new System.Drawing.Point(8, 39);
            this.textLegacySearchPaths.Name = "textLegacySearchPaths";
            this.textLegacySearchPaths.Size = new System.Drawing.Size(619, 20);
            this.textLegacySearchPaths.TabIndex = 19;
            // 
            // optionsPerforce
            // 
            this.ClientSize = new System.Drawing.Size(706, 469);
            this.Controls.Add(this.labelPerforceMode);
            this.Controls.Add(this.comboPerforceMode);
            this.Controls.Add(this.groupBoxSpecial);
            this.Controls.Add(this.groupBoxDefault);
            this.Controls.Add(this.groupBoxWebSpecial);
            this.Controls.Add(this.groupBoxWebDefault);
            this.Controls.Add(this.groupBoxLegacyPaths);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "optionsPerforce";
            this.Text = "Perforce";
            this.groupBoxSpecial.ResumeLayout(false);
            this.groupBoxSpecial.PerformLayout();
            this.groupBoxDefault.ResumeLayout(false);
            this.groupBoxDefault.PerformLayout();
            this.groupBoxWebSpecial.ResumeLayout(false);
            this.groupBoxWebSpecial.PerformLayout();
            this.groupBoxWebDefault.ResumeLayout(false);
            this.groupBoxWebDefault.PerformLayout();
            this.groupBoxLegacyPaths.ResumeLayout(false);
            this.groupBoxLegacyPaths.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
        /// <summary>
        /// Index of the mode whose layout is on screen. It starts at 1 because InitializeComponent
        /// lays out client mode, so selecting index 1 first needs no change.
        /// </summary>
        private int m_currentPerforceMode = 1;

        public optionsPerforce()
        {
            InitializeComponent();
            m_currentPerforceMode = 1;
            // The item order fixes what each index means in LoadConfig, SaveConfig and the
            // handler: 0 is Disabled, 1 is Perforce Client, 2 is Perforce Web.
            comboPerforceMode.Items.Clear();
            comboPerforceMode.Items.Add("Disabled");
            comboPerforceMode.Items.Add("Perforce Client");
            comboPerforceMode.Items.Add("Perforce Web");
            comboPerforceMode.SelectedIndexChanged += new EventHandler(on_new_perforce_mode);
        }

        #region IOptionsPage Members

        /// <summary>
        /// Setting SelectedIndex raises on_new_perforce_mode, so the layout follows the loaded
        /// mode. If both UsePerforce and UsePerforceWeb are set, client mode wins.
        /// </summary>
        public void LoadConfig(Configuration cfg)
        {
            if (cfg.perforceConfig.UsePerforce)
            {
                comboPerforceMode.SelectedIndex = 1;
            }
            else if (cfg.perforceConfig.UsePerforceWeb)
            {
                comboPerforceMode.SelectedIndex = 2;
            }
            else
            {
                comboPerforceMode.SelectedIndex = 0;
            }

            textDefaultPort.Text = cfg.perforceConfig.default_P4PORT;
            textDefaultUser.Text = cfg.perforceConfig.default_P4USER;
            textDefaultClient.Text = cfg.perforceConfig.default_P4CLIENT;
            textWebDefaultPrefix.Text = cfg.perforceConfig.default_WEB;
            textSpecialPort.Text = cfg.perforceConfig.special_P4PORT;
            textSpecialUser.Text = cfg.perforceConfig.special_P4USER;
            textSpecialClient.Text = cfg.perforceConfig.special_P4CLIENT;
            textSpecialTiers.Text = cfg.perforceConfig.special_TIERS;
            textWebSpecialPrefix.Text = cfg.perforceConfig.special_WEB;
            System.Text.StringBuilder pathText = new StringBuilder();
            // Joins the paths with "; ", so the entries C: and D: show as "C:; D:". SaveConfig
            // splits and trims that text back into the same two entries.
            foreach (String path in cfg.perforceConfig.legacySearchPaths)
            {
                if (pathText.Length > 0) pathText.Append("; ");
                pathText.Append(path);
            } // end foreach path in path list

            textLegacySearchPaths.Text = pathText.ToString();
        }

        public void SaveConfig(Configuration cfg)
        {
            // Any index other than 1 or 2, including -1 when nothing is selected, clears both
            // flags.
            if (comboPerforceMode.SelectedIndex == 2)
            {
                cfg.perforceConfig.UsePerforce = false;
                cfg.perforceConfig.UsePerforceWeb = true;
            }
            else if (comboPerforceMode.SelectedIndex == 1)
            {
                cfg.perforceConfig.UsePerforce = true;
                cfg.perforceConfig.UsePerforceWeb = false;
            }
            else
            {
                cfg.perforceConfig.UsePerforce = false;
                cfg.perforceConfig.UsePerforceWeb = false;
            }

            cfg.perforceConfig.default_P4PORT = textDefaultPort.Text;
            cfg.perforceConfig.default_P4USER = textDefaultUser.Text;
            cfg.perforceConfig.default_P4CLIENT = textDefaultClient.Text;
            cfg.perforceConfig.default_WEB = textWebDefaultPrefix.Text;
            cfg.perforceConfig.special_P4PORT = textSpecialPort.Text;
            cfg.perforceConfig.special_P4USER = textSpecialUser.Text;
            cfg.perforceConfig.special_P4CLIENT = textSpecialClient.Text;
            cfg.perforceConfig.special_TIERS = textSpecialTiers.Text;
            cfg.perforceConfig.special_WEB = textWebSpecialPrefix.Text;
            // The list is rebuilt from the text box alone, so any path deleted from the text is
            // also dropped from the config.
            cfg.perforceConfig.legacySearchPaths.Clear();
            // Empty pieces from doubled or trailing semicolons are skipped; for example, "C:;;D:;"
            // yields only C: and D:.
            String[] splitPaths = textLegacySearchPaths.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String path in splitPaths)
            {
                cfg.perforceConfig.legacySearchPaths.Add(path.Trim());
            }
        }

        #endregion

        private void on_new_perforce_mode(object sender, EventArgs e)
        {
            int newIndex = comboPerforceMode.SelectedIndex;
            // Returning on an unchanged index avoids redoing the layout and moving the tier
            // controls again.
            if (newIndex == m_currentPerforceMode) return; // no change
            m_currentPerforceMode = newIndex;
            switch (m_currentPerforceMode)
            {
                
                case 0: // none
                    groupBoxSpecial.Visible = false; // hide the extra stuff
                    groupBoxDefault.Visible = false;
                    groupBoxWebSpecial.Visible = false;
                    groupBoxWebDefault.Visible = false;
                    // 37 is the Top of the special group boxes, so the legacy box moves up to the
                    // first slot under the mode combo box.
                    groupBoxLegacyPaths.Top = 37; // plug the legacy stuff up
                    break;
                case 1: // client mode
                    groupBoxSpecial.Visible = true; // show the extra stuff
                    groupBoxDefault.Visible = true;
                    groupBoxWebSpecial.Visible = false;
                    groupBoxWebDefault.Visible = false;
                    // 310 places the box just below the default client group, which ends at 187 +
                    // 117 = 304.
                    groupBoxLegacyPaths.Top = 310; // set the legacy stuff lower
                    // restore the test tier field
                    groupBoxWebSpecial.Controls.Remove(labelSpecialTiers);
                    groupBoxWebSpecial.Controls.Remove(textSpecialTiers);
                    groupBoxSpecial.Controls.Add(labelSpecialTiers);
                    groupBoxSpecial.Controls.Add(textSpecialTiers);
                    break;
                case 2: // perforce web mode
                    groupBoxSpecial.Visible = false; // hide the extra stuff
                    groupBoxDefault.Visible = false;
                    groupBoxWebSpecial.Visible = true;
                    groupBoxWebDefault.Visible = true;
                    // 199 is 10 pixels below the default web group, which ends at 135 + 54 = 189.
                    groupBoxLegacyPaths.Top = 199;
                    // Moves the tier label and text box into the web special group at the same
                    // coordinates, so the tier list can still be edited in web mode; case 1 moves
                    // them back.
                    groupBoxSpecial.Controls.Remove(labelSpecialTiers);
	                    groupBoxSpecial.Controls.Remove(textSpecialTiers);
                    groupBoxWebSpecial.Controls.Add(labelSpecialTiers);
	                    groupBoxWebSpecial.Controls.Add(textSpecialTiers);
                    break;
            }
        }
    }
}
