using System; using PELMEDEX.Interop.Windows;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	#region RichTextBoxEx class
	/// <summary>
	/// Extend the RichTextBox control, some more functionality
	/// </summary>
	internal class RichTextBoxEx : System.Windows.Forms.RichTextBox
	{
		/// <summary>
		/// Thin RichTextBox wrapper that sends rich-edit messages straight to the window handle.
		/// </summary>
		public RichTextBoxEx() : base()
		{
		} // new()

		/// <summary>
		/// Replace the current selection by the new text
		/// </summary>
		/// <param name="newText">The new text</param>
		public void ReplaceSel(string newText)
		{
			// Defaults to a replace that the user cannot undo.
			ReplaceSel(newText, false); 
		}

		/// <summary>
		/// Specifies whether the RichTextBox can undo replacing of selections
		/// </summary>
		/// <param name="newText">The new text</param>
		/// <param name="bCanUndo">Can undo this replace?</param>
		public void ReplaceSel(string newText, bool bCanUndo)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT) { SelectedText = newText; return; } // no rich-edit messages off Windows
			// send the message to the control (EM_REPLACESEL)
			Win32.SendMessage(this.Handle, 194u, (bCanUndo ? 1 : 0), newText);

		} // ReplaceSel

		/// <summary>
		/// Get/Sets the event mask, this dictates which notifications will be sent to the control
		/// </summary>
		public int EventMask
		{
			// Each access reads Handle, which creates the native window if it does not exist yet.
			get { return Win32.SendMessage(this.Handle, Win32.EM_GETEVENTMASK, 0, 0); }
			
			set { Win32.SendMessage(this.Handle, Win32.EM_SETEVENTMASK, 0, value); }
		} // EventMask

		/// <summary>
		/// Gets a a range of text from the control
		/// </summary>
		/// <param name="nFirst">The start character position</param>
		/// <param name="nLast">The end character position</param>
		/// <param name="String">The requested text</param>
		/// <returns>The number of characters copied</returns>
		public int GetTextRange(int nFirst, int nLast, out String String)
		{
			String = string.Empty;

			//  Setup the structure
			Win32.TEXTRANGE tr = new Win32.TEXTRANGE();
			tr.chrg.cpMin = nFirst;
			tr.chrg.cpMax = nLast;
			// Holds nLast - nFirst characters plus a terminator; for example 10..15 gives 6 chars,
			// 12 bytes. A negative or inverted range gives too small a buffer.
			int bufferLength = nLast - nFirst + 1;
			tr.lpstrText = System.Runtime.InteropServices.Marshal.AllocHGlobal(bufferLength * 2); // '*2' because unicode uses double-width chars.

			//  Call the control
			bufferLength = Win32.SendMessage(this.Handle, Win32.EM_GETTEXTRANGE, 0, ref tr);

			if (bufferLength > 0)
			{
				// Only read when the control reports at least one copied character; otherwise
				// String stays empty.
				String = System.Runtime.InteropServices.Marshal.PtrToStringAuto(tr.lpstrText);
			} // if

			//  clear the buffer
			System.Runtime.InteropServices.Marshal.FreeHGlobal(tr.lpstrText);

			// Returns the control's copied-character count, not the buffer size.
			return bufferLength;

		} // GetTextRange

		/// <summary>
		/// Get the current selection
		/// </summary>
		/// <param name="cr">The character range structure</param>
		public void GetSel(ref Win32.CHARRANGE cr)
		{
			cr.cpMin = this.SelectionStart;
			// cpMax is exclusive: the position just past the selection.
			cr.cpMax = this.SelectionStart + this.SelectionLength;

		} // GetSel

		/// <summary>
		/// Gets the co-ordinates of the specified character position
		/// </summary>
		/// <param name="iChar">The character position</param>
		/// <returns>The co-ordinates of the character</returns>
		public Win32.POINTL PosFromChar(int iChar)
		{
			Win32.POINTL pt = new Win32.POINTL();
			Win32.SendMessage(this.Handle, 1062u, ref pt, iChar); // EM_POSFROMCHAR (WM_USER + 38)

			return pt;

		} // PosFromChar

		public int CharFromPos(int x, int y)
		{
			Win32.POINTL pt = new Win32.POINTL();
			pt.x = x;
			pt.y = y;
			// Returns the index of the character nearest the client point (x, y).
			int result = Win32.SendMessage(this.Handle, 1063u, 0, ref pt); // EM_CHARFROMPOS (WM_USER + 39)
			return result;
		}

		public void SetTextMode(int iMode)
		{
			Win32.SendMessage(this.Handle, Win32.EM_SETTEXTMODE, iMode, 0);
		}

	} // RichTextBoxEx
	#endregion
}
