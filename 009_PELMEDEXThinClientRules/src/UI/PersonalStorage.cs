/*
 * Shows a modal list of audio file names from personal storage on the server and lets the user add
 * files to it or remove them. The constructor fills the list with clones of the items in a
 * caller's list view, so edits here never change that list; each item keeps its file name in a
 * DualValueWrapper tag. Adding uploads the chosen file through RuleHelpers.UploadAudioFileToServer
 * and only then lists it. Removing uploads an empty file of the same name and drops the item only
 * when that upload succeeds. The Remove button is enabled only while exactly one item is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Rules.Controls;
using PELMEDEX.ThinClient.Rules.DataHelpers;

namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	/// Summary description for PersonalStorage.
	/// </summary>
	public class PersonalStorage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private ResizingSingleColumnListView personalStorageFiles;
		private System.Windows.Forms.ColumnHeader fName;
		private System.Windows.Forms.Button close;
		private System.Windows.Forms.Button Remove;
		private System.Windows.Forms.Button add;
		private System.Windows.Forms.Panel panelButton;
		
		/// <summary>
		/// The lv list is only read; passing null gives an empty list.
		/// </summary>
		public PersonalStorage(ListView lv)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The list view's mirrored layout follows the form's RightToLeft setting.
			personalStorageFiles.RightToLeftLayout = (this.RightToLeft == RightToLeft.Yes);
			Icon = RulesMain.PersonalRulesIcon;

			personalStorageFiles.FixColumnWidth();

			// Clones are added because a ListViewItem can belong to only one ListView at a time,
			// and adding the caller's items themselves would throw.
			if (lv != null)
				foreach(ListViewItem lvi in lv.Items)
					personalStorageFiles.Items.Add((ListViewItem)lvi.Clone());
			UpdateButtons();

			//because of the exception from having no items selected....
			if (personalStorageFiles.Items.Count > 0)
				personalStorageFiles.Items[0].Selected = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonalStorage));
			this.label1 = new System.Windows.Forms.Label();
			this.personalStorageFiles = new PELMEDEX.ThinClient.Rules.Controls.ResizingSingleColumnListView();
			this.fName = new System.Windows.Forms.ColumnHeader();
			this.panelButton = new System.Windows.Forms.Panel();
			this.close = new System.Windows.Forms.Button();
			this.Remove = new System.Windows.Forms.Button();
			this.add = new System.Windows.Forms.Button();
			this.panelButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// personalStorageFiles
			// 
			resources.ApplyResources(this.personalStorageFiles, "personalStorageFiles");
			this.personalStorageFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fName});
			this.personalStorageFiles.FullRowSelect = true;
			this.personalStorageFiles.HideSelection = false;
			this.personalStorageFiles.MultiSelect = false;
			this.personalStorageFiles.Name = "personalStorageFiles";
			this.personalStorageFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.personalStorageFiles.UseCompatibleStateImageBehavior = false;
			this.personalStorageFiles.View = System.Windows.Forms.View.Details;
			this.personalStorageFiles.SelectedIndexChanged += new System.EventHandler(this.personalStorageFiles_SelectedIndexChanged);
			// 
			// fName
			// 
			resources.ApplyResources(this.fName, "fName");
			// 
			// panelButton
			// 
			this.panelButton.Controls.Add(this.close);
			this.panelButton.Controls.Add(this.Remove);
			this.panelButton.Controls.Add(this.add);
			resources.ApplyResources(this.panelButton, "panelButton");
			this.panelButton.Name = "panelButton";
			// 
			// close
			// 
			resources.ApplyResources(this.close, "close");
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.close.Name = "close";
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// Remove
			// 
			resources.ApplyResources(this.Remove, "Remove");
			this.Remove.Name = "Remove";
			this.Remove.Click += new System.EventHandler(this.Remove_Click);
			// 
			// add
			// 
			resources.ApplyResources(this.add, "add");
			this.add.Name = "add";
			this.add.Click += new System.EventHandler(this.add_Click);
			// 
			// PersonalStorage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelButton);
			this.Controls.Add(this.personalStorageFiles);
			this.Controls.Add(this.label1);
			this.Name = "PersonalStorage";
			this.Load += new System.EventHandler(this.PersonalStorage_Load);
			this.panelButton.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void PersonalStorage_Load(object sender, System.EventArgs e)
		{
		}

		private void add_Click(object sender, System.EventArgs e)
		{
			// Only one file can be picked, the filter text comes from the localized
			// SOUND_FILE_FILTER resource, and .wav is appended when the typed name has no
			// extension.
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.AddExtension = true;
			ofd.DefaultExt = ".wav";
			ofd.Multiselect = false;
			ofd.Filter = Localization.LoadString("SOUND_FILE_FILTER");
			ofd.AddExtension = true;


			if (ofd.ShowDialog(this) == DialogResult.OK)
			{
				if (ofd.CheckFileExists)
				{
					bool bFileOk = true;
					FileInfo fi = new FileInfo(ofd.FileName);

					// Names are compared case-sensitively with each item's wrapped value. Because
					// of the short-circuit &&, the question is asked only for matching items; a No
					// on any of them cancels the add, while Yes lets the upload go ahead.
					foreach(ListViewItem lvi in personalStorageFiles.Items)
						if (lvi.Tag is DualValueWrapper)
						{
							DualValueWrapper dvw = (DualValueWrapper)lvi.Tag;
							if ((dvw.Value == fi.Name)
								&&
								(LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("FILE_ALREADY_EXISTS"), fi.Name), Text, MessageBoxButtons.YesNo) != DialogResult.Yes))
							{
								bFileOk = false;
							}
						}
					if (bFileOk)
					{
						try
						{
							string strStatus = null;
							// On a false return strStatus holds the reason, which is shown before
							// returning with the list unchanged.
							if (!RuleHelpers.UploadAudioFileToServer(ofd.FileName, ref strStatus))
							{
								LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("PS_ADD_OPERATION_FAILED"), ofd.FileName, strStatus), Text);
								return;
							}

							// With ascending sorting the new item is placed in name order, not at
							// the end, so it is selected and scrolled into view.
							ListViewItem lvi = personalStorageFiles.Items.Add(fi.Name);
							lvi.Tag = new DualValueWrapper(fi.Name);
							lvi.Selected = true;
							lvi.EnsureVisible();

						} 
						catch (Exception exxx)
						{
							// Any exception from the upload or from the list update is logged and
							// reported here.
							TraceTopics.PersonalRules.exception(exxx, "Unable to copy '{}' to personal storage.", ofd.FileName);
							LocalizedMessageBox.Show(string.Format(Localization.LoadString("UNABLE_TO_COPY_FILE_TO_PERSONAL_STORAGE"), ofd.FileName), Text);
						}
					}
				} // end file existence check
				else
					LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("ERROR_INVALID_FILE_PATH"), ofd.FileName), Text);
			}
		}

		private void close_Click(object sender, System.EventArgs e)
		{
			// The designer gives this button DialogResult.Cancel, but the handler sets OK before
			// closing, so ShowDialog reports OK.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void Remove_Click(object sender, System.EventArgs e)
		{
			// Remove is normally disabled unless exactly one item is selected, so this only guards
			// against a stray click.
			if (personalStorageFiles.SelectedItems.Count != 1)
				// huh?  shouldn't have been able to hit the button
				return;

			if (LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("DELETE_FILE_FROM_PERSONAL_STORAGE"), personalStorageFiles.SelectedItems[0].Text), Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				try
				{
					//we are going to copy an empty
					//file into PS with this name to marker the server for delete.
					//have to make sure the file doesn't already exist, and that it's
					//size == 0 before we delete it.
					int nOldIndex = personalStorageFiles.SelectedItems[0].Index;
					DualValueWrapper dvw = (DualValueWrapper)personalStorageFiles.SelectedItems[0].Tag;
					string tmpPath;
					// The marker file takes the stored name so the upload carries that same name.
					// It is made next to the running assembly unless a file of that name is
					// already there; in that case the temp folder is used so the existing file is
					// not truncated.
					tmpPath = tmpPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), dvw.Value);

					if (File.Exists(tmpPath))
						tmpPath = Path.Combine(Path.GetTempPath(), dvw.Value);

					TraceTopics.PersonalRules.note("Creating zero byte file '{}' to upload to server for delete.", tmpPath);
					// CreateText creates or truncates the file and Close releases the handle, so
					// the file is zero bytes when uploaded.
					File.CreateText(tmpPath).Close();
					string strStatus = null;
					if(RuleHelpers.UploadAudioFileToServer(tmpPath, ref strStatus))
					{
						personalStorageFiles.Items.Remove(personalStorageFiles.SelectedItems[0]);
						
						// The item at the old index gets the selection, or the one before it when
						// the last item was removed. With items at 0..2, removing index 2 leaves a
						// count of 2, so index 1 is selected. Removing index 0 selects the new
						// index 0.
						if (personalStorageFiles.Items.Count > 0)
							if (nOldIndex >= personalStorageFiles.Items.Count)
								personalStorageFiles.Items[nOldIndex-1].Selected = true;
							else
								personalStorageFiles.Items[nOldIndex].Selected = true;
					}
					else
					{
						LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("UNABLE_TO_REMOVE_PS_FILE"), dvw.Value, strStatus), Text);
					}

					//try to clean up the zero byte file.
					if (File.Exists(tmpPath))
					{
						try
						{
							TraceTopics.PersonalRules.note("Cleaning up temporary zero byte file of '{}'", tmpPath);
							File.Delete(tmpPath);
						}
						catch (Exception dude)
						{
							// A failed cleanup is only logged so that it does not hide the outcome
							// of the upload.
							TraceTopics.PersonalRules.exception(dude, "Unable to delete zero byte file at path of '{}'", tmpPath);
						}
					}

				}
				catch (Exception exxx)
				{
					TraceTopics.PersonalRules.exception(exxx, "Unable to delete personal storage file '(0)'", personalStorageFiles.SelectedItems[0].Text);
					LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("UNABLE_TO_DELETE_PERSONAL_STORAGE_FILE"), personalStorageFiles.SelectedItems[0].Text), Text);
				}
			}

		}

		private void UpdateButtons()
		{
			// Called from the constructor and on each selection change.
			Remove.Enabled = (personalStorageFiles.SelectedItems.Count == 1);
		}

		private void personalStorageFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateButtons();
		}
	}
}
