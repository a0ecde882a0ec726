/*
 * A read-only rich text box inside a bordered panel that sets its own height to fit its text.
 * Setting Text or any size change calls UpdateHeight. UpdateHeight measures the text at the inner
 * box's width, adds padding, caps the result at MaxHeight, and sizes the control from the inner
 * box plus both paddings. Clicked links in the text are handed to the shell to open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	public class AutoHeightRichTextBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.RichTextBox _rtb;
		private System.Windows.Forms.Panel _panelBorder;
		private int _iMaxHeight = -1;

		private System.ComponentModel.Container components = null;

		public AutoHeightRichTextBox()
		{
			InitializeComponent();
		}

		#region -- Properties --
		public BorderStyle BorderStyle
		{
			get { return _panelBorder.BorderStyle; }
			set { _panelBorder.BorderStyle = value; }
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			_panelBorder.BackColor = _rtb.BackColor = BackColor;
		}

		protected override void OnForeColorChanged(System.EventArgs e)
		{
			base.OnForeColorChanged(e);
			_panelBorder.ForeColor = _rtb.ForeColor = ForeColor;
		}

		public RichTextBox RichTextBox
		{
			get { return _rtb; }
		}

		/// <summary>
		/// Reads and writes the inner box's text, not the UserControl's own Text, and re-fits the
		/// height on each set.
		/// </summary>
		public string Text
		{
			get { return _rtb.Text; }
			set
			{
				_rtb.Text = value;
				UpdateHeight();
			}
		}

		/// <summary>
		/// Get or Set the maximum size this control will grow to.  Default is -1 (no limit)
		/// </summary>
		public int MaxHeight
		{
			get { return _iMaxHeight; }
			set { _iMaxHeight = value; }
		}
		#endregion

		private void UpdateHeight()
		{
			SizeF size;
			using (Graphics graphics = Graphics.FromHwnd(_rtb.Handle))
			using (StringFormat stringFormat = new StringFormat())
			{
				size = graphics.MeasureString(_rtb.Text, _rtb.Font, _rtb.Width, stringFormat);
			}

			// Adds 15% on top of the measured height, truncating each part: a measured 100.7 gives
			// 100 + 15 = 115. Only a positive MaxHeight caps it, so 0 or the default -1 means no
			// limit.
			int iRtbHeight = (int)size.Height + (int)(size.Height * 0.15);
			if (_iMaxHeight > 0 && _iMaxHeight < iRtbHeight)
			{
				iRtbHeight = _iMaxHeight;
			}

			_rtb.Height = iRtbHeight;
			// With the designer paddings (5 top and 0 bottom outside, 2 and 2 in the panel), a
			// 115-pixel box gives a control height of 124; the width is left alone.
			this.Height = _rtb.Height + DockPadding.Top + DockPadding.Bottom + 
							_panelBorder.DockPadding.Top + _panelBorder.DockPadding.Bottom;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._panelBorder = new System.Windows.Forms.Panel();
			this._rtb = new System.Windows.Forms.RichTextBox();
			this._panelBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelBorder
			// 
			this._panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelBorder.Controls.Add(this._rtb);
			this._panelBorder.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelBorder.Location = new System.Drawing.Point(5, 5);
			this._panelBorder.Name = "_panelBorder";
			this._panelBorder.Padding = new System.Windows.Forms.Padding(2);
			this._panelBorder.Size = new System.Drawing.Size(166, 147);
			this._panelBorder.TabIndex = 0;
			// 
			// _rtb
			// 
			this._rtb.BackColor = System.Drawing.SystemColors.Info;
			this._rtb.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._rtb.Dock = System.Windows.Forms.DockStyle.Top;
			this._rtb.Location = new System.Drawing.Point(2, 2);
			this._rtb.Name = "_rtb";
			this._rtb.ReadOnly = true;
			this._rtb.Size = new System.Drawing.Size(160, 48);
			this._rtb.TabIndex = 0;
			this._rtb.Text = "";
			this._rtb.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.LinkClicked);
			// 
			// AutoHeightRichTextBox
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this._panelBorder);
			this.Name = "AutoHeightRichTextBox";
			this.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
			this.Size = new System.Drawing.Size(176, 152);
			this.SizeChanged += new System.EventHandler(this.ClientMessage_SizeChanged);
			this._panelBorder.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region _rtb Event Handlers
		private void LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(e.LinkText);
		}

		private void ClientMessage_SizeChanged(object sender, System.EventArgs e)
		{
			UpdateHeight();
		}
		#endregion
	}
}
