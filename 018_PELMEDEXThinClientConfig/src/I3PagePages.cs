/*
 * Builds a settings page that lists the available desktop layout templates in a drop-down, shows
 * the chosen template's long description, and lets the user reapply that template to the desktop
 * after confirming. The constructor creates the controls and then fills the drop-down from
 * ClientDockAreaTemplate.GetAvailableClientDockAreaTemplates. Selecting the first entry fires the
 * selection handler, which enables the reset button and fills in the description. The reset button
 * applies the selected template and saves the first dock area's settings when Apply reports
 * success. A second button opens a ClientPageDlg, and a check box configured for the local setting
 * SHOW_TAB_WITH_INPUT_ICON sits in its own group.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Settings page for the desktop page layout.
	/// </summary>
	internal class I3PagePages : AWinFormUserSettingControlPage
    {
        private Button resetPageLayout;
        private GroupBox pageLayout;
        private Label resetDescriptionStatic;
        private System.ComponentModel.IContainer components;
		private ComboBox templateShortDescriptions;
		private TextBox templateLongDescription;
		/// <summary>
		/// Holds the templates from the last load. It is only used to fill the drop-down; the
		/// selection is read back from the combo box items themselves.
		/// </summary>
		private ClientDockAreaTemplateArrayList m_layoutTemplates;
		private ClientDockAreaArrayList m_dockAreaTemplates = new ClientDockAreaArrayList();
		private Button addPages;
        private GroupBox groupBox1;
        private Label label1;
        private I3SettingCheckBox showTabWithInputSpecial;
        private GroupBox tabSettings;

		public I3PagePages()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, which creates the combo box and attaches the
			// SelectedIndexChanged handler that this load relies on.
			LoadAvailableTemplates();
		}

		private void LoadAvailableTemplates()
		{
			try
			{
                // Clearing first keeps repeated loads from duplicating entries.
                templateShortDescriptions.Items.Clear();
                m_layoutTemplates = ClientDockAreaTemplate.GetAvailableClientDockAreaTemplates();

				if(m_layoutTemplates != null)
				{
					for (int i = 0; i < m_layoutTemplates.Count; ++i)
					{
						// The template objects themselves are added, so the combo box shows their
						// ToString text. Because Sorted is true, the order shown can differ from
						// m_layoutTemplates, which is why selection is read through SelectedItem
						// and not by index into this list.
						templateShortDescriptions.Items.Add(m_layoutTemplates[i]);
					}

					// With no templates, SelectedIndex stays -1 and the selection handler does not
					// run from here.
					if (templateShortDescriptions.Items.Count > 0)
						templateShortDescriptions.SelectedIndex = 0;
				}
			}
			catch(Exception E)
			{
               // Any failure while fetching or adding templates is traced and swallowed, and the
               // drop-down keeps whatever was added so far.
               TraceTopics.UserSettings.exception(E, "Exception caught in LoadAvailableTemplates");
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows.Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PagePages));
            this.resetPageLayout = new System.Windows.Forms.Button();
            this.pageLayout = new System.Windows.Forms.GroupBox();
            this.templateLongDescription = new System.Windows.Forms.TextBox();
            this.templateShortDescriptions = new System.Windows.Forms.ComboBox();
            this.resetDescriptionStatic = new System.Windows.Forms.Label();
            this.addPages = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.showTabWithInputSpecial = new PELMEDEX.ThinClient.Config.I3SettingCheckBox();
            this.tabSettings = new System.Windows.Forms.GroupBox();
            this.pageLayout.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // resetPageLayout
            // 
            resources.ApplyResources(this.resetPageLayout, "resetPageLayout");
            this.resetPageLayout.Name = "resetPageLayout";
            this.resetPageLayout.Click += new System.EventHandler(this.resetPageLayout_Click);
            // 
            // pageLayout
            // 
            resources.ApplyResources(this.pageLayout, "pageLayout");
            this.pageLayout.Controls.Add(this.templateLongDescription);
            this.pageLayout.Controls.Add(this.templateShortDescriptions);
            this.pageLayout.Controls.Add(this.resetDescriptionStatic);
            this.pageLayout.Controls.Add(this.resetPageLayout);
            this.pageLayout.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.pageLayout.Name = "pageLayout";
            this.pageLayout.TabStop = false;
            // 
            // templateLongDescription
            // 
            resources.ApplyResources(this.templateLongDescription, "templateLongDescription");
            this.templateLongDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.templateLongDescription.Name = "templateLongDescription";
            this.templateLongDescription.ReadOnly = true;
            // 
            // templateShortDescriptions
            // 
            resources.ApplyResources(this.templateShortDescriptions, "templateShortDescriptions");
            this.templateShortDescriptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.templateShortDescriptions.Name = "templateShortDescriptions";
            this.templateShortDescriptions.Sorted = true;
            this.templateShortDescriptions.SelectedIndexChanged += new System.EventHandler(this.templateShortDescriptions_SelectedIndexChanged);
            // 
            // resetDescriptionStatic
            // 
            resources.ApplyResources(this.resetDescriptionStatic, "resetDescriptionStatic");
            this.resetDescriptionStatic.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.resetDescriptionStatic.Name = "resetDescriptionStatic";
            // 
            // addPages
            // 
            resources.ApplyResources(this.addPages, "addPages");
            this.addPages.Name = "addPages";
            this.addPages.Click += new System.EventHandler(this.addPages_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.addPages);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Name = "label1";
            // 
            // showTabWithInputSpecial
            // 
            resources.ApplyResources(this.showTabWithInputSpecial, "showTabWithInputSpecial");
            this.showTabWithInputSpecial.DefaultValue = false;
            this.showTabWithInputSpecial.Name = "showTabWithInputSpecial";
            this.showTabWithInputSpecial.SettingIndex = -1;
            this.showTabWithInputSpecial.SettingName = "SHOW_TAB_WITH_INPUT_ICON";
            this.showTabWithInputSpecial.SettingStringSourceControl = null;
            this.showTabWithInputSpecial.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.LocalSetting;
            this.showTabWithInputSpecial.StringSourceCheckedSettingValue = "";
            this.showTabWithInputSpecial.StringSourceUncheckedSettingValue = "";
            this.showTabWithInputSpecial.TraceSettingValues = true;
            // 
            // tabSettings
            // 
            resources.ApplyResources(this.tabSettings, "tabSettings");
            this.tabSettings.Controls.Add(this.showTabWithInputSpecial);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.TabStop = false;
            // 
            // I3PagePages
            // 
            this.AllowChangeSettingName = "TC Desktop Pages Allow Change";
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pageLayout);
            this.Controls.Add(this.tabSettings);
            this.Name = "I3PagePages";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PagePages_Load);
            this.pageLayout.ResumeLayout(false);
            this.pageLayout.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private void I3PagePages_Load(object sender, EventArgs e)
        {

        }

        private void i3SettingDockPages2_Load(object sender, EventArgs e)
        {

        }

        #region Event Handlers
        /// <summary>
        /// Called when the user presses the Reset page layout button.  This method reloads a desktop template.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resetPageLayout_Click(object sender, EventArgs e)
        {
            try
            {
                ClientDockAreaTemplate template = GetSelectedClientDockAreaTeamplate();

                if (template != null)
                {
					// The confirmation text is a localized format string with the template's short
					// description inserted. Only a Yes answer applies the template.
					if (LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("CONFIRM_LAYOUT_RESET"), template.ShortDescription), SettingsMain.MessageBoxTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Wait cursor while applying the template.
                        using (new PELMEDEX.ThinClient.Common.Hourglass(PELMEDEX.ThinClient.Desktop.PrimeForm.Form))
                        {
                            // Settings are saved only when Apply returns true and at least one
                            // dock area exists. Count is checked first so Item(0) is never read
                            // from an empty list.
                            if (template.Apply() && ClientDockArea.DockAreas.Count > 0)
                                ClientDockArea.DockAreas.Item(0).SaveSettings();
                        }
                    }

                }
                else
                {
					// Shown when nothing is selected, for example when no templates were loaded.
					LocalizedMessageBox.Show(this, Localization.LoadString("PICK_LAYOUT_FIRST"), SettingsMain.MessageBoxTitle);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.UserSettings.exception(ex, "Exception caught in resetPageLayout_Click");
            }
        }

		private ClientDockAreaTemplate GetSelectedClientDockAreaTeamplate()
		{
			// SelectedIndex -1 means no selection. An item that is not a ClientDockAreaTemplate
			// also yields null through the as cast.
			if (templateShortDescriptions.SelectedIndex != -1)
				return templateShortDescriptions.SelectedItem as ClientDockAreaTemplate;
			
			return null;
		}

		private void templateShortDescriptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
                ClientDockAreaTemplate template = GetSelectedClientDockAreaTeamplate();

                // Keeps the reset button disabled whenever there is no template to apply.
                resetPageLayout.Enabled = (template != null);

				if(template != null)
					templateLongDescription.Text = template.LongDescription;
				else
					templateLongDescription.Text = string.Empty;
			}
			catch(Exception e1)
			{
                TraceTopics.UserSettings.exception(e1, "Exception caught in templateShortDescriptions_SelectedIndexChanged");
					
				// Clears the description on failure so text from an earlier selection is not left
				// showing.
				templateLongDescription.Text = string.Empty;
			}
		}
        #endregion

		private void addPages_Click(object sender, EventArgs e)
		{
            try
            {               
                // The dialog gets two null arguments and the main window's page registration
                // manager, and is shown modally with the main window as owner.
                ClientPageDlg dlg = new ClientPageDlg(null, null, SettingsMain.MainWindow.ClientPageRegistrationManager);
                dlg.ShowDialog(SettingsMain.MainWindow);
                // Dispose runs only when ShowDialog returns normally; an exception skips it and
                // goes to the trace below.
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                TraceTopics.UserSettings.exception(ex, "Exception caught in addPages_Click");
            }
		}

    }
}
