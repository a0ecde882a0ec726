/*
 * Displays one statistic as a name label and a value label inside a bordered panel, with its
 * layout read from the assembly's resources. Hovering over the control, its panel or either label
 * switches the panel to tooltip colours and darkens the control's own background, and leaving
 * restores the normal control colours.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.QueueStats
{
	#region StatItem

	[Designer(typeof(HorzizontalSizeDesigner))]
	internal class StatItem : System.Windows.Forms.UserControl
	{
		#region Variables

		private System.Windows.Forms.Panel	_panelBorder;
		private System.Windows.Forms.Label	_lbName;
		private System.Windows.Forms.Label	_lbValue;

		private System.ComponentModel.Container components = null;

		#endregion

		#region Construction

		public StatItem()
		{
			InitializeComponent();
		}

		#endregion

		#region Designer Properties

		[Localizable(true)]
		public string StatName
		{
			get { return _lbName.Text; }
			set { _lbName.Text = value; }
		}

		public string StatValue
		{
			get { return _lbValue.Text; }
			set { _lbValue.Text = value; }
		}

		/// <summary>
		/// The narrowest width that fits both labels side by side plus 10 pixels of spacing; with a
		/// 40-pixel value and a 60-pixel name it is 110. It is hidden from the property grid
		/// because it is derived.
		/// </summary>
		[Browsable(false)]
		public int MinimumWidth
		{
			get { return _lbValue.Width + _lbName.Width + 10; }
		}

		#endregion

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StatItem));
			this._panelBorder = new System.Windows.Forms.Panel();
			this._lbValue = new System.Windows.Forms.Label();
			this._lbName = new System.Windows.Forms.Label();
			this._panelBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelBorder
			// 
			this._panelBorder.AccessibleDescription = resources.GetString("_panelBorder.AccessibleDescription");
			this._panelBorder.AccessibleName = resources.GetString("_panelBorder.AccessibleName");
			this._panelBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelBorder.Anchor")));
			this._panelBorder.AutoScroll = ((bool)(resources.GetObject("_panelBorder.AutoScroll")));
			this._panelBorder.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelBorder.AutoScrollMargin")));
			this._panelBorder.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelBorder.AutoScrollMinSize")));
			this._panelBorder.BackColor = System.Drawing.SystemColors.Control;
			this._panelBorder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelBorder.BackgroundImage")));
			this._panelBorder.Controls.Add(this._lbValue);
			this._panelBorder.Controls.Add(this._lbName);
			this._panelBorder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelBorder.Dock")));
			this._panelBorder.Enabled = ((bool)(resources.GetObject("_panelBorder.Enabled")));
			this._panelBorder.Font = ((System.Drawing.Font)(resources.GetObject("_panelBorder.Font")));
			this._panelBorder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelBorder.ImeMode")));
			this._panelBorder.Location = ((System.Drawing.Point)(resources.GetObject("_panelBorder.Location")));
			this._panelBorder.Name = "_panelBorder";
			this._panelBorder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelBorder.RightToLeft")));
			this._panelBorder.Size = ((System.Drawing.Size)(resources.GetObject("_panelBorder.Size")));
			this._panelBorder.TabIndex = ((int)(resources.GetObject("_panelBorder.TabIndex")));
			this._panelBorder.Text = resources.GetString("_panelBorder.Text");
			this._panelBorder.Visible = ((bool)(resources.GetObject("_panelBorder.Visible")));
			this._panelBorder.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this._panelBorder.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// _lbValue
			// 
			this._lbValue.AccessibleDescription = resources.GetString("_lbValue.AccessibleDescription");
			this._lbValue.AccessibleName = resources.GetString("_lbValue.AccessibleName");
			this._lbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbValue.Anchor")));
			this._lbValue.AutoSize = ((bool)(resources.GetObject("_lbValue.AutoSize")));
			this._lbValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbValue.Dock")));
			this._lbValue.Enabled = ((bool)(resources.GetObject("_lbValue.Enabled")));
			this._lbValue.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbValue.Font = ((System.Drawing.Font)(resources.GetObject("_lbValue.Font")));
			this._lbValue.Image = ((System.Drawing.Image)(resources.GetObject("_lbValue.Image")));
			this._lbValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbValue.ImageAlign")));
			this._lbValue.ImageIndex = ((int)(resources.GetObject("_lbValue.ImageIndex")));
			this._lbValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbValue.ImeMode")));
			this._lbValue.Location = ((System.Drawing.Point)(resources.GetObject("_lbValue.Location")));
			this._lbValue.Name = "_lbValue";
			this._lbValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbValue.RightToLeft")));
			this._lbValue.Size = ((System.Drawing.Size)(resources.GetObject("_lbValue.Size")));
			this._lbValue.TabIndex = ((int)(resources.GetObject("_lbValue.TabIndex")));
			this._lbValue.Text = resources.GetString("_lbValue.Text");
			this._lbValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbValue.TextAlign")));
			this._lbValue.Visible = ((bool)(resources.GetObject("_lbValue.Visible")));
			this._lbValue.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this._lbValue.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// _lbName
			// 
			this._lbName.AccessibleDescription = resources.GetString("_lbName.AccessibleDescription");
			this._lbName.AccessibleName = resources.GetString("_lbName.AccessibleName");
			this._lbName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbName.Anchor")));
			this._lbName.AutoSize = ((bool)(resources.GetObject("_lbName.AutoSize")));
			this._lbName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbName.Dock")));
			this._lbName.Enabled = ((bool)(resources.GetObject("_lbName.Enabled")));
			this._lbName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbName.Font = ((System.Drawing.Font)(resources.GetObject("_lbName.Font")));
			this._lbName.Image = ((System.Drawing.Image)(resources.GetObject("_lbName.Image")));
			this._lbName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbName.ImageAlign")));
			this._lbName.ImageIndex = ((int)(resources.GetObject("_lbName.ImageIndex")));
			this._lbName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbName.ImeMode")));
			this._lbName.Location = ((System.Drawing.Point)(resources.GetObject("_lbName.Location")));
			this._lbName.Name = "_lbName";
			this._lbName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbName.RightToLeft")));
			this._lbName.Size = ((System.Drawing.Size)(resources.GetObject("_lbName.Size")));
			this._lbName.TabIndex = ((int)(resources.GetObject("_lbName.TabIndex")));
			this._lbName.Text = resources.GetString("_lbName.Text");
			this._lbName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbName.TextAlign")));
			this._lbName.Visible = ((bool)(resources.GetObject("_lbName.Visible")));
			this._lbName.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this._lbName.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// StatItem
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this._panelBorder);
			this.DockPadding.All = 1;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "StatItem";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this._panelBorder.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Every part of the control wires both this handler and OnMouseLeave, so the highlight
		/// follows the pointer over the labels as well as over the panel.
		/// </summary>
		private void OnMouseEnter( object sender, EventArgs e )
		{
			_panelBorder.BackColor = SystemColors.Info;
			_panelBorder.ForeColor = SystemColors.InfoText;
			this.BackColor = SystemColors.ControlDark;
		}

		private void OnMouseLeave( object sender, EventArgs e )
		{
			_panelBorder.BackColor = SystemColors.Control;
			_panelBorder.ForeColor = SystemColors.ControlText;
			this.BackColor = SystemColors.Control;
		}

		#endregion
	}
	#endregion
}
