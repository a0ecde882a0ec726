using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// A User control that manages a panel that expands and collapses based on the click of the mouse Also has rollover functionality that was not standard with the .NET expander controls
	/// </summary>
	[Designer(typeof(ExpanderPanelDesigner))]
	public class ExpanderPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label _displayLabel;
		private System.Windows.Forms.PictureBox _expandoImage;
		private System.ComponentModel.IContainer components = null;
		private string _expandedText = string.Empty;
		private string _collapsedText = string.Empty;
		/// <summary>
		/// Info colour by default so hovering shows a tooltip-like background.
		/// </summary>
		private Color _hoverColor	 = System.Drawing.SystemColors.Info;
		/// <summary>
		/// Holds the back colour from before hovering so Unhover can put it back.
		/// </summary>
		private Color _tempColorStorage;
		private bool _expanded; 
		public event System.EventHandler ExpandedChanged;
		/// <summary>
		/// The image to be displayed when the control is in the expanded state and is not moused over
		/// </summary>
		private Image _normalExpandImage;
		/// <summary>
		/// The displayed horvering state is expanded image
		/// </summary>
		private Image _hoverExpandImage;
		/// <summary>
		/// the image to be displayed when the control is collapsed 
		/// </summary>
		private Image _normalCollapseImage;
		/// <summary>
		/// The image to be displayed when the control is collapsed  and the mouse mathes are hovering over it 
		/// </summary>
		private Image _hoverCollapseImage;
		/// <summary>
		/// internal flag to determine if the mouse is hovering over the control
		/// </summary>
		private bool _hovering;
		/// <summary>
		/// Default constructor
		/// </summary>
		public ExpanderPanel()
		{
			this.InitializeComponent();
			//load the appropriate resources from localization.resx 
			_collapsedText = Localization.LoadString("EXPANDER_SHOW_ADDRESSBOOK");
			// Both strings are read once here; setting the properties later overrides them.
			_expandedText = Localization.LoadString("EXPANDER_HIDE_ADDRESSBOOK");
		
			//we need to generate a tempStorage for the original backcolor
			_tempColorStorage = this.BackColor;
			//generate the image resources from the embedded resx
			_normalExpandImage = this.LoadImageFromRes("PELMEDEX.ThinFax.MainForm.res.expand_normal.png");
			// A missing resource leaves the image null and the picture box shows nothing in that
			// state.
			_hoverExpandImage = this.LoadImageFromRes("PELMEDEX.ThinFax.MainForm.res.expand_hover.png");
			_normalCollapseImage = this.LoadImageFromRes("PELMEDEX.ThinFax.MainForm.res.collapse_normal.png");
			_hoverCollapseImage = this.LoadImageFromRes("PELMEDEX.ThinFax.MainForm.res.collapse_hover.png");

			//render the initial state
			this.SetImage(false);
		}

		/// <summary>
		/// Public Exposure of the expanded state 
		/// </summary>
		public bool Expanded
		{
			get{ return this._expanded; }
			// Raises the event only on a real change, so setting the same value twice fires once.
			set
			{
				if (this._expanded != value)
				{
					this._expanded = value;
					this.OnExpandedChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Generic Image from resource loader. Due to the strange way that we cannot set the Build Action of an Embedded Image it's easier to pull the resource 
		/// </summary>
		/// <param name="strResource"></param>
		/// <returns></returns>
		private Image LoadImageFromRes (string strResource)
		{
			Image img = null;
			// The stream stays open because Image.FromStream needs it for the whole life of the
			// image.
			System.IO.Stream rsrcStr = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
			if (rsrcStr != null)
			{
				img = Image.FromStream(rsrcStr);
			}
			return img;
		}


		/// <summary>
		/// The Image to be displayed when the control is in the expanded state and is not moused over
		/// </summary>
		public Image NormalExpandImage 
		{
			get{ return _normalExpandImage; }
			set{ _normalExpandImage = value; }
		}
		/// <summary>
		/// The displayed horvering state is expanded image
		/// </summary>
		public Image HoverExpandImage
		{
			get{ return _hoverExpandImage; }
			set{ _hoverExpandImage  = value; }
		}
		/// <summary>
		/// the image to be displayed when the control is collapsed 
		/// </summary>
		public Image NormalCollapseImage
		{
			get{ return _normalCollapseImage; }
			set{ _normalCollapseImage = value; }
		}
		/// <summary>
		///	The image to be displayed when the control is collapsed  and the mouse mathes are hovering over it 
		/// </summary> 
		public Image HoverCollapseImage
		{
			get{ return _hoverCollapseImage; }
			set{ _hoverCollapseImage = value; }
		}
		/// <summary>
		/// Text displayed in the Panel
		/// </summary>
		[Description("The text displayed in the panel"),Localizable(true)]
		public string DisplayTextCollapsed 
		{
			get{ return this._collapsedText;  }
			set
			{
				this._collapsedText = value;
				this.UpdateDisplayText();
			}
		}

		/// <summary>
		/// The text displayed in hte panel
		/// </summary>
		[Description("The text displayed in the panel"),Localizable(true)]
		public string DisplayTextExpanded
		{
			get{ return this._expandedText; }
			set
			{
				this._expandedText = value;
				this.UpdateDisplayText();
			}
		}


		/// <summary>
		/// Color To be used when rollover is initiated
		/// </summary>
		public Color HoverColor
		{
			get{ return _hoverColor; }
			set{ _hoverColor = value; }
		}

		/// <summary>
		/// performs the tasks of setting the image and the back color for the hover state
		/// </summary>
		private void Hover()
		{
			this._hovering = true;
			this.SetImage(this._hovering);
			// Saved at each hover start, so a back colour set while hovering is overwritten on
			// leave.
			this._tempColorStorage = this.BackColor;
			this.BackColor = _hoverColor;
		}
		/// <summary>
		/// performs the tasks of setting the image and the back color for the unhover state (i.e., clears the hover color and resubmits the original color specified on the designer )
		/// </summary>
		private void Unhover()
		{
			this._hovering = false;
			// Moving from the label to the panel fires leave then enter, so the colour flickers
			// back and forth without harm.
			this.SetImage(this._hovering);
			this.BackColor = _tempColorStorage;
		}

		/// <summary>
		/// processes the proper image and displayed image based on the expanded and hover states
		/// </summary>
		/// <param name="hover"></param>
		private void SetImage(bool hover)
		{
			// Expanded shows the collapse image and collapsed shows the expand image, because the
			// icon points to the action a click performs.
			if ( _expanded )
				this._expandoImage.Image = hover ? _hoverCollapseImage : _normalCollapseImage;
			else
				this._expandoImage.Image = hover ? _hoverExpandImage : _normalExpandImage;
		}

		/// <summary>
		/// Processes the Displayed text based on teh expanded state
		/// </summary>
		private void UpdateDisplayText()
		{
			this._displayLabel.Text = this._expanded ? _expandedText :_collapsedText;
		}

		/// <summary>
		/// Overriden to toggle the state 
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			// Base runs first, so Click handlers see the old state before the toggle.
			base.OnClick (e);
			this.Toggle();
		}
		
		/// <summary>
		/// Label and image clicks do not reach the panel's OnClick, so each toggles directly.
		/// </summary>
		private void _displayLabel_Click(object sender, System.EventArgs e)
		{
			this.Toggle();
		}

		private void _expandoImage_Click(object sender, System.EventArgs e)
		{
			this.Toggle();
		}

		/// <summary>
		/// Toggles teh expanded state
		/// </summary>
		private void Toggle()
		{
			// Sets the field rather than the property, because the property raises the event only
			// on change and here the event always fires.
			this._expanded = !this.Expanded;
			this.OnExpandedChanged(EventArgs.Empty);
		}
		/// <summary>
		/// internal method to process the sequential tasks when the expanded changes after a MouseEvent is fired 
		/// </summary>
		/// <param name="e"></param>
		protected void OnExpandedChanged(EventArgs e)
		{
			// try to set the image and update the display text. The unhover wasn't triggered as it should be when we retrive the 
			// DisplayRectangle from the Parent Control immediately afterwards
			
			try
			{
				// Keeps the current hover state so the icon stays highlighted while the pointer is
				// still over the control.
				this.SetImage(this._hovering);
				this.UpdateDisplayText();
				// Any exception from a listener is swallowed by the catch below, so handler
				// failures never reach the click.
				if (this.ExpandedChanged != null)
					this.ExpandedChanged(this,e);
			}
			catch
			{
			}
		}

		private void ExpanderPanel_MouseEnter(object sender, System.EventArgs e)
		{
			this.Hover();
		}

		private void ExpanderPanel_MouseLeave(object sender, System.EventArgs e)
		{
			this.Unhover();
		}
		private void _displayLabel_MouseEnter(object sender, System.EventArgs e)
		{
			this.Hover();
		}

		private void _displayLabel_MouseLeave(object sender, System.EventArgs e)
		{
			this.Unhover();
		}

		private void _expandoImage_MouseEnter(object sender, System.EventArgs e)
		{
			this.Hover();
		}

		private void _expandoImage_MouseLeave(object sender, System.EventArgs e)
		{
			this.Unhover();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The four images are not released here; they live as long as the control's consumers
			// keep them.
			if( disposing )
			{
				if (components != null) 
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
			this._displayLabel = new System.Windows.Forms.Label();
			this._expandoImage = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this._expandoImage)).BeginInit();
			this.SuspendLayout();
			// 
			// _displayLabel
			// 
			this._displayLabel.AutoSize = true;
			this._displayLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this._displayLabel.ForeColor = System.Drawing.SystemColors.Highlight;
			this._displayLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._displayLabel.Location = new System.Drawing.Point(3, 2);
			this._displayLabel.Name = "_displayLabel";
			this._displayLabel.Size = new System.Drawing.Size(104, 13);
			this._displayLabel.TabIndex = 1;
			this._displayLabel.Text = "Click here to expand";
			this._displayLabel.MouseLeave += new System.EventHandler(this._displayLabel_MouseLeave);
			this._displayLabel.Click += new System.EventHandler(this._displayLabel_Click);
			this._displayLabel.MouseEnter += new System.EventHandler(this._displayLabel_MouseEnter);
			// 
			// _expandoImage
			// 
			this._expandoImage.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this._expandoImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._expandoImage.Location = new System.Drawing.Point(466, 1);
			this._expandoImage.Name = "_expandoImage";
			this._expandoImage.Size = new System.Drawing.Size(16, 16);
			this._expandoImage.TabIndex = 2;
			this._expandoImage.TabStop = false;
			this._expandoImage.MouseLeave += new System.EventHandler(this._expandoImage_MouseLeave);
			this._expandoImage.Click += new System.EventHandler(this._expandoImage_Click);
			this._expandoImage.MouseEnter += new System.EventHandler(this._expandoImage_MouseEnter);
			// 
			// ExpanderPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._expandoImage);
			this.Controls.Add(this._displayLabel);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.MaximumSize = new System.Drawing.Size(9999, 18);
			this.MinimumSize = new System.Drawing.Size(0, 18);
			this.Name = "ExpanderPanel";
			this.Size = new System.Drawing.Size(486, 18);
			this.MouseEnter += new System.EventHandler(this.ExpanderPanel_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.ExpanderPanel_MouseLeave);
			((System.ComponentModel.ISupportInitialize)(this._expandoImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}	
}
