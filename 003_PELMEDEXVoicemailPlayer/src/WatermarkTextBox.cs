using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// A text box that shows a grey hint (the watermark) while it is empty and has no focus.
	/// </summary>
	public class WatermarkTextBox : TextBox
	{
		private string _watermarkText = string.Empty;
		private bool _showing;

		public string WatermarkText
		{
			get { return _watermarkText; }
			set { _watermarkText = value ?? string.Empty; Invalidate(); }
		}

		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

		/// <summary>The hint is drawn over the empty box after the box paints itself.</summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			const int WM_PAINT = 0x000F;
			bool show = Text.Length == 0 && !Focused && _watermarkText.Length > 0;
			if (m.Msg == WM_PAINT && show || show != _showing)
			{
				_showing = show;
				using (Graphics g = CreateGraphics())
				{
					if (show) TextRenderer.DrawText(g, _watermarkText, Font, ClientRectangle, SystemColors.GrayText, BackColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
				}
			}
		}
	}
}
