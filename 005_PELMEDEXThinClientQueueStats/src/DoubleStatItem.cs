/*
 * A user control that shows one statistic row: a name label and two value labels, whose texts are
 * exposed as localizable string properties. InitializeComponent loads each label's and the
 * control's layout and text from this class's resources. It then wires the mouse enter and leave
 * events of the control and of all three labels to one pair of handlers. While HighlightRow is
 * true, those handlers tint the whole row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.QueueStats
{
    [Designer(typeof(HorzizontalSizeDesigner))]
	internal class DoubleStatItem : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label _valueTwo;
		private System.Windows.Forms.Label _valueOne;
		private System.Windows.Forms.Label _statName;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DoubleStatItem()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		[Localizable(true)]
		public string StatName
		{
			get{return _statName.Text;}
			set{_statName.Text = value;}
		}

		/// <summary>
		/// Backed by _valueOne, while AgentValue is backed by _valueTwo.
		/// </summary>
		[Localizable(true)]
		public string WorkgroupValue
		{
			get{return _valueOne.Text;}
			set{_valueOne.Text = value;}
		}

		[Localizable(true)]
		public string AgentValue
		{
			get{return _valueTwo.Text;}
			set{_valueTwo.Text = value;}
		}

        /// <summary>
        /// Starts true to match the DefaultValue attribute below.
        /// </summary>
        bool _bHightlightRow = true;
        [DefaultValue(true)]
        public bool HighlightRow
        {
            set
            {
                // Takes effect on the next enter or leave event, so colors already applied stay
                // until then.
                _bHightlightRow = value;
            }
            get
            {
                return _bHightlightRow;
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


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DoubleStatItem));
			this._valueTwo = new System.Windows.Forms.Label();
			this._valueOne = new System.Windows.Forms.Label();
			this._statName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _valueTwo
			// 
			this._valueTwo.AccessibleDescription = resources.GetString("_valueTwo.AccessibleDescription");
			this._valueTwo.AccessibleName = resources.GetString("_valueTwo.AccessibleName");
			this._valueTwo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_valueTwo.Anchor")));
			this._valueTwo.AutoSize = ((bool)(resources.GetObject("_valueTwo.AutoSize")));
			this._valueTwo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_valueTwo.Dock")));
			this._valueTwo.Enabled = ((bool)(resources.GetObject("_valueTwo.Enabled")));
			this._valueTwo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._valueTwo.Font = ((System.Drawing.Font)(resources.GetObject("_valueTwo.Font")));
			this._valueTwo.Image = ((System.Drawing.Image)(resources.GetObject("_valueTwo.Image")));
			this._valueTwo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_valueTwo.ImageAlign")));
			this._valueTwo.ImageIndex = ((int)(resources.GetObject("_valueTwo.ImageIndex")));
			this._valueTwo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_valueTwo.ImeMode")));
			this._valueTwo.Location = ((System.Drawing.Point)(resources.GetObject("_valueTwo.Location")));
			this._valueTwo.Name = "_valueTwo";
			this._valueTwo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_valueTwo.RightToLeft")));
			this._valueTwo.Size = ((System.Drawing.Size)(resources.GetObject("_valueTwo.Size")));
			this._valueTwo.TabIndex = ((int)(resources.GetObject("_valueTwo.TabIndex")));
			this._valueTwo.Text = resources.GetString("_valueTwo.Text");
			this._valueTwo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_valueTwo.TextAlign")));
			this._valueTwo.Visible = ((bool)(resources.GetObject("_valueTwo.Visible")));
			this._valueTwo.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this._valueTwo.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// _valueOne
			// 
			this._valueOne.AccessibleDescription = resources.GetString("_valueOne.AccessibleDescription");
			this._valueOne.AccessibleName = resources.GetString("_valueOne.AccessibleName");
			this._valueOne.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_valueOne.Anchor")));
			this._valueOne.AutoSize = ((bool)(resources.GetObject("_valueOne.AutoSize")));
			this._valueOne.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_valueOne.Dock")));
			this._valueOne.Enabled = ((bool)(resources.GetObject("_valueOne.Enabled")));
			this._valueOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._valueOne.Font = ((System.Drawing.Font)(resources.GetObject("_valueOne.Font")));
			this._valueOne.Image = ((System.Drawing.Image)(resources.GetObject("_valueOne.Image")));
			this._valueOne.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_valueOne.ImageAlign")));
			this._valueOne.ImageIndex = ((int)(resources.GetObject("_valueOne.ImageIndex")));
			this._valueOne.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_valueOne.ImeMode")));
			this._valueOne.Location = ((System.Drawing.Point)(resources.GetObject("_valueOne.Location")));
			this._valueOne.Name = "_valueOne";
			this._valueOne.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_valueOne.RightToLeft")));
			this._valueOne.Size = ((System.Drawing.Size)(resources.GetObject("_valueOne.Size")));
			this._valueOne.TabIndex = ((int)(resources.GetObject("_valueOne.TabIndex")));
			this._valueOne.Text = resources.GetString("_valueOne.Text");
			this._valueOne.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_valueOne.TextAlign")));
			this._valueOne.Visible = ((bool)(resources.GetObject("_valueOne.Visible")));
			this._valueOne.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this._valueOne.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// _statName
			// 
			this._statName.AccessibleDescription = resources.GetString("_statName.AccessibleDescription");
			this._statName.AccessibleName = resources.GetString("_statName.AccessibleName");
			this._statName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_statName.Anchor")));
			this._statName.AutoSize = ((bool)(resources.GetObject("_statName.AutoSize")));
			this._statName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_statName.Dock")));
			this._statName.Enabled = ((bool)(resources.GetObject("_statName.Enabled")));
			this._statName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._statName.Font = ((System.Drawing.Font)(resources.GetObject("_statName.Font")));
			this._statName.Image = ((System.Drawing.Image)(resources.GetObject("_statName.Image")));
			this._statName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_statName.ImageAlign")));
			this._statName.ImageIndex = ((int)(resources.GetObject("_statName.ImageIndex")));
			this._statName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_statName.ImeMode")));
			this._statName.Location = ((System.Drawing.Point)(resources.GetObject("_statName.Location")));
			this._statName.Name = "_statName";
			this._statName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_statName.RightToLeft")));
			this._statName.Size = ((System.Drawing.Size)(resources.GetObject("_statName.Size")));
			this._statName.TabIndex = ((int)(resources.GetObject("_statName.TabIndex")));
			this._statName.Text = resources.GetString("_statName.Text");
			this._statName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_statName.TextAlign")));
			this._statName.Visible = ((bool)(resources.GetObject("_statName.Visible")));
			this._statName.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this._statName.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// DoubleStatItem
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this._statName);
			this.Controls.Add(this._valueTwo);
			this.Controls.Add(this._valueOne);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DoubleStatItem";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.ResumeLayout(false);

		}
		#endregion


        private void OnMouseEnter(object sender, System.EventArgs e)
        {
            if (_bHightlightRow)
            {
                // The labels set no BackColor of their own, so they inherit this color and the
                // whole row changes.
                this.BackColor = SystemColors.Info;
                this.ForeColor = SystemColors.InfoText;

            }
        }

        // this event handler is called when the mouse cursor leaves
        // the row
        private void OnMouseLeave(object sender, System.EventArgs e)
        {
            if (_bHightlightRow)
            {
                // Restores the system control colors, not whatever colors the row had before it
                // was highlighted.
                this.BackColor = SystemColors.Control;
                this.ForeColor = SystemColors.ControlText;

            }
        }
	}
}
