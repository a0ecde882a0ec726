/*
 * Draws a twelve-button phone keypad as one WinForms control, lays the buttons out in a 4x3 grid,
 * and raises ButtonPushed when a button is clicked or a matching key is released. The _DialButtons
 * list is the shared state: mouse and key handlers set each button's IsPushed and IsHotTracked
 * flags, then invalidate, and OnPaint reads those flags while drawing each button through a
 * renderer picked from ButtonStyle on every paint. The buttons are built in OnHandleCreated, which
 * also takes focus and sets the keyboard hook; OnHandleDestroyed unsets it. Keys are turned into
 * label text by MatchKey and matched against each button's Label, so a button only reacts to keys
 * if its localized label equals that text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
	/// <summary>
	/// This control renders a basic DialPad,
	/// as a custom control!  The control is filled
	/// with DialButtons, which can be rendered in
	/// three types of ButtonRenderStyles:  Gel,
	/// System, and Custom.
	/// </summary>
	public class DialPad : Control
	{
		/// <summary>
		/// Occurs when a DialPad button is pushed.
		/// This event will only fire once per push.
		/// </summary>
		public event ButtonPushed ButtonPushed
        {
             // Synchronized locks the instance during add and remove, so subscribers added from
             // several threads at once all end up in the delegate.
             [MethodImpl(MethodImplOptions.Synchronized)]
             add
             {
                  _ButtonPushed += value;
             }

             [MethodImpl(MethodImplOptions.Synchronized)]
             remove
             {
                  _ButtonPushed -= value;
             }
        }

		#region Native Functions
		/// <summary>
		/// These uxtheme imports are called only from IsVisualStylesEnabled; if the DLL cannot be
		/// loaded, the call throws DllNotFoundException, which the getter catches.
		/// </summary>
		[DllImport("uxtheme.dll")]
		private static extern bool IsThemeActive( );

		[DllImport("uxtheme.dll")]
		private static extern bool IsAppThemed( );

		[DllImport("user32.dll")]
		private static extern IntPtr GetFocus( );
		#endregion

		#region Public Properties
		/// <summary>
		/// Returns whether the UI for the current
		/// operating system supports visual styles.
		/// Despite the name, Windows Classic and Windows
		/// 2000 are not supported.  Windows XP and 2003
		/// are.  This is admittedly a kinda klunky way to
		/// check, but it's the only thing I can think of
		/// that doesn't throw an exception.
		/// </summary>
		/// <returns>
		/// <b>true</b> if visual styles are supported, otherwise <b>false</b>.
		/// </returns>
		[Browsable(false)]
		public bool IsVisualStylesEnabled
		{
			get
			{
				bool ret;
				// All three checks must pass, and && stops early, so the uxtheme functions are
				// called only when the OS reports the Themes feature.
				try { ret = OSFeature.Feature.IsPresent(OSFeature.Themes) && DialPad.IsAppThemed() && DialPad.IsThemeActive(); }
				catch (DllNotFoundException) { ret = false; } // no uxtheme off Windows (Mono): classic renderer
				return ret;
			}
		}

		/// <summary>
		/// Sets/Gets the  button render style!
		/// </summary>
		[Description("Sets/Gets the button appearance style")]
		[Category("Appearance")]
		[DefaultValue(typeof(ButtonRenderStyle), "System")]
		[Browsable(true)]
		public ButtonRenderStyle ButtonStyle
		{
			get
			{
				return _ButtonStyle;
			}
			set
			{
				_ButtonStyle = value;
			}
		}

		/// <summary>
		/// Gets/Sets the button size
		/// </summary>
		[Description("Gets/Sets the button size in pixels")]
		[Category("Appearance")]
		[Browsable(true)]
		public Size ButtonSize
		{
			get
			{
				return new Size(_ButtonWidth, _ButtonHeight);
			}
			set
			{
				// The new size is stored even when no buttons exist yet, so buttons built later in
				// OnHandleCreated still use it.
				_ButtonWidth = value.Width;
				_ButtonHeight = value.Height;

				// InitializeComponent runs in the constructor before the list is assigned, so a
				// size applied there arrives here with a null list. Once the list exists, the
				// buttons are discarded and rebuilt at the new size, which also drops any pushed
				// or hot state.
				if (_DialButtons != null)
				{
					_DialButtons.Clear();
					CreateDialButtons();
					Invalidate();
				}

			}
		}

		/// <summary>
		/// Gets/Sets the custom button renderer
		/// </summary>
		[Description("Gets/Sets the custom button renderer")]
		[Category("Appearance")]
		[Browsable(true)]
		public IButtonRenderer ButtonRenderer
		{
			get
			{
				return _ButtonRenderer;
			}
			set
			{
				_ButtonRenderer = value;
			}
		}
		#endregion

		#region Private Members
        /// <summary>
        /// Holds the buttons in row order (1,2,3 / 4,5,6 / 7,8,9 / *,0,#). Handlers that stop at
        /// the first match depend on this order.
        /// </summary>
        private List<DialButton> _DialButtons;
		private int _ButtonWidth;
		private int _ButtonHeight;
		/// <summary>
		/// Gap in pixels between neighbouring buttons, used both across and down.
		/// </summary>
		private int _ButtonSpacing;
		/// <summary>
		/// Set and cleared by the focus overrides; OnPaint draws a focus rectangle around the whole
		/// control while it is true.
		/// </summary>
		private bool _HasFocus;
		private ButtonRenderStyle _ButtonStyle;
		private ButtonPushed _ButtonPushed;
		private bool _IsMouseInWindow;
		private IButtonRenderer _ButtonRenderer;
		/// <summary>
		/// Its key events are subscribed in the constructor, but it only starts reporting after
		/// SetHook in OnHandleCreated.
		/// </summary>
		private DialPadKeyboardHook _KeyboardHook;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructor
		/// <summary>
		/// Double buffering with all painting in WM_PAINT keeps the frequent Invalidate calls from
		/// the mouse and key handlers from flickering.
		/// </summary>
		public DialPad()
		{
			InitializeComponent();

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// Default buttons are 32x32 pixels with 8 pixels between them; see CreateDialButtons
			// for the coordinates this gives.
			_ButtonHeight = 32;
			_ButtonWidth = 32;
			_ButtonSpacing = 8;
			_IsMouseInWindow = false;
            _DialButtons = new List<DialButton>();
			_HasFocus = false;

			_KeyboardHook = new DialPadKeyboardHook();
			_KeyboardHook.OnKeyDown += new KeyEventHandler(_KeyboardHook_OnKeyDown);
			_KeyboardHook.OnKeyUp += new KeyEventHandler(_KeyboardHook_OnKeyUp);
		}

		/// <summary>
		/// A key is reported through the matching dial button only if MatchKey recognises it; any
		/// other key is ignored.
		/// </summary>
		private void _KeyboardHook_OnKeyUp(object sender, KeyEventArgs e)
		{
			StringBuilder key;
			if (MatchKey(e, out key))
				HandleNumberKeyUp(e, key.ToString());
		}

		private void _KeyboardHook_OnKeyDown(object sender, KeyEventArgs e)
		{
			StringBuilder key;
			if (MatchKey(e, out key))
				HandleNumberKeyDown(e, key.ToString());
		}

		/// <summary>
		/// Maps a key code to the text of a keypad label, using the phone layout for letters (A-C
		/// to 2, P-S to 7, W-Z to 9). It returns false and leaves the builder empty for any other
		/// key. Letters ignore Shift; for example, K gives "5".
		/// </summary>
		private bool MatchKey(KeyEventArgs e, out StringBuilder sbMatchedKey)
		{
			bool match = true;
			sbMatchedKey = new StringBuilder();

			switch (e.KeyCode)
			{
				case Keys.D0:
				case Keys.NumPad0:
					sbMatchedKey.Append("0");
					break;
				case Keys.D1:
				case Keys.NumPad1:
					sbMatchedKey.Append("1");
					break;
				case Keys.D2:
				case Keys.A:
				case Keys.B:
				case Keys.C:
				case Keys.NumPad2:
					sbMatchedKey.Append("2");
					break;
				case Keys.D3:
				case Keys.D:
				case Keys.E:
				case Keys.F:
				case Keys.NumPad3:
					// Only Shift with the top-row 3 gives "#". Shift+D, Shift+E and Shift+NumPad3
					// still give "3". The same rule applies to Shift+8 and "*" below.
					if (e.KeyCode == Keys.D3 && e.Shift)
						sbMatchedKey.Append("#");
					else
						sbMatchedKey.Append("3");
					break;
				case Keys.D4:
				case Keys.G:
				case Keys.H:
				case Keys.I:
				case Keys.NumPad4:
					sbMatchedKey.Append("4");
					break;
				case Keys.D5:
				case Keys.J:
				case Keys.K:
				case Keys.L:
				case Keys.NumPad5:
					sbMatchedKey.Append("5");
					break;
				case Keys.D6:
				case Keys.M:
				case Keys.N:
				case Keys.O:
				case Keys.NumPad6:
					sbMatchedKey.Append("6");
					break;
				case Keys.D7:
				case Keys.P:
				case Keys.Q:
				case Keys.R:
				case Keys.S:
				case Keys.NumPad7:
					sbMatchedKey.Append("7");
					break;
				case Keys.D8:
				case Keys.T:
				case Keys.U:
				case Keys.V:
				case Keys.NumPad8:
					if (e.KeyCode == Keys.D8 && e.Shift)
						sbMatchedKey.Append("*");
					else
						sbMatchedKey.Append("8");
					break;
				case Keys.D9:
				case Keys.W:
				case Keys.X:
				case Keys.Y:
				case Keys.Z:
				case Keys.NumPad9:
					sbMatchedKey.Append("9");
					break;
				case Keys.Multiply:
					sbMatchedKey.Append("*");
					break;
				default:
					match = false;
					break;
			}

			return match;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Adds the twelve buttons row by row, moving one button plus one gap each step. With the
		/// defaults (32 pixels, spacing 8), the columns start at x = 2, 42 and 82 and the rows at y
		/// = 2, 42, 82 and 122, so the grid covers 2..114 across and 2..154 down. The method only
		/// appends, so callers must clear the list first or check that it is empty. Only 2 to 9 get
		/// a letters string; the other buttons keep the empty default.
		/// </summary>
		private void CreateDialButtons( )
		{
			int initX = 2;
			int initY = 2;

			int offsetX = initX;
			int offsetY = initY;

			//ROW 1
			_DialButtons.Add(new DialButton(
				new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
				Localization.Instance().GetString("strButtonOne"), DialPadButton.OneButton));

			// Step to the next column: one button width plus one gap, which is 40 pixels with the
			// defaults.
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(
				new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonTwo"), DialPadButton.TwoButton, Localization.Instance().GetString("strButtonLabelTwo")));
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(
				new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonThree"), DialPadButton.ThreeButton, Localization.Instance().GetString("strButtonLabelThree")));

			//RESET X
			offsetX = initX;
			// Each later row starts 40 pixels lower with the defaults.
			offsetY += _ButtonSpacing + _ButtonHeight;

			//ROW 2
			_DialButtons.Add(new DialButton(
				new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonFour"), DialPadButton.FourButton, Localization.Instance().GetString("strButtonLabelFour")));
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonFive"), DialPadButton.FiveButton, Localization.Instance().GetString("strButtonLabelFive")));
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonSix"), DialPadButton.SixButton, Localization.Instance().GetString("strButtonLabelSix")));

			//RESET X
			offsetY += _ButtonSpacing + _ButtonHeight;

			//ROW 3
			offsetX = initX;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonSeven"), DialPadButton.SevenButton, Localization.Instance().GetString("strButtonLabelSeven")));
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonEight"), DialPadButton.EightButton, Localization.Instance().GetString("strButtonLabelEight")));
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonNine"), DialPadButton.NineButton, Localization.Instance().GetString("strButtonLabelNine")));

			//RESET X
			offsetY += _ButtonSpacing + _ButtonHeight;

			//ROW 4
			offsetX = initX;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonStar"), DialPadButton.StarButton));
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonZero"), DialPadButton.ZeroButton));
			offsetX += _ButtonSpacing + _ButtonWidth;
			_DialButtons.Add(new DialButton(new Rectangle(offsetX, offsetY, _ButtonWidth, _ButtonHeight),
                Localization.Instance().GetString("strButtonPound"), DialPadButton.PoundButton));
			offsetX = initX;
			offsetY += _ButtonSpacing + _ButtonHeight;
		}
		#endregion

		#region Overriden Events
		/// <summary>
		/// A new renderer is chosen on every paint, so a change to ButtonStyle or to the theme
		/// takes effect on the next repaint. GelButton and System pick a built-in renderer; any
		/// other style draws with the ButtonRenderer property.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			//User didn't suppy a renderer, use the default!

			IButtonRenderer renderer;

			if (_ButtonStyle == ButtonRenderStyle.GelButton)
				renderer = new GelButtonRenderer();
			else if (_ButtonStyle == ButtonRenderStyle.System)
			{
				// With System style, the visual-styles renderer is used only when themes are
				// active; otherwise the pad falls back to the Win32 classic drawing.
				if (IsVisualStylesEnabled)
					renderer = new VisualStylesRenderer();
				else
					renderer = new WindowsClassicRenderer();
			}
			else
				renderer = _ButtonRenderer;

			foreach (DialButton button in _DialButtons)
			{
				// Each button's disabled flag is refreshed from the control's Enabled state just
				// before drawing, so renderers only have to read the button.
				button.IsDisabled = !Enabled;
				renderer.Render(e.Graphics, button);
			}

			//Render focus if the dialpad has it!

			if (_HasFocus)
				ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);

			base.OnPaint(e);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// The Count check keeps a recreated handle from adding a second set of buttons on top
			// of the first.
			if (_DialButtons.Count == 0)
				CreateDialButtons();

			Focus();
			// The hook is set once a handle exists and unset in OnHandleDestroyed, so a recreated
			// handle sets it again.
			_KeyboardHook.SetHook();
			base.OnHandleCreated(e);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			_KeyboardHook.UnsetHook();
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Resets only the pushed and hot flags; the selected and disabled flags are left
		/// unchanged.
		/// </summary>
		private void ClearAllButtons()
		{
			foreach (DialButton button in _DialButtons)
			{
				button.IsPushed = false;
				button.IsHotTracked = false;
			}
		}

		/// <summary>
		/// Counts the buttons lit before a mouse move, so OnMouseMove can tell whether clearing
		/// them needs a repaint.
		/// </summary>
		private int CountPushedAndTracked()
		{
			int count = 0;

			foreach (DialButton button in _DialButtons)
			{
				if (button.IsHotTracked || button.IsPushed)
					count++;
			}

			return count;
		}

		/// <summary>
		/// Key-down only lights every button whose label matches and repaints; no event is raised
		/// here. Auto-repeat key-downs therefore just repaint the same pushed state.
		/// </summary>
		private void HandleNumberKeyDown(KeyEventArgs e, string strNumber)
		{
			foreach (DialButton button in _DialButtons)
			{
				if (button.Label == strNumber)
				{
					button.IsPushed = true;
				}
			}
			Invalidate();
		}

		private void HandleNumberKeyUp(KeyEventArgs e, string strNumber)
		{
			// All buttons are cleared first, so releasing any matched key also unlights buttons
			// pressed by other keys.
			ClearAllButtons();

			// On release, ButtonPushed is raised once, for the first button whose label matches. A
			// key press therefore reports on key-up, while a mouse press reports on mouse-down.
			if (_ButtonPushed != null)
			{
				foreach (DialButton button in _DialButtons)
				{
					if (button.Label == strNumber)
					{
						_ButtonPushed(this, new ButtonPushedEventArgs(button.ButtonType, button.Label));
						break;
					}
				}
			}
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{			
			// Only the left button is handled; presses with other buttons get no state change and
			// no base call.
			if (e.Button == MouseButtons.Left)
			{
				ClearAllButtons();

				foreach (DialButton button in _DialButtons)
				{
					// The first button containing the point is pushed and reported at once. Clicks
					// in the gaps between buttons clear the state without raising anything.
					if (button.Bounds.Contains(e.Location))
					{
						button.IsPushed = true;

						if (_ButtonPushed != null)
						{
							_ButtonPushed(this, new ButtonPushedEventArgs(button.ButtonType, button.Label));
						}
						break;
					}
				}
				
				base.OnMouseDown(e);
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			_IsMouseInWindow = false;

			// Leaving the control clears both the hover and the pushed look, even while a press is
			// held.
			ClearAllButtons();

			base.OnMouseLeave(e);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Rectangle updatedRectangle = Rectangle.Empty;

			// Only the first pushed button is released, and only its rectangle is repainted.
			foreach (DialButton button in _DialButtons)
			{
				if (button.IsPushed)
				{
					button.IsPushed = false;
					updatedRectangle = button.Bounds;
					break;
				}
			}

			base.OnMouseUp(e);

			// Rectangle.Empty means no button was pushed, so nothing needs repainting.
			if (updatedRectangle != Rectangle.Empty)
				Invalidate(updatedRectangle);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!_IsMouseInWindow)
			{
				//We just entered the window!

				_IsMouseInWindow = true;
			}

			// Hover tracking runs only while no mouse button is held, so dragging a pressed button
			// does not move the highlight.
			if (e.Button == MouseButtons.None)
			{
				//Mouse was not pushed, display rollovers
				//for the buttons!

                int countPushedTracked = 0;
				bool found = false;

				// The lit buttons are counted before clearing, so a move that takes the cursor off
				// a button still repaints to remove the old highlight.
				countPushedTracked = CountPushedAndTracked();

				ClearAllButtons();

				//Yeah, yeah.  I know this is a funky way
				//to do this, but it works!

				foreach (DialButton button in _DialButtons)
				{
					if (button.Bounds.Contains(e.Location)
						&& button.IsHotTracked == false)
					{
						button.IsHotTracked = true;
						found = true;
					}
				}

				// Repaints if a button is lit now or was lit before. Moving inside one button
				// repaints on every move (found is true); moving through a gap with nothing lit
				// does not repaint at all.
				if (found || countPushedTracked > 0)
					Invalidate();
			}

			base.OnMouseMove(e);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override bool IsInputKey(Keys keyData)
        {
            // Returning true makes these keys normal input for this control. keyData includes
            // modifier bits, so combinations such as Shift+3 do not match here and keep the
            // default handling.
            return keyData == Keys.D0 ||
                keyData == Keys.D1 ||
                keyData == Keys.D2 ||
                keyData == Keys.D3 ||
                keyData == Keys.D4 ||
                keyData == Keys.D5 ||
                keyData == Keys.D6 ||
                keyData == Keys.D7 ||
                keyData == Keys.D8 ||
                keyData == Keys.D9 ||
                keyData == Keys.A ||
                keyData == Keys.B ||
                keyData == Keys.C ||
                keyData == Keys.D ||
                keyData == Keys.E ||
                keyData == Keys.F ||
                keyData == Keys.G ||
                keyData == Keys.H ||
                keyData == Keys.I ||
                keyData == Keys.J ||
                keyData == Keys.K ||
                keyData == Keys.L ||
                keyData == Keys.M ||
                keyData == Keys.N ||
                keyData == Keys.O ||
                keyData == Keys.P ||
                keyData == Keys.Q ||
                keyData == Keys.R ||
                keyData == Keys.S ||
                keyData == Keys.T ||
                keyData == Keys.U ||
                keyData == Keys.V ||
                keyData == Keys.W ||
                keyData == Keys.X ||
                keyData == Keys.Y ||
                keyData == Keys.Z ||
                keyData == Keys.NumPad0 ||
                keyData == Keys.NumPad1 ||
                keyData == Keys.NumPad2 ||
                keyData == Keys.NumPad3 ||
                keyData == Keys.NumPad4 ||
                keyData == Keys.NumPad5 ||
                keyData == Keys.NumPad6 ||
                keyData == Keys.NumPad7 ||
                keyData == Keys.NumPad8 ||
                keyData == Keys.NumPad9 ||
                keyData == Keys.Multiply;
        }

		// Without the hook (off Windows) the focused pad's own key events take its place.
		protected override void OnKeyDown(KeyEventArgs e) { if (!_KeyboardHook.IsSet) _KeyboardHook_OnKeyDown(this, e); base.OnKeyDown(e); }
		/// <summary>
		/// When the hook is set, the control's own key events are not routed, which keeps each key
		/// from being handled twice.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e) { if (!_KeyboardHook.IsSet) _KeyboardHook_OnKeyUp(this, e); base.OnKeyUp(e); }

		protected override void OnGotFocus(EventArgs e)
		{
			// The flag is set before the repaint so OnPaint draws the focus rectangle; OnLostFocus
			// clears it the same way.
			_HasFocus = true;

			base.OnGotFocus (e);
			Invalidate();
		}
	
		protected override void OnLostFocus(EventArgs e)
		{
			_HasFocus = false;

			base.OnLostFocus (e);
			Invalidate();
		}

		#endregion

		#region Windows Form Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialPad));
			this.SuspendLayout();
			// 
			// DialPad
			// 
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion

	}
}
