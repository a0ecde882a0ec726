/*
 * Dialog for editing one setting as a name and a value, whose OK button stays disabled while the
 * name matches, ignoring case, any entry in its list of rejected names. The list is filled from
 * the constructor and from AddIllegalValue, and each edit of the name box re-runs the check.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
namespace PELMEDEX.ThinClient.DocEditor
{
	internal class SettingEditor : Form
	{
		private System.Windows.Forms.Button _btCancel;
		private System.Windows.Forms.Button _btOk;
		private System.Windows.Forms.Label _lbName;
		private System.Windows.Forms.TextBox _textName;
		private System.Windows.Forms.PictureBox _sep;
		private System.Windows.Forms.TextBox _textValue;
		private System.Windows.Forms.Label _lbValue;
		private System.ComponentModel.Container components = null;
		private StringCollection _saIllegalValues = new StringCollection();

		public SettingEditor(params string[] p_astrIllegalValues)
		{
			InitializeComponent();
			// Filling the list before EnableButtons lets the initial empty name be checked against
			// it.
			this.AddIllegalValue(p_astrIllegalValues);
			this.EnableButtons();
		}

		public string SettingName
		{
			get
			{
				return _textName.Text;
			}
			set
			{
				_textName.Text = value;
			}
		}

		public string SettingValue
		{
			get
			{
				return _textValue.Text;
			}
			set
			{
				_textValue.Text = value;
			}
		}

		public void AddIllegalValue(params string[] p_astrIllegalValues)
		{
			foreach (string strIllegalValue in p_astrIllegalValues)
			{
				// Stored lowercase because EnableButtons lowercases the name too: "Title" is
				// stored as "title", so typing "TITLE" disables OK.
				_saIllegalValues.Add(strIllegalValue.ToLower());
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Member functions
		#region Private member functions
		private void EnableButtons()
		{
			// Entries added after construction take effect at the next name edit.
			_btOk.Enabled = !_saIllegalValues.Contains(this.SettingName.ToLower());
		}
		#endregion
		#region Auto-generated member functions
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingEditor));
			this._btCancel = new System.Windows.Forms.Button();
			this._btOk = new System.Windows.Forms.Button();
			this._lbName = new System.Windows.Forms.Label();
			this._textName = new System.Windows.Forms.TextBox();
			this._textValue = new System.Windows.Forms.TextBox();
			this._lbValue = new System.Windows.Forms.Label();
			this._sep = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this._sep)).BeginInit();
			this.SuspendLayout();
			// 
			// _btCancel
			// 
			resources.ApplyResources(this._btCancel, "_btCancel");
			this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btCancel.Name = "_btCancel";
			// 
			// _btOk
			// 
			resources.ApplyResources(this._btOk, "_btOk");
			this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btOk.Name = "_btOk";
			// 
			// _lbName
			// 
			this._lbName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this._lbName, "_lbName");
			this._lbName.Name = "_lbName";
			// 
			// _textName
			// 
			resources.ApplyResources(this._textName, "_textName");
			this._textName.Name = "_textName";
			this._textName.TextChanged += new System.EventHandler(this.OnSettingChanged);
			// 
			// _textValue
			// 
			resources.ApplyResources(this._textValue, "_textValue");
			this._textValue.Name = "_textValue";
			// 
			// _lbValue
			// 
			this._lbValue.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this._lbValue, "_lbValue");
			this._lbValue.Name = "_lbValue";
			// 
			// _sep
			// 
			this._sep.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this._sep, "_sep");
			this._sep.Name = "_sep";
			this._sep.TabStop = false;
			// 
			// SettingEditor
			// 
			this.AcceptButton = this._btOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btCancel;
			this.Controls.Add(this._sep);
			this.Controls.Add(this._textValue);
			this.Controls.Add(this._textName);
			this.Controls.Add(this._lbValue);
			this.Controls.Add(this._lbName);
			this.Controls.Add(this._btOk);
			this.Controls.Add(this._btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingEditor";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this._sep)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Event handlers
		#region Private event handlers
		/// <summary>
		/// Wired only to the name box's TextChanged, so editing the value never changes whether OK
		/// is enabled.
		/// </summary>
		private void OnSettingChanged(object sender, EventArgs e)
		{
			EnableButtons();
		}
		#endregion
		#endregion
		#endregion
	}
}
