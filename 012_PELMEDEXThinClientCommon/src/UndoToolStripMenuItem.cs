/*
 * Undo item: an IClipboardMenuSupport control decides and performs undo itself; otherwise only an
 * enabled, editable TextBoxBase with something to undo qualifies, and WM_UNDO goes through
 * PInvoke.SendMessage, which off Windows calls TextBoxBase.Undo.
 */
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Common
{
	class UndoToolStripMenuItem : ClipboardToolStripMenuItem
	{
		private static readonly string LABEL = Localization.LoadString("MENU_LABEL_UNDO");

		public UndoToolStripMenuItem()
		{
			Text = LABEL;
		}

		public override bool IsEnabled(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
				return support.CanUndo;
			TextBoxBase t = c as TextBoxBase;
			return t != null && t.Enabled && !t.ReadOnly && t.CanUndo;
		}

		public override void PerformAction(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
				support.PerformUndo();
			else
				PInvoke.SendMessage(c.Handle, (int)WMessages.WM_UNDO, 0, 0);
		}
	}
}
