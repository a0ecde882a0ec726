/*
 * Lets the user check audio file names from personal storage as the values of a rule parameter.
 * Initialize must run before Show. It keeps the cloned Parameter, reads whether several values are
 * allowed, and fills the list from the server, checking names already among the parameter's
 * values. Pressing OK replaces the parameter's value list with one ParameterValue per checked
 * item; Cancel leaves it untouched. The manage button opens PersonalStorage on copies of the
 * current items, then reloads from the server. When only one value is allowed, checking an item
 * unchecks all others.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Rules.Controls;
using PELMEDEX.ThinClient.Rules.DataHelpers;

namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	/// Summary description for PickPersonalStorageWavFile.
	/// </summary>
	internal class PickPersonalStorageWavFile : System.Windows.Forms.Form, PELMEDEX.ThinClient.Rules.UI.Interfaces.IRulePartEditControl
	{
		private System.Windows.Forms.Label availableAudioFilesStatic;
		private ResizingSingleColumnListView availableAudioFiles;
		/// <summary>
		/// Holds the clone passed to Initialize and stays null until then; ok_Click writes the
		/// checked values into it.
		/// </summary>
		protected Parameter m_parameter;
		/// <summary>
		/// Stays true until Initialize copies the parameter definition's setting.
		/// </summary>
		private bool m_bAllowMultipleValues = true;
		private System.Windows.Forms.ColumnHeader fName;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel panelButton;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Button managePersonalStorage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public PickPersonalStorageWavFile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			availableAudioFiles.RightToLeftLayout = (this.RightToLeft == RightToLeft.Yes);
			availableAudioFiles.FixColumnWidth();

			// ItemCheck is wired here rather than in the designer code; its handler enforces the
			// single-value rule.
			availableAudioFiles.ItemCheck += new ItemCheckEventHandler(availableAudioFiles_ItemCheck);
			toolTip1.SetToolTip(managePersonalStorage, Localization.LoadString("MANAGE_PERSONAL_STORAGE"));
			Icon = RulesMain.PersonalRulesIcon;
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickPersonalStorageWavFile));
			this.availableAudioFilesStatic = new System.Windows.Forms.Label();
			this.availableAudioFiles = new PELMEDEX.ThinClient.Rules.Controls.ResizingSingleColumnListView();
			this.fName = new System.Windows.Forms.ColumnHeader();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelButton = new System.Windows.Forms.Panel();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.managePersonalStorage = new System.Windows.Forms.Button();
			this.panelButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// availableAudioFilesStatic
			// 
			resources.ApplyResources(this.availableAudioFilesStatic, "availableAudioFilesStatic");
			this.availableAudioFilesStatic.Name = "availableAudioFilesStatic";
			// 
			// availableAudioFiles
			// 
			resources.ApplyResources(this.availableAudioFiles, "availableAudioFiles");
			this.availableAudioFiles.CheckBoxes = true;
			this.availableAudioFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fName});
			this.availableAudioFiles.FullRowSelect = true;
			this.availableAudioFiles.MultiSelect = false;
			this.availableAudioFiles.Name = "availableAudioFiles";
			this.availableAudioFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.availableAudioFiles.UseCompatibleStateImageBehavior = false;
			this.availableAudioFiles.View = System.Windows.Forms.View.Details;
			this.availableAudioFiles.SelectedIndexChanged += new System.EventHandler(this.availableAudioFiles_SelectedIndexChanged);
			// 
			// fName
			// 
			resources.ApplyResources(this.fName, "fName");
			// 
			// panelButton
			// 
			this.panelButton.Controls.Add(this.ok);
			this.panelButton.Controls.Add(this.cancel);
			this.panelButton.Controls.Add(this.managePersonalStorage);
			resources.ApplyResources(this.panelButton, "panelButton");
			this.panelButton.Name = "panelButton";
			// 
			// ok
			// 
			resources.ApplyResources(this.ok, "ok");
			this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ok.Name = "ok";
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// cancel
			// 
			resources.ApplyResources(this.cancel, "cancel");
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Name = "cancel";
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// managePersonalStorage
			// 
			resources.ApplyResources(this.managePersonalStorage, "managePersonalStorage");
			this.managePersonalStorage.Name = "managePersonalStorage";
			this.managePersonalStorage.Click += new System.EventHandler(this.managePersonalStorage_Click);
			// 
			// PickPersonalStorageWavFile
			// 
			this.AcceptButton = this.ok;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancel;
			this.Controls.Add(this.panelButton);
			this.Controls.Add(this.availableAudioFiles);
			this.Controls.Add(this.availableAudioFilesStatic);
			this.Name = "PickPersonalStorageWavFile";
			this.Load += new System.EventHandler(this.PickPersonalStorageWavFile_Load_1);
			this.panelButton.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads the .wav files from a PersonalStorage folder beside the executable and checks
		/// those whose name equals one of the parameter's values.
		/// </summary>
		public static void LoadAudioFilesFromPersonalStorage(ListView lv, Parameter ParameterWithFiles)
		{
			// load the file prompts from personal storage.
			try
			{
				string PersonalStoragePath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\PersonalStorage";
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(PersonalStoragePath);
				FileInfo[] fia = di.GetFiles("*.wav");
				// The clear comes after GetFiles, so a missing folder throws first and leaves the
				// old items in place; any failure is only logged.
				lv.Items.Clear();
				for (int i = 0; i < fia.Length; ++i)
				{
					ListViewItem lvi = lv.Items.Add(fia[i].Name);
					lvi.Tag = new DualValueWrapper(fia[i].Name);
					if (ParameterWithFiles != null)
						foreach (ParameterValue pv in ParameterWithFiles.AllParameterValues)
						{
							if (pv.Value == fia[i].Name)
							{
								lvi.Checked = true;
								break;
							}
						}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.PersonalRules.exception(ex, "Exception encountered while loading files to listview.");
			}
		}

		/// <summary>
		/// Fills the list from the server's personal storage and returns the download result.
		/// </summary>
		public static bool LoadAudioFilesFromServerPersonalStorage(ListView lv, Parameter ParameterWithFiles)
		{
			// The list is cleared before the download, so after a failure it is empty and a
			// message names the reason.
			lv.Items.Clear();
			System.Collections.ArrayList flist = null;
			string errString = "";
			bool bResult = RuleHelpers.DownloadDirectoryContentsFromServer("PersonalStorage\\", "\\.wav$", ref flist, ref errString);
			if (bResult)
			{
				// A successful call with a null list simply leaves the view empty and still
				// returns true.
				if (flist != null)
					for (int i = 0; i < flist.Count; ++i)
					{
						ListViewItem lvi = lv.Items.Add(flist[i].ToString());
						lvi.Tag = new DualValueWrapper(flist[i].ToString());
						if (ParameterWithFiles != null)
							foreach (ParameterValue pv in ParameterWithFiles.AllParameterValues)
							{
								if (pv.Value == flist[i].ToString())
								{
									lvi.Checked = true;
									break;
								}
							}
					}
			}
			else
			{
				LocalizedMessageBox.Show(lv.FindForm(), string.Format(Localization.LoadString("UNABLE_TO_LOAD_AUDIO_FILES_FROM_PS"), errString), RulesMain.MessageBoxTitle);
			}
			return bResult;
		}

		private void managePersonalStorage_Click(object sender, System.EventArgs e)
		{
			// PersonalStorage works on clones, so this list only changes through the reload below.
			PersonalStorage ps = new PersonalStorage(availableAudioFiles);
			ps.StartPosition = FormStartPosition.CenterScreen;
			ps.ShowDialog(this);

			// remember the selection so it can be restored after reloading
			string selectedText = null;
			// The selection is read before the reload because the reload clears every item.
			if (availableAudioFiles.SelectedItems.Count == 1)
				selectedText = availableAudioFiles.SelectedItems[0].Text;

			// Check marks are rebuilt from m_parameter, which changes only on OK. Any checks made
			// since then are therefore replaced by the parameter's stored values.
			LoadAudioFilesFromServerPersonalStorage(availableAudioFiles, m_parameter);

			if (selectedText != null)
			{
				for (int i = 0; i < availableAudioFiles.Items.Count; ++i)
				{
					if (availableAudioFiles.Items[i].Text == selectedText)
					{
						availableAudioFiles.Items[i].Selected = true;
						availableAudioFiles.EnsureVisible(i);
						// Only the first item with matching text is reselected.
						return;
					}
				}
			}
		}

		private void PickPersonalStorageWavFile_Load(object sender, System.EventArgs e)
		{
		}

		////////////////////////////////////////////////////
		// Implementation of IRulePartEditControl members //
		////////////////////////////////////////////////////

		/// <summary>
		/// Correctly initialize the rule editor and load the specified ParameterClone.
		/// </summary>
		/// <param name="RuleToEdit">The rule the Parameter being edited is associated with.</param>
		/// <param name="PartToEdit">The RuleEditPart being edited.</param>
		/// <param name="ParameterIndex">The index into the RuleToEdit.Parameters array of the Parameter to edit.</param>
		/// <param name="ParameterClone">The cloned Parameter to edit.</param>
		/// <param name="ErrorString">Error string to display in the case of initialization failure.</param>
		/// <returns>false indicates initialization failure.</returns>
		public bool Initialize(Rule RuleToEdit, PELMEDEX.ThinClient.Rules.UI.Interfaces.EditPart PartToEdit, int ParameterIndex, Parameter ParameterClone, ref string ErrorString)
		{
			if (ParameterClone == null)
			{
				TraceTopics.PersonalRules.error("null parameter clone passed in.  Nothing to edit.");
				ErrorString = Localization.LoadString("NULL_PARAMETER_CLONE_PASSED_IN");
				return false;
			}

			TraceTopics.PersonalRules.verbose("editing parameter '{}'", ParameterClone.Def.Label);
			m_parameter = ParameterClone;
			// This must be set before the list is filled and any item is checked, because the
			// ItemCheck handler reads it.
			m_bAllowMultipleValues = m_parameter.Def.AllowMultipleValues;

			// On failure the loader has already shown its own message; ErrorString adds a
			// localized reason for the caller.
			if(!LoadAudioFilesFromServerPersonalStorage(availableAudioFiles, m_parameter))
			{
				ErrorString = Localization.LoadString("UNABLE_TO_DOWNLOAD_PERSONAL_STORAGE_AUDIO_FILES");
				return false;
			}

			// The first item is selected so the list starts with a current row.
			if (availableAudioFiles.Items.Count > 0)
				availableAudioFiles.Items[0].Selected = true;

			return true;
		}

		///<summary>
		/// Show a modal dialog box to enter input for the selected parameter.
		/// </summary>
		/// <param name="Parent">The parent of this dialog box.</param>
		/// <returns>An indication of success or failure pressing a button.</returns>
		public DialogResult Show(Control Parent)
		{
			DialogResult dr = DialogResult.None;

			using (TraceTopics.PersonalRules.scope("Show PickPersonalStorageWavFile"))
			{
				StartPosition = FormStartPosition.CenterParent;
				try
				{
					// An exception while the dialog is shown becomes a Cancel result, after it is
					// logged and reported.
					dr = ShowDialog(Parent);
				} 
				catch (Exception e)
				{
					TraceTopics.PersonalRules.exception(e, "Exception caught while showing the dialog.  Returning Cancel.");
					LocalizedMessageBox.Show(this, Localization.LoadString("EXCEPTION_CAUGHT_DISPLAYING_EDITOR"));
					dr = DialogResult.Cancel;
				} // end catch

				TraceTopics.PersonalRules.note("Returning DialogResult of {}", dr);
			}
			
			return dr;
		}

		/// <summary>
		/// The ok button's DialogResult is OK, so the form closes after this handler has rebuilt
		/// the values.
		/// </summary>
		private void ok_Click(object sender, System.EventArgs e)
		{
			// empty the parameter's ParameterValues collection and build it up from the
			// checked items from the list
			m_parameter.ParameterValueList.Clear();
			ParameterValue pv = null;

			foreach (ListViewItem lvi in availableAudioFiles.Items)
				if (lvi.Checked)
				{
					DualValueWrapper dvw = (DualValueWrapper)lvi.Tag;
					// Each value stores the wrapped file name, and the list text is attached as a
					// "ToString" extended property.
					pv = new ParameterValue(dvw.Value, new ExtendedProperty[] { new ExtendedProperty("ToString", lvi.Text) });
					m_parameter.ParameterValueList.Add(pv);
				}
		}

		private void cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void availableAudioFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// ItemCheck fires before the new state applies. With A checked and a single value allowed,
		/// checking C unchecks A and B. Those uncheck events carry Unchecked, so they stop here.
		/// </summary>
		private void availableAudioFiles_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!m_bAllowMultipleValues)
			{
				if (e.NewValue == CheckState.Checked)
				{
					for (int i = 0; i < availableAudioFiles.Items.Count; ++i)
					{
						if (i != e.Index)
							availableAudioFiles.Items[i].Checked = false;
					}
				}
			}
		}

		private void PickPersonalStorageWavFile_Load_1(object sender, System.EventArgs e)
		{
		
		}
	}
}
