/*
 * Shows a modal form for entering a name and description for a new or existing designable object,
 * with an optional caller-supplied UserControl below the standard fields. The public constructors
 * build the title from a resource format and the definition's display type name and pass
 * everything to the private constructor, which sizes the form. Text changes and the custom
 * control's IsValid notifications recompute whether OK is enabled. OnOk trims the inputs and
 * validates the name, then either reports the error or closes with OK. The form listens to the
 * shared session's connection state from construction until closing and closes itself when the
 * connection goes down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Markup;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	public class NewDesignableObjectDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static, so every dialog instance subscribes to the same service session.
		/// </summary>
		static readonly IProcessAutomationService _processAutomationService = PELMEDEX.Cafe.Interface.Services.ServicesManager.Get(typeof(IProcessAutomationService), true) as IProcessAutomationService;
		private readonly IDesignableObjectList _parentList;
		private readonly UserControl _customControl;

		/// <summary>
		/// The delegate returns an error message for an invalid name and null or empty for a valid
		/// one.
		/// </summary>
		public delegate string NameCheckDelgate (string name);
		NameCheckDelgate _nameCheck;

		/// <summary>
		/// Read only in UpdateOkButton, so it takes effect from the next text or validity change.
		/// </summary>
		private bool _descriptionRequired;
		private System.ComponentModel.IContainer components;
		private PELMEDEX.Windows.Forms.ButtonPanel buttonPanel1;
		private System.Windows.Forms.ErrorProvider _errorProvider;
		private PELMEDEX.Windows.Forms.ButtonPanelButton _StandardOKButton;
		private PELMEDEX.Windows.Forms.ButtonPanelButton _StandardCancelButton;
		private System.Windows.Forms.Panel _standardPanel;
		private System.Windows.Forms.TextBox _textBoxName;
		private System.Windows.Forms.Label _nameLabel;
		private System.Windows.Forms.TextBox _textBoxDescription;
		private System.Windows.Forms.Label _descriptionLabel;
		private System.Windows.Forms.Panel _customPanel;

		private NewDesignableObjectDialog(IDesignableObjectList parentList, string text, Icon icon, UserControl customControl) {
			// InitializeComponent must run first because the sizing below reads _customPanel's
			// designed size.
			InitializeComponent();

			_processAutomationService.Session.ConnectionStateChanged += ConnectionStateChanged;

			_parentList = parentList;
			Text = text;
			Icon = icon;
			_customControl = customControl;

			if (_customControl == null)
			{
				// want to collapse the control down..
				int changeDelta = _customPanel.Height;
				// With no custom control the panel is removed and disposed, and the form shrinks
				// by its height; the early return skips the IValidity hookup, so nothing touches
				// the nulled panel later.
				Controls.Remove(_customPanel);
				_customPanel.Dispose();
				_customPanel = null;

				Height -= changeDelta;
				return;
			}

			// Need to expand to fit the supplied control
			int heightDelta = _customControl.Height - _customPanel.Height;
			int widthDelta = _customControl.Width - _customPanel.Width;
			_customPanel.Height += heightDelta;
			Height += heightDelta;
			if (widthDelta > 0)
			{
				Width += widthDelta;
			}
			_customPanel.Controls.Add(_customControl);

			// hook the property changed event for validity checks
			var validityObserver = _customControl as IValidity;
			// Only controls implementing IValidity take part in enabling OK; any other control is
			// treated as always valid.
			if (validityObserver != null)
			{
				validityObserver.PropertyChanged += CustomControl_PropertyChanged;
			}
		}

		private void ConnectionStateChanged(object sender, PELMEDEX.IceLib.Connection.ConnectionStateChangedEventArgs e)
		{
			if (e.State == PELMEDEX.IceLib.Connection.ConnectionState.Down)
			{
				// Closing a modal form this way leaves ShowDialog returning Cancel, so the caller
				// treats a lost connection as a cancel.
				Close();
			}
		}

		protected override void OnShown(EventArgs e)
		{
			_textBoxName.Focus();

			base.OnShown (e);
		}

		public NewDesignableObjectDialog(IDesignableObjectDefinition designableObjectDefinition, IDesignableObjectList parent)
			: this(parent,
				   string.Format(Properties.Resources.Object_New, designableObjectDefinition.DisplayTypeName),
				   designableObjectDefinition.ImageContainer.Icon16,
				   null) {}

		/// <summary>
		/// The title uses the edit format and the object's own Parent list serves as the list for
		/// name validation.
		/// </summary>
		public NewDesignableObjectDialog(IDesignableObject designableObject)
			: this(designableObject.Parent,
				   string.Format(Properties.Resources.Object_Edit, designableObject.Definition.DisplayTypeName),
				   designableObject.Definition.ImageContainer.Icon16,
				   null) {}

		public NewDesignableObjectDialog(IDesignableObjectDefinition designableObjectDefinition, IDesignableObjectList parent, UserControl customControl)
			: this(parent,
			       string.Format(Properties.Resources.Object_New, designableObjectDefinition.DisplayTypeName),
			       designableObjectDefinition.ImageContainer.Icon16,
			       customControl) {}

		public string DisplayName {
			get { return _textBoxName.Text; }
			set { _textBoxName.Text = value; }
		}

		/// <summary>
		/// When set, this check replaces the parent list's IsValidName check in OnOk.
		/// </summary>
		public NameCheckDelgate IsNameValidDelegate
		{
			get {
				return _nameCheck;
			}
			set {
				_nameCheck = value;
			}
		}

		public string Description {
			get { return _textBoxDescription.Text; }
			set { _textBoxDescription.Text = value; }
		}

		public bool DescriptionRequired {
			get { return _descriptionRequired; }
			set { _descriptionRequired = value; }
		}

		public UserControl CustomControl
		{
			get { return _customControl; }
		}

		private void OnDescriptionChanged(object sender, EventArgs e)
		{
			UpdateOkButton();
		}

		private void OnNameChanged(object sender, EventArgs e)
		{
			UpdateOkButton();
		}

		void UpdateOkButton()
		{
			bool allGood = true;
			// A name of only spaces trims to empty, so OK stays disabled.
			if (String.IsNullOrEmpty(_textBoxName.Text.Trim()))
			{
				allGood = false;
			}
			if (DescriptionRequired  &&  String.IsNullOrEmpty(_textBoxDescription.Text.Trim()))
			{
				allGood = false;
			}

			var validityObserver = _customControl as IValidity;
			if (validityObserver != null  &&  !validityObserver.IsValid)
			{
				allGood = false;
			}

			_StandardOKButton.Enabled = allGood;
		}

		private void OnOk(object sender, EventArgs e)
		{			
			// Writing the trimmed text back raises TextChanged, which re-runs UpdateOkButton.
			DisplayName = DisplayName.Trim();
			Description = Description.Trim();

			string result = null;
			// The parent list is used only when no delegate is set; with a delegate set, only the
			// delegate runs; with neither, any non-blank name passes.
			if (_nameCheck == null  &&   _parentList != null)
			{
				NameValidationError unused = NameValidationError.None;
				_parentList.IsValidName(DisplayName, out unused, out result);
			}
			if (String.IsNullOrEmpty(result)  &&  _nameCheck != null)
			{
				result = _nameCheck(DisplayName);
			}
			// On a validation message the user sees an error box, the name label gets the error
			// icon, and the dialog stays open for correction.
			if (!string.IsNullOrEmpty(result))
			{
				var service = PELMEDEX.Cafe.Interface.Services.ServicesManager.Get<PELMEDEX.ProcessAutomation.Interface.IProcessAutomationService>(true);
				service.ShowMessage(this, result, 
					MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				
				_errorProvider.SetError(_nameLabel, result);

				return;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void CustomControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other property notifications from the custom control are ignored.
			if (e.PropertyName == "IsValid")
			{
				UpdateOkButton();
			}
		}

		private void NewDesignableObjectDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The static service's session outlives the dialog, so without this its event would
			// keep referring to the closed form.
			_processAutomationService.Session.ConnectionStateChanged -= ConnectionStateChanged;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns the error provider created with it, so disposing it frees that
				// provider too.
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewDesignableObjectDialog));
			this.buttonPanel1 = new PELMEDEX.Windows.Forms.ButtonPanel();
			this._StandardOKButton = new PELMEDEX.Windows.Forms.ButtonPanelButton();
			this._StandardCancelButton = new PELMEDEX.Windows.Forms.ButtonPanelButton();
			this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._standardPanel = new System.Windows.Forms.Panel();
			this._textBoxName = new System.Windows.Forms.TextBox();
			this._nameLabel = new System.Windows.Forms.Label();
			this._textBoxDescription = new System.Windows.Forms.TextBox();
			this._descriptionLabel = new System.Windows.Forms.Label();
			this._customPanel = new System.Windows.Forms.Panel();

			((System.ComponentModel.ISupportInitialize)(this.buttonPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			this._standardPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel1
			// 
			this.buttonPanel1.Buttons.Add(this._StandardOKButton);
			this.buttonPanel1.Buttons.Add(this._StandardCancelButton);
			resources.ApplyResources(this.buttonPanel1, "buttonPanel1");
			this.buttonPanel1.Name = "buttonPanel1";
			// 
			// _StandardOKButton
			// 
			this._StandardOKButton.AbsolutePosition = 0;
			resources.ApplyResources(this._StandardOKButton, "_StandardOKButton");
			this._StandardOKButton.Name = "_StandardOKButton";
			this._StandardOKButton.Click += new System.EventHandler(this.OnOk);
			// 
			// _StandardCancelButton
			// 
			this._StandardCancelButton.AbsolutePosition = 2;
			this._StandardCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._StandardCancelButton, "_StandardCancelButton");
			this._StandardCancelButton.Name = "_StandardCancelButton";
			// 
			// _errorProvider
			// 
			this._errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this._errorProvider.ContainerControl = this;
			// 
			// _standardPanel
			// 
			this._standardPanel.Controls.Add(this._textBoxName);
			this._standardPanel.Controls.Add(this._nameLabel);
			this._standardPanel.Controls.Add(this._textBoxDescription);
			this._standardPanel.Controls.Add(this._descriptionLabel);
			resources.ApplyResources(this._standardPanel, "_standardPanel");
			this._standardPanel.Name = "_standardPanel";
			// 
			// _textBoxName
			// 
			this._textBoxName.AcceptsReturn = true;
			resources.ApplyResources(this._textBoxName, "_textBoxName");
			this._textBoxName.Name = "_textBoxName";
			this._textBoxName.TextChanged += new System.EventHandler(this.OnNameChanged);
			// 
			// _nameLabel
			// 
			resources.ApplyResources(this._nameLabel, "_nameLabel");
			this._nameLabel.Name = "_nameLabel";
			// 
			// _textBoxDescription
			// 
			resources.ApplyResources(this._textBoxDescription, "_textBoxDescription");
			this._textBoxDescription.Name = "_textBoxDescription";
			this._textBoxDescription.TextChanged += new System.EventHandler(this.OnDescriptionChanged);
			// 
			// _descriptionLabel
			// 
			resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
			this._descriptionLabel.Name = "_descriptionLabel";
			// 
			// _customPanel
			//
			resources.ApplyResources(this._customPanel, "_customPanel");
			this._customPanel.Name = "_customPanel";
			// 
			// NewDesignableObjectDialog
			// 
			this.AcceptButton = this._StandardOKButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._StandardCancelButton;
			this.Controls.Add(this._standardPanel);
			this.Controls.Add(this._customPanel);
			this.Controls.Add(this.buttonPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewDesignableObjectDialog";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewDesignableObjectDialog_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.buttonPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			this._standardPanel.ResumeLayout(false);
			this._standardPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
