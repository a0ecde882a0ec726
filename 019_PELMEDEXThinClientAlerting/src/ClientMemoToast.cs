/*
 * Displays a client memo as a toast window: the memo's message, with its URL appended after a
 * blank line, in an auto-height text box beside the memo's icon or the stock information icon. The
 * constructor grows the form to fit the text and any toast actions, then starts a ToastDissovler
 * countdown from the memo's display time. MemoName exposes the memo's name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Alerting
{
	internal class ClientMemoToast : Form
	{
		private ClientMemoStruct _Memo;
		private System.Drawing.Icon _icon;
		private ToastDissovler _toastdissolver;
		private System.Windows.Forms.PictureBox _pbIcon;
		private PELMEDEX.ThinClient.Common.AutoHeightRichTextBox _ahRichText;
		private System.Windows.Forms.Panel _pnlBorder;
		private System.ComponentModel.Container components = null;

		public ClientMemoToast(ClientMemoStruct memo)
		{
			InitializeComponent();

			// Keep the client memo object.
			_Memo = memo;

			// Check to see if an icon is applied to the client memo.
			if (_Memo.Icon != null)
			{
				// Load an icon from the icon resource.
				_icon = new System.Drawing.Icon(_Memo.Icon, 32, 32);
			}
			else
			{
				// Use the stock infomation icon.
				_icon = SystemIcons.Information;
			}

			// Add the URL below the message.
			if (_Memo.URL != null && _Memo.URL.Length > 0)
			{
				_ahRichText.Text = string.Format("{0}\n\n{1}", _Memo.MessageText, _Memo.URL);
			}
			else
			{
				_ahRichText.Text = _Memo.MessageText;
			}
			// The size will be increased by the amount the text is outside the client's bounds.
			int height = _ahRichText.Bottom - ClientSize.Height;
			if (height > 0)
			{
				Height += height;
			}
			_ahRichText.BorderStyle = BorderStyle.None;

			// Add the toast actions if any...
			if (memo.MemoActions is ToastAction[])
			{
				// Only an array of ToastAction is used; any other MemoActions value adds no
				// actions.
				ToastAction[] toastActions = (ToastAction[]) memo.MemoActions;
				foreach (ToastAction action in toastActions)
					AddNewToastAction(action);
			}


			// Make the toast dissolver object.
			_toastdissolver = new ToastDissovler(this);

			// Check the display time to see if it says "Until Viewed".
			if (_Memo.DisplayTime == 0)
			{
				// Set the toast to dissolve within 5 mminutes (300 seconds).
				_toastdissolver.StartCloseTimer(300);
			}
			else if (_Memo.DisplayTime > 0)
			{
				// A negative display time starts no countdown, so the toast stays until closed;
				// zero means until viewed and is capped at 300 seconds above.
				_toastdissolver.StartCloseTimer(_Memo.DisplayTime);
			}
		}

		#region Dispose method - null references as it is needed
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( _toastdissolver != null )
					_toastdissolver.Dispose();

				if( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Initialize form and display code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof (ClientMemoToast));
			this._pbIcon = new System.Windows.Forms.PictureBox();
			this._ahRichText = new PELMEDEX.ThinClient.Common.AutoHeightRichTextBox();
			this._pnlBorder = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize) (this._pbIcon)).BeginInit();
			this._pnlBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pbIcon
			// 
			resources.ApplyResources(this._pbIcon, "_pbIcon");
			this._pbIcon.Name = "_pbIcon";
			this._pbIcon.TabStop = false;
			this._pbIcon.Paint += new PaintEventHandler(_pbIcon_Paint);
			// 
			// _ahRichText
			// 
			this._ahRichText.BackColor = System.Drawing.SystemColors.Info;
			this._ahRichText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._ahRichText, "_ahRichText");
			this._ahRichText.MaxHeight = -1;
			this._ahRichText.Name = "_ahRichText";
			// 
			// _pnlBorder
			// 
			this._pnlBorder.Controls.Add(this._pbIcon);
			this._pnlBorder.Controls.Add(this._ahRichText);
			resources.ApplyResources(this._pnlBorder, "_pnlBorder");
			this._pnlBorder.Name = "_pnlBorder";
			// 
			// ClientMemoToast
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this._pnlBorder);
			this.ForeColor = System.Drawing.SystemColors.InfoText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ClientMemoToast";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize) (this._pbIcon)).EndInit();
			this._pnlBorder.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void _pbIcon_Paint(object sender, PaintEventArgs e)
		{
			// The icon is scaled to the picture box's client rectangle on every paint.
			e.Graphics.DrawIcon(_icon, _pbIcon.ClientRectangle);
		}
		#endregion

		#region Accessor method(s) to get name of client memo
		public string MemoName
		{
			get	
			{ 
				// Returns an empty string when no memo is held.
				if( _Memo == null )
					return String.Empty;
			
				return _Memo.MessageName;
			}
		}
		#endregion

		#region Code to add toast actions from within the client memo
		private void AddNewToastAction( ToastAction toastAction )
		{
			AddNewToastAction( toastAction, DockStyle.Bottom );
		}

		/// <summary>
		/// Each action goes into the border panel, docked to the bottom by default, and grows the
		/// form by its own height so the existing content keeps its room.
		/// </summary>
		private void AddNewToastAction( ToastAction toastAction, DockStyle dockStyle )
		{
			using( TraceTopics.Alerting.scope("") )
			{
				_pnlBorder.Controls.Add( toastAction );
				this.Height += toastAction.Height;

				toastAction.Dock = dockStyle;
				// Colours are copied from the form so the actions match the toast background.
				toastAction.BackColor = this.BackColor;
				toastAction.ForeColor = this.ForeColor;
				toastAction.UpdateAction();
			}
		}
		#endregion

	}
}
