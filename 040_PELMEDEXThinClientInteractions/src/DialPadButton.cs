/*
 * A dial pad key whose whole face is drawn by a pluggable IButtonRenderer. Paint hands the
 * Graphics to Renderer.Render, which reads the colors, texts, state flags and GlowAlpha exposed
 * here. Mouse enter and leave switch between two 5 ms WinForms timers that step glowAlpha up or
 * down. Mouse down marks the key Pressed at full glow, and mouse up returns it to Hover. A Click,
 * a Space key release or a call to Push raises OnButtonPress with the Label text, and Push also
 * starts a one-shot pushTimer whose Elapsed handler clears the pressed look and fades the glow
 * out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using PELMEDEX.Common.UI.CustomControls.DialPad;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Glowing dial pad button that raises OnButtonPress with its label.
	/// </summary>
	public class DialPadButton : Button, IDialButton
	{
		/// <summary>
		/// Event data for OnButtonPress; the button fills Digit with its Label text as it stands.
		/// </summary>
		public class DialButtonEventArgs : EventArgs
		{
			readonly private string _strDigit;

			public DialButtonEventArgs(string strDigit)
			{
				this._strDigit = strDigit;
			}

			public string Digit
			{
				get
				{
					return this._strDigit;
				}
			}
		}//end class

		public delegate void OnButtonPressHandler(object sender, DialButtonEventArgs e);

		/// <summary>
		/// Visual state the renderer reads through IsHotTracked and IsPushed; it stays None until
		/// the mouse, keyboard or Push changes it.
		/// </summary>
		private enum State
		{
			None,
			Hover,
			Pressed
		}

        private Color foreColor = Color.White;
		private int cornerRadius = 8;
		private Color highlightColor = Color.White;
		private Color buttonColor = Color.Black;
		private Color glowColor = Color.FromArgb(141, 189, 255);
		private Color baseColor = Color.Black;
		private State buttonState;
		private string topText = string.Empty;
		private string bottomText = string.Empty;
		/// <summary>
		/// Glow opacity from 0 to 255, which the fade timers move in steps of 30 and StopFade
		/// forces to 255; the renderer uses it as the alpha of the glow's center color.
		/// </summary>
		private int glowAlpha;
		private bool useBoldFont = true;
		/// <summary>
		/// Set by a Space key release so that MouseUp raises Click itself; the mouse path leaves
		/// Click to the base Button.
		/// </summary>
		private bool calledByKey;
		/// <summary>
		/// Each button gets its own renderer instance by default; assigning Renderer replaces it
		/// without repainting.
		/// </summary>
		private IButtonRenderer buttonRenderer = new GlowGradiantButtonRenderer();
		private OnButtonPressHandler buttonPressHandler;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// Runs once per Push because AutoReset is false, and SynchronizingObject makes Elapsed run
		/// on this control's thread; no Interval is set here, so the timer's default applies.
		/// </summary>
		private System.Timers.Timer pushTimer;
		private System.Windows.Forms.Timer fadeIn;
		private System.Windows.Forms.Timer fadeOut;
	
		public DialPadButton()
		{
			//  This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// User painting with double buffering lets the renderer draw every pixel without
			// flicker, and ResizeRedraw repaints the whole face after a size change.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, true);        
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.UserPaint, true);
		}
		
		/// <summary>
		/// Starting from 0 the values go 30, 60, ... 240; then 240 + 30 = 270 reaches the cap, so
		/// alpha is clamped to 255 and the timer stops after the ninth tick.
		/// </summary>
		private void fadeIn_Tick(object sender, System.EventArgs e)
		{
			if(glowAlpha + 30 >= 255)
			{
				glowAlpha = 255;
				fadeIn.Stop();
			}
			else
			{
				glowAlpha += 30;
			}
			
			this.Invalidate();
		}
		
		
		/// <summary>
		/// Starting from 255 the values go 225, ... 15; then 15 - 30 is not above 0, so alpha lands
		/// on 0 and the timer stops.
		/// </summary>
		private void fadeOut_Tick(object sender, System.EventArgs e)
		{
			if(this.glowAlpha - 30 <= 0)
			{
				this.glowAlpha = 0;
				fadeOut.Stop();
			}
			else
			{
				this.glowAlpha -= 30;
			}
			
			this.Invalidate();
		}
		
		
		/// <summary>
		/// Ends the pressed look that Push starts; fadeIn is stopped first so the two timers never
		/// move glowAlpha in opposite directions.
		/// </summary>
		private void pushTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			this.buttonState = State.None;
			fadeIn.Stop();
			fadeOut.Start();
			this.Invalidate();
		}
		
		
		private void DialPadButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.Renderer.Render(e.Graphics, this);
		}
		
		
		/// <summary>
		/// Space becomes a synthetic left-button MouseUp so the keyboard shares the mouse path, and
		/// the flag set here makes that path also raise Click.
		/// </summary>
		private void DialPadButton_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Space)
			{
				MouseEventArgs pseudoArgs = new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0);
				this.calledByKey = true;
				this.DialPadButton_MouseUp(sender, pseudoArgs);
			}
		}
		
		
		/// <summary>
		/// A Space press shows the pressed state through the same MouseDown handler; no press event
		/// is raised until the key comes up.
		/// </summary>
		private void DialPadButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Space)
			{
				MouseEventArgs pseudoArgs = new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0);
				this.DialPadButton_MouseDown(sender, pseudoArgs);
			}
		}
		
		
		private void DialPadButton_MouseEnter(object sender, System.EventArgs e)
		{
			this.buttonState = State.Hover;
			fadeOut.Stop();
			fadeIn.Start();
		}
		

		private void DialPadButton_MouseLeave(object sender, System.EventArgs e)
		{
			this.buttonState = State.None;
			fadeIn.Stop();
			fadeOut.Start();
		}


		/// <summary>
		/// Returns to Hover at the glowAlpha StopFade left, with both fades stopped; the flag is
		/// cleared after OnClick so each key release triggers one press.
		/// </summary>
		private void DialPadButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				this.buttonState = State.Hover;
				fadeIn.Stop();
				fadeOut.Stop();
				this.Invalidate();
				if(this.calledByKey)
				{
					this.OnClick(EventArgs.Empty);
					this.calledByKey = false;
				}//end if
			}//end if
		}//end func


		private void DialPadButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				this.buttonState = State.Pressed;
				StopFade();
				this.Invalidate();
			}
		}
		

		/// <summary>
		/// The Region is a rounded rectangle one pixel larger on each side, so for a 100x32 button
		/// the path spans (-1,-1) to (101,33), and the corners outside it are cut from the window
		/// shape.
		/// </summary>
		private void DialPadButton_Resize(object sender, System.EventArgs e)
		{
			Rectangle rect = this.ClientRectangle;
			rect.X -= 1;
			rect.Y -= 1;
			rect.Width += 2;
			rect.Height += 2;
			
			using(GraphicsPath gp = GlowGradiantButtonRenderer.RoundRect(rect, this.CornerRadius, this.CornerRadius, this.CornerRadius, this.CornerRadius))
			{
				this.Region = new Region(gp);
			}
		}
		

		private void DialPadButton_Click(object sender, System.EventArgs e)
		{
			//at this point, I am guessing the user actually hit the button somehow...
			//call the notify method
			InvokeOnButtonPress();
		}
		
		
		/// <summary>
		/// Presses the key from code: it draws the pressed state, raises OnButtonPress at once, and
		/// leaves pushTimer to restore the idle look later.
		/// </summary>
		public void Push()
		{
			//give the control input focus
			this.Focus();
			// Pumps pending messages so the focus change is handled before the state change and
			// the event.
			Application.DoEvents();
			
			this.buttonState = State.Pressed;
			this.StopFade();
			//Sends the message 
			InvokeOnButtonPress();

			// The timer only undoes the visual state, because the press event has already been
			// sent above.
			this.pushTimer.Start();
			//Give focus back to parent (DialPadControl) to create a modeless experience
			this.Parent.Focus();
		}//end func


		/// <summary>
		/// Holds the glow at full strength, which gives the pressed look in both MouseDown and
		/// Push.
		/// </summary>
		private void StopFade()
		{
			this.glowAlpha = 255;
			fadeIn.Stop();
			fadeOut.Stop();
			this.Invalidate();
		}

		
		//The button was pressed so notify the method to whomever is connected
		private void InvokeOnButtonPress()
		{
			// Handlers receive the Label text (topText); when nothing is subscribed, the press is
			// dropped.
			if( this.buttonPressHandler != null )
			{
				this.buttonPressHandler(this, new DialButtonEventArgs( this.topText ));
			}//end if
		}//end func

		#region IDialButton Members

		/// <summary>
		/// This setter and the other appearance setters call Refresh, which repaints synchronously,
		/// so each property change costs one repaint.
		/// </summary>
		[Localizable(true)]
		public string Label
		{
			get
			{
				return this.topText;
			}

			set
			{
				topText = value;
				this.Refresh();
			}
		}

		[Localizable(true)]
		public string Letters
		{
			get
			{
				return this.bottomText;
			}
			set
			{
				this.bottomText = value;
				this.Refresh();
			}
		}

		[Localizable(true)]
		public override Color ForeColor
		{
			get
			{
				return this.foreColor;
			}

			set
			{
				this.foreColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// The renderer uses this radius for every corner and the Resize handler uses it for the
		/// Region; the setter only repaints, so the Region keeps the old radius until the next
		/// resize.
		/// </summary>
		public int CornerRadius
		{
			get
			{
				return this.cornerRadius;
			}

			set
			{
				this.cornerRadius = value;
				this.Refresh();
			}
		}

		[Localizable(true)]
		public Color HighlightColor
		{
			get
			{
				return this.highlightColor;
			}

			set
			{
				this.highlightColor = value;
				this.Refresh();
			}
		}

		[Localizable(true)]
		public Color ButtonColor
		{
			get
			{
				return this.buttonColor;
			}

			set
			{
				this.buttonColor = value;
				this.Refresh();
			}
		}

		[Localizable(true)]
		public Color GlowColor
		{
			get
			{
				return this.glowColor;
			}

			set
			{
				this.glowColor = value;
				this.Refresh();
			}
		}

		[Localizable(true)]
		public Color BaseColor
		{
			get
			{
				return this.baseColor;
			}

			set
			{
				this.baseColor = value;
				this.Refresh();
			}
		}

		public IButtonRenderer Renderer
		{
			get
			{
				return this.buttonRenderer;
			}

			set
			{
				this.buttonRenderer = value;
			}
		}

		public bool IsDisabled
		{
			get {return !this.Enabled;}
		}

		public bool IsHotTracked
		{
			get{return this.buttonState == State.Hover;}
		}

		/// <summary>
		/// Unlike the other appearance setters, this one does not repaint.
		/// </summary>
		public bool UseBoldFont
		{
			get{return this.useBoldFont;}
			set{this.useBoldFont = value;}
		}


		public bool IsPushed
		{
			get{return this.buttonState == State.Pressed;}
		}

		#endregion

		#region IButton Members

		/// <summary>
		/// GlowGradiantButtonRenderer reads this value to set the alpha of the glow center.
		/// </summary>
		internal int GlowAlpha
		{
			get{return this.glowAlpha;}
		}


		/// <summary>
		/// The event is backed by the private delegate field so InvokeOnButtonPress can test it for
		/// null and call it directly.
		/// </summary>
		public event OnButtonPressHandler OnButtonPress
		{
			add{this.buttonPressHandler += value;}
			remove{this.buttonPressHandler -= value;}
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pushTimer = new System.Timers.Timer();
			this.fadeIn = new System.Windows.Forms.Timer(this.components);
			this.fadeOut = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pushTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// pushTimer
			// 
			this.pushTimer.AutoReset = false;
			this.pushTimer.SynchronizingObject = this;
			this.pushTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.pushTimer_Elapsed);
			// 
			// fadeIn
			// 
			this.fadeIn.Interval = 5;
			this.fadeIn.Tick += new System.EventHandler(this.fadeIn_Tick);
			// 
			// fadeOut
			// 
			this.fadeOut.Interval = 5;
			this.fadeOut.Tick += new System.EventHandler(this.fadeOut_Tick);
			// 
			// DialPadButton
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "DialPadButton";
			this.Size = new System.Drawing.Size(100, 32);
			this.MouseLeave += new System.EventHandler(this.DialPadButton_MouseLeave);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DialPadButton_Paint);
			this.Click += new System.EventHandler(this.DialPadButton_Click);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DialPadButton_KeyUp);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DialPadButton_MouseDown);
			this.Resize += new System.EventHandler(this.DialPadButton_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DialPadButton_MouseUp);
			this.MouseEnter += new System.EventHandler(this.DialPadButton_MouseEnter);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DialPadButton_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pushTimer)).EndInit();
			this.ResumeLayout(false);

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
	}
}
