/*
 * A fixed-size dialog that shows an application name, licensing text and a set of clickable links
 * and pictures. InitializeComponent loads each control's layout and text from the form's
 * resources. A click on a link or picture calls a static Goto method, which looks up a URL string
 * by key through Localization.LoadString and passes it to Process.Start. The Goto methods are
 * public, so other code can open the same pages without showing the form. Set Licensing before
 * showing the form, because the height is fitted to that text only once, on load.
 */
using System;
using System.Runtime;
using System.Resources;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.Common
{
	public class I3About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.LinkLabel _linkFeedback;
		private System.Windows.Forms.LinkLabel _linkCommunity;
		private System.Windows.Forms.LinkLabel _linkSupport;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.LinkLabel _linkInteractive;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label _lbIC;
		private System.Windows.Forms.Label _lbRights;
		private System.Windows.Forms.Label _lbWarning;
		private System.Windows.Forms.LinkLabel _linkI3;
		/// <summary>
		/// This button is both AcceptButton and CancelButton, with DialogResult Cancel, so Enter,
		/// Escape and a click all close the dialog as cancelled.
		/// </summary>
		private System.Windows.Forms.Button _btOK;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label _lbAppName;
		private System.Windows.Forms.Label _label3rdParty;

		public I3About()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public string AppName
		{
			get { return _lbAppName.Text; }
			set { _lbAppName.Text = value; }
		}

		/// <summary>
		/// Setting this after the form has loaded does not resize the form again.
		/// </summary>
		public string Licensing 
		{
			get { return _label3rdParty.Text; }
			set { _label3rdParty.Text = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			using (Graphics g = this.CreateGraphics())
			{
				SizeF size = g.MeasureString(_label3rdParty.Text, _label3rdParty.Font, _label3rdParty.Width);
				// The height changes by the designed label height minus the measured text height.
				// For example, a 120 px label whose text measures 80.4 px rounds to 80, so the
				// form shrinks by 40 px. Text taller than the label gives a negative difference,
				// and the form grows instead.
				Height -= _label3rdParty.Height - Convert.ToInt32(size.Height);
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(I3About));
			this._lbIC = new System.Windows.Forms.Label();
			this._lbRights = new System.Windows.Forms.Label();
			this._lbWarning = new System.Windows.Forms.Label();
			this._linkI3 = new System.Windows.Forms.LinkLabel();
			this._btOK = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._lbAppName = new System.Windows.Forms.Label();
			this._linkFeedback = new System.Windows.Forms.LinkLabel();
			this._linkCommunity = new System.Windows.Forms.LinkLabel();
			this._linkSupport = new System.Windows.Forms.LinkLabel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this._linkInteractive = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this._label3rdParty = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lbIC
			// 
			this._lbIC.AccessibleDescription = resources.GetString("_lbIC.AccessibleDescription");
			this._lbIC.AccessibleName = resources.GetString("_lbIC.AccessibleName");
			this._lbIC.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbIC.Anchor")));
			this._lbIC.AutoSize = ((bool)(resources.GetObject("_lbIC.AutoSize")));
			this._lbIC.BackColor = System.Drawing.Color.Transparent;
			this._lbIC.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbIC.Dock")));
			this._lbIC.Enabled = ((bool)(resources.GetObject("_lbIC.Enabled")));
			this._lbIC.Font = ((System.Drawing.Font)(resources.GetObject("_lbIC.Font")));
			this._lbIC.Image = ((System.Drawing.Image)(resources.GetObject("_lbIC.Image")));
			this._lbIC.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbIC.ImageAlign")));
			this._lbIC.ImageIndex = ((int)(resources.GetObject("_lbIC.ImageIndex")));
			this._lbIC.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbIC.ImeMode")));
			this._lbIC.Location = ((System.Drawing.Point)(resources.GetObject("_lbIC.Location")));
			this._lbIC.Name = "_lbIC";
			this._lbIC.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbIC.RightToLeft")));
			this._lbIC.Size = ((System.Drawing.Size)(resources.GetObject("_lbIC.Size")));
			this._lbIC.TabIndex = ((int)(resources.GetObject("_lbIC.TabIndex")));
			this._lbIC.Text = resources.GetString("_lbIC.Text");
			this._lbIC.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbIC.TextAlign")));
			this._lbIC.Visible = ((bool)(resources.GetObject("_lbIC.Visible")));
			// 
			// _lbRights
			// 
			this._lbRights.AccessibleDescription = resources.GetString("_lbRights.AccessibleDescription");
			this._lbRights.AccessibleName = resources.GetString("_lbRights.AccessibleName");
			this._lbRights.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbRights.Anchor")));
			this._lbRights.AutoSize = ((bool)(resources.GetObject("_lbRights.AutoSize")));
			this._lbRights.BackColor = System.Drawing.Color.Transparent;
			this._lbRights.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbRights.Dock")));
			this._lbRights.Enabled = ((bool)(resources.GetObject("_lbRights.Enabled")));
			this._lbRights.Font = ((System.Drawing.Font)(resources.GetObject("_lbRights.Font")));
			this._lbRights.Image = ((System.Drawing.Image)(resources.GetObject("_lbRights.Image")));
			this._lbRights.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbRights.ImageAlign")));
			this._lbRights.ImageIndex = ((int)(resources.GetObject("_lbRights.ImageIndex")));
			this._lbRights.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbRights.ImeMode")));
			this._lbRights.Location = ((System.Drawing.Point)(resources.GetObject("_lbRights.Location")));
			this._lbRights.Name = "_lbRights";
			this._lbRights.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbRights.RightToLeft")));
			this._lbRights.Size = ((System.Drawing.Size)(resources.GetObject("_lbRights.Size")));
			this._lbRights.TabIndex = ((int)(resources.GetObject("_lbRights.TabIndex")));
			this._lbRights.Text = resources.GetString("_lbRights.Text");
			this._lbRights.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbRights.TextAlign")));
			this._lbRights.Visible = ((bool)(resources.GetObject("_lbRights.Visible")));
			// 
			// _lbWarning
			// 
			this._lbWarning.AccessibleDescription = resources.GetString("_lbWarning.AccessibleDescription");
			this._lbWarning.AccessibleName = resources.GetString("_lbWarning.AccessibleName");
			this._lbWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbWarning.Anchor")));
			this._lbWarning.AutoSize = ((bool)(resources.GetObject("_lbWarning.AutoSize")));
			this._lbWarning.BackColor = System.Drawing.Color.Transparent;
			this._lbWarning.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbWarning.Dock")));
			this._lbWarning.Enabled = ((bool)(resources.GetObject("_lbWarning.Enabled")));
			this._lbWarning.Font = ((System.Drawing.Font)(resources.GetObject("_lbWarning.Font")));
			this._lbWarning.Image = ((System.Drawing.Image)(resources.GetObject("_lbWarning.Image")));
			this._lbWarning.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbWarning.ImageAlign")));
			this._lbWarning.ImageIndex = ((int)(resources.GetObject("_lbWarning.ImageIndex")));
			this._lbWarning.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbWarning.ImeMode")));
			this._lbWarning.Location = ((System.Drawing.Point)(resources.GetObject("_lbWarning.Location")));
			this._lbWarning.Name = "_lbWarning";
			this._lbWarning.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbWarning.RightToLeft")));
			this._lbWarning.Size = ((System.Drawing.Size)(resources.GetObject("_lbWarning.Size")));
			this._lbWarning.TabIndex = ((int)(resources.GetObject("_lbWarning.TabIndex")));
			this._lbWarning.Text = resources.GetString("_lbWarning.Text");
			this._lbWarning.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbWarning.TextAlign")));
			this._lbWarning.Visible = ((bool)(resources.GetObject("_lbWarning.Visible")));
			// 
			// _linkI3
			// 
			this._linkI3.AccessibleDescription = resources.GetString("_linkI3.AccessibleDescription");
			this._linkI3.AccessibleName = resources.GetString("_linkI3.AccessibleName");
			this._linkI3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkI3.Anchor")));
			this._linkI3.AutoSize = ((bool)(resources.GetObject("_linkI3.AutoSize")));
			this._linkI3.BackColor = System.Drawing.Color.Transparent;
			this._linkI3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkI3.Dock")));
			this._linkI3.Enabled = ((bool)(resources.GetObject("_linkI3.Enabled")));
			this._linkI3.Font = ((System.Drawing.Font)(resources.GetObject("_linkI3.Font")));
			this._linkI3.Image = ((System.Drawing.Image)(resources.GetObject("_linkI3.Image")));
			this._linkI3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkI3.ImageAlign")));
			this._linkI3.ImageIndex = ((int)(resources.GetObject("_linkI3.ImageIndex")));
			this._linkI3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkI3.ImeMode")));
			this._linkI3.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkI3.LinkArea")));
			this._linkI3.Location = ((System.Drawing.Point)(resources.GetObject("_linkI3.Location")));
			this._linkI3.Name = "_linkI3";
			this._linkI3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkI3.RightToLeft")));
			this._linkI3.Size = ((System.Drawing.Size)(resources.GetObject("_linkI3.Size")));
			this._linkI3.TabIndex = ((int)(resources.GetObject("_linkI3.TabIndex")));
			this._linkI3.Text = resources.GetString("_linkI3.Text");
			this._linkI3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkI3.TextAlign")));
			this._linkI3.Visible = ((bool)(resources.GetObject("_linkI3.Visible")));
			this._linkI3.Click += new System.EventHandler(this.OnI3Click);
			// 
			// _btOK
			// 
			this._btOK.AccessibleDescription = resources.GetString("_btOK.AccessibleDescription");
			this._btOK.AccessibleName = resources.GetString("_btOK.AccessibleName");
			this._btOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_btOK.Anchor")));
			this._btOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btOK.BackgroundImage")));
			this._btOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_btOK.Dock")));
			this._btOK.Enabled = ((bool)(resources.GetObject("_btOK.Enabled")));
			this._btOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_btOK.FlatStyle")));
			this._btOK.Font = ((System.Drawing.Font)(resources.GetObject("_btOK.Font")));
			this._btOK.Image = ((System.Drawing.Image)(resources.GetObject("_btOK.Image")));
			this._btOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btOK.ImageAlign")));
			this._btOK.ImageIndex = ((int)(resources.GetObject("_btOK.ImageIndex")));
			this._btOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_btOK.ImeMode")));
			this._btOK.Location = ((System.Drawing.Point)(resources.GetObject("_btOK.Location")));
			this._btOK.Name = "_btOK";
			this._btOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_btOK.RightToLeft")));
			this._btOK.Size = ((System.Drawing.Size)(resources.GetObject("_btOK.Size")));
			this._btOK.TabIndex = ((int)(resources.GetObject("_btOK.TabIndex")));
			this._btOK.Text = resources.GetString("_btOK.Text");
			this._btOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btOK.TextAlign")));
			this._btOK.Visible = ((bool)(resources.GetObject("_btOK.Visible")));
			this._btOK.Click += new System.EventHandler(this.OnOk);
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = resources.GetString("pictureBox1.AccessibleDescription");
			this.pictureBox1.AccessibleName = resources.GetString("pictureBox1.AccessibleName");
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox1.Anchor")));
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox1.Dock")));
			this.pictureBox1.Enabled = ((bool)(resources.GetObject("pictureBox1.Enabled")));
			this.pictureBox1.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox1.Font")));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox1.ImeMode")));
			this.pictureBox1.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox1.Location")));
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox1.RightToLeft")));
			this.pictureBox1.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox1.Size")));
			this.pictureBox1.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox1.SizeMode")));
			this.pictureBox1.TabIndex = ((int)(resources.GetObject("pictureBox1.TabIndex")));
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Text = resources.GetString("pictureBox1.Text");
			this.pictureBox1.Visible = ((bool)(resources.GetObject("pictureBox1.Visible")));
			this.pictureBox1.Click += new System.EventHandler(this.OnI3Click);
			// 
			// _lbAppName
			// 
			this._lbAppName.AccessibleDescription = resources.GetString("_lbAppName.AccessibleDescription");
			this._lbAppName.AccessibleName = resources.GetString("_lbAppName.AccessibleName");
			this._lbAppName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbAppName.Anchor")));
			this._lbAppName.AutoSize = ((bool)(resources.GetObject("_lbAppName.AutoSize")));
			this._lbAppName.BackColor = System.Drawing.Color.Transparent;
			this._lbAppName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbAppName.Dock")));
			this._lbAppName.Enabled = ((bool)(resources.GetObject("_lbAppName.Enabled")));
			this._lbAppName.Font = ((System.Drawing.Font)(resources.GetObject("_lbAppName.Font")));
			this._lbAppName.Image = ((System.Drawing.Image)(resources.GetObject("_lbAppName.Image")));
			this._lbAppName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbAppName.ImageAlign")));
			this._lbAppName.ImageIndex = ((int)(resources.GetObject("_lbAppName.ImageIndex")));
			this._lbAppName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbAppName.ImeMode")));
			this._lbAppName.Location = ((System.Drawing.Point)(resources.GetObject("_lbAppName.Location")));
			this._lbAppName.Name = "_lbAppName";
			this._lbAppName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbAppName.RightToLeft")));
			this._lbAppName.Size = ((System.Drawing.Size)(resources.GetObject("_lbAppName.Size")));
			this._lbAppName.TabIndex = ((int)(resources.GetObject("_lbAppName.TabIndex")));
			this._lbAppName.Text = resources.GetString("_lbAppName.Text");
			this._lbAppName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbAppName.TextAlign")));
			this._lbAppName.Visible = ((bool)(resources.GetObject("_lbAppName.Visible")));
			// 
			// _linkFeedback
			// 
			this._linkFeedback.AccessibleDescription = resources.GetString("_linkFeedback.AccessibleDescription");
			this._linkFeedback.AccessibleName = resources.GetString("_linkFeedback.AccessibleName");
			this._linkFeedback.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkFeedback.Anchor")));
			this._linkFeedback.AutoSize = ((bool)(resources.GetObject("_linkFeedback.AutoSize")));
			this._linkFeedback.BackColor = System.Drawing.Color.Transparent;
			this._linkFeedback.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkFeedback.Dock")));
			this._linkFeedback.Enabled = ((bool)(resources.GetObject("_linkFeedback.Enabled")));
			this._linkFeedback.Font = ((System.Drawing.Font)(resources.GetObject("_linkFeedback.Font")));
			this._linkFeedback.Image = ((System.Drawing.Image)(resources.GetObject("_linkFeedback.Image")));
			this._linkFeedback.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkFeedback.ImageAlign")));
			this._linkFeedback.ImageIndex = ((int)(resources.GetObject("_linkFeedback.ImageIndex")));
			this._linkFeedback.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkFeedback.ImeMode")));
			this._linkFeedback.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkFeedback.LinkArea")));
			this._linkFeedback.Location = ((System.Drawing.Point)(resources.GetObject("_linkFeedback.Location")));
			this._linkFeedback.Name = "_linkFeedback";
			this._linkFeedback.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkFeedback.RightToLeft")));
			this._linkFeedback.Size = ((System.Drawing.Size)(resources.GetObject("_linkFeedback.Size")));
			this._linkFeedback.TabIndex = ((int)(resources.GetObject("_linkFeedback.TabIndex")));
			this._linkFeedback.TabStop = true;
			this._linkFeedback.Text = resources.GetString("_linkFeedback.Text");
			this._linkFeedback.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkFeedback.TextAlign")));
			this._linkFeedback.Visible = ((bool)(resources.GetObject("_linkFeedback.Visible")));
			this._linkFeedback.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnFeedbackClicked);
			// 
			// _linkCommunity
			// 
			this._linkCommunity.AccessibleDescription = resources.GetString("_linkCommunity.AccessibleDescription");
			this._linkCommunity.AccessibleName = resources.GetString("_linkCommunity.AccessibleName");
			this._linkCommunity.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkCommunity.Anchor")));
			this._linkCommunity.AutoSize = ((bool)(resources.GetObject("_linkCommunity.AutoSize")));
			this._linkCommunity.BackColor = System.Drawing.Color.Transparent;
			this._linkCommunity.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkCommunity.Dock")));
			this._linkCommunity.Enabled = ((bool)(resources.GetObject("_linkCommunity.Enabled")));
			this._linkCommunity.Font = ((System.Drawing.Font)(resources.GetObject("_linkCommunity.Font")));
			this._linkCommunity.Image = ((System.Drawing.Image)(resources.GetObject("_linkCommunity.Image")));
			this._linkCommunity.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkCommunity.ImageAlign")));
			this._linkCommunity.ImageIndex = ((int)(resources.GetObject("_linkCommunity.ImageIndex")));
			this._linkCommunity.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkCommunity.ImeMode")));
			this._linkCommunity.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkCommunity.LinkArea")));
			this._linkCommunity.Location = ((System.Drawing.Point)(resources.GetObject("_linkCommunity.Location")));
			this._linkCommunity.Name = "_linkCommunity";
			this._linkCommunity.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkCommunity.RightToLeft")));
			this._linkCommunity.Size = ((System.Drawing.Size)(resources.GetObject("_linkCommunity.Size")));
			this._linkCommunity.TabIndex = ((int)(resources.GetObject("_linkCommunity.TabIndex")));
			this._linkCommunity.TabStop = true;
			this._linkCommunity.Text = resources.GetString("_linkCommunity.Text");
			this._linkCommunity.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkCommunity.TextAlign")));
			this._linkCommunity.Visible = ((bool)(resources.GetObject("_linkCommunity.Visible")));
			this._linkCommunity.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnCommunityClicked);
			// 
			// _linkSupport
			// 
			this._linkSupport.AccessibleDescription = resources.GetString("_linkSupport.AccessibleDescription");
			this._linkSupport.AccessibleName = resources.GetString("_linkSupport.AccessibleName");
			this._linkSupport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkSupport.Anchor")));
			this._linkSupport.AutoSize = ((bool)(resources.GetObject("_linkSupport.AutoSize")));
			this._linkSupport.BackColor = System.Drawing.Color.Transparent;
			this._linkSupport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkSupport.Dock")));
			this._linkSupport.Enabled = ((bool)(resources.GetObject("_linkSupport.Enabled")));
			this._linkSupport.Font = ((System.Drawing.Font)(resources.GetObject("_linkSupport.Font")));
			this._linkSupport.Image = ((System.Drawing.Image)(resources.GetObject("_linkSupport.Image")));
			this._linkSupport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkSupport.ImageAlign")));
			this._linkSupport.ImageIndex = ((int)(resources.GetObject("_linkSupport.ImageIndex")));
			this._linkSupport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkSupport.ImeMode")));
			this._linkSupport.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkSupport.LinkArea")));
			this._linkSupport.Location = ((System.Drawing.Point)(resources.GetObject("_linkSupport.Location")));
			this._linkSupport.Name = "_linkSupport";
			this._linkSupport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkSupport.RightToLeft")));
			this._linkSupport.Size = ((System.Drawing.Size)(resources.GetObject("_linkSupport.Size")));
			this._linkSupport.TabIndex = ((int)(resources.GetObject("_linkSupport.TabIndex")));
			this._linkSupport.TabStop = true;
			this._linkSupport.Text = resources.GetString("_linkSupport.Text");
			this._linkSupport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkSupport.TextAlign")));
			this._linkSupport.Visible = ((bool)(resources.GetObject("_linkSupport.Visible")));
			this._linkSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSupportClicked);
			// 
			// pictureBox2
			// 
			this.pictureBox2.AccessibleDescription = resources.GetString("pictureBox2.AccessibleDescription");
			this.pictureBox2.AccessibleName = resources.GetString("pictureBox2.AccessibleName");
			this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox2.Anchor")));
			this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox2.Dock")));
			this.pictureBox2.Enabled = ((bool)(resources.GetObject("pictureBox2.Enabled")));
			this.pictureBox2.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox2.Font")));
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox2.ImeMode")));
			this.pictureBox2.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox2.Location")));
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox2.RightToLeft")));
			this.pictureBox2.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox2.Size")));
			this.pictureBox2.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox2.SizeMode")));
			this.pictureBox2.TabIndex = ((int)(resources.GetObject("pictureBox2.TabIndex")));
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Text = resources.GetString("pictureBox2.Text");
			this.pictureBox2.Visible = ((bool)(resources.GetObject("pictureBox2.Visible")));
			this.pictureBox2.Click += new System.EventHandler(this.OnMinevelClick);
			// 
			// _linkInteractive
			// 
			this._linkInteractive.AccessibleDescription = resources.GetString("_linkInteractive.AccessibleDescription");
			this._linkInteractive.AccessibleName = resources.GetString("_linkInteractive.AccessibleName");
			this._linkInteractive.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkInteractive.Anchor")));
			this._linkInteractive.AutoSize = ((bool)(resources.GetObject("_linkInteractive.AutoSize")));
			this._linkInteractive.BackColor = System.Drawing.Color.Transparent;
			this._linkInteractive.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkInteractive.Dock")));
			this._linkInteractive.Enabled = ((bool)(resources.GetObject("_linkInteractive.Enabled")));
			this._linkInteractive.Font = ((System.Drawing.Font)(resources.GetObject("_linkInteractive.Font")));
			this._linkInteractive.Image = ((System.Drawing.Image)(resources.GetObject("_linkInteractive.Image")));
			this._linkInteractive.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkInteractive.ImageAlign")));
			this._linkInteractive.ImageIndex = ((int)(resources.GetObject("_linkInteractive.ImageIndex")));
			this._linkInteractive.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkInteractive.ImeMode")));
			this._linkInteractive.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkInteractive.LinkArea")));
			this._linkInteractive.Location = ((System.Drawing.Point)(resources.GetObject("_linkInteractive.Location")));
			this._linkInteractive.Name = "_linkInteractive";
			this._linkInteractive.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkInteractive.RightToLeft")));
			this._linkInteractive.Size = ((System.Drawing.Size)(resources.GetObject("_linkInteractive.Size")));
			this._linkInteractive.TabIndex = ((int)(resources.GetObject("_linkInteractive.TabIndex")));
			this._linkInteractive.TabStop = true;
			this._linkInteractive.Text = resources.GetString("_linkInteractive.Text");
			this._linkInteractive.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkInteractive.TextAlign")));
			this._linkInteractive.Visible = ((bool)(resources.GetObject("_linkInteractive.Visible")));
			this._linkInteractive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnI3Clicked);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// _label3rdParty
			// 
			this._label3rdParty.AccessibleDescription = resources.GetString("_label3rdParty.AccessibleDescription");
			this._label3rdParty.AccessibleName = resources.GetString("_label3rdParty.AccessibleName");
			this._label3rdParty.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_label3rdParty.Anchor")));
			this._label3rdParty.AutoSize = ((bool)(resources.GetObject("_label3rdParty.AutoSize")));
			this._label3rdParty.BackColor = System.Drawing.Color.Transparent;
			this._label3rdParty.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_label3rdParty.Dock")));
			this._label3rdParty.Enabled = ((bool)(resources.GetObject("_label3rdParty.Enabled")));
			this._label3rdParty.Font = ((System.Drawing.Font)(resources.GetObject("_label3rdParty.Font")));
			this._label3rdParty.Image = ((System.Drawing.Image)(resources.GetObject("_label3rdParty.Image")));
			this._label3rdParty.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_label3rdParty.ImageAlign")));
			this._label3rdParty.ImageIndex = ((int)(resources.GetObject("_label3rdParty.ImageIndex")));
			this._label3rdParty.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_label3rdParty.ImeMode")));
			this._label3rdParty.Location = ((System.Drawing.Point)(resources.GetObject("_label3rdParty.Location")));
			this._label3rdParty.Name = "_label3rdParty";
			this._label3rdParty.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_label3rdParty.RightToLeft")));
			this._label3rdParty.Size = ((System.Drawing.Size)(resources.GetObject("_label3rdParty.Size")));
			this._label3rdParty.TabIndex = ((int)(resources.GetObject("_label3rdParty.TabIndex")));
			this._label3rdParty.Text = resources.GetString("_label3rdParty.Text");
			this._label3rdParty.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_label3rdParty.TextAlign")));
			this._label3rdParty.Visible = ((bool)(resources.GetObject("_label3rdParty.Visible")));
			// 
			// I3About
			// 
			this.AcceptButton = this._btOK;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this._btOK;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this._label3rdParty);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._linkInteractive);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this._linkSupport);
			this.Controls.Add(this._linkCommunity);
			this.Controls.Add(this._linkFeedback);
			this.Controls.Add(this._linkI3);
			this.Controls.Add(this._lbIC);
			this.Controls.Add(this._lbRights);
			this.Controls.Add(this._lbAppName);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this._btOK);
			this.Controls.Add(this._lbWarning);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "I3About";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Handles Click for both _linkI3 and pictureBox1.
		/// </summary>
		private void OnI3Click(object sender, System.EventArgs e)
		{
            GotoI3Home();
		}

        private void OnMinevelClick(object sender, System.EventArgs e)
        {
            GotoMinevelHome();
        }

		private void OnOk(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnI3Clicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            GotoI3Home();
		}

        public static void GotoI3Home()
        {
            LaunchURL(Localization.LoadString("URL_HOME"));
        }

        public static void GotoMinevelHome()
        {
            LaunchURL(Localization.LoadString("URL_MINEVEL_HOME"));
        }

        public static void GotoI3Support()
        {
            LaunchURL(Localization.LoadString("URL_SUPPORT"));
        }

        public static void GotoI3Community()
        {
            LaunchURL(Localization.LoadString("URL_COMMUNITY"));
        }

        public static void GotoI3Feedback()
        {
            LaunchURL(Localization.LoadString("URL_FEEDBACK"));
        }

        /// <summary>
        /// Any exception from Process.Start is not caught here, so it reaches the click handler
        /// that called this method.
        /// </summary>
        private static void LaunchURL(string url)
        {
            System.Diagnostics.Process.Start(url);
        }

		private void OnSupportClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            GotoI3Support();
		}

		private void OnCommunityClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            GotoI3Community();
		}

		private void OnFeedbackClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            GotoI3Feedback();
		}
	}
}
