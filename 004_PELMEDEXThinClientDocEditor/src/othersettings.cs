/*
 * Holds extra settings as name/value rows in a two-column list view. Add and Edit go through a
 * SettingEditor dialog that is offered the known setting names, and Delete removes the selected
 * rows. Each change made through the buttons or AddEntry raises SettingsChanged; ClearList does
 * not. The owner loads the list with ClearList and AddEntry and reads it back with GetAllSettings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.DocEditor
{
	class OtherSettings : System.Windows.Forms.UserControl
	{
        
        /// <summary>
        /// Raised through InvokeWindowsSettingsChanged, which logs and swallows any exception
        /// thrown by a handler.
        /// </summary>
        public event EventHandler SettingsChanged;
		
        private System.Windows.Forms.ListView _lvOtherSettings;
		private System.Windows.Forms.Button _btEdit;
		private System.Windows.Forms.Button _btAdd;
		private System.Windows.Forms.Button _btDelete;
		private System.Windows.Forms.ColumnHeader _colName;
		private System.Windows.Forms.ColumnHeader _colValie;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OtherSettings()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			EnableDisableButtons();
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

		private void EnableDisableButtons() 
		{
			// Edit and Delete need at least one selected row.
			_btEdit.Enabled = _btDelete.Enabled = (_lvOtherSettings.SelectedItems.Count > 0);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OtherSettings));
			this._lvOtherSettings = new System.Windows.Forms.ListView();
			this._colName = new System.Windows.Forms.ColumnHeader();
			this._colValie = new System.Windows.Forms.ColumnHeader();
			this._btEdit = new System.Windows.Forms.Button();
			this._btAdd = new System.Windows.Forms.Button();
			this._btDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lvOtherSettings
			// 
			resources.ApplyResources(this._lvOtherSettings, "_lvOtherSettings");
			this._lvOtherSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._colName,
            this._colValie});
			this._lvOtherSettings.FullRowSelect = true;
			this._lvOtherSettings.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._lvOtherSettings.HideSelection = false;
			this._lvOtherSettings.Name = "_lvOtherSettings";
			this._lvOtherSettings.UseCompatibleStateImageBehavior = false;
			this._lvOtherSettings.View = System.Windows.Forms.View.Details;
			this._lvOtherSettings.SelectedIndexChanged += new System.EventHandler(this.OnSelectionChanged);
			this._lvOtherSettings.DoubleClick += new System.EventHandler(this.OnEdit);
			// 
			// _colName
			// 
			resources.ApplyResources(this._colName, "_colName");
			// 
			// _colValie
			// 
			resources.ApplyResources(this._colValie, "_colValie");
			// 
			// _btEdit
			// 
			resources.ApplyResources(this._btEdit, "_btEdit");
			this._btEdit.Name = "_btEdit";
			this._btEdit.Click += new System.EventHandler(this.OnEdit);
			// 
			// _btAdd
			// 
			resources.ApplyResources(this._btAdd, "_btAdd");
			this._btAdd.Name = "_btAdd";
			this._btAdd.Click += new System.EventHandler(this.OnAdd);
			// 
			// _btDelete
			// 
			resources.ApplyResources(this._btDelete, "_btDelete");
			this._btDelete.Name = "_btDelete";
			this._btDelete.Click += new System.EventHandler(this.OnDelete);
			// 
			// OtherSettings
			// 
			this.Controls.Add(this._btDelete);
			this.Controls.Add(this._btAdd);
			this.Controls.Add(this._btEdit);
			this.Controls.Add(this._lvOtherSettings);
			this.Name = "OtherSettings";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

        #region "Event Handlers for SettingsChanged"
        void InvokeWindowsSettingsChanged() 
		{
			try
			{
				if ( SettingsChanged != null )
				{
					SettingsChanged( this, EventArgs.Empty );
				}
			}
			catch ( Exception ex  )
			{
				TraceTopics.ThinClient.exception(ex, "OtherSettings.SettingsChanged");
			}
		}

		#endregion

		#region Events Handlers for the buttons
		/// <summary>
		/// SettingsChanged is raised only when something was selected to remove.
		/// </summary>
		private void OnDelete(object sender, System.EventArgs e)
		{
			if ( _lvOtherSettings.SelectedItems.Count > 0 ) 
			{
				foreach ( ListViewItem lvi in _lvOtherSettings.SelectedItems )
				{
					lvi.Remove();
				}

				InvokeWindowsSettingsChanged();

			}
			EnableDisableButtons();
		}

		/// <summary>
		/// Only the first selected row is edited, and SettingsChanged is raised only when the
		/// editor returns OK.
		/// </summary>
		private void OnEdit(object sender, System.EventArgs e)
		{
			if ( _lvOtherSettings.SelectedItems.Count > 0 )
			{
				ListViewItem lvi = _lvOtherSettings.SelectedItems[0];
				SettingEditor settingseditor = new SettingEditor( DocSettings.KnownSettings );
				settingseditor.SettingName = lvi.SubItems[0].Text;
				settingseditor.SettingValue = lvi.SubItems[1].Text;
				if ( DialogResult.OK ==	settingseditor.ShowDialog( this ) )
				{
					lvi.SubItems[0].Text = settingseditor.SettingName;
					lvi.SubItems[1].Text = settingseditor.SettingValue;

					InvokeWindowsSettingsChanged();
				}
			}
			EnableDisableButtons();
		}

		private void OnAdd(object sender, System.EventArgs e)
		{
			SettingEditor settingeditor = new SettingEditor( DocSettings.KnownSettings );
			if ( DialogResult.OK ==	settingeditor.ShowDialog( this ) )
			{
				AddEntry( settingeditor.SettingName, settingeditor.SettingValue );
			}
			EnableDisableButtons();
		}
		#endregion

		private void OnSelectionChanged(object sender, System.EventArgs e)
		{
			EnableDisableButtons();
		}

		#region Public Methods
		/// <summary>
		/// Duplicate names are not rejected, so two rows can share a name and GetAllSettings
		/// returns both.
		/// </summary>
		public void AddEntry( string p_strName, string p_strValue )
		{
			string[] sa = new string[2];
			sa[0] = p_strName;
			sa[1] = p_strValue;
			ListViewItem lvi = new ListViewItem( sa );
			_lvOtherSettings.Items.Add( lvi );

			InvokeWindowsSettingsChanged();
		}

		/// <summary>
		/// Does not raise SettingsChanged, so the owner's dirty flag is left unchanged.
		/// </summary>
		public void ClearList()
		{
			_lvOtherSettings.Items.Clear();
		}

		/// <summary>
		/// Both arrays have one slot per row, in list order, with index i of each describing the
		/// same row; an empty list gives two empty arrays.
		/// </summary>
		public void GetAllSettings( out string[] p_saNames, out string[] p_saValues )
		{
			p_saNames = new string[ _lvOtherSettings.Items.Count ];
			p_saValues = new string[ _lvOtherSettings.Items.Count ];
			for( int i = 0; i < _lvOtherSettings.Items.Count; ++i )
			{
				p_saNames[i] = _lvOtherSettings.Items[i].SubItems[0].Text;
				p_saValues[i] = _lvOtherSettings.Items[i].SubItems[1].Text;
			}
		}
		#endregion
	}
}
